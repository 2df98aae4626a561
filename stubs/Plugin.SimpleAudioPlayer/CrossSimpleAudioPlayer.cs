// Stand-in for Plugin.SimpleAudioPlayer (no audio device here): the player holds the loaded clip
// and its state; a clip it can read (WAV, MP3 layer III) "plays" for its own length without sound,
// then IsPlaying turns false and PlaybackEnded is raised on the main thread.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Plugin.SimpleAudioPlayer
{
    public static class CrossSimpleAudioPlayer
    {
        public static ISimpleAudioPlayer Current { get; } = new SimpleAudioPlayer();
    }

    public interface ISimpleAudioPlayer
    {
        event EventHandler PlaybackEnded;

        bool IsPlaying { get; }

        bool Load(Stream audioStream);

        void Play();

        void Stop();
    }

    class SimpleAudioPlayer : ISimpleAudioPlayer
    {
        readonly object sync = new object();
        TimeSpan? duration;
        CancellationTokenSource playback;

        public event EventHandler PlaybackEnded;

        public bool IsPlaying
        {
            get
            {
                lock (sync)
                {
                    return playback != null;
                }
            }
        }

        /// <summary>
        /// Replaces the clip; false when the stream is missing or not audio this player can read.
        /// </summary>
        public bool Load(Stream audioStream)
        {
            Stop();
            TimeSpan? length = null;
            if (audioStream != null)
            {
                using (var memory = new MemoryStream())
                {
                    audioStream.CopyTo(memory);
                    length = AudioLength.Of(memory.ToArray());
                }
            }
            lock (sync)
            {
                duration = length;
            }
            return length != null;
        }

        /// <summary>
        /// Plays the loaded clip from the start; does nothing when no clip is loaded.
        /// </summary>
        public void Play()
        {
            CancellationTokenSource started;
            TimeSpan length;
            lock (sync)
            {
                if (duration == null)
                {
                    return;
                }
                playback?.Cancel();
                started = playback = new CancellationTokenSource();
                length = duration.Value;
            }
            Task.Delay(length, started.Token).ContinueWith(t => End(started), TaskContinuationOptions.OnlyOnRanToCompletion);
        }

        public void Stop()
        {
            lock (sync)
            {
                playback?.Cancel();
                playback = null;
            }
        }

        void End(CancellationTokenSource finished)
        {
            lock (sync)
            {
                if (playback != finished)
                {
                    return;
                }
                playback = null;
            }
            Device.BeginInvokeOnMainThread(() => PlaybackEnded?.Invoke(this, EventArgs.Empty));
        }
    }
}
