namespace BriviRel.Entities
{
    /// <summary>The screens whose use the app reports (UserBehaviorEvent).</summary>
    public enum MenuKeyEnums
    {
        HIDE_VEHICLE_VIEW,
        AICameraSystem,
        BehaviorReport,
        ContractPage,
        DeliveryDeliveryHistory,
        DriverBehaviorDetail,
        MonitorMutilVideoList,
        PlaybackVideoPage,
        Playback_History,
        ReportChartTemparature
    }

    /// <summary>What the user did on a reported screen.</summary>
    public enum UserActionType
    {
        VIEW,
        View,
        AccessPage,
        CLICK,
        GO,
        Initialize,
        Show
    }
}
