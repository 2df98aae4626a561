namespace BriviRel.Entities.RequestEntity
{
    /// <summary>The AI camera's behaviour images asked for, with the filter of the counts.</summary>
    public class ImageStorageRequest : ImageStatisticsRequest
    {
    }
}
