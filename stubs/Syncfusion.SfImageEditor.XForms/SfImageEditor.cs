// Stand-in for Syncfusion.SfImageEditor.XForms (not served by any registry here): SfImageEditor, a
// view holding the image Source. Save() raises ImageSaving (cancellable, with a stream of the source
// image when it is a file or stream source) and then ImageSaved with the file location; no editing
// or drawing is done.
using System;
using System.IO;
using System.Threading;
using Xamarin.Forms;

namespace Syncfusion.SfImageEditor.XForms
{
    public class SfImageEditor : View
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(SfImageEditor), null);

        public event EventHandler<ImageSavingEventArgs> ImageSaving;

        public event EventHandler<ImageSavedEventArgs> ImageSaved;

        [TypeConverter(typeof(ImageSourceConverter))]
        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public void Save()
        {
            using (var stream = OpenSource())
            {
                var saving = new ImageSavingEventArgs(stream);
                ImageSaving?.Invoke(this, saving);
                if (saving.Cancel)
                {
                    return;
                }
            }
            ImageSaved?.Invoke(this, new ImageSavedEventArgs((Source as FileImageSource)?.File));
        }

        private Stream OpenSource()
        {
            if (Source is FileImageSource file && File.Exists(file.File))
            {
                return File.OpenRead(file.File);
            }
            if (Source is StreamImageSource streamSource && streamSource.Stream != null)
            {
                return streamSource.Stream(CancellationToken.None).GetAwaiter().GetResult();
            }
            return null;
        }
    }

    public class ImageSavingEventArgs : EventArgs
    {
        public ImageSavingEventArgs(Stream stream)
        {
            Stream = stream;
        }

        public Stream Stream { get; }

        public bool Cancel { get; set; }
    }

    public class ImageSavedEventArgs : EventArgs
    {
        public ImageSavedEventArgs(string location)
        {
            Location = location;
        }

        public string Location { get; }
    }
}
