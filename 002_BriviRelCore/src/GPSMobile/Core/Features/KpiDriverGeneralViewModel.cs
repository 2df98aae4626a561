/*
 * Loads a driver's KPI point summary for either the selected day or its whole month, stores the
 * returned driver id, then starts polling for the newest alert and fetches an alert count. A
 * tutorial list is loaded once at construction and numbered. Tapping a tutorial item streams its
 * sound from a URL and disables the other items until playback ends. The violation chart waits
 * briefly, then scales each bar against the width of the largest one on screen.
 * StaticSettings.DriverId is shared state: the point load sets it, and the alert and count
 * requests read it afterwards.
 */
using BriviRel.Core;
using BriviRel.Core.Models;
using BriviRel.Core.ViewModels;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Entities.RequestEntity.Alert;
using BriviRel.Service;
using BriviRel.Utilities;
using Plugin.SimpleAudioPlayer;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;

namespace GPSMobile.Core.Features
{
    public class KpiDriverGeneralViewModel : ViewModelBase
    {
        private readonly IKPIDriverService _kPIDriverService;
        private readonly IAlertService _alertService;
        /// <summary>
        /// Created on the first successful point load; it is stopped and disposed in OnDestroy.
        /// </summary>
        private System.Timers.Timer Timer;
        private ISimpleAudioPlayer Player;

        public KpiDriverGeneralViewModel(INavigationService navigationService,
                                        IKPIDriverService kPIDriverService,
                                        IAlertService alertService) : base(navigationService)
        {
            _kPIDriverService = kPIDriverService;
            _alertService = alertService;

            SwitchDateTypeCommand = new DelegateCommand(SwitchDateType);
            PlaySoundCommand = new DelegateCommand<KpiDriverTutorialDataByGeneralResponse>(PlaySound);

            // Both loads start immediately: the point load uses the defaults (today, day mode),
            // and the tutorial load does not depend on it.
            GetDataPointMe();
            GetDataTutorial();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            if (Timer != null)
            {
                Timer.Stop();
                Timer.Dispose();
            }
        }

        /// <summary>
        /// Must be set before DrawChartVioletInfo's delayed callback runs, because that callback
        /// casts it to KpiDriverGeneralPage to find named views.
        /// </summary>
        public Page Page { get; set; }

        /// <summary>
        /// Names of the tab and the maximum-value bar, looked up in the page's visual tree to read
        /// the rendered width.
        /// </summary>
        private const string PointMeTabName = "pointMeTab";
        private const string VioletInfoMaxValueName = "violetInfoMaxValue";
        private ViolateInfo violetInfoMaxValue = new ViolateInfo();
        public ViolateInfo VioletInfoMaxValue
        {
            get => violetInfoMaxValue;
            set => SetProperty(ref violetInfoMaxValue, value);
        }

        private List<KpiDriverTutorialDataByGeneralResponse> tutorial;
        public List<KpiDriverTutorialDataByGeneralResponse> Tutorial
        {
            get => tutorial;
            set => SetProperty(ref tutorial, value);
        }

        private KpiDriverPointDataByGeneralResponse point;
        public KpiDriverPointDataByGeneralResponse Point
        {
            get => point;
            set => SetProperty(ref point, value);
        }

        private DateTime selectedDate = DateTime.Today;
        public DateTime SelectedDate
        {
            get => selectedDate;
            set => SetProperty(ref selectedDate, value);
        }

        private bool isShowMonth;
        public bool IsShowMonth
        {
            get => isShowMonth;
            set => SetProperty(ref isShowMonth, value);
        }

        private AlertOnlineDetailModel alert;
        public AlertOnlineDetailModel Alert
        {
            get => alert;
            set => SetProperty(ref alert, value);
        }

        public DelegateCommand SwitchDateTypeCommand { get; set; }

        public DelegateCommand<KpiDriverTutorialDataByGeneralResponse> PlaySoundCommand { get; set; }

        private void SwitchDateType()
        {
            SafeExecute(() =>
            {
                // Reloads with the toggled range; SelectedDate itself stays unchanged.
                IsShowMonth = !IsShowMonth;
                GetDataPointMe();
            });
        }

        private void GetDataPointMe()
        {
            this.RunOnBackground(async () =>
            {
                var fromDate = SelectedDate;
                // In day mode, a SelectedDate at midnight gives a range from 00:00 to 23:59 of
                // that day.
                var toDate = SelectedDate.AddDays(1).AddMinutes(-1);
                if (IsShowMonth)
                {
                    fromDate = new DateTime(fromDate.Year, fromDate.Month, 1, 0, 0, 0);
                    // In month mode, the 15th of a 31-day month gives the 1st at 00:00 through the
                    // 31st at 23:59. Only the dd/MM/yyyy part is sent, so the minute offset only
                    // selects the last day.
                    toDate = new DateTime(toDate.Year, toDate.Month, 1, 0, 0, 0).AddMonths(1).AddMinutes(-1);
                }

                var request = new KpiDriverPointDataByGeneralRequest
                {
                    FromDate = fromDate.ToString("dd/MM/yyyy"),
                    ToDate = toDate.ToString("dd/MM/yyyy"),
                    LanguageID = (int)(Settings.CurrentLanguage == CultureCountry.Vietnamese ? EnumCultureInfo.Vietnamese : EnumCultureInfo.English),
                    UserID = UserInfo.UserId,
                };

                return await _kPIDriverService.GetKpiDriverPointDataByGeneral(request);
            }, (response) =>
            {
                if (response != null)
                {
                    Point = response;

                    //Publish event to reload DriverId and set CurrentDriverId
                    StaticSettings.DriverId = response.DriverId;
                    // The driver id is stored before the alert and count calls below, because both
                    // read StaticSettings.DriverId.
                    EventAggregator.GetEvent<OnReloadDriverIdEvent>().Publish(true);

                    // Reset VioletInfoMaxValue
                    VioletInfoMaxValue = null;

                    // Show chart
                    if (Point.ViolateInfos != null && Point.ViolateInfos.Count > 0)
                    {
                        // Only drawn when there is at least one entry, since the drawing code
                        // takes a Max over the list.
                        DrawChartVioletInfo();
                    }

                    GetNewestAlertAfterTime();

                    // Load alert count
                    GetCountAlert();
                }
                else
                {
                    Point = null;
                }
            });
        }

        /// <summary>
        /// Once set, later reloads reuse the existing timer instead of creating another.
        /// </summary>
        private bool IsLoadAlert;
        private void GetNewestAlertAfterTime()
        {
            if (!IsLoadAlert)
            {
                GetDataAlert();
                Timer = new System.Timers.Timer
                {
                    Interval = MobileSettingHelper.KpiDriverAlertRequestTime
                };
                // Each tick re-reads StaticSettings.DriverId, so a reload that changes the driver
                // is picked up without restarting the timer.
                Timer.Elapsed += (sender, e) =>
                {
                    GetDataAlert();
                };
                Timer.Start();
            }
            IsLoadAlert = true;
        }

        private void GetDataAlert()
        {
            this.RunOnBackground(async () =>
            {
                var request = new KpiDriverAlertDataByGeneralRequest
                {
                    UserID = UserInfo.UserId,
                    CompanyID = CurrentComanyID,
                    DriverId = StaticSettings.DriverId,
                };
                return await _kPIDriverService.GetKpiDriverAlertDataByGeneral(request);
            }, (response) =>
            {
                // Only the first alert in the list is shown; a null or empty response clears
                // Alert.
                var firstResponse = response?.FirstOrDefault();
                if (firstResponse != null)
                {
                    Alert = firstResponse;
                }
                else
                {
                    Alert = null;
                }
            }, null, null, null, false);
        }

        private void DrawChartVioletInfo()
        {
            // Takes the first entry equal to the maximum value and binds it right away, so the
            // view can lay out the max bar before it is measured.
            VioletInfoMaxValue = Point.ViolateInfos.FirstOrDefault(x => x.Value == Point.ViolateInfos.Max(y => y.Value));

            // Waiting view loaded
            Device.StartTimer(TimeSpan.FromMilliseconds(500), () =>
            {
                VioletInfoMaxValue = Point.ViolateInfos.FirstOrDefault(x => x.Value == Point.ViolateInfos.Max(y => y.Value));
                // The max entry is removed from the list, so the loop below scales only the
                // remaining bars.
                Point.ViolateInfos.Remove(VioletInfoMaxValue);
                // Reads the rendered width of the max bar, found by name inside the point tab's
                // Frame.
                var maxWidth = ((Frame)((ContentView)((BriviRel.Core.Views.KpiDriverGeneralPage)Page).Content.FindByName(PointMeTabName)).Content.FindByName(VioletInfoMaxValueName)).Width;

                foreach (var item in Point.ViolateInfos)
                {
                    // With a width of 300, a max ValueDisplay of 10 and an item value of 4, the
                    // bar gets 300 * 4 / 10 = 120. A zero maximum gives every bar width 0 instead
                    // of dividing by zero.
                    item.Width = VioletInfoMaxValue.ValueDisplay == 0 ? 0 : maxWidth * item.ValueDisplay / VioletInfoMaxValue.ValueDisplay;
                }

                // Returning false makes the timer callback run only once.
                return false;
            });
        }

        private void GetDataTutorial()
        {
            this.RunOnBackground(async () =>
            {
                return await _kPIDriverService.GetKpiDriverTutorialDataByGeneral((int)(Settings.CurrentLanguage == CultureCountry.Vietnamese ? EnumCultureInfo.Vietnamese : EnumCultureInfo.English));
            }, (response) =>
            {
                if (response != null && response.Count > 0)
                {
                    for (int i = 0; i < response.Count; i++)
                    {
                        // STT numbers the items from 1 in response order; PlaySound uses it to
                        // tell items apart.
                        response[i].STT = i + 1;
                    }
                    Tutorial = response;
                }
                else
                {
                    // Falls back to an empty list rather than null, so PlaySound and PlaybackEnded
                    // can iterate Tutorial.
                    Tutorial = new List<KpiDriverTutorialDataByGeneralResponse>();
                }
            });
        }

        KpiDriverTutorialDataByGeneralResponse CurrentPlayingSound = new KpiDriverTutorialDataByGeneralResponse();
        private async void PlaySound(KpiDriverTutorialDataByGeneralResponse obj)
        {
            Player = CrossSimpleAudioPlayer.Current;
            // A tap is ignored while any sound is playing.
            if (Player.IsPlaying == false)
            {
                CurrentPlayingSound = obj;

                // GetStreamSound is called twice: first to check that the sound can be fetched,
                // then to get the stream that is loaded into the player.
                if (await GetStreamSound() != null)
                {
                    CurrentPlayingSound.IsPlaying = true;

                    foreach (var item in Tutorial)
                    {
                        // Every item except the one being played is disabled until PlaybackEnded
                        // re-enables them.
                        if (item.STT != CurrentPlayingSound.STT)
                        {
                            item.IsEnabled = false;
                        }
                    }

                    Player.Load(await GetStreamSound());
                    Player.Play();
                    Player.PlaybackEnded += PlaybackEnded;
                }
            }
        }
        private async System.Threading.Tasks.Task<System.IO.Stream> GetStreamSound()
        {
            try
            {
                var httpClient = new HttpClient();
                // Any exception, such as a failed request or an invalid SoundPath, returns null,
                // which PlaySound treats as unplayable.
                return await httpClient.GetStreamAsync(CurrentPlayingSound.SoundPath);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private void PlaybackEnded(object sender, EventArgs e)
        {
            // Clears the playing flag on the item stored in CurrentPlayingSound and re-enables
            // every tutorial item.
            CurrentPlayingSound.IsPlaying = false;
            foreach (var item in Tutorial)
            {
                item.IsEnabled = true;
            }
        }

        private void GetCountAlert()
        {
            // Skipped entirely unless CheckPermision(526) returns true, in which case TotalAlert
            // keeps its previous value.
            if (CheckPermision(526))
            {
                this.RunOnBackground(async () =>
                {
                    var sysUserId = UserInfo.UserId;
                    // When a current company with a positive FK_CompanyID is set, that company's
                    // UserId replaces the logged-in user id in the request.
                    if (Settings.CurrentCompany != null && Settings.CurrentCompany.FK_CompanyID > 0)
                    {
                        sysUserId = Settings.CurrentCompany.UserId;
                    }

                    var request = new AlertCountDriverRequest
                    {
                        UserID = sysUserId,
                        CompanyID = CurrentComanyID,
                        DriverID = StaticSettings.DriverId,
                    };
                    return await _alertService.GetAlertCountDriver(request);
                }, (response) =>
                {
                    // The count is written to the shared GlobalResources instance rather than to
                    // this view model.
                    GlobalResources.Current.TotalAlert = response;
                }, null, null, null, false);
            }
        }
    }
}
