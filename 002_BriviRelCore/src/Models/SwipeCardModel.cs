/*
 * Holds a driver's name and license for a card swipe, each wrapped in a ValidatableObject<string>
 * created with the model. Bindings meet no null wrapper unless a setter assigns one, and
 * replacements go through BaseModel's SetProperty.
 */
using BriviRel.Entities;

namespace BriviRel.Core.Models
{
    public class SwipeCardModel : BaseModel
    {
        private ValidatableObject<string> driverName = new ValidatableObject<string>();
        public ValidatableObject<string> DriverName
        {
            get { return driverName; }
            set { SetProperty(ref driverName, value); }
        }

        private ValidatableObject<string> driverLicense = new ValidatableObject<string>();
        public ValidatableObject<string> DriverLicense
        {
            get { return driverLicense; }
            set { SetProperty(ref driverLicense, value); }
        }
    }
}
