using System.Linq;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Service;
using BriviRel.Utilities;
using Prism.Commands;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// One support category shown as a single check (SupportFeePage): the question and its guide,
    /// then the request form if the check did not help; "not found" when the category has none.
    /// </summary>
    public class SupportFeePageViewModel : ViewModelBase
    {
        private readonly ISupportIssueService _supportService;

        public SupportFeePageViewModel(INavigationService navigationService, ISupportIssueService supportService) : base(navigationService)
        {
            _supportService = supportService;
            BackPageCommand = new DelegateCommand(() => SafeExecute(async () => await NavigationService.GoBackAsync()));
            PushMessageSuportPageCommand = new DelegateCommand(PushMessageSuportPage);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            if (parameters.TryGetValue("Support", out SupportCategoryResponse support))
            {
                Data = support;
                Title = support.Name;
                NamePage = support.Name;
                RunOnBackground(async () => await _supportService.GetSupportDetail(support.ID, (int)(Settings.CurrentLanguage == CultureCountry.Vietnamese ? EnumCultureInfo.Vietnamese : EnumCultureInfo.English)),
                    result =>
                    {
                        SupportContent = result?.OrderBy(x => x.OrderNo).FirstOrDefault();
                        MessageData = SupportContent == null;
                    }, showLoading: true);
            }
            else
            {
                MessageData = true;
            }
        }

        private SupportCategoryResponse data;
        /// <summary>The category shown.</summary>
        public SupportCategoryResponse Data
        {
            get => data;
            set => SetProperty(ref data, value);
        }

        private SupportDetailResponse supportContent;
        /// <summary>The category's check: its question and guide.</summary>
        public SupportDetailResponse SupportContent
        {
            get => supportContent;
            set => SetProperty(ref supportContent, value);
        }

        private bool messageData;
        /// <summary>The category has no check to show.</summary>
        public bool MessageData
        {
            get => messageData;
            set => SetProperty(ref messageData, value);
        }

        private string namePage;
        public string NamePage
        {
            get => namePage;
            set => SetProperty(ref namePage, value);
        }

        private bool isSupportDisconnectView;
        /// <summary>The server could not be reached; only the close button is offered.</summary>
        public bool IsSupportDisconnectView
        {
            get => isSupportDisconnectView;
            set => SetProperty(ref isSupportDisconnectView, value);
        }

        public DelegateCommand BackPageCommand { get; }

        public DelegateCommand PushMessageSuportPageCommand { get; }

        /// <summary>Opens the request form for the category, with the check's question as its detail.</summary>
        private void PushMessageSuportPage()
        {
            SafeExecute(async () => await NavigationService.NavigateAsync("SupportRequestPage", new NavigationParameters
            {
                { "Support", Data },
                { "SupportDetail", SupportContent?.Questions ?? string.Empty },
                { "IsFromMainPage", true }
            }));
        }
    }
}
