using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    /// <summary>
    /// What the code-built page names but no piece declares: its named views and the loader of the
    /// list's load-more row.
    /// </summary>
    public partial class ListIssuePage : ContentPage
    {
        private ListIssuePage @this;

        private SfListView listView;

        private Frame txtfromdate;

        private Frame txttodate;

        /// <summary>The list of appointments: the issue list.</summary>
        private SfListView lstAppointment => listView;

        /// <summary>The spinner at the list's end, shown while the list loads more.</summary>
        private object LoadMoreItemTemplate()
        {
            var indicator = new LoadMoreIndicator
            {
                HeightRequest = 30,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 30
            };
            indicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy", source: listView));
            indicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", source: listView));
            indicator.SetDynamicResource(ActivityIndicator.ColorProperty, "PrimaryColor");
            return new Grid { Padding = new Thickness(3), HeightRequest = 30, WidthRequest = 30, Children = { indicator } };
        }
    }
}
