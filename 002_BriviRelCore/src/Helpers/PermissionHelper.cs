using System;
using System.Threading.Tasks;
using BriviRel.Core.Views.Permissions;
using BriviRel.Utilities;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;

namespace BriviRel.Core.Helpers
{
    /// <summary>
    /// Whether the app holds a device permission. When it does not yet, the permission's popup
    /// explains why it is needed and lets the user grant it or skip; the answer is the outcome.
    /// </summary>
    public static class PermissionHelper
    {
        public static Task<bool> CheckCameraPermissions() => Check(PermissionOfApp.Camera, granted => new CameraPermission(granted));

        public static Task<bool> CheckLocationPermissions() => Check(PermissionOfApp.Location, granted => new LocationPermission(granted));

        public static Task<bool> CheckPhotoPermissions() => Check(PermissionOfApp.Photo, granted => new PhotoPermission(granted));

        public static Task<bool> CheckStoragePermissions() => Check(PermissionOfApp.Storage, granted => new StoragePermission(granted));

        /// <summary>Asks the device for the permission; true when it is given.</summary>
        public static async Task<bool> RequestPermission(PermissionOfApp permission)
        {
            switch (permission)
            {
                case PermissionOfApp.Camera:
                    return await Permissions.RequestAsync<Permissions.Camera>() == PermissionStatus.Granted;
                case PermissionOfApp.Location:
                    return await Permissions.RequestAsync<Permissions.LocationWhenInUse>() == PermissionStatus.Granted;
                case PermissionOfApp.Photo:
                    return await Permissions.RequestAsync<Permissions.Photos>() == PermissionStatus.Granted;
                default:
                    return await Permissions.RequestAsync<Permissions.StorageWrite>() == PermissionStatus.Granted;
            }
        }

        private static async Task<PermissionStatus> Status(PermissionOfApp permission)
        {
            switch (permission)
            {
                case PermissionOfApp.Camera:
                    return await Permissions.CheckStatusAsync<Permissions.Camera>();
                case PermissionOfApp.Location:
                    return await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
                case PermissionOfApp.Photo:
                    return await Permissions.CheckStatusAsync<Permissions.Photos>();
                default:
                    return await Permissions.CheckStatusAsync<Permissions.StorageWrite>();
            }
        }

        /// <summary>Granted already: true at once. Else the popup shows; once it is closed, its grant gives true, its skip false.</summary>
        private static async Task<bool> Check(PermissionOfApp permission, Func<Action, PopupPage> popup)
        {
            if (await Status(permission) == PermissionStatus.Granted)
            {
                return true;
            }
            // The answer is handed on once the popup is closed, so that the caller's next popup opens after it.
            var granted = false;
            var answer = new TaskCompletionSource<bool>();
            var page = popup(() => granted = true);
            page.Disappearing += (sender, e) => answer.TrySetResult(granted);
            await PopupNavigation.Instance.PushAsync(page);
            return await answer.Task;
        }
    }
}
