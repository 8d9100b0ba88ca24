/*
 * Hosts a web view whose start address, navigation handling, size changes and permission requests
 * all go through the HomePageViewModel created in the constructor and kept as the binding context.
 * With no session id, the page routes to login and leaves the web view empty. OnAppearing loads it
 * later once a session id exists.
 */
using GMSMobile.ViewModels;
using System;
using System.Net.Http.Headers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GMSMobile.Views
{
    public partial class HomePage : ContentPage
    {
        public HomePage()
        {
            InitializeComponent();
            HomePageViewModel pTmpBinding = new HomePageViewModel();
            BindingContext = pTmpBinding;
            // Not awaited, so the session check below runs while permission prompts may still be
            // pending.
            CheckPermissions(pTmpBinding);

            if (string.IsNullOrWhiteSpace(pTmpBinding.CustomSessionId))
            {
                Shell.Current.GoToAsync("//LoginPage");
                // Returning skips SetDefaultSource, so Source stays null and OnAppearing can fill
                // it in later.
                return;
            }

            SetDefaultSource();
        }

        private void SetDefaultSource()
        {
            HomePageViewModel pTmpBinding = (HomePageViewModel)BindingContext;
            pWebView.Source = pTmpBinding.WebViewSource;

            pWebView.Navigating += WebView_Navigating;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            HomePageViewModel pTmpBinding = (HomePageViewModel)BindingContext;

            if (pWebView.Source == null && !string.IsNullOrEmpty(pTmpBinding.CustomSessionId))
            {
                SetDefaultSource();
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            HomePageViewModel thisBinding = (HomePageViewModel)BindingContext;
            thisBinding.OnSizeAllocated(width, height);
        }

        private async void CheckPermissions(HomePageViewModel thisBinding)
        {
            if (await thisBinding.CheckPermissions("camera"))
            {
                // Storage is requested only when the camera check returned true.
                await thisBinding.CheckPermissions("storage");
            }
        }

        private void WebView_Navigating(object sender, WebNavigatingEventArgs evt)
        {
            HomePageViewModel thisBinding = (HomePageViewModel)BindingContext;
            thisBinding.CheckCustomNavigation(evt);
        }
    }
}
