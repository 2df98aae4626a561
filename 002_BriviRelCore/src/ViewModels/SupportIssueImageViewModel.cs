using System.Collections.ObjectModel;
using System.Linq;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Essentials;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// Base of the support pages that carry photos: the photos chosen for a request (at most
    /// MaxImage) and the look at a photo of an issue.
    /// </summary>
    public class SupportIssueImageViewModel : ViewModelBase
    {
        /// <summary>How many photos a request may carry.</summary>
        public const int MaxImage = 5;

        public SupportIssueImageViewModel(INavigationService navigationService) : base(navigationService)
        {
            SelectImageCommand = new DelegateCommand(SelectImage);
            DeleteImageCommand = new DelegateCommand<string>(DeleteImage);
            ViewImageCommand = new DelegateCommand<string>(ViewImage);
        }

        private ObservableCollection<string> listPhotoPath = new ObservableCollection<string>();
        /// <summary>The files of the photos chosen.</summary>
        public ObservableCollection<string> ListPhotoPath
        {
            get => listPhotoPath;
            set => SetProperty(ref listPhotoPath, value);
        }

        private string currentCountImage = $"0/{MaxImage}";
        /// <summary>The photos chosen out of the most allowed, e.g. "2/5".</summary>
        public string CurrentCountImage
        {
            get => currentCountImage;
            set => SetProperty(ref currentCountImage, value);
        }

        private string selectedImage;
        /// <summary>The photo of an issue being looked at.</summary>
        public string SelectedImage
        {
            get => selectedImage;
            set => SetProperty(ref selectedImage, value);
        }

        public DelegateCommand SelectImageCommand { get; }

        public DelegateCommand<string> DeleteImageCommand { get; }

        public DelegateCommand<string> ViewImageCommand { get; }

        /// <summary>Picks a photo from the phone's gallery, unless the request carries the most allowed.</summary>
        private void SelectImage()
        {
            SafeExecute(async () =>
            {
                if (ListPhotoPath.Count >= MaxImage)
                {
                    DisplayMessage.ShowMessageError($"Chỉ được chọn tối đa {MaxImage} ảnh", 5000);
                    return;
                }
                var photo = await MediaPicker.PickPhotoAsync();
                if (photo != null && !string.IsNullOrEmpty(photo.FullPath))
                {
                    ListPhotoPath.Add(photo.FullPath);
                    UpdateCount();
                }
            });
        }

        private void DeleteImage(string path)
        {
            if (path != null && ListPhotoPath.Remove(path))
            {
                UpdateCount();
            }
        }

        private void ViewImage(string image)
        {
            SelectedImage = image;
        }

        private void UpdateCount() => CurrentCountImage = $"{ListPhotoPath.Count}/{MaxImage}";
    }
}
