using Xamarin.Forms;

namespace BriviRel.Core.Effects
{
    /// <summary>Takes the underline off an entry; the phone's platform project draws it.</summary>
    public class BorderlessEffect : RoutingEffect
    {
        public BorderlessEffect() : base("BriviRel.BorderlessEffect") { }
    }
}
