using System;
using System.Threading.Tasks;
using System.Windows.Input;
using BriviRel.Core.Helpers;
using BriviRel.Utilities;
using Prism.Commands;
using Rg.Plugins.Popup.Services;

namespace BriviRel.Core.ViewModels.Permissions
{
    /// <summary>
    /// The popup that explains a permission before the device asks for it: skip closes it; grant
    /// asks the device, runs the action when the permission is given, then closes it.
    /// </summary>
    public class PermissionDialogViewModel
    {
        private readonly Action action;

        public PermissionDialogViewModel(Action action)
        {
            this.action = action;
            SkipCommand = new DelegateCommand(async () => await PopupNavigation.Instance.PopAsync());
            GrantCommand = new DelegateCommand<object>(async permission => await Grant((PermissionOfApp)permission));
        }

        public ICommand SkipCommand { get; }

        public ICommand GrantCommand { get; }

        private async Task Grant(PermissionOfApp permission)
        {
            if (await PermissionHelper.RequestPermission(permission))
            {
                action?.Invoke();
            }
            await PopupNavigation.Instance.PopAsync();
        }
    }
}
