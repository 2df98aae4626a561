/*
 * Groups the old, new and confirmation password fields of a change-password form, each a
 * ValidatableObject<string> created up front so none starts null. Replacing a whole field raises
 * change notification; changes to a field's contents do not pass through these setters.
 */
using BriviRel.Entities;

namespace BriviRel.Core.Models
{
    public class PasswordChangeValidation : BaseModel
    {
        private ValidatableObject<string> oldPassword = new ValidatableObject<string>();
        public ValidatableObject<string> OldPassword
        {
            get { return oldPassword;}
            set { SetProperty(ref oldPassword, value); }
        }

        private ValidatableObject<string> newPassword = new ValidatableObject<string>();
        public ValidatableObject<string> NewPassword
        {
            get { return newPassword;  }
            set { SetProperty(ref newPassword, value); }
        }

        private ValidatableObject<string> confirmNewPassword = new ValidatableObject<string>();
        public ValidatableObject<string> ConfirmNewPassword
        {
            get { return confirmNewPassword; }
            set { SetProperty(ref confirmNewPassword, value); }
        }
    }
}
