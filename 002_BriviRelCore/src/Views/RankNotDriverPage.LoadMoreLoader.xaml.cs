/*
 * Builds the load-more footer for a list: a small grid holding a LoadMoreIndicator whose spinning
 * and visibility follow the IsBusy property of the element named "listViewUser", which is looked
 * up through the entries in parentValues.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.ListView.XForms;

namespace BriviRel.Core.Views
{
    [XamlFilePath("Views\\KPI\\RankNotDriverPage.xaml")]
    public partial class RankNotDriverPage : ContentPage
    {
        private sealed partial class LoadMoreTemplate
        {
            internal object LoadDataTemplate()
            {
                var view1 = new Grid
                {
                    Padding = 3,
                    HeightRequest = 30,
                    WidthRequest = 30
                };
                var indicator = new LoadMoreIndicator
                {
                    HeightRequest = 30,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 30
                };
                indicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy", source: FindReference("listViewUser")));
                // Binding visibility to the same IsBusy value hides the indicator whenever it
                // stops spinning.
                indicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", source: FindReference("listViewUser")));
                // A dynamic resource lets the colour follow later changes to PrimaryColor.
                indicator.SetDynamicResource(ActivityIndicator.ColorProperty, "PrimaryColor");
                view1.Children.Add(indicator);
                return view1;
            }

            /// <summary>
            /// Scans parentValues in order, skipping entries that are not Elements, and returns the
            /// first match, or null when none match.
            /// </summary>
            object FindReference(string name)
            {
                foreach (var parent in parentValues)
                {
                    if (parent is Element element)
                    {
                        var found = element.FindByName(name);
                        if (found != null)
                            return found;
                    }
                }
                return null;
            }
        }
    }
}
