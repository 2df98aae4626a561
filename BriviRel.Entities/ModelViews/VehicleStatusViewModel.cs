using System.ComponentModel;

namespace BriviRel.Entities.ModelViews
{
    /// <summary>A status of the vehicles online, as the lists and the map offer it to filter by, with the count of vehicles in it.</summary>
    public class VehicleStatusViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The status group (VehicleStatusGroup) as a number.</summary>
        public int ID { get; set; }

        public string Name { get; set; }

        public string Icon { get; set; }

        /// <summary>Offered in the summary.</summary>
        public bool IsEnable { get; set; }

        private int countCar;
        public int CountCar
        {
            get => countCar;
            set
            {
                countCar = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CountCar)));
            }
        }
    }
}
