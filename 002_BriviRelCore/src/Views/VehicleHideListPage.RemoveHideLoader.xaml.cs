/*
 * Builds the tappable close icon shown for each hidden-vehicle entry and wires its tap to a remove
 * command. LoadDataTemplate creates a centered StackLayout, binds a TapGestureRecognizer to a
 * command on a named element's binding context, and adds a 25×25 icon. Its two lookup helpers scan
 * parentValues in order and return the first match.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BriviRel.Core.Views
{
    public partial class VehicleHideListPage : ContentPage
    {
        private sealed partial class RemoveHideTemplate
        {
            internal object LoadDataTemplate()
            {
                var __f = new Xamarin.Forms.StackLayout
                {
                };
                __f.Margin = new Xamarin.Forms.Thickness(0, 10, 0, 0); __f.HorizontalOptions = Xamarin.Forms.LayoutOptions.CenterAndExpand; __f.VerticalOptions = Xamarin.Forms.LayoutOptions.CenterAndExpand;
                { var __header = new TapGestureRecognizer
                {
                }; { var __binding = new Xamarin.Forms.Binding()
                {
                    Path = "BindingContext.SendRemoveHideCommand",
                    Source = FindByName("this"),
                }; __header.SetBinding(TapGestureRecognizer.CommandProperty, __binding); }; { var __binding = new Xamarin.Forms.Binding()
                {
                    Path = @".",
                }; __header.SetBinding(TapGestureRecognizer.CommandParameterProperty, __binding); }; __f.GestureRecognizers.Add(__header); }
                // If "DangerousColor" is found nowhere, FindResource returns null and this cast to
                // Color throws.
                __f.Children.Add(new BriviRel.Core.Controls.IconView
                {
                    Foreground = (Xamarin.Forms.Color)FindResource(@"DangerousColor"),
                    HeightRequest = 25,
                    HorizontalOptions = Xamarin.Forms.LayoutOptions.Center,
                    Source = "ic_close.png",
                    VerticalOptions = Xamarin.Forms.LayoutOptions.Center,
                    WidthRequest = 25,
                });
                return __f;
            }

            private object FindByName(string name)
            {
                foreach (var parent in parentValues)
                {
                    // Parents that are not BindableObjects or have no name scope are skipped. The
                    // search goes on to the next parent.
                    if (parent is BindableObject bindable)
                    {
                        var scope = NameScope.GetNameScope(bindable);
                        var found = scope?.FindByName(name);
                        if (found != null)
                        {
                            return found;
                        }
                    }
                }
                return null;
            }

            private object FindResource(string key)
            {
                // Element resources are tried first, in parentValues order. Application resources
                // are only the fallback after all of them miss.
                foreach (var parent in parentValues)
                {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                    {
                        return value;
                    }
                }
                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                {
                    return appValue;
                }
                return null;
            }
        }
    }
}
