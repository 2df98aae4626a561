/*
 * Fetches the AI camera alert's details once, at Initialize, using the alert's id and the current
 * company, and keeps the image URL apart for the full-screen viewer. Without an "Alert" parameter
 * nothing is fetched, and the page keeps its empty model.
 */
using System.Collections.Generic;
using System.Windows.Input;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    /// <summary>An AI camera's alert ("Alert"): its photo, which opens full screen, and what the camera counted.</summary>
    public class AlertMaskDetailViewModel : ViewModelBase
    {
        private readonly IAlertService _alertService;

        public AlertMaskDetailViewModel(INavigationService navigationService, IAlertService alertService) : base(navigationService)
        {
            _alertService = alertService;
            Title = MobileResource.Get("AlertMark_Label_TilePage");
            TabImageCommand = new DelegateCommand(TabImage);
        }

        /// <summary>
        /// Starts as an empty model so the bindings have an object before the fetch answers.
        /// </summary>
        private AlertMaskModel alertMaskModel = new AlertMaskModel();
        public AlertMaskModel AlertMaskModel
        {
            get => alertMaskModel;
            set => SetProperty(ref alertMaskModel, value);
        }

        private string sourceImage;
        public string SourceImage
        {
            get => sourceImage;
            set => SetProperty(ref sourceImage, value);
        }

        public ICommand TabImageCommand { get; }

        public override void Initialize(INavigationParameters parameters)
        {
            var alert = parameters.GetValue<AlertOnlineDetailModel>("Alert");
            if (alert == null)
            {
                return;
            }
            RunOnBackground(() => _alertService.GetAlertMask(alert.PK_AlertDetailID, CurrentComanyID), result =>
            {
                AlertMaskModel = result;
                // The URL is copied out so the tap handler can check it without reaching into the
                // model.
                SourceImage = result.ImageUrl;
            });
        }

        private void TabImage()
        {
            // Before the fetch answers, or when the alert has no image, a tap does nothing.
            if (string.IsNullOrEmpty(SourceImage))
            {
                return;
            }
            // The viewer is given a list holding just this one photo.
            new PhotoBrowser { Photos = new List<Photo> { new Photo { URL = SourceImage } } }.Show();
        }
    }
}
