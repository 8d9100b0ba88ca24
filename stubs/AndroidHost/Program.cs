// Host example: does Android's part and nothing more. It launches the app's MainLauncher activity on the stand-in
// device (stubs/Android), then reads the user's touches from standard input, one a line, and prints the screen.
using System;
using Android.App;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

// Android's Looper.loop() runs until the looper quits; this host expects Looper.Loop() to return
// once queued work is done, then prints the screen.
var activity = Activity.LaunchMainLauncher(typeof(GMSMobile.Droid.MainActivity).Assembly);
Console.WriteLine($"window: {activity.Window.Flags}, orientation: {activity.RequestedOrientation}");
PrintScreen();
for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
{
    var words = line.Trim().Split(' ', 3);
    var page = Shell.Current.CurrentPage;
    switch (words[0])
    {
        case "type":
            page.FindByName<Entry>(words[1]).Text = words.Length > 2 ? words[2] : "";
            break;
        case "tap":
            ((IButtonController)page.FindByName<Button>(words[1])).SendClicked();
            break;
        case "link":
            WebView().FollowLink(words[1]);
            break;
        case "upload":
            WebView().TapFileInput();
            break;
        case "pick":
            activity.FinishStartedActivity(Result.Ok, new Android.Content.Intent { Data = Android.Net.Uri.FromFile(new Java.IO.File(words[1])) });
            break;
        case "camera":
            activity.FinishStartedActivity(Result.Ok, null);
            break;
        case "cancel":
            activity.FinishStartedActivity(Result.Canceled, null);
            break;
        case "reselect":
            ((ShellItemRenderer)((ShellRenderer)Platform.GetRenderer(Shell.Current)).CurrentItemRenderer).OnNavigationItemReselected();
            break;
        default:
            Console.WriteLine("touches: type NAME TEXT, tap NAME, link URL, upload, pick PATH, camera, cancel, reselect, quit");
            break;
    }
    Android.OS.Looper.Loop();
    PrintScreen();
}

void PrintScreen()
{
    var page = Shell.Current.CurrentPage;
    Console.WriteLine($"location: {Shell.Current.CurrentState.Location}, page: {page?.GetType().Name}");
    if (WebView() is Android.Webkit.WebView web)
        Console.WriteLine($"web view: {web.Url} ({web.Settings.UserAgentString}), chosen files: {string.Join(" ", web.ChosenFiles ?? [])}");
    if (activity.StartedForResult != null)
        Console.WriteLine("chooser: pick PATH, camera or cancel");
}

// The page's web view as the stand-in device holds it.
Android.Webkit.WebView WebView() =>
    (Platform.GetRenderer(Shell.Current.CurrentPage?.FindByName<Xamarin.Forms.WebView>("pWebView")) as WebViewRenderer)?.Control;
