/*
 * Reloads the current page's web view when the user taps a shell tab that is already selected. The
 * reload happens only when the reselected section has a non-blank title, a current page exists and
 * a non-blank custom session id is stored. It then finds the WebView named pWebView on that page
 * and points it at the binding context's WebViewSource property.
 */
using System;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using GMSMobile.Droid;
using GMSMobile.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace GMSMobile.Droid
{
    public class CustomShellItemRenderer : Xamarin.Forms.Platform.Android.ShellItemRenderer
    {
        public CustomShellItemRenderer(IShellContext shellContext) : base(shellContext)
        {
        }

        protected override void OnTabReselected(ShellSection shellSection)
        {
            if (!string.IsNullOrWhiteSpace(shellSection?.Title))
            {
                if (Shell.Current?.CurrentPage != null && !string.IsNullOrWhiteSpace(Preferences.CustomSessionIdGet()))
                {
                    var webView = Shell.Current.CurrentPage.FindByName<WebView>("pWebView");
                    var source = Shell.Current.CurrentPage.BindingContext;
                    // The property is read by reflection, so any binding context with a
                    // WebViewSource property works.
                    PropertyInfo info = source.GetType().GetProperty("WebViewSource");
                    // Formatting through "{0}" turns the value into a string, and a null value
                    // into an empty one.
                    webView.Source = String.Format("{0}", info.GetValue(source));
                }
            }
        }
    }
}
