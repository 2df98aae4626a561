/*
 * Loads and shows the detail of one support issue picked from a list. The issue arrives as the
 * "Issue" navigation parameter, either in Initialize or in OnNavigatedTo when the feedback page
 * returns with its "Feedback " flag. In both cases GetIssueDetail fetches the detail in the
 * background and then sets the due-date label, the styling of the timeline's last entry and which
 * buttons are shown. Deleting asks for confirmation, calls the service, and on success goes back
 * with "IsReloadIssue". SelectedIssue supplies the Id for every request and is passed on to the
 * feedback page.
 */
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Service;
using BriviRel.Utilities;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace BriviRel.Core.ViewModels
{
	public class IssueDetailViewModel : SupportIssueImageViewModel
	{
		readonly ISupportIssueService _supportIssueService;
		/// <summary>
		/// Starts as an empty object until a navigation parameter replaces it; its Id is used by
		/// the detail, delete and feedback requests.
		/// </summary>
		IssueFilterResponse SelectedIssue = new IssueFilterResponse();
		IssueDetailResponse issueDetail = new IssueDetailResponse();
		/// <summary>
		/// Default label and color; GetIssueDetail overwrites them only in the overdue and
		/// no-due-date cases, so a future due date keeps these defaults.
		/// </summary>
		string dueDateText = "Lịch hẹn";
		Color dueDateTextColor = Color.FromHex("#484848");
		bool isShowDueDate = true;
		bool isShowFeedbackButton;
		bool isShowCancelRequestButton;
		bool isShowFeedbackText;

		public IssueDetailViewModel(INavigationService navigationService, ISupportIssueService supportIssueService) : base(navigationService)
		{
			_supportIssueService = supportIssueService;

			ReloadCommand = new DelegateCommand(Reload);
			PushIssueFeedbackPageCommand = new DelegateCommand(PushIssueFeedbackPage);
			DeleteIssueCommand = new DelegateCommand(DeleteIssue);
		}

		public override void Initialize(INavigationParameters parameters)
		{
			base.Initialize(parameters);
			Title = "Chi tiết phản hồi";
			if (parameters.ContainsKey("Issue") && parameters.TryGetValue("Issue", out IssueFilterResponse issue))
			{
				SelectedIssue = issue;
				GetIssueDetail();
			}
		}

		public override void OnNavigatedTo(INavigationParameters parameters)
		{
			base.OnNavigatedTo(parameters);
			// The key "Feedback " with its trailing space must match exactly the key
			// IssueFeedbackViewModel.SendFeedback adds when going back, so the detail is refetched
			// only when that key is present.
			if (parameters.ContainsKey("Feedback ") && parameters.ContainsKey("Issue") && parameters.TryGetValue("Issue", out IssueFilterResponse issue))
			{
				SelectedIssue = issue;
				GetIssueDetail();
			}
		}

		#region PROPERTY
		public IssueDetailResponse IssueDetail
		{
			get { return issueDetail; }
			set { SetProperty(ref issueDetail, value); }
		}
		public string DueDateText
		{
			get { return dueDateText; }
			set { SetProperty(ref dueDateText, value); }
		}

		public Color DueDateTextColor
		{
			get { return dueDateTextColor; }
			set { SetProperty(ref dueDateTextColor, value); }
		}

		public bool IsShowDueDate
		{
			get { return isShowDueDate; }
			set { SetProperty(ref isShowDueDate, value); }
		}
		public bool IsShowFeedbackButton
		{
			get { return isShowFeedbackButton; }
			set { SetProperty(ref isShowFeedbackButton, value); }
		}
		public bool IsShowCancelRequestButton
		{
			get { return isShowCancelRequestButton; }
			set { SetProperty(ref isShowCancelRequestButton, value); }
		}
		public bool IsShowFeedbackText
		{
			get { return isShowFeedbackText; }
			set { SetProperty(ref isShowFeedbackText, value); }
		}

		#endregion

		#region COMMAND
		public DelegateCommand ReloadCommand { get; set; }
		public DelegateCommand PushIssueFeedbackPageCommand { get; set; }
		public DelegateCommand DeleteIssueCommand { get; set; }
		#endregion

		#region SUPPORT METHOD

		/// <summary>
		/// New shows only the cancel button, Close shows only the feedback button, and any other
		/// status hides both.
		/// </summary>
		void CalculateButtonStatus()
		{
			if (IssueDetail.CurrentTicketStatus == IssueStatusType.New)
			{
				IsShowCancelRequestButton = true;
			}
			else
			{
				IsShowCancelRequestButton = false;
			}

			if (IssueDetail.CurrentTicketStatus == IssueStatusType.Close)
			{
				IsShowFeedbackButton = true;
			}
			else
			{
				IsShowFeedbackButton = false;
			}
		}

		void PushIssueFeedbackPage()
		{
			SafeExecute(async () =>
			{
				NavigationParameters parameters = new NavigationParameters();
				parameters.Add("Issue", SelectedIssue);
				// The loaded detail is passed along because the feedback page reads and edits its
				// ReviewDetail.
				parameters.Add("IssueDetail", IssueDetail);
				await NavigationService.NavigateAsync("IssueFeedbackPage", parameters);
			});
		}

		void DeleteIssue()
		{
			SafeExecute(async () =>
			{
				if (await PageDialog.DisplayAlertAsync("Xác nhận xóa", "Bạn chắc chắc muốn hủy yêu cầu này?", Resources.MobileResource.Common_Button_OK, Resources.MobileResource.Common_Button_Cancel))
				{
					using (new HUDService())
					{
						var request = new IssueDeleteRequest { IssueID = SelectedIssue.Id, UserID = UserInfo.UserId };

						if (await _supportIssueService.DeleteIssue(request))
						{
							var parameter = new NavigationParameters();
							parameter.Add("IsReloadIssue", true);
							// Going back with IsReloadIssue set to true lets the previous page
							// refresh; the success message is shown after navigation completes.
							await NavigationService.GoBackAsync(parameter);
							DisplayMessage.ShowMessageSuccess("Hủy yêu cầu thành công");
						}
						else
							DisplayMessage.ShowMessageError("Hủy yêu cầu thất bại");
					}
				}
			});
		}

		void GetIssueDetail()
		{
			// The first delegate produces the service result, which is then handed to the second
			// delegate for updating the view state.
			RunOnBackground(async () =>
			{
				var request = new IssueDetailRequest()
				{
					IssueID = SelectedIssue.Id,
					LanguageID = (int)(Settings.CurrentLanguage == CultureCountry.Vietnamese ? EnumCultureInfo.Vietnamese : EnumCultureInfo.English)
				};

				return await _supportIssueService.GetDetailIssue(request);

			}, (result) =>
			{
				var tempListDetail = new List<IssueDetailStatus>();

				// Ascending DateChangeStatus puts the oldest change at index 0 and the latest at
				// the last index.
				var orderedDetail = result.Details.OrderBy(x => x.DateChangeStatus).ToList();

				if (orderedDetail != null && orderedDetail.Count > 0)
				{
					for (int i = 0; i < orderedDetail.Count; i++)
					{
						// Only the latest entry is restyled; earlier entries keep the values they
						// arrived with.
						if (i == orderedDetail.Count - 1)
						{
							if (result.CurrentTicketStatus == IssueStatusType.New || result.CurrentTicketStatus == IssueStatusType.InProgress)
							{
								// With status New and a due date before now, the label becomes the
								// overdue text in a second fixed color. A null or MinValue due
								// date gives the no-appointment text in TextPrimaryColor, and a
								// future date leaves the defaults.
								if (result.DueDate != null && result.DueDate != DateTime.MinValue)
								{
									if (DateTime.Now > result.DueDate)
									{
										DueDateText = "Lịch hẹn quá hạn";
										DueDateTextColor = Color.FromHex("#E63C2B");
									}
								}
								else
								{
									DueDateText = "Chưa có lịch hẹn";
									DueDateTextColor = (Color)Application.Current.Resources["TextPrimaryColor"];
								}
								orderedDetail[i].LineColor = Color.FromHex("#CED6E0");
							}
							else
							{
								// Any status other than New or InProgress hides the due date,
								// along with the last entry's line and box.
								IsShowDueDate = false;
								orderedDetail[i].IsShowLine = false;
								orderedDetail[i].IsShowBoxView = false;
							}
						}
					}
                    // Issue-level images are attached to the earliest entry.
                    orderedDetail.FirstOrDefault().ListImage = result.ListImage;
				}

				tempListDetail.AddRange(orderedDetail);
				result.Details = tempListDetail;

				// Assigned before the next two steps because both read IssueDetail.
				IssueDetail = result;

				// Feedback text shows only when a review exists with a non-empty Id.
				IsShowFeedbackText = IssueDetail.ReviewDetail != null && IssueDetail.ReviewDetail.Id != Guid.Empty;

				CalculateButtonStatus();
			});
		}

		void Reload()
		{
			// Refetches using the same SelectedIssue.
			SafeExecute(() =>
			{
				GetIssueDetail();
			});
		}
		#endregion
	}
}
