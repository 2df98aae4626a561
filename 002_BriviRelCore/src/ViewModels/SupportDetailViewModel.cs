/*
 * Shows the guide questions for one support category and builds the answer text that is passed on
 * to the support-request page. Initialize takes the category from the "Support" parameter and
 * starts a background load of its questions, each with optional answer choices parsed from JSON.
 * SelectQuestion and SelectAnswer change selection flags on those loaded objects, which the view
 * reads through ListSupportDetail. PushSupportRequestPage joins the chosen answers into one string
 * and navigates on with it. Selection only works after the load callback has filled
 * ListSupportDetail.
 */
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Service;
using BriviRel.Utilities;
using BriviRel.Utilities.Extensions;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// Holds the loaded questions in ListSupportDetail; the three commands only change flags on
    /// those shared objects or read them.
    /// </summary>
    public class SupportDetailViewModel : ViewModelBase
    {
        private readonly ISupportIssueService _supportService;
        public SupportDetailViewModel(INavigationService navigationService, ISupportIssueService supportService) : base(navigationService)
        {
            _supportService = supportService;

            SelectAnswerCommand = new DelegateCommand<object>(SelectAnswer);

            SelectQuestionCommand = new DelegateCommand<object>(SelectQuestion);

            PushSupportRequestPageCommand = new DelegateCommand(PushSupportRequestPage);
        }

        /// <summary>
        /// Without a "Support" parameter nothing loads, and the default empty category and empty
        /// list stay in place.
        /// </summary>
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            if (parameters.ContainsKey("Support") && parameters.TryGetValue("Support", out SupportCategoryResponse support))
            {
                SelectedSupportCategory = support;
                Title = SelectedSupportCategory.IsLockVehicle ? "Lý do khóa xe" : "Hướng dẫn xử lý";
                GetListSupportDetailCategory();

            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }


        /// <summary>
        /// Starts as an empty instance, so the property reads in the commands have an object even
        /// when Initialize got no "Support" parameter.
        /// </summary>
        SupportCategoryResponse selectedSupportCategory = new SupportCategoryResponse();
        public SupportCategoryResponse SelectedSupportCategory
        {
            get { return selectedSupportCategory; }
            set { SetProperty(ref selectedSupportCategory, value); }
        }

        /// <summary>
        /// Starts empty, so the commands find nothing to change or join until the load callback
        /// replaces it.
        /// </summary>
        List<SupportDetailResponse> listSupportDetail = new List<SupportDetailResponse>();
        public List<SupportDetailResponse> ListSupportDetail
        {
            get { return listSupportDetail; }
            set { SetProperty(ref listSupportDetail, value); }
        }

        public DelegateCommand<object> SelectAnswerCommand { get; set; }

        public DelegateCommand<object> SelectQuestionCommand { get; set; }

        public DelegateCommand PushSupportRequestPageCommand { get; set; }

        /// <summary>
        /// The first lambda runs the service call in the background, and the second gets its result
        /// to prepare each question before publishing the list.
        /// </summary>
        void GetListSupportDetailCategory()
        {
            RunOnBackground(async () =>
            {
                // The service takes the language as the integer value of EnumCultureInfo, and any
                // language other than Vietnamese falls back to English.
                int id = (int)(Settings.CurrentLanguage == CultureCountry.Vietnamese ? EnumCultureInfo.Vietnamese : EnumCultureInfo.English);
                return await _supportService.GetSupportDetail(SelectedSupportCategory.ID, id);
            },
             response =>
             {
                 foreach (var supportDetail in response)
                 {
                     // Prefixes a viewport meta tag to the HTML guide so it renders at device
                     // width with zoom capped at 1.
                     supportDetail.Guides = "<meta name=\"viewport\" content=\"width=device-width,initial-scale=1.0,maximum-scale=1\" />" + supportDetail.Guides;
                     // A null or empty Options string leaves OptionsDes null, and the later null
                     // checks depend on that.
                     supportDetail.OptionsDes = !string.IsNullOrEmpty(supportDetail.Options) ? JsonConvert.DeserializeObject<List<Options>>(supportDetail.Options) : null;
                     // Shifts the order number up by one, so a server value of 0 becomes 1.
                     supportDetail.OrderNo = supportDetail.OrderNo + 1;
                     // In the ThongKeBienSoXe category questions start unselected and their
                     // options disabled; in any other category every question starts selected.
                     supportDetail.IsSelected = SelectedSupportCategory.Code != SupportCategoryEnum.ThongKeBienSoXe.ToDescription();

                     if (supportDetail.OptionsDes != null && supportDetail.OptionsDes.Count > 0)
                     {


                         foreach (var option in supportDetail.OptionsDes)
                         {
                             // Links each option back to its question, so SelectAnswer can find
                             // the parent from the option alone.
                             option.QuestionID = supportDetail.ID;
                             if (SelectedSupportCategory.Code == SupportCategoryEnum.ThongKeBienSoXe.ToDescription())
                             {
                                 option.IsEnabled = false;
                             }

                         }
                     }
                 }

                 ListSupportDetail = response;
             });
        }

        /// <summary>
        /// Only a question that is selected lets its option be toggled. IsShowGuides follows the
        /// option toggled last, so unticking one option hides the guide even if another option is
        /// still ticked.
        /// </summary>
        void SelectAnswer(object obj)
        {
            SafeExecute(() =>
            {
                var item = obj as Options;
                if (item != null)
                {
                    if (item != null)
                    {
                        var question = ListSupportDetail.FirstOrDefault(x => x.ID == item.QuestionID);

                        if (question != null && question.IsSelected)
                        {
                            item.IsSelected = !item.IsSelected;

                            question.IsShowGuides = item.IsSelected;
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Makes the tapped question the only selected and enabled one. Every other question loses
        /// its Answer text and has its options unticked and disabled, so PushSupportRequestPage
        /// cannot pick up their earlier answers.
        /// </summary>
        void SelectQuestion(object obj)
        {
            SafeExecute(() =>
            {
                var item = obj as SupportDetailResponse;
                if (item != null)
                {
                    if (item != null)
                    {
                        item.IsSelected = true;

                        item.IsEnabled = true;
                        {
                            foreach (var questionDisabled in ListSupportDetail.Where(x => x.ID != item.ID).ToList())
                            {
                                questionDisabled.IsSelected = false;

                                questionDisabled.IsEnabled = false;

                                questionDisabled.Answer = string.Empty;

                                if (questionDisabled.OptionsDes != null && questionDisabled.OptionsDes.Count > 0)
                                {
                                    foreach (var option in questionDisabled.OptionsDes)
                                    {
                                        option.IsEnabled = false;
                                        option.IsSelected = false;
                                    }
                                }
                            }

                        }

                        if (item.OptionsDes != null && item.OptionsDes.Count > 0)

                        {
                            // Enabled tất cả Options
                            foreach (var option in item.OptionsDes)
                            {
                                option.IsEnabled = true;
                            }



                        }
                    }
                }
            });
        }

        /// <summary>
        /// Rebuilds each selected question's Answer from its ticked options and passes the joined
        /// text to SupportRequestPage. If no question is selected, businessLogic stays empty.
        /// </summary>
        void PushSupportRequestPage()
        {
            SafeExecute(async () =>
            {
                List<string> supportAnswer = new List<string>();
                string businessLogic = string.Empty;

                foreach (var item in ListSupportDetail)
                {
                    if (item.IsSelected)
                    {
                        if (item.OptionsDes != null && item.OptionsDes.Count > 0)
                        {
                            // Clearing per question keeps one question's reasons out of the next
                            // one's Answer.
                            supportAnswer.Clear();
                            item.Answer = string.Empty;
                            foreach (var option in item.OptionsDes)

                            {
                                if (option.IsSelected)
                                {
                                    supportAnswer.Add(option.ReasonName);
                                    // For question text "Q" with options A and C ticked, Answer
                                    // ends as "Q: A, C". With nothing ticked it stays empty and is
                                    // left out of the join.
                                    item.Answer = item.Questions + ": " + string.Join(", ", supportAnswer);

                                }
                            }
                            // Each selected question rebuilds the text from the whole list, so the
                            // value left after the loop comes from the last selected question.
                            businessLogic = string.Join("; ", ListSupportDetail.Where(x => x.Answer != null && x.Answer != string.Empty).Select(x => x.Answer).ToList());
                        }
                        else
                        {
                            // A selected question without options rebuilds the text from every
                            // non-empty Answer, its own included.
                            businessLogic = string.Join("; ", ListSupportDetail.Where(x => x.Answer != null && x.Answer != string.Empty).Select(x => x.Answer).ToList());
                        }
                    }

                }
                // Only lock-vehicle categories require at least one answer; other categories go on
                // with an empty string.
                if (SelectedSupportCategory.IsLockVehicle && string.IsNullOrEmpty(businessLogic))
                {
                    DisplayMessage.ShowMessageError("Vui lòng chọn lý do khóa xe", 5000);
                    return;
                }
                else
                {
                    // SupportRequestViewModel.Initialize needs all three keys before it applies
                    // any of them, and IsFromMainPage false makes it return to the root after a
                    // successful send.
                    var para = new NavigationParameters
                    {
                        { "Support", SelectedSupportCategory },
                        { "SupportDetail", businessLogic },
                        { "IsFromMainPage", false }

                    };

                    // Calls the Prism overload that takes a modal flag and an animation flag, here
                    // as a non-modal, animated push.
                    await NavigationService.NavigateAsync("SupportRequestPage", para, false, true);
                }


            });
        }

    }
}
