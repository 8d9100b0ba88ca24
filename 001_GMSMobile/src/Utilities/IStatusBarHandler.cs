/*
 * Declares a single status bar redraw request for platform code to implement.
 */
namespace GMSMobile.Utilities
{
    public interface IStatusBarHandler
    {
        void RedrawStatusBar();
    }
}
