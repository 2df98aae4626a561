/*
 * Toggles a star icon between the app's white and yellow colour resources when tapped, then passes
 * the tapped layout's label text to FavoritesVehicleHelper.UpdateFavoritesVehicleImage, logging
 * any exception instead of rethrowing it.
 */
using BriviRel.Core.Controls;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BriviRel.Utilities;
using BriviRel.Service;
using Syncfusion.XForms.Buttons;
using BriviRel.Entities;
using System.Reflection;

namespace BriviRel.Core.Views.Camera.MonitoringImage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Template4Image : ContentView
    {
        #region Constructors

        public Template4Image()
        {
            InitializeComponent();
        }

        #endregion

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                Color colorWhite = (Color)Application.Current.Resources["WhiteColor"];
                Color colorYellow = (Color)Application.Current.Resources["YellowColor"];
                // The sender must be the tapped StackLayout; the first IconView and first Label
                // among its children are used.
                StackLayout frStar = (StackLayout)sender;
                var icon = frStar.Children.Where(x => x is IconView).FirstOrDefault() as IconView;

                if (icon != null)
                {
                    // Only white turns yellow; yellow or any other colour becomes white.
                    if (icon.Foreground == colorWhite)
                    {
                        icon.Foreground = colorYellow;
                    }
                    else
                    {
                        icon.Foreground = colorWhite;
                    }
                }


                var lbl = frStar.Children.Where(x => x is Label).FirstOrDefault() as Label;
                // An empty label skips the favourites update, though the icon colour has already
                // changed.
                if (!String.IsNullOrEmpty(lbl.Text))
                {
                    FavoritesVehicleHelper.UpdateFavoritesVehicleImage(lbl.Text);
                }

            }
            catch (Exception exception)
            {
                // A missing colour resource or a sender that is not a StackLayout ends up here,
                // logged by method name.
                Logger.WriteError(MethodBase.GetCurrentMethod().Name, exception);
            }
        }


        private void chkFa_StateChanged(object sender, StateChangedEventArgs e)
        {

        }
    }

}
