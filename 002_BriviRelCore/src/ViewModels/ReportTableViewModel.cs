using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using BriviRel.Entities.ResponeEntity;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Forms;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// The table of a report's rows that its page is given (ReportTableTemperature): the rows, the
    /// template each row is shown with, and from a row its detail and its chart, opened through
    /// the navigation of the page that made the table.
    /// </summary>
    public class ReportTableViewModel : BindableBase
    {
        public ReportTableViewModel()
        {
            DetailTemperatureCommand = new DelegateCommand<object>(async orderNumber => await OpenRow("ReportDetailTemperaturePage", orderNumber));
            PushToChartCommand = new DelegateCommand<object>(async orderNumber => await OpenRow("TemperatureChartPage", orderNumber));
        }

        /// <summary>Opens the detail of the row with the OrderNumber given.</summary>
        public DelegateCommand<object> DetailTemperatureCommand { get; }

        /// <summary>Opens the temperature chart of the row's vehicle on the row's days.</summary>
        public DelegateCommand<object> PushToChartCommand { get; }

        private string title;
        public string Title
        {
            get => title;
            set => SetProperty(ref title, value);
        }

        private DataTemplate dataTemplate;
        /// <summary>The template each row is shown with.</summary>
        public DataTemplate DataTemplate
        {
            get => dataTemplate;
            set => SetProperty(ref dataTemplate, value);
        }

        private bool isTemperature;
        public bool IsTemperature
        {
            get => isTemperature;
            set => SetProperty(ref isTemperature, value);
        }

        public INavigationService Navigation { get; set; }

        private List<TemperatureVehicleResponse> listReports = new List<TemperatureVehicleResponse>();
        public List<TemperatureVehicleResponse> ListReports
        {
            get => listReports;
            set => SetProperty(ref listReports, value);
        }

        /// <summary>The row is handed on as "ReportTableTemperature", the key the chart reads it under.</summary>
        private async Task OpenRow(string page, object orderNumber)
        {
            var number = Convert.ToInt32(orderNumber, CultureInfo.InvariantCulture);
            var row = ListReports?.FirstOrDefault(x => x.OrderNumber == number);
            if (row == null)
            {
                return;
            }
            await Navigation.NavigateAsync(page, new NavigationParameters { { "ReportTableTemperature", row } });
        }
    }
}
