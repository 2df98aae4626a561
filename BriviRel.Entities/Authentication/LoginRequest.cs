namespace BriviRel.Entities
{
    /// <summary>A sign-in: the user's name and password, the app that asks and the device's push token.</summary>
    public class LoginRequest
    {
        public string UserName { get; set; }

        public string Password { get; set; }

        public int AppID { get; set; }

        public string FirebaseToken { get; set; }
    }
}
