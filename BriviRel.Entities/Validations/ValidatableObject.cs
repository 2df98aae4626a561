/*
 * Holds a value with its list of rules and reports its state to bindings through PropertyChanged.
 * Setting Value does not validate. Callers run Validate after a change: it checks every rule
 * against Value, stores the messages of the rules that fail in Errors, then sets IsValid from
 * their count. ErrorFirst can carry a message set by a view model, but only until the next
 * Validate replaces Errors.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace BriviRel.Entities
{
    public interface IValidationRule<T>
    {
        string ValidationMessage { get; set; }

        bool Check(T value);
    }

    /// <summary>A value with its validation rules; Validate() keeps the messages of the rules it breaks.</summary>
    public class ValidatableObject<T> : INotifyPropertyChanged
    {
        private T value;
        private List<string> errors = new List<string>();
        private bool isValid = true;

        public event PropertyChangedEventHandler PropertyChanged;

        public List<IValidationRule<T>> Validations { get; } = new List<IValidationRule<T>>();

        public T Value
        {
            get => value;
            set
            {
                this.value = value;
                OnPropertyChanged();
            }
        }

        public List<string> Errors
        {
            get => errors;
            private set
            {
                errors = value;
                // Dropping the override lets ErrorFirst fall back to the first new message, and
                // ErrorFirst is raised because its getter reads errors.
                errorFirst = null;
                OnPropertyChanged();
                OnPropertyChanged(nameof(ErrorFirst));
            }
        }

        private string errorFirst;

        /// <summary>The first broken rule's message; a view model may set its own message.</summary>
        public string ErrorFirst
        {
            // With failing messages ["Required", "Too short"] and no override this gives
            // "Required"; with no errors and no override it gives null.
            get => errorFirst ?? errors.FirstOrDefault();
            set
            {
                errorFirst = value;
                OnPropertyChanged();
            }
        }

        public bool IsValid
        {
            get => isValid;
            set
            {
                isValid = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsNotValid));
            }
        }

        public bool IsNotValid
        {
            get => !isValid;
            // Setting IsNotValid to true goes through IsValid, so it stores false and raises both
            // properties.
            set => IsValid = !value;
        }

        public bool Validate()
        {
            // Messages keep the order of Validations. A rule whose Check throws stops Validate
            // before Errors or IsValid change.
            Errors = Validations.Where(rule => !rule.Check(Value)).Select(rule => rule.ValidationMessage).ToList();
            IsValid = Errors.Count == 0;
            return IsValid;
        }

        private void OnPropertyChanged([CallerMemberName] string name = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    /// <summary>Broken by null, or by an empty or blank string.</summary>
    public class IsNotNullOrEmptyRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        /// <summary>
        /// Goes by ToString, so the int 0 passes as "0", while "  " fails.
        /// </summary>
        public bool Check(T value) => value != null && !string.IsNullOrWhiteSpace(value.ToString());
    }
}
