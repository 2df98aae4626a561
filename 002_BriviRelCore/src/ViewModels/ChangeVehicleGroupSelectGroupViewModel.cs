/*
 * Lets the user pick one or more vehicle groups and either assign the vehicles handed in by
 * navigation to them or, in remove mode, take those vehicles out of them. Groups come from
 * IVehicleGroupService as a flat list held in ListVehicleGroupOrigin, which RecursionTree turns
 * into the indented, parent-before-child ListVehicleGroup that the page shows. Selection is stored
 * on the shared model objects, so row taps, the select-all switch (through OnPropertyChanged) and
 * SaveGroup all read and write the same IsSelected flags. Add, edit and delete of groups go
 * through a modal popup or a direct service call, after which the list is reloaded. Initialize
 * must see ChangeVehicleGroupMode before NumberOfVehicleSelected, because the vehicle count text
 * and the remove-mode list depend on the mode.
 */
using BriviRel.Core.Helpers;
using BriviRel.Entities;
using BriviRel.Service;
using BriviRel.Service.Utilities;
using BriviRel.Utilities;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Extensions;

namespace BriviRel.Core.ViewModels
{
    public class ChangeVehicleGroupSelectGroupViewModel : ViewModelBase
    {
        /// <summary>
        /// Debounce token for SearchVehicleGroup; each new keystroke cancels the previous source's
        /// pending delay and replaces it.
        /// </summary>
        private CancellationTokenSource cts;

        private readonly IMapper _mapper;
        private readonly IVehicleGroupService _vehicleGroupService;
        private bool isRemoveGroupMode = false;

        public bool IsRemoveGroupMode
        {
            get { return isRemoveGroupMode; }
            set { SetProperty(ref isRemoveGroupMode, value); }
        }

        private bool isEnableEdit = false;
        public bool IsEnableEdit
        {
            get { return isEnableEdit; }
            set { SetProperty(ref isEnableEdit, value); }
        }


        private bool isEnableDelete = false;
        public bool IsEnableDelete
        {
            get { return isEnableDelete; }
            set { SetProperty(ref isEnableDelete, value); }
        }

        public ICommand ShowAddGroupCommand { get; set; }
        public ICommand EditRowCommand { get; set; }
        public ICommand DeleteRowCommand { get; set; }
        public ICommand SelectVehicleGroupRowCommand { get; set; }
        public ICommand SaveGroupCommand { get; set; }
        public ICommand SearchVehicleGroupCommand { get; set; }

        private bool isSelectAllGroup;
        public bool IsSelectAllGroup
        {
            get { return isSelectAllGroup; }
            set { SetProperty(ref isSelectAllGroup, value); }
        }

        /// <summary>
        /// Starts from the company setting so the select-all switch can be hidden before any data
        /// loads; the load methods recompute it later.
        /// </summary>
        private bool isShowSelectAllGroup = CompanyConfigurationHelper.EnableOneVehicleInMultiGroup;
        public bool IsShowSelectAllGroup
        {
            get { return isShowSelectAllGroup; }
            set { SetProperty(ref isShowSelectAllGroup, value); }
        }

        private bool isShowAddGroupForm;
        public bool IsShowAddGroupForm
        {
            get { return isShowAddGroupForm; }
            set { SetProperty(ref isShowAddGroupForm, value); }
        }

        private bool isShowButtonAddGroupForm = true;
        public bool IsShowButtonAddGroupForm
        {
            get { return isShowButtonAddGroupForm; }
            set { SetProperty(ref isShowButtonAddGroupForm, value); }
        }


        private string countVehicleString;
        public string CountVehicleString
        {
            get { return countVehicleString; }
            set { SetProperty(ref countVehicleString, value); }
        }

        private string selectedGroupText;
        public string SelectedGroupText
        {
            get { return selectedGroupText; }
            set { SetProperty(ref selectedGroupText, value); }
        }

        private string selectedUserText;
        public string SelectedUserText
        {
            get { return selectedUserText; }
            set { SetProperty(ref selectedUserText, value); }
        }

        /// <summary>
        /// Vehicle IDs received from the previous page; SaveGroup sends them, so it relies on
        /// NumberOfVehicleSelected having been passed.
        /// </summary>
        List<long> _selectedVehicleIds;

        //Add
        private string groupAddName;
        public string GroupAddName
        {
            get => groupAddName; set => SetProperty(ref groupAddName, value);
        }

        /// <summary>
        /// Flat list of every loaded group in service order; selection checks, save, search and the
        /// popup parameters all read from here rather than from the displayed list.
        /// </summary>
        private List<VehicleGroupAssignModel> ListVehicleGroupOrigin = new List<VehicleGroupAssignModel>();

        /// <summary>
        /// Displayed list; RecursionTree fills it in tree order, and SearchVehicleGroup replaces it
        /// with a filtered collection holding the same model objects.
        /// </summary>
        private ObservableCollection<VehicleGroupAssignModel> listVehicleGroup = new ObservableCollection<VehicleGroupAssignModel>();
        public ObservableCollection<VehicleGroupAssignModel> ListVehicleGroup
        {
            get => listVehicleGroup;
            set => SetProperty(ref listVehicleGroup, value);
        }

        /// <summary>
        /// Users loaded for the company, only forwarded to the create/edit popup.
        /// </summary>
        private List<UserVehicleGroupModel> listUser = new List<UserVehicleGroupModel>();
        public List<UserVehicleGroupModel> ListUser
        {
            get => listUser;
            set => SetProperty(ref listUser, value);
        }

        public ChangeVehicleGroupSelectGroupViewModel(INavigationService navigationService
            , IMapper mapper
            , IVehicleGroupService vehicleGroupService) : base(navigationService)
        {
            _vehicleGroupService = vehicleGroupService;
            _mapper = mapper;
            ShowAddGroupCommand = new DelegateCommand(ShowFormAddGroup);
            EditRowCommand = new DelegateCommand<VehicleGroupAssignModel>(EditGroupRow);
            DeleteRowCommand = new DelegateCommand<VehicleGroupAssignModel>(DeleteGroupRow);
            SelectVehicleGroupRowCommand = new DelegateCommand<object>(SelectGroupRow);
            SaveGroupCommand = new DelegateCommand(SaveGroup);
            SearchVehicleGroupCommand = new DelegateCommand<TextChangedEventArgs>(SearchVehicleGroup);
        }


        /// <summary>
        /// Reads the mode first: remove mode skips the general group and user loads and waits for
        /// the vehicle IDs, while assign mode (or no mode given) loads every group the user can see
        /// plus the user list.
        /// </summary>
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            bool isRemove;
            if (parameters != null && parameters.TryGetValue("ChangeVehicleGroupMode", out isRemove))
            {
                if (isRemove)
                {
                    IsRemoveGroupMode = isRemove;
                    Title = Resources.MobileResource.SupportClient_Title_Group_SelectGroupRemove;
                }
                else
                {
                    InitVehicleGroupData();
                    InitUserList();
                    Title = Resources.MobileResource.SupportClient_Title_Group_SelectGroup;
                }
            }
            else
            {
                InitVehicleGroupData();
                InitUserList();
            }
            // Uses isRemoveGroupMode set just above, so in remove mode the list shown holds only
            // groups fetched with these vehicle IDs; without this parameter remove mode shows no
            // groups.
            List<long> selectedVehicleIds;
            if (parameters != null && parameters.TryGetValue("NumberOfVehicleSelected", out selectedVehicleIds))
            {
                _selectedVehicleIds = selectedVehicleIds;
                if (isRemoveGroupMode)
                {
                    CountVehicleString = string.Format(Resources.MobileResource.SupportClient_Label_CountUnAssignVehicle, selectedVehicleIds.Count);
                    InitRemoveGroupList(_selectedVehicleIds);
                }
                else
                {
                    CountVehicleString = string.Format(Resources.MobileResource.SupportClient_Label_CountVehicle, selectedVehicleIds.Count);
                }
            }
            // Edit, delete and add buttons are off in remove mode whatever the permissions, and
            // otherwise follow the user's button permissions.
            IsEnableDelete = !IsRemoveGroupMode && CheckPermision((int)ButtonSystem.ButtonSupport_VehicleGroup_ButtonDelete);
            IsEnableEdit = !IsRemoveGroupMode && CheckPermision((int)ButtonSystem.ButtonSupport_VehicleGroup_ButtonEdit);
            IsShowButtonAddGroupForm = !IsRemoveGroupMode && CheckPermision((int)ButtonSystem.ButtonSupport_VehicleGroup_ButtonAdd);
        }


        /// <summary>
        /// Runs when returning from the create/edit popup or being re-entered; a true RefreshGroup
        /// flag reloads the full list, and a mode flag recomputes the button flags the same way
        /// Initialize does.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            bool refreshGroup;
            if (parameters != null && parameters.TryGetValue("RefreshGroup", out refreshGroup) && refreshGroup == true)
            {
                InitVehicleGroupData();
            }
            bool isChangeMode;
            if (parameters != null && parameters.TryGetValue("ChangeVehicleGroupMode", out isChangeMode))
            {
                IsRemoveGroupMode = isChangeMode;
                IsEnableDelete = !IsRemoveGroupMode && CheckPermision((int)ButtonSystem.ButtonSupport_VehicleGroup_ButtonDelete);
                IsEnableEdit = !IsRemoveGroupMode && CheckPermision((int)ButtonSystem.ButtonSupport_VehicleGroup_ButtonEdit);
                IsShowButtonAddGroupForm = !IsRemoveGroupMode && CheckPermision((int)ButtonSystem.ButtonSupport_VehicleGroup_ButtonAdd);
            }
        }


        /// <summary>
        /// Hooks the select-all switch: any change to IsSelectAllGroup, from the view or from code,
        /// runs SelectAllGroup.
        /// </summary>
        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);
            if (args.PropertyName == "IsSelectAllGroup")
            {
                SelectAllGroup();
            }
        }

        /// <summary>
        /// Loads all groups for the user's company with no exclusions or vehicle filter, then
        /// rebuilds both lists and the select-all state on the result callback.
        /// </summary>
        private void InitVehicleGroupData()
        {
            RunOnBackground(
                execute: async () =>
                {
                    return await _vehicleGroupService.GetListGroup(new LoadListVehicleGroupRequest()
                    {
                        CompanyID = UserInfo.CompanyId,
                        ExcludeListGroupID = new List<int>(),
                        IncludeVehicleIds = new List<long>(),
                        UserID = UserInfo.UserId,
                    });
                },
                result: result =>
                {
                    var mapping = _mapper.MapListProperties<VehicleGroupAssignModel>(result);

                    // Clears the old lists and notifies before rebuilding, so rows from a previous
                    // load or search do not remain when RecursionTree appends.
                    ListVehicleGroupOrigin?.Clear();
                    ListVehicleGroup?.Clear();
                    RaisePropertyChanged("ListVehicleGroup");

                    ListVehicleGroupOrigin = mapping;
                    // Roots are groups whose parent ID matches no other group in the list, which
                    // covers both top-level groups and groups whose parent was not returned; e.g.
                    // with A(1, parent 0) and B(2, parent 1), only A is a root and B is reached
                    // through recursion.
                    RecursionTree(ListVehicleGroupOrigin.FindAll(g => !ListVehicleGroupOrigin.Exists(g2 => g.PK_VehicleGroupID != g2.PK_VehicleGroupID && g.ParentVehicleGroupID == g2.PK_VehicleGroupID)), 0);
                    RaisePropertyChanged("ListVehicleGroup");

                    // The select-all switch appears only when the company allows one vehicle in
                    // several groups and at least one group was loaded.
                    IsShowSelectAllGroup =
                      CompanyConfigurationHelper.EnableOneVehicleInMultiGroup ? ListVehicleGroupOrigin?.Any() ?? false : false;

                    // On an empty list TrueForAll returns true, so the switch turns on;
                    // SelectAllGroup then has nothing to mark.
                    IsSelectAllGroup = ListVehicleGroupOrigin.TrueForAll(s => s.IsSelected);
                }
            );
        }

        /// <summary>
        /// Remove mode's loader: asks the service for groups restricted to the given vehicle IDs,
        /// then builds the tree without clearing or showing the progress HUD.
        /// </summary>
        private void InitRemoveGroupList(List<long> vehicleids)
        {
            RunOnBackground(
                execute: async () =>
                {
                    var response= await _vehicleGroupService.GetListGroup(new LoadListVehicleGroupRequest()
                    {
                        CompanyID = CurrentComanyID,
                        ExcludeListGroupID = new List<int>(),
                        IncludeVehicleIds = vehicleids,
                        UserID = UserInfo.UserId,
                    });
                    return response;
                },
                result: result =>
                {
                    var mapping = _mapper.MapListProperties<VehicleGroupAssignModel>(result);

                    ListVehicleGroupOrigin = mapping;
                    RecursionTree(ListVehicleGroupOrigin.FindAll(g => !ListVehicleGroupOrigin.Exists(g2 => g.PK_VehicleGroupID != g2.PK_VehicleGroupID && g.ParentVehicleGroupID == g2.PK_VehicleGroupID)), 0);
                    RaisePropertyChanged("ListVehicleGroup");

                    // Unlike the assign-mode loader, the switch here ignores the company setting,
                    // since removing from several groups at once is always allowed.
                    IsShowSelectAllGroup = ListVehicleGroupOrigin?.Any() ?? false;
                    IsSelectAllGroup = ListVehicleGroupOrigin.TrueForAll(s => s.IsSelected);
                }, isShowHud: false
            );
        }

        /// <summary>
        /// Depth-first walk that adds each group and then its children to ListVehicleGroup, so
        /// children sit directly under their parent.
        /// </summary>
        private void RecursionTree(List<VehicleGroupAssignModel> vehicleGroups, int level)
        {            
            foreach (var group in vehicleGroups)
            {
                for (int i = 0; i < level; i++)
                {
                    // Prefixes one dash per level, e.g. a group "Trucks" at level 2 becomes
                    // "--Trucks"; the model's Name is changed in place, so the prefix also shows
                    // in search results and delete confirmations.
                    group.Name = "-" + group.Name;
                }

                ListVehicleGroup.Add(group);
                // A group at level 10 is still added, but the method returns before looking for
                // its children.
                if (level >= 10)
                {
                    //Tránh lỗi đệ quy vô tận
                    return;
                }
                // Children are groups naming this group as parent that are not yet in
                // ListVehicleGroup, so a group reached twice through a parent cycle is added only
                // once.
                RecursionTree(ListVehicleGroupOrigin.FindAll(
                    g => g.ParentVehicleGroupID == group.PK_VehicleGroupID && !ListVehicleGroup.ToList().Exists(
                        e => e.PK_VehicleGroupID == g.PK_VehicleGroupID)), level + 1);
            }
        }
        
        /// <summary>
        /// Fetches the user list in the background without the HUD; only the popup parameters use
        /// it.
        /// </summary>
        private void InitUserList()
        {
            RunOnBackground(
                execute: async () =>
                {
                    return await _vehicleGroupService.GetUserGroup(UserInfo.CompanyId, UserInfo.UserId);
                },
                result: result =>
                {
                    ListUser = result;
                }, isShowHud: false
            );
        }

        /// <summary>
        /// Order of checks: assign permission, at least one selected group, then user confirmation,
        /// before any service call.
        /// </summary>
        private void SaveGroup()
        {
            SafeExecute(async () =>
            {

                if (!CheckPermision((int)ButtonSystem.ButtonSupport_VehicleGroup_ButtonPhanGiao))
                {
                    DisplayMessage.ShowMessageError(Resources.MobileResource.Common_Message_NotPermission, 5000);
                    return;
                }

                // Reads selection from the flat origin list, so groups hidden by an active search
                // still count if selected.
                if (!ListVehicleGroupOrigin.Exists(r => r.IsSelected))
                {
                    DisplayMessage.ShowMessageError(Resources.MobileResource.SupportClient_Message_SelectGroup, 5000);
                    return;
                }

                var confirm = await PageDialog.DisplayAlertAsync(
                    Resources.MobileResource.Common_Label_Notification,
                    isRemoveGroupMode ? Resources.MobileResource.SupportClient_Message_UnassignVehicleGroup : Resources.MobileResource.SupportClient_Message_AssignVehicleGroup,
                    Resources.MobileResource.Common_Button_Yes,
                    Resources.MobileResource.Common_Button_Cancel);

                if (confirm)
                {
                    DependencyService.Get<IHUDProvider>().DisplayProgress("");
                    bool result = false;
                    try
                    {
                        // Selected IDs are sent comma-joined, e.g. groups 3 and 7 become "3,7".
                        var groupIds = ListVehicleGroupOrigin.Where(s => s.IsSelected).Select(s => s.PK_VehicleGroupID).ToList();
                        // Assign sends vehicle IDs as strings, while remove sends the long IDs
                        // unchanged.
                        if (!isRemoveGroupMode)
                        {
                            result = await _vehicleGroupService.AddVehicleToGroup(new AddVehicleToGroupRequest()
                            {
                                CompanyID = UserInfo.CompanyId,
                                GroupIDs = string.Join(",", groupIds),
                                ListOfVehicleIDs = _selectedVehicleIds.Select(s => s.ToString()).ToList(),
                                UserID = UserInfo.UserId,
                            });
                        }
                        else
                        {
                            result = await _vehicleGroupService.DeleteVehicleFromGroup(new DeleteVehicleFromGroupRequest()
                            {
                                CompanyID = UserInfo.CompanyId,
                                GroupIDs = string.Join(",", groupIds),
                                ListVehicleID = _selectedVehicleIds,
                                UserID = UserInfo.UserId,
                            });
                        }
                    }
                    catch (Exception e)
                    {
                        // A thrown call is logged and leaves result false, so the user sees the
                        // failure message; the finally block closes the HUD on both paths.
                        Logger.WriteError(e);
                    }
                    finally
                    {
                        DependencyService.Get<IHUDProvider>().Dismiss();
                    }

                    if (result)
                    {
                        DisplayMessage.ShowMessageSuccess(
                            isRemoveGroupMode ? Resources.MobileResource.SupportClient_Message_UnAssignVehicleGroupSuccess : Resources.MobileResource.SupportClient_Message_AssignVehicleGroupSuccess,
                            5000);
                        // On success returns to the navigation root with IsSuccessSaveGroup so the
                        // root page can react.
                        await NavigationService.GoBackToRootAsync(new NavigationParameters { { "IsSuccessSaveGroup", true } });
                    }
                    else
                    {
                        DisplayMessage.ShowMessageError(
                            isRemoveGroupMode ? Resources.MobileResource.SupportClient_Message_UnAssignVehicleGroupFail : Resources.MobileResource.SupportClient_Message_AssignVehicleGroupFail,
                            5000);
                    }
                }
            });
        }

        /// <summary>
        /// Opens the create/edit popup modally (the last argument), passing the flat group list and
        /// users, without a selected row so the popup works in create mode.
        /// </summary>
        private void ShowFormAddGroup()
        {
            SafeExecute(async () =>
            {
                var param = new NavigationParameters();
                param.Add("ListVehicleGroup", ListVehicleGroupOrigin);
                param.Add("ListUserGroup", ListUser);
                await NavigationService.NavigateAsync("NavigationPage/CreateEditVehicleGroupPopupPage", param, true);
            });
        }

        /// <summary>
        /// Same popup as ShowFormAddGroup, plus the tapped row under SelectedGroupRow.
        /// </summary>
        private void EditGroupRow(VehicleGroupAssignModel args)
        {
            SafeExecute(async () =>
            {
                var param = new NavigationParameters();
                param.Add("ListVehicleGroup", ListVehicleGroupOrigin);
                param.Add("ListUserGroup", ListUser);
                param.Add("SelectedGroupRow", args);
                await NavigationService.NavigateAsync("NavigationPage/CreateEditVehicleGroupPopupPage", param, true);
            });
        }

        /// <summary>
        /// Asks for confirmation naming the group, deletes it through the service, then reloads the
        /// full list on success; errors are logged and end as the failure message.
        /// </summary>
        private void DeleteGroupRow(VehicleGroupAssignModel args)
        {

            SafeExecute(async () =>
            {
                var confirm = await PageDialog.DisplayAlertAsync(
                    Resources.MobileResource.Common_Label_Notification,
                    string.Format(Resources.MobileResource.SupportClient_Message_DeleteVehicleGroup, args.Name),
                    Resources.MobileResource.Common_Button_Yes,
                    Resources.MobileResource.Common_Button_Cancel);

                if (confirm)
                {
                    DependencyService.Get<IHUDProvider>().DisplayProgress("");
                    // Starts false so an exception from the delete call falls through to the
                    // failure message.
                    bool result = false;
                    try
                    {
                        result = await _vehicleGroupService.DeleteVehicleGroup(new DeleteVehicleGroupRequest()
                        {
                            CompanyID = CurrentComanyID,
                            GroupID = args.PK_VehicleGroupID,
                            UserID = UserInfo.UserId
                        });
                    }
                    catch (Exception e)
                    {
                        Logger.WriteError(e);
                    }
                    finally
                    {
                        DependencyService.Get<IHUDProvider>().Dismiss();
                    }

                    if (result)
                    {
                        DisplayMessage.ShowMessageSuccess(
                            Resources.MobileResource.SupportClient_Message_DeleteVehicleGroupSuccess,
                            5000);
                        //Refresh List
                        InitVehicleGroupData();
                    }
                    else
                    {
                        DisplayMessage.ShowMessageError(
                            Resources.MobileResource.SupportClient_Message_DeleteVehicleGroupFail,
                            5000);
                    }
                }
            });
        }

        /// <summary>
        /// Handles Syncfusion list taps; any other argument type changes no selection but still
        /// resyncs the select-all switch in multi-select modes.
        /// </summary>
        private void SelectGroupRow(object args)
        {
            if (args is Syncfusion.ListView.XForms.ItemTappedEventArgs)
            {
                var item = (args as Syncfusion.ListView.XForms.ItemTappedEventArgs).ItemData;
                if (item is VehicleGroupAssignModel vehicle)
                {
                    // Single-select rule: when a vehicle may belong to only one group and we are
                    // assigning, every other group is deselected first, so at most one stays
                    // selected.
                    if (!CompanyConfigurationHelper.EnableOneVehicleInMultiGroup && isRemoveGroupMode == false)
                    {
                        ListVehicleGroupOrigin.ForEach(s =>
                        {
                            if (s.PK_VehicleGroupID != vehicle.PK_VehicleGroupID)
                            {
                                s.IsSelected = false;
                            }
                        });
                    }
                    // Toggles rather than sets, so tapping the selected group again deselects it.
                    vehicle.IsSelected = !vehicle.IsSelected;
                }
            }

            // Keeps the switch in step with the rows; e.g. deselecting one of three selected
            // groups turns it off, which runs SelectAllGroup with nothing to clear.
            if (CompanyConfigurationHelper.EnableOneVehicleInMultiGroup || isRemoveGroupMode == true)
            {
                IsSelectAllGroup = ListVehicleGroupOrigin.TrueForAll(x => x.IsSelected);
            }
        }

        /// <summary>
        /// Turning the switch on marks every group; turning it off clears them only when all are
        /// still selected, i.e. when the user unticked the switch itself.
        /// </summary>
        private void SelectAllGroup()
        {
            if (IsSelectAllGroup)
            {
                foreach (var vehicle in ListVehicleGroupOrigin)
                {
                    vehicle.IsSelected = true;
                }
            }
            else
            {
                // Without this check, a switch turned off because one row was deselected would
                // also wipe the user's other selections.
                var selectedAll = ListVehicleGroupOrigin.TrueForAll(s => s.IsSelected);
                if (selectedAll)
                {
                    foreach (var vehicle in ListVehicleGroupOrigin)
                    {
                        vehicle.IsSelected = false;
                    }
                }
            }
        }

        /// <summary>
        /// Filters the flat list after a 500 ms pause in typing and replaces ListVehicleGroup with
        /// the result.
        /// </summary>
        private void SearchVehicleGroup(TextChangedEventArgs args)
        {
            // Cancelling the earlier source makes its pending Task.Delay throw instead of
            // finishing, so an older keystroke's delay ends early.
            if (cts != null)
            {
                cts.Cancel(true);
            }
            cts = new CancellationTokenSource();
            RunOnBackground(
                execute: async () =>
                {
                    await Task.Delay(500, cts.Token);

                    // Blank or whitespace text restores every group, in the order of
                    // ListVehicleGroupOrigin rather than the tree order RecursionTree built.
                    if (string.IsNullOrWhiteSpace(args.NewTextValue))
                    {
                        return ListVehicleGroupOrigin.ToList();
                    }
                    else
                    {
                        // Groups with a null Name are skipped; matching runs against the already
                        // dash-prefixed names.
                        return ListVehicleGroupOrigin.FindAll(vg => vg.Name != null && vg.Name.UnSignContains(args.NewTextValue));
                    }
                },
                response =>
                {
                    // A new collection is assigned, so the view picks it up through SetProperty
                    // rather than through collection change events.
                    ListVehicleGroup = response.ToObservableCollection();
                },
                null, null, null, false
            );
        }

      
    }
}
