/*
 * Builds an alert-type badge: a bold black label bound to AlertTypeName, centred inside a
 * light-blue PancakeView with rounded corners.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PancakeView;

namespace BriviRel.Core.Views
{
    public partial class AlertSettingListingPage : ContentPage
    {
        private Xamarin.Forms.View LoadDataTemplate()
        {
            var label = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                StyleClass = new List<string> { "BoldText" },
                TextColor = Color.Black,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            // The path is resolved against the view's inherited BindingContext, so the bound item
            // needs an AlertTypeName property.
            label.SetBinding(Label.TextProperty, new Binding("AlertTypeName"));

            // Padding is 6 on the left and right and 0 on the top and bottom.
            return new PancakeView()
            {
                BackgroundColor = Color.FromRgb(183, 237, 255),
                Padding = new Thickness(6, 0, 6, 0),
                CornerRadius = 5,
                Content = label
            };
        }
    }

}
