/*
 * Hosts the Forms app in one full-screen activity and passes platform callbacks back to shared
 * code and plugins. OnCreate sets the window flags, then initialises Essentials and Forms before
 * loading App. OnStart locks phones to portrait. The web view's file chooser fills the static
 * UploadMessage and mCapturedImageURI before starting its chooser with request code 1.
 * OnActivityResult hands the picked or captured URI back through that callback and then clears it.
 */
using System;

using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Provider;
using Plugin.Permissions;
using Xamarin.Forms;
using Android.Content;
using Xamarin.Forms.Platform.Android;
using Xamarin.Essentials;
using GMSMobile.Utilities;
using AndroidX.Core.Content;
using Android.Webkit;
using Android.Net;

namespace GMSMobile.Droid
{
    [Activity(Label = "Melnora Gyms", Icon = "@drawable/icon", Theme = "@style/MainTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize)]
    public class MainActivity : FormsAppCompatActivity
    {
        /// <summary>
        /// Must match the request code the web view renderer passes to StartActivityForResult;
        /// results with any other code go to the base handler.
        /// </summary>
        private static int FILECHOOSER_RESULTCODE = 1;
        public static IValueCallback UploadMessage;
        public static Android.Net.Uri mCapturedImageURI;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Window.AddFlags(WindowManagerFlags.Fullscreen);
            Window.ClearFlags(WindowManagerFlags.ForceNotFullscreen);

            global::Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            LoadApplication(new App());
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] global::Android.Content.PM.Permission[] grantResults)
        {
            // Forwarded first so the Permissions plugin can complete its pending request before
            // the base class runs.
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
        protected override void OnStart()
        {
            base.OnStart();
            if (Device.Idiom.Equals(TargetIdiom.Phone))
            {
                RequestedOrientation = ScreenOrientation.Portrait;
            }
        }
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] global::Android.App.Result resultCode, Intent data)
        {
            if (requestCode == FILECHOOSER_RESULTCODE)
            {
                if (null == UploadMessage) return;
                Java.Lang.Object result = data == null ? null : data.Data;
                // When the result carries no URI, as when the camera wrote to the prepared output
                // file, the URI prepared before launch is used.
                if (result == null)
                {
                    result = mCapturedImageURI;
                }
                // The callback is sent a one-element array, or null when the user cancelled.
                UploadMessage.OnReceiveValue(resultCode == global::Android.App.Result.Ok ? (Java.Lang.Object)(new Android.Net.Uri[] { (Android.Net.Uri)result }) : null);
                // Cleared so a later result with this code and no fresh chooser request stops at
                // the null check above.
                UploadMessage = null;

            }
            else
                base.OnActivityResult(requestCode, resultCode, data);
        }
    }
}
