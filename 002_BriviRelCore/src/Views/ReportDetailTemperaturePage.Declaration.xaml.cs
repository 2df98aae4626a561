using BriviRel.Core.ViewModels;
using Syncfusion.XlsIO;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views;

/// <seealso cref="ContentPage" />
public partial class ReportDetailTemperaturePage : ContentPage
{
}
