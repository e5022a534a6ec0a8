/*
 * Registers core services in the container: IKeyValueStore, ITextCipher, ITwoKeyEncryptor,
 * INetworkService and ILocalDataStore, each bound to its implementation with the same
 * AppActions.smethod_40() argument. Its Order of 0 places it after any registrar with a negative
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
using App.Publishing2;
using BannerPresentation;

namespace App.Publishing
{
    internal sealed class DependencyRegistrar : IDependencyRegistrar
    {
        public void imethod_0(IContainerBuilder builder, ITypeFinder typeFinder)
        {
           builder.BindGenericInstance<IKeyValueStore, MemoryCacheProvider>(AppActions.smethod_40());
           builder.BindGenericInstance<ITextCipher, TextCipher>(AppActions.smethod_40());
           builder.BindGenericInstance<ITwoKeyEncryptor, AesCipher>(AppActions.smethod_40());
           builder.BindGenericInstance<INetworkService, RequestClient>(AppActions.smethod_40());
           // ILocalDataStore must be registered before any WorkContext is created, since the
           // WorkContext constructor resolves it.
           builder.BindGenericInstance<ILocalDataStore, LocalData>(AppActions.smethod_40());
           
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
