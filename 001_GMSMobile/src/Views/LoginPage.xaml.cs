/*
 * Login page code-behind. BindingContext must be a LoginViewModel once InitializeComponent
 * returns. The page alerts on an invalid login and calls SavedLogin each time it appears.
 */
using GMSMobile.ViewModels;
using Xamarin.Forms;

namespace GMSMobile.Views
{
    public partial class LoginPage : ContentPage
    {
        public LoginPage()
        {
            InitializeComponent();
            ((LoginViewModel)BindingContext).DisplayInvalidLoginPrompt += () => DisplayAlert("Error", "Invalid Login, try again", "OK");
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ((LoginViewModel)BindingContext).SavedLogin();
        }
    }
}
