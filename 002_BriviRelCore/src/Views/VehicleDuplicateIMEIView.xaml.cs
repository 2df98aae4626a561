using BriviRel.Core.Resources;
using Sharpnado.MaterialFrame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class VehicleDuplicateIMEIView : MaterialFrame
	{
		public VehicleDuplicateIMEIView()
		{
			// Must run first: it creates lblReason from the XAML, which stays null until then.
			InitializeComponent();

			/// <summary>
			/// Hàm xử lý tự check đa ngôn ngữ
			/// </summary>
			lblReason.Text = MobileResource.ListVehicle_Label_Vehicle_DuplicateIMEI;
		}
	}
}
