/*
 * State for a password-strength meter. The description starts as the cannot-use-password resource
 * message, and the three bar colours are System.Drawing.Color values that all start gray. The text
 * and colours notify bindings through SetProperty.
 */
using BriviRel.Core.Resources;
using BriviRel.Entities;
using System.Drawing;

namespace BriviRel.Core.Models
{
    public class PasswordStrongCalculate: BaseModel
    {
        private string strongPasswordLevelDes = $"{MobileResource.ChangePassword_Message_CannotUsePass}";
        public string StrongPasswordLevelDes
        {
            get => strongPasswordLevelDes;
            set => SetProperty(ref strongPasswordLevelDes, value);
        }
        
        /// <summary>
        /// Plain auto-property: setting the score raises no change notification, so a new level
        /// reaches bindings only through the text or colours.
        /// </summary>
        public PasswordScore StrongPasswordLevel { get; set; }

        private Color backgroundColorLevel1 = Color.Gray;
        public Color BackgroundColorLevel1
        {
            get => backgroundColorLevel1;
            set => SetProperty(ref backgroundColorLevel1, value);
        }
        private Color backgroundColorLevel2 = Color.Gray;
        public Color BackgroundColorLevel2
        {
            get => backgroundColorLevel2;
            set => SetProperty(ref backgroundColorLevel2, value);
        }
        private Color backgroundColorLevel3 = Color.Gray;
        public Color BackgroundColorLevel3
        {
            get => backgroundColorLevel3;
            set => SetProperty(ref backgroundColorLevel3, value);
        }
    }
}
