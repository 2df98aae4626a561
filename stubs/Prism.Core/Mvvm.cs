// Stand-in for Prism.Core (Prism.Mvvm; not served by any registry here): BindableBase and the
// view-to-view-model lookup that ViewModelLocator and the hand-wired tabs use.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Prism.Mvvm
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }
            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        protected virtual bool SetProperty<T>(ref T storage, T value, Action onChanged, [CallerMemberName] string propertyName = null)
        {
            if (!SetProperty(ref storage, value, propertyName))
            {
                return false;
            }
            onChanged?.Invoke();
            return true;
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            PropertyChanged?.Invoke(this, args);
        }
    }

    public static class ViewModelLocationProvider
    {
        private static readonly ConcurrentDictionary<string, Type> typeFactories = new ConcurrentDictionary<string, Type>();
        private static Func<object, Type, object> defaultViewModelFactory = (view, type) => Activator.CreateInstance(type);
        private static Func<Type, Type> defaultViewTypeToViewModelTypeResolver = DefaultViewTypeToViewModelType;

        public static void SetDefaultViewModelFactory(Func<object, Type, object> viewModelFactory)
        {
            defaultViewModelFactory = viewModelFactory;
        }

        public static void SetDefaultViewTypeToViewModelTypeResolver(Func<Type, Type> resolver)
        {
            defaultViewTypeToViewModelTypeResolver = resolver;
        }

        /// <summary>
        /// Only view model types can be registered in this stub, while Prism's provider also
        /// accepts a factory delegate for each view and checks those factories before looking up a
        /// type.
        /// </summary>
        public static void Register(string viewTypeName, Type viewModelType)
        {
            typeFactories[viewTypeName] = viewModelType;
        }

        public static Type GetViewModelType(Type viewType)
        {
            return typeFactories.TryGetValue(viewType.ToString(), out var registered)
                ? registered
                : defaultViewTypeToViewModelTypeResolver(viewType);
        }

        /// <summary>Creates the view model of the view and hands both to setDataContextCallback.</summary>
        public static void AutoWireViewModelChanged(object view, Action<object, object> setDataContextCallback)
        {
            var viewModelType = GetViewModelType(view.GetType());
            if (viewModelType == null)
            {
                return;
            }
            setDataContextCallback(view, defaultViewModelFactory(view, viewModelType));
        }

        /// <summary>Prism's convention: X.Views.NamePage pairs with X.ViewModels.NamePageViewModel.</summary>
        private static Type DefaultViewTypeToViewModelType(Type viewType)
        {
            var viewName = viewType.FullName.Replace(".Views.", ".ViewModels.");
            var suffix = viewName.EndsWith("View") ? "Model" : "ViewModel";
            return viewType.Assembly.GetType(viewName + suffix);
        }
    }
}
