// Stand-in for PanCardView (CarouselView, CoverFlowView; not served by any registry here): an
// AbsoluteLayout that shows the card of the selected item, built from ItemTemplate, behind its other
// children (such as an IndicatorsControl). Swiping is the platform's; SelectedIndex moves the cards.
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace PanCardView
{
    /// <summary>
    /// Unlike PanCardView, whose view lets the user swipe between cards and updates SelectedIndex,
    /// this stub adds no gesture, so only code that sets SelectedIndex turns the card; IsCyclical
    /// is stored but never read.
    /// </summary>
    public class CarouselView : AbsoluteLayout
    {
        public static readonly BindableProperty IsCyclicalProperty =
            BindableProperty.Create(nameof(IsCyclical), typeof(bool), typeof(CarouselView), true);

        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselView),
                propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(CarouselView),
                propertyChanged: OnCardChanged);

        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(CarouselView), -1, BindingMode.TwoWay,
                propertyChanged: OnCardChanged);

        private View currentCard;

        public bool IsCyclical
        {
            get { return (bool)GetValue(IsCyclicalProperty); }
            set { SetValue(IsCyclicalProperty, value); }
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        internal int ItemsCount
        {
            get { return ItemsSource?.Cast<object>().Count() ?? 0; }
        }

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (CarouselView)bindable;
            if (oldValue is INotifyCollectionChanged oldCollection)
            {
                oldCollection.CollectionChanged -= view.OnCollectionChanged;
            }
            if (newValue is INotifyCollectionChanged newCollection)
            {
                newCollection.CollectionChanged += view.OnCollectionChanged;
            }
            view.ShowSelectedCard();
        }

        private static void OnCardChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((CarouselView)bindable).ShowSelectedCard();
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ShowSelectedCard();
        }

        private void ShowSelectedCard()
        {
            var items = ItemsSource?.Cast<object>().ToList();
            var count = items?.Count ?? 0;
            if (currentCard != null)
            {
                Children.Remove(currentCard);
                currentCard = null;
            }
            if (count == 0 || ItemTemplate == null)
            {
                return;
            }

            // An index out of range (such as the initial -1) shows the nearest card.
            var item = items[System.Math.Max(0, System.Math.Min(SelectedIndex, count - 1))];
            var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
            var content = template.CreateContent();
            currentCard = content is ViewCell cell ? cell.View : (View)content;
            currentCard.BindingContext = item;
            SetLayoutBounds(currentCard, new Rectangle(0, 0, 1, 1));
            SetLayoutFlags(currentCard, AbsoluteLayoutFlags.All);
            Children.Insert(0, currentCard);
        }
    }

    /// <summary>
    /// PanCardView draws the neighbouring cards at the sides here; this stub adds nothing, so it
    /// shows only the selected card, as CarouselView does.
    /// </summary>
    public class CoverFlowView : CarouselView
    {
    }
}
