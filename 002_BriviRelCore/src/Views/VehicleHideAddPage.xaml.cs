/*
 * Code-behind for a Xamarin.Forms page that gives its VehicleHideAddViewModel a reference to
 * itself and turns Syncfusion radio-group selections into boolean flags on that view model. While
 * the page is shown, Android's soft keyboard pans the window instead of resizing it.
 */
using BriviRel.Core.ViewModels;
using Prism;
using Prism.Common;
using Prism.Ioc;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VehicleHideAddPage : ContentPage
    {
        public VehicleHideAddPage()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The page reference is set only when the binding context is a
            // VehicleHideAddViewModel; any other context is ignored.
            if (this.BindingContext is VehicleHideAddViewModel viewModel)
            {
                viewModel.page = this;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            (Xamarin.Forms.Application.Current).On<Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Pan);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            (Xamarin.Forms.Application.Current).On<Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);
        }

        private void groupHideType_CheckedChanged(object sender, Syncfusion.XForms.Buttons.CheckedChangedEventArgs e)
        {
            if (this.BindingContext is VehicleHideAddViewModel viewModel)
            {
                // The two flags are always set as opposites: the item with exactly this text sets
                // IsHideOnline, and any other item sets IsHideAllFeature.
                if (e.CurrentItem.Text == "Ẩn giám sát")
                {
                    viewModel.IsHideOnline = true;
                    viewModel.IsHideAllFeature = false;
                }
                else
                {
                    viewModel.IsHideOnline = false;
                    viewModel.IsHideAllFeature = true;
                }
            }
        }

        private void groupTCDB_CheckedChanged(object sender, Syncfusion.XForms.Buttons.CheckedChangedEventArgs e)
        {
            if (this.BindingContext is VehicleHideAddViewModel viewModel)
            {
                // The match is on exact display text, so if the item's text in the XAML changes,
                // every selection leaves IsTCDB false.
                if (e.CurrentItem.Text == "Truyền TCĐB")
                {
                    viewModel.IsTCDB = true;
                }
                else
                {
                    viewModel.IsTCDB = false;
                }
            }
        }
    }
}
