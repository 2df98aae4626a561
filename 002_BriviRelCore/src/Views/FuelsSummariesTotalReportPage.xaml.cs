/*
 * Builds in code a fixed grid for the fuel summaries total report page, showing four rows that
 * each pair a check icon with a translated label. The constructor sets up the layout, creating one
 * icon per row through CreateCheckIcon and resolving each label text through Translate.
 */
using BriviRel.Core.Controls;
using BriviRel.Core.Helpers;
using BriviRel.Core.ViewModels;
using Syncfusion.SfDataGrid.XForms.Renderers;
using Syncfusion.XlsIO;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FuelsSummariesTotalReportPage : ContentPage
    {
        /// <summary>
        /// Two columns and four rows: column 0 is an auto-width icon cell and column 1 takes the
        /// remaining width for the text.
        /// </summary>
        public class LoadDataTemplate : Grid
        {
            public LoadDataTemplate()
            {
                // Only the right side is padded, which keeps the star-sized label column from
                // reaching the grid's right edge.
                Padding = new Thickness(0, 0, 10, 0);
                ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // Children.Add(view, column, row) places the view, so each row index 0 to 3 gets
                // an icon in column 0 and its label in column 1.
                Children.Add(new StackLayout { Children = { CreateCheckIcon() }, HorizontalOptions = LayoutOptions.FillAndExpand, WidthRequest = 40 }, 0, 0);
                Children.Add(new Label { Text = Translate("FuelsSummariesReportTotal_Label_PopupStart"), HorizontalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.Start }, 1, 0);

                Children.Add(new StackLayout { Children = { CreateCheckIcon() }, HorizontalOptions = LayoutOptions.FillAndExpand, WidthRequest = 40 }, 0, 1);
                Children.Add(new Label { Text = Translate("FuelsSummariesReportTotal_Label_PopupEnd"), HorizontalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.Start }, 1, 1);

                Children.Add(new StackLayout { Children = { CreateCheckIcon() }, HorizontalOptions = LayoutOptions.FillAndExpand, WidthRequest = 40 }, 0, 2);
                Children.Add(new Label { Text = Translate("FuelsSummariesReportTotal_Label_PopupLastLits"), HorizontalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.Start }, 1, 2);

                Children.Add(new StackLayout { Children = { CreateCheckIcon() }, HorizontalOptions = LayoutOptions.FillAndExpand, WidthRequest = 40 }, 0, 3);
                Children.Add(new Label { Text = Translate("FuelsSummariesReportTotal_Label_PopupLitsConsumable"), HorizontalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.Start }, 1, 3);
            }

            /// <summary>
            /// Returns a new icon on each call, so no single view instance is added to more than
            /// one parent.
            /// </summary>
            private static IconView CreateCheckIcon()
            {
                var icon = new IconView { Margin = new Thickness(0, 3, 0, 0), HeightRequest = 20, HorizontalOptions = LayoutOptions.Center, Source = "ic_checked.png", VerticalOptions = LayoutOptions.Center, WidthRequest = 20 };
                // A dynamic resource tracks the "BlackColor" entry, so the tint follows it if that
                // resource is replaced at runtime.
                icon.SetDynamicResource(IconView.ForegroundProperty, "BlackColor");
                return icon;
            }

            private static string Translate(string key)
            {
                // Runs the XAML translate extension directly with a null service provider; the
                // cast throws if the provided value is not a string.
                return (string)((IMarkupExtension)new TranslateResourceExtension { Text = key }).ProvideValue(null);
            }
        }
    }
}
