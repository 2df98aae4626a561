/*
 * Builds, in code, the header and cell DataTemplates for two columns, one showing each item's
 * PrivateCode and one showing its HiddenFlagsName. Header labels take their bold font from a
 * resource found by GetStaticResource, and cell labels bind to properties of the row item.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class VehicleHideListPage : ContentPage
    {
        /// <summary>
        /// Looks in the page's own resources first, then the application's, and returns null if
        /// neither has the key; only an application-level OnPlatform&lt;string&gt; is converted to
        /// its string.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                // The explicit string conversion on OnPlatform<string> yields the value for the
                // platform the app is running on.
                return value is OnPlatform<string> onPlatform ? (string)onPlatform : value;
            }
            return null;
        }

        private DataTemplate CreateVehicleHeaderTemplate()
        {
            // The factory runs once per created header, so the font resource is looked up again
            // each time.
            return new DataTemplate(() => new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontFamily = (string)GetStaticResource("myFontLatoBold"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "Phương tiện",
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            });
        }

        private DataTemplate CreateVehicleCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout();

                var tapGesture = new TapGestureRecognizer();
                // The source is the page itself, so the command path goes through the page's
                // BindingContext and not through the row item.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.GotoEditHideStatusCommand", source: this));
                // The path "." passes the whole row item as the command parameter, so a tap hands
                // the tapped item to GotoEditHideStatusCommand.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                layout.GestureRecognizers.Add(tapGesture);

                var label = new Label
                {
                    Margin = new Thickness(5, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                label.SetBinding(Label.TextProperty, "PrivateCode");
                // The text colour comes from the item's Color property, so each row can be
                // coloured differently.
                label.SetBinding(Label.TextColorProperty, "Color");
                layout.Children.Add(label);

                return layout;
            });
        }

        private DataTemplate CreateStatusHeaderTemplate()
        {
            return new DataTemplate(() => new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontFamily = (string)GetStaticResource("myFontLatoBold"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "Trạng thái",
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            });
        }

        private DataTemplate CreateStatusCellTemplate()
        {
            return new DataTemplate(() =>
            {
                // CenterAndExpand centres the label within the cell on both axes.
                var layout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };

                var label = new Label
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The status cell has no tap gesture, so only the vehicle cell runs the command.
                label.SetBinding(Label.TextProperty, "HiddenFlagsName");
                layout.Children.Add(label);

                return layout;
            });
        }
    }
}
