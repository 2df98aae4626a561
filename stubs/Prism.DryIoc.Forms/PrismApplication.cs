// Stand-in for Prism.DryIoc.Forms (not served by any registry here): the Prism application whose
// container hands on to Microsoft.Extensions.DependencyInjection instead of DryIoc.
using System;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using Prism.Ioc;

namespace Prism.DryIoc
{
    public abstract class PrismApplication : PrismApplicationBase
    {
        protected PrismApplication(IPlatformInitializer initializer = null) : base(initializer) { }

        protected override IContainerExtension CreateContainerExtension() => new ServiceProviderContainerExtension();
    }

    /// <summary>
    /// Registrations are collected until FinalizeExtension builds the provider. Types that were not
    /// registered (view models, pages) are created with their constructor's services injected.
    /// </summary>
    public class ServiceProviderContainerExtension : IContainerExtension
    {
        private readonly ServiceCollection services = new ServiceCollection();
        private IServiceProvider provider;

        public void FinalizeExtension() => provider = services.BuildServiceProvider();

        public IContainerRegistry RegisterInstance(Type type, object instance)
        {
            services.AddSingleton(type, instance);
            return this;
        }

        public IContainerRegistry RegisterSingleton(Type from, Type to)
        {
            services.AddSingleton(from, to);
            return this;
        }

        public IContainerRegistry Register(Type from, Type to)
        {
            services.AddTransient(from, to);
            return this;
        }

        public IContainerRegistry Register(Type from, Type to, string name)
        {
            services.AddKeyedTransient(from, name, to);
            return this;
        }

        public bool IsRegistered(Type type) => services.Any(s => s.ServiceType == type);

        public object Resolve(Type type) => provider.GetService(type) ?? ActivatorUtilities.CreateInstance(provider, type);

        public object Resolve(Type type, string name) => provider.GetRequiredKeyedService(type, name);

        public object Resolve(Type type, params (Type Type, object Instance)[] parameters)
        {
            return IsRegistered(type) ? provider.GetService(type) : ActivatorUtilities.CreateInstance(provider, type, parameters.Select(p => p.Instance).ToArray());
        }
    }
}
