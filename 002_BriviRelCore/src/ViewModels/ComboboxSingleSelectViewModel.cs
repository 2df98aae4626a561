/*
 * Acts as a single-choice picker: the items come from navigation, typing filters them, and a tap
 * sends the choice back through the event aggregator before returning to the previous page. The
 * full list is kept apart from the shown list, so each new search text filters the full set again.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using BriviRel.Entities;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Extensions;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// ComboboxPage's view model: the single-select picker. It reads "dataCombobox",
    /// "ComboboxType" and "Title" from navigation, filters the items by the search text, and on a
    /// tap publishes a SelectComboboxEvent with the item and goes back.
    /// </summary>
    public class ComboboxSingleSelectViewModel : ViewModelBase
    {
        /// <summary>
        /// The unfiltered items, which every search starts from; DataSearch holds only what is
        /// currently shown.
        /// </summary>
        private List<ComboboxRequest> dataFull = new List<ComboboxRequest>();

        private ObservableCollection<ComboboxRequest> dataSearch = new ObservableCollection<ComboboxRequest>();
        public ObservableCollection<ComboboxRequest> DataSearch
        {
            get => dataSearch;
            set => SetProperty(ref dataSearch, value);
        }

        /// <summary>
        /// This value is sent back in the response so that a page with several pickers can tell
        /// which one answered.
        /// </summary>
        public short ComboboxType { get; set; }

        public ICommand SearchValueCommmand { get; }

        public ICommand SelectedValueCommand { get; }

        public ComboboxSingleSelectViewModel(INavigationService navigationService) : base(navigationService)
        {
            SearchValueCommmand = new DelegateCommand<TextChangedEventArgs>(SearchValue);
            SelectedValueCommand = new DelegateCommand<ItemTappedEventArgs>(SelectValue);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Without a non-null list, nothing changes, and the title and type keep their previous
            // values.
            if (parameters.TryGetValue("dataCombobox", out List<ComboboxRequest> data) && data != null)
            {
                dataFull = data;
                DataSearch = dataFull.ToObservableCollection();
                ComboboxType = parameters.GetValue<short>("ComboboxType");
                Title = parameters.GetValue<string>("Title");
            }
        }

        private void SearchValue(TextChangedEventArgs args)
        {
            var text = args?.NewTextValue;
            // The list is rebuilt from dataFull on each change of text, so deleting characters
            // widens the results again, and blank text shows everything.
            DataSearch = string.IsNullOrWhiteSpace(text)
                ? dataFull.ToObservableCollection()
                : dataFull.Where(x => x.Value.UnSignContains(text)).ToObservableCollection();
        }

        private void SelectValue(ItemTappedEventArgs args)
        {
            // Taps on anything that is not a ComboboxRequest are ignored.
            if (args?.ItemData is ComboboxRequest item)
            {
                SafeExecute(async () =>
                {
                    // Published before going back, so the asking page has the answer when it shows again.
                    EventAggregator.GetEvent<SelectComboboxEvent>().Publish(new ComboboxResponse
                    {
                        Key = item.Key,
                        Value = item.Value,
                        ComboboxType = ComboboxType
                    });
                    // Going back comes after the publish, so the answer is already delivered when
                    // the previous page shows again.
                    await NavigationService.GoBackAsync(null, true, true);
                });
            }
        }
    }
}
