using System.CodeDom.Compiler;
using BriviRel.Core.Behaviors.Trackball;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Navigation;
using Syncfusion.SfChart.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TemperatureChartPage : ContentPage
	{
		[GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private SfChart Chart;

		[GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private ChartTrackballBehaviorExt trackball;

		[GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private ChartLegend chartLegend;

		[GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private SfRadioGroup radioGroup;

		public TemperatureChartPage()
		{
			InitializeComponent();
		}
	}
}
