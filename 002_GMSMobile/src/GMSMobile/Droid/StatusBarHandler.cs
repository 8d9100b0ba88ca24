/*
 * Registers an Android status bar handler with the Xamarin.Forms dependency service.
 */
using GMSMobile.Utilities;

[assembly: Xamarin.Forms.Dependency(typeof(GMSMobile.Droid.StatusBarHandler))]

namespace GMSMobile.Droid
{
    public class StatusBarHandler : IStatusBarHandler
    {

        /// <summary>
        /// Empty: redraw requests have no effect here.
        /// </summary>
        public void RedrawStatusBar()
        {

        }
    }
}
