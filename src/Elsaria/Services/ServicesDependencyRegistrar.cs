/*
 * Registers the app's services against their interfaces with one instance per lifetime scope. It
 * then scans for event subscriber types and registers each one under every closed
 * IEventSubscriber<T> it implements. Those registrations are what SubscriptionRegistry resolves
 * when EventPublisher publishes an event.
 */
using System;
using System.Linq;
using Api.Device;
using Factories;
using App.Configuration;
using App.Messaging;
using App.Providers;
using App.Publishing;
using App.Remote;
using App.Subscriptions;
using AppServices;
using BannerPresentation;
using Elsaria.Core.Infrastructure.DependencyManagement;
using Paths;

namespace Elsaria.Services
{
    public sealed class ServicesDependencyRegistrar : IDependencyRegistrar
    {
        public void RegisterServices(IContainerBuilder builder, ITypeFinder typeFinder)
        {
            builder.RegisterMappedInstance<IEventPublisher, EventPublisher>(AppActions.PerLifetimeScope());
            builder.RegisterMappedInstance<ISubscriptionRegistry, SubscriptionRegistry>(AppActions.PerLifetimeScope());
            builder.RegisterMappedInstance<ISettingService, SettingService>(AppActions.PerLifetimeScope());
            builder.RegisterMappedInstance<IWorkContextHolder, WorkContextHolder>(AppActions.PerLifetimeScope());
            builder.RegisterMappedInstance<ICachedItemProvider, CachedItemProvider>(AppActions.PerLifetimeScope());
            builder.RegisterMappedInstance<IBookService, BookService>(AppActions.PerLifetimeScope());
            builder.RegisterMappedInstance<ICategoryProvider, CategoryProvider>(AppActions.PerLifetimeScope());
            builder.RegisterMappedInstance<IAccountService, UserService>(AppActions.PerLifetimeScope());
            builder.RegisterMappedInstance<ICartService, CartService>(AppActions.PerLifetimeScope());

            var eventTypes = typeFinder.FindTypes(typeof(IEventSubscriber<>), true).ToList();
            foreach (var type in eventTypes)
            {
                // The filter keeps generic interfaces whose open definition is IEventSubscriber<>,
                // so a class implementing IEventSubscriber<A> and IEventSubscriber<B> is
                // registered twice, once under each.
                var interfaceTypes = type.FindInterfaces((t, o) => t.IsGenericType && ((Type)o).IsAssignableFrom(t.GetGenericTypeDefinition()), typeof(IEventSubscriber<>)).ToList();
                interfaceTypes.ForEach(it => builder.RegisterInstance(it, type, AppActions.PerLifetimeScope()));
            }
        }
        public int Order => 2;
    }
}
