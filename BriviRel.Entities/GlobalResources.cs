using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BriviRel.Entities
{
    /// <summary>App-wide values the title bar shows: the partner's logo and the count of unread alerts; and the uploads of videos under way.</summary>
    public class GlobalResources : INotifyPropertyChanged
    {
        public static GlobalResources Current { get; } = new GlobalResources();

        public event PropertyChangedEventHandler PropertyChanged;

        private void Raise([CallerMemberName] string name = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

        private PartnerConfig partnerConfig = new PartnerConfig();
        public PartnerConfig PartnerConfig
        {
            get => partnerConfig;
            set
            {
                partnerConfig = value;
                Raise();
            }
        }

        private int totalAlert;
        public int TotalAlert
        {
            get => totalAlert;
            set
            {
                totalAlert = value;
                Raise();
                Raise(nameof(TotalAlertDisplay));
            }
        }

        /// <summary>The count as the badge shows it: past 99 it reads "99+".</summary>
        public string TotalAlertDisplay => TotalAlert > 99 ? "99+" : TotalAlert.ToString();

        private int totalVideoUpload;
        /// <summary>The videos the user asked to upload to the cloud in this session.</summary>
        public int TotalVideoUpload
        {
            get => totalVideoUpload;
            set
            {
                totalVideoUpload = value;
                Raise();
            }
        }

        private int totalVideoUploaded;
        /// <summary>Those of them uploaded.</summary>
        public int TotalVideoUploaded
        {
            get => totalVideoUploaded;
            set
            {
                totalVideoUploaded = value;
                Raise();
            }
        }
    }

    /// <summary>How the partner who serves the user's company brands the app.</summary>
    public class PartnerConfig
    {
        public string InAppLogo { get; set; }
    }
}
