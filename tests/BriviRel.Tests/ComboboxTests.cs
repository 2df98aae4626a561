using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BriviRel.Core;
using BriviRel.Core.ViewModels;
using BriviRel.Core.Views;
using BriviRel.Entities;
using BriviRel.Utilities;
using Prism;
using Prism.Events;
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Forms;
using Xunit;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Tests
{
    /// <summary>The shared pickers: a page asks, the picker answers through the event the asking page subscribes to.</summary>
    public class ComboboxTests
    {
        private static List<ComboboxRequest> Provinces() => new List<ComboboxRequest>
        {
            new ComboboxRequest { Key = 1, Value = "Hà Nội" },
            new ComboboxRequest { Key = 2, Value = "Hải Phòng" },
            new ComboboxRequest { Key = 3, Value = "Đà Nẵng" }
        };

        private static async Task<(Application App, T ViewModel)> OpenAsync<T>(string page, NavigationParameters parameters)
        {
            AppHost.ClearSettings();
            var app = AppHost.Start();
            await PrismApplicationBase.Current.Container.Resolve<INavigationService>().NavigateAsync("BaseNavigationPage/" + page, parameters, true, true);
            return (app, Assert.IsType<T>(AppHost.Shown(app).BindingContext));
        }

        [Fact]
        public async Task ComboboxPageSearchesWithoutAccentsAndAnswersTheTappedItem()
        {
            var (app, picker) = await OpenAsync<ComboboxSingleSelectViewModel>("ComboboxPage", new NavigationParameters
            {
                { "dataCombobox", Provinces() }, { "ComboboxType", ComboboxType.Zone }, { "Title", "Tỉnh" }
            });
            ComboboxResponse answer = null;
            PrismApplicationBase.Current.Container.Resolve<IEventAggregator>().GetEvent<SelectComboboxEvent>().Subscribe(x => answer = x);

            Assert.Equal("Tỉnh", AppHost.Shown(app).Title);
            picker.SearchValueCommmand.Execute(new TextChangedEventArgs("", "da nang"));
            var item = Assert.Single(picker.DataSearch);
            picker.SelectedValueCommand.Execute(new ItemTappedEventArgs(item));
            await Task.Delay(50);

            Assert.Equal(3, answer.Key);
            Assert.Equal(ComboboxType.Zone, answer.ComboboxType);
            Assert.IsNotType<ComboboxPage>(AppHost.Shown(app));
        }

        [Fact]
        public async Task ComboboxMultiSelectPageAnswersTheTickedItemsEvenWhenSearchHidesThem()
        {
            var (app, picker) = await OpenAsync<ComboboxPageMultiSelectViewModel>("ComboboxMultiSelectPage", new NavigationParameters
            {
                { "dataCombobox", Provinces() }, { "ComboboxType", 2 }, { "Title", "Tỉnh" }, { "SelectedDatas", new object[] { 2 } }, { "IsShowSelectedAll", true }
            });
            ComboboxMultiResponse answer = null;
            PrismApplicationBase.Current.Container.Resolve<IEventAggregator>().GetEvent<SelectMultiComboboxEvent>().Subscribe(x => answer = x);

            Assert.Equal("Hải Phòng", picker.DataSearch.First().Value);
            picker.SelectedValueCommand.Execute(new ItemTappedEventArgs(picker.DataSearch.Single(x => x.Value == "Hà Nội")));
            picker.SearchValueCommmand.Execute(new TextChangedEventArgs("", "da nang"));
            await Task.Delay(700);
            Assert.Equal("Đà Nẵng", Assert.Single(picker.DataSearch).Value);
            picker.ConfirmCommand.Execute(null);
            await Task.Delay(50);

            Assert.Equal(new object[] { 2, 1 }, answer.ListData.Select(x => x.Key));
            Assert.Equal(2, answer.ComboboxType);
            Assert.IsNotType<ComboboxMultiSelectPage>(AppHost.Shown(app));
        }
    }
}
