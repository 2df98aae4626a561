using System;
using System.Linq;
using System.Threading.Tasks;
using BriviRel.Core.ViewModels;
using BriviRel.Core.Views;
using BriviRel.Entities;
using BriviRel.Service;
using Prism;
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Forms;
using Xunit;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Tests
{
    /// <summary>Area 10: contracts, driver cards, transport orders, delivery photos, forwarding, opened from the home menu.</summary>
    public class TransportTests
    {
        private static Task Until(Func<bool> condition) => AppHost.Until(condition, 10000);

        /// <summary>Signs "demo" in until the vehicles are loaded, then opens the page by its home menu key as the menu does.</summary>
        private static async Task<(Application App, T ViewModel)> OpenAsync<T>(string menuKey)
        {
            var (app, _) = await VehicleOnlineTests.SignInAsync();
            var container = PrismApplicationBase.Current.Container;
            var menu = await container.Resolve<IHomeService>().GetHomeMenuAsync((int)BriviRel.Core.App.AppType, "en");
            Assert.Contains(menu, x => x.MenuKey == menuKey);
            await container.Resolve<INavigationService>().NavigateAsync($"NavigationPage/{menuKey}", null, true);
            return (app, Shown<T>(app));
        }

        private static T Shown<T>(Application app) => Assert.IsType<T>(AppHost.Shown(app).BindingContext);

        [Fact]
        public async Task ContractsOfTheMonthListAndAnEarlierStartBringsOlderOnesAndATapShowsTheTerms()
        {
            var (app, contracts) = await OpenAsync<ContractViewModel>("ContractPage");
            await Until(() => contracts.ListContract != null);
            Assert.Equal(new[] { "KHACH-02", "KHACH-01" }, contracts.ListContract.Select(x => x.PrivateCode));

            contracts.DateStart = DateTime.Today.AddDays(-45);
            contracts.DateSelectedCommand.Execute(null);
            await Until(() => contracts.ListContract.Count == 3);
            Assert.Equal("TAI-01", contracts.ListContract.Last().PrivateCode);

            contracts.SelectContractCommand.Execute(new ItemTappedEventArgs(contracts.ListContract.First(x => x.PrivateCode == "KHACH-01")));
            await Until(() => AppHost.Shown(app) is ContractDetailPage);
            var detail = Shown<ContractDetailViewModel>(app);
            await Until(() => detail.ContractDetail != null);
            Assert.Equal("Công ty Du lịch Hồng Hà", detail.ContractDetail.CompanyBModel.CompanyName);
            Assert.Equal(string.Format("{0:N0}", 1500000m) + " VNĐ", detail.ContractDetail.ItemCategoriesModel[0].Value);
            Assert.Equal("Hà Nội", detail.ContractDetail.ItemCategoriesModel[1].Value);
        }
    }
}
