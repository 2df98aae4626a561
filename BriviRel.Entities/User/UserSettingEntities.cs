using System;
using System.Collections.Generic;

namespace BriviRel.Entities
{
    /// <summary>The names of the user's own settings that the server keeps.</summary>
    public enum MobileUserConfigurationNames
    {
        DisableFeeBAPNotifyForHiddenVehicles,

        EnableShowCluster
    }

    /// <summary>One of the user's settings: its name, its value as text and what it is.</summary>
    public class MobileUserSetting
    {
        public string Name { get; set; }

        public string Value { get; set; }

        public string Description { get; set; }
    }

    /// <summary>Saves settings of a user.</summary>
    public class UserSettingsRequest
    {
        public Guid UserID { get; set; }

        public List<MobileUserSetting> ListUserSettings { get; set; } = new List<MobileUserSetting>();

        public Guid ExecutedByUser { get; set; }
    }
}
