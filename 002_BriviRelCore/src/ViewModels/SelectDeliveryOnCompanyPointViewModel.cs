/*
 * Lists the company's landmarks as delivery points, filters them by name as the user types and
 * returns the tapped one to the previous page. Initialize loads the full list once into
 * ListDeliveryOnCompanyPointOrigin and copies it into the bound ListDeliveryOnCompanyPoint. Each
 * search rebuilds the bound collection from that source after a 500 ms pause, so filtering never
 * changes the source. A tap turns the landmark into a DeliveryLocationModel and passes it back
 * under the "Location" key.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BriviRel.Core.Helpers;
using BriviRel.Core.Models;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Extensions;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Core.ViewModels
{
    public class SelectDeliveryOnCompanyPointViewModel : ViewModelBase
    {
        private readonly IDirectionService _directionService;
        private ObservableCollection<LandmarkLocationResponse> listDeliveryOnCompanyPoint =
            new ObservableCollection<LandmarkLocationResponse>();

        /// <summary>
        /// Unfiltered result of the load; every search filters this list, so it must keep the full
        /// data.
        /// </summary>
        private List<LandmarkLocationResponse> ListDeliveryOnCompanyPointOrigin =
            new List<LandmarkLocationResponse>();

        /// <summary>
        /// Source for the pending search delay, replaced on each keystroke so only the latest text
        /// reaches the filter.
        /// </summary>
        private CancellationTokenSource cts;

        private DeliveryLocationModel SelectedLocation = new DeliveryLocationModel();

        public SelectDeliveryOnCompanyPointViewModel(INavigationService navigationService,
            IDirectionService directionService) : base(navigationService)
        {
            _directionService = directionService;
            SelectDeliveryOnCompanyPointCommand =
                new DelegateCommand<ItemTappedEventArgs>(SelectDeliveryOnCompanyPoint);
            SearchDeliveryOnCompanyPointCommand = new DelegateCommand<TextChangedEventArgs>(SearchDeliveryOnCompanyPoint);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            GetListDeliveryOnCompanyPoint();
        }

        public ObservableCollection<LandmarkLocationResponse> ListDeliveryOnCompanyPoint
        {
            get => listDeliveryOnCompanyPoint;
            set => SetProperty(ref listDeliveryOnCompanyPoint, value);
        }

        public DelegateCommand<ItemTappedEventArgs> SelectDeliveryOnCompanyPointCommand { get; private set; }
        public DelegateCommand<TextChangedEventArgs> SearchDeliveryOnCompanyPointCommand { get; private set; }

        private void GetListDeliveryOnCompanyPoint()
        {
            RunOnBackground(() => _directionService.GetListLandmarkByCompany(CurrentComanyID),
                response =>
                {
                    // The source keeps the response while the bound list gets its own collection,
                    // so later filtering never alters the source.
                    ListDeliveryOnCompanyPointOrigin = response;
                    ListDeliveryOnCompanyPoint = ListDeliveryOnCompanyPointOrigin.ToObservableCollection();
                });
        }

        private void SelectDeliveryOnCompanyPoint(ItemTappedEventArgs args)
        {
            SafeExecute(async () =>
            {
                // A tap on anything other than a LandmarkLocationResponse does nothing and the
                // page stays open.
                if (args.ItemData is LandmarkLocationResponse location)
                {
                    // Unlike a point picked on the map, this carries the landmark ID and the
                    // landmark's own radius and management flag.
                    SelectedLocation = new DeliveryLocationModel
                    {
                        Lat = (float) location.Latitude,
                        Lng = (float) location.Longitude,
                        PK_LandmarkID = location.PK_LandmarkID,
                        IsLandmarkManagement = location.IsLandmarkManagement,
                        Radius = location.Radius
                    };
                    var navigationParams = new NavigationParameters {{"Location", SelectedLocation}};
                    await NavigationService.GoBackAsync(navigationParams);
                }
            });
        }

        private void SearchDeliveryOnCompanyPoint(TextChangedEventArgs args)
        {
            // Cancelling the previous source ends its pending Task.Delay before its filter runs;
            // typing "a" then "ab" quickly drops the "a" search, so only "ab" is filtered, 500 ms
            // after the last key.
            if (cts != null)
            {
                cts.Cancel(true);
            }
            cts = new CancellationTokenSource();
            RunOnBackground(async () =>
            {
                await Task.Delay(500, cts.Token);
                // Empty or whitespace text restores the full list; ToList gives a copy so the
                // bound collection never shares the source list.
                if (string.IsNullOrWhiteSpace(args.NewTextValue))
                    return ListDeliveryOnCompanyPointOrigin.ToList();
                return ListDeliveryOnCompanyPointOrigin.FindAll(vg =>
                {
                    // Landmarks with no Name never match a non-empty search.
                    return vg.Name != null && vg.Name.UnSignContains(args.NewTextValue);
                });
            }, (response) =>
            {
                ListDeliveryOnCompanyPoint = response.ToObservableCollection();
            });
        }
    }
}
