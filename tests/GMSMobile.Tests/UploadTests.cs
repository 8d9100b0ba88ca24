/*
 * Covers the file chooser that the dashboard page's file input opens. It checks the camera and
 * storage permissions asked at launch, and what a picked file, a camera capture or a cancel hands
 * back to the page. It also checks that reselecting the dashboard tab reloads it. The constructor
 * only resets the device, so each test launches the app itself.
 */
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Provider;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace GMSMobile.Tests
{
    public class UploadTests
    {
        public UploadTests()
        {
            Phone.Reset();
        }

        /// <summary>
        /// Reads the status through the permissions stub, which reports only answers the current
        /// activity has received.
        /// </summary>
        static PermissionStatus Status<T>() where T : BasePermission, new() => CrossPermissions.Current.CheckPermissionStatusAsync<T>().Result;

        [Fact]
        public void CameraThenStorageAreAskedAndStorageOnlyWhenCameraGranted()
        {
            Phone.Launch();
            Assert.Equal(PermissionStatus.Granted, Status<CameraPermission>());
            Assert.Equal(PermissionStatus.Granted, Status<StoragePermission>());

            // beforeCreate runs before the activity is created, so the camera is already denied
            // when the app asks at launch. Storage stays Unknown because, per the test's name, it
            // is asked only once camera is granted.
            Phone.Launch(device => device.DeniedPermissions.Add("android.permission.CAMERA"));
            Assert.Equal(PermissionStatus.Denied, Status<CameraPermission>());
            Assert.Equal(PermissionStatus.Unknown, Status<StoragePermission>());
        }

        [Fact]
        public void FileInputHandsThePagePickedFileOrCameraCapture()
        {
            var activity = Phone.Launch();
            Phone.SignIn("aoife", "Squat-2026");
            var web = Phone.WebView();

            web.TapFileInput();
            // The chooser's main intent must ask for images.
            Assert.Equal("image/*", ((Intent)activity.StartedForResult.Extras[Intent.ExtraIntent]).Type);
            var picked = Android.Net.Uri.FromFile(new Java.IO.File(Path.GetTempFileName()));
            activity.FinishStartedActivity(Result.Ok, new Intent { Data = picked });
            Assert.Same(picked, web.ChosenFiles.Single());

            web.TapFileInput();
            // The chooser carries exactly one extra intent, the camera capture, and its
            // ExtraOutput address is what the page must receive when the camera returns Ok with no
            // data.
            var capture = ((Intent[])activity.StartedForResult.Extras[Intent.ExtraInitialIntents]).Single();
            Assert.Equal(MediaStore.ActionImageCapture, capture.Action);
            activity.FinishStartedActivity(Result.Ok, null);
            Assert.Same(capture.Extras[MediaStore.ExtraOutput], web.ChosenFiles.Single());
            // The capture goes through the app's file provider into Pictures/GMSMobile under a
            // numbered IMG_ name.
            Assert.Matches("^content://com.caldalia.gmsmobile.fileprovider/files/Pictures/GMSMobile/IMG_[0-9]+.jpg$", web.ChosenFiles.Single().ToString());

            // Backing out of the chooser or the camera hands the page no file.
            web.TapFileInput();
            // A cancel must leave ChosenFiles null rather than holding the earlier capture.
            activity.FinishStartedActivity(Result.Canceled, null);
            Assert.Null(web.ChosenFiles);
        }

        [Fact]
        public void ReselectingTheDashboardTabReloadsIt()
        {
            Phone.Launch();
            Phone.SignIn("aoife", "Squat-2026");
            var dashboard = Phone.WebView().Url;
            // The view leaves the dashboard first, so getting the sign-in address back after the
            // reselect shows that the reselect reloaded it.
            Phone.Link(Phone.Endpoint + "Classes/Timetable");

            ((ShellItemRenderer)((ShellRenderer)Platform.GetRenderer(Shell.Current)).CurrentItemRenderer).OnNavigationItemReselected();

            Assert.Equal(dashboard, Phone.WebView().Url);
        }
    }
}
