// Stand-in for Xamarin.Essentials.Permissions (the served package throws off a phone): no system
// dialog here. A permission starts not asked (Unknown); asking for it is answered as the phone's user
// granting it. The answers are kept with the preferences, as the phone keeps them between runs.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum PermissionStatus
    {
        Unknown = 0,
        Denied = 1,
        Disabled = 2,
        Granted = 3,
        Restricted = 4
    }

    public static class Permissions
    {
        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new()
        {
            return new TPermission().CheckStatusAsync();
        }

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new()
        {
            return new TPermission().RequestAsync();
        }

        public abstract class BasePermission
        {
            private string Key => "Permissions." + GetType().Name;

            public virtual Task<PermissionStatus> CheckStatusAsync()
            {
                return Task.FromResult((PermissionStatus)Preferences.Get(Key, (int)PermissionStatus.Unknown));
            }

            public virtual Task<PermissionStatus> RequestAsync()
            {
                Preferences.Set(Key, (int)PermissionStatus.Granted);
                return Task.FromResult(PermissionStatus.Granted);
            }
        }

        public class Camera : BasePermission { }

        public class Photos : BasePermission { }

        public class StorageWrite : BasePermission { }

        public class LocationWhenInUse : BasePermission { }
    }
}
