using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using BriviRel.Controls;
using BriviRel.Core;
using BriviRel.Core.ViewModels;
using BriviRel.Core.Views;
using BriviRel.Entities;
using Prism;
using Prism.Events;
using Prism.Ioc;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using Syncfusion.SfCalendar.XForms;
using Xamarin.Forms;
using Xunit;

namespace BriviRel.Tests
{
    /// <summary>The shared pickers, opened as their callers open them: by name, with "DataPicker" and "PickerType".</summary>
    public class PickerTests
    {
        private static async Task<(Page Page, IEventAggregator Events)> OpenAsync(string name, INavigationParameters parameters)
        {
            await PopupNavigation.Instance.PopAllAsync(false);
            AppHost.ClearSettings();
            AppHost.Start();
            var container = PrismApplicationBase.Current.Container;
            await container.Resolve<INavigationService>().NavigateAsync(name, parameters);
            var page = PopupNavigation.Instance.PopupStack.LastOrDefault() ?? AppHost.Shown(Application.Current);
            return (page, container.Resolve<IEventAggregator>());
        }

        [Fact]
        public async Task DatePickerGivesTheDayTappedInTheCalendar()
        {
            var (page, events) = await OpenAsync("SelectDateCalendar", new NavigationParameters { { "DataPicker", new DateTime(2024, 5, 10) }, { "PickerType", 2 } });
            PickerDateResponse picked = null;
            events.GetEvent<SelectDateEvent>().Subscribe(x => picked = x);

            var popup = Assert.IsType<SelectDateCalendar>(page);
            popup.FindByName<SfCalendar>("calendar").SelectedDate = new DateTime(2024, 5, 14);
            ((SelectDateCalendarViewModel)popup.BindingContext).AggreeCommand.Execute();
            await Task.Delay(50);

            Assert.Equal(new DateTime(2024, 5, 14), picked.Value);
            Assert.Equal(2, picked.PickerType);
            Assert.Empty(PopupNavigation.Instance.PopupStack);
        }

        [Fact]
        public async Task DateTimePopupGivesTheDayAndTimePicked()
        {
            var (page, events) = await OpenAsync("SelectDateTimeCalendarPopup", new NavigationParameters { { "DataPicker", new DateTime(2024, 5, 10, 8, 0, 0) }, { "PickerType", (short)1 } });
            PickerDateTimeResponse picked = null;
            events.GetEvent<SelectDateTimeEvent>().Subscribe(x => picked = x);

            var popup = Assert.IsType<SelectDateTimeCalendarPopup>(page);
            popup.FindByName<SfCalendar>("calendar").SelectedDate = new DateTime(2024, 5, 11);
            popup.Content.LogicalChildren().OfType<CustomTimePicker>().Single().SelectedItem = new ObservableCollection<object> { "17", "45" };
            ((SelectDateTimeCalendarPopupViewModel)popup.BindingContext).AgreeCommand.Execute();
            await Task.Delay(50);

            Assert.Equal(new DateTime(2024, 5, 11, 17, 45, 0), picked.Value);
            Assert.Equal(1, picked.PickerType);
        }

        [Fact]
        public async Task MonthPickerGivesTheFirstDayOfTheMonth()
        {
            var (page, events) = await OpenAsync("SelectMonthCalendar", new NavigationParameters { { "DataPicker", new DateTime(2024, 5, 10) }, { "PickerType", 3 } });
            PickerDateResponse picked = null;
            events.GetEvent<SelectMonthEvent>().Subscribe(x => picked = x);

            var popup = Assert.IsType<SelectMonthCalendar>(page);
            var picker = popup.FindByName<CustomMonthPicker>("date");
            Assert.Equal(new object[] { "05", "2024" }, ((ObservableCollection<object>)picker.SelectedItem).ToArray());
            picker.SelectedItem = new ObservableCollection<object> { "02", "2023" };
            ((SelectMonthCalendarViewModel)popup.BindingContext).IgreeSelectedTimeCommand.Execute();
            await Task.Delay(50);

            Assert.Equal(new DateTime(2023, 2, 1), picked.Value);
            Assert.Equal(3, picked.PickerType);
        }
    }

    internal static class ElementExtensions
    {
        /// <summary>The element and all elements under it.</summary>
        public static System.Collections.Generic.IEnumerable<Element> LogicalChildren(this Element element)
        {
            yield return element;
            foreach (var child in ((IElementController)element).LogicalChildren.SelectMany(LogicalChildren))
            {
                yield return child;
            }
        }
    }
}
