using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;

namespace BriviRel.Core.GoogleMap.Behaviors
{
    /// <summary>Keeps the map's pins the same as a view model's collection of pins.</summary>
    public class BindingPinsBehavior : Behavior<Xamarin.Forms.GoogleMaps.Map>
    {
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(ObservableCollection<Pin>), typeof(BindingPinsBehavior), null,
                propertyChanged: (bindable, oldValue, newValue) => ((BindingPinsBehavior)bindable).OnValueChanged((ObservableCollection<Pin>)oldValue, (ObservableCollection<Pin>)newValue));

        private Xamarin.Forms.GoogleMaps.Map map;

        public ObservableCollection<Pin> Value
        {
            get => (ObservableCollection<Pin>)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        protected override void OnAttachedTo(Xamarin.Forms.GoogleMaps.Map bindable)
        {
            base.OnAttachedTo(bindable);
            map = bindable;
            // The behaviour takes the map's binding context, so {Binding Pins} finds the view model.
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnMapBindingContextChanged;
            Copy();
        }

        protected override void OnDetachingFrom(Xamarin.Forms.GoogleMaps.Map bindable)
        {
            bindable.BindingContextChanged -= OnMapBindingContextChanged;
            map = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnMapBindingContextChanged(object sender, System.EventArgs e) => BindingContext = map.BindingContext;

        private void OnValueChanged(ObservableCollection<Pin> oldValue, ObservableCollection<Pin> newValue)
        {
            if (oldValue != null)
            {
                oldValue.CollectionChanged -= OnCollectionChanged;
            }
            if (newValue != null)
            {
                newValue.CollectionChanged += OnCollectionChanged;
            }
            Copy();
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Copy();

        private void Copy()
        {
            if (map == null)
            {
                return;
            }
            map.Pins.Clear();
            foreach (var pin in Value ?? (IEnumerable<Pin>)new Pin[0])
            {
                map.Pins.Add(pin);
            }
        }
    }
}
