/*
 * Loads the help topics from the helper service when the page is initialized, for the current app
 * type and language, and shows them in ListHelper. A tapped topic opens TutorialPage with that
 * topic as "Helper".
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms.Extensions;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Core.ViewModels
{
    /// <summary>The help topics of the app, from the server; a topic opens its tutorial.</summary>
    public class HelperPageViewModel : ViewModelBase
    {
        private readonly IHelperService helperService;

        public HelperPageViewModel(INavigationService navigationService, IHelperService helperService) : base(navigationService)
        {
            this.helperService = helperService;
            ItemSelectedCommand = new DelegateCommand<ItemTappedEventArgs>(ItemSelected);
        }

        /// <summary>
        /// Starts as an empty collection, so bindings have something to show before the load
        /// finishes.
        /// </summary>
        private ObservableCollection<HelperResponse> listHelper = new ObservableCollection<HelperResponse>();
        public ObservableCollection<HelperResponse> ListHelper
        {
            get => listHelper;
            set => SetProperty(ref listHelper, value);
        }

        public ICommand ItemSelectedCommand { get; }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // The app type is sent as its integer value. A null result is replaced by an empty
            // list, so ListHelper is never set to null. The loading indicator is requested through
            // showLoading.
            RunOnBackground(async () => await helperService.GetListHelper((int)App.AppType, Settings.CurrentLanguage),
                helpers => ListHelper = (helpers ?? new List<HelperResponse>()).ToObservableCollection(), showLoading: true);
        }

        private void ItemSelected(ItemTappedEventArgs args)
        {
            // The pattern match skips a null args and any tapped item that is not a
            // HelperResponse.
            if (args?.ItemData is HelperResponse helper)
            {
                SafeExecute(async () => await NavigationService.NavigateAsync("TutorialPage", new NavigationParameters { { "Helper", helper } }));
            }
        }
    }
}
