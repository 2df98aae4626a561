/*
 * Shows a popup page whose XAML bindings read from a view model built around the caller's optional
 * callback.
 */
using BriviRel.Core.ViewModels.Permissions;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views.Permissions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StoragePermission : PopupPage
    {
        public StoragePermission(Action callback = null)
        {
            // The callback is passed on as null when the caller omits it.
            this.BindingContext = new PermissionDialogViewModel(callback);
            InitializeComponent();
        }
    }
}
