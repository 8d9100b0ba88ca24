/*
 * Backs the login page. It exposes client-specific images and colours, holds the entered username
 * and password, and signs in through AuthenticationService. OnSubmit rejects blank input, asks for
 * a session id, and on success stores the session id, username and password through Preferences
 * before moving to the home page. Each failure calls DisplayInvalidLoginPrompt. SavedLogin replays
 * stored credentials through the same OnSubmit path, so an automatic sign-in that the server
 * refuses shows the same prompt. ForgotPassword opens the site's password page in the system
 * browser.
 */
using GMSMobile.Utilities;
using GMSMobile.Views;
using System;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Preferences = GMSMobile.Utilities.Preferences;

namespace GMSMobile.ViewModels
{
    public class LoginViewModel : BaseViewModel
    {
        private string _username;
        private string _password;

        /// <summary>
        /// The page must assign this before OnSubmit runs, because it is invoked without a null
        /// check.
        /// </summary>
        public Action DisplayInvalidLoginPrompt;

        public string LoginBackGroundImage
        {
            get
            {
                return Common.ClientConfiguration.GetLoginBackground();
            }
        }

        public string LoginLogoImage
        {
            get
            {
                return Common.ClientConfiguration.GetLoginLogo();
            }
        }

        public Color PlaceHolderColour
        {
            get
            {
                // Only the client name "DRABENIX" takes this branch, and ClientConfiguration
                // returns a different fixed name, so Color.White is returned.
                if (Common.ClientConfiguration.GetClient().Equals("DRABENIX"))
                    return Color.FromHex("#FFFFFF");
                return Color.White;
            }
        }

        public Color TextColour
        {
            get
            {
                if (Common.ClientConfiguration.GetClient().Equals("DRABENIX"))
                    return Color.FromHex("#FFFFFF");
                return Color.White;
            }
        }

        public Color SubmitButtonColour
        {
            get
            {
                // With the fixed client name from ClientConfiguration this check fails, so the
                // button is black.
                if (Common.ClientConfiguration.GetClient().Equals("DRABENIX"))
                    return Color.OrangeRed;
                return Color.Black;
            }
        }

        public Color SubmitTextColour
        {
            get
            {
                return Color.White;
            }
        }

        public LoginViewModel()
        {
            SubmitCommand = new Command(OnSubmit);
            ForgotPasswordCommand = new Command(ForgotPassword);
        }

        public string Username
        {
            get => _username;
            set
            {
                _username = value;
                SetProperty(ref _username, value);
            }
        }

        public string Password
        {
            get => _password;
            set
            {
                _password = value;
                SetProperty(ref _password, value);
            }
        }

        public ICommand SubmitCommand { protected set; get; }
        public ICommand ForgotPasswordCommand { protected set; get; }

        public void OnSubmit()
        {
            if (string.IsNullOrWhiteSpace(_username) || string.IsNullOrWhiteSpace(_password))
            {
                DisplayInvalidLoginPrompt();
                return;
            }

            // GetSession blocks until the server answers or fails, so this call holds the calling
            // thread for the whole request.
            var customSessionId = AuthenticationService.GetSession(_username, _password);

            if(string.IsNullOrWhiteSpace(customSessionId))
            {
                DisplayInvalidLoginPrompt();
                return;
            }

            // All three values are stored only after a successful sign-in, so SavedLogin never
            // replays credentials the server has refused.
            Preferences.CustomSessionIdSet(customSessionId);
            Preferences.UsernameSet(_username);
            Preferences.PasswordSet(_password);

            // The absolute "//" route replaces the Shell navigation stack, so going back does not
            // return to the login page; the call is not awaited.
            Shell.Current.GoToAsync("//HomePage");
        }

        private void ForgotPassword()
        {
            Xamarin.Essentials.Browser.OpenAsync(ApplicationUrl + "Account/ForgotPassword", BrowserLaunchMode.SystemPreferred);
        }

        public void SavedLogin()
        {
            // Exists checks both stores, so a password held only in SecureStorage still counts.
            if (Preferences.Exists("Username") && Preferences.Exists("Password"))
            {
                Username = Preferences.UsernameGet();
                Password = Preferences.PasswordGet();
                // A stored key can hold an empty value, so both values are checked again before
                // submitting.
                if (!string.IsNullOrWhiteSpace(_username) && !string.IsNullOrWhiteSpace(_password))
                {
                    OnSubmit();
                }
            }
        }
    }
}
