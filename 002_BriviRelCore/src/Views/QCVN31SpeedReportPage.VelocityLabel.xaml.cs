namespace BriviRel.Core.Views {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    public partial class QCVN31SpeedReportPage : ContentPage {
        
        private Label CreateVelocityLabel() {
            var speed = new Label();
            // The unboxing cast throws if the key is found in neither dictionary, because
            // FindStaticResource then returns null.
            speed.FontSize = (double)FindStaticResource("FontSize10");
            speed.HorizontalOptions = LayoutOptions.StartAndExpand;
            speed.HorizontalTextAlignment = TextAlignment.Start;
            speed.SetBinding(Label.TextProperty, "Velocities");
            speed.VerticalOptions = LayoutOptions.CenterAndExpand;
            speed.VerticalTextAlignment = TextAlignment.Center;
#pragma warning disable CS0618
            speed.XAlign = TextAlignment.Start;
            speed.YAlign = TextAlignment.Center;
#pragma warning restore CS0618
            return speed;
        }
        
        /// <summary>
        /// The page's resources win over the application's; null when neither has the key.
        /// </summary>
        private object FindStaticResource(string key) {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
