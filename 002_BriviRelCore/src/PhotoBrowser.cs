using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace BriviRel.Core
{
    /// <summary>A photo that PhotoBrowser shows: its address, and an optional title and caption.</summary>
    public class Photo
    {
        public string URL { get; set; }

        public string Title { get; set; }

        public string Info { get; set; }
    }

    /// <summary>
    /// Shows photos full screen over the app, one at a time from StartIndex; the phone swipes
    /// between them. ActionButtonPressed gets the index of the photo shown.
    /// </summary>
    public class PhotoBrowser
    {
        private static Page shown;

        public List<Photo> Photos { get; set; } = new List<Photo>();

        public Action<int> ActionButtonPressed { get; set; }

        public int StartIndex { get; set; }

        public bool EnableGrid { get; set; }

        public void Show()
        {
            var carousel = new CarouselView
            {
                ItemsSource = Photos.Select(x => x.URL).ToList(),
                ItemTemplate = new DataTemplate(() =>
                {
                    var image = new Image { Aspect = Aspect.AspectFit };
                    image.SetBinding(Image.SourceProperty, ".");
                    return image;
                })
            };
            var close = new Button { Text = "✕", HorizontalOptions = LayoutOptions.End };
            close.Clicked += (sender, e) =>
            {
                if (ActionButtonPressed != null)
                {
                    ActionButtonPressed(carousel.Position);
                }
                else
                {
                    Close();
                }
            };
            shown = new ContentPage { BackgroundColor = Color.Black, Content = new StackLayout { Children = { close, carousel } } };
            carousel.Position = Math.Max(0, Math.Min(StartIndex, Photos.Count - 1));
            Application.Current.MainPage.Navigation.PushModalAsync(shown);
        }

        /// <summary>Closes the photos shown.</summary>
        public static void Close()
        {
            if (shown != null && Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() == shown)
            {
                Application.Current.MainPage.Navigation.PopModalAsync();
            }
            shown = null;
        }
    }
}
