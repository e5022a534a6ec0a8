using System;
using System.Linq;
using Api.Device;
using App.Accounts;
using App.Configuration;
using App.Messaging;
using App.Providers;
using App.Publishing.Evdavel;
using App.Publishing.Garrebex;
using App.Publishing2;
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
            builder.Register<IEventPublisher, EventPublisher>(AppActions.PerLifetimeScope());
            builder.Register<ISubscriptionRegistry, SubscriptionRegistry>(AppActions.PerLifetimeScope());
            builder.Register<ISettingService, SettingService>(AppActions.PerLifetimeScope());
            builder.Register<IWorkContextHolder, WorkContextHolder>(AppActions.PerLifetimeScope());
            builder.Register<ICachedItemProvider, CachedItemProvider>(AppActions.PerLifetimeScope());
            builder.Register<IBookService, BookService>(AppActions.PerLifetimeScope());
            builder.Register<ICategoryProvider, CategoryProvider>(AppActions.PerLifetimeScope());
            builder.Register<IAccountService, UserService>(AppActions.PerLifetimeScope());
            builder.Register<ICartService, BookListProvider>(AppActions.PerLifetimeScope());

            var eventTypes = typeFinder.FindClassesOfType(typeof(IEventSubscriber<>), true).ToList();
            foreach (var type in eventTypes)
            {
                var interfaceTypes = type.FindInterfaces((t, o) => t.IsGenericType && ((Type)o).IsAssignableFrom(t.GetGenericTypeDefinition()), typeof(IEventSubscriber<>)).ToList();
                interfaceTypes.ForEach(it => builder.Register(it, type, AppActions.PerLifetimeScope()));
            }
        }
        public int Order => 2;
    }
}
