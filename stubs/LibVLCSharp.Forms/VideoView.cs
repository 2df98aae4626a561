// Stand-in for LibVLCSharp.Forms (VideoView; not served by any registry here): a plain view holding
// the LibVLCSharp.Shared.MediaPlayer (the real LibVLCSharp package) whose video it shows; drawing
// the video is the platform's.
using LibVLCSharp.Shared;
using Xamarin.Forms;

namespace LibVLCSharp.Forms.Shared
{
    public class VideoView : View
    {
        public static readonly BindableProperty MediaPlayerProperty =
            BindableProperty.Create(nameof(MediaPlayer), typeof(MediaPlayer), typeof(VideoView));

        public MediaPlayer MediaPlayer
        {
            get { return (MediaPlayer)GetValue(MediaPlayerProperty); }
            set { SetValue(MediaPlayerProperty, value); }
        }
    }
}
