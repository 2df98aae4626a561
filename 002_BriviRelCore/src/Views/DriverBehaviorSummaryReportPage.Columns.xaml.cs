/*
 * Builds this page's content in code. __InitComponentRuntime loads the page's XAML and then stores
 * named elements in fields. The Create*Template methods return DataTemplates for grid column
 * headers and cells. All header templates go through CreateHeaderLabel, which reads its font
 * family through FindStaticResource. The date cell gets its converter the same way.
 * FindStaticResource is called inside the template lambdas, so a resource lookup happens each time
 * a template creates content, not when the template object is built.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class DriverBehaviorSummaryReportPage : global::Xamarin.Forms.ContentPage
    {
        /// <summary>
        /// LoadFromXaml has to run first, because the named elements that FindByName looks up exist
        /// only after the XAML is loaded.
        /// </summary>
        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(DriverBehaviorSummaryReportPage));
            // The field for the XAML element named "this" is written as @this, because the @ lets
            // a C# keyword be used as an identifier.
            this.@this = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ContentPage>(this, "this");
            TimeSelectorContainer = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "TimeSelectorContainer");
            TimeOtherSelector = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "TimeOtherSelector");
            dtStart = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BriviRel.Core.Views.DateTimePickerView>(this, "dtStart");
            dtEnd = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BriviRel.Core.Views.DateTimePickerView>(this, "dtEnd");
            TimeSelector = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "TimeSelector");
            Selector1 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.PancakeView.PancakeView>(this, "Selector1");
            Selector24 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.PancakeView.PancakeView>(this, "Selector24");
            SelectorOther = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.PancakeView.PancakeView>(this, "SelectorOther");
            SelectorCustom = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "SelectorCustom");
            dataGrid = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.SfDataGrid.XForms.SfDataGrid>(this, "dataGrid");
        }

        private DataTemplate CreateVehicleHeaderTemplate()
        {
            return new DataTemplate(() => CreateHeaderLabel("Phương tiện"));
        }

        /// <summary>
        /// Unlike the date cell, this cell wraps its label in a StackLayout, so the template's root
        /// view is the layout.
        /// </summary>
        private DataTemplate CreateVehicleCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The VehicleName path is resolved against each row's binding context.
                label.SetBinding(Label.TextProperty, new Binding("VehicleName"));

                var layout = new StackLayout();
                layout.Children.Add(label);
                return layout;
            });
        }

        private DataTemplate CreateDateHeaderTemplate()
        {
            return new DataTemplate(() => CreateHeaderLabel("Ngày"));
        }

        private DataTemplate CreateDateCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The converter is looked up each time a cell is created; if no resource is keyed
                // DateConverter, creating the cell throws KeyNotFoundException.
                label.SetBinding(Label.TextProperty, new Binding("Date", converter: (IValueConverter)FindStaticResource("DateConverter")));
                return label;
            });
        }

        private DataTemplate CreateBehaviorHeaderTemplate()
        {
            return new DataTemplate(() => CreateHeaderLabel("Hành vi"));
        }

        /// <summary>
        /// Each call returns a new Label, so every header template instance gets its own view.
        /// </summary>
        private Label CreateHeaderLabel(string text)
        {
            return new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontFamily = (string)FindStaticResource("myFontLatoBold"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = text,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
        }

        /// <summary>
        /// Page resources are checked before application resources, so a page-level key hides an
        /// application-level key with the same name.
        /// </summary>
        private object FindStaticResource(string key)
        {
            // The null checks let the lookup fall through to the application resources instead of
            // throwing when the page has no dictionary.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            // Reached only when neither dictionary holds the key, so a missing font or converter
            // makes template creation fail.
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
