/*
 * Clears the page's Syncfusion data grid whenever the binding context changes, then fills it with
 * fuel summary rows each time the view model raises its refresh event. It also builds data
 * templates for the grid's summary cells. One shows a fixed translated caption. The other gets its
 * text from a converter that receives the bound summary and the grid. Resources are looked up in
 * the page first, then in the application.
 */
using System.Collections.Generic;
using BriviRel.Core.Controls;
using BriviRel.Core.Helpers;
using BriviRel.Core.ViewModels;
using BriviRel.Entities;
using Syncfusion.Data;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class FuelsSummariesReportPage : ContentPage
    {
        protected override void OnBindingContextChanged()
        {
            // Empties the grid first, so rows from the previous binding context are not shown
            // before the new view model raises its refresh.
            dataGrid.ItemsSource = new List<FuelsSummariesModel> { };
            base.OnBindingContextChanged();
            (BindingContext as FuelsSummariesReportPageViewModel)?.OnRefreshView += OnRefreshView;
        }
        private void OnRefreshView(List<FuelsSummariesModel> deviceSummariesReportModel)
        {
            // The view model's list becomes the grid's source as is, and each later refresh
            // replaces it wholesale.
            dataGrid.ItemsSource = deviceSummariesReportModel;

        }

        private DataTemplate CreateSummaryCaptionTemplate()
        {
            // The factory runs for each cell the grid creates, so every summary cell gets its own
            // layout and label.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };
                // The caption text comes from calling the translate markup extension directly with
                // a null service provider, once per created cell.
                var label = new Label
                {
                    FontSize = (double)GetResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.NoWrap,
                    Text = ((IMarkupExtension)new TranslateResourceExtension { Text = "FuelsSummariesReport_Label_Summary" }).ProvideValue(null) as string,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                layout.Children.Add(label);
                return layout;
            });
        }

        private DataTemplate CreateSummaryFirstLitsTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };
                var label = new Label
                {
                    FontSize = (double)GetResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.NoWrap,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // Path "." hands the whole bound summary object to the converter, and the grid
                // goes along as the parameter.
                label.SetBinding(Label.TextProperty, new Binding(".",
                    converter: (IValueConverter)GetResource("SummaryFirstLitsConverter"),
                    converterParameter: dataGrid));
                layout.Children.Add(label);
                return layout;
            });
        }

        private object GetResource(string key)
        {
            // Page resources win over application resources for the same key. Null comes back when
            // neither has the key, so a missing "FontSize10" makes the double casts in the
            // templates throw.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }
    }
}
