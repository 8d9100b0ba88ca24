// Stand-in for the Android device (Android.*, AndroidX, Java.*): only what the app calls, each doing the plain
// thing on plain .NET. The device's data folder is GMSMOBILE_DATA, else GMSMobile under local application data.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Webkit;

namespace Android
{
    public static class Resource
    {
        public static class Attribute
        {
            public const int ProgressBarStyleLarge = 16842874;
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    public static class ResourceIdManager
    {
        /// <summary>
        /// Does nothing here, unlike Xamarin.Android, where it updates the app's resource ids.
        /// </summary>
        public static void UpdateIdValues() { }
    }

    /// <summary>A Java array wrapped as one Java object.</summary>
    public sealed class JavaArray : Java.Lang.Object
    {
        public JavaArray(Java.Lang.Object[] items) { Items = items; }
        public Java.Lang.Object[] Items { get; }
    }
}

namespace Java.Lang
{
    public class Object
    {
        public static explicit operator Object(Object[] value) => value == null ? null : new Android.Runtime.JavaArray(value);
    }

    public sealed class String : Object { }
}

namespace Java.Interop
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ExportAttribute : System.Attribute { }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public static readonly string Separator = System.IO.Path.DirectorySeparatorChar.ToString();

        public File(string pathname) { AbsolutePath = System.IO.Path.GetFullPath(pathname); }
        public File(string parent, string child) : this(System.IO.Path.Combine(parent, child)) { }

        public string AbsolutePath { get; }
        public bool Exists() => System.IO.File.Exists(AbsolutePath) || System.IO.Directory.Exists(AbsolutePath);
        /// <summary>
        /// Returns true when the folder already exists and throws when it can't be made, unlike
        /// Java's mkdirs, which returns false in both cases.
        /// </summary>
        public bool Mkdirs() => System.IO.Directory.CreateDirectory(AbsolutePath).Exists;
        public override string ToString() => AbsolutePath;
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object { }

    /// <summary>The main thread's queue: work posted while an input is handled runs once it is done.</summary>
    public static class Looper
    {
        static readonly Queue<Action> posted = new Queue<Action>();
        public static void Post(Action work) => posted.Enqueue(work);

        public static void Loop()
        {
            // Returns once the queue is empty, unlike Android's Looper.loop, which keeps waiting.
            // Work posted by a running action still runs before it returns.
            while (posted.Count > 0)
                posted.Dequeue()();
        }
    }

    public static class Environment
    {
        public const string DirectoryPictures = "Pictures";

        public static Java.IO.File DataDirectory => new Java.IO.File(System.Environment.GetEnvironmentVariable("GMSMOBILE_DATA")
            ?? System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "GMSMobile"));
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string uri;
        Uri(string uri) { this.uri = uri; }

        public static Uri Parse(string uriString) => new Uri(uriString);
        public static Uri FromFile(Java.IO.File file) => new Uri(new System.Uri(file.AbsolutePath).AbsoluteUri);
        public override string ToString() => uri;
    }
}

namespace Android.Provider
{
    public static class MediaStore
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ExtraOutput = "output";
    }
}

namespace AndroidX.Core.Content
{
    public static class FileProvider
    {
        /// <summary>content://authority/ then the file's path under the device's data folder.</summary>
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            // The context and authority are ignored and no configured paths are read, unlike
            // AndroidX, which maps configured roots and throws for a file outside them. Here the
            // file's path must start with the data folder.
            var path = file.AbsolutePath.Substring(Android.OS.Environment.DataDirectory.AbsolutePath.Length + 1);
            return Android.Net.Uri.Parse($"content://{authority}/{path.Replace(System.IO.Path.DirectorySeparatorChar, '/')}");
        }
    }
}

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        /// <summary>
        /// Does not create the folder, and a null type throws from Path.Combine. Android creates
        /// the folder and gives the root files folder for null.
        /// </summary>
        public Java.IO.File GetExternalFilesDir(string type) => new Java.IO.File(System.IO.Path.Combine(Android.OS.Environment.DataDirectory.AbsolutePath, "files", type));
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string CategoryOpenable = "android.intent.category.OPENABLE";
        public const string ExtraInitialIntents = "android.intent.extra.INITIAL_INTENTS";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        public Intent() { }
        public Intent(string action) { Action = action; }

        public string Action { get; }
        public string Type { get; private set; }
        public Android.Net.Uri Data { get; set; }
        public IList<string> Categories { get; } = new List<string>();
        public IDictionary<string, object> Extras { get; } = new Dictionary<string, object>();

        public Intent SetType(string type) { Type = type; return this; }
        public Intent AddCategory(string category) { Categories.Add(category); return this; }
        public Intent PutExtra(string name, object value) { Extras[name] = value; return this; }

        public static Intent CreateChooser(Intent target, string title) => new Intent(ActionChooser).PutExtra(ExtraIntent, target).PutExtra(ExtraTitle, title);
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges { Orientation = 0x80, ScreenLayout = 0x100, UiMode = 0x200, ScreenSize = 0x400, SmallestScreenSize = 0x800 }

    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }

    public enum Permission { Denied = -1, Granted = 0 }
}

namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Activity : Context
    {
        public Window Window { get; } = new Window();
        public ScreenOrientation RequestedOrientation { get; set; }
        /// <summary>The device answers a permission request with Denied for these, else Granted.</summary>
        public ISet<string> DeniedPermissions { get; } = new HashSet<string>();
        /// <summary>The activity started for result and not answered yet, and its request code.</summary>
        public Intent StartedForResult { get; private set; }
        int startedRequestCode;

        /// <summary>Launches the assembly's MainLauncher activity as the device does: OnCreate, then OnStart.</summary>
        public static Activity LaunchMainLauncher(Assembly app, Action<Activity> beforeCreate = null)
        {
            var type = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            var activity = (Activity)Activator.CreateInstance(type);
            beforeCreate?.Invoke(activity);
            activity.OnCreate(null);
            activity.OnStart();
            Looper.Loop();
            return activity;
        }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }

        public void RequestPermissions(string[] permissions, int requestCode)
        {
            // Answers at once from DeniedPermissions with no dialog and calls
            // OnRequestPermissionsResult before returning. Android asks the user and calls back
            // later.
            var results = permissions.Select(p => DeniedPermissions.Contains(p) ? Permission.Denied : Permission.Granted).ToArray();
            Console.WriteLine("permissions asked: " + string.Join(", ", permissions.Select((p, i) => $"{p} {results[i]}")));
            OnRequestPermissionsResult(requestCode, permissions, results);
        }

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            // Launches nothing and keeps only the latest request. FinishStartedActivity stands in
            // for the result Android would deliver.
            StartedForResult = intent;
            startedRequestCode = requestCode;
        }

        /// <summary>The started activity finishes and hands its result back.</summary>
        public void FinishStartedActivity(Result resultCode, Intent data)
        {
            StartedForResult = null;
            OnActivityResult(startedRequestCode, resultCode, data);
        }
    }
}

namespace Android.Views
{
    [Flags]
    public enum WindowManagerFlags { Fullscreen = 0x400, ForceNotFullscreen = 0x800 }

    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public class Window
    {
        public WindowManagerFlags Flags { get; private set; }
        public void AddFlags(WindowManagerFlags flags) { Flags |= flags; }
        public void ClearFlags(WindowManagerFlags flags) { Flags &= ~flags; }
    }

    public class View : Java.Lang.Object
    {
        public float X { get; private set; }
        public float Y { get; private set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public ViewStates Visibility { get; set; }
        public void SetX(float x) { X = x; }
        public void SetY(float y) { Y = y; }
    }

    public class ViewGroup : View
    {
        public IList<View> Children { get; } = new List<View>();
        public void AddView(View child) { Children.Add(child); }
    }
}

namespace Android.Widget
{
    public class ProgressBar : View
    {
        public ProgressBar(Context context, object attrs, int defStyleAttr) { }
        public int Progress { get; private set; }
        public void SetProgress(int progress, bool animate) { Progress = progress; }
    }
}

namespace Android.Webkit
{
    public interface IValueCallback
    {
        void OnReceiveValue(Java.Lang.Object value);
    }

    public class WebSettings
    {
        public string UserAgentString { get; set; }
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public class FileChooserParams : Java.Lang.Object { }
        public virtual bool OnShowFileChooser(WebView webView, IValueCallback filePathCallback, FileChooserParams fileChooserParams) => false;
        public virtual void OnProgressChanged(WebView view, int newProgress) { }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
    }

    public class WebView : ViewGroup
    {
        WebChromeClient chromeClient;
        WebViewClient client;

        public WebSettings Settings { get; } = new WebSettings();
        public string Url { get; private set; }
        /// <summary>What the page's file input last received.</summary>
        public IList<Android.Net.Uri> ChosenFiles { get; private set; }

        public static void SetWebContentsDebuggingEnabled(bool enabled) { }
        public void SetWebChromeClient(WebChromeClient client) { chromeClient = client; }
        public void SetWebViewClient(WebViewClient client) { this.client = client; }

        public void LoadUrl(string url)
        {
            // Fetches nothing and reports progress 100 at once. Android loads the page and reports
            // progress as it goes.
            Url = url;
            chromeClient?.OnProgressChanged(this, 100);
        }

        /// <summary>The user follows a link on the page.</summary>
        public void FollowLink(string url)
        {
            if (client?.ShouldOverrideUrlLoading(this, url) != true)
                LoadUrl(url);
        }

        /// <summary>The user taps the page's file input.</summary>
        public void TapFileInput() => chromeClient?.OnShowFileChooser(this, new FileInput(this), new WebChromeClient.FileChooserParams());

        class FileInput : Java.Lang.Object, IValueCallback
        {
            readonly WebView page;
            public FileInput(WebView page) { this.page = page; }
            public void OnReceiveValue(Java.Lang.Object value) =>
                page.ChosenFiles = ((Android.Runtime.JavaArray)value)?.Items.Cast<Android.Net.Uri>().ToList();
        }
    }

    public class CookieManager
    {
        readonly Dictionary<string, string> cookies = new Dictionary<string, string>();
        public static CookieManager Instance { get; } = new CookieManager();
        /// <summary>
        /// Keeps one value per URL, so a second cookie for the same URL replaces the first. Android
        /// keeps cookies by name.
        /// </summary>
        public void SetCookie(string url, string value) { cookies[url] = value; }
        public bool HasCookies() => cookies.Count > 0;
        public void RemoveAllCookie() { cookies.Clear(); }
    }
}
