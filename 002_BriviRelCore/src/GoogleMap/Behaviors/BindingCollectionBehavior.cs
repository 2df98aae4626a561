/*
 * Mirrors a view model's ObservableCollection into one of the Google map's collections. Whenever
 * the bound collection is replaced or raises CollectionChanged, or the behaviour attaches to a
 * map, the map's collection is cleared and refilled from it. Subclasses only choose which map
 * collection is the target.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;

namespace BriviRel.Core.GoogleMap.Behaviors
{
    /// <summary>Keeps one of the map's collections (chosen by the subclass) the same as a view model's collection.</summary>
    public abstract class BindingCollectionBehavior<T> : MapBehavior
    {
        /// <summary>
        /// Its change callback moves the CollectionChanged handler from the old collection to the
        /// new one, so only the bound collection drives the map.
        /// </summary>
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(ObservableCollection<T>), typeof(BindingCollectionBehavior<T>), null,
                propertyChanged: (bindable, oldValue, newValue) => ((BindingCollectionBehavior<T>)bindable).OnValueChanged((ObservableCollection<T>)oldValue, (ObservableCollection<T>)newValue));

        public ObservableCollection<T> Value
        {
            get => (ObservableCollection<T>)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        /// <summary>The map's collection that follows Value.</summary>
        protected abstract ObservableCollection<T> Target(Xamarin.Forms.GoogleMaps.Map map);

        protected override void OnAttachedTo(Xamarin.Forms.GoogleMaps.Map bindable)
        {
            base.OnAttachedTo(bindable);
            // Value may have been bound before the map was attached, when Copy had nothing to
            // fill, so the map is filled here.
            Copy();
        }

        private void OnValueChanged(ObservableCollection<T> oldValue, ObservableCollection<T> newValue)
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
            // Before attaching, or after detaching, there is no map to fill; the next attach
            // copies.
            if (Map == null)
            {
                return;
            }
            var target = Target(Map);
            // Every change rebuilds the whole target: adding a fourth polygon to three clears the
            // map's three and adds all four again.
            target.Clear();
            // A null Value leaves the map's collection empty.
            foreach (var item in Value ?? (IEnumerable<T>)new T[0])
            {
                target.Add(item);
            }
        }
    }

    /// <summary>Keeps the map's polygons the same as a view model's collection of polygons.</summary>
    public class BindingPolygonsBehavior : BindingCollectionBehavior<Polygon>
    {
        protected override ObservableCollection<Polygon> Target(Xamarin.Forms.GoogleMaps.Map map) => map.Polygons;
    }

    /// <summary>Keeps the map's polylines the same as a view model's collection of polylines.</summary>
    public class BindingPolylinesBehavior : BindingCollectionBehavior<Polyline>
    {
        protected override ObservableCollection<Polyline> Target(Xamarin.Forms.GoogleMaps.Map map) => map.Polylines;
    }
}
