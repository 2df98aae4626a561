using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BriviRel.Core
{
    /// <summary>Base of the bindable models: raises PropertyChanged when a value changes.</summary>
    public class BaseModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>Tells the bindings that the property changed, even with the same value.</summary>
        protected void RaisePropertyChanged(string propertyName) => OnPropertyChanged(propertyName);
    }
}
