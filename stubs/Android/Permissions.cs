// Stand-in for Plugin.Permissions (NuGet does not serve it): a request goes to the current activity, whose answer
// comes back through the activity's OnRequestPermissionsResult to PermissionsImplementation.Current.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Android.App;
using Plugin.Permissions.Abstractions;
using AndroidPermission = Android.Content.PM.Permission;

namespace Plugin.Permissions.Abstractions
{
    public enum PermissionStatus { Denied, Disabled, Granted, Restricted, Unknown }

    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync<T>() where T : BasePermission, new();
    }
}

namespace Plugin.Permissions
{
    public abstract class BasePermission
    {
        protected BasePermission(params string[] androidPermissions) { AndroidPermissions = androidPermissions; }

        internal string[] AndroidPermissions { get; }
        public Task<PermissionStatus> CheckPermissionStatusAsync() => Task.FromResult(PermissionsImplementation.Current.StatusOf(this));
        public Task<PermissionStatus> RequestPermissionAsync() => PermissionsImplementation.Current.RequestAsync(this);
    }

    public class CameraPermission : BasePermission
    {
        public CameraPermission() : base("android.permission.CAMERA") { }
    }

    public class StoragePermission : BasePermission
    {
        public StoragePermission() : base("android.permission.READ_EXTERNAL_STORAGE", "android.permission.WRITE_EXTERNAL_STORAGE") { }
    }

    public class LocationWhenInUsePermission : BasePermission
    {
        public LocationWhenInUsePermission() : base("android.permission.ACCESS_FINE_LOCATION") { }
    }

    public static class CrossPermissions
    {
        public static IPermissions Current => PermissionsImplementation.Current;
    }

    /// <summary>Statuses start Unknown for each launched activity and follow the activity's answers.</summary>
    public class PermissionsImplementation : IPermissions
    {
        const int RequestCode = 24;
        readonly ConditionalWeakTable<Activity, Dictionary<string, PermissionStatus>> statuses =
            new ConditionalWeakTable<Activity, Dictionary<string, PermissionStatus>>();
        BasePermission requested;
        TaskCompletionSource<PermissionStatus> pending;

        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        Dictionary<string, PermissionStatus> Statuses => statuses.GetOrCreateValue(Xamarin.Essentials.Platform.CurrentActivity);

        public Task<PermissionStatus> CheckPermissionStatusAsync<T>() where T : BasePermission, new() => new T().CheckPermissionStatusAsync();

        /// <summary>
        /// Unlike Plugin.Permissions, which asks Android whether each permission is granted, this
        /// stub answers only from the results recorded for the current activity. A permission with
        /// no recorded answer counts as Unknown. Any Denied makes the whole answer Denied, and only
        /// all Granted gives Granted. So a fresh activity reports Unknown until a request has been
        /// answered.
        /// </summary>
        internal PermissionStatus StatusOf(BasePermission permission)
        {
            var found = permission.AndroidPermissions.Select(p => Statuses.TryGetValue(p, out var s) ? s : PermissionStatus.Unknown).ToList();
            return found.Contains(PermissionStatus.Denied) ? PermissionStatus.Denied : found.Contains(PermissionStatus.Unknown) ? PermissionStatus.Unknown : PermissionStatus.Granted;
        }

        internal Task<PermissionStatus> RequestAsync(BasePermission permission)
        {
            requested = permission;
            var answer = pending = new TaskCompletionSource<PermissionStatus>();
            Xamarin.Essentials.Platform.CurrentActivity.RequestPermissions(permission.AndroidPermissions, RequestCode);
            return answer.Task;
        }

        public void OnRequestPermissionsResult(int requestCode, string[] permissions, AndroidPermission[] grantResults)
        {
            if (requestCode != RequestCode || pending == null)
                return;
            for (int i = 0; i < permissions.Length; i++)
                Statuses[permissions[i]] = grantResults[i] == AndroidPermission.Granted ? PermissionStatus.Granted : PermissionStatus.Denied;
            var answered = pending;
            pending = null;
            answered.SetResult(StatusOf(requested));
        }
    }
}
