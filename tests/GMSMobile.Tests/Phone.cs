extern alias portal;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Android.App;

using GMSMobile.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GMSMobile.Tests
{
    /// <summary>The stand-in device the tests launch the app on, and the user's touches.</summary>
    static class Phone
    {
        /// <summary>The portal stand-in, started once on a free loopback port.</summary>
        public static readonly string Endpoint = StartPortal();

        /// <summary>A device with nothing stored yet, pointed at the portal stand-in.</summary>
        public static void Reset()
        {
            Environment.SetEnvironmentVariable("GMSMOBILE_DATA", Directory.CreateTempSubdirectory("gmsmobile").FullName);
            Environment.SetEnvironmentVariable("GMSMOBILE_ENDPOINT", Endpoint);
        }

        public static FormsAppCompatActivity Launch(Action<Activity> beforeCreate = null) =>
            (FormsAppCompatActivity)Activity.LaunchMainLauncher(typeof(MainActivity).Assembly, beforeCreate);

        public static void Type(string entry, string text) => Shell.Current.CurrentPage.FindByName<Entry>(entry).Text = text;

        public static void Tap(string button)
        {
            ((IButtonController)Shell.Current.CurrentPage.FindByName<Button>(button)).SendClicked();
            Android.OS.Looper.Loop();
        }

        /// <summary>The current page's web view as the device holds it.</summary>
        public static Android.Webkit.WebView WebView() =>
            ((WebViewRenderer)Platform.GetRenderer(Shell.Current.CurrentPage.FindByName<WebView>("pWebView"))).Control;

        public static void Link(string url)
        {
            WebView().FollowLink(url);
            Android.OS.Looper.Loop();
        }

        public static void SignIn(string username, string password)
        {
            Type("UsernameEntry", username);
            Type("PasswordEntry", password);
            Tap("LoginButton");
        }

        /// <summary>A loopback address that nothing listens on.</summary>
        public static string FreeEndpoint()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var endpoint = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            return endpoint;
        }

        static string StartPortal()
        {
            var endpoint = FreeEndpoint();
            portal::GymPortal.Portal.Start(endpoint);
            return endpoint;
        }
    }
}
