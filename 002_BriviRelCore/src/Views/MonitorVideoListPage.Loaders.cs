using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    /// <summary>
    /// The names InitializeComponent fills (the page as "root", the search bar, the players' box and
    /// list, the info and the full-screen controls) and the loader of a player's tile, which
    /// CreatePlayerItem builds.
    /// </summary>
    public partial class MonitorVideoListPage
    {
        private MonitorVideoListPage root;

        private Frame searchbar;

        public StackLayout boxmedia;

        private FlexLayout listView;

        private StackLayout boxInfo;

        private StackLayout boxcontrol;

        /// <summary>Loads a channel's player tile.</summary>
        private sealed class PlayerItemTemplate
        {
            public object[] parentValues;

            public MonitorVideoListPage root;

            public object LoadDataTemplate() => root.CreatePlayerItem();
        }
    }
}
