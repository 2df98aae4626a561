/*
 * Runs a company search screen whose results can be paged and are shown as an indented
 * parent–child tree. The user picks a search type through a combobox page, whose answer comes back
 * through SelectComboboxEvent, and then runs a keyword search. GetCompany starts a new result set
 * at page 1, and LoadMore appends further pages to the same caches. After each load, InitData
 * rebuilds the displayed list from ListCompanyOrigin, putting the current company first and
 * prefixing each child's name with "- " once per level. Tapping a different company makes it
 * Settings.CurrentCompany, reloads online vehicles and company configuration for it, publishes
 * SelectedCompanyEvent, and navigates back with the chosen company.
 */
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Utilities;
using BriviRel.Service;
using Xamarin.Forms;
using Xamarin.Forms.Extensions;
using BriviRel.Core.Extensions;
using Syncfusion.ListView.XForms;
using BriviRel.Core.Helpers;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Core.ViewModels
{
    public class CompanyLookUpKeywordViewModel : ViewModelBase
    {
        /// <summary>
        /// Set to true in GetListVehicleOnline when the user has either camera permission. Nothing
        /// shown sets it back to false, so it stays true for the life of this view model.
        /// </summary>
        private bool _isEnableVehicleCamera;
        /// <summary>
        /// Starts true, but Initialize sets it to false. It becomes true again only when a search
        /// returns rows or InitData builds a non-empty list.
        /// </summary>
        private bool hasCompany = true;
        /// <summary>
        /// Sent as CompanySearchType in both the first-page request and the later-page requests.
        /// UpdateCombobox replaces it when the user picks a type on ComboboxPage.
        /// </summary>
        private CompanySearchTypes _searchTypes = CompanySearchTypes.UserName;
        private readonly IVehicleOnlineService vehicleOnlineService;

        private readonly IStreamCameraService streamCameraService;

        public bool HasCompany
        {
            get { return hasCompany; }
            set { SetProperty(ref hasCompany, value); }
        }

        private string _searchKeyword;
        public string SearchKeyword
        {
            get { return _searchKeyword; }
            set
            {
                SetProperty(ref _searchKeyword, value);
            }
        }

        private string _selectedFilterTypeName;
        public string SelectedFilterTypeName
        {
            get { return _selectedFilterTypeName; }
            set { SetProperty(ref _selectedFilterTypeName, value); }
        }

        /// <summary>
        /// One-based page counter. GetCompany resets it to 1, and LoadMore increments it before
        /// each request. Both response handlers test for a full page against the literal 20 instead
        /// of PageSize, so the two values must stay equal for IsCanLoadMore to mean that a full
        /// page came back.
        /// </summary>
        int PageIndex = 1;
        int PageSize = 20;
        /// <summary>
        /// Used as the CanExecute condition of LoadMoreItemsCommand.
        /// </summary>
        private bool _isCanLoadMore = false;

        public bool IsCanLoadMore
        {
            get { return _isCanLoadMore; }
            set { SetProperty(ref _isCanLoadMore, value); }
        }

        /// <summary>
        /// Holds the flattened, prefixed tree that is displayed. InitData replaces it through the
        /// ListCompany setter, and the response handlers read it back to check whether the current
        /// company is still present.
        /// </summary>
        private ObservableCollection<Company> listCompany = new ObservableCollection<Company>();

        public ObservableCollection<Company> ListCompany
        {
            get { return listCompany; }
            set { SetProperty(ref listCompany, value); }
        }

        /// <summary>
        /// Holds the raw results of every loaded page and is the input to InitData. InitData
        /// reorders it so the selected company comes first.
        /// </summary>
        List<Company> ListCompanyOrigin = new List<Company>();

        /// <summary>
        /// Records, for each Company object, how many "- " prefixes have been written into its
        /// CompanyName. LoadMore re-runs InitData over objects that were already prefixed, and this
        /// lets the old prefix be stripped before the new one is added.
        /// </summary>
        private readonly Dictionary<Company, int> prefixLevels = new Dictionary<Company, int>();

        public CompanyLookUpKeywordViewModel(INavigationService navigationService,
                                            IVehicleOnlineService vehicleOnlineService,
                                            IStreamCameraService streamCameraService)
            : base(navigationService)
        {
            this.vehicleOnlineService = vehicleOnlineService;
            this.streamCameraService = streamCameraService;

            SearchCommand = new DelegateCommand(GetCompany);
            LoadMoreItemsCommand = new DelegateCommand(LoadMore, () =>
            {
                return IsCanLoadMore;
            });
            OpenFilterTypeCommand = new DelegateCommand(SelectFilterType);

            // Receives the choice made on ComboboxPage. The matching Unsubscribe in OnDestroy
            // stops the aggregator from calling into this view model after the page is destroyed.
            EventAggregator.GetEvent<SelectComboboxEvent>().Subscribe(UpdateCombobox);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            EventAggregator.GetEvent<SelectComboboxEvent>().Unsubscribe(UpdateCombobox);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            // Shows the label of the default search type before the user has picked one.
            SelectedFilterTypeName = _searchTypes.TranslateEnum<CompanySearchTypes>();

            HasCompany = false;
        }

        public override void UpdateCombobox(ComboboxResponse param)
        {
            switch (param.ComboboxType)
            {
                // Reacts only to the company search-type combobox and ignores other combobox types
                // on the same event. Key is cast back to the enum, which matches the Key =
                // (int)sortType set in SelectFilterType.
                case (int)ComboboxTypes.CompanySearchType:
                    _searchTypes = (CompanySearchTypes)(param.Key);
                    SelectedFilterTypeName = _searchTypes.TranslateEnum<CompanySearchTypes>();
                    break;
            }
        }

        #region Commands

        public ICommand SearchCommand { get; private set; }
        public ICommand LoadMoreItemsCommand { get; private set; }
        public ICommand OpenFilterTypeCommand { get; private set; }
        public ICommand TapCommand
        {
            get
            {
                // Each read of TapCommand returns a new Command instance.
                return new Command<ItemTappedEventArgs>((args) =>
                {
                    SafeExecute(async () =>
                    {
                        if (args == null) return;
                        // Taps on anything that is not a Company are ignored.
                        if (!(args.ItemData is Company seleted)) return;
                        // start load data Vehicle Online
                        if (Settings.CurrentCompany?.FK_CompanyID != seleted.FK_CompanyID)
                        {
                            // The current company is set first because GetListVehicleOnline reads
                            // Settings.CurrentCompany to build its request. The event is published
                            // only after the vehicle and configuration data have been reloaded.
                            Settings.CurrentCompany = seleted;

                            await GetListVehicleOnline();
                            await UpdateCompanyConfiguration();

                            EventAggregator.GetEvent<SelectedCompanyEvent>().Publish(seleted.FK_CompanyID);
                        }
                        // Runs even when the tapped company was already current, so the page
                        // always closes and returns the company under the "Company" key.
                        await NavigationService.GoBackAsync(new NavigationParameters { { "Company", seleted } }, true, true);
                    });
                });
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Fetches the configuration for CurrentComanyID and stores it on StaticSettings.User.
        /// TapCommand calls this after the current company has changed.
        /// </summary>
        private async Task UpdateCompanyConfiguration()
        {
            var userinfo = StaticSettings.User;
            var companyconfig = await vehicleOnlineService.UpdateCompanyConfiguration(CurrentComanyID);
            userinfo.CompanyConfigurations = companyconfig;
        }

        private void SelectFilterType()
        {
            SafeExecute(async () =>
            {
                List<ComboboxRequest> items = new List<ComboboxRequest>();
                foreach (CompanySearchTypes sortType in Enum.GetValues(typeof(CompanySearchTypes)))
                {
                    // Builds one entry per CompanySearchType value: the integer value is the key
                    // and the translated name is the text. UpdateCombobox later casts the returned
                    // key back to the enum.
                    items.Add(new ComboboxRequest { Key = (int)sortType, Value = sortType.TranslateEnum<CompanySearchTypes>() });
                }

                var param = new NavigationParameters
                {
                  {"dataCombobox", items},
                  {"ComboboxType", (int)ComboboxTypes.CompanySearchType},
                  {"Title", MobileResource.TransportOrderLising_Title_Combobox_OrderType }
                };

                await NavigationService.NavigateAsync("BaseNavigationPage/ComboboxPage", param, true, true);
            });
        }

		/// <summary>
		/// Fetches the next page and appends it to StaticSettings.ListCompany and
		/// ListCompanyOrigin, then rebuilds the tree over all loaded rows. For example, after a
		/// first page of 20 rows, this requests page 2; if 7 rows come back, IsCanLoadMore becomes
		/// false and ListCompanyOrigin holds 27 companies.
		/// </summary>
		private void LoadMore()
        {
            RunOnBackground(
                async () =>
                {
                    PageIndex += 1;

                    var searchRequest = new SearchCompanyRequest
                    {
                        CompanyID = UserInfo.CompanyId,
                        UserID = UserInfo.UserId,
                        CompanySearchType = _searchTypes,
                        PageIndex = PageIndex,
                        PageSize = PageSize,
                        SearchKeyword = SearchKeyword,
                        UserType = UserInfo.UserType
                    };

                    return await vehicleOnlineService.GetListCompanyByKeyword(searchRequest);
                },
                listCompanyResponse =>
                {
                    if (listCompanyResponse != null && listCompanyResponse.Count > 0)
                    {
                        // Only a full page of 20 suggests that another page may exist.
                        IsCanLoadMore = (listCompanyResponse.Count == 20) ? true : false;

                        StaticSettings.ListCompany.AddRange(listCompanyResponse);
                        ListCompanyOrigin.AddRange(listCompanyResponse);

                        InitData();

                        // If the current company does not appear in the rebuilt list, it is
                        // replaced with an empty Company. For example, a current id of 15 that is
                        // missing from the results leaves CurrentCompany with no id.
                        if (Settings.CurrentCompany != null && Settings.CurrentCompany.FK_CompanyID > 0)
                        {
                            var selectedCompanyTemp = listCompany.FirstOrDefault(x => x.FK_CompanyID == Settings.CurrentCompany.FK_CompanyID);
                            if (selectedCompanyTemp == null)
                                Settings.CurrentCompany = new Company();
                        }
                    }
                    else
                    {
                        // An empty or null page stops paging and sets StaticSettings.ListCompany
                        // to an empty list. ListCompanyOrigin and the displayed list keep the rows
                        // from earlier pages.
                        IsCanLoadMore = false;
                        StaticSettings.ListCompany = new List<Company>();
                    }
                });
        }


        /// <summary>
        /// Starts a new search from page 1. The response handler clears the displayed list, the raw
        /// list and the prefix counts before filling them again, so rows and prefixes from an
        /// earlier search do not mix in.
        /// </summary>
        public void GetCompany()
        {
            PageIndex = 1;

            RunOnBackground(
                async () =>
                {
                    var searchRequest = new SearchCompanyRequest
                    {
                        CompanyID = UserInfo.CompanyId,
                        UserID = UserInfo.UserId,
                        CompanySearchType = _searchTypes,
                        PageIndex = 1,
                        PageSize = PageSize,
                        SearchKeyword = SearchKeyword,
                        UserType = UserInfo.UserType
                    };

                    return await vehicleOnlineService.GetListCompanyByKeyword(searchRequest);
                },
                listCompanyResponse =>
                {
                    ListCompanyOrigin?.Clear();
                    ListCompany?.Clear();
                    prefixLevels.Clear();

                    if (listCompanyResponse != null && listCompanyResponse.Count > 0)
                    {
                        HasCompany = true;
                        // As in LoadMore, a page of exactly 20 rows allows another page to be
                        // requested.
                        IsCanLoadMore = (listCompanyResponse.Count == 20) ? true : false;

                        StaticSettings.ListCompany = listCompanyResponse;
                        // ToList makes a list separate from the one stored in
                        // StaticSettings.ListCompany. Without it, LoadMore's two AddRange calls
                        // would add each page twice to the same list.
                        ListCompanyOrigin = listCompanyResponse.ToList();

                        InitData();

                        if (Settings.CurrentCompany != null && Settings.CurrentCompany.FK_CompanyID > 0)
                        {
                            var selectedCompanyTemp = listCompany.FirstOrDefault(x => x.FK_CompanyID == Settings.CurrentCompany.FK_CompanyID);
                            if (selectedCompanyTemp == null)
                                Settings.CurrentCompany = new Company();
                        }
                    }
                    else
                    {
                        HasCompany = false;
                        IsCanLoadMore = false;
                        StaticSettings.ListCompany = new List<Company>();
                    }
                }, null, null, null, true);
        }

        /// <summary>
        /// Marks the current company, moves it to the front, and then walks the tree depth-first
        /// into a flat list. For example, A (id 1), B (parent 1) and C (parent 2, B's id) become
        /// "A", "- B", "- - C". Errors are logged, and ListCompany keeps its previous value.
        /// </summary>
        private void InitData()
        {
            try
            {
                // With no current company, the IsSelected flags and the existing order are left
                // unchanged.
                if (Settings.CurrentCompany != null)
                {
                    ListCompanyOrigin.ForEach(c =>
                    {
                        if (Settings.CurrentCompany.FK_CompanyID == c.FK_CompanyID)
                        { c.IsSelected = true; }
                        else { c.IsSelected = false; }
                    });

                    // OrderByDescending on a bool puts true first and keeps the relative order of
                    // the other companies.
                    ListCompanyOrigin = ListCompanyOrigin
                                          .OrderByDescending(c => c.IsSelected)
                                          .ToList();
                }

                var listCompany = new List<Company>();

                void RecusiveFuncInit(List<Company> companies, int level)
                {
                    foreach (var company in companies)
                    {
                        // Removes the prefix written by the previous run before the new level is
                        // applied. For example, B stored with level 1 as "- B" goes back to "B"
                        // and then gets the number of dashes for its current level.
                        if (prefixLevels.TryGetValue(company, out int applied) && applied > 0)
                        {
                            var appliedPrefix = string.Concat(Enumerable.Repeat("- ", applied));
                            if (company.CompanyName != null && company.CompanyName.StartsWith(appliedPrefix))
                                company.CompanyName = company.CompanyName.Substring(appliedPrefix.Length);
                        }
                        prefixLevels[company] = level;
                        for (int i = 0; i < level; i++)
                        {
                            company.CompanyName = "- " + company.CompanyName;
                        };
                        listCompany.Add(company);
                        // At depth 10 the company is added but its children are not searched. The
                        // return also ends the loop, so any siblings after it at that depth are
                        // skipped.
                        if (level >= 10) { return; }

                        // Children are the loaded companies whose ParentCompanyID equals this
                        // company's id and whose id is not already in the output. The output check
                        // keeps a company from being added twice.
                        RecusiveFuncInit(ListCompanyOrigin.FindAll(g => g.ParentCompanyID == company.FK_CompanyID && !listCompany.Exists(e => e.FK_CompanyID == g.FK_CompanyID)), level + 1);
                    }
                }

                // A company is a root when no other loaded company has an id equal to its
                // ParentCompanyID. A company whose parent id is its own id therefore still counts
                // as a root.
                RecusiveFuncInit(ListCompanyOrigin.FindAll(g => !ListCompanyOrigin.Exists(g2 => g.FK_CompanyID != g2.FK_CompanyID && g.ParentCompanyID == g2.FK_CompanyID)), 0);

                ListCompany = listCompany.ToObservableCollection();
                HasCompany = (ListCompany.Count > 0);
            }
            catch (Exception ex)
            {
                Logger.WriteError(MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// Uses the logged-in user's ids by default and replaces them with the current company's
        /// ids when that company has a positive id. It then loads online vehicles, derives each
        /// vehicle's icon, engine state and sort order, and stores the list in StaticSettings.
        /// Failures are logged and swallowed, so TapCommand still goes on to update the
        /// configuration and navigate.
        /// </summary>
        private async Task GetListVehicleOnline()
        {
            try
            {
                var userid = UserInfo.UserId;
                var companyid = UserInfo.CompanyId;
                var xncode = CurrentXNCode;
                var usertype = UserInfo.UserType;
                var companytype = UserInfo.CompanyType;

                if (CheckPermision((int)PermissionKeyNew.CAMERA_UPDATE_CONFIG) || CheckPermision((int)PermissionKeyNew.CAMERA_VIEW))
                {
                    _isEnableVehicleCamera = true;
                }

                if (Settings.CurrentCompany != null && Settings.CurrentCompany.FK_CompanyID > 0)
                {
                    userid = Settings.CurrentCompany.UserId;
                    companyid = Settings.CurrentCompany.FK_CompanyID;
                    xncode = Settings.CurrentCompany.XNCode;
                    usertype = Settings.CurrentCompany.UserType;
                    companytype = Settings.CurrentCompany.CompanyType;
                }

                VehicleOnlineRequest vehicleOnlieRequest = new VehicleOnlineRequest
                {
                    UserID = userid,
                    CompanyID = companyid,
                    XnCode = xncode,
                    UserType = usertype,
                    CompanyType = companytype,
                    AppID = ((int)App.AppType)
                };

                var listVehicleGPS = await vehicleOnlineService.GetListVehicleOnline(vehicleOnlieRequest);

                if (listVehicleGPS != null && listVehicleGPS.Count > 0)
                {
                    listVehicleGPS.ForEach(x =>
                    {
                        x.IconImage = IconCodeHelper.GetMarkerResource(x);
                        x.StatusEngineer = x.EngineState();
                        // A vehicle is Normal only when neither its GPS nor its GSM signal is
                        // judged lost; otherwise it is NoConnect.
                        if (!StateVehicleExtension.IsLostGPS(x.GPSTime, x.VehicleTime) && !StateVehicleExtension.IsLostGSM(x.VehicleTime))
                        {
                            x.SortOrder = (int)DeviceStatus.Normal;
                        }
                        else
                        {
                            x.SortOrder = (int)DeviceStatus.NoConnect;
                        }
                    });

                    StaticSettings.ListVehicleOnline = listVehicleGPS;

                    //Chỉ lấy những xe có camera ba mới call API
                    if (listVehicleGPS.Any(v => v.IsVideoCam) && _isEnableVehicleCamera)
                    {
                        var lstVehicleWithBACamera = listVehicleGPS.Where(v => v.IsVideoCam);
                        List<string> listPlate = lstVehicleWithBACamera.Select(v => v.VehiclePlate).ToList();
                        List<long> lstVehicleID = lstVehicleWithBACamera.Select(v => v.VehicleId).ToList();
                        // The camera request sends CurrentXNCode, not the xncode value resolved
                        // from the current company above.
                        var packageResponseTask = await streamCameraService.GetPackageByXnPlate(new PackageBACameraRequest
                        {
                            LstPlate = listPlate,
                            XNCode = CurrentXNCode,
                            SystemType = (int)App.AppType,
                            LstVehicleID = lstVehicleID
                        });

                        // The stored camera packages are replaced only when the response contains
                        // data; otherwise the previous list is kept.
                        if (packageResponseTask != null && packageResponseTask.Data != null && packageResponseTask.Data.Count > 0)
                        {
                            StaticSettings.ListBACameraPackage?.Clear();
                            StaticSettings.ListBACameraPackage = packageResponseTask.Data.Select(package => new PackageBACameraDataCompact
                            {
                                IMEI = package.IMEI,
                                ServerServiceInfoEnt = package.ServerServiceInfoEnt,
                                VehiclePlate = package.VehiclePlate,
                                XNCode = package.XNCode
                            }).ToList();
                        }
                    }
                }
                else
                {
                    // With no vehicles returned, the online list is set to empty and
                    // ListBACameraPackage is left unchanged.
                    StaticSettings.ListVehicleOnline = new List<VehicleOnline>();
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError(MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        #endregion
    }
}
