/*
 * Shows a popup whose title, text and button label come from navigation parameters; its one
 * command closes the page.
 */
using System.Windows.Input;
using BriviRel.Core.Resources;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    /// <summary>A popup with a title, a text and one button that closes it; they come as "Title", "Content", "Button".</summary>
    public class PopupHtmlPageViewModel : ViewModelBase
    {
        public PopupHtmlPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            // Closing reuses the base class's ClosePageCommand.
            CancelCommand = ClosePageCommand;
        }

        private string titlePopup;
        public string TitlePopup
        {
            get => titlePopup;
            set => SetProperty(ref titlePopup, value);
        }

        private string contentPopup;
        public string ContentPopup
        {
            get => contentPopup;
            set => SetProperty(ref contentPopup, value);
        }

        /// <summary>
        /// Starts as the shared Close label and is replaced only when a "Button" parameter is
        /// present.
        /// </summary>
        private string lblButton = MobileResource.Common_Button_Close;
        public string LblButton
        {
            get => lblButton;
            set => SetProperty(ref lblButton, value);
        }

        public ICommand CancelCommand { get; }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            TitlePopup = parameters.GetValue<string>("Title");
            ContentPopup = parameters.GetValue<string>("Content");
            // TryGetValue keeps the default label when the key is absent.
            if (parameters.TryGetValue("Button", out string button))
            {
                LblButton = button;
            }
        }
    }
}
