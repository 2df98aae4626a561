namespace BriviRel.Core.Views
{
    /// <summary>
    /// What the code-built page (ModifyDeliveryPhotoPage.Layout.xaml.cs) names but does not hold: its root
    /// field and the loader of the photo cells, which ModifyDeliveryPhotoPage.PhotoItemTemplate.xaml.cs's
    /// template builds.
    /// </summary>
    public partial class ModifyDeliveryPhotoPage
    {
        private object root;

        /// <summary>Loads one photo of the list.</summary>
        private sealed class PhotoCellTemplate
        {
            /// <summary>The elements around the template, nearest first.</summary>
            internal object[] parentValues;

            internal object root;

            internal object LoadDataTemplate() => ((ModifyDeliveryPhotoPage)root).CreatePhotoItemTemplate().CreateContent();
        }
    }
}
