using Syncfusion.ListView.XForms;

namespace BriviRel.Core.Views
{
    /// <summary>
    /// What the code-built page (ListDeliveryPhotoPage.Layout.xaml.cs) and its row builders
    /// (ListDeliveryPhotoPage.DeliveryItem.xaml.cs, .PhotoItemTemplate.xaml.cs) name but do not hold:
    /// the page's fields, the row loader, and the photo cell of a row.
    /// </summary>
    public partial class ListDeliveryPhotoPage
    {
        private object root;

        private SfListView listview;

        /// <summary>One photo of a row, as ListDeliveryPhotoPage.DeliveryItem.xaml.cs's template builds it.</summary>
        private object CreateDeliveryImageItemView() => CreatePhotoItemTemplate().CreateContent();

        /// <summary>Loads one delivery of the list.</summary>
        private sealed class DeliveryItemTemplate
        {
            /// <summary>The elements around the template, nearest first.</summary>
            internal object[] parentValues;

            internal object root;

            internal object LoadDataTemplate() => ((ListDeliveryPhotoPage)root).CreateDeliveryItemView();
        }
    }
}
