namespace BriviRel.Core.Helpers.Media
{
    /// <summary>Who asks the camera server for a stream or a replay (a request's Source): the phone app sends 3.</summary>
    public static class CameraSource
    {
        public const int APP = 3;
    }
}
