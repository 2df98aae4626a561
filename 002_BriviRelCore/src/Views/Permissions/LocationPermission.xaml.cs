/*
 * Popup page whose XAML bindings read from a PermissionDialogViewModel built around an optional
 * caller-supplied action.
 */
using System;
using BriviRel.Core.ViewModels.Permissions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views.Permissions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LocationPermission : Rg.Plugins.Popup.Pages.PopupPage
    {
        public LocationPermission(Action action = null)
        {
            // The action, null when the caller omits it, goes unchanged to the view model before
            // the XAML loads.
            BindingContext = new PermissionDialogViewModel(action);
            InitializeComponent();
        }
    }
}
