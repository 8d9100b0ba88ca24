// Stand-in for Xamarin.Forms' Android platform (Forms.Init and Xamarin.Forms.Platform.Android): no drawing, only
// what the app's pages, renderers and Shell need to run on the stand-in device.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Shell), typeof(ShellRenderer))]
[assembly: ExportRenderer(typeof(Xamarin.Forms.WebView), typeof(WebViewRenderer))]

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static void Init(Context activity, Bundle bundle)
        {
            Device.PlatformServices = new AndroidPlatformServices();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }

        class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        /// <summary>Main-thread work runs inline; what the app never calls is not supported.</summary>
        class AndroidPlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => false;
            public string RuntimePlatform => Device.Android;
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            /// <summary>
            /// Runs the action inline on the calling thread before returning, unlike Xamarin.Forms,
            /// which queues it for the main thread.
            /// </summary>
            public void BeginInvokeOnMainThread(Action action) => action();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            /// <summary>
            /// Every named size gives 14 and every native size is zero here, so layouts do not
            /// match those on a device.
            /// </summary>
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
            public Color GetNamedColor(string name) => Color.Default;
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);
            public Ticker CreateTicker() => throw new NotSupportedException();
            public string GetHash(string input) => throw new NotSupportedException();
            public string GetMD5Hash(string input) => throw new NotSupportedException();
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            public void OpenUriAction(Uri uri) => throw new NotSupportedException();
            public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
            public void QuitApplication() => throw new NotSupportedException();
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public static class Platform
    {
        static readonly BindableProperty RendererProperty = BindableProperty.CreateAttached("Renderer", typeof(object), typeof(Platform), null,
            propertyChanged: (element, oldValue, newValue) => ((VisualElement)element).IsPlatformEnabled = newValue != null);

        public static object GetRenderer(VisualElement element) => element?.GetValue(RendererProperty);
        public static void SetRenderer(VisualElement element, object renderer) => element.SetValue(RendererProperty, renderer);
    }

    public class FormsAppCompatActivity : Activity
    {
        /// <summary>Page.DisplayAlert: shown on the console, kept here, and answered with its accept button.</summary>
        public System.Collections.Generic.IList<string> Alerts { get; } = new System.Collections.Generic.List<string>();

        protected void LoadApplication(Application application)
        {
            // No dialog is shown. Every alert is answered true at once, as if its accept button
            // were tapped.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) =>
            {
                Console.WriteLine($"alert: {alert.Title}: {alert.Message}");
                Alerts.Add(alert.Message);
                alert.SetResult(true);
            });
            // MainPage must be a Shell here or the cast throws, whereas Xamarin.Forms loads any
            // page.
            var shell = (Shell)application.MainPage;
            var renderer = Registrar.Registered.GetHandlerForObject<ShellRenderer>(shell, this);
            Platform.SetRenderer(shell, renderer);
            renderer.SetElement(shell);
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public interface IShellContext
    {
        Context AndroidContext { get; }
        Shell Shell { get; }
    }

    public interface IShellItemRenderer
    {
        ShellItem ShellItem { get; set; }
    }

    public class ShellItemRenderer : IShellItemRenderer
    {
        public ShellItemRenderer(IShellContext shellContext) { }

        public ShellItem ShellItem { get; set; }

        /// <summary>The user taps the current tab again.</summary>
        public void OnNavigationItemReselected() => OnTabReselected(ShellItem.CurrentItem);

        protected virtual void OnTabReselected(ShellSection shellSection) { }
    }

    /// <summary>Shows the Shell's current item: its renderer, its current page laid out on the display, and a
    /// renderer for each WebView on that page.</summary>
    public class ShellRenderer : IShellContext, IRegisterable
    {
        readonly System.Collections.Generic.Dictionary<ShellItem, IShellItemRenderer> itemRenderers =
            new System.Collections.Generic.Dictionary<ShellItem, IShellItemRenderer>();

        public ShellRenderer(Context context) { AndroidContext = context; }

        public Context AndroidContext { get; }
        public Shell Shell { get; private set; }
        public IShellItemRenderer CurrentItemRenderer => itemRenderers[Shell.CurrentItem];

        public void SetElement(Shell shell)
        {
            Shell = shell;
            shell.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Shell.CurrentItem) || e.PropertyName == nameof(Shell.CurrentState))
                    Looper.Post(Show);
            };
            Show();
        }

        protected virtual IShellItemRenderer CreateShellItemRenderer(ShellItem shellItem) => new ShellItemRenderer(this);

        void Show()
        {
            var item = Shell.CurrentItem;
            if (!itemRenderers.ContainsKey(item))
            {
                var itemRenderer = CreateShellItemRenderer(item);
                itemRenderer.ShellItem = item;
                itemRenderers[item] = itemRenderer;
            }
            var page = ((IShellContentController)item.CurrentItem.CurrentItem).GetOrCreateContent();
            page.IsPlatformEnabled = true;
            var display = Xamarin.Essentials.DeviceDisplay.MainDisplayInfo;
            page.Layout(new Rectangle(0, 0, display.Width / display.Density, display.Height / display.Density));
            AddWebViewRenderers(page);
        }

        void AddWebViewRenderers(Element element)
        {
            if (element is Xamarin.Forms.WebView webView && Platform.GetRenderer(webView) == null)
            {
                var renderer = Registrar.Registered.GetHandlerForObject<WebViewRenderer>(webView, AndroidContext);
                Platform.SetRenderer(webView, renderer);
                renderer.SetElement(webView);
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
                AddWebViewRenderers(child);
        }
    }

    /// <summary>Loads the element's Source into an Android WebView after raising the element's Navigating; a
    /// cancelled navigation is not loaded. Links followed on the page go the same way.</summary>
    public class WebViewRenderer : IWebViewDelegate, IRegisterable
    {
        public WebViewRenderer(Context context) { }

        public global::Android.Webkit.WebView Control { get; private set; }
        public Xamarin.Forms.WebView Element { get; private set; }

        public void SetElement(Xamarin.Forms.WebView element)
        {
            var oldElement = Element;
            Element = element;
            OnElementChanged(new ElementChangedEventArgs<Xamarin.Forms.WebView>(oldElement, element));
            element.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == Xamarin.Forms.WebView.SourceProperty.PropertyName)
                    Element.Source?.Load(this);
            };
            element.Source?.Load(this);
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            if (Control == null)
            {
                Control = new global::Android.Webkit.WebView();
                Control.SetWebViewClient(new FormsWebViewClient(this));
            }
        }

        public void LoadUrl(string url)
        {
            if (!SendNavigatingCanceled(url))
                Control.LoadUrl(url);
        }

        /// <summary>
        /// Throws here, unlike Xamarin.Forms, which loads the HTML string into the control.
        /// </summary>
        public void LoadHtml(string html, string baseUrl) => throw new NotSupportedException();

        bool SendNavigatingCanceled(string url)
        {
            var args = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url);
            ((IWebViewController)Element).SendNavigating(args);
            return args.Cancel;
        }

        class FormsWebViewClient : global::Android.Webkit.WebViewClient
        {
            readonly WebViewRenderer renderer;
            public FormsWebViewClient(WebViewRenderer renderer) { this.renderer = renderer; }
            public override bool ShouldOverrideUrlLoading(global::Android.Webkit.WebView view, string url) => renderer.SendNavigatingCanceled(url);
        }
    }
}
