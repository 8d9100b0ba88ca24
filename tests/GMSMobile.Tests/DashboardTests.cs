/*
 * Checks what a signed-in user sees in the dashboard web view. It covers the starting address and
 * user agent for a member and for a manager, which links stay in the view and which go to the
 * browser, and what following the log-off link clears. The constructor runs Phone.Reset and then
 * Phone.Launch, so each test starts with a new empty data folder, the portal endpoint set, and a
 * launched app on the login page.
 */
using System.Linq;
using Android.Views;
using Android.Webkit;
using GMSMobile.Utilities;
using GMSMobile.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using Preferences = GMSMobile.Utilities.Preferences;

namespace GMSMobile.Tests
{
    public class DashboardTests
    {
        public DashboardTests()
        {
            Phone.Reset();
            Phone.Launch();
        }

        [Fact]
        public void DashboardLoadsForMemberAndManagerWithPhoneUserAgent()
        {
            Phone.SignIn("aoife", "Squat-2026");
            var web = Phone.WebView();
            // A member's address is the individual dashboard for their Id with the session id
            // stored at sign-in, so the expected value is read back from Preferences instead of
            // fixed.
            Assert.Equal($"{Phone.Endpoint}Dashboard/Individual?Id=1001&CustomSessionId={Preferences.CustomSessionIdGet()}&Layout=Online", web.Url);
            Assert.Equal("CALBETORMobileApp", web.Settings.UserAgentString);
            Assert.Equal(ViewStates.Invisible, web.Children.Single().Visibility);

            // Resetting before the manager signs in gives a new empty data folder, so nothing the
            // member stored carries over.
            Phone.Reset();
            Phone.Launch();
            Phone.SignIn("conor", "Deadlift-2026");
            Assert.Equal($"{Phone.Endpoint}Dashboard/Organisation?CustomSessionId={Preferences.CustomSessionIdGet()}&organisationId=17", Phone.WebView().Url);
        }

        [Fact]
        public void LinksStayInTheViewOrOpenInTheBrowser()
        {
            Phone.SignIn("aoife", "Squat-2026");
            var dashboard = Phone.WebView().Url;

            // The test expects these two addresses to go to the browser, in this order, while the
            // view stays on the dashboard. TakeLast(2) checks both and ignores anything opened
            // earlier.
            Phone.Link(Phone.Endpoint + "Email/Home/Show?id=4");
            Phone.Link("https://www.example.org/classes");
            Assert.Equal(dashboard, Phone.WebView().Url);
            Assert.Equal(new[] { Phone.Endpoint + "Email/Home/Show?id=4", "https://www.example.org/classes" }, Browser.Opened.TakeLast(2));

            // Other portal pages and the PayPal checkout address are expected to load inside the
            // view itself.
            Phone.Link(Phone.Endpoint + "Classes/Timetable");
            Assert.Equal(Phone.Endpoint + "Classes/Timetable", Phone.WebView().Url);
            Phone.Link("https://www.paypal.com/checkoutnow?token=7");
            Assert.Equal("https://www.paypal.com/checkoutnow?token=7", Phone.WebView().Url);
        }

        [Fact]
        public void LogOffLinkSignsOutAndRestartStaysOnLogin()
        {
            Phone.SignIn("aoife", "Squat-2026");
            // A cookie is set first so that the HasCookies check below shows log-off removed it,
            // not that none ever existed.
            CookieManager.Instance.SetCookie(Phone.Endpoint, "session=1");

            Phone.Link(Phone.Endpoint + "Account/LogOff");

            Assert.Equal("//LoginPage", Shell.Current.CurrentState.Location.ToString());
            // None of the five sign-in keys may remain in Preferences after log-off.
            Assert.DoesNotContain(new[] { "CustomSessionId", "Username", "Password", "IndividualId", "DashboardOrganisation" }, Preferences.Exists);
            Assert.False(CookieManager.Instance.HasCookies());
            // Relaunching after log-off must not sign in again, because neither a session nor
            // stored credentials remain.
            Phone.Launch();
            Assert.IsType<LoginPage>(Shell.Current.CurrentPage);
        }
    }
}
