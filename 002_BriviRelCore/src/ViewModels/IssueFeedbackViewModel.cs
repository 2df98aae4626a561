/*
 * Lets the user rate an issue from 1 to 5 and write feedback. Initialize takes "Issue" and
 * "IssueDetail" from navigation, then builds five rating points and preselects those up to any
 * existing rating. Selecting a point writes its value into IssueDetail.ReviewDetail.RatingPoint
 * and marks every point up to it. SendFeedback validates the rating and text, posts them, and on
 * success goes back with "Feedback " and "Issue" so the detail page refetches.
 */
using BriviRel.Entities;
using BriviRel.Service;
using BriviRel.Utilities;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.ObjectModel;

namespace BriviRel.Core.ViewModels
{
	public class IssueFeedbackViewModel : ViewModelBase
	{
		readonly ISupportIssueService _supportIssueService;
		IssueFilterResponse SelectedIssue = new IssueFilterResponse();
		IssueDetailResponse issueDetail = new IssueDetailResponse();

		ObservableCollection<RatingPoint> listRatingPoint = new ObservableCollection<RatingPoint>();
		public IssueFeedbackViewModel(INavigationService navigationService, ISupportIssueService supportIssueService) : base(navigationService)
		{
			_supportIssueService = supportIssueService;

			SendFeedbackCommand = new DelegateCommand(SendFeedback);
			SelectRatingPointCommand = new DelegateCommand<object>(SelectRatingPoint);
		}

		public override void Initialize(INavigationParameters parameters)
		{
			base.Initialize(parameters);
			Title = "Đánh giá của bạn";
			// Both keys are required; if either is missing, the empty defaults stay and the rating
			// points are still built.
			if (parameters.ContainsKey("Issue") && parameters.TryGetValue("Issue", out IssueFilterResponse issue) &&
				parameters.ContainsKey("IssueDetail") && parameters.TryGetValue("IssueDetail", out IssueDetailResponse issueDetail))
			{
				SelectedIssue = issue;
				IssueDetail = issueDetail;
			}

			// Runs after IssueDetail is assigned, so the preselection can see an existing review.
			GetListRatingPoint();
		}

		public override void OnNavigatedTo(INavigationParameters parameters)
		{
			base.OnNavigatedTo(parameters);
		}

		#region PROPERTY
		public IssueDetailResponse IssueDetail
		{
			get { return issueDetail; }
			set { SetProperty(ref issueDetail, value); }
		}

		public ObservableCollection<RatingPoint> ListRatingPoint
		{
			get { return listRatingPoint; }
			set { SetProperty(ref listRatingPoint, value); }
		}
		#endregion

		#region COMMAND
		public DelegateCommand SendFeedbackCommand { get; set; }
		public DelegateCommand<object> SelectRatingPointCommand { get; set; }
		#endregion

		#region SUPPORT METHOD
		void GetListRatingPoint()
		{
			// Values 1 through 5, giving five points.
			for (short i = 1; i < 6; i++)
			{
				ListRatingPoint.Add(new RatingPoint
				{
					Value = i
				});
			}

			foreach (var item in ListRatingPoint)
			{
				// For example, an existing rating of 3 selects points 1, 2 and 3 and leaves 4 and
				// 5 unselected.
				if (IssueDetail.ReviewDetail != null && IssueDetail.ReviewDetail.Id != Guid.Empty && item.Value <= IssueDetail.ReviewDetail.RatingPoint)
				{
					item.IsSelected = true;
				}
			}
		}

		void SendFeedback()
		{
			SafeExecute(async () =>
			{
				if (Validate())
				{
					using (new HUDService())
					{
						var request = new IssueFeedbackRequest
						{
							IssueID = SelectedIssue.Id,
							RatingPoint = IssueDetail.ReviewDetail.RatingPoint,
							FeedbackContent = IssueDetail.ReviewDetail.Feedback,
							AppID = (int)App.AppType,
							UserID = UserInfo.UserId
						};
						if (await _supportIssueService.SendFeedbackIssue(request))
						{
							var parameter = new NavigationParameters();
							// The key includes the trailing space the detail page checks for, and
							// that check also requires "Issue", which is why it is sent back too.
							parameter.Add("Feedback ", true);
							parameter.Add("Issue", SelectedIssue);
							await NavigationService.GoBackAsync(parameter);
							DisplayMessage.ShowMessageSuccess("Gửi đánh giá thành công");
						}
						else
							DisplayMessage.ShowMessageError("Gửi đánh giá thất bại");
					}
				}
			});
		}

		bool Validate()
		{
			// A rating of 0 means no point has been chosen yet.
			if (IssueDetail.ReviewDetail.RatingPoint == 0)
			{
				DisplayMessage.ShowMessageError("Vui lòng chọn từ 1-5 sao để đánh giá chất lượng hỗ trợ");
				return false;
			}

			if (string.IsNullOrEmpty(IssueDetail.ReviewDetail.Feedback))
			{
				DisplayMessage.ShowMessageError("Vui lòng nhập mô tả");
				return false;
			}

			return true;
		}

		void SelectRatingPoint(object obj)
		{
			SafeExecute(() =>
			{
				if (obj != null)
				{
					if (obj is RatingPoint ratingPoint && ratingPoint != null)
					{
						// For example, tapping 4 sets the rating to 4, selects points 1–4 and
						// deselects 5; tapping a lower point later deselects the higher ones.
						IssueDetail.ReviewDetail.RatingPoint = ratingPoint.Value;

						foreach (var item in ListRatingPoint)
						{
							if (item.Value <= ratingPoint.Value)
							{
								item.IsSelected = true;
							}
							else
							{
								item.IsSelected = false;
							}
						}
					}
				}
			});
		}
		#endregion
	}

	/// <summary>
	/// One star in the rating row; only IsSelected goes through SetProperty, so Value is set once
	/// when the point is created.
	/// </summary>
	public class RatingPoint : BaseModel
	{
		public short Value { get; set; }
		bool isSelected;
		public bool IsSelected
		{
			get { return isSelected; }
			set { SetProperty(ref isSelected, value); }
		}
	}
}
