using System;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidX.Core.Content;
using Java.IO;
using Java.Lang;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ProgressBar = Android.Widget.ProgressBar;

[assembly: ExportRenderer(typeof(Xamarin.Forms.WebView), typeof(xxx.Droid.CustomWebViewRenderer))]

namespace xxx.Droid
{
    /// <summary>
    /// Hosts the Forms WebView with a chrome client that opens a camera-or-gallery chooser for
    /// uploads and overlays a load-progress spinner.
    /// </summary>
    public class CustomWebViewRenderer : Xamarin.Forms.Platform.Android.WebViewRenderer
    {
        Context ctx;
        public CustomWebViewRenderer(Android.Content.Context context) : base(context)
        {
            ctx = context;
        }
        /// <summary>
        /// Must equal the request code MainActivity checks in OnActivityResult, or the chosen image
        /// is never delivered to the page.
        /// </summary>
        private static int FILECHOOSER_RESULTCODE = 1;

        /// <summary>
        /// Runs on every element change; when Control is null there is no native WebView to
        /// configure yet.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);
            if (Control == null)
            {
                return;
            }
            if (Device.Idiom.Equals(TargetIdiom.Phone))
            {
                Android.Webkit.WebView webview = Control;
                var webSetting = webview.Settings;
                // Only phones get this user agent; other idioms keep the WebView default.
                webSetting.UserAgentString = "CALBETORMobileApp";
            }
#if DEBUG
            Android.Webkit.WebView.SetWebContentsDebuggingEnabled(true);
#endif
            var fileChooserWebChromeClient = new FileChooserWebChromeClient(((uploadMsg, acceptType, capture) =>
            {
                // Stored statically so MainActivity can answer it once the chooser returns; a
                // second chooser before that replaces the pending callback.
                GMSMobile.Droid.MainActivity.UploadMessage = uploadMsg;
                // Files under the app's external files directory need no storage permission and
                // can be shared through FileProvider.
                File imageStorageDir = new File(ctx.GetExternalFilesDir(Android.OS.Environment.DirectoryPictures).AbsolutePath, "GMSMobile");
                if (!imageStorageDir.Exists())
                    imageStorageDir.Mkdirs();
                    
               // Tick-based names keep each capture unique, so an earlier photo is not
               // overwritten.
               File file = new File(imageStorageDir + File.Separator + "IMG_"
                    + System.DateTime.Now.Ticks.ToString() + ".jpg");
                // The authority must match the provider declared in the manifest, or GetUriForFile
                // throws.
                GMSMobile.Droid.MainActivity.mCapturedImageURI = FileProvider.GetUriForFile(ctx, "com.caldalia.gmsmobile.fileprovider", file);

                Intent intent = new Intent(Android.Provider.MediaStore.ActionImageCapture);
                intent.PutExtra(Android.Provider.MediaStore.ExtraOutput, GMSMobile.Droid.MainActivity.mCapturedImageURI);

                Intent i = new Intent(Intent.ActionGetContent);
                i.AddCategory(Intent.CategoryOpenable);
                i.SetType("image/*");

                // The gallery picker is the main choice and the camera capture is offered
                // alongside it as an extra initial intent.
                Intent chooserIntent = Intent.CreateChooser(i, "Choose image");
                chooserIntent.PutExtra(Intent.ExtraInitialIntents, new Intent[] { intent });
                ((Activity)ctx).StartActivityForResult(chooserIntent, FILECHOOSER_RESULTCODE);
            }));
            // One spinner per renderer, added as a child of the WebView and positioned by the
            // chrome client.
            var progressbar = new ProgressBar(ctx, null, global::Android.Resource.Attribute.ProgressBarStyleLarge);
            fileChooserWebChromeClient.ProgressBar = progressbar;
            Control.SetWebChromeClient(fileChooserWebChromeClient);
            Control.AddView(progressbar);
        }

        public class FileChooserWebChromeClient : WebChromeClient
        {
            Action<IValueCallback, Java.Lang.String, Java.Lang.String> _callback;
            public ProgressBar ProgressBar;
            public FileChooserWebChromeClient(Action<IValueCallback, Java.Lang.String, Java.Lang.String> callback)
            {
                _callback = callback;
            }

            /// <summary>
            /// Exported so older WebViews can find this method by name; newer ones call
            /// OnShowFileChooser instead.
            /// </summary>
            [Java.Interop.ExportAttribute()]
            public void openFileChooser(IValueCallback uploadMsg, Java.Lang.String acceptType, Java.Lang.String capture)
            {
                _callback.Invoke(uploadMsg, acceptType, capture);
            }

            /// <summary>
            /// Returning true tells the WebView the callback will be answered; if the chooser throws,
            /// it is answered with null, as a cancel.
            /// </summary>
            public override bool OnShowFileChooser(Android.Webkit.WebView webView, IValueCallback uploadMsg, FileChooserParams fileChooserParams)
            {
                try
                {
                    _callback.Invoke(uploadMsg, null, null);
                }
                catch (System.Exception)
                {
                    uploadMsg.OnReceiveValue(null);
                }
                return true;
            }

            /// <summary>
            /// Recentres on every update because the spinner's size is only known after layout.
            /// </summary>
            public override void OnProgressChanged(Android.Webkit.WebView view, int newProgress)
            {
                ProgressBar.SetX((float)DeviceDisplay.MainDisplayInfo.Width / 2f - ProgressBar.Width / 2);
                ProgressBar.SetY((float)DeviceDisplay.MainDisplayInfo.Height / 2f - ProgressBar.Height);

                ProgressBar.SetProgress(newProgress, true);
                // Hidden only at 100, so a load that stops earlier leaves it showing.
                if (newProgress == 100)
                    ProgressBar.Visibility = global::Android.Views.ViewStates.Invisible;
                else
                    ProgressBar.Visibility = global::Android.Views.ViewStates.Visible;
            }
        }
    }
}
