/*
 * Drives a popup that creates a vehicle group or edits an existing one, including its name,
 * optional parent group and assigned users. Initialize receives the full group list, the user list
 * and, for edits, the row being changed; it fills the form and subscribes to picker results. The
 * two pickers are separate pages: they send their choices back through SelectComboboxEvent and
 * SelectMultiComboboxEvent, which update the parent id and user ids held in fields. Saving first
 * runs ValidateData, which includes a parent-cycle check in DetectLoop, then calls the create or
 * update service and goes back asking the caller to refresh.
 */
using BriviRel.Entities;
using BriviRel.Service;
using BriviRel.Utilities;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Input;
using Xamarin.Forms;

namespace BriviRel.Core.ViewModels
{
    public class CreateEditVehicleGroupPopupViewModel : ViewModelBase
    {
        /// <summary>
        /// Service used by AddGroup to send the create or update request.
        /// </summary>
        private readonly IVehicleGroupService _vehicleGroupService;
        private bool isEnableAssignUser;
        /// <summary>
        /// Set in Initialize to true when a SelectedGroupRow was passed; AddGroup and ValidateData
        /// use it to choose between the create and update paths.
        /// </summary>
        private bool _isEdit;
        private VehicleGroupAssignModel selectedRow;

        /// <summary>
        /// All existing groups. It is the source for the duplicate-name check, the parent-chain
        /// walk in DetectLoop and the parent picker's options.
        /// </summary>
        private List<VehicleGroupAssignModel> ListVehicleGroupOrigin = new List<VehicleGroupAssignModel>();
        private List<UserVehicleGroupModel> listUser = new List<UserVehicleGroupModel>();

        private string selectedGroupText;
        private string selectedUserText;
        private List<Guid> _selectedUserIds;
        /// <summary>
        /// Parent group id, where 0 means no parent: DetectLoop stops its walk at 0 and
        /// ValidateData only checks for cycles when this is above 0.
        /// </summary>
        private int _selectedParentGroup;

        private string groupAddName;
        private bool isEnableSave;
        public CreateEditVehicleGroupPopupViewModel(INavigationService navigationService,
            IVehicleGroupService vehicleGroupService
            ) : base(navigationService)
        {
            _vehicleGroupService = vehicleGroupService;
            // The save button's enabled state comes from IsEnableSave, whose setter calls
            // ChangeCanExecute so the button refreshes.
            SaveNewGroupCommand = new Command(AddGroup, () => CanExecuteSaveCommand());
            GotoGroupParentCommand = new DelegateCommand(GotoSelectParentGroup);
            GotoSelectUserCommand = new DelegateCommand(GotoSelectUserGroup);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // Each parameter is optional, so a field keeps its empty default when its key is
            // absent.
            if (parameters != null && parameters.TryGetValue("ListVehicleGroup", out List<VehicleGroupAssignModel> listBigData))
            {
                ListVehicleGroupOrigin = listBigData;
            }
            if (parameters != null && parameters.TryGetValue("ListUserGroup", out List<UserVehicleGroupModel> listUsers))
            {
                listUser = listUsers;
            }

            if (parameters != null && parameters.TryGetValue("SelectedGroupRow", out VehicleGroupAssignModel selectedItem))
            {
                selectedRow = selectedItem;
                // The stored name is trimmed of spaces and then of leading and trailing dashes,
                // the same way ValidateData normalises existing names, so an unchanged edit is not
                // flagged as a duplicate of itself.
                GroupAddName = selectedItem.Name.Trim().Trim('-');
                _selectedParentGroup = selectedItem.ParentVehicleGroupID;
                _selectedUserIds = selectedItem.ListUserAssigned;
                SelectedGroupText = ListVehicleGroupOrigin?.FirstOrDefault(s => s.PK_VehicleGroupID == selectedItem.ParentVehicleGroupID)?.Name;
                // Shows only the user names of assigned users, joined by commas, until the
                // multi-select picker replaces it with its own "name - full name" labels.
                SelectedUserText = string.Join(",", listUser?.Where(s => selectedItem.ListUserAssigned.Contains(s.UserID)).Select(s => s.UserName));
            }
            _isEdit = selectedRow != null;
            Title = _isEdit ? Resources.MobileResource.SupportClient_Title_EditGroup : Resources.MobileResource.SupportClient_Title_AddGroup;

            IsEnableSave = !string.IsNullOrEmpty(GroupAddName) && !string.IsNullOrEmpty(SelectedUserText);

            // The result of this permission check decides whether ValidateData requires at least
            // one assigned user.
            IsEnableAssignUser = CheckPermision(2028);

            // These handlers receive results from the combobox pages opened by the Goto methods;
            // OnDestroy removes the same handlers.
            EventAggregator.GetEvent<SelectComboboxEvent>().Subscribe(UpdateCombobox);
            EventAggregator.GetEvent<SelectMultiComboboxEvent>().Subscribe(UpdateMultiCombobox);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Recomputed when returning from a picker page so the save button matches the current
            // name and user text.
            IsEnableSave = !string.IsNullOrEmpty(GroupAddName) && !string.IsNullOrEmpty(SelectedUserText);
        }

        public override void OnDestroy()
        {
            EventAggregator.GetEvent<SelectComboboxEvent>().Unsubscribe(UpdateCombobox);
            EventAggregator.GetEvent<SelectMultiComboboxEvent>().Unsubscribe(UpdateMultiCombobox);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);

            // Only the name and user text affect whether saving is allowed; the parent group is
            // optional.
            if (args.PropertyName == "SelectedUserText" || args.PropertyName == "GroupAddName")
            {
                IsEnableSave = !string.IsNullOrEmpty(SelectedUserText) && !string.IsNullOrEmpty(GroupAddName);
            }
        }

        public ICommand GotoGroupParentCommand { get; private set; }
        public ICommand GotoSelectUserCommand { get; private set; }
        public Command SaveNewGroupCommand { get; private set; }

        private bool CanExecuteSaveCommand()
        {
            return IsEnableSave;
        }

        public bool IsEnableAssignUser
        {
            get { return isEnableAssignUser; }
            set { SetProperty(ref isEnableAssignUser, value); }
        }

        public string SelectedGroupText
        {
            get { return selectedGroupText; }
            set { SetProperty(ref selectedGroupText, value); }
        }

        public string SelectedUserText
        {
            get { return selectedUserText; }
            set { SetProperty(ref selectedUserText, value); }
        }

        public string GroupAddName
        {
            get { return groupAddName; }
            set { SetProperty(ref groupAddName, value); }
        }

        public bool IsEnableSave
        {
            get { return isEnableSave; }
            set { SetProperty(ref isEnableSave, value); SaveNewGroupCommand.ChangeCanExecute(); }
        }

        /// <summary>
        /// Because the command is enabled only when GroupAddName and SelectedUserText are
        /// non-empty, the Trim calls here and in ValidateData run on non-null strings.
        /// </summary>
        private void AddGroup()
        {
            SafeExecute(async () =>
            {
                // The progress overlay is dismissed in the finally block, so it closes even when
                // the service call throws.
                DependencyService.Get<IHUDProvider>().DisplayProgress("");
                bool result = false;
                try
                {
                    if (!this._isEdit)
                    {
                        if (ValidateData(true))
                        {
                            result = await _vehicleGroupService.CreateNewGroup(new AddNewVehicleGroupRequest()
                            {
                                CompanyID = CurrentComanyID,
                                GroupName = GroupAddName.Trim(),
                                ListUserIds = _selectedUserIds,
                                ParentGroupID = _selectedParentGroup,
                                UserID = UserInfo.UserId
                            });
                        }
                    }
                    else
                    {
                        // Edit path: sends the row's existing id together with the new name,
                        // parent and users.
                        if (ValidateData(false))
                        {
                            result = await _vehicleGroupService.UpdateVehicleGroup(new UpdateVehicleGroupRequest()
                            {
                                GroupID = selectedRow.PK_VehicleGroupID,
                                ListUserAssign = _selectedUserIds,
                                Name = GroupAddName.Trim(),
                                ParentGroupID = _selectedParentGroup,
                                UserID = UserInfo.UserId,
                                CompanyID = CurrentComanyID
                            });
                        }
                    }


                }
                catch (Exception ex)
                {
                    Logger.WriteError(ex);
                    DisplayMessage.ShowMessageError(Resources.MobileResource.SupportClient_Message_CreateGroupFail, 5000);
                }
                finally
                {
                    DependencyService.Get<IHUDProvider>().Dismiss();
                }

                // Whenever result is false, including after a validation message or a caught
                // exception, this error message is shown as well.
                if (result)
                {
                    DisplayMessage.ShowMessageSuccess(Resources.MobileResource.SupportClient_Message_CreateGroupSuccess, 5000);
                    // RefreshGroup tells the previous page to reload its group list.
                    await NavigationService.GoBackAsync(new NavigationParameters()
                    {
                        { "RefreshGroup", true }
                    });
                }
                else
                {
                    DisplayMessage.ShowMessageError(Resources.MobileResource.SupportClient_Message_CreateGroupFail, 5000);
                }
            });
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, showing one specific message:
        /// length over 200, name blank after trimming, no users while assignment is permitted,
        /// duplicate name, then parent cycle when editing.
        /// </summary>
        private bool ValidateData(bool isAddNew = false)
        {
            if (GroupAddName != null && GroupAddName.Length > 200)
            {
                DisplayMessage.ShowMessageError(Resources.MobileResource.SupportClient_Message_VehicleGroupNameLimit, 5000);
                return false;
            }

            if (string.IsNullOrEmpty(GroupAddName.Trim()))
            {
                DisplayMessage.ShowMessageError(Resources.MobileResource.SupportClient_Message_VehicleGroupNameMissing, 5000);
                return false;
            }

            if (string.IsNullOrEmpty(SelectedUserText.Trim()) && IsEnableAssignUser)
            {
                DisplayMessage.ShowMessageError(Resources.MobileResource.SupportClient_Message_MissingUserNameVehiceGroup, 5000);
                return false;
            }

            // Compares case-sensitively after the same space-and-dash trimming used in Initialize.
            // For example, an existing "--Trucks" matches the input "Trucks ". In edit mode, the
            // row being edited is excluded from the check.
            if (ListVehicleGroupOrigin.Any(s => s.Name.Trim().Trim('-') == GroupAddName.Trim() && (selectedRow == null || selectedRow.PK_VehicleGroupID != s.PK_VehicleGroupID)))
            {
                DisplayMessage.ShowMessageError(Resources.MobileResource.SupportClient_Message_VehicleGroupNameDuplicate, 5000);
                return false;
            }

            // A new group cannot yet be anyone's parent, so only edits that set a parent are
            // checked for cycles.
            if (_isEdit && _selectedParentGroup > 0)
            {
                VehicleGroupAssignModel updateItem = new VehicleGroupAssignModel()
                {
                    ParentVehicleGroupID = _selectedParentGroup,
                    PK_VehicleGroupID = selectedRow.PK_VehicleGroupID
                };
                if (DetectLoop(updateItem) && !isAddNew)
                {
                    DisplayMessage.ShowMessageError(Resources.MobileResource.SupportClient_Message_ParentGroupIDLoopError, 5000);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Walks up the parent chain from the edited group, starting with its proposed parent and
        /// then following the parents stored in ListVehicleGroupOrigin. It returns true when the
        /// walk reaches the edited group again or revisits an id, and false when it reaches parent
        /// 0 or an id not in the list. Example: groups 1 (parent 0), 2 (parent 1) and 3 (parent 2);
        /// setting group 1's parent to 3 visits 3, then 2, then finds 1, which is a cycle. Setting
        /// group 3's parent to 1 instead reaches 1, whose parent is 0, so there is no cycle.
        /// </summary>
        private bool DetectLoop(VehicleGroupAssignModel head)
        {
            // A copy holds the proposed parent so the shared list entry for this group is not
            // changed during the check.
            VehicleGroupAssignModel current = new VehicleGroupAssignModel()
            {
                PK_VehicleGroupID = head.PK_VehicleGroupID,
                ParentVehicleGroupID = head.ParentVehicleGroupID
            };
            HashSet<int> nodesVisited = new HashSet<int>();
            while (current != null && current.ParentVehicleGroupID != 0)
            {
                if (nodesVisited.Contains(current.PK_VehicleGroupID))
                {
                    return true;
                }

                nodesVisited.Add(current.PK_VehicleGroupID);
                var parentId = current.ParentVehicleGroupID;
                current = ListVehicleGroupOrigin.FirstOrDefault(node => node.PK_VehicleGroupID == parentId);
                if (current != null && current.PK_VehicleGroupID == head.PK_VehicleGroupID)
                {
                    return true;
                }
            }
            return false;
        }

        private void GotoSelectParentGroup()
        {
            SafeExecute(async () =>
            {
                List<ComboboxRequest> dataCombobox = new List<ComboboxRequest>();
                // When editing, the group itself is left out of the options so it cannot be chosen
                // as its own parent.
                if (selectedRow != null)
                {
                    foreach (var vehicleGroup in ListVehicleGroupOrigin.Where(s => s.PK_VehicleGroupID != selectedRow.PK_VehicleGroupID))
                    {
                        dataCombobox.Add(new ComboboxRequest()
                        {
                            Key = vehicleGroup.PK_VehicleGroupID,
                            Value = vehicleGroup.Name
                        });
                    }
                }
                else
                {
                    foreach (var vehicleGroup in ListVehicleGroupOrigin)
                    {
                        dataCombobox.Add(new ComboboxRequest()
                        {
                            Key = vehicleGroup.PK_VehicleGroupID,
                            Value = vehicleGroup.Name
                        });
                    }
                }

                NavigationParameters navigationParameters = new NavigationParameters();
                navigationParameters.Add("dataCombobox", dataCombobox);
                // ComboboxType 1 marks the result as a parent-group choice; UpdateCombobox ignores
                // results of any other type.
                navigationParameters.Add("ComboboxType", 1);
                navigationParameters.Add("Title", Resources.MobileResource.SupportClient_Title_Group_SelectParentGroup);
                await NavigationService.NavigateAsync("BaseNavigationPage/ComboboxPage", navigationParameters, true, true);
            });
        }

        public override void UpdateCombobox(ComboboxResponse param)
        {
            if (param.ComboboxType == 1)
            {
                // Key is converted through its string form to get the integer group id.
                _selectedParentGroup = int.Parse(param.Key.ToString());
                SelectedGroupText = param.Value;
            }
        }

        private void GotoSelectUserGroup()
        {
            SafeExecute(async () =>
            {
                // The option keys are user ids, and the labels combine the user name and full
                // name.
                List<ComboboxRequest> dataCombobox = new List<ComboboxRequest>();
                foreach (var user in listUser)
                {
                    dataCombobox.Add(new ComboboxRequest()
                    {
                        Key = user.UserID,
                        Value = user.UserName + " - " + user.FullName
                    });
                }
                NavigationParameters navigationParameters = new NavigationParameters();
                navigationParameters.Add("dataCombobox", dataCombobox);
                navigationParameters.Add("ComboboxType", 2);
                navigationParameters.Add("Title", Resources.MobileResource.SupportClient_Title_Group_SelectUser);

                // The picker is given the current user ids so they appear pre-selected; it
                // receives an empty array when none are selected.
                object[] selectedItem = new object[0];
                if (_selectedUserIds != null && _selectedUserIds.Any())
                {
                    selectedItem = _selectedUserIds.Select(x => (object)x).ToArray();
                }
                navigationParameters.Add("SelectedDatas", selectedItem);
                await NavigationService.NavigateAsync("BaseNavigationPage/ComboboxMultiSelectPage", navigationParameters, true, true);
            });
        }

        /// <summary>
        /// Replaces the selection only when the picker returns at least one item, so an empty
        /// result leaves the previous users and text in place.
        /// </summary>
        public override void UpdateMultiCombobox(ComboboxMultiResponse param)
        {
            if (param.ComboboxType == 2)
            {
                if (param.ListData != null && param.ListData.Count > 0)
                {
                    _selectedUserIds = new List<Guid>();
                    StringBuilder sb = new StringBuilder();
                    foreach (var item in param.ListData)
                    {
                        // Keys are parsed back from their string form into Guid user ids.
                        _selectedUserIds.Add(Guid.Parse(item.Key.ToString()));
                        sb.Append(item.Value.ToString() + ", ");
                    }
                    var str = sb.ToString();
                    // Drops the trailing ", ". For example, "a - A, b - B, " becomes "a - A, b -
                    // B". Setting SelectedUserText also recomputes IsEnableSave through
                    // OnPropertyChanged.
                    SelectedUserText = str.Remove(str.Length - 2);
                }
            }
        }
    }
}
