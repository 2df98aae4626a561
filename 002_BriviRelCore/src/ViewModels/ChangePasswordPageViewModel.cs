/*
 * Drives a change-password screen: it attaches validation rules to the old, new and confirm
 * fields, scores the new password as the user types, and sends the change or keep-old-password
 * request to the authentication service. Both text-changed commands share one
 * CancellationTokenSource, so each edit cancels the pending check and starts a 500 ms delay. Only
 * the last check's score reaches StrongPasswordLevelCase on the UI thread. That method sets the
 * strength bar, the weak-password checkbox and whether the change button is enabled. Initialize
 * must run before any typing, because it installs the rules and picks the strength policy that
 * ValidatePassword applies on submit.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using BriviRel.Core.Models;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using BriviRel.Utilities;
using Prism.Commands;
using Prism.Common;
using Prism.Navigation;
using Xamarin.Forms;

namespace BriviRel.Core.ViewModels
{
    public class ChangePasswordPageViewModel : ViewModelBase
    {
        private readonly IAuthenticationService authenticationService;
        /// <summary>
        /// Set to 2 wherever the keep-old-password button is hidden and to 1 where it is shown, so
        /// the change button takes the freed column.
        /// </summary>
        private int changePassButtonColumnSpan = 1;
        /// <summary>
        /// Backing field for the user's consent to a weak password; only StrongPasswordLevelCase
        /// enables the checkbox, and only for a Weak score with a matching confirmation.
        /// </summary>
        private bool isUseWeakPassCheckbox;

        /// <summary>
        /// Shared by ValidateNewPassword and ValidateConfirmPassword, so an edit in either box
        /// cancels a check that is still waiting from either box.
        /// </summary>
        private CancellationTokenSource cts;
        private PasswordChangeValidation passwordChangeValidation = new PasswordChangeValidation();
        private PasswordStrongCalculate passwordStrongCalculate = new PasswordStrongCalculate();
        private ElementStatusCalculate elementStatusCalculate = new ElementStatusCalculate();
        /// <summary>
        /// Left at its default unless Initialize finds a value on UserInfo or in the navigation
        /// parameters; only ValidateStrength.Strength adds the extra submit-time rules.
        /// </summary>
        private ValidateStrength _validateStrength;


        public int ChangePassButtonColumnSpan
        {
            get => changePassButtonColumnSpan;
            set => SetProperty(ref changePassButtonColumnSpan, value);
        }


        public bool IsUseWeakPassCheckbox
        {
            get => isUseWeakPassCheckbox;
            // Prism's SetProperty runs the callback only when the value actually changes, so
            // resetting an already false checkbox does not call
            // CalculateIsEnabledChangePassButton.
            set => SetProperty(ref isUseWeakPassCheckbox, value, CalculateIsEnabledChangePassButton);
        }

        public PasswordChangeValidation PasswordChangeValidation
        {
            get => passwordChangeValidation;
            set => SetProperty(ref passwordChangeValidation, value);
        }

        public PasswordStrongCalculate PasswordStrongCalculate
        {
            get => passwordStrongCalculate;
            set => SetProperty(ref passwordStrongCalculate, value);
        }

        public ElementStatusCalculate ElementStatusCalculate
        {
            get => elementStatusCalculate;
            set => SetProperty(ref elementStatusCalculate, value);
        }

        /// <summary>
        /// Bound to the new-password box's text-changed event; the event args are passed in but not
        /// read.
        /// </summary>
        public ICommand ValidateNewPassCommand { get; private set; }

        public ICommand ValidateConfirmPassCommand { get; private set; }

        public ChangePasswordPageViewModel(INavigationService navigationService, IAuthenticationService authenticationService)
            : base(navigationService)
        {
            this.authenticationService = authenticationService;
            // Both commands take TextChangedEventArgs but read the current text from
            // PasswordChangeValidation instead.
            ValidateNewPassCommand = new DelegateCommand<TextChangedEventArgs>(ValidateNewPassword);
            ValidateConfirmPassCommand = new DelegateCommand<TextChangedEventArgs>(ValidateConfirmPassword);
        }

        public override void OnPushed()
        {
            // On Android the window pans while this page is shown instead of resizing for the
            // keyboard; OnDestroy switches it back to Resize.
            if (Device.RuntimePlatform == "Android")
            {
                Xamarin.Forms.DependencyService.Get<IApplication>().SetWindowSoftInputMode(Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Pan);
            }
        }

        public override void OnDestroy()
        {
            if (Device.RuntimePlatform == "Android")
            {
                // Restores the resize behaviour set aside in OnPushed, so other pages get it back
                // once this page is destroyed.
                Xamarin.Forms.DependencyService.Get<IApplication>().SetWindowSoftInputMode(Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Resize);
            }
        }



        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // Rules are installed before any parameters are read, so typing can be validated no
            // matter which entry path was taken.
            InitValidation();

            // When the parameter is missing, none of the visibility flags or the column span are
            // touched here.
            if (parameters.TryGetValue("IsFromAccountTab", out bool isFromAccountTab))
            {
                if (isFromAccountTab)
                {
                    // From the account tab this is a voluntary change, so the warning and the
                    // keep-old option are both hidden and the change button spans 2 columns.
                    ElementStatusCalculate.IsShowWarningChangePass = false;
                    ElementStatusCalculate.IsShowKeepOldPasswordButton = false;
                    ChangePassButtonColumnSpan = 2;
                }
                else
                {
                    ElementStatusCalculate.IsShowWarningChangePass = true;

                    if (UserInfo != null)
                    {
                        // Keeping the old password is offered only when the login result flagged
                        // it as weak or expired; any other result, or no UserInfo, hides that
                        // button.
                        if (UserInfo.PasswordResult == PasswordResultTypes.WeakPassword ||
                            UserInfo.PasswordResult == PasswordResultTypes.ExpiredPassword)
                        {
                            ElementStatusCalculate.IsShowKeepOldPasswordButton = true;
                            ChangePassButtonColumnSpan = 1;
                        }
                        else
                        {
                            ElementStatusCalculate.IsShowKeepOldPasswordButton = false;
                            ChangePassButtonColumnSpan = 2;
                        }
                    }
                    else
                    {
                        ElementStatusCalculate.IsShowKeepOldPasswordButton = false;
                        ChangePassButtonColumnSpan = 2;
                    }
                }
            }

            // UserInfo takes precedence; the ValidateStrength parameter is consulted only when no
            // user info is present.
            if (UserInfo != null)
            {
                _validateStrength = UserInfo.ValidateStrength;
            }
            else if (parameters.TryGetValue("ValidateStrength", out ValidateStrength validateStrength))
            {
                _validateStrength = validateStrength;
            }
        }

        /// <summary>
        /// Rules are added in order, so for a new password that breaks several rules the first one
        /// in this list decides the message the field shows first.
        /// </summary>
        private void InitValidation()
        {
            PasswordChangeValidation.OldPassword.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = MobileResource.ChangePassword_Validate_OldPasswordEmpty
            });

            PasswordChangeValidation.NewPassword.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = MobileResource.ChangePassword_Validate_NewPasswordEmpty
            });
            // Together with the next rule this bounds the base length to 6–50 characters; the
            // Strength policy raises the minimum to 8 at submit.
            PasswordChangeValidation.NewPassword.Validations.Add(new MinLenghtRule<string>
            {
                MinLenght = 6,
                ValidationMessage = MobileResource.ChangePassword_Validate_NewPasswordMinLenght
            });
            PasswordChangeValidation.NewPassword.Validations.Add(new MaxLengthRule<string>
            {
                MaxLenght = 50,
                ValidationMessage = MobileResource.ChangePassword_Validate_NewPasswordMaxLenght
            });
            // The pattern lists quote, double quote, angle brackets, slash and ampersand as the
            // characters this rule checks for.
            PasswordChangeValidation.NewPassword.Validations.Add(new ExpressionDangerousCharsUpdateRule<string>
            {
                DangerousChar = "['\"<>/&]",
                ValidationMessage = MobileResource.Common_Property_DangerousCharShow(MobileResource.ChangePassword_Label_NewPassword, MobileSettingHelper.ConfigDangerousCharTextBox)
            });
            // Anchored so the whole value must be non-whitespace; for example, "ab cd12" fails.
            PasswordChangeValidation.NewPassword.Validations.Add(new ExpressionRule<string>()
            {
                Expression = @"^\S*$",
                ValidationMessage = MobileResource.ChangePassword_Validate_NotSpace
            });
            // Accepts only characters in the 0x00–0x7F range, so any accented or non-ASCII letter
            // fails.
            PasswordChangeValidation.NewPassword.Validations.Add(new ExpressionRule<string>()
            {
                Expression = @"^[\x00-\x7F]*$",
                ValidationMessage = MobileResource.ChangePassword_Validate_NotAccented
            });

            // The confirm field is only checked for emptiness here; whether it matches the new
            // password is checked in StrongPasswordLevelCase.
            PasswordChangeValidation.ConfirmNewPassword.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = MobileResource.ChangePassword_Validate_ConfirmPasswordEmpty
            });
        }

        /// <summary>
        /// Submit-time checks, run in order and stopping at the first failure, which is written to
        /// that field's ErrorFirst. The new-password rule list and the confirmation match are not
        /// re-run here.
        /// </summary>
        private bool ValidatePassword()
        {
            var isValid = PasswordChangeValidation.OldPassword.Validate();
            if (!isValid)
            {
                return false;
            }

            // The old password is checked against the locally stored Settings.Password, not
            // against the server.
            if (!PasswordHelper.ComparePasswordEquals(PasswordChangeValidation.OldPassword.Value, Settings.Password))
            {
                PasswordChangeValidation.OldPassword.ErrorFirst = MobileResource.ChangePassword_Validate_OldPasswordInvalid;
                PasswordChangeValidation.OldPassword.IsNotValid = true;
                return false;
            }

            // A new password equal to the stored one is rejected even if it passes every other
            // rule.
            if (PasswordHelper.ComparePasswordEquals(PasswordChangeValidation.NewPassword.Value, Settings.Password))
            {
                PasswordChangeValidation.NewPassword.ErrorFirst = MobileResource.ChangePassword_Validate_NewPasswordIsSameOldPassword;
                PasswordChangeValidation.NewPassword.IsNotValid = true;
                return false;
            }

            // For example, "abc123" passes the base 6-character rule but fails here under
            // Strength, because 6 < 8.
            if (_validateStrength == ValidateStrength.Strength)
            {
                if (PasswordChangeValidation.NewPassword.Value.Length < 8)
                {
                    PasswordChangeValidation.NewPassword.ErrorFirst = MobileResource.ChangePassword_Validate_NewPasswordMinLenght8;
                    PasswordChangeValidation.NewPassword.IsNotValid = true;
                    return false;
                }

                //contains special character
                if (!Regex.IsMatch(PasswordChangeValidation.NewPassword.Value, @"[!@#$%^&*()_+{}\[\]:;<>,.?/~`\-=\""]"))
                {
                    PasswordChangeValidation.NewPassword.ErrorFirst = MobileResource.ChangePassword_Validate_NewPasswordContainsAtLeastOneSpecialCharacter;
                    PasswordChangeValidation.NewPassword.IsNotValid = true;
                    return false;
                }

                //contains number and letter
                if (!Regex.IsMatch(PasswordChangeValidation.NewPassword.Value, @"(?=.*\d)(?=.*[a-zA-Z])"))
                {
                    PasswordChangeValidation.NewPassword.ErrorFirst = MobileResource.ChangePassword_Validate_NewPasswordContainsBothNumberAndLetter;
                    PasswordChangeValidation.NewPassword.IsNotValid = true;
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Debounces typing: only the edit that survives 500 ms without another edit from either
        /// box produces a score.
        /// </summary>
        private void ValidateNewPassword(TextChangedEventArgs args)
        {
            if (cts != null)
            {
                // Cancelling makes the older task's Task.Delay end with a cancellation, so its
                // continuation sees a non-completed status and applies nothing.
                cts.Cancel(true);
            }

            cts = new CancellationTokenSource();
            _ = Task.Run(async () =>
            {
                await Task.Delay(500, cts.Token);

                // The blacklist is checked before the rule list, so a blacklisted value shows the
                // blacklist message even when other rules would also fail.
                if (!PasswordHelper.CheckNewPasswordIsNotInBlaclist(PasswordChangeValidation.NewPassword.Value))
                {
                    PasswordChangeValidation.NewPassword.ErrorFirst = MobileResource.ChangePassword_Validate_NewPasswordInBlackList;
                    PasswordChangeValidation.NewPassword.IsNotValid = true;
                    return PasswordScore.CannotUse;
                }

                // Validate runs every rule from InitValidation; any failure yields CannotUse,
                // which StrongPasswordLevelCase maps to grey bars and a disabled button.
                var isValid = PasswordChangeValidation.NewPassword.Validate();
                if (!isValid)
                {
                    return PasswordScore.CannotUse;
                }

                return PasswordHelper.CalculateStrongPasswordLevel(PasswordChangeValidation.NewPassword.Value);
            }, cts.Token).ContinueWith(task =>
            {
                // The continuation runs off the UI thread, so updates to bound properties are
                // posted to the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Cancelled or faulted runs are skipped here, so only a finished check updates
                    // the bar and buttons.
                    if (task.Status == TaskStatus.RanToCompletion)
                    {
                        StrongPasswordLevelCase(task.Result);
                    }
                });
            });
        }

        /// <summary>
        /// Recomputes the new-password score after the delay, since this edit cancels any pending
        /// new-password check, so the confirm-match check runs against the current texts.
        /// </summary>
        public void ValidateConfirmPassword(TextChangedEventArgs args)
        {
            if (cts != null)
            {
                cts.Cancel(true);
            }

            // The new source replaces the one read by the new-password command too, so the two
            // boxes share one pending check.
            cts = new CancellationTokenSource();

            _ = Task.Run(async () =>
            {
                await Task.Delay(500, cts.Token);

                if (!PasswordHelper.CheckNewPasswordIsNotInBlaclist(PasswordChangeValidation.NewPassword.Value))
                {
                    PasswordChangeValidation.NewPassword.ErrorFirst = MobileResource.ChangePassword_Validate_NewPasswordInBlackList;
                    PasswordChangeValidation.NewPassword.IsNotValid = true;
                    return PasswordScore.CannotUse;
                }

                if (!PasswordChangeValidation.NewPassword.Validate())
                {
                    return PasswordScore.CannotUse;
                }

                return PasswordHelper.CalculateStrongPasswordLevel(PasswordChangeValidation.NewPassword.Value);
            }, cts.Token).ContinueWith(task =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // As in ValidateNewPassword, only a completed run applies its score.
                    if (task.Status == TaskStatus.RanToCompletion)
                    {
                        StrongPasswordLevelCase(task.Result);
                    }
                });
            });
        }

        /// <summary>
        /// Fired by ChangePasswordCommand. It shows a progress HUD, sends the request and either
        /// clears the stored credentials or shows a retry message.
        /// </summary>
        private void ChangePassword()
        {
            _ = SafeExecute(async () =>
            {
                var isValid = ValidatePassword();
                if (isValid)
                {
                    Xamarin.Forms.DependencyService.Get<IHUDProvider>().DisplayProgress("");

                    // User name and passwords are trimmed before sending; a null field value stays
                    // null because of the ?. operator.
                    var changePass = new ChangePassRequest
                    {
                        UserName = Settings.UserName.Trim(),
                        OldPassword = PasswordChangeValidation.OldPassword.Value?.Trim(),
                        NewPassword = PasswordChangeValidation.NewPassword.Value?.Trim(),
                        IsUseWeakPassword = IsUseWeakPassCheckbox
                    };

                    // The HUD is dismissed after the call returns, whatever the result.
                    var result = await authenticationService.ChangePassword(changePass);

                    Xamarin.Forms.DependencyService.Get<IHUDProvider>().Dismiss();
                    if (result)
                    {
                        // On success the stored user name and password are cleared before the
                        // success popup opens.
                        Settings.Password = string.Empty;
                        Settings.UserName = string.Empty;

                        await NavigationService.NavigateAsync("ChangePassSuccessPopup");
                    }
                    else
                    {
                        // The retry message is shown for 5000 ms and the failure is logged with
                        // the current method's name.
                        DisplayMessage.ShowMessageInfo(MobileResource.Common_Message_ErrorTryAgain, 5000d);
                        Logger.WriteError(MethodBase.GetCurrentMethod().Name);
                    }
                }
            });
        }

        /// <summary>
        /// Maps a score to the three bar colours and the label, then decides the checkbox and
        /// button state. The confirm field must be non-empty and equal to the new password for any
        /// button to open. A Weak score never enables the button directly; it only enables the
        /// checkbox, and ticking that enables the button through
        /// CalculateIsEnabledChangePassButton.
        /// </summary>
        private void StrongPasswordLevelCase(PasswordScore strongPasswordLevel)
        {
            PasswordStrongCalculate.StrongPasswordLevel = strongPasswordLevel;
            switch (strongPasswordLevel)
            {
                case PasswordScore.Weak:
                    PasswordStrongCalculate.BackgroundColorLevel1 = Xamarin.Forms.Color.Red;
                    PasswordStrongCalculate.BackgroundColorLevel2 = Xamarin.Forms.Color.Gray;
                    PasswordStrongCalculate.BackgroundColorLevel3 = Xamarin.Forms.Color.Gray;
                    PasswordStrongCalculate.StrongPasswordLevelDes = MobileResource.ChangePassword_Message_WeakPass;

                    // A non-empty confirmation is compared with the new password; a mismatch sets
                    // the confirm error and keeps both the checkbox and the button off.
                    if (PasswordChangeValidation.ConfirmNewPassword.Validate())
                    {
                        if (!PasswordHelper.ComparePasswordEquals(PasswordChangeValidation.ConfirmNewPassword.Value, PasswordChangeValidation.NewPassword.Value))
                        {
                            PasswordChangeValidation.ConfirmNewPassword.ErrorFirst = MobileResource.ChangePassword_Validate_NewPasswordConfirmInvalid;
                            PasswordChangeValidation.ConfirmNewPassword.IsNotValid = true;
                            ElementStatusCalculate.IsEnabledUseWeakPassCheckbox = false;
                            // The checkbox is unticked on every re-score, so a consent given
                            // earlier must be given again after each edit.
                            IsUseWeakPassCheckbox = false;
                            ElementStatusCalculate.IsEnabledChangePassButton = false;
                        }
                        else
                        {
                            // With a Weak score and a matching confirmation only the checkbox
                            // opens; the button stays off until the user ticks it.
                            ElementStatusCalculate.IsEnabledUseWeakPassCheckbox = true;
                            IsUseWeakPassCheckbox = false;
                            ElementStatusCalculate.IsEnabledChangePassButton = false;
                        }
                    }
                    else
                    {
                        ElementStatusCalculate.IsEnabledUseWeakPassCheckbox = false;
                        IsUseWeakPassCheckbox = false;
                        ElementStatusCalculate.IsEnabledChangePassButton = false;
                    }

                    break;
                // Medium clears any weak-password consent and enables the button only when the
                // confirmation is non-empty and matches.
                case PasswordScore.Medium:
                    PasswordStrongCalculate.BackgroundColorLevel1 = Xamarin.Forms.Color.Yellow;
                    PasswordStrongCalculate.BackgroundColorLevel2 = Xamarin.Forms.Color.Yellow;
                    PasswordStrongCalculate.BackgroundColorLevel3 = Xamarin.Forms.Color.Gray;
                    ElementStatusCalculate.IsEnabledUseWeakPassCheckbox = false;
                    IsUseWeakPassCheckbox = false;
                    PasswordStrongCalculate.StrongPasswordLevelDes = MobileResource.ChangePassword_Message_MediumPass;
                    if (PasswordChangeValidation.ConfirmNewPassword.Validate())
                    {
                        if (!PasswordHelper.ComparePasswordEquals(PasswordChangeValidation.ConfirmNewPassword.Value, PasswordChangeValidation.NewPassword.Value))
                        {
                            PasswordChangeValidation.ConfirmNewPassword.ErrorFirst = MobileResource.ChangePassword_Validate_NewPasswordConfirmInvalid;
                            PasswordChangeValidation.ConfirmNewPassword.IsNotValid = true;
                            ElementStatusCalculate.IsEnabledChangePassButton = false;
                        }
                        else
                        {
                            ElementStatusCalculate.IsEnabledChangePassButton = true;
                        }
                    }
                    else
                    {
                        ElementStatusCalculate.IsEnabledChangePassButton = false;
                    }

                    break;
                // Strong follows the same confirmation rules as Medium, with all three bars green.
                case PasswordScore.Strong:
                    PasswordStrongCalculate.BackgroundColorLevel1 = Xamarin.Forms.Color.Green;
                    PasswordStrongCalculate.BackgroundColorLevel2 = Xamarin.Forms.Color.Green;
                    PasswordStrongCalculate.BackgroundColorLevel3 = Xamarin.Forms.Color.Green;
                    ElementStatusCalculate.IsEnabledUseWeakPassCheckbox = false;
                    IsUseWeakPassCheckbox = false;
                    PasswordStrongCalculate.StrongPasswordLevelDes = MobileResource.ChangePassword_Message_StrongPass;
                    if (PasswordChangeValidation.ConfirmNewPassword.Validate())
                    {
                        if (!PasswordHelper.ComparePasswordEquals(PasswordChangeValidation.ConfirmNewPassword.Value, PasswordChangeValidation.NewPassword.Value))
                        {
                            PasswordChangeValidation.ConfirmNewPassword.ErrorFirst = MobileResource.ChangePassword_Validate_NewPasswordConfirmInvalid;
                            PasswordChangeValidation.ConfirmNewPassword.IsNotValid = true;
                            ElementStatusCalculate.IsEnabledChangePassButton = false;
                        }
                        else
                        {
                            ElementStatusCalculate.IsEnabledChangePassButton = true;
                        }
                    }
                    else
                    {
                        ElementStatusCalculate.IsEnabledChangePassButton = false;
                    }

                    break;
                // CannotUse and any other score grey out every bar and disable both the checkbox
                // and the button.
                default:
                    PasswordStrongCalculate.BackgroundColorLevel1 = Xamarin.Forms.Color.Gray;
                    PasswordStrongCalculate.BackgroundColorLevel2 = Xamarin.Forms.Color.Gray;
                    PasswordStrongCalculate.BackgroundColorLevel3 = Xamarin.Forms.Color.Gray;
                    ElementStatusCalculate.IsEnabledUseWeakPassCheckbox = false;
                    IsUseWeakPassCheckbox = false;
                    ElementStatusCalculate.IsEnabledChangePassButton = false;
                    PasswordStrongCalculate.StrongPasswordLevelDes = MobileResource.ChangePassword_Message_CannotUsePass;
                    break;
            }
        }


        /// <summary>
        /// The command is created on first access; its CanExecute reads IsEnabledChangePassButton
        /// each time it is queried.
        /// </summary>
        private DelegateCommand _ChangePasswordCommand;
        public const string ChangePasswordCommandPropertyName = @"ChangePasswordCommand";

        public DelegateCommand ChangePasswordCommand =>
            _ChangePasswordCommand ?? (_ChangePasswordCommand = new DelegateCommand(ChangePassword, () =>
                                           {
                                               return ElementStatusCalculate.IsEnabledChangePassButton;
                                           }));

        /// <summary>
        /// Created on first access like the change command; it can run only while the keep-old
        /// button is shown.
        /// </summary>
        private DelegateCommand _KeepOldPasswordCommand;
        public const string KeepOldPasswordCommandPropertyName = @"KeepOldPasswordCommand";

        public DelegateCommand KeepOldPasswordCommand =>
            _KeepOldPasswordCommand ?? (_KeepOldPasswordCommand = new DelegateCommand(KeepOldPassword,
                                           () =>
                                           {
                                               return ElementStatusCalculate.IsShowKeepOldPasswordButton;
                                           }));

        /// <summary>
        /// Checkbox change callback: ticking it shows a notice (not awaited) and enables the change
        /// button, and unticking disables it.
        /// </summary>
        private void CalculateIsEnabledChangePassButton()
        {
            if (IsUseWeakPassCheckbox)
            {
                _ = PageDialog.DisplayAlertAsync(MobileResource.Common_Label_Notification, MobileResource.ChangePassword_Message_AcceptUseWeakPass, MobileResource.Common_Button_OK);
                ElementStatusCalculate.IsEnabledChangePassButton = true;
            }
            else
            {
                ElementStatusCalculate.IsEnabledChangePassButton = false;
            }
        }

        /// <summary>
        /// Uses UserInfo without a null check; Initialize shows the keep-old button only when
        /// UserInfo is non-null with a weak or expired result.
        /// </summary>
        private void KeepOldPassword()
        {
            _ = SafeExecute(async () =>
             {
                 // A weak result selects Body2 and any other result, such as expired, selects
                 // Body1.
                 string mesBody = UserInfo.PasswordResult == PasswordResultTypes.WeakPassword ? MobileResource.ChangePassword_Message_ConfirmKeepOldPass_Body2 :
                     MobileResource.ChangePassword_Message_ConfirmKeepOldPass_Body1;

                 // Returns true when the user picks OK; Cancel leaves the page as it was and sends
                 // nothing.
                 var result = await PageDialog.DisplayAlertAsync(MobileResource.ChangePassword_Message_ConfirmKeepOldPass_Header, mesBody, MobileResource.Common_Button_OK, MobileResource.Common_Button_Cancel);

                 if (result)
                 {
                     Xamarin.Forms.DependencyService.Get<IHUDProvider>().DisplayProgress("");

                     // IsKeepWeakPassword is true only for a weak result, so the server can tell a
                     // weak password from an expired one.
                     var keepOldPasswordRequest = new KeepOldPasswordRequest
                     {
                         UserID = UserInfo.UserId,
                         IsKeepWeakPassword = UserInfo.PasswordResult == PasswordResultTypes.WeakPassword
                     };
                     var isSuccess = await authenticationService.KeepOldPassword(keepOldPasswordRequest);

                     if (isSuccess)
                     {
                         // The leading slash makes Prism replace the navigation stack with
                         // MainPage instead of pushing onto it.
                         await NavigationService.NavigateAsync("/MainPage");
                     }
                     else
                     {
                         DisplayMessage.ShowMessageInfo(MobileResource.Common_Message_ErrorTryAgain, 5000d);
                         Logger.WriteError(MethodBase.GetCurrentMethod().Name);
                     }

                     // The HUD is dismissed after the navigation or the error message, on both
                     // success and failure.
                     Xamarin.Forms.DependencyService.Get<IHUDProvider>().Dismiss();
                 }
             });
        }
    }
}
