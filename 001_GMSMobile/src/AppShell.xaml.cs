/*
 * Configures the Shell navigation host: after loading its XAML, it hides the tab bar and maps
 * three route names to page types.
 */
using Xamarin.Forms;
using GMSMobile.Views;

namespace GMSMobile
{
    public partial class AppShell : Shell
    {
        public AppShell()
        {
            InitializeComponent();
            SetTabBarIsVisible(this, false);
            Routing.RegisterRoute("HomePage", typeof(HomePage));
            Routing.RegisterRoute("LogoutPage", typeof(LogoutPage));
            Routing.RegisterRoute("LoginPage", typeof(LoginPage));
        }
    }
}
