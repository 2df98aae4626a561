using Xamarin.Forms;

namespace BriviRel.Core.Helpers
{
    /// <summary>Short messages shown over the page for a while (a toast).</summary>
    public interface IDisplayMessage
    {
        void ShowMessageError(string message, double duration = 3000);

        void ShowMessageInfo(string message, double duration = 3000);

        void ShowMessageSuccess(string message, double duration = 3000);
    }

    /// <summary>
    /// Sends each message to the platform, which shows it as a toast: MessagingCenter message
    /// "Toast" with the kind ("Error", "Info", "Success") and the text.
    /// </summary>
    public class DisplayMessage : IDisplayMessage
    {
        public const string ToastMessage = "Toast";

        public void ShowMessageError(string message, double duration = 3000) => Show("Error", message);

        public void ShowMessageInfo(string message, double duration = 3000) => Show("Info", message);

        public void ShowMessageSuccess(string message, double duration = 3000) => Show("Success", message);

        private void Show(string kind, string message)
        {
            MessagingCenter.Send<object, string>(this, ToastMessage, $"{kind}: {message}");
        }
    }
}
