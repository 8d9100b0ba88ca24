/*
 * Gives shared code an Android IClearCookiesImplementation, registered with the Forms dependency
 * service, whose Clear wipes every cookie in the WebView cookie store.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using GMSMobile.Droid;
using GMSMobile.Utilities;

[assembly: Xamarin.Forms.Dependency(typeof(ClearCookiesImplementation))]

namespace GMSMobile.Droid
{
    public class ClearCookiesImplementation : IClearCookiesImplementation
    {
        public void Clear()
        {
            var cookieManager = CookieManager.Instance;
            cookieManager.RemoveAllCookie();
        }
    }
}
