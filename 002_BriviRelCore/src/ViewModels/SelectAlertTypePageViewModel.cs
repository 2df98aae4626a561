/*
 * Loads the company's alert types in the background and puts an "all" entry with Id 0 ahead of
 * them. A tap goes back with the tapped type, except that the "all" entry goes back as null.
 */
using System.Collections.Generic;
using System.Windows.Input;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.ListView.XForms;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// The company's alert types to pick from, "all" first; goes back with the pick as
    /// "AlertType" (null for all).
    /// </summary>
    public class SelectAlertTypePageViewModel : ViewModelBase
    {
        private readonly IAlertService _alertService;

        public SelectAlertTypePageViewModel(INavigationService navigationService, IAlertService alertService) : base(navigationService)
        {
            _alertService = alertService;
            SelectAlertTypeCommand = new DelegateCommand<ItemTappedEventArgs>(SelectAlertType);
        }

        private List<AlertTypeModel> listAlerts = new List<AlertTypeModel>();
        public List<AlertTypeModel> ListAlerts
        {
            get => listAlerts;
            set => SetProperty(ref listAlerts, value);
        }

        public ICommand SelectAlertTypeCommand { get; }

        public override void Initialize(INavigationParameters parameters)
        {
            RunOnBackground(() => _alertService.GetAlertTypeAsync(CurrentComanyID), result =>
            {
                // SelectAlertType tests Id 0 to send null instead of this entry, so any loaded
                // type with Id 0 would also go back as null.
                var list = new List<AlertTypeModel> { new AlertTypeModel { Id = 0, Name = MobileResource.AlertConfig_Label_All } };
                list.AddRange(result);
                ListAlerts = list;
            });
        }

        private void SelectAlertType(ItemTappedEventArgs args)
        {
            if (args?.ItemData is AlertTypeModel alertType)
            {
                // Example: tapping the first row (Id 0) goes back with "AlertType" set to null,
                // while tapping a type with Id 5 goes back with that object.
                SafeExecute(async () => await NavigationService.GoBackAsync(new NavigationParameters { { "AlertType", alertType.Id != 0 ? alertType : null } }));
            }
        }
    }
}
