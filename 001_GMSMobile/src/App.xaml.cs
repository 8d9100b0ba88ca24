/*
 * Loads the app's XAML, registers AuthenticationService as the IAuthenticationService
 * implementation, then shows AppShell as the main page.
 */
using GMSMobile.Services.Abstract;
using GMSMobile.Services.Concrete;
using Xamarin.Forms;

namespace GMSMobile
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
            DependencyService.Register<IAuthenticationService, AuthenticationService>();
            MainPage = new AppShell();
        }
    }
}
