using Xamarin.Forms;

namespace BriviRel.Core.Effects
{
    /// <summary>Adds a clear button to an entry; the phone's platform project draws it.</summary>
    public class ClearEntryEffect : RoutingEffect
    {
        public ClearEntryEffect() : base("BriviRel.ClearEntryEffect") { }
    }
}
