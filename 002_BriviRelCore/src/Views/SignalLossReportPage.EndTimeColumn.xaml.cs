#pragma warning disable 1591

namespace BriviRel.Core.Views {
    
    
    public partial class SignalLossReportPage : global::Xamarin.Forms.ContentPage {
        
        private global::System.Object LoadEndTimeHeaderTemplate()
        {
            global::Xamarin.Forms.Label title = 
            new global::Xamarin.Forms.Label()
            {
                FontAttributes = (global::Xamarin.Forms.FontAttributes)new global::Xamarin.Forms.FontAttributesConverter().ConvertFromInvariantString("Bold"), 
                Text = (global::System.String)((global::Xamarin.Forms.Xaml.IMarkupExtension)new global::BriviRel.Core.Helpers.TranslateResourceExtension { Text = "ReportSignalLoss_Title_EndTime" }).ProvideValue(null)
            };
            title.SetDynamicResource(global::Xamarin.Forms.Label.TextColorProperty, "WhiteColor");
            return title;
        }
        
        private global::System.Object LoadEndTimeCellTemplate()
        {
            global::Xamarin.Forms.StackLayout stackLayout;
            global::Xamarin.Forms.Label endTimeLb;
            global::Xamarin.Forms.Label startTimeLb;
            {
                stackLayout = 
                new global::Xamarin.Forms.StackLayout()
                {
                    Spacing = (global::System.Double)1
                };
                endTimeLb = 
                new global::Xamarin.Forms.Label()
                {
                    YAlign = (global::Xamarin.Forms.TextAlignment)new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("End")
                };
                endTimeLb.FontSize = (double)FindTemplateResource("FontSize10");
                endTimeLb.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding{Path = "EndTime", Converter = (global::Xamarin.Forms.IValueConverter)FindTemplateResource("TimeConverter")});
                stackLayout.Children.Add(endTimeLb);
                startTimeLb = 
                new global::Xamarin.Forms.Label()
                {
                    YAlign = (global::Xamarin.Forms.TextAlignment)new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Start")
                };
                startTimeLb.FontSize = (double)FindTemplateResource("FontSize10");
                startTimeLb.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding{Path = "EndTime", Converter = (global::Xamarin.Forms.IValueConverter)FindTemplateResource("DateConverter")});
                stackLayout.Children.Add(startTimeLb);
            }
            return stackLayout;
        }
        
        private global::System.Object FindTemplateResource(global::System.String key)
        {
            if (Resources != null && Resources.TryGetValue(key, out global::System.Object value))
            {
                return value;
            }
            return global::Xamarin.Forms.Application.Current.Resources[key];
        }
    }
}

#pragma warning restore 1591
