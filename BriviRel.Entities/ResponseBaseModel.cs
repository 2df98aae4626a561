namespace BriviRel.Entities
{
    /// <summary>An answer of the API that wraps its result in Data.</summary>
    public class ResponseBaseModel<T>
    {
        public T Data { get; set; }

        /// <summary>The server's status of the answer (the camera server's codes, such as 105: the device is replaying).</summary>
        public int StatusCode { get; set; }
    }
}
