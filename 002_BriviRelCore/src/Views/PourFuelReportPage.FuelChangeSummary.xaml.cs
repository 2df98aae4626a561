/*
 * Builds the content of a summary cell on the fuel report page: a horizontal stack holding one
 * centered, single-line label whose text is converted from the cell's binding context.
 */
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    public partial class PourFuelReportPage : ContentPage
    {
        private object LoadDataTemplate()
        {
            // Resources are cast directly, so a missing or wrongly typed resource fails here.
            var label = new Label()
            {
                FontSize = (double)Application.Current.Resources["FontSize10"],
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.NoWrap,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
            };
            // Path "." binds the whole binding context, and the converter also receives dataGrid.
            label.SetBinding(Label.TextProperty, new Binding()
            {
                Path = ".",
                Converter = (IValueConverter)Application.Current.Resources["SummaryChangingFuelConverter"],
                ConverterParameter = dataGrid,
            });

            return new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    label
                },
            };
        }
    }
}
