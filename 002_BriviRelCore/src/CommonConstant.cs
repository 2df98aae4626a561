namespace BriviRel.Core
{
    /// <summary>Names of the navigation parameters the pages hand back to each other.</summary>
    public static class CommonConstant
    {
        /// <summary>Handed back by ModifyCameraChannelCategoryPage after a save: the channel names are listed again.</summary>
        public const string IsReloadCameraChannelCategory = nameof(IsReloadCameraChannelCategory);
    }
}
