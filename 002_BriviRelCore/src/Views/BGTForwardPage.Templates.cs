using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    /// <summary>
    /// What the code-built page (BGTForwardPage.Layout.xaml.cs) and its row loader (.RowLoader.xaml.cs) name but
    /// do not hold: the row template that the list uses and the loader's field.
    /// </summary>
    public partial class BGTForwardPage
    {
        /// <summary>One vehicle's row; its converters are found in the page's resources.</summary>
        private object LoadDataTemplate()
        {
            return new VehicleRowTemplate { parentValues = new object[] { this } }.LoadDataTemplate();
        }

        private sealed partial class VehicleRowTemplate
        {
            /// <summary>The elements around the template, nearest first, searched for resources.</summary>
            internal object[] parentValues;
        }
    }
}
