/*
 * Builds the view for one start-time cell: a vertical StackLayout holding two labels that both
 * show the row's StartTime, the first through the TimeConverter resource and the second through
 * the DateConverter resource, with the whole stack tappable. Every object is created and
 * registered for visual diagnostics first, and only then configured, so later steps can list
 * not-yet-attached objects as ancestors. Each resource or reference lookup gets its own service
 * provider. That provider carries an ancestor array (local objects first, then whatever the outer
 * parentValues holds), the target property, the namespace prefixes and a source position. The
 * finished stack is returned as the template root.
 */
using System.Reflection;

namespace BriviRel.Core.Views {
    public partial class StopParkingVehicleReportPage : global::Xamarin.Forms.ContentPage {
        private sealed partial class StartTimeCellTemplate {
            /// <summary>
            /// Returns the root StackLayout as object. Each call builds a fresh tree, so no view,
            /// binding or service provider is shared between cells. Any failed resource lookup or
            /// cast below throws out of this method and no cell is produced.
            /// </summary>
            internal object LoadDataTemplate() {
                // Every element, binding and markup extension is instantiated up front and tied to
                // its source position through RegisterSourceInfo. Nothing is configured yet, which
                // is why later ancestor arrays can already reference the labels and the stack.
                global::Xamarin.Forms.Xaml.ReferenceExtension _ReferenceExtension_1;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(_ReferenceExtension_1 = new global::Xamarin.Forms.Xaml.ReferenceExtension(), new global::System.Uri("Views\\Report\\StopParking\\StopParkingVehicleReportPage.xaml" + ";assembly=" + "BriviRel.Core", global::System.UriKind.RelativeOrAbsolute), 468, 49);
                global::Xamarin.Forms.Xaml.BindingExtension _BindingExtension_2;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(_BindingExtension_2 = new global::Xamarin.Forms.Xaml.BindingExtension(), new global::System.Uri("Views\\Report\\StopParking\\StopParkingVehicleReportPage.xaml" + ";assembly=" + "BriviRel.Core", global::System.UriKind.RelativeOrAbsolute), 468, 49);
                global::Xamarin.Forms.Xaml.BindingExtension _BindingExtension_3;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(_BindingExtension_3 = new global::Xamarin.Forms.Xaml.BindingExtension(), new global::System.Uri("Views\\Report\\StopParking\\StopParkingVehicleReportPage.xaml" + ";assembly=" + "BriviRel.Core", global::System.UriKind.RelativeOrAbsolute), 469, 49);
                global::Xamarin.Forms.TapGestureRecognizer _TapGestureRecognizer_4;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(_TapGestureRecognizer_4 = new global::Xamarin.Forms.TapGestureRecognizer(), new global::System.Uri("Views\\Report\\StopParking\\StopParkingVehicleReportPage.xaml" + ";assembly=" + "BriviRel.Core", global::System.UriKind.RelativeOrAbsolute), 467, 46);
                global::Xamarin.Forms.Xaml.StaticResourceExtension _StaticResourceExtension_5;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(_StaticResourceExtension_5 = new global::Xamarin.Forms.Xaml.StaticResourceExtension(), new global::System.Uri("Views\\Report\\StopParking\\StopParkingVehicleReportPage.xaml" + ";assembly=" + "BriviRel.Core", global::System.UriKind.RelativeOrAbsolute), 473, 45);
                global::Xamarin.Forms.Xaml.StaticResourceExtension _StaticResourceExtension_6;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(_StaticResourceExtension_6 = new global::Xamarin.Forms.Xaml.StaticResourceExtension(), new global::System.Uri("Views\\Report\\StopParking\\StopParkingVehicleReportPage.xaml" + ";assembly=" + "BriviRel.Core", global::System.UriKind.RelativeOrAbsolute), 475, 45);
                global::Xamarin.Forms.Xaml.BindingExtension _BindingExtension_7;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(_BindingExtension_7 = new global::Xamarin.Forms.Xaml.BindingExtension(), new global::System.Uri("Views\\Report\\StopParking\\StopParkingVehicleReportPage.xaml" + ";assembly=" + "BriviRel.Core", global::System.UriKind.RelativeOrAbsolute), 475, 45);
                global::Xamarin.Forms.Xaml.DynamicResourceExtension _DynamicResourceExtension_8;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(_DynamicResourceExtension_8 = new global::Xamarin.Forms.Xaml.DynamicResourceExtension(), new global::System.Uri("Views\\Report\\StopParking\\StopParkingVehicleReportPage.xaml" + ";assembly=" + "BriviRel.Core", global::System.UriKind.RelativeOrAbsolute), 476, 45);
                global::Xamarin.Forms.Label _Label_9;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(_Label_9 = new global::Xamarin.Forms.Label(), new global::System.Uri("Views\\Report\\StopParking\\StopParkingVehicleReportPage.xaml" + ";assembly=" + "BriviRel.Core", global::System.UriKind.RelativeOrAbsolute), 472, 42);
                global::Xamarin.Forms.Xaml.StaticResourceExtension _StaticResourceExtension_10;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(_StaticResourceExtension_10 = new global::Xamarin.Forms.Xaml.StaticResourceExtension(), new global::System.Uri("Views\\Report\\StopParking\\StopParkingVehicleReportPage.xaml" + ";assembly=" + "BriviRel.Core", global::System.UriKind.RelativeOrAbsolute), 481, 45);
                global::Xamarin.Forms.Xaml.StaticResourceExtension _StaticResourceExtension_11;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(_StaticResourceExtension_11 = new global::Xamarin.Forms.Xaml.StaticResourceExtension(), new global::System.Uri("Views\\Report\\StopParking\\StopParkingVehicleReportPage.xaml" + ";assembly=" + "BriviRel.Core", global::System.UriKind.RelativeOrAbsolute), 483, 45);
                global::Xamarin.Forms.Xaml.BindingExtension _BindingExtension_12;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(_BindingExtension_12 = new global::Xamarin.Forms.Xaml.BindingExtension(), new global::System.Uri("Views\\Report\\StopParking\\StopParkingVehicleReportPage.xaml" + ";assembly=" + "BriviRel.Core", global::System.UriKind.RelativeOrAbsolute), 483, 45);
                global::Xamarin.Forms.Xaml.DynamicResourceExtension _DynamicResourceExtension_13;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(_DynamicResourceExtension_13 = new global::Xamarin.Forms.Xaml.DynamicResourceExtension(), new global::System.Uri("Views\\Report\\StopParking\\StopParkingVehicleReportPage.xaml" + ";assembly=" + "BriviRel.Core", global::System.UriKind.RelativeOrAbsolute), 484, 45);
                global::Xamarin.Forms.Label _Label_14;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(_Label_14 = new global::Xamarin.Forms.Label(), new global::System.Uri("Views\\Report\\StopParking\\StopParkingVehicleReportPage.xaml" + ";assembly=" + "BriviRel.Core", global::System.UriKind.RelativeOrAbsolute), 480, 42);
                global::Xamarin.Forms.StackLayout _StackLayout_15;
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(_StackLayout_15 = new global::Xamarin.Forms.StackLayout(), new global::System.Uri("Views\\Report\\StopParking\\StopParkingVehicleReportPage.xaml" + ";assembly=" + "BriviRel.Core", global::System.UriKind.RelativeOrAbsolute), 465, 38);
                // A fresh name scope is attached to the stack so that name lookups made from
                // inside this cell start at the cell root. Lookups that miss here can continue
                // through the outer ancestors supplied in parentValues.
                global::Xamarin.Forms.Internals.NameScope _namescope_0 = new global::Xamarin.Forms.Internals.NameScope();
                global::Xamarin.Forms.Internals.NameScope.SetNameScope(_StackLayout_15, _namescope_0);
                // One device-independent unit between the two labels keeps the time and the date
                // visually paired.
                _StackLayout_15.Spacing = 1D;
                // The command is reached through the binding source's BindingContext rather than
                // the cell's own context, so the row item does not need to expose the command
                // itself.
                _BindingExtension_2.Path = "BindingContext.DetailVehicleCommand";
                // The reference extension resolves the element registered under the name this, and
                // its result becomes the Source of the command binding. The lookup needs the
                // reference provider assembled below.
                _ReferenceExtension_1.Name = "this";
                // The provider for the reference lookup is registered under IProvideValueTarget
                // and IReferenceProvider (both answered by the same SimpleValueTargetProvider),
                // IXamlTypeResolver and IXmlLineInfoProvider. The two extra variables are just
                // aliases of this same provider.
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider _XamlServiceProvider_16 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider _IServiceProvider_17 = _XamlServiceProvider_16;
                global::System.Type _IProvideValueTarget_18 = typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget);
                int _parentValues_length_20;
                // The ancestor array is the three local objects plus every outer entry, nearest
                // first. For example, with two entries in parentValues the array has five slots:
                // binding, tap recognizer, stack, then the two outer values.
                object[] _parentValues_16_18 = new object[(_parentValues_length_20 = parentValues.Length) + 3];
                // The outer values are copied starting at index 3, so the three local ancestors
                // written next fill slots 0 to 2 without overwriting anything.
                global::System.Array.Copy(parentValues, 0, _parentValues_16_18, 3, _parentValues_length_20);
                _parentValues_16_18[0] = _BindingExtension_2;
                _parentValues_16_18[1] = _TapGestureRecognizer_4;
                _parentValues_16_18[2] = _StackLayout_15;
                // The target is the Source property of BindingExtension, found by reflection,
                // because the value produced here is stored on the binding and not on a bindable
                // property. The cell's name scope is passed so the name lookup can start there.
                global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider _SimpleValueTargetProvider_21 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(_parentValues_16_18, typeof(global::Xamarin.Forms.Xaml.BindingExtension).GetRuntimeProperty("Source"), _namescope_0);
                object _IProvideValueTarget_19 = _SimpleValueTargetProvider_21;
                // The same SimpleValueTargetProvider answers both the target query and the
                // reference query, so the name lookup walks exactly the ancestors listed above.
                _IServiceProvider_17.Add(_IProvideValueTarget_18, _SimpleValueTargetProvider_21);
                _XamlServiceProvider_16.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), _IProvideValueTarget_19);
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider _XamlServiceProvider_22 = _XamlServiceProvider_16;
                global::System.Type _IXamlTypeResolver_23 = typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver);
                // The prefix table maps each prefix to its CLR namespace or assembly, so the type
                // resolver can turn a prefixed type name into a type. The empty prefix is the
                // default Xamarin.Forms namespace.
                global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver _XmlNamespaceResolver_24 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
                _XmlNamespaceResolver_24.Add("", "http://xamarin.com/schemas/2014/forms");
                _XmlNamespaceResolver_24.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
                _XmlNamespaceResolver_24.Add("checkbox", "clr-namespace:Syncfusion.XForms.Buttons;assembly=Syncfusion.Buttons.XForms");
                _XmlNamespaceResolver_24.Add("controls", "clr-namespace:BriviRel.Core.Controls");
                _XmlNamespaceResolver_24.Add("effects", "clr-namespace:BriviRel.Core.Effects");
                _XmlNamespaceResolver_24.Add("ffImage", "clr-namespace:FFImageLoading.Forms;assembly=FFImageLoading.Forms");
                _XmlNamespaceResolver_24.Add("ffsvg", "clr-namespace:FFImageLoading.Svg.Forms;assembly=FFImageLoading.Svg.Forms");
                _XmlNamespaceResolver_24.Add("fontawesome", "clr-namespace:FontAwesome;assembly=BriviRel.Utilities");
                _XmlNamespaceResolver_24.Add("i18n", "clr-namespace:BriviRel.Core.Helpers;assembly=BriviRel.Core");
                _XmlNamespaceResolver_24.Add("local", "clr-namespace:BriviRel.Core");
                _XmlNamespaceResolver_24.Add("local1", "clr-namespace:BriviRel.Core.Views");
                _XmlNamespaceResolver_24.Add("locals", "clr-namespace:BriviRel.Controls");
                _XmlNamespaceResolver_24.Add("sharpnado", "clr-namespace:Sharpnado.MaterialFrame;assembly=Sharpnado.MaterialFrame");
                _XmlNamespaceResolver_24.Add("syncDataGrid", "clr-namespace:Syncfusion.SfDataGrid.XForms;assembly=Syncfusion.SfDataGrid.XForms");
                // Types are resolved against the assembly that contains StartTimeCellTemplate, so
                // prefixes without an assembly part point into that assembly.
                _XamlServiceProvider_22.Add(_IXamlTypeResolver_23, new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(_XmlNamespaceResolver_24, typeof(global::BriviRel.Core.Views.StopParkingVehicleReportPage.StartTimeCellTemplate).GetTypeInfo().Assembly));
                // The recorded position is the one reported if the reference cannot be resolved.
                _XamlServiceProvider_16.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(468, 49)));
                // Resolve the named element now. Without this result the command binding would
                // fall back to the cell's own binding context, where the command path would
                // probably not resolve.
                object _BindingExtension_2_BindingExtension_Path_value = _ReferenceExtension_1.ProvideValue(_XamlServiceProvider_16);
                // Source must be set before the BindingBase is built on the next line, because the
                // built binding takes its settings from the extension at that moment.
                _BindingExtension_2.Source = _BindingExtension_2_BindingExtension_Path_value;
                // The binding extensions are asked for their value with a null service provider.
                // Only the resource and reference lookups in this method are given one.
                global::Xamarin.Forms.BindingBase _TapGestureRecognizer_4_Command_bindingbase = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)_BindingExtension_2).ProvideValue(null);
                _TapGestureRecognizer_4.SetBinding(global::Xamarin.Forms.TapGestureRecognizer.CommandProperty, _TapGestureRecognizer_4_Command_bindingbase);
                // The command parameter has no explicit source, so it reads OrderNumber from the
                // cell's binding context, which is the row item the template is applied to.
                _BindingExtension_3.Path = "OrderNumber";
                global::Xamarin.Forms.BindingBase _TapGestureRecognizer_4_CommandParameter_bindingbase = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)_BindingExtension_3).ProvideValue(null);
                _TapGestureRecognizer_4.SetBinding(global::Xamarin.Forms.TapGestureRecognizer.CommandParameterProperty, _TapGestureRecognizer_4_CommandParameter_bindingbase);
                // A single tap is enough to run the command. Its parameter is the row's current
                // OrderNumber at tap time, because it is a live binding.
                _TapGestureRecognizer_4.NumberOfTapsRequired = 1;
                // The recognizer sits on the stack, not on either label, so a tap anywhere in the
                // cell, including the spacing between labels, triggers it.
                _StackLayout_15.GestureRecognizers.Add(_TapGestureRecognizer_4);
                // From here the same service-provider pattern repeats once for each remaining
                // lookup. Only the ancestor array, the target property and the source position
                // change.
                _StaticResourceExtension_5.Key = "FontSize10";
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider _XamlServiceProvider_25 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider _IServiceProvider_26 = _XamlServiceProvider_25;
                global::System.Type _IProvideValueTarget_27 = typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget);
                int _parentValues_length_29;
                // Two local ancestors this time, the label and the stack, so the outer values are
                // copied starting at index 2.
                object[] _parentValues_25_28 = new object[(_parentValues_length_29 = parentValues.Length) + 2];
                global::System.Array.Copy(parentValues, 0, _parentValues_25_28, 2, _parentValues_length_29);
                _parentValues_25_28[0] = _Label_9;
                _parentValues_25_28[1] = _StackLayout_15;
                // The target is the bindable FontSize property of the label, so the lookup knows
                // which property will receive the value.
                global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider _SimpleValueTargetProvider_30 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(_parentValues_25_28, global::Xamarin.Forms.Label.FontSizeProperty, _namescope_0);
                object _IProvideValueTarget_28 = _SimpleValueTargetProvider_30;
                _IServiceProvider_26.Add(_IProvideValueTarget_27, _SimpleValueTargetProvider_30);
                _XamlServiceProvider_25.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), _IProvideValueTarget_28);
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider _XamlServiceProvider_31 = _XamlServiceProvider_25;
                global::System.Type _IXamlTypeResolver_32 = typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver);
                global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver _XmlNamespaceResolver_33 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
                _XmlNamespaceResolver_33.Add("", "http://xamarin.com/schemas/2014/forms");
                _XmlNamespaceResolver_33.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
                _XmlNamespaceResolver_33.Add("checkbox", "clr-namespace:Syncfusion.XForms.Buttons;assembly=Syncfusion.Buttons.XForms");
                _XmlNamespaceResolver_33.Add("controls", "clr-namespace:BriviRel.Core.Controls");
                _XmlNamespaceResolver_33.Add("effects", "clr-namespace:BriviRel.Core.Effects");
                _XmlNamespaceResolver_33.Add("ffImage", "clr-namespace:FFImageLoading.Forms;assembly=FFImageLoading.Forms");
                _XmlNamespaceResolver_33.Add("ffsvg", "clr-namespace:FFImageLoading.Svg.Forms;assembly=FFImageLoading.Svg.Forms");
                _XmlNamespaceResolver_33.Add("fontawesome", "clr-namespace:FontAwesome;assembly=BriviRel.Utilities");
                _XmlNamespaceResolver_33.Add("i18n", "clr-namespace:BriviRel.Core.Helpers;assembly=BriviRel.Core");
                _XmlNamespaceResolver_33.Add("local", "clr-namespace:BriviRel.Core");
                _XmlNamespaceResolver_33.Add("local1", "clr-namespace:BriviRel.Core.Views");
                _XmlNamespaceResolver_33.Add("locals", "clr-namespace:BriviRel.Controls");
                _XmlNamespaceResolver_33.Add("sharpnado", "clr-namespace:Sharpnado.MaterialFrame;assembly=Sharpnado.MaterialFrame");
                _XmlNamespaceResolver_33.Add("syncDataGrid", "clr-namespace:Syncfusion.SfDataGrid.XForms;assembly=Syncfusion.SfDataGrid.XForms");
                _XamlServiceProvider_31.Add(_IXamlTypeResolver_32, new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(_XmlNamespaceResolver_33, typeof(global::BriviRel.Core.Views.StopParkingVehicleReportPage.StartTimeCellTemplate).GetTypeInfo().Assembly));
                _XamlServiceProvider_25.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(473, 45)));
                // A static resource is looked up once, at build time. A later change to FontSize10
                // in the resource dictionaries does not affect cells that already exist.
                object _Label_9_FontSize_value = _StaticResourceExtension_5.ProvideValue(_XamlServiceProvider_25);
                // The unboxing cast requires the resource to be a double. An int or string
                // resource under this key throws InvalidCastException here.
                _Label_9.FontSize = (double)_Label_9_FontSize_value;
                // Both labels fill and expand horizontally, so they share the cell width and
                // centered text lines up across the two rows.
                _Label_9.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
                // The converter turns StartTime into the text of the first label. What format it
                // produces lives in the TimeConverter resource, not here.
                _StaticResourceExtension_6.Key = "TimeConverter";
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider _XamlServiceProvider_34 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider _IServiceProvider_35 = _XamlServiceProvider_34;
                global::System.Type _IProvideValueTarget_36 = typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget);
                int _parentValues_length_38;
                object[] _parentValues_34_37 = new object[(_parentValues_length_38 = parentValues.Length) + 3];
                global::System.Array.Copy(parentValues, 0, _parentValues_34_37, 3, _parentValues_length_38);
                _parentValues_34_37[0] = _BindingExtension_7;
                _parentValues_34_37[1] = _Label_9;
                _parentValues_34_37[2] = _StackLayout_15;
                // The target is the Converter property of the binding extension, found by
                // reflection, with the binding, its label and the stack as the three nearest
                // ancestors.
                global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider _SimpleValueTargetProvider_39 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(_parentValues_34_37, typeof(global::Xamarin.Forms.Xaml.BindingExtension).GetRuntimeProperty("Converter"), _namescope_0);
                object _IProvideValueTarget_37 = _SimpleValueTargetProvider_39;
                _IServiceProvider_35.Add(_IProvideValueTarget_36, _SimpleValueTargetProvider_39);
                _XamlServiceProvider_34.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), _IProvideValueTarget_37);
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider _XamlServiceProvider_40 = _XamlServiceProvider_34;
                global::System.Type _IXamlTypeResolver_41 = typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver);
                global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver _XmlNamespaceResolver_42 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
                _XmlNamespaceResolver_42.Add("", "http://xamarin.com/schemas/2014/forms");
                _XmlNamespaceResolver_42.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
                _XmlNamespaceResolver_42.Add("checkbox", "clr-namespace:Syncfusion.XForms.Buttons;assembly=Syncfusion.Buttons.XForms");
                _XmlNamespaceResolver_42.Add("controls", "clr-namespace:BriviRel.Core.Controls");
                _XmlNamespaceResolver_42.Add("effects", "clr-namespace:BriviRel.Core.Effects");
                _XmlNamespaceResolver_42.Add("ffImage", "clr-namespace:FFImageLoading.Forms;assembly=FFImageLoading.Forms");
                _XmlNamespaceResolver_42.Add("ffsvg", "clr-namespace:FFImageLoading.Svg.Forms;assembly=FFImageLoading.Svg.Forms");
                _XmlNamespaceResolver_42.Add("fontawesome", "clr-namespace:FontAwesome;assembly=BriviRel.Utilities");
                _XmlNamespaceResolver_42.Add("i18n", "clr-namespace:BriviRel.Core.Helpers;assembly=BriviRel.Core");
                _XmlNamespaceResolver_42.Add("local", "clr-namespace:BriviRel.Core");
                _XmlNamespaceResolver_42.Add("local1", "clr-namespace:BriviRel.Core.Views");
                _XmlNamespaceResolver_42.Add("locals", "clr-namespace:BriviRel.Controls");
                _XmlNamespaceResolver_42.Add("sharpnado", "clr-namespace:Sharpnado.MaterialFrame;assembly=Sharpnado.MaterialFrame");
                _XmlNamespaceResolver_42.Add("syncDataGrid", "clr-namespace:Syncfusion.SfDataGrid.XForms;assembly=Syncfusion.SfDataGrid.XForms");
                _XamlServiceProvider_40.Add(_IXamlTypeResolver_41, new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(_XmlNamespaceResolver_42, typeof(global::BriviRel.Core.Views.StopParkingVehicleReportPage.StartTimeCellTemplate).GetTypeInfo().Assembly));
                _XamlServiceProvider_34.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(475, 45)));
                // The converter must be resolved and assigned before the BindingBase is built,
                // because the built binding takes the converter that is set at that point.
                object _BindingExtension_7_Converter_value = _StaticResourceExtension_6.ProvideValue(_XamlServiceProvider_34);
                // The cast throws if the TimeConverter resource is not an IValueConverter.
                _BindingExtension_7.Converter = (global::Xamarin.Forms.IValueConverter)_BindingExtension_7_Converter_value;
                // Both labels bind to the same StartTime path and differ only in converter, so the
                // value is shown twice, formatted two ways.
                _BindingExtension_7.Path = "StartTime";
                // The label's Text follows the row's StartTime. It is converted again whenever the
                // row item raises a change for that property.
                global::Xamarin.Forms.BindingBase _Label_9_Text_bindingbase = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)_BindingExtension_7).ProvideValue(null);
                _Label_9.SetBinding(global::Xamarin.Forms.Label.TextProperty, _Label_9_Text_bindingbase);
                // PrimaryColor is a dynamic resource. Unlike the static lookups above, it stays
                // linked to the key.
                _DynamicResourceExtension_8.Key = "PrimaryColor";
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider _XamlServiceProvider_43 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider _IServiceProvider_44 = _XamlServiceProvider_43;
                global::System.Type _IProvideValueTarget_45 = typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget);
                int _parentValues_length_47;
                object[] _parentValues_43_46 = new object[(_parentValues_length_47 = parentValues.Length) + 2];
                global::System.Array.Copy(parentValues, 0, _parentValues_43_46, 2, _parentValues_length_47);
                _parentValues_43_46[0] = _Label_9;
                _parentValues_43_46[1] = _StackLayout_15;
                // The target here is TextColorProperty, which the dynamic lookup will later attach
                // to.
                global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider _SimpleValueTargetProvider_48 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(_parentValues_43_46, global::Xamarin.Forms.Label.TextColorProperty, _namescope_0);
                object _IProvideValueTarget_46 = _SimpleValueTargetProvider_48;
                _IServiceProvider_44.Add(_IProvideValueTarget_45, _SimpleValueTargetProvider_48);
                _XamlServiceProvider_43.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), _IProvideValueTarget_46);
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider _XamlServiceProvider_49 = _XamlServiceProvider_43;
                global::System.Type _IXamlTypeResolver_50 = typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver);
                global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver _XmlNamespaceResolver_51 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
                _XmlNamespaceResolver_51.Add("", "http://xamarin.com/schemas/2014/forms");
                _XmlNamespaceResolver_51.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
                _XmlNamespaceResolver_51.Add("checkbox", "clr-namespace:Syncfusion.XForms.Buttons;assembly=Syncfusion.Buttons.XForms");
                _XmlNamespaceResolver_51.Add("controls", "clr-namespace:BriviRel.Core.Controls");
                _XmlNamespaceResolver_51.Add("effects", "clr-namespace:BriviRel.Core.Effects");
                _XmlNamespaceResolver_51.Add("ffImage", "clr-namespace:FFImageLoading.Forms;assembly=FFImageLoading.Forms");
                _XmlNamespaceResolver_51.Add("ffsvg", "clr-namespace:FFImageLoading.Svg.Forms;assembly=FFImageLoading.Svg.Forms");
                _XmlNamespaceResolver_51.Add("fontawesome", "clr-namespace:FontAwesome;assembly=BriviRel.Utilities");
                _XmlNamespaceResolver_51.Add("i18n", "clr-namespace:BriviRel.Core.Helpers;assembly=BriviRel.Core");
                _XmlNamespaceResolver_51.Add("local", "clr-namespace:BriviRel.Core");
                _XmlNamespaceResolver_51.Add("local1", "clr-namespace:BriviRel.Core.Views");
                _XmlNamespaceResolver_51.Add("locals", "clr-namespace:BriviRel.Controls");
                _XmlNamespaceResolver_51.Add("sharpnado", "clr-namespace:Sharpnado.MaterialFrame;assembly=Sharpnado.MaterialFrame");
                _XmlNamespaceResolver_51.Add("syncDataGrid", "clr-namespace:Syncfusion.SfDataGrid.XForms;assembly=Syncfusion.SfDataGrid.XForms");
                _XamlServiceProvider_49.Add(_IXamlTypeResolver_50, new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(_XmlNamespaceResolver_51, typeof(global::BriviRel.Core.Views.StopParkingVehicleReportPage.StartTimeCellTemplate).GetTypeInfo().Assembly));
                _XamlServiceProvider_43.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(476, 45)));
                // The extension returns only a DynamicResource holder carrying the key, not a
                // color. The actual value is resolved on the label.
                global::Xamarin.Forms.Internals.DynamicResource _Label_9_Tuple = (global::Xamarin.Forms.Internals.DynamicResource)_DynamicResourceExtension_8.ProvideValue(_XamlServiceProvider_43);
                // Linking by key means the label's text color updates whenever PrimaryColor is
                // replaced in the resources. If the key is absent, the label keeps its default
                // color.
                _Label_9.SetDynamicResource(global::Xamarin.Forms.Label.TextColorProperty, _Label_9_Tuple.Key);
                // With both labels expanding vertically, the stack's height is split between them.
                // That is what lets the alignments below pull the text toward the middle.
                _Label_9.VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
                // The string goes through TextAlignmentConverter with invariant culture, so the
                // name Center is parsed the same way on every device locale.
                _Label_9.XAlign = (global::Xamarin.Forms.TextAlignment)new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center");
                // The first label's text sits at the bottom of its half and the second label's
                // text at the top of its half, so the time and date meet near the middle of the
                // cell.
                _Label_9.YAlign = (global::Xamarin.Forms.TextAlignment)new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("End");
                // Children are added in order, so the time label appears above the date label in
                // the vertical stack.
                _StackLayout_15.Children.Add(_Label_9);
                // The second label repeats the first label's setup with its own extension
                // instances, so the two can be changed independently.
                _StaticResourceExtension_10.Key = "FontSize10";
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider _XamlServiceProvider_52 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider _IServiceProvider_53 = _XamlServiceProvider_52;
                global::System.Type _IProvideValueTarget_54 = typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget);
                int _parentValues_length_56;
                object[] _parentValues_52_55 = new object[(_parentValues_length_56 = parentValues.Length) + 2];
                global::System.Array.Copy(parentValues, 0, _parentValues_52_55, 2, _parentValues_length_56);
                _parentValues_52_55[0] = _Label_14;
                _parentValues_52_55[1] = _StackLayout_15;
                // A separate provider is built here because its ancestor array must name the
                // second label, not the first.
                global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider _SimpleValueTargetProvider_57 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(_parentValues_52_55, global::Xamarin.Forms.Label.FontSizeProperty, _namescope_0);
                object _IProvideValueTarget_55 = _SimpleValueTargetProvider_57;
                _IServiceProvider_53.Add(_IProvideValueTarget_54, _SimpleValueTargetProvider_57);
                _XamlServiceProvider_52.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), _IProvideValueTarget_55);
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider _XamlServiceProvider_58 = _XamlServiceProvider_52;
                global::System.Type _IXamlTypeResolver_59 = typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver);
                global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver _XmlNamespaceResolver_60 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
                _XmlNamespaceResolver_60.Add("", "http://xamarin.com/schemas/2014/forms");
                _XmlNamespaceResolver_60.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
                _XmlNamespaceResolver_60.Add("checkbox", "clr-namespace:Syncfusion.XForms.Buttons;assembly=Syncfusion.Buttons.XForms");
                _XmlNamespaceResolver_60.Add("controls", "clr-namespace:BriviRel.Core.Controls");
                _XmlNamespaceResolver_60.Add("effects", "clr-namespace:BriviRel.Core.Effects");
                _XmlNamespaceResolver_60.Add("ffImage", "clr-namespace:FFImageLoading.Forms;assembly=FFImageLoading.Forms");
                _XmlNamespaceResolver_60.Add("ffsvg", "clr-namespace:FFImageLoading.Svg.Forms;assembly=FFImageLoading.Svg.Forms");
                _XmlNamespaceResolver_60.Add("fontawesome", "clr-namespace:FontAwesome;assembly=BriviRel.Utilities");
                _XmlNamespaceResolver_60.Add("i18n", "clr-namespace:BriviRel.Core.Helpers;assembly=BriviRel.Core");
                _XmlNamespaceResolver_60.Add("local", "clr-namespace:BriviRel.Core");
                _XmlNamespaceResolver_60.Add("local1", "clr-namespace:BriviRel.Core.Views");
                _XmlNamespaceResolver_60.Add("locals", "clr-namespace:BriviRel.Controls");
                _XmlNamespaceResolver_60.Add("sharpnado", "clr-namespace:Sharpnado.MaterialFrame;assembly=Sharpnado.MaterialFrame");
                _XmlNamespaceResolver_60.Add("syncDataGrid", "clr-namespace:Syncfusion.SfDataGrid.XForms;assembly=Syncfusion.SfDataGrid.XForms");
                _XamlServiceProvider_58.Add(_IXamlTypeResolver_59, new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(_XmlNamespaceResolver_60, typeof(global::BriviRel.Core.Views.StopParkingVehicleReportPage.StartTimeCellTemplate).GetTypeInfo().Assembly));
                _XamlServiceProvider_52.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(481, 45)));
                // Same once-only lookup as the first label. The cast below requires FontSize10 to
                // be a double.
                object _Label_14_FontSize_value = _StaticResourceExtension_10.ProvideValue(_XamlServiceProvider_52);
                _Label_14.FontSize = (double)_Label_14_FontSize_value;
                _Label_14.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
                // The second label uses DateConverter on the same StartTime value, so it shows the
                // date part while the first shows the time.
                _StaticResourceExtension_11.Key = "DateConverter";
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider _XamlServiceProvider_61 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider _IServiceProvider_62 = _XamlServiceProvider_61;
                global::System.Type _IProvideValueTarget_63 = typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget);
                int _parentValues_length_65;
                object[] _parentValues_61_64 = new object[(_parentValues_length_65 = parentValues.Length) + 3];
                global::System.Array.Copy(parentValues, 0, _parentValues_61_64, 3, _parentValues_length_65);
                _parentValues_61_64[0] = _BindingExtension_12;
                _parentValues_61_64[1] = _Label_14;
                _parentValues_61_64[2] = _StackLayout_15;
                // The ancestor order is the binding, then the second label, then the stack,
                // mirroring the first label's converter lookup.
                global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider _SimpleValueTargetProvider_66 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(_parentValues_61_64, typeof(global::Xamarin.Forms.Xaml.BindingExtension).GetRuntimeProperty("Converter"), _namescope_0);
                object _IProvideValueTarget_64 = _SimpleValueTargetProvider_66;
                _IServiceProvider_62.Add(_IProvideValueTarget_63, _SimpleValueTargetProvider_66);
                _XamlServiceProvider_61.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), _IProvideValueTarget_64);
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider _XamlServiceProvider_67 = _XamlServiceProvider_61;
                global::System.Type _IXamlTypeResolver_68 = typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver);
                global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver _XmlNamespaceResolver_69 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
                _XmlNamespaceResolver_69.Add("", "http://xamarin.com/schemas/2014/forms");
                _XmlNamespaceResolver_69.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
                _XmlNamespaceResolver_69.Add("checkbox", "clr-namespace:Syncfusion.XForms.Buttons;assembly=Syncfusion.Buttons.XForms");
                _XmlNamespaceResolver_69.Add("controls", "clr-namespace:BriviRel.Core.Controls");
                _XmlNamespaceResolver_69.Add("effects", "clr-namespace:BriviRel.Core.Effects");
                _XmlNamespaceResolver_69.Add("ffImage", "clr-namespace:FFImageLoading.Forms;assembly=FFImageLoading.Forms");
                _XmlNamespaceResolver_69.Add("ffsvg", "clr-namespace:FFImageLoading.Svg.Forms;assembly=FFImageLoading.Svg.Forms");
                _XmlNamespaceResolver_69.Add("fontawesome", "clr-namespace:FontAwesome;assembly=BriviRel.Utilities");
                _XmlNamespaceResolver_69.Add("i18n", "clr-namespace:BriviRel.Core.Helpers;assembly=BriviRel.Core");
                _XmlNamespaceResolver_69.Add("local", "clr-namespace:BriviRel.Core");
                _XmlNamespaceResolver_69.Add("local1", "clr-namespace:BriviRel.Core.Views");
                _XmlNamespaceResolver_69.Add("locals", "clr-namespace:BriviRel.Controls");
                _XmlNamespaceResolver_69.Add("sharpnado", "clr-namespace:Sharpnado.MaterialFrame;assembly=Sharpnado.MaterialFrame");
                _XmlNamespaceResolver_69.Add("syncDataGrid", "clr-namespace:Syncfusion.SfDataGrid.XForms;assembly=Syncfusion.SfDataGrid.XForms");
                _XamlServiceProvider_67.Add(_IXamlTypeResolver_68, new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(_XmlNamespaceResolver_69, typeof(global::BriviRel.Core.Views.StopParkingVehicleReportPage.StartTimeCellTemplate).GetTypeInfo().Assembly));
                _XamlServiceProvider_61.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(483, 45)));
                // The converter is resolved and assigned before the binding is built. The cast
                // below throws if the resource is not an IValueConverter.
                object _BindingExtension_12_Converter_value = _StaticResourceExtension_11.ProvideValue(_XamlServiceProvider_61);
                _BindingExtension_12.Converter = (global::Xamarin.Forms.IValueConverter)_BindingExtension_12_Converter_value;
                // The path is set after the converter. The order of these two setters does not
                // matter, as long as both happen before the BindingBase is built.
                _BindingExtension_12.Path = "StartTime";
                global::Xamarin.Forms.BindingBase _Label_14_Text_bindingbase = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)_BindingExtension_12).ProvideValue(null);
                _Label_14.SetBinding(global::Xamarin.Forms.Label.TextProperty, _Label_14_Text_bindingbase);
                // The same PrimaryColor key keeps both labels the same color, and both follow any
                // runtime change to that resource.
                _DynamicResourceExtension_13.Key = "PrimaryColor";
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider _XamlServiceProvider_70 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider _IServiceProvider_71 = _XamlServiceProvider_70;
                global::System.Type _IProvideValueTarget_72 = typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget);
                int _parentValues_length_74;
                object[] _parentValues_70_73 = new object[(_parentValues_length_74 = parentValues.Length) + 2];
                global::System.Array.Copy(parentValues, 0, _parentValues_70_73, 2, _parentValues_length_74);
                _parentValues_70_73[0] = _Label_14;
                _parentValues_70_73[1] = _StackLayout_15;
                global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider _SimpleValueTargetProvider_75 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(_parentValues_70_73, global::Xamarin.Forms.Label.TextColorProperty, _namescope_0);
                object _IProvideValueTarget_73 = _SimpleValueTargetProvider_75;
                _IServiceProvider_71.Add(_IProvideValueTarget_72, _SimpleValueTargetProvider_75);
                _XamlServiceProvider_70.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), _IProvideValueTarget_73);
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider _XamlServiceProvider_76 = _XamlServiceProvider_70;
                global::System.Type _IXamlTypeResolver_77 = typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver);
                global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver _XmlNamespaceResolver_78 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
                _XmlNamespaceResolver_78.Add("", "http://xamarin.com/schemas/2014/forms");
                _XmlNamespaceResolver_78.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
                _XmlNamespaceResolver_78.Add("checkbox", "clr-namespace:Syncfusion.XForms.Buttons;assembly=Syncfusion.Buttons.XForms");
                _XmlNamespaceResolver_78.Add("controls", "clr-namespace:BriviRel.Core.Controls");
                _XmlNamespaceResolver_78.Add("effects", "clr-namespace:BriviRel.Core.Effects");
                _XmlNamespaceResolver_78.Add("ffImage", "clr-namespace:FFImageLoading.Forms;assembly=FFImageLoading.Forms");
                _XmlNamespaceResolver_78.Add("ffsvg", "clr-namespace:FFImageLoading.Svg.Forms;assembly=FFImageLoading.Svg.Forms");
                _XmlNamespaceResolver_78.Add("fontawesome", "clr-namespace:FontAwesome;assembly=BriviRel.Utilities");
                _XmlNamespaceResolver_78.Add("i18n", "clr-namespace:BriviRel.Core.Helpers;assembly=BriviRel.Core");
                _XmlNamespaceResolver_78.Add("local", "clr-namespace:BriviRel.Core");
                _XmlNamespaceResolver_78.Add("local1", "clr-namespace:BriviRel.Core.Views");
                _XmlNamespaceResolver_78.Add("locals", "clr-namespace:BriviRel.Controls");
                _XmlNamespaceResolver_78.Add("sharpnado", "clr-namespace:Sharpnado.MaterialFrame;assembly=Sharpnado.MaterialFrame");
                _XmlNamespaceResolver_78.Add("syncDataGrid", "clr-namespace:Syncfusion.SfDataGrid.XForms;assembly=Syncfusion.SfDataGrid.XForms");
                _XamlServiceProvider_76.Add(_IXamlTypeResolver_77, new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(_XmlNamespaceResolver_78, typeof(global::BriviRel.Core.Views.StopParkingVehicleReportPage.StartTimeCellTemplate).GetTypeInfo().Assembly));
                _XamlServiceProvider_70.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(484, 45)));
                // As with the first label, only the key is taken from the holder and linked to the
                // label's text color.
                global::Xamarin.Forms.Internals.DynamicResource _Label_14_Tuple = (global::Xamarin.Forms.Internals.DynamicResource)_DynamicResourceExtension_13.ProvideValue(_XamlServiceProvider_70);
                _Label_14.SetDynamicResource(global::Xamarin.Forms.Label.TextColorProperty, _Label_14_Tuple.Key);
                // Matches the first label's vertical fill, so each label gets an equal share of
                // the stack's height.
                _Label_14.VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
                _Label_14.XAlign = (global::Xamarin.Forms.TextAlignment)new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center");
                // Start keeps the date at the top of its half, directly under the time label,
                // whose text sits at the bottom of its half.
                _Label_14.YAlign = (global::Xamarin.Forms.TextAlignment)new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Start");
                // The date label is the last child, so it renders below the time label.
                _StackLayout_15.Children.Add(_Label_14);
                // The stack carries the gesture recognizer, the local name scope and both labels,
                // so the returned object is a complete cell. The cell's binding context is applied
                // to it from outside.
                return _StackLayout_15;
            }
        }
    }
}
