/*
 * Offers a filtered list of online vehicles to pick from and sends the tapped vehicle back to the
 * previous page. Initialize builds a master list once from StaticSettings, sorted by PrivateCode.
 * Each search filters that master list again without changing it, and a 500 ms delay that restarts
 * on every keystroke means only the latest text replaces the bound list.
 */
using BriviRel.Core.Extensions;
using Syncfusion.ListView.XForms;
using Prism.Commands;
using Prism.Common;
using Prism.Navigation;
using BriviRel.Service.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Extensions;
using BriviRel.Entities;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Core.ViewModels
{
    public class SupportSelectVehicleViewModel : ViewModelBase
    {
        private readonly IMapper _mapper;

        /// <summary>
        /// Searches read this list and never change it, so clearing the search text brings back
        /// every eligible vehicle.
        /// </summary>
        List<VehicleOnline> ListVehicleOrigin = new List<VehicleOnline>();

        private ObservableCollection<VehicleOnline> listVehicle = new ObservableCollection<VehicleOnline>();

        /// <summary>
        /// This source belongs to the newest search, so cancelling it stops an older search's
        /// delay.
        /// </summary>
        private CancellationTokenSource cts;
        public SupportSelectVehicleViewModel(INavigationService navigationService, IMapper mapper)
            : base(navigationService)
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

        #region --- Public properties ---

        public ObservableCollection<VehicleOnline> ListVehicle
        {
            get => listVehicle;
            set => SetProperty(ref listVehicle, value);
        }
        public DelegateCommand<ItemTappedEventArgs> SelectVehicleCommand { get; set; }
        public DelegateCommand<TextChangedEventArgs> SearchCommand { get; set; }

        #endregion

        #region --- Private helpers ---
        private void GetListVehicle()
        {
            // With a null or empty cache nothing is assigned, so ListVehicle stays empty.
            if (StaticSettings.ListVehicleOnline != null && StaticSettings.ListVehicleOnline.Count > 0)
            {
                var listVehicle = _mapper.MapListProperties<VehicleOnline>(StaticSettings.ListVehicleOnline.Where(x => !x.Flags.IsHiddenAllFeature()).ToList());

                var listFilter = new List<VehicleOnline>();
                foreach (var item in listVehicle)
                {
                    // A vehicle is kept only if all four tests pass. For example, one whose
                    // MessageId equals LogInOut is left out even when its GPS and GSM times are
                    // fine.
                    if (!item.GPSTime.IsLostGPS(item.VehicleTime) && !item.VehicleTime.IsLostGSM() && !item.MessageId.IsVehicleDebtMoney(item.DataExt) && item.MessageId != (int)MessageType.LogInOut)
                    {
                        listFilter.Add(item);
                    }
                }
                ListVehicleOrigin = listFilter.OrderBy(x => x.PrivateCode).ToList();
                ListVehicle = ListVehicleOrigin.ToObservableCollection();
            }
        }

        private void SelectVehicle(ItemTappedEventArgs args)
        {
            SafeExecute(async () =>
            {
                if (args.ItemData is VehicleOnline vehicle)
                {
                    NavigationParameters parameter = new NavigationParameters
                    {
                        { "Vehicle", vehicle}
                    };
                    // The vehicle goes back under the "Vehicle" key, and a tapped item that is not
                    // a VehicleOnline does nothing.
                    await NavigationService.GoBackAsync(parameter);
                }
            });
        }

        void Search(TextChangedEventArgs args)
        {
            // For example, typing "a" then "ab" within 500 ms cancels the wait for "a", so only
            // the "ab" result is applied.
            cts?.Cancel(true);
            cts = new CancellationTokenSource();

            RunOnBackground(async () =>
            {
                await Task.Delay(500, cts.Token);

                if (string.IsNullOrWhiteSpace(args.NewTextValue))
                    return ListVehicleOrigin.ToList();

                // Entries with a null PrivateCode are skipped, so UnSignContains is called only on
                // real codes.
                return ListVehicleOrigin.FindAll(x => x.PrivateCode != null && x.PrivateCode.UnSignContains(args.NewTextValue));

            }, response =>
            {
                ListVehicle = response.ToObservableCollection();
            });
        }

        #endregion
    }
}
