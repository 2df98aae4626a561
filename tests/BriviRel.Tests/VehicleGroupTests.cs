/*
 * Exercises the vehicle-group screens reached from the support page. Vehicles are ticked on a
 * first page; on a second page groups are listed, created, renamed, assigned or removed, with a
 * popup form and pickers for users and for a parent group. OpenVehiclesAsync and then
 * OpenGroupsAsync bring each test to these pages in the order a user takes them, and every wait
 * polls with a 5000 limit. Outcomes are checked on the lists shown, on messages recorded by the
 * headless platform, and through GroupsOfAsync, which asks the group service directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BriviRel.Core;
using BriviRel.Core.Resources;
using BriviRel.Core.ViewModels;
using BriviRel.Core.Views;
using BriviRel.Entities;
using BriviRel.Service;
using Prism;
using Prism.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Headless;
using Xunit;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Tests
{
    /// <summary>The vehicle groups, from support's "assign vehicle group": pick vehicles, pick groups, add and edit groups.</summary>
    public class VehicleGroupTests
    {
        /// <summary>
        /// Fails the test unless the shown page's binding context is a T, and otherwise gives it
        /// back typed.
        /// </summary>
        private static T Shown<T>(Application app) => Assert.IsType<T>(AppHost.Shown(app).BindingContext);

        /// <summary>Signs in, opens support from the account tab and its vehicle-group shortcut, and ticks the vehicles.</summary>
        private static async Task<(Application App, ChangeVehicleGroupViewModel Vehicles)> OpenVehiclesAsync(params string[] codes)
        {
            var (app, _) = await VehicleOnlineTests.SignInAsync();
            // The account tab is found among MainPage's children rather than as the current page,
            // and its command is reached through ViewModelBase.
            var account = ((MainPage)AppHost.Shown(app)).Children.OfType<AccountPage>().Single().BindingContext as ViewModelBase;
            account.PushSupportPageCommand.Execute(null);
            await AppHost.Until(() => AppHost.Shown(app) is SupportClientPage, 5000);
            Shown<SupportIssueViewModel>(app).PushAssignVehicleGroupPageCommand.Execute();
            await AppHost.Until(() => AppHost.Shown(app) is ChangeVehiceGroupSelectVehiclePage, 5000);
            var vehicles = Shown<ChangeVehicleGroupViewModel>(app);
            // The vehicles load after the page appears; ticking before they arrive would find no
            // row to tap.
            await AppHost.Until(() => vehicles.ListVehicle.Count > 0, 5000);
            foreach (var code in codes)
            {
                // Each code is tapped once, and Single makes an unknown or repeated code fail the
                // test.
                vehicles.SelectVehicleRowCommand.Execute(new ItemTappedEventArgs(vehicles.ListVehicle.Single(x => x.PrivateCode == code)));
            }
            return (app, vehicles);
        }

        private static async Task<ChangeVehicleGroupSelectGroupViewModel> OpenGroupsAsync(Application app, ChangeVehicleGroupViewModel vehicles)
        {
            vehicles.GotoSelectGroupCommand.Execute(null);
            await AppHost.Until(() => AppHost.Shown(app) is ChangeVehicleGroupSelectGroupPage, 5000);
            var groups = Shown<ChangeVehicleGroupSelectGroupViewModel>(app);
            // Both the groups and the users must have loaded, since the form and its user picker
            // read the user list.
            await AppHost.Until(() => groups.ListVehicleGroup.Count > 0 && groups.ListUser.Count > 0, 5000);
            return groups;
        }

        /// <summary>
        /// Reads back, without the screens, the groups that hold one vehicle in the signed-in
        /// user's company, using StaticSettings.User as set by signing in.
        /// </summary>
        private static Task<List<VehicleGroupAssignModel>> GroupsOfAsync(long vehicleId) =>
            PrismApplicationBase.Current.Container.Resolve<IVehicleGroupService>().GetListGroup(new LoadListVehicleGroupRequest
            {
                CompanyID = StaticSettings.User.CompanyId,
                UserID = StaticSettings.User.UserId,
                IncludeVehicleIds = new List<long> { vehicleId }
            });

        [Fact]
        public async Task TheShortcutListsTheVehiclesThenTheCompanysGroups()
        {
            var (app, vehicles) = await OpenVehiclesAsync("TAI-01");
            // Both sides are sorted, so only membership is compared, not the order in which the
            // page lists the vehicles.
            Assert.Equal(new[] { "TAI-01", "TAI-02", "KHACH-01", "KHACH-02" }.OrderBy(x => x), vehicles.ListVehicle.Select(x => x.PrivateCode).OrderBy(x => x));

            var groups = await OpenGroupsAsync(app, vehicles);
            // The groups, unlike the vehicles, are compared in the order the page lists them.
            Assert.Equal(new[] { "Xe tải", "Xe khách", "Xe con" }, groups.ListVehicleGroup.Select(x => x.Name));
            Assert.Contains(groups.ListUser, x => x.UserName == "demo");
        }

        [Fact]
        public async Task AGroupIsCreatedForAUserThenRenamed()
        {
            var (app, vehicles) = await OpenVehiclesAsync("TAI-01");
            var groups = await OpenGroupsAsync(app, vehicles);

            groups.ShowAddGroupCommand.Execute(null);
            await AppHost.Until(() => AppHost.Shown(app) is CreateEditVehicleGroupPopupPage, 5000);
            var form = Shown<CreateEditVehicleGroupPopupViewModel>(app);
            form.GroupAddName = "Xe lạnh";
            form.GotoSelectUserCommand.Execute(null);
            await AppHost.Until(() => AppHost.Shown(app) is ComboboxMultiSelectPage, 5000);
            var users = Shown<ComboboxPageMultiSelectViewModel>(app);
            // Users are listed as "name - …", so demo is found by the "demo - " prefix.
            users.SelectedValueCommand.Execute(new ItemTappedEventArgs(users.DataSearch.Single(x => x.Value.ToString().StartsWith("demo - "))));
            users.ConfirmCommand.Execute(null);
            // Save becomes enabled once a name and a user are set; the wait is for the confirmed
            // pick to reach the form.
            await AppHost.Until(() => form.IsEnableSave, 5000);
            form.SaveNewGroupCommand.Execute(null);
            await AppHost.Until(() => groups.ListVehicleGroup.Any(x => x.Name == "Xe lạnh"), 5000);
            // After saving, the popup is gone and the same group view model is shown again, now
            // listing the new group.
            Assert.Same(groups, AppHost.Shown(app).BindingContext);

            groups.EditRowCommand.Execute(groups.ListVehicleGroup.Single(x => x.Name == "Xe lạnh"));
            await AppHost.Until(() => AppHost.Shown(app) is CreateEditVehicleGroupPopupPage, 5000);
            var edit = Shown<CreateEditVehicleGroupPopupViewModel>(app);
            // Editing shows the user chosen at creation by name alone.
            Assert.Equal("demo", edit.SelectedUserText);
            edit.GroupAddName = "Xe đông lạnh";
            edit.SaveNewGroupCommand.Execute(null);
            await AppHost.Until(() => groups.ListVehicleGroup.Any(x => x.Name == "Xe đông lạnh"), 5000);
            // The rename replaces the group rather than adding a second one.
            Assert.DoesNotContain(groups.ListVehicleGroup, x => x.Name == "Xe lạnh");
        }

        [Fact]
        public async Task TheTickedVehiclesArePutInTheTickedGroup()
        {
            var (app, vehicles) = await OpenVehiclesAsync("TAI-01", "KHACH-01");
            var groups = await OpenGroupsAsync(app, vehicles);
            groups.SelectVehicleGroupRowCommand.Execute(new ItemTappedEventArgs(groups.ListVehicleGroup.Single(x => x.Name == "Xe con")));
            groups.SaveGroupCommand.Execute(null);
            await AppHost.Until(() => AppHost.Shown(app) is ChangeVehiceGroupSelectVehiclePage, 5000);

            // TAI-01 (1001) keeps "Xe tải" and gains "Xe con", and KHACH-01 (1003) keeps "Xe
            // khách" and gains it too, so assigning adds groups without removing any.
            Assert.Equal(new[] { "Xe tải", "Xe con" }, (await GroupsOfAsync(1001)).Select(x => x.Name));
            Assert.Equal(new[] { "Xe khách", "Xe con" }, (await GroupsOfAsync(1003)).Select(x => x.Name));
        }

        [Fact]
        public async Task TakingOutOffersOnlyTheGroupsHoldingTheVehiclesAndNoEditing()
        {
            var (app, vehicles) = await OpenVehiclesAsync("TAI-02");
            // Removal opens the same group page through GotoGroupRemoveCommand.
            vehicles.GotoGroupRemoveCommand.Execute(null);
            await AppHost.Until(() => AppHost.Shown(app) is ChangeVehicleGroupSelectGroupPage, 5000);
            var groups = Shown<ChangeVehicleGroupSelectGroupViewModel>(app);
            await AppHost.Until(() => groups.ListVehicleGroup.Count > 0, 5000);
            // TAI-02 (1002) sits only in "Xe tải" and "Xe khách", so "Xe con" is not offered.
            Assert.Equal(new[] { "Xe tải", "Xe khách" }, groups.ListVehicleGroup.Select(x => x.Name));
            // In this mode editing, deleting and adding a group are all turned off.
            Assert.False(groups.IsEnableEdit || groups.IsEnableDelete || groups.IsShowButtonAddGroupForm);

            groups.SelectVehicleGroupRowCommand.Execute(new ItemTappedEventArgs(groups.ListVehicleGroup.Single(x => x.Name == "Xe khách")));
            groups.SaveGroupCommand.Execute(null);
            await AppHost.Until(() => AppHost.Shown(app) is ChangeVehiceGroupSelectVehiclePage, 5000);
            // Saving with "Xe khách" ticked takes TAI-02 out of it and leaves only "Xe tải".
            Assert.Equal(new[] { "Xe tải" }, (await GroupsOfAsync(1002)).Select(x => x.Name));
        }

        [Fact]
        public async Task AGroupNameAlreadyUsedIsRefusedAndTheFormStays()
        {
            var (app, vehicles) = await OpenVehiclesAsync("TAI-01");
            var groups = await OpenGroupsAsync(app, vehicles);
            groups.EditRowCommand.Execute(groups.ListVehicleGroup.Single(x => x.Name == "Xe con"));
            await AppHost.Until(() => AppHost.Shown(app) is CreateEditVehicleGroupPopupPage, 5000);
            var form = Shown<CreateEditVehicleGroupPopupViewModel>(app);
            form.SelectedUserText = "demo";
            // The test expects the space-padded name to count as a duplicate of the existing "Xe
            // tải".
            form.GroupAddName = " Xe tải ";
            form.SaveNewGroupCommand.Execute(null);
            await AppHost.Until(() => HeadlessPlatform.Shown.Any(x => x.Contains(MobileResource.SupportClient_Message_VehicleGroupNameDuplicate)), 5000);
            // The refused form stays shown with the same view model, so the user can correct the
            // name.
            Assert.Same(form, AppHost.Shown(app).BindingContext);
        }

        /// <summary>Opens the parent picker of the form and picks the group whose name ends so.</summary>
        private static async Task PickParentAsync(Application app, CreateEditVehicleGroupPopupViewModel form, string name)
        {
            form.GotoGroupParentCommand.Execute(null);
            await AppHost.Until(() => AppHost.Shown(app) is ComboboxPage, 5000);
            var parents = Shown<ComboboxSingleSelectViewModel>(app);
            // The parent is found by the end of its entry text; Single fails if no entry or more
            // than one ends so.
            parents.SelectedValueCommand.Execute(new ItemTappedEventArgs(parents.DataSearch.Single(x => x.Value.ToString().EndsWith(name))));
            // The wait needs both the form's parent text to be updated and the picker to be
            // closed, so the next command runs on the form.
            await AppHost.Until(() => form.SelectedGroupText?.EndsWith(name) == true && AppHost.Shown(app) is CreateEditVehicleGroupPopupPage, 5000);
        }

        [Fact]
        public async Task ATopGroupMayNotTakeItsOwnSubgroupAsParent()
        {
            var (app, vehicles) = await OpenVehiclesAsync("TAI-01");
            var groups = await OpenGroupsAsync(app, vehicles);
            groups.ShowAddGroupCommand.Execute(null);
            await AppHost.Until(() => AppHost.Shown(app) is CreateEditVehicleGroupPopupPage, 5000);
            var form = Shown<CreateEditVehicleGroupPopupViewModel>(app);
            form.GroupAddName = "Xe tải nhỏ";
            form.SelectedUserText = "demo";
            await PickParentAsync(app, form, "Xe tải");
            form.SaveNewGroupCommand.Execute(null);
            // The new subgroup is matched by the end of its listed name.
            await AppHost.Until(() => groups.ListVehicleGroup.Any(x => x.Name.EndsWith("Xe tải nhỏ")), 5000);

            // The top group "Xe tải" is then edited to take its own new subgroup as parent, which
            // would form a loop.
            groups.EditRowCommand.Execute(groups.ListVehicleGroup.Single(x => x.Name == "Xe tải"));
            await AppHost.Until(() => AppHost.Shown(app) is CreateEditVehicleGroupPopupPage, 5000);
            var edit = Shown<CreateEditVehicleGroupPopupViewModel>(app);
            edit.SelectedUserText = "demo";
            await PickParentAsync(app, edit, "Xe tải nhỏ");
            edit.SaveNewGroupCommand.Execute(null);
            await AppHost.Until(() => HeadlessPlatform.Shown.Any(x => x.Contains(MobileResource.SupportClient_Message_ParentGroupIDLoopError)), 5000);
            Assert.Same(edit, AppHost.Shown(app).BindingContext);
            // Group 11, read through vehicle 1001, still has parent id 0 after the refusal, so the
            // refused edit was not saved.
            Assert.Equal(0, (await GroupsOfAsync(1001)).Single(x => x.PK_VehicleGroupID == 11).ParentVehicleGroupID);
        }
    }
}
