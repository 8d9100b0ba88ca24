using Plugin.Permissions;
using System.Threading.Tasks;
using PermissionStatus = Plugin.Permissions.Abstractions.PermissionStatus;

namespace GMSMobile.Utilities
{
    public static class Permissions
    {
        /// <summary>
        /// Asks the user for the permission unless it is already granted, and returns its status.
        /// </summary>
        public static async Task<PermissionStatus> CheckPermissions(BasePermission permission)
        {
            var status = await permission.CheckPermissionStatusAsync();
            if (status != PermissionStatus.Granted)
                status = await permission.RequestPermissionAsync();
            return status;
        }
    }
}
