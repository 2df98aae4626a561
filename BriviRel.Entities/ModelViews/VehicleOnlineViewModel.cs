/*
 * Keeps every property's value in one dictionary keyed by property name, read through Get and
 * written through Set. PropertyChanged is raised only when a value really changes. VehicleTime and
 * StopTime also raise the computed properties built from them, so bound views refresh those too. A
 * property never set reads as its type's default.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BriviRel.Entities.ModelViews
{
    /// <summary>
    /// An online vehicle as the lists show it: the server's values, raised to the views as they
    /// change, plus the favourite mark and the group caption of the list.
    /// </summary>
    public class VehicleOnlineViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Keys come from CallerMemberName, so each property owns exactly one entry; a missing key
        /// means the property was never set.
        /// </summary>
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>
        /// A missing name gives default(T), so an unset Rpm reads null and an unset Velocity reads
        /// 0. The cast unboxes the stored object, which works because Set stores the same
        /// property's T.
        /// </summary>
        private T Get<T>([CallerMemberName] string name = null) => values.TryGetValue(name, out var value) ? (T)value : default;

        /// <summary>
        /// The named property is raised first, then each name in alsoChanged in order. The name
        /// must be passed explicitly whenever alsoChanged is used, because it comes before the
        /// params array.
        /// </summary>
        private void Set<T>(T value, [CallerMemberName] string name = null, params string[] alsoChanged)
        {
            // The first assignment always stores and raises, even when it equals the default,
            // because the key is still absent. Setting Velocity to 40 twice raises only once.
            if (values.TryGetValue(name, out var old) && Equals(old, value))
            {
                return;
            }
            values[name] = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            foreach (var other in alsoChanged)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(other));
            }
        }

        public long VehicleId { get => Get<long>(); set => Set(value); }

        public string VehiclePlate { get => Get<string>(); set => Set(value); }

        public string PrivateCode { get => Get<string>(); set => Set(value); }

        public string Imei { get => Get<string>(); set => Set(value); }

        public string GroupIDs { get => Get<string>(); set => Set(value); }

        public int SortOrder { get => Get<int>(); set => Set(value); }

        public double Lat { get => Get<double>(); set => Set(value); }

        public double Lng { get => Get<double>(); set => Set(value); }

        public int Velocity { get => Get<int>(); set => Set(value); }

        public DateTime GPSTime { get => Get<DateTime>(); set => Set(value); }

        /// <summary>
        /// LostGSMTime is re-raised here because it is computed from VehicleTime. It is raised only
        /// when VehicleTime is set, not as DateTime.Now advances.
        /// </summary>
        public DateTime VehicleTime { get => Get<DateTime>(); set => Set(value, nameof(VehicleTime), nameof(LostGSMTime)); }

        /// <summary>
        /// StopTimeView is raised with StopTime because it is computed from it. Integer division
        /// drops the remainder: StopTime 150 gives StopTimeView 2.
        /// </summary>
        public int StopTime { get => Get<int>(); set => Set(value, nameof(StopTime), nameof(StopTimeView)); }

        /// <summary>Minutes the vehicle has been standing.</summary>
        public int StopTimeView => StopTime / 60;

        /// <summary>Seconds since the vehicle last reported.</summary>
        public double LostGSMTime => VehicleTime == default ? 0 : Math.Max(0, (DateTime.Now - VehicleTime).TotalSeconds);

        public int IconCode { get => Get<int>(); set => Set(value); }

        public int State { get => Get<int>(); set => Set(value); }

        public double TotalKm { get => Get<double>(); set => Set(value); }

        public string Temperature { get => Get<string>(); set => Set(value); }

        public string StatusEngineer { get => Get<string>(); set => Set(value); }

        public int? Rpm { get => Get<int?>(); set => Set(value); }

        public int MessageId { get => Get<int>(); set => Set(value); }

        public string DataExt { get => Get<string>(); set => Set(value); }

        public int Flags { get => Get<int>(); set => Set(value); }

        public string MessageBAP { get => Get<string>(); set => Set(value); }

        public string MessageDetailBAP { get => Get<string>(); set => Set(value); }

        public DateTime? MaturityDate { get => Get<DateTime?>(); set => Set(value); }

        public string CurrentAddress { get => Get<string>(); set => Set(value); }

        public string IconImage { get => Get<string>(); set => Set(value); }

        public bool IsFavorite { get => Get<bool>(); set => Set(value); }

        /// <summary>How many of the vehicle's groups are known.</summary>
        public int CountGroup { get => Get<int>(); set => Set(value); }

        /// <summary>How many listed vehicles share the vehicle's groups.</summary>
        public int CountVehicleGroup { get => Get<int>(); set => Set(value); }

        public string GroupName { get => Get<string>(); set => Set(value); }

        /// <summary>The caption of the vehicle's group in the list, with its count.</summary>
        public string VehicleGroupName { get => Get<string>(); set => Set(value); }
    }
}
