using System;
using System.Linq;
using System.Threading.Tasks;
using BriviRel.Core.ViewModels;
using BriviRel.Core.Views;
using BriviRel.Entities.Enums;
using Xunit;

namespace BriviRel.Tests
{
    /// <summary>The AI camera's driver-behaviour reports: the counts of a period from the menu, their detail, filter and images.</summary>
    public class DriverBehaviorTests
    {
        [Fact]
        public async Task TheSummaryCountsEachBehaviourPerDayAndVehicleOfThePeriod()
        {
            var (host, page, vm) = await ReportHost.OpenAsync<DriverBehaviorSummaryReportPage, DriverBehaviorSummaryReportViewModel>("DriverBehaviorSummaryReportPage");
            Assert.Empty(vm.ListDataSearch);
            vm.DateStart = DateTime.Today.AddDays(-2);
            vm.DateEnd = DateTime.Today.AddDays(1).AddSeconds(-1);

            vm.SearchDataCommand.Execute();
            await ReportHost.Until(() => vm.ListDataSearch.Count == 4);

            Assert.Equal(new[] { ("29C12345", AICAMEventType.TiredDriving, 2), ("29C12345", AICAMEventType.UsingMobilePhone, 1), ("29H67890", AICAMEventType.Distraction, 1), ("29C12345", AICAMEventType.Smoking, 1) },
                vm.ListDataSearch.Select(x => (x.VehicleName, x.BehaviorType, x.CountViolation)));
            Assert.Equal(DateTime.Today.AddDays(-2), vm.ListDataSearch[3].Date);
            Assert.Equal((5, 2), (vm.TotalViolate, vm.TotalDoze));
        }
    }
}
