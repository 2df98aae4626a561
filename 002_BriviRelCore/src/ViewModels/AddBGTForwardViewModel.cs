/*
 * Lets the user assign a province and transport type, with a seat count or payload, to one vehicle
 * and optionally apply the same setting to other vehicles. Initialize unpacks navigation
 * parameters into a working record, selectable rows for the other vehicles, and the province and
 * transport-type lists. Row taps and the select-all command toggle each row's IsVisible flag and
 * keep IsAllVehicleSelected in step. Agree validates the input, may ask for confirmation, sends
 * one save request covering the main vehicle and every checked row, and on success navigates back
 * with a reload flag.
 */
using BriviRel.Core.Helpers;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Entities.RequestEntity;
using BriviRel.Entities.ResponeEntity;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Extensions;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Core.ViewModels
{
    public class AddBGTForwardViewModel : ViewModelBase
    {
        /// <summary>
        /// Used only by Agree to send the save request.
        /// </summary>
        private readonly IVehicleTransportTypeService _vehicleTransportTypeService;

        /// <summary>
        /// Record being edited; Initialize fills it with DeepCopy of the passed detail, and the
        /// seat and payload handlers write into it.
        /// </summary>
        private VehicleTransportTypeRespone vehicleTransportType;
        private List<ComboboxResponse> listProvinces;
        private List<ComboboxResponse> listTransportTypes;

        private ComboboxResponse selectedProvince;
        private ComboboxResponse selectedTransportType;
        private bool isBGTForward;
        public bool isEnableForward;

        public ICommand AgreeCommand { get; }
        public ICommand TextChangedSeatCommand { get; }
        public ICommand TextChangedPayloadCommand { get; }
        public ICommand TapListVehicleCommand { get; private set; }
        public ICommand SelectedAllVehicleCommand { get; private set; }

        public AddBGTForwardViewModel(INavigationService navigationService, IVehicleTransportTypeService vehicleTransportTypeService) : base(navigationService)
        {
            TextChangedSeatCommand = new DelegateCommand<TextChangedEventArgs>(TextChangedSeat);
            TextChangedPayloadCommand = new DelegateCommand<TextChangedEventArgs>(TextChangedPayload);
            // ItemTappedEventArgs here is the Syncfusion list view type, per the alias in the
            // using directives.
            TapListVehicleCommand = new DelegateCommand<ItemTappedEventArgs>(SelectedVehicle);
            SelectedAllVehicleCommand = new DelegateCommand(SelectedAllVehicle);
            AgreeCommand = new DelegateCommand(Agree);

            _vehicleTransportTypeService = vehicleTransportTypeService;
        }

        public override void Initialize(INavigationParameters parameters)
        {
            // Selections are built only for IDs above zero, so a zero ID leaves that selection
            // null and Validate later rejects the save.
            if (parameters.TryGetValue("BGTForwardDetail", out VehicleTransportTypeRespone data))
            {
                VehicleTransportType = data.DeepCopy();

                if (data.PK_ProvinceID > 0)
                {
                    // On a first Initialize, SelectedTransportType is still null at this point, so
                    // OnProvinceChanged changes nothing; the assignment below is the one that can
                    // raise IsBGTForward.
                    SelectedProvince = new ComboboxResponse
                    {
                        Key = data.PK_ProvinceID,
                        Value = data.ProvinceName,
                    };
                }

                if (data.PK_TransportTypeID > 0)
                {
                    SelectedTransportType = new ComboboxResponse
                    {
                        Key = data.PK_TransportTypeID,
                        Value = data.TranportTypeName
                    };
                }
            }

            // Must run after the detail block, because GetListVehicleCopy reads
            // VehicleTransportType.FK_VehicleID to leave the edited vehicle out of the rows.
            if (parameters.TryGetValue("ListBGTForwardPage", out List<VehicleTransportTypeRespone> listVehicle))
            {
                GetListVehicleCopy(listVehicle);
            }

            if (parameters.TryGetValue("ListProvinces", out List<ComboboxResponse> listProvinces))
            {
                ListProvinces = listProvinces;
            }

            if (parameters.TryGetValue("ListTransportTypes", out List<ComboboxResponse> listTransportTypes))
            {
                ListTransportTypes = listTransportTypes;
            }
        }

        #region Property
        public VehicleTransportTypeRespone VehicleTransportType
        {
            get { return vehicleTransportType; }
            set { SetProperty(ref vehicleTransportType, value); }
        }

        public List<ComboboxResponse> ListProvinces
        {
            get { return listProvinces; }
            set { SetProperty(ref listProvinces, value); }
        }

        public List<ComboboxResponse> ListTransportTypes
        {
            get { return listTransportTypes; }
            set { SetProperty(ref listTransportTypes, value); }
        }

        public ComboboxResponse SelectedProvince
        {
            get { return selectedProvince; }
            // SetProperty stores the value and raises change notification; the onChanged callback
            // then re-evaluates IsBGTForward.
            set { SetProperty(ref selectedProvince, value, onChanged: OnProvinceChanged); }
        }

        public ComboboxResponse SelectedTransportType
        {
            get { return selectedTransportType; }
            set { SetProperty(ref selectedTransportType, value, onChanged: OnTransportTypeChanged); }
        }

        public bool IsBGTForward
        {
            get { return isBGTForward; }
            set { SetProperty(ref isBGTForward, value); }
        }

        public bool IsEnableForward
        {
            get { return isEnableForward; }
            set { SetProperty(ref isEnableForward, value); }
        }

        /// <summary>
        /// Starts as an empty collection, so bindings have a list before Initialize replaces it.
        /// </summary>
        private ObservableCollection<VehicleCopy> listVehicle = new ObservableCollection<VehicleCopy>();
        public ObservableCollection<VehicleCopy> ListVehicle
        {
            get { return listVehicle; }
            set { SetProperty(ref listVehicle, value); }
        }

        private bool isAllVehicleSelected;
        public bool IsAllVehicleSelected
        {
            get { return isAllVehicleSelected; }
            set { SetProperty(ref isAllVehicleSelected, value); }
        }
        #endregion

        #region Command Handler
        /// <summary>
        /// Only the emptied-text case is handled: clearing the box sets Seat to 0, so Validate
        /// treats the seat count as missing.
        /// </summary>
        private void TextChangedSeat(TextChangedEventArgs args)
        {
            if (args == null || string.IsNullOrEmpty(args.NewTextValue))
            {
                VehicleTransportType.Seat = 0;
            }
        }

        /// <summary>
        /// Same as the seat handler: clearing the box resets Payload to 0.
        /// </summary>
        private void TextChangedPayload(TextChangedEventArgs args)
        {
            if (args == null || string.IsNullOrEmpty(args.NewTextValue))
            {
                VehicleTransportType.Payload = 0;
            }
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, showing one message. Transport-type
        /// keys 100 to 400 need Seat above 0, keys 600 to 900 need Payload above 0, and key 500
        /// needs at least one of the two. Any other positive key, such as 450, needs neither. For
        /// example, key 250 with Seat 0 shows the seat message and returns false.
        /// </summary>
        private bool Validate()
        {
            if (SelectedProvince == null || (int)SelectedProvince.Key <= 0)
            {
                DisplayMessage.ShowMessageInfo(MobileResource.BGTForward_Message_Not_Enough_Info);
                return false;
            }

            if (SelectedTransportType == null || (int)SelectedTransportType.Key <= 0)
            {
                DisplayMessage.ShowMessageInfo(MobileResource.BGTForward_Message_Not_Enough_Info);
                return false;
            }

            if ((int)SelectedTransportType.Key >= 100 && (int)SelectedTransportType.Key <= 400)
            {
                // The message is formatted with the selected transport type's display value.
                if (VehicleTransportType.Seat <= 0)
                {
                    DisplayMessage.ShowMessageInfo(string.Format(MobileResource.BGTForward_Message_Input_Seat, SelectedTransportType.Value));
                    return false;
                }
            }

            if ((int)SelectedTransportType.Key >= 600 && (int)SelectedTransportType.Key <= 900)
            {
                if (VehicleTransportType.Payload <= 0)
                {
                    DisplayMessage.ShowMessageInfo(string.Format(MobileResource.BGTForward_Message_Input_Tonnage, SelectedTransportType.Value));
                    return false;
                }
            }

            if ((int)SelectedTransportType.Key == 500)
            {
                if (VehicleTransportType.Payload <= 0 && VehicleTransportType.Seat <= 0)
                {
                    DisplayMessage.ShowMessageInfo(string.Format(MobileResource.BGTForward_Message_Tonnage_Or_Seat, SelectedTransportType.Value));
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Turns the passed vehicles into unchecked rows, skipping the vehicle being edited. For
        /// example, vehicles 1, 2 and 3 with the edited vehicle 2 give rows for 1 and 3. Duplicate
        /// entries in the input give duplicate rows.
        /// </summary>
        private void GetListVehicleCopy(List<VehicleTransportTypeRespone> lst)
        {
            var result = new List<VehicleCopy>();
            foreach (var item in lst)
            {
                if (item.FK_VehicleID != VehicleTransportType.FK_VehicleID)
                {
                    result.Add(new VehicleCopy
                    {
                        IsVisible = false,
                        PrivateCode = item.PrivateCode,
                        VehicleId = item.FK_VehicleID,
                        VehiclePlate = item.VehiclePlate,
                    });
                }
            }

            // Replaces the whole collection, so the view rebinds to the new rows.
            ListVehicle = result.ToObservableCollection();
        }

        private void SelectedVehicle(ItemTappedEventArgs args)
        {
            SafeExecute(new System.Action(() =>
            {
                // Taps on anything other than a VehicleCopy row are ignored.
                var item = args.ItemData as VehicleCopy;
                if (item != null)
                {
                    
                    // Finds the tapped row by reference, so two rows with equal data are still
                    // toggled separately.
                    foreach (var row in ListVehicle)
                    {
                        // The tapped row itself is matched, and only that row is toggled.
                        // The new state is the inverse of the tapped item's state.
                        if (ReferenceEquals(row, item))
                        {
                            row.IsVisible = !item.IsVisible;
                            break;
                        }
                    }

                    // Recomputed after every tap. With three rows, two already checked, checking
                    // the third sets IsAllVehicleSelected to true; unchecking any row sets it back
                    // to false.
                    var chk = ListVehicle.All(l => l.IsVisible);
                    IsAllVehicleSelected = chk;
                }
            }));
        }

        /// <summary>
        /// Flips the select-all flag first and then copies it to every row. With some rows checked
        /// and the flag false, one press checks all of them; the next press clears all.
        /// </summary>
        private void SelectedAllVehicle()
        {
            IsAllVehicleSelected = !IsAllVehicleSelected;
            foreach (var item in ListVehicle)
            {
                item.IsVisible = IsAllVehicleSelected;
            }
        }

        private async void Agree()
        {
            if (Validate())
            {
                // When the record is not marked for forwarding, the user must confirm. Choosing
                // the skip button returns without saving.
                if (VehicleTransportType.IsBGTForward == false)
                {
                    if (!await PageDialog.DisplayAlertAsync(MobileResource.Common_Label_Notification, MobileResource.BGTForward_Message_Vehicle_Not_Set_Forward,
                                                            MobileResource.Common_Button_OK, MobileResource.Common_Message_Skip))
                        return;
                }

                BgtTransportTypeRequest request = new BgtTransportTypeRequest();

                // The edited vehicle is always listed first, followed by the IDs of the checked
                // rows.
                var lstVehicleID = new List<long>();
                lstVehicleID.Add(VehicleTransportType.FK_VehicleID);
                var lstOtherVehicle = ListVehicle.Where(x => x.IsVisible == true).ToList();

                if (lstOtherVehicle != null && lstOtherVehicle.Count > 0)
                {
                    var lstCopy = lstOtherVehicle.Select(x => x.VehicleId).ToList();
                    lstVehicleID.AddRange(lstCopy);
                }

                // Distinct drops repeated IDs before joining, so main vehicle 7 with checked rows
                // 3, 5 and 5 gives "7,3,5". The keys were already checked by Validate, so the int
                // casts read non-null selections. The allowed date is the device's local time at
                // the moment of saving.
                request = new BgtTransportTypeRequest()
                {
                    BGTForwardAllowedDate = System.DateTime.Now,
                    VehicleIDs = string.Join(",", lstVehicleID.Distinct()),
                    IsBGTForward = VehicleTransportType.IsBGTForward,
                    Payload = VehicleTransportType.Payload,
                    Seat = VehicleTransportType.Seat,
                    PK_ProvinceID = (int)SelectedProvince.Key,
                    PK_TransportTypeID = (int)SelectedTransportType.Key,
                    UserID = UserInfo.UserId,
                    CompanyID = CurrentComanyID,
                };

                // Returns true when the save succeeded; only then does the page leave.
                var result = await _vehicleTransportTypeService.SaveVehicleTransportType(request);


                if (result)
                {
                    DisplayMessage.ShowMessageInfo(MobileResource.BGTForward_Message_Save_Success);

                    NavigationParameters param = new NavigationParameters();
                    // Tells the previous page to reload its list after the save.
                    param.Add("ReloadBGTForward", true);
                    await NavigationService.GoBackAsync(param);
                }
                else
                {
                    DisplayMessage.ShowMessageError(MobileResource.BGTForward_Message_Save_Failed);
                }
            }
        }

        /// <summary>
        /// IsBGTForward is set to true only when both a province and a transport type are selected
        /// and the user has the TabBGTSecondaryArchive permission. Nothing here sets it back to
        /// false.
        /// </summary>
        private void OnProvinceChanged()
        {
            if (SelectedProvince != null && SelectedTransportType != null)
            {
                if (CheckPermision((int)EnumPermission.TabBGTSecondaryArchive))
                {
                    IsBGTForward = true;
                }
            }

        }

        /// <summary>
        /// Same rule as OnProvinceChanged, so the order in which the two selections are made does
        /// not matter.
        /// </summary>
        private void OnTransportTypeChanged()
        {
            if (SelectedProvince != null && SelectedTransportType != null)
            {
                if (CheckPermision((int)EnumPermission.TabBGTSecondaryArchive))
                {
                    IsBGTForward = true;
                }
            }
        }
        #endregion
    }

    #region Class Support

    /// <summary>
    /// A selectable row for another vehicle. IsVisible is its checked state and is the only
    /// property that raises change notifications, so the view can update the check mark when a row
    /// is toggled.
    /// </summary>
    public class VehicleCopy : BaseModel
    {
        public long VehicleId { get; set; }

        public string VehiclePlate { get; set; }

        public string PrivateCode { get; set; }

        private bool isVisible;
        public bool IsVisible
        {
            get { return isVisible; }
            set { SetProperty(ref isVisible, value); }
        }
    }

    #endregion
}
