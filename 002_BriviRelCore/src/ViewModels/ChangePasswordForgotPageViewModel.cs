/*
 * Drives the reset-password form reached after a forgotten password: it checks the new password
 * and its confirmation as the user types, scores the password's strength, and submits the change
 * through the authentication service. The text-change commands wait 500 ms using one shared
 * CancellationTokenSource. They run the blacklist, rule and strength checks off the UI thread,
 * then pass the score back on the main thread to StrongPasswordLevelCase. That method colours the
 * three strength bars and sets the ElementStatusCalculate flags that enable the weak-password
 * checkbox and the change button. Initialize must run before typing starts, because it installs
 * the rules and reads the account name and strength mode.
 */
using System;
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
using Prism.Navigation;
using Xamarin.Forms;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// Extends ViewModelBaseLogin, which supplies the NavigationService, PageDialog and SafeExecute
    /// members used below.
    /// </summary>
    public class ChangePasswordForgotPageViewModel : ViewModelBaseLogin
    {
        /// <summary>
        /// Service injected through the constructor; ChangePassword uses it to send the reset
        /// request.
        /// </summary>
        readonly IAuthenticationService authenticationService;

        /// <summary>
        /// Holds the NewPassword and ConfirmNewPassword entries, each with its Value, its rule list
        /// (filled by InitValidation) and the ErrorFirst/IsNotValid error state.
        /// </summary>
        private PasswordChangeValidation passwordChangeValidation = new PasswordChangeValidation();

        public PasswordChangeValidation PasswordChangeValidation
        {
            get => passwordChangeValidation;
            set => SetProperty(ref passwordChangeValidation, value);
        }

        /// <summary>
        /// Backs the strength meter: the score, one colour per bar and a description. Only
        /// StrongPasswordLevelCase writes it.
        /// </summary>
        private PasswordStrongCalculate passwordStrongCalculate = new PasswordStrongCalculate();

        public PasswordStrongCalculate PasswordStrongCalculate
        {
            get => passwordStrongCalculate;
            set => SetProperty(ref passwordStrongCalculate, value);
        }

        /// <summary>
        /// Holds the enable flags for the weak-password checkbox and the change button;
        /// ChangePasswordCommand's can-execute check reads the button flag.
        /// </summary>
        private ElementStatusCalculate elementStatusCalculate = new ElementStatusCalculate();

        public ElementStatusCalculate ElementStatusCalculate
        {
            get => elementStatusCalculate;
            set => SetProperty(ref elementStatusCalculate, value);
        }

        bool isUseWeakPassCheckbox;

        /// <summary>
        /// SetProperty calls CalculateIsEnabledChangePassButton after a real change, so every reset
        /// to false in StrongPasswordLevelCase can also clear the button flag.
        /// </summary>
        public bool IsUseWeakPassCheckbox
        {
            get => isUseWeakPassCheckbox;
            set => SetProperty(ref isUseWeakPassCheckbox, value, CalculateIsEnabledChangePassButton);
        }

        /// <summary>
        /// Wires both text-change commands to their debounced validators; the rules themselves are
        /// added later in Initialize.
        /// </summary>
        public ChangePasswordForgotPageViewModel(INavigationService navigationService, IAuthenticationService authenticationService)
             : base(navigationService)
        {
            this.authenticationService = authenticationService;
            //Validate
            ValidateNewPassCommand = new DelegateCommand<TextChangedEventArgs>(ValidateNewPassword);
            ValidateConfirmPassCommand = new DelegateCommand<TextChangedEventArgs>(ValidateConfirmPassword);
        }

        /// <summary>
        /// Installs the validation rules before anything else, then reads the account to reset and
        /// the strength mode from the navigation parameters.
        /// </summary>
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            InitValidation();
            AccountName = parameters["AccountName"] as string;
            // Because of the null-conditional, this is null only when parameters is null;
            // _validateStrength then keeps its default.
            ValidateStrength? _validStrengthType = parameters?.GetValue<ValidateStrength>("ValidateStrength");
            if (_validStrengthType != null)
            {
                ValidateStrength _valida = (ValidateStrength)_validStrengthType;
                _validateStrength = _valida;
            }
        }

        /// <summary>
        /// On Android, switches the soft keyboard to Pan while the page is shown, so the window
        /// scrolls to the focused field instead of shrinking.
        /// </summary>
        public override void OnPushed()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                var app = DependencyService.Get<IApplication>();
                app.SetWindowSoftInputMode(Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Pan);
            }
        }

        /// <summary>
        /// Puts the Android keyboard mode back to Resize when the page is torn down, undoing
        /// OnPushed.
        /// </summary>
        public override void OnDestroy()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                var app = DependencyService.Get<IApplication>();
                app.SetWindowSoftInputMode(Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Resize);
            }
        }

        public string AccountName { get; set; }

        /// <summary>
        /// Chooses whether ValidatePassword adds the stricter checks before submission; only
        /// ValidateStrength.Strength turns them on.
        /// </summary>
        public ValidateStrength _validateStrength { get; set; }

        /// <summary>
        /// Appends rules to each entry's list; Validate on an entry checks its value against this
        /// list.
        /// </summary>
        private void InitValidation()
        {
            //Mật khẩu mới
            PasswordChangeValidation.NewPassword.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = MobileResource.ChangePassword_Validate_NewPasswordEmpty
            });
            // Sets the length range to 6 to 50 characters, so a 5-character value fails here and a
            // 51-character value fails the next rule.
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
            // Rejects any of the characters ' " < > / & anywhere in the value; the message names
            // the field and the configured character list.
            PasswordChangeValidation.NewPassword.Validations.Add(new ExpressionDangerousCharsUpdateRule<string>
            {
                DangerousChar = "['\"<>/&]",
                ValidationMessage = MobileResource.Common_Property_DangerousCharShow(MobileResource.ChangePassword_Label_NewPassword, MobileSettingHelper.ConfigDangerousCharTextBox)
            });
            // ^\S*$ fails on any whitespace, so "pass word" is rejected.
            PasswordChangeValidation.NewPassword.Validations.Add(new ExpressionRule<string>
            {
                Expression = @"^\S*$",
                ValidationMessage = MobileResource.ChangePassword_Validate_NotSpace
            });
            // Allows only code points 0 to 127, so an accented letter such as "ậ" fails.
            PasswordChangeValidation.NewPassword.Validations.Add(new ExpressionRule<string>
            {
                Expression = @"^[\x00-\x7F]*$",
                ValidationMessage = MobileResource.ChangePassword_Validate_NotAccented
            });

            //Xác thực xác nhận mật khẩu
            PasswordChangeValidation.ConfirmNewPassword.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = MobileResource.ChangePassword_Validate_ConfirmPasswordEmpty
            });
        }

        /// <summary>
        /// Extra gate run only at submit time, and only in Strength mode. Each failed check sets
        /// ErrorFirst and IsNotValid and stops at the first failure.
        /// </summary>
        private bool ValidatePassword()
        {
            if (_validateStrength == ValidateStrength.Strength)
            {
                // Raises the minimum from the rule list's 6 to 8 characters.
                if (PasswordChangeValidation.NewPassword.Value.Length < 8)
                {
                    PasswordChangeValidation.NewPassword.ErrorFirst = MobileResource.ChangePassword_Validate_NewPasswordMinLenght8;
                    PasswordChangeValidation.NewPassword.IsNotValid = true;
                    return false;
                }
                // Needs at least one character from this punctuation set; "abcdefg1" is long
                // enough but fails here.
                if (!Regex.IsMatch(PasswordChangeValidation.NewPassword.Value, "[!@#$%^&*()_+{}\\[\\]:;<>,.?/~`\\-=\"]")) //Check specialCharacters
                {
                    PasswordChangeValidation.NewPassword.ErrorFirst = MobileResource.ChangePassword_Validate_NewPasswordContainsAtLeastOneSpecialCharacter;
                    PasswordChangeValidation.NewPassword.IsNotValid = true;
                    return false;
                }
                // Both lookaheads are tested over the rest of the string, so this matches only if
                // there is at least one digit and one ASCII letter somewhere; "abc!defg" fails
                // here.
                if (!Regex.IsMatch(PasswordChangeValidation.NewPassword.Value, "(?=.*\\d)(?=.*[a-zA-Z])")) //Check Letters
                {
                    PasswordChangeValidation.NewPassword.ErrorFirst = MobileResource.ChangePassword_Validate_NewPasswordContainsBothNumberAndLetter;
                    PasswordChangeValidation.NewPassword.IsNotValid = true;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Shared by both text-change handlers, so an edit in either field cancels the other's
        /// pending check.
        /// </summary>
        CancellationTokenSource cts;
        public ICommand ValidateNewPassCommand { get; private set; }
        public ICommand ValidateConfirmPassCommand { get; private set; }
        /// <summary>
        /// Waits 500 ms after typing stops, then scores the new password; only the latest
        /// keystroke's run reaches the UI.
        /// </summary>
        private void ValidateNewPassword(TextChangedEventArgs args)
        {
            // Cancelling the earlier token makes its pending Task.Delay throw, so that run ends as
            // canceled instead of running to completion.
            if (cts != null)
            {
                cts.Cancel(true); // Hủy nhiệm vụ đã khởi chạy trước đó, Thông qua hủy nhãn thông báo nhiệm vụ
            }
            cts = new CancellationTokenSource();
            // Runs off the UI thread, so the score returns as the task result, and the
            // ContinueWith applies it on the main thread.
            var t = Task.Run(async () =>
            {
                //Cài delay tránh nhiều request
                await Task.Delay(500, cts.Token);

                // The blacklist is checked before the rule list, so a blacklisted password gets
                // this message even if it also breaks other rules.
                if (!PasswordHelper.CheckNewPasswordIsNotInBlaclist(PasswordChangeValidation.NewPassword.Value))
                {
                    PasswordChangeValidation.NewPassword.ErrorFirst =MobileResource.ChangePassword_Validate_NewPasswordInBlackList;
                    PasswordChangeValidation.NewPassword.IsNotValid = true;
                    return PasswordScore.CannotUse;
                }    

                // A failed rule yields CannotUse, which StrongPasswordLevelCase handles in its
                // default branch.
                if (!PasswordChangeValidation.NewPassword.Validate())
                    return PasswordScore.CannotUse;

                return PasswordHelper.CalculateStrongPasswordLevel(PasswordChangeValidation.NewPassword.Value);
            }, cts.Token).ContinueWith((task) => 
            {
                // The continuation also runs for canceled or faulted tasks; the status check lets
                // only completed runs update the strength UI.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (task.Status == TaskStatus.RanToCompletion)
                    {
                        StrongPasswordLevelCase(task.Result);
                    }
                });
            });
         

        }
        /// <summary>
        /// Same debounce and scoring as ValidateNewPassword, started from the confirmation field,
        /// so the match check reruns whenever either field changes.
        /// </summary>
        public void ValidateConfirmPassword(TextChangedEventArgs args)
        {
            // Cancels whichever check is pending, including one started from the new-password
            // field.
            if (cts != null)
            {
                cts.Cancel(true); // Hủy nhiệm vụ đã khởi chạy trước đó, Thông qua hủy nhãn thông báo nhiệm vụ
            }
            cts = new CancellationTokenSource();
            var t = Task.Run(async () =>
            {
                await Task.Delay(500, cts.Token);
                // An edit to the confirmation cancels any pending new-password check, so it
                // recomputes strength the same way before StrongPasswordLevelCase re-runs the
                // confirmation comparison.
                if (!PasswordHelper.CheckNewPasswordIsNotInBlaclist(PasswordChangeValidation.NewPassword.Value))
                {
                    PasswordChangeValidation.NewPassword.ErrorFirst = MobileResource.ChangePassword_Validate_NewPasswordInBlackList;
                    PasswordChangeValidation.NewPassword.IsNotValid = true;
                    return PasswordScore.CannotUse;
                }

                if (!PasswordChangeValidation.NewPassword.Validate())
                    return PasswordScore.CannotUse;

                return PasswordHelper.CalculateStrongPasswordLevel(PasswordChangeValidation.NewPassword.Value);
            }, cts.Token).ContinueWith((task) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (task.Status == TaskStatus.RanToCompletion)
                    {
                        StrongPasswordLevelCase(task.Result);
                    }
                });
            });

        }

        /// <summary>
        /// Submits the reset through SafeExecute, showing a progress HUD that is dismissed once the
        /// service returns a result.
        /// </summary>
        void ChangePassword()
        {
            SafeExecute(async () =>
            {
                // In Strength mode, a password that fails the 8-character, special-character or
                // letter-and-digit checks stops here and no request is sent.
                if (!this.ValidatePassword())
                    return;
                DependencyService.Get<IHUDProvider>().DisplayProgress("");

                // Both names are trimmed before sending. The flag tells the server whether the
                // user chose to accept a weak password.
                var param = new ChangePasswordForgotRequest()
                {
                    UserName = AccountName.Trim(),
                    NewPassword = PasswordChangeValidation.NewPassword.Value?.Trim(),
                    IsUseWeakPassword = IsUseWeakPassCheckbox
                };
                var result = await authenticationService.ChangePassWordForget(param);

                DependencyService.Get<IHUDProvider>().Dismiss();

                // On success, the stored credentials are cleared before the confirmation popup
                // opens.
                if (result)
                {
                    Settings.Password = string.Empty;
                    Settings.UserName = string.Empty;
                    await NavigationService.NavigateAsync("ChangePassSuccessPopup");
                }
                else
                {
                    // On failure, shows a retry message for 5000 ms and logs the current method's
                    // name.
                    DisplayMessage.ShowMessageInfo(MobileResource.Common_Message_ErrorTryAgain, 5000d);
                    Logger.WriteError(MethodBase.GetCurrentMethod().Name);
                }
            });
        }

        /// <summary>
        /// Maps a score to bar colours, a description, and the checkbox and button flags. The
        /// confirmation is compared only once the score allows it.
        /// </summary>
        private void StrongPasswordLevelCase(PasswordScore strongPasswordLevel)
        {
            PasswordStrongCalculate.StrongPasswordLevel = strongPasswordLevel;

            // Every non-default branch clears the weak checkbox before setting the button flag.
            // Clearing the checkbox can trigger CalculateIsEnabledChangePassButton, which turns
            // the button off, so the final button value has to be set after it.
            switch (strongPasswordLevel)
            {
                // A weak password never enables the button by itself. A matching confirmation only
                // unlocks the checkbox, and ticking it enables the button through
                // CalculateIsEnabledChangePassButton.
                case PasswordScore.Weak:
                    PasswordStrongCalculate.BackgroundColorLevel1 = Color.Red;
                    PasswordStrongCalculate.BackgroundColorLevel2 = Color.Gray;
                    PasswordStrongCalculate.BackgroundColorLevel3 = Color.Gray;
                    PasswordStrongCalculate.StrongPasswordLevelDes = MobileResource.ChangePassword_Message_WeakPass;

                    // An empty confirmation fails its not-empty rule, so a weak password with no
                    // confirmation keeps both controls disabled.
                    if (PasswordChangeValidation.ConfirmNewPassword.Validate())
                    {
                        if (!PasswordHelper.ComparePasswordEquals(PasswordChangeValidation.ConfirmNewPassword.Value, PasswordChangeValidation.NewPassword.Value))
                        {
                            PasswordChangeValidation.ConfirmNewPassword.ErrorFirst = MobileResource.ChangePassword_Validate_NewPasswordConfirmInvalid;
                            PasswordChangeValidation.ConfirmNewPassword.IsNotValid = true;
                            ElementStatusCalculate.IsEnabledUseWeakPassCheckbox = false;
                            IsUseWeakPassCheckbox = false;
                            ElementStatusCalculate.IsEnabledChangePassButton = false;
                        }
                        else
                        {
                            // Example: new and confirm both "abcdef" scored Weak, so the checkbox
                            // unlocks unticked and the button stays off until it is ticked.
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
                // Medium lights two yellow bars and never offers the weak checkbox; the button
                // depends only on the confirmation matching.
                case PasswordScore.Medium:
                    PasswordStrongCalculate.BackgroundColorLevel1 = Color.Yellow;
                    PasswordStrongCalculate.BackgroundColorLevel2 = Color.Yellow;
                    PasswordStrongCalculate.BackgroundColorLevel3 = Color.Gray;

                    ElementStatusCalculate.IsEnabledUseWeakPassCheckbox = false;
                    IsUseWeakPassCheckbox = false;
                    PasswordStrongCalculate.StrongPasswordLevelDes = MobileResource.ChangePassword_Message_MediumPass;

                    // The button turns on only if the confirmation passes its rules and
                    // ComparePasswordEquals reports a match with the new password.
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
                // Strong lights all three bars green; the button rule is the same as for Medium.
                case PasswordScore.Strong:
                    PasswordStrongCalculate.BackgroundColorLevel1 = Color.Green;
                    PasswordStrongCalculate.BackgroundColorLevel2 = Color.Green;
                    PasswordStrongCalculate.BackgroundColorLevel3 = Color.Green;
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
                // Covers CannotUse (blacklisted or rule failure) and any other score: grey bars,
                // with the checkbox and button disabled.
                default:
                    PasswordStrongCalculate.BackgroundColorLevel1 = Color.Gray;
                    PasswordStrongCalculate.BackgroundColorLevel2 = Color.Gray;
                    PasswordStrongCalculate.BackgroundColorLevel3 = Color.Gray;
                    ElementStatusCalculate.IsEnabledUseWeakPassCheckbox = false;
                    IsUseWeakPassCheckbox = false;
                    ElementStatusCalculate.IsEnabledChangePassButton = false;
                    PasswordStrongCalculate.StrongPasswordLevelDes = MobileResource.ChangePassword_Message_CannotUsePass;
                    break;
            }
        }

        #region Command
        /// <summary>
        /// Name of the command property as a string constant.
        /// </summary>
        public const string ChangePasswordCommandPropertyName = "ChangePasswordCommand";
        private DelegateCommand _ChangePasswordCommand;
        /// <summary>
        /// Created on first access. Its can-execute check reads IsEnabledChangePassButton, which
        /// StrongPasswordLevelCase and CalculateIsEnabledChangePassButton set.
        /// </summary>
        public DelegateCommand ChangePasswordCommand => _ChangePasswordCommand ?? (_ChangePasswordCommand = new DelegateCommand(() => ChangePassword(), () => ElementStatusCalculate.IsEnabledChangePassButton));
        #endregion

        /// <summary>
        /// Runs when IsUseWeakPassCheckbox changes value. Ticking it enables the button, and
        /// clearing it disables the button.
        /// </summary>
        private void CalculateIsEnabledChangePassButton()
        {
            if (IsUseWeakPassCheckbox)
            {
                // The alert is not awaited, so the button is enabled right away while the notice
                // is still showing.
                PageDialog.DisplayAlertAsync(MobileResource.Common_Label_Notification,
                                             MobileResource.ChangePassword_Message_AcceptUseWeakPass,
                                             MobileResource.Common_Button_OK);

                ElementStatusCalculate.IsEnabledChangePassButton = true;
            }
            else
            {
                ElementStatusCalculate.IsEnabledChangePassButton = false;
            }
        }
    }
}
