using System;
using System.IO;
using Android.App;
using GMSMobile.Droid;
using Xamarin.Forms.Platform.Android;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GMSMobile.Tests
{
    /// <summary>The stand-in device the tests launch the app on.</summary>
    static class Phone
    {
        /// <summary>A device with nothing stored yet.</summary>
        public static void Reset() => Environment.SetEnvironmentVariable("GMSMOBILE_DATA", Directory.CreateTempSubdirectory("gmsmobile").FullName);

        public static FormsAppCompatActivity Launch() => (FormsAppCompatActivity)Activity.LaunchMainLauncher(typeof(MainActivity).Assembly);
    }
}
