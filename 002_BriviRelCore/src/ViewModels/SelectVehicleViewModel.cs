
/*
 * Shows the vehicles held in StaticSettings.ListVehicleOnline so the user can pick one, and hands
 * the pick back to the previous page. Initialize builds ListVehicleOrigin once: it drops hidden
 * vehicles and three message types, maps the rest and sorts them by PrivateCode. Search filters
 * that list after a 500 ms debounce and replaces ListVehicle. A tap returns the vehicle under the
 * "Vehicle" parameter.
 */
using BriviRel.Core.Extensions;
using BriviRel.Entities;

using BriviRel.Service.Utilities;
using BriviRel.Utilities;
using Prism.Commands;
using Prism.Common;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Extensions;
using Xamarin.Forms.Internals;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Core.ViewModels
{
    public class SelectVehicleViewModel : ViewModelBase
    {
        private readonly IMapper _mapper;
        /// <summary>
        /// Token source of the pending search; each new keystroke cancels the previous one.
        /// </summary>
        CancellationTokenSource cts;
        /// <summary>
        /// Sorted source list; searches always filter this, never the displayed ListVehicle.
        /// </summary>
        private List<VehicleOnline> ListVehicleOrigin = new List<VehicleOnline>();

        private ObservableCollection<VehicleOnline> listVehicle = new ObservableCollection<VehicleOnline>();
        public ObservableCollection<VehicleOnline> ListVehicle
        {
            get { return listVehicle; }
            set { SetProperty(ref listVehicle, value); }
        }
        public DelegateCommand<ItemTappedEventArgs> SelectVehicleCommand { get; set; }
        public DelegateCommand<TextChangedEventArgs> SearchCommand { get; set; }
        public SelectVehicleViewModel(INavigationService navigationService, IMapper mapper) : base(navigationService)
        {
            _mapper = mapper;
            SelectVehicleCommand = new DelegateCommand<ItemTappedEventArgs>(SelectVehicle);
            SearchCommand = new DelegateCommand<TextChangedEventArgs>(Search);
        }
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            Title = "Chọn phương tiện hỗ trợ";
            GetListVehicle();
        }


        void GetListVehicle()
        {
            // With no vehicles in the shared settings, both lists stay at their empty initial
            // values.
            if (StaticSettings.ListVehicleOnline != null && StaticSettings.ListVehicleOnline.Count > 0)
            {
                var data1 = _mapper.MapListProperties<VehicleOnline>(StaticSettings.ListVehicleOnline.Where(s => !s.Flags.IsHiddenAllFeature()).ToList());

                //Exclude không cho hiển thị thiết bị TPI
                var result = data1.Where(x => !(x.MessageId == (int)MessageType.Comprehensive || x.MessageId == (int)MessageType.AlarmListener || x.MessageId == (int)MessageType.LogInOut)).ToList();
                // Sorting by PrivateCode fixes the display order, and searches keep it because
                // FindAll preserves order.
                ListVehicleOrigin = result.OrderBy(x => x.PrivateCode).ToList();
                ListVehicle = ListVehicleOrigin.ToObservableCollection();
            }
        }

        void SelectVehicle(ItemTappedEventArgs args)
        {
            SafeExecute(async () =>
            {
                // Taps on anything other than a VehicleOnline row are ignored.
                if (!(args.ItemData is VehicleOnline item))
                {
                    return;
                }

                NavigationParameters naviagtionParam = new NavigationParameters();
                naviagtionParam.Add("Vehicle", item);
                // The previous page receives the tapped vehicle under the key "Vehicle" when it is
                // navigated back to.
                await NavigationService.GoBackAsync(naviagtionParam);
            });
        }

        void Search(TextChangedEventArgs args)
        {
            if (cts != null)
            {
                // Cancelling makes the earlier Task.Delay throw, so that run never reaches the
                // filtering.
                cts.Cancel(true);
            }
            cts = new CancellationTokenSource();

            async Task<List<VehicleOnline>> LoadSearch()
            {
                await Task.Delay(500, cts.Token);

                if (string.IsNullOrWhiteSpace(args.NewTextValue))
                {
                    // Blank text returns a copy of the whole sorted list.
                    return ListVehicleOrigin.ToList();
                }

                // Only PrivateCode is searched; vehicles with a null PrivateCode never match a
                // non-empty search.
                return ListVehicleOrigin.FindAll(x => x.PrivateCode != null && x.PrivateCode.UnSignContains(args.NewTextValue));
            }

            RunOnBackground(async () =>
            {
                return await LoadSearch();
            }, response =>
            {
                // The result replaces the whole collection instead of editing the existing one.
                ListVehicle = response.ToObservableCollection();
            }, null, null, null, false);
        }
    }
}
