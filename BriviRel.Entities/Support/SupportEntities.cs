/*
 * Data for the support feature: the categories a customer may ask about, each category's guidance
 * questions and their answer options, the request sent, and the follow-up list, detail, rating and
 * deletion of issues. SupportBindable gives change notification to the fields a page flips while
 * it is shown: selection, enabled state, answers, guides and favourites. IssueStatusType is shared
 * by the list rows, the detail's current status and each timeline step, so all three compare the
 * same numbers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace BriviRel.Entities
{
    /// <summary>The state of a support issue; the list's tabs and the detail's statuses share the values.</summary>
    public enum IssueStatusType
    {
        /// <summary>
        /// Names come in pairs with equal values: New equals WaitingProcess, InProgress equals
        /// Processing, and Close equals Done. Code cannot tell the two names of a pair apart, and a
        /// switch cannot use both as case labels.
        /// </summary>
        New = 1,
        WaitingProcess = 1,
        InProgress = 2,
        Processing = 2,
        Close = 3,
        Done = 3
    }

    /// <summary>An item the pages redraw when one of its fields changes.</summary>
    public abstract class SupportBindable : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Stores the value and raises PropertyChanged only when the value differs, then returns
        /// true. CallerMemberName supplies the calling property's name, so setting IsSelected
        /// raises "IsSelected". EqualityComparer&lt;T&gt;.Default compares lists by reference, so
        /// assigning the same list after changing its items raises nothing.
        /// </summary>
        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            // Setting a value equal to the current one returns false with no event, so a page that
            // writes back an unchanged value is not redrawn.
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }
            // The field is assigned before the event, so handlers that read the property see the
            // new value.
            field = value;
            // With no subscribers, nothing is raised.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            return true;
        }
    }

    /// <summary>A support category: what the customer may ask for.</summary>
    public class SupportCategoryResponse
    {
        public int ID { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public int OrderNo { get; set; }

        public string IconCode { get; set; }

        /// <summary>The request changes the vehicles' plates.</summary>
        public bool IsChangePlate { get; set; }

        /// <summary>The request locks the vehicles; the detail asks for the reason.</summary>
        public bool IsLockVehicle { get; set; }
    }

    /// <summary>One question of a category's guidance, with its options (JSON in Options).</summary>
    public class SupportDetailResponse : SupportBindable
    {
        public int ID { get; set; }

        /// <summary>
        /// Only properties that go through SetProperty notify. Auto-properties such as ID,
        /// Questions and Options do not, so changing them after the page has bound them does not
        /// refresh it.
        /// </summary>
        private int orderNo;
        public int OrderNo { get => orderNo; set => SetProperty(ref orderNo, value); }

        public string Questions { get; set; }

        public string Options { get; set; }

        private List<Options> optionsDes;
        /// <summary>
        /// Assigning a new list notifies. Adding to or removing from the current list does not.
        /// </summary>
        public List<Options> OptionsDes { get => optionsDes; set => SetProperty(ref optionsDes, value); }

        private string guides;
        public string Guides { get => guides; set => SetProperty(ref guides, value); }

        private bool isShowGuides;
        public bool IsShowGuides { get => isShowGuides; set => SetProperty(ref isShowGuides, value); }

        private bool isSelected;
        public bool IsSelected { get => isSelected; set => SetProperty(ref isSelected, value); }

        /// <summary>
        /// Questions start enabled until a page sets this to false.
        /// </summary>
        private bool isEnabled = true;
        public bool IsEnabled { get => isEnabled; set => SetProperty(ref isEnabled, value); }

        private string answer;
        public string Answer { get => answer; set => SetProperty(ref answer, value); }
    }

    /// <summary>One answer a question offers.</summary>
    public class Options : SupportBindable
    {
        public int QuestionID { get; set; }

        public string ReasonName { get; set; }

        private bool isSelected;
        public bool IsSelected { get => isSelected; set => SetProperty(ref isSelected, value); }

        /// <summary>
        /// Options start enabled, like questions.
        /// </summary>
        private bool isEnabled = true;
        public bool IsEnabled { get => isEnabled; set => SetProperty(ref isEnabled, value); }
    }

    /// <summary>A vehicle of a support request, with the plate it should get.</summary>
    public class VehicleInfo
    {
        public long VehicleID { get; set; }

        public string VehiclePlate { get; set; }

        public string VehiclePlateReplace { get; set; }
    }

    public class SupportRequestRequest
    {
        public Guid UserID { get; set; }

        public int CompanyID { get; set; }

        /// <summary>
        /// These lists have no initializer, so they are null until set.
        /// </summary>
        public List<VehicleInfo> ListVehicle { get; set; }

        public string UserName { get; set; }

        public List<string> ListImageBase64 { get; set; }

        public string FullName { get; set; }

        public string MobileNumber { get; set; }

        public int XnCode { get; set; }

        public string Code { get; set; }

        public string Description { get; set; }

        public string Source { get; set; }

        public int PartnerType { get; set; }

        public string SystemType { get; set; }
    }

    /// <summary>The server's answer to a support request.</summary>
    public class SupportRequestResponse
    {
        public bool IsSuccess { get; set; }

        public int MessageID { get; set; }

        public string Message { get; set; }
    }

    public class IssueFilterRequest
    {
        public Guid UserID { get; set; }

        public int[] VehicleGroup { get; set; }

        public string SupportCategoryCode { get; set; }

        public DateTime FromDate { get; set; }

        public DateTime ToDate { get; set; }

        public int LanguageID { get; set; }
    }

    /// <summary>A support issue in the follow-up list.</summary>
    public class IssueFilterResponse : SupportBindable
    {
        public Guid Id { get; set; }

        public string Title { get; set; }

        public string VehiclePlate { get; set; }

        public string ContentRequest { get; set; }

        public string IconCode { get; set; }

        public string Status { get; set; }

        public IssueStatusType TicketStatus { get; set; }

        public DateTime DateRequest { get; set; }

        public DateTime? DueDate { get; set; }

        private bool isFavorites;
        /// <summary>
        /// IsFavorites is this row's only bindable field, so toggling it redraws the row while the
        /// other fields stay as loaded.
        /// </summary>
        public bool IsFavorites { get => isFavorites; set => SetProperty(ref isFavorites, value); }
    }

    public class IssueDetailRequest
    {
        public Guid IssueID { get; set; }

        public int LanguageID { get; set; }
    }

    /// <summary>One change of an issue's status, as the detail's timeline shows it.</summary>
    public class IssueDetailStatus
    {
        public string Status { get; set; }

        public IssueStatusType TicketStatus { get; set; }

        public DateTime DateChangeStatus { get; set; }

        /// <summary>
        /// By default every timeline step shows both its line and its box, and the line uses one
        /// fixed colour, parsed by Color.FromHex.
        /// </summary>
        public bool IsShowLine { get; set; } = true;

        public bool IsShowBoxView { get; set; } = true;

        public Color LineColor { get; set; } = Color.FromHex("#67DBFF");

        public List<string> ListImage { get; set; }
    }

    /// <summary>The customer's rating of a finished issue.</summary>
    public class IssueReviewDetail
    {
        public Guid Id { get; set; }

        public short RatingPoint { get; set; }

        public string Feedback { get; set; }
    }

    public class IssueDetailResponse
    {
        public Guid Id { get; set; }

        public string SupportCategoryName { get; set; }

        public string ContentRequest { get; set; }

        public DateTime DateRequest { get; set; }

        public DateTime? DueDate { get; set; }

        public IssueStatusType CurrentTicketStatus { get; set; }

        /// <summary>
        /// Details and ReviewDetail start non-null. A new response has an empty timeline and a
        /// review with an empty Id, a RatingPoint of 0 and a null Feedback.
        /// </summary>
        public List<IssueDetailStatus> Details { get; set; } = new List<IssueDetailStatus>();

        public List<string> ListImage { get; set; }

        public IssueReviewDetail ReviewDetail { get; set; } = new IssueReviewDetail();
    }

    public class IssueDeleteRequest
    {
        public Guid IssueID { get; set; }

        public Guid UserID { get; set; }
    }

    public class IssueFeedbackRequest
    {
        public Guid IssueID { get; set; }

        /// <summary>
        /// RatingPoint is a short, the same type as IssueReviewDetail.RatingPoint.
        /// </summary>
        public short RatingPoint { get; set; }

        public string FeedbackContent { get; set; }

        public int AppID { get; set; }

        public Guid UserID { get; set; }
    }
}
