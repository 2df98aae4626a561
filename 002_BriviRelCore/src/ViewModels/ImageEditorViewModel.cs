using System;
using System.IO;
using System.Windows.Input;
using BriviRel.Core.Resources;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.SfImageEditor.XForms;
using Xamarin.Forms;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// Edits an image of the app's files (ImageEditorPage); saving writes the edited image as a copy
    /// beside it, the original kept.
    /// </summary>
    public class ImageEditorViewModel : ViewModelBase
    {
        private string file;

        public ImageEditorViewModel(INavigationService navigationService) : base(navigationService)
        {
            ImageSavingCommand = new DelegateCommand<ImageSavingEventArgs>(SaveCopy);
            ImageSavedCommand = new DelegateCommand<ImageSavedEventArgs>(args => DisplayMessage.ShowMessageSuccess(MobileResource.Camera_Message_SaveImageSuccess));
        }

        public ICommand ImageSavingCommand { get; }

        public ICommand ImageSavedCommand { get; }

        private ImageSource image;
        public ImageSource Image { get => image; set => SetProperty(ref image, value); }

        /// <summary>The edited copy last saved.</summary>
        public string SavedFile { get; private set; }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            if (parameters.TryGetValue("Image", out string path) && File.Exists(path))
            {
                file = path;
                Image = ImageSource.FromFile(path);
            }
        }

        /// <summary>The editor hands the edited image: it is written as a copy, and the editor does not overwrite the original.</summary>
        private void SaveCopy(ImageSavingEventArgs args)
        {
            if (args?.Stream == null || file == null)
            {
                return;
            }
            args.Cancel = true;
            var copy = Path.Combine(Path.GetDirectoryName(file), $"{Path.GetFileNameWithoutExtension(file)}_edited_{DateTime.Now:yyyyMMddHHmmss}{Path.GetExtension(file)}");
            using (var output = File.Create(copy))
            {
                args.Stream.CopyTo(output);
            }
            SavedFile = copy;
            DisplayMessage.ShowMessageSuccess(MobileResource.Camera_Message_SaveImageSuccess);
        }
    }
}
