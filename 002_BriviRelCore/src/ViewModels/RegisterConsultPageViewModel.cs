/*
 * Collects a consultation request and sends it to IRegisterConsultService. Initialize loads the
 * transport types and country codes, and chooses the first country. Each country choice reloads
 * its provinces and clears the old province. Choices are made from action sheets and mapped back
 * to items by their shown text. Register validates all four fields before sending, and returns to
 * the previous page only when the server reports success.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Essentials;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// A request for a sales consultation: name, phone number with its country code, transport
    /// type, province (for a country that has them) and a message; or a call to the hotline.
    /// </summary>
    public class RegisterConsultPageViewModel : ViewModelBaseLogin
    {
        private readonly IRegisterConsultService registerConsultService;
        private List<ComboboxResponse> countryCodes = new List<ComboboxResponse>();
        private List<ComboboxResponse> provinces = new List<ComboboxResponse>();
        private List<ComboboxResponse> transportTypes = new List<ComboboxResponse>();
        private ComboboxResponse country;

        public RegisterConsultPageViewModel(INavigationService navigationService, IRegisterConsultService registerConsultService) : base(navigationService)
        {
            this.registerConsultService = registerConsultService;
            // Every validation rule is attached once, here, and checked only when Register runs.
            FullName.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = MobileResource.Get("RegisterConsult_Validate_UserName") });
            PhoneNumber.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = MobileResource.Get("ForgotPassword_Validate_Phone") });
            // Only 8 to 12 plain digits pass, so "0912345678" is accepted and a number with "+" or
            // spaces is not; both phone rules share one message.
            PhoneNumber.Validations.Add(new ExpressionRule<string> { Expression = "^[0-9]{8,12}$", ValidationMessage = MobileResource.Get("ForgotPassword_Validate_Phone") });
            CountryCode.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = MobileResource.Get("RegisterConsult_Validate_CountryCode") });
            // The message has only a length limit of 500, so an empty message is allowed.
            ContentConsult.Validations.Add(new MaxLengthRule<string> { MaxLenght = 500, ValidationMessage = MobileResource.Get("RegisterConsult_Validate_Content") });
            CallComboboxCountryCodeCommand = new DelegateCommand(() => SafeExecute(SelectCountry));
            // A cancelled sheet gives null, and ?? keeps the earlier choice; the transport command
            // below works the same way.
            CallComboboxProvinceCommand = new DelegateCommand(() => SafeExecute(async () => ProvinceItem = await Choose(MobileResource.Get("RegisterConsult_Label_Provinces"), provinces) ?? ProvinceItem));
            CallPopupTransportTypeCommand = new DelegateCommand(() => SafeExecute(async () => TransportTypeItem = await Choose(MobileResource.Get("RegisterConsult_Label_TransportType"), transportTypes) ?? TransportTypeItem));
            // Opens the device dialer with the hotline number.
            CallHotLineCommand = new DelegateCommand(() => PhoneDialer.Open(Hotline));
            RegiserConsultCommand = new DelegateCommand(Register);
        }

        public string Title => MobileResource.Get("RegisterConsult_Label_Title");

        public string Hotline => MobileSettingHelper.HotlineGps;

        public ValidatableObject<string> FullName { get; } = new ValidatableObject<string>();

        public ValidatableObject<string> PhoneNumber { get; } = new ValidatableObject<string>();

        public ValidatableObject<string> CountryCode { get; } = new ValidatableObject<string>();

        public ValidatableObject<string> ContentConsult { get; } = new ValidatableObject<string>();

        private ComboboxResponse provinceItem;
        public ComboboxResponse ProvinceItem
        {
            get => provinceItem;
            set => SetProperty(ref provinceItem, value);
        }

        private ComboboxResponse transportTypeItem;
        public ComboboxResponse TransportTypeItem
        {
            get => transportTypeItem;
            set => SetProperty(ref transportTypeItem, value);
        }

        private bool isVisibleProvinces;
        public bool IsVisibleProvinces
        {
            get => isVisibleProvinces;
            set => SetProperty(ref isVisibleProvinces, value);
        }

        public ICommand CallComboboxCountryCodeCommand { get; }

        public ICommand CallComboboxProvinceCommand { get; }

        public ICommand CallPopupTransportTypeCommand { get; }

        public ICommand CallHotLineCommand { get; }

        public ICommand RegiserConsultCommand { get; }

        /// <summary>The lists come from the server; the first country code is the one chosen at first.</summary>
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            SafeExecute(async () =>
            {
                // A null list from the server leaves the current list, empty at first, in place.
                transportTypes = await registerConsultService.GetTransportTypes() ?? transportTypes;
                countryCodes = await registerConsultService.GetCountryCodes() ?? countryCodes;
                // No country is chosen when the server lists none, and CountryCode then fails its
                // not-empty rule.
                if (countryCodes.Count > 0)
                {
                    await SetCountry(countryCodes[0]);
                }
            });
        }

        private async Task SelectCountry()
        {
            var chosen = await Choose(MobileResource.Get("RegisterConsult_Label_Phone"), countryCodes);
            if (chosen != null)
            {
                await SetCountry(chosen);
            }
        }

        /// <summary>A new country takes the provinces the server lists for it; none hides the province field.</summary>
        private async Task SetCountry(ComboboxResponse chosen)
        {
            country = chosen;
            CountryCode.Value = chosen.Value;
            // The country's Key is converted to an int for the province lookup; a null answer
            // counts as no provinces.
            provinces = await registerConsultService.GetProvinces(System.Convert.ToInt32(chosen.Key)) ?? new List<ComboboxResponse>();
            // Cleared because the earlier province belonged to the previous country.
            ProvinceItem = null;
            IsVisibleProvinces = provinces.Count > 0;
        }

        private async Task<ComboboxResponse> Choose(string title, List<ComboboxResponse> items)
        {
            // The sheet shows each item's Value text.
            var answer = await PageDialog.DisplayActionSheetAsync(title, MobileResource.Common_Button_Cancel, null, items.Select(x => x.Value).ToArray());
            // Mapped back by text: the first item with that Value wins, and an answer matching no
            // item gives null, which callers treat as no choice.
            return items.FirstOrDefault(x => x.Value == answer);
        }

        private void Register()
        {
            // The array runs all four Validate calls so every field shows its message; && would
            // stop at the first failure.
            var valid = new[] { FullName.Validate(), CountryCode.Validate(), PhoneNumber.Validate(), ContentConsult.Validate() }.All(x => x);
            if (!valid)
            {
                return;
            }
            TryExecute(async () =>
            {
                // An unchosen transport type or province is sent as 0. Name and phone can be
                // trimmed directly because their rules passed, while the optional message uses ?.
                var success = await registerConsultService.RegisterConsult(new RegisterConsultRequest
                {
                    FullName = FullName.Value.Trim(),
                    CountryCode = CountryCode.Value,
                    PhoneNumber = PhoneNumber.Value.Trim(),
                    TransportTypeID = System.Convert.ToInt32(TransportTypeItem?.Key ?? 0),
                    ProvinceID = System.Convert.ToInt32(ProvinceItem?.Key ?? 0),
                    Content = ContentConsult.Value?.Trim(),
                    AppID = (int)App.AppType
                });
                // On failure the form stays open with its values, so the user can try again.
                if (success)
                {
                    DisplayMessage.ShowMessageSuccess(MobileResource.Get("RegisterConsult_Message_Success"));
                    await NavigationService.GoBackAsync();
                }
                else
                {
                    DisplayMessage.ShowMessageError(MobileResource.Common_Message_ErrorTryAgain);
                }
            });
        }
    }
}
