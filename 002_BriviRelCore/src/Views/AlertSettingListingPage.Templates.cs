using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml.Internals;
using Xamarin.Forms.PancakeView;

namespace BriviRel.Core.Views
{
    /// <summary>
    /// What the code-built page (AlertSettingListingPage.Layout.xaml.cs) and its row loader (.RowLoader.xaml.cs)
    /// name but do not hold:
    /// the row template that the list uses, the loader's fields, and the loader of the hour badges.
    /// </summary>
    public partial class AlertSettingListingPage
    {
        /// <summary>One row of the list; the rows find the page by its name to reach the delete command.</summary>
        private object LoadItemTemplate()
        {
            if (NameScope.GetNameScope(this) == null)
            {
                var scope = new NameScope();
                NameScope.SetNameScope(this, scope);
                ((INameScope)scope).RegisterName(nameof(AlertSettingListing), this);
            }
            return new AlertSettingRowTemplate { parentValues = new object[] { this }, root = this }.LoadDataTemplate();
        }

        private sealed partial class AlertSettingRowTemplate
        {
            /// <summary>The elements around the template, nearest first, searched for resources.</summary>
            internal object[] parentValues;

            internal object root;
        }

        /// <summary>Loads one badge of the row's hours, such as "07H-09H".</summary>
        private sealed class HourBadgeTemplate
        {
            internal object[] parentValues;

            internal object root;

            internal object LoadDataTemplate()
            {
                var label = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.Black,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                label.SetBinding(Label.TextProperty, new Binding("."));
                return new PancakeView
                {
                    BackgroundColor = Color.FromRgb(183, 237, 255),
                    Padding = new Thickness(6, 0, 6, 0),
                    CornerRadius = 5,
                    Content = label
                };
            }
        }
    }
}
