/*
 * Shows why a vehicle's live view can't start and offers two ways out. Initialize reads the
 * vehicle and the list of replaying users, then builds the message from them. Stopping sends one
 * stop request per listed entry, in order, before closing the popup. The other command closes the
 * popup and opens the vehicle's camera image list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// PlaybackUserMessagePopup's view model: the vehicle's device is replaying recordings for other
    /// users ("PlaybackUser": the vehicle and those users), so its live view can't start. The user may
    /// stop their replays, go to the vehicle's camera images instead, or skip.
    /// </summary>
    public class PlaybackUserMessagePopupViewModel : ViewModelBase
    {
        private readonly IStreamCameraService streamCameraService;
        /// <summary>
        /// Defaults let Message be built even when no parameter arrives.
        /// </summary>
        private Vehicle vehicle = new Vehicle();
        private List<PlaybackUserRequest> users = new List<PlaybackUserRequest>();

        public PlaybackUserMessagePopupViewModel(INavigationService navigationService, IStreamCameraService streamCameraService) : base(navigationService)
        {
            this.streamCameraService = streamCameraService;
            PushToListCameraPageCommand = new DelegateCommand(PushToListCameraPage);
            StopPlaybackCommand = new DelegateCommand(StopPlayback);
        }

        private string message;
        public string Message { get => message; set => SetProperty(ref message, value); }

        public DelegateCommand PushToListCameraPageCommand { get; }

        public DelegateCommand StopPlaybackCommand { get; }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            Title = MobileResource.Common_Label_Notification;
            // The parameter is a tuple of the vehicle and its users; either item may be null and
            // then falls back to an empty value.
            if (parameters.TryGetValue("PlaybackUser", out Tuple<Vehicle, List<PlaybackUserRequest>> playbackUser) && playbackUser != null)
            {
                vehicle = playbackUser.Item1 ?? new Vehicle();
                users = playbackUser.Item2 ?? new List<PlaybackUserRequest>();
            }
            // Names are de-duplicated before joining, so entries for users A, A and B read "A, B".
            Message = string.Format(MobileResource.Get("Camera_Message_PlaybackUsers"), vehicle.PrivateCode, string.Join(", ", users.Select(x => x.User).Distinct()));
        }

        private void PushToListCameraPage()
        {
            SafeExecute(async () =>
            {
                // The popup is closed first, then the camera list is opened with the same vehicle.
                await NavigationService.GoBackAsync();
                await NavigationService.NavigateAsync("NavigationPage/ListCameraVehicle", new NavigationParameters { { "Vehicle", vehicle } }, true);
            });
        }

        /// <summary>Stops the replays of the listed users' sessions on the vehicle, then closes.</summary>
        private void StopPlayback()
        {
            SafeExecute(async () =>
            {
                // Each entry carries its own channel, source and session, so the same user may get
                // several stop requests; they run one after another.
                foreach (var user in users)
                {
                    await streamCameraService.StopAllPlayback(new PlaybackStopRequest
                    {
                        Channel = user.Channel,
                        VehicleName = vehicle.VehiclePlate,
                        CustomerID = CurrentXNCode,
                        Source = user.Source,
                        User = user.User,
                        SessionID = user.Session
                    });
                }
                // Reached only after every stop call returns; an exception skips the remaining
                // stops and the close.
                await NavigationService.GoBackAsync();
            });
        }
    }
}
