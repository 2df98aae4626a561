namespace BriviRel.Entities
{
    /// <summary>An answer of the API that wraps its result in Data.</summary>
    public class ResponseBaseModel<T>
    {
        public T Data { get; set; }
    }
}
