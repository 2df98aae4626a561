/*
 * Shows a popup page whose XAML bindings read from a permission dialog view model built around the
 * optional action the caller supplies.
 */
using BriviRel.Core.ViewModels.Permissions;
using BriviRel.Utilities;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views.Permissions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CameraPermission : PopupPage
    {
        /// <summary>
        /// A caller may omit the action, and the null default is passed on to the view model as is.
        /// </summary>
        public CameraPermission(Action action = null)
        {
            BindingContext = new PermissionDialogViewModel(action);
            InitializeComponent();
        }
    }
}
