using BriviRel.Entities;
using Prism.Events;

namespace BriviRel.Core
{
    /// <summary>The user opened or used a screen whose use the app reports.</summary>
    public class UserBehaviorEvent : PubSubEvent<UserBehaviorModel> { }

    /// <summary>Which screen, and what the user did there.</summary>
    public class UserBehaviorModel
    {
        public MenuKeyEnums Page { get; set; }

        public UserActionType ActionType { get; set; }
    }
}
