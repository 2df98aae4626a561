/*
 * Loads the maker's agencies from IAgencyService, first with an empty keyword and then again on
 * every change of the search box. Each result replaces ListBrandLookUp. GetDirection looks the
 * agency up by id in the shown list and opens a Google Maps directions address built from its
 * coordinates.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Extensions;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// BrandLookUpPage's view model: the maker's dealers and service agencies (grouped by kind by the
    /// page), searched by name or address; an agency's direction opens the map's route to it.
    /// </summary>
    public class BrandLookUpViewModel : ViewModelBase
    {
        private readonly IAgencyService agencyService;

        public BrandLookUpViewModel(INavigationService navigationService, IAgencyService agencyService) : base(navigationService)
        {
            this.agencyService = agencyService;
            BackPageCommand = new DelegateCommand(() => SafeExecute(async () => await NavigationService.GoBackAsync(null, true, true)));
            // Each keystroke sends a new request, and the list shows whichever result is assigned
            // last.
            SearchBrandLookUpCommand = new DelegateCommand<TextChangedEventArgs>(args => Search(args?.NewTextValue));
            GetDirectionCommand = new DelegateCommand<object>(GetDirection);
        }

        public ICommand BackPageCommand { get; }

        public ICommand SearchBrandLookUpCommand { get; }

        public ICommand GetDirectionCommand { get; }

        private ObservableCollection<AgencyResponse> listBrandLookUp = new ObservableCollection<AgencyResponse>();
        public ObservableCollection<AgencyResponse> ListBrandLookUp
        {
            get => listBrandLookUp;
            set => SetProperty(ref listBrandLookUp, value);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            Title = MobileResource.Get("BrandLookUp_Title");
            // An empty keyword asks the service for the list without a search term.
            Search(string.Empty);
        }

        private void Search(string keyword)
        {
            RunOnBackground(async () => await agencyService.GetListAgency(keyword), agencies =>
            {
                // A null answer shows an empty list.
                ListBrandLookUp = (agencies ?? new List<AgencyResponse>()).ToObservableCollection();
            });
        }

        /// <summary>The page hands on the agency's id (PK_AgencyID).</summary>
        private void GetDirection(object id)
        {
            // Anything other than a boxed int, or an id missing from the shown list, opens
            // nothing.
            var agency = id is int agencyId ? ListBrandLookUp.FirstOrDefault(x => x.PK_AgencyID == agencyId) : null;
            if (agency != null)
            {
                // The invariant culture keeps the decimal point a dot, so the coordinates stay one
                // "lat,lng" pair such as "21.03,105.85" and are not split by decimal commas.
                Device.OpenUri(new Uri(string.Format(CultureInfo.InvariantCulture, "https://www.google.com/maps/dir/?api=1&destination={0},{1}", agency.Latitude, agency.Longitude)));
            }
        }
    }
}
