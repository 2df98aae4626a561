// Stand-in for Prism.Core (Prism.Ioc and Prism; not served by any registry here): the container
// abstraction that App registers its services and pages with.
using System;

namespace Prism.Ioc
{
    public interface IContainerProvider
    {
        object Resolve(Type type);

        object Resolve(Type type, string name);

        /// <summary>Creates the type, taking each of the given instances for a constructor parameter of its type.</summary>
        object Resolve(Type type, params (Type Type, object Instance)[] parameters);
    }

    /// <summary>
    /// Offers fewer registration forms than Prism's registry, which also has named instances and a
    /// named IsRegistered check.
    /// </summary>
    public interface IContainerRegistry
    {
        IContainerRegistry RegisterInstance(Type type, object instance);

        IContainerRegistry RegisterSingleton(Type from, Type to);

        IContainerRegistry Register(Type from, Type to);

        IContainerRegistry Register(Type from, Type to, string name);

        bool IsRegistered(Type type);
    }

    public interface IContainerExtension : IContainerProvider, IContainerRegistry
    {
        void FinalizeExtension();
    }

    public static class ContainerExtensions
    {
        public static T Resolve<T>(this IContainerProvider provider) => (T)provider.Resolve(typeof(T));

        public static T Resolve<T>(this IContainerProvider provider, string name) => (T)provider.Resolve(typeof(T), name);

        public static IContainerRegistry RegisterInstance<T>(this IContainerRegistry registry, T instance) => registry.RegisterInstance(typeof(T), instance);

        public static IContainerRegistry RegisterSingleton<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom => registry.RegisterSingleton(typeof(TFrom), typeof(TTo));

        public static IContainerRegistry RegisterSingleton<T>(this IContainerRegistry registry) => registry.RegisterSingleton(typeof(T), typeof(T));

        public static IContainerRegistry Register<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom => registry.Register(typeof(TFrom), typeof(TTo));

        public static IContainerRegistry Register<TFrom, TTo>(this IContainerRegistry registry, string name) where TTo : TFrom => registry.Register(typeof(TFrom), typeof(TTo), name);
    }
}

namespace Prism
{
    public interface IActiveAware
    {
        bool IsActive { get; set; }

        event EventHandler IsActiveChanged;
    }
}
