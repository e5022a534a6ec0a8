using System;
using System.Collections.Generic;
using System.Linq;
using Api.Device;
using App.BookDetail;
using App.Configuration;
using App.Messaging;
using App.Providers;
using App.Publishing;
using AppServices;
using BannerPresentation;
using Elsaria.Core;
using Elsaria.Core.Infrastructure.DependencyManagement;
using Elsaria.Services;
using Elsaria.Wpf.Infrastructure;
using Factories;
using LightInject;
using Paths;
using Xunit;

namespace Elsaria.Tests
{
    public class ProbeMessage
    {
        public string Text { get; set; }
    }

    internal sealed class ProbeSubscriber : IEventSubscriber<ProbeMessage>
    {
        public readonly List<string> Received = new List<string>();

        public void HandleEvent(ProbeMessage message)
        {
            Received.Add(message.Text);
        }
    }

    public interface IProbeService
    {
    }

    internal sealed class PlainProbe : IProbeService
    {
    }

    internal sealed class NamedProbe : IProbeService
    {
    }

    public class StartupTests
    {
        [Fact]
        public void TheTypeFinderFindsTheThreeRegistrarsAndPassesOverTypesThatCannotLoad()
        {
            var finder = TestHost.Resolver.ResolveRequired<ITypeFinder>();

            var registrars = finder.FindTypesOf<IDependencyRegistrar>().Select(t => t.FullName).OrderBy(n => n).ToList();

            Assert.Equal(new[] { "App.Publishing.DependencyRegistrar", "Elsaria.Services.ServicesDependencyRegistrar", "Elsaria.Wpf.ListInfos.DependencyRegistrar" }, registrars);
            Assert.Contains(typeof(SessionCreatedConsumer), finder.FindTypes(typeof(IEventSubscriber<>)));
        }

        [Fact]
        public void EveryServiceTheRegistrarsNameIsRegistered()
        {
            var container = SingletonHolder<ServiceContainer>.Instance;
            TestHost.Resolver.ResolveRequired<ITypeFinder>();
            var services = new HashSet<Type>(container.AvailableServices.Select(r => r.ServiceType));

            foreach (var name in new[] { "IKeyValueStore", "ITextCipher", "ITwoKeyEncryptor", "INetworkService", "ILocalDataStore",
                "IEventPublisher", "ISubscriptionRegistry", "ISettingService", "IWorkContextHolder", "ICachedItemProvider", "IBookService",
                "ICategoryProvider", "IAccountService", "ICartService", "IWorkContext", "IPageManager", "IContentProvider", "IMessenger",
                "IToastService", "INotifier", "IBookReader", "IBookSyncService" })
                Assert.Contains(services, t => t.Name == name);
            Assert.Contains(typeof(IEventSubscriber<SessionCreatedMessage>), services);
        }

        [Fact]
        public void EachServiceThatDoesNotTouchWpfResolvesAsOneSharedInstanceWithItsDependencies()
        {
            var resolver = TestHost.Resolver;

            AssertShared<IKeyValueStore>(resolver);
            AssertShared<ITextCipher>(resolver);
            AssertShared<ITwoKeyEncryptor>(resolver);
            AssertShared<INetworkService>(resolver);
            AssertShared<ILocalDataStore>(resolver);
            AssertShared<IEventPublisher>(resolver);
            AssertShared<ISubscriptionRegistry>(resolver);
            AssertShared<ISettingService>(resolver);
            AssertShared<IWorkContextHolder>(resolver);
            AssertShared<ICachedItemProvider>(resolver);
            AssertShared<IBookService>(resolver);
            AssertShared<ICategoryProvider>(resolver);
            AssertShared<IAccountService>(resolver);
            AssertShared<Paths.ICartService>(resolver);
            AssertShared<IWorkContext>(resolver);
            AssertShared<IBookSyncService>(resolver);
        }

        [Fact]
        public void APublishedMessageReachesItsSubscriber()
        {
            var publisher = TestHost.Resolver.ResolveRequired<IEventPublisher>();

            publisher.PublishEvent(new ProbeMessage { Text = "hello" });

            var subscriber = (ProbeSubscriber)TestHost.Resolver.ResolveAll<IEventSubscriber<ProbeMessage>>().Single();
            Assert.Equal(new[] { "hello" }, subscriber.Received);
        }

        [Fact]
        public void ANamedRegistrationStaysApartFromTheDefaultAndIsFoundByItsServiceType()
        {
            var builder = new BannerModels.ServiceLocator();

            builder.RegisterType(typeof(IProbeService), typeof(PlainProbe));
            builder.RegisterNamedInstance(typeof(IProbeService), typeof(NamedProbe), "named", new PerContainerLifetime());

            Assert.IsType<PlainProbe>(builder.Resolve<IProbeService>());
            Assert.IsType<NamedProbe>(builder.Resolve<IProbeService>("named"));
            Assert.IsType<NamedProbe>(Assert.Single(builder.ResolveAll<IProbeService>("named")));
            Assert.Equal(2, builder.ResolveAll<IProbeService>().Length);
            Assert.True(builder.IsRegistered(typeof(IProbeService)));
            Assert.IsAssignableFrom<IProbeService>(builder.TryResolveObject(typeof(IProbeService)));
        }

        private static void AssertShared<T>(App.Publishing.IResolver resolver) where T : class
        {
            T first = resolver.ResolveRequired<T>();
            Assert.NotNull(first);
            Assert.Same(first, resolver.ResolveRequired<T>());
            Assert.Same(first, System.Threading.Tasks.Task.Run(() => resolver.ResolveRequired<T>()).Result);
        }
    }
}
