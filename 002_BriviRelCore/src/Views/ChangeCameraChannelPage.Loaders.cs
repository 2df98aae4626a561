namespace BriviRel.Core.Views
{
    /// <summary>The channel rows' loader (ChangeCameraChannelPage.ChannelItemTemplate.xaml.cs) gets the page whose names and resources it looks up.</summary>
    public partial class ChangeCameraChannelPage
    {
        private sealed partial class ChannelItemTemplate
        {
            internal object[] parentValues;

            internal ChannelItemTemplate(ChangeCameraChannelPage page)
            {
                parentValues = new object[] { page };
            }
        }
    }
}
