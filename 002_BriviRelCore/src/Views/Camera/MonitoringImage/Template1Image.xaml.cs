/*
 * A Xamarin.Forms view whose tap handler toggles a tapped row's icon between two application
 * colour resources and passes the row's label text to
 * FavoritesVehicleHelper.UpdateFavoritesVehicleImage; any exception is logged, not rethrown.
 */
#pragma warning disable

using Syncfusion.ListView.XForms;
using System;
using System.Linq;
using BriviRel.Core.Controls;
using BriviRel.Utilities;

namespace BriviRel.Core.Views.Camera.MonitoringImage
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class Template1Image : Xamarin.Forms.ContentView
    {
        public Template1Image()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The sender is cast to StackLayout, so the gesture must sit on a StackLayout; only its
        /// first IconView and first Label child are used.
        /// </summary>
        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

            try
            {

                Xamarin.Forms.Color WhiteColor = (Xamarin.Forms.Color)Xamarin.Forms.Application.Current.Resources["WhiteColor"];
                Xamarin.Forms.Color YellowColor = (Xamarin.Forms.Color)Xamarin.Forms.Application.Current.Resources["YellowColor"];

                var layout_ = (Xamarin.Forms.StackLayout)sender;
                var icon = layout_.Children.Where(x => x is IconView).FirstOrDefault() as IconView;
                if (icon != null)
                {
                    // White becomes yellow; yellow or any other colour becomes white.
                    if (icon.Foreground == WhiteColor)
                    {
                        icon.Foreground = YellowColor;
                    }
                    else
                    {
                        icon.Foreground = WhiteColor;
                    }
                }

                var labelText = layout_.Children.Where(x => x is Xamarin.Forms.Label).FirstOrDefault() as Xamarin.Forms.Label;
                // Null or empty text skips the update, but the icon colour has already changed.
                if (!string.IsNullOrEmpty(labelText.Text))
                {
                    FavoritesVehicleHelper.UpdateFavoritesVehicleImage(labelText.Text);
                }

            }
            catch (Exception ex)
            {
                // The log entry carries this handler's own method name.
                Logger.WriteError(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
            }
        }

    }
}
#pragma warning restore
