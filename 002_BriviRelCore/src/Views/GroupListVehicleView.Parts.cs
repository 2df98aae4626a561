using System;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Core.Views
{
    /// <summary>
    /// What the code-built view names but no piece declares: the views it looks up, the status
    /// side panel's handlers and the loaders of its templates.
    /// </summary>
    public partial class GroupListVehicleView
    {
        private Entry entrySearchVehicle;

        private Label lblNotFound;

        private SfListView lvStatusCar;

        /// <summary>The status side panel; shown by the filter button.</summary>
        private Grid boxStatusVehicle;

        private void FilterCarType_Tapped(object sender, EventArgs e)
        {
            boxStatusVehicle.IsVisible = !boxStatusVehicle.IsVisible;
        }

        private void TappedHidenBoxStatus(object sender, EventArgs e)
        {
            boxStatusVehicle.IsVisible = false;
        }

        private void SwipeGestureBoxStatus(object sender, SwipedEventArgs e)
        {
            boxStatusVehicle.IsVisible = false;
        }

        /// <summary>A status chosen closes the panel; the view model filters by it.</summary>
        private void TapStatusVehicle(object sender, ItemTappedEventArgs e)
        {
            boxStatusVehicle.IsVisible = false;
        }

        /// <summary>Loads one template's view; root is the list view, parentValues the parents the template sits in.</summary>
        private abstract class TemplateContent
        {
            public GroupListVehicleView root;

            public object[] parentValues;

            public abstract object LoadDataTemplate();
        }

        private class DefaultTemplateContent : TemplateContent
        {
            public override object LoadDataTemplate() => new VehicleDefaultView();
        }

        private class LostSignalTemplateContent : TemplateContent
        {
            public override object LoadDataTemplate() => new VehicleLostSignalView();
        }

        private class ExpiredTemplateContent : TemplateContent
        {
            public override object LoadDataTemplate() => new VehicleExpiredView();
        }

        /// <summary>A vehicle cut for unpaid fees shows as a stopped service, with its message.</summary>
        private class UnpaidTemplateContent : TemplateContent
        {
            public override object LoadDataTemplate() => new VehicleStopServiceView();
        }

        private class StopServiceTemplateContent : TemplateContent
        {
            public override object LoadDataTemplate() => new VehicleStopServiceView();
        }

        /// <summary>The header of a vehicle group: its name with the counts (the group's key, VehicleGroupName).</summary>
        private class GroupHeaderTemplateContent : TemplateContent
        {
            public override object LoadDataTemplate()
            {
                var label = new Label { Margin = new Thickness(10, 5), FontAttributes = FontAttributes.Bold };
                label.SetBinding(Label.TextProperty, "Key");
                label.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");
                return label;
            }
        }

        /// <summary>A status chip of the side panel: icon, name and count.</summary>
        private class StatusItemTemplateContent : TemplateContent
        {
            public override object LoadDataTemplate() => root.CreateGroupHeaderView();
        }
    }
}
