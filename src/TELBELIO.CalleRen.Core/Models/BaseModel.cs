/*
 * Base for models that notify bindings: SetProperty writes the backing field and raises
 * PropertyChanged only when the value differs, using the calling member's name as the property
 * name.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace TELBELIO.CalleRen.Core.Models
{
    public class BaseModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;
        protected bool SetProperty<T>(ref T backingField, T value, [CallerMemberName]string propertyName = "")
        {
            // Equal values under the type's default comparer return false and raise nothing.
            if (EqualityComparer<T>.Default.Equals(backingField, value))
            {
                return false;
            }
            else
            {
                backingField = value;
            }

            // Raised after the field is written, so handlers that read the property see the new
            // value.
            RaisePropertyChanged(propertyName);
            return true;
        }

        protected void RaisePropertyChanged([CallerMemberName]string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new(propertyName));
        }
    }
}
