using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BriviRel.Entities
{
    /// <summary>A model whose properties tell the views they changed.</summary>
    public class BaseModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Stores the value and raises PropertyChanged only when it differs by the type's default
        /// equality. Returns whether it changed.
        /// </summary>
        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }
}
