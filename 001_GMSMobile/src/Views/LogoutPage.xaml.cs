using GMSMobile.Utilities;
using Xamarin.Forms;

namespace GMSMobile.Views
{
    public partial class LogoutPage : ContentPage
    {
        public LogoutPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Ends the session: the stored keys and the web view's cookies go, then the user is sent to login.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            foreach (var key in new[] { "CustomSessionId", "Username", "Password", "IndividualId", "DashboardOrganisation" })
                Preferences.Delete(key);
            DependencyService.Get<IClearCookiesImplementation>().Clear();
            Shell.Current.GoToAsync("//LoginPage");
        }
    }
}
