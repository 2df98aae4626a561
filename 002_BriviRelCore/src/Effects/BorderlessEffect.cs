using Xamarin.Forms;

namespace BriviRel.Core.Effects
{
    /// <summary>Draws an entry without its underline or border; the phone's platform project does it.</summary>
    public class BorderlessEffect : RoutingEffect
    {
        public BorderlessEffect() : base("BriviRel.BorderlessEffect") { }
    }
}
