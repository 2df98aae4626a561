/*
 * Builds the labels for the stop time and engine-on minutes columns of the stop/parking report
 * table. Two are data cells whose text binds by property name to the row's binding context, and
 * one is a bold header whose text comes from a translation key. Both cells share one font size and
 * centered layout.
 */
using BriviRel.Core.Helpers;
using BriviRel.Core.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BriviRel.Core.Models;
using BriviRel.Entities;
using BriviRel.Core.ViewModels;
using BriviRel.Utilities;
using BriviRel.Service;
using Xamarin.Essentials;

namespace BriviRel.Core.Views
{
    public partial class StopParkingVehicleReportPage : ContentPage
    {

        private Label CreateStopParkingTimeCell()
        {
            // The cast assumes the FontSize10 resource holds a double, and any other type makes
            // the cast throw.
            Label label = new Label
            {
                FontSize = (double)FindStaticResource("FontSize10"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                XAlign = TextAlignment.Center,
                YAlign = TextAlignment.Center
            };
            // The path is resolved against the BindingContext the label inherits from its row, so
            // the row object needs a StopParkingTime property.
            label.SetBinding(Label.TextProperty, "StopParkingTime");
            return label;
        }

        private Label CreateMinutesEngineOnHeader()
        {
            Label label = new Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Text = new TranslateResourceExtension
                {
                    Text = "StopParkingReport_Table_MinutesStopRunEngine"
                }.ProvideValue(null),
                VerticalOptions = LayoutOptions.FillAndExpand,
                XAlign = TextAlignment.Center,
                YAlign = TextAlignment.Center
            };
            // A dynamic resource keeps the text color in step if the WhiteColor entry is later
            // replaced.
            label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            return label;
        }

        private Label CreateMinutesEngineOnCell()
        {
            Label label = new Label
            {
                FontSize = (double)FindStaticResource("FontSize10"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                XAlign = TextAlignment.Center,
                YAlign = TextAlignment.Center
            };
            // The path must match the row's property name exactly, because a path that matches
            // nothing leaves the cell blank instead of raising an error.
            label.SetBinding(Label.TextProperty, "MinutesOfManchineOn");
            return label;
        }
    }
}
