// Stand-in for the Permissions plug-in and the phone's permission dialog, which these machines lack.
// Storage starts not granted; a request shows the dialog, whose answer is what the user taps:
// Allow unless a test sets UserAllows to false. A granted permission stays granted.
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission { Storage }

    public enum PermissionStatus { Denied, Granted, Unknown }
}

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static Permissions Current { get; set; } = new Permissions();
    }

    public class Permissions
    {
        public PermissionStatus Status { get; set; } = PermissionStatus.Denied;
        public bool UserAllows { get; set; } = true;
        bool asked;

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
        {
            return Task.FromResult(Status);
        }

        // As on the phone, the reason is shown once the user has refused before.
        public Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission)
        {
            return Task.FromResult(asked && Status != PermissionStatus.Granted);
        }

        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            asked = true;
            if (Status != PermissionStatus.Granted)
            {
                Status = UserAllows ? PermissionStatus.Granted : PermissionStatus.Denied;
            }
            var results = new Dictionary<Permission, PermissionStatus>();
            foreach (var permission in permissions)
            {
                results[permission] = Status;
            }
            return Task.FromResult(results);
        }
    }
}
