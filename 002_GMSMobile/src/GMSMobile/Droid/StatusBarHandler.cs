using GMSMobile.Utilities;

namespace GMSMobile.Droid
{
    /// <summary>
    /// Android implementation of IStatusBarHandler.
    /// </summary>
    public class StatusBarHandler : IStatusBarHandler
    {

        /// <summary>
        /// Returns without changing the status bar.
        /// </summary>
        public void RedrawStatusBar()
        {

        }
    }
}
