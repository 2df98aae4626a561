namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// A row of a one-choice vehicle list (SOSPage). The same class is declared in
    /// AddBGTForwardViewModel.cs, which is not yet in the build; this file goes when that one comes in.
    /// </summary>
    public class VehicleCopy : BaseModel
    {
        public long VehicleId { get; set; }

        public string VehiclePlate { get; set; }

        public string PrivateCode { get; set; }

        private bool isVisible;
        public bool IsVisible
        {
            get { return isVisible; }
            set { SetProperty(ref isVisible, value); }
        }
    }
}
