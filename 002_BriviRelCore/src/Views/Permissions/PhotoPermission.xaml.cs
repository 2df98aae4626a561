/*
 * Shows a popup page whose XAML binds to a permission dialog view model holding the caller's
 * action.
 */
using BriviRel.Core.ViewModels.Permissions;
using BriviRel.Utilities;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views.Permissions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PhotoPermission : PopupPage
    {
        public PhotoPermission(Action action)
        {
            // The binding context is set here, before InitializeComponent loads the XAML and its
            // bindings.
            BindingContext = new PermissionDialogViewModel(action);
            InitializeComponent();
        }
    }
}
