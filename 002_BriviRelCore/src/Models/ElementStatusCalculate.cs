/*
 * Four bindable flags for a password-change form, all false at start. Two flags enable the
 * weak-password checkbox and the change button, and two show the keep-old-password button and the
 * change warning. Each setter goes through SetProperty, so bound controls follow a change; this
 * class never sets them itself.
 */
using BriviRel.Entities;

namespace BriviRel.Core.Models
{
    public class ElementStatusCalculate: BaseModel
    {
        private bool isEnabledUseWeakPassCheckbox = false;
        public bool IsEnabledUseWeakPassCheckbox 
        { 
            get => isEnabledUseWeakPassCheckbox;
            set => SetProperty(ref isEnabledUseWeakPassCheckbox, value); 
        }

        private bool isEnabledChangePassButton = false;
        public bool IsEnabledChangePassButton 
        { 
            get => isEnabledChangePassButton;
            set => SetProperty(ref isEnabledChangePassButton, value); 
        }

        private bool isShowKeepOldPasswordButton = false;
        public bool IsShowKeepOldPasswordButton 
        { 
            get =>isShowKeepOldPasswordButton; 
            set => SetProperty(ref isShowKeepOldPasswordButton, value); 
        }

        private bool isShowWarningChangePass = false;
        public bool IsShowWarningChangePass 
        { 
            get => isShowWarningChangePass;
            set=> SetProperty(ref isShowWarningChangePass, value); 
        }
    }
}
