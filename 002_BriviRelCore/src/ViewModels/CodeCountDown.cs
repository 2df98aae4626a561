using System;
using Xamarin.Forms;

namespace BriviRel.Core.ViewModels
{
    /// <summary>Counts down the seconds a code sent by SMS holds, once a second, until it runs out or is stopped.</summary>
    public class CodeCountDown
    {
        private readonly Action<int> tick;
        private int run;

        public CodeCountDown(Action<int> tick)
        {
            this.tick = tick;
        }

        public int SecondsLeft { get; private set; }

        /// <summary>Starts again from seconds; a countdown already running stops.</summary>
        public void Start(int seconds)
        {
            var current = ++run;
            SecondsLeft = seconds;
            tick(SecondsLeft);
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                if (current != run || SecondsLeft <= 0)
                {
                    return false;
                }
                SecondsLeft--;
                tick(SecondsLeft);
                return SecondsLeft > 0;
            });
        }

        public void Stop() => run++;
    }
}
