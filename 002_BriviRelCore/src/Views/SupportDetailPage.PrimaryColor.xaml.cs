/*
 * Resolves the "PrimaryColor" resource, letting a value defined on this page override the
 * application-wide one.
 */
using System;

using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class SupportDetailPage : ContentPage
    {
        private Color GetPrimaryColor()
        {
            if (Resources != null && Resources.TryGetValue("PrimaryColor", out var pageColor))
            {
                return (Color)pageColor;
            }
            // Falls back to the application dictionary, whose indexer throws if the key is absent
            // there too.
            return (Color)Application.Current.Resources["PrimaryColor"];
        }
    }
}
