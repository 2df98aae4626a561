/*
 * Code-behind for a compiled XAML page; the constructor loads its markup.
 */
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlertFilterSelectVehiclePage
    {
        public AlertFilterSelectVehiclePage()
        {
            // Named XAML elements stay null until this runs.
            InitializeComponent();
        }
    }
}
