// Stand-in for Plugin.Permissions (CrossPermissions): the stand-in device grants what is asked unless a test has set it to refuse.
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Storage
    }

    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Granted
    }
}

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static PermissionsDevice Current { get; } = new PermissionsDevice();
    }

    public class PermissionsDevice
    {
        /// <summary>
        /// Test switch: while true the device refuses every request, and permissions granted
        /// earlier read as Denied (as if taken back in the device's settings). Nothing in the app
        /// sets it.
        /// </summary>
        public static bool Refuse { get; set; }

        readonly Dictionary<Permission, PermissionStatus> statuses = new Dictionary<Permission, PermissionStatus>();

        /// <summary>Unknown until the permission has been requested.</summary>
        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
        {
            lock (statuses)
            {
                if (!statuses.TryGetValue(permission, out var status))
                    return Task.FromResult(PermissionStatus.Unknown);
                return Task.FromResult(Refuse ? PermissionStatus.Denied : status);
            }
        }

        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            var results = new Dictionary<Permission, PermissionStatus>();
            lock (statuses)
            {
                foreach (var permission in permissions)
                {
                    statuses[permission] = Refuse ? PermissionStatus.Denied : PermissionStatus.Granted;
                    results[permission] = statuses[permission];
                }
            }
            return Task.FromResult(results);
        }
    }
}
