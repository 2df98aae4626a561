using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using BriviRel.Entities;
using BriviRel.Service;
using BriviRel.Utilities;
using Prism.Commands;
using Prism.Navigation;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// The images a vehicle's camera took on the chosen day (today at first), newest first; a tapped
    /// image opens its detail with the images of the same moment on the other channels.
    /// </summary>
    public class ImageManagingViewModel : ViewModelBase
    {
        private readonly IStreamCameraService streamCameraService;

        public ImageManagingViewModel(INavigationService navigationService, IStreamCameraService streamCameraService) : base(navigationService)
        {
            this.streamCameraService = streamCameraService;
            SelectDateCommand = new DelegateCommand(() => SafeExecute(async () => await NavigationService.NavigateAsync("SelectDateCalendar", new NavigationParameters
            {
                { "DataPicker", SelectedDate },
                { "PickerType", (int)ComboboxType.SelectedDate }
            })));
            TapImageCommand = new DelegateCommand<ItemTappedEventArgs>(TapImage);
            EventAggregator.GetEvent<SelectDateEvent>().Subscribe(OnDateSelected);
        }

        public ICommand SelectDateCommand { get; }

        public ICommand TapImageCommand { get; }

        private CameraLookUpVehicleModel vehicle;
        public CameraLookUpVehicleModel Vehicle { get => vehicle; set => SetProperty(ref vehicle, value); }

        private DateTime selectedDate = DateTime.Today;
        public DateTime SelectedDate { get => selectedDate; set => SetProperty(ref selectedDate, value); }

        private ObservableCollection<CameraImage> listImage = new ObservableCollection<CameraImage>();
        public ObservableCollection<CameraImage> ListImage { get => listImage; set => SetProperty(ref listImage, value); }

        private bool hasImage = true;
        public bool HasImage { get => hasImage; set => SetProperty(ref hasImage, value); }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            if (parameters.TryGetValue("Vehicle", out CameraLookUpVehicleModel picked) && picked != null)
            {
                Vehicle = picked;
                Title = picked.PrivateCode;
                GetImages();
            }
        }

        public override void OnDestroy()
        {
            EventAggregator.GetEvent<SelectDateEvent>().Unsubscribe(OnDateSelected);
            base.OnDestroy();
        }

        private void OnDateSelected(PickerDateResponse date)
        {
            if (date == null || date.PickerType != ComboboxType.SelectedDate)
            {
                return;
            }
            SelectedDate = date.Value.Date;
            GetImages();
        }

        private void GetImages()
        {
            if (Vehicle == null)
            {
                return;
            }
            RunOnBackground(async () => await streamCameraService.GetListImage(new CameraImageRequest
            {
                CompanyID = CurrentComanyID,
                VehiclePlate = Vehicle.VehiclePlate,
                FromDate = SelectedDate.Date,
                ToDate = SelectedDate.Date.AddDays(1).AddSeconds(-1),
                LanguageID = Settings.CurrentLanguage == CultureCountry.Vietnamese ? 1 : 2
            }), result =>
            {
                ListImage = new ObservableCollection<CameraImage>(result ?? new List<CameraImage>());
                HasImage = ListImage.Count > 0;
            }, null, null, null, true);
        }

        private void TapImage(ItemTappedEventArgs args)
        {
            if (!(args?.ItemData is CameraImage image))
            {
                return;
            }
            SafeExecute(async () => await NavigationService.NavigateAsync("ImageDetailPage", new NavigationParameters
            {
                { "ImageCamera", image },
                { "ListCameraImage", ListImage.Where(x => x.Time == image.Time).ToList() }
            }));
        }
    }
}
