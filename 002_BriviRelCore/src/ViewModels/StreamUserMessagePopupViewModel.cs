/*
 * Takes the vehicle and its viewers from the "StreamUser" parameter, then fills Message and
 * LstUser once from them. The three commands act on those same two fields: ViewUserCommand only
 * flips IsShowUser, StopPlaybackCommand sends one stop request per entry of users before closing,
 * and PushToListCameraPageCommand closes the popup before opening the vehicle's camera list.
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
    /// StreamUserMessagePopup's view model: the vehicle's camera is being watched live by other users
    /// ("StreamUser": the vehicle and those users), so a replay can't start. The user may list them,
    /// stop their live streams, or go to the vehicle's camera images instead.
    /// </summary>
    public class StreamUserMessagePopupViewModel : ViewModelBase
    {
        private readonly IStreamCameraService streamCameraService;

        /// <summary>
        /// Starts as an empty Vehicle so Initialize can build Message even when no parameter came;
        /// PushToListCameraPage and StopPlayback then use this one.
        /// </summary>
        private Vehicle vehicle = new Vehicle();

        /// <summary>
        /// One entry per session, so the same user may appear more than once.
        /// </summary>
        private List<StreamUserRequest> users = new List<StreamUserRequest>();

        private string message;
        public string Message { get => message; set => SetProperty(ref message, value); }

        private string lstUser;
        /// <summary>The users watching, one a line.</summary>
        public string LstUser { get => lstUser; set => SetProperty(ref lstUser, value); }

        private bool isShowUser;
        public bool IsShowUser { get => isShowUser; set => SetProperty(ref isShowUser, value); }

        public DelegateCommand ViewUserCommand { get; }

        public DelegateCommand PushToListCameraPageCommand { get; }

        public DelegateCommand StopPlaybackCommand { get; }

        public StreamUserMessagePopupViewModel(INavigationService navigationService, IStreamCameraService streamCameraService) : base(navigationService)
        {
            this.streamCameraService = streamCameraService;
            ViewUserCommand = new DelegateCommand(() => IsShowUser = !IsShowUser);
            PushToListCameraPageCommand = new DelegateCommand(PushToListCameraPage);
            StopPlaybackCommand = new DelegateCommand(StopPlayback);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            Title = MobileResource.Common_Label_Notification;
            // A missing parameter, one of another type or a null tuple keeps the defaults, so the
            // message then counts 0 users.
            if (parameters.TryGetValue("StreamUser", out Tuple<Vehicle, List<StreamUserRequest>> streamUser) && streamUser != null)
            {
                vehicle = streamUser.Item1 ?? new Vehicle();
                users = streamUser.Item2 ?? new List<StreamUserRequest>();
            }
            // Users are counted by name once each: entries A, A and B give 2.
            Message = string.Format("Phương tiện {0} đang được {1} người dùng xem trực tiếp.", vehicle.PrivateCode, users.Select(x => x.User).Distinct().Count());
            LstUser = string.Join(Environment.NewLine, users.Select(x => x.User).Distinct());
        }

        private void PushToListCameraPage()
        {
            SafeExecute(async () =>
            {
                // The popup is closed first, so the camera list opens from the page that was
                // beneath it.
                await NavigationService.GoBackAsync();
                await NavigationService.NavigateAsync("NavigationPage/ListCameraVehicle", new NavigationParameters { { "Vehicle", vehicle } }, true);
            });
        }

        /// <summary>Stops every live stream of the listed users' sessions on the vehicle, then closes.</summary>
        private void StopPlayback()
        {
            SafeExecute(async () =>
            {
                // Loops over every entry, not the distinct names, so a user with two sessions gets
                // two stop requests, each awaited before the next; their results are not checked.
                foreach (var user in users)
                {
                    await streamCameraService.DevicesStopSession(new CameraStopRequest
                    {
                        Channel = 15,
                        VehicleName = vehicle.VehiclePlate,
                        CustomerID = CurrentXNCode,
                        Source = 3,
                        User = user.User,
                        SessionID = user.Session
                    });
                }
                await NavigationService.GoBackAsync();
            });
        }
    }
}
