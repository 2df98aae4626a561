using System;

namespace BriviRel.Service
{
    /// <summary>The session the services share: the signed-in user's id, set at sign-in.</summary>
    public sealed class GlobalMobile
    {
        public static GlobalMobile Instance { get; } = new GlobalMobile();

        public Guid UserGuid { get; set; }
    }
}
