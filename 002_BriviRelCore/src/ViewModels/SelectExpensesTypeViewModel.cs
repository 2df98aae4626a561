/*
 * Lets the user tick expense types and return the ticked set to the previous page. Initialize
 * receives the current selection under "ExpensesType" and only then loads the company's expense
 * types in the current language. Items whose ID matches a received entry take that entry's
 * IsSelected flag. Taps toggle IsSelected on the tapped item. Search filters the full list after a
 * 500 ms pause. SelectExpensesType sends the ticked items back under the same "ExpensesType" key.
 */
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Service;
using BriviRel.Utilities;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Extensions;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Core.ViewModels
{
    public class SelectExpensesTypeViewModel : ViewModelBase
    {
        private readonly IDirectionService _directionService;
        private CancellationTokenSource cts;
        /// <summary>
        /// The selection received from the calling page; it is read only once, to pre-tick items
        /// after the full list loads.
        /// </summary>
        private List<ExpensesTypeResponse> ListSelectedExpensesTypes = new List<ExpensesTypeResponse>();
        /// <summary>
        /// The full, unfiltered list: Search always filters from it, and confirmation reads the
        /// ticks from it.
        /// </summary>
        private List<ExpensesTypeResponse> ListExpensesTypesOrigin = new List<ExpensesTypeResponse>();

        public SelectExpensesTypeViewModel(INavigationService navigationService, IDirectionService directionService)
            : base(navigationService)
        {
            _directionService = directionService;

            SelectExpensesTypeCommand = new DelegateCommand(SelectExpensesType);
            CheckExpensesTypeCommand = new DelegateCommand<ItemTappedEventArgs>(CheckExpensesType);
            SearchCommand = new DelegateCommand<TextChangedEventArgs>(Search);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            // Without this parameter, or with a null list, no expense types are requested and the
            // list stays empty.
            if (parameters.ContainsKey("ExpensesType"))
            {
                var dataExpensesType = parameters.GetValue<List<ExpensesTypeResponse>>("ExpensesType");
                if (dataExpensesType != null)
                {
                    ListSelectedExpensesTypes = dataExpensesType;
                    GetListExpensesType();
                }
            }
        }

        #region Properties

        private ObservableCollection<ExpensesTypeResponse> listExpensesTypes = new ObservableCollection<ExpensesTypeResponse>();

        public ObservableCollection<ExpensesTypeResponse> ListExpensesTypes
        {
            get { return listExpensesTypes; }
            set { SetProperty(ref listExpensesTypes, value); }
        }

        /// <summary>
        /// Xác nhận các chi phí đã chọn
        /// </summary>
        public DelegateCommand SelectExpensesTypeCommand { get; set; }

        /// <summary>
        /// Check chi phí
        /// </summary>
        public DelegateCommand<ItemTappedEventArgs> CheckExpensesTypeCommand { get; set; }

        /// <summary>
        /// Tìm kiếm loại chi phí
        /// </summary>
        public DelegateCommand<TextChangedEventArgs> SearchCommand { get; set; }

        #endregion Properties

        #region Private function

        /// <summary>
        /// Lấy danh sách chi phí
        /// </summary>
        private void GetListExpensesType()
        {
            RunOnBackground(async () =>
            {
                // The Vietnamese setting maps to the Vietnamese culture id; any other language
                // setting falls back to English.
                var languageId = (int)(Settings.CurrentLanguage == CultureCountry.Vietnamese ? EnumCultureInfo.Vietnamese : EnumCultureInfo.English);
                return await _directionService.GetListExpensesType(CurrentComanyID, languageId);
            }, response =>
            {
                ListExpensesTypesOrigin = response;
                ListExpensesTypes = ListExpensesTypesOrigin.ToObservableCollection();

                // Matches by ID: if the loaded IDs are 1, 2 and 3 and the received list holds ID 2
                // with IsSelected true, only item 2 is ticked. Received IDs that are absent from
                // the response are ignored.
                foreach (var item in ListExpensesTypes)
                {
                    foreach (var selected in ListSelectedExpensesTypes)
                    {
                        if (item.ID == selected.ID)
                        {
                            item.IsSelected = selected.IsSelected;
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Tick hoặc bỏ tich loại chi phí
        /// </summary>
        /// <param name="args"></param>
        private void CheckExpensesType(ItemTappedEventArgs args)
        {
            // Only flips the flag on the tapped item; nothing is sent back until the confirm
            // command runs.
            if (args.ItemData is ExpensesTypeResponse item)
            {
                item.IsSelected = !item.IsSelected;
            }
        }

        private void SelectExpensesType()
        {
            SafeExecute(async () =>
            {
                // Items from the full list are returned, so ticked types hidden by a search are
                // kept.
                var listSelectedExpensesType = ListExpensesTypesOrigin.Where(x => x.IsSelected).ToList();
                var param = new NavigationParameters();
                param.Add("ExpensesType", listSelectedExpensesType);
                // Goes back one page, not to the root, under the key that Initialize reads, so
                // reopening the page restores these ticks.
                await NavigationService.GoBackAsync(param);
            });
        }

        private void Search(TextChangedEventArgs args)
        {
            // Each keystroke cancels the previous pending search, so a quick run of keystrokes
            // filters only once.
            if (cts != null)
            {
                cts.Cancel(true);
            }
            cts = new CancellationTokenSource();

            RunOnBackground(async () =>
            {
                // Throws if a later keystroke cancels the source within 500 ms, which skips the
                // filtering for this text.
                await Task.Delay(500, cts.Token);
                // Empty or whitespace-only text restores every type, including those whose name is
                // null.
                if (string.IsNullOrWhiteSpace(args.NewTextValue))
                {
                    return ListExpensesTypesOrigin.ToList();
                }
                // Items with a null name are excluded from any non-empty search.
                return ListExpensesTypesOrigin
                    .FindAll(vg => vg.Name != null && vg.Name.UnSignContains(args.NewTextValue));
            }, response =>
            {
                ListExpensesTypes = response.ToObservableCollection();
            });
        }

        #endregion Private function
    }
}
