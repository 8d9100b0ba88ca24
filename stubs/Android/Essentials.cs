// Stand-in for Xamarin.Essentials: Preferences and SecureStorage keep their values in files in the device's data
// folder, so they survive a restart; Browser prints and keeps what it opens; DeviceDisplay is a phone's display.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static Activity CurrentActivity { get; private set; }
        public static void Init(Activity activity, Bundle bundle) { CurrentActivity = activity; }
    }

    public static class Preferences
    {
        static readonly FileStore store = new FileStore("preferences.json");
        public static string Get(string key, string defaultValue) => store.Get(key) ?? defaultValue;
        public static void Set(string key, string value) => store.Set(key, value);
        public static void Remove(string key) => store.Set(key, null);
        public static bool ContainsKey(string key) => store.Get(key) != null;
    }

    public static class SecureStorage
    {
        static readonly FileStore store = new FileStore("securestorage.json");
        /// <summary>
        /// Values are kept unencrypted in a JSON file, unlike Xamarin.Essentials, which encrypts
        /// them with the Android keystore.
        /// </summary>
        public static Task<string> GetAsync(string key) => Task.FromResult(store.Get(key));

        public static Task SetAsync(string key, string value)
        {
            store.Set(key, value);
            return Task.CompletedTask;
        }

        public static bool Remove(string key)
        {
            var found = store.Get(key) != null;
            store.Set(key, null);
            return found;
        }
    }

    class FileStore
    {
        readonly string name;
        public FileStore(string name) { this.name = name; }

        string FilePath => Path.Combine(Android.OS.Environment.DataDirectory.AbsolutePath, name);

        Dictionary<string, string> Read() => File.Exists(FilePath)
            ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();

        public string Get(string key) => Read().TryGetValue(key, out var value) ? value : null;

        public void Set(string key, string value)
        {
            var values = Read();
            if (value == null)
                values.Remove(key);
            else
                values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
        }
    }

    public enum BrowserLaunchMode { SystemPreferred, External }

    public static class Browser
    {
        public static IList<string> Opened { get; } = new List<string>();

        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            Console.WriteLine("browser: " + uri);
            Opened.Add(uri);
            return Task.CompletedTask;
        }
    }

    public struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density)
        {
            Width = width;
            Height = height;
            Density = density;
        }

        public double Width { get; }
        public double Height { get; }
        public double Density { get; }
    }

    public static class DeviceDisplay
    {
        /// <summary>
        /// Always a 1080 by 1920 pixel display at density 2.75, or about 392.7 by 698.2 units,
        /// unlike Xamarin.Essentials, which reads the device.
        /// </summary>
        public static DisplayInfo MainDisplayInfo => new DisplayInfo(1080, 1920, 2.75);
    }
}
