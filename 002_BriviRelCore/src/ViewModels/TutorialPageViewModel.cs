/*
 * Reads the "Helper" parameter once in Initialize into PageCarouselData and resets Position, which
 * the carousel follows.
 */
using System.Collections.Generic;
using BriviRel.Entities;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    /// <summary>The tutorial of a help topic ("Helper"): its images, shown one by one from the first.</summary>
    public class TutorialPageViewModel : ViewModelBase
    {
        public TutorialPageViewModel(INavigationService navigationService) : base(navigationService) { }

        private List<string> pageCarouselData = new List<string>();
        public List<string> PageCarouselData
        {
            get => pageCarouselData;
            set => SetProperty(ref pageCarouselData, value);
        }

        private int position;
        /// <summary>The image shown.</summary>
        public int Position
        {
            get => position;
            set => SetProperty(ref position, value);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // Without a HelperResponse under "Helper" the empty list and position 0 stay.
            if (parameters.TryGetValue("Helper", out HelperResponse helper))
            {
                // A topic with no images gives an empty list, never null, so the carousel binding
                // always has a list.
                PageCarouselData = helper.Images ?? new List<string>();
                // Resets to the first image, index 0.
                Position = 0;
            }
        }
    }
}
