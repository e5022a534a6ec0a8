/*
 * Registers core services in the container: IKeyValueStore, ITextCipher, ITwoKeyEncryptor,
 * INetworkService, ILocalDataStore, IApiClient and the two local repositories, each bound to its implementation with a lifetime from
 * AppActions.PerLifetimeScope(). Its Order of 0 places it after any registrar with a negative
 * Order, because the engine runs registrars in ascending order.
 */
using Elsaria.Core.Caching;
using Elsaria.Core.Domain.Local;
using Elsaria.Core.Infrastructure.DependencyManagement;
using AppServices;
using Api.Device;
using App.BookDetail;
using App.Configuration;
using App.Extensions;
using App.Messaging;
using App.Providers;
using BannerPresentation;
using Elsaria.Data.Api;
using Elsaria.Data;
using App.Remote;

namespace App.Publishing
{
    internal sealed class DependencyRegistrar : IDependencyRegistrar
    {
        public void RegisterServices(IContainerBuilder builder, ITypeFinder typeFinder)
        {
           builder.RegisterMappedInstance<IKeyValueStore, MemoryCacheProvider>(AppActions.PerLifetimeScope());
           builder.RegisterMappedInstance<ITextCipher, TextCipher>(AppActions.PerLifetimeScope());
           builder.RegisterMappedInstance<ITwoKeyEncryptor, AesCipher>(AppActions.PerLifetimeScope());
           builder.RegisterMappedInstance<INetworkService, RequestClient>(AppActions.PerLifetimeScope());
           // ILocalDataStore must be registered before any WorkContext is created, since the
           // WorkContext constructor resolves it.
           builder.RegisterMappedInstance<ILocalDataStore, LocalData>(AppActions.PerLifetimeScope());
           builder.RegisterMappedInstance<IApiClient, ApiRepository>(AppActions.PerLifetimeScope());
           builder.RegisterMappedInstance<IRepository<LocalBook>, LocalBookRepository>(AppActions.PerLifetimeScope());
           builder.RegisterMappedInstance<IRepository<Setting>, SettingRepository>(AppActions.PerLifetimeScope());
           
        }

        public int Order
        {
            get
            {
                return 0;
            }
        }

     
    }
}
