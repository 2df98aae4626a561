/*
 * Code-behind for a Xamarin.Forms page whose layout comes from its XAML file.
 */
using Syncfusion.DataSource;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlFilePath("Views\\SupportIssue\\Support\\SupportDetailPage.xaml")]
    public partial class SupportDetailPage : ContentPage
    {
        public SupportDetailPage()
        {
            // Builds the XAML-defined controls.
            InitializeComponent();
        }
    }
}
