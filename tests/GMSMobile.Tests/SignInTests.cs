/*
 * Covers signing in against the portal server that Phone starts on a loopback port. It checks what
 * a member's sign-in stores, that a restart signs in again from stored data, the forgot-password
 * link, refused or unreachable sign-ins, and a round trip through the Encryption helper. The
 * constructor only resets the device, so each test launches the app itself.
 */
using System.Linq;
using GMSMobile.Utilities;
using GMSMobile.Views;
using Xamarin.Forms;
using Xunit;

namespace GMSMobile.Tests
{
    public class SignInTests
    {
        public SignInTests()
        {
            Phone.Reset();
        }

        [Fact]
        public void MemberSignsInToDashboardWithSessionStoredEncrypted()
        {
            Phone.Launch();
            Phone.SignIn("aoife", "Squat-2026");

            Assert.Equal("//HomePage", Shell.Current.CurrentState.Location.ToString());
            Assert.Equal("1001", Preferences.IndividualIdGet());
            Assert.Equal("0", Preferences.DashboardOrganisationGet());
            // The value stored raw under CustomSessionId differs from what the app's getter
            // returns, so the session id is not kept in the form the app reads it back in.
            Assert.NotEmpty(Preferences.CustomSessionIdGet());
            Assert.NotEqual(Preferences.CustomSessionIdGet(), Xamarin.Essentials.Preferences.Get("CustomSessionId", ""));
            // The password is kept in SecureStorage exactly as typed.
            Assert.Equal("Squat-2026", Xamarin.Essentials.SecureStorage.GetAsync("Password").Result);
        }

        [Fact]
        public void RestartSignsInAgainWithoutTyping()
        {
            Phone.Launch();
            Phone.SignIn("aoife", "Squat-2026");
            var session = Preferences.CustomSessionIdGet();

            // With the session still stored, a relaunch goes straight to the home page.
            Phone.Launch();
            Assert.Equal("//HomePage", Shell.Current.CurrentState.Location.ToString());

            // Without a session the login page signs in with the stored username and password.
            Preferences.Delete("CustomSessionId");
            Phone.Launch();
            Assert.Equal("//HomePage", Shell.Current.CurrentState.Location.ToString());
            // The portal makes a new session id on each sign-in, so a different id shows the
            // portal was asked again.
            Assert.NotEqual(session, Preferences.CustomSessionIdGet());
        }

        [Fact]
        public void ForgotPasswordOpensPortalPageInBrowser()
        {
            Phone.Launch();
            Phone.Tap("ForgotPasswordButton");

            Assert.Equal(Phone.Endpoint + "Account/ForgotPassword", Xamarin.Essentials.Browser.Opened.Last());
        }

        [Fact]
        public void EmptyFieldOrRefusedPairShowsInvalidLoginAndStays()
        {
            var activity = Phone.Launch();
            // There are three attempts: an empty password, a pair the portal refuses, and a
            // correct pair sent to a port nothing listens on. Each must add the same alert and
            // leave the login page showing.
            Phone.SignIn("aoife", "");
            Phone.SignIn("aoife", "Bench-2026");
            // A portal that cannot be reached refuses the sign-in too.
            System.Environment.SetEnvironmentVariable("GMSMOBILE_ENDPOINT", Phone.FreeEndpoint());
            Phone.SignIn("aoife", "Squat-2026");

            Assert.Equal(new[] { "Invalid Login, try again", "Invalid Login, try again", "Invalid Login, try again" }, activity.Alerts);
            Assert.IsType<LoginPage>(Shell.Current.CurrentPage);
            // No attempt succeeded, so no session id was stored and the getter gives an empty
            // string.
            Assert.Empty(Preferences.CustomSessionIdGet());
        }

        [Fact]
        public void EncryptionRoundTripsWithTheAppKey()
        {
            const string key = "ENCRYPTION_KEY_PLACEHOLDER";
            // The last argument of Encrypt decides whether repeated calls differ. With true, the
            // two ciphertexts of the same text must differ, and with false they must match. All
            // four must decrypt back to the text.
            var random = new[] { Encryption.Encrypt("aoife", key, 256, true), Encryption.Encrypt("aoife", key, 256, true) };
            var fixedIv = new[] { Encryption.Encrypt("aoife", key, 256, false), Encryption.Encrypt("aoife", key, 256, false) };

            Assert.NotEqual(random[0], random[1]);
            Assert.Equal(fixedIv[0], fixedIv[1]);
            Assert.All(random.Concat(fixedIv), cipher => Assert.Equal("aoife", Encryption.Decrypt(cipher, key, 256)));
            // Encrypting null gives null.
            Assert.Null(Encryption.Encrypt(null, key, 256, true));
        }
    }
}
