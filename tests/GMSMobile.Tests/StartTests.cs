/*
 * Checks that a first launch with nothing stored opens full screen, in portrait, on the login
 * page.
 */
using Android.Content.PM;
using Android.Views;
using GMSMobile.Views;
using Xamarin.Forms;
using Xunit;

namespace GMSMobile.Tests
{
    public class StartTests
    {
        [Fact]
        public void WithoutSessionStartsFullscreenOnLoginInPortrait()
        {
            Phone.Reset();
            var activity = Phone.Launch();

            // Flags must equal Fullscreen exactly, so any other window flag also set fails the
            // test.
            Assert.Equal(WindowManagerFlags.Fullscreen, activity.Window.Flags);
            Assert.Equal(ScreenOrientation.Portrait, activity.RequestedOrientation);
            Assert.Equal("//LoginPage", Shell.Current.CurrentState.Location.ToString());
            Assert.IsType<LoginPage>(Shell.Current.CurrentPage);
        }
    }
}
