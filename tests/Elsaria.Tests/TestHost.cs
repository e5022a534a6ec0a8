using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Api.Device;
using App.Publishing;
using AppServices;
using Commanding;
using LightInject;
using Paths;
using StoreApi;

// One container and one server serve every test: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Elsaria.Tests
{
    /// <summary>
    /// Starts the store API replacement on a free loopback port, points the program's settings at it, keeps the
    /// program's files in a folder of its own, then starts the program's engine once for the test run, as App does,
    /// but with the startup tasks (the window) off.
    /// </summary>
    internal static class TestHost
    {
        private static readonly object sync = new object();

        public static readonly string DataFolder = Path.Combine(Path.GetTempPath(), "elsaria-tests-" + Environment.ProcessId);

        public static StoreServer Server { get; private set; }

        public static readonly RecordingMessenger Messenger = new RecordingMessenger();

        public static IResolver Resolver
        {
            get
            {
                lock (sync)
                {
                    if (SingletonHolder<IResolver>.Instance == null)
                    {
                        var probe = new TcpListener(IPAddress.Loopback, 0);
                        probe.Start();
                        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                        probe.Stop();
                        Server = new StoreServer(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")), port);
                        Server.Start();
                        Environment.SetEnvironmentVariable("ELSARIA_API_URL", Server.BaseUrl + "api/request?data=");
                        Environment.SetEnvironmentVariable("ELSARIA_ANALYTICS_URL", Server.BaseUrl + "collect");
                        Environment.SetEnvironmentVariable("ELSARIA_SIGNIN_URL", Server.BaseUrl + "signin");
                        Environment.SetEnvironmentVariable("ELSARIA_STORE_SITE_URL", Server.BaseUrl.TrimEnd('/'));
                        Environment.SetEnvironmentVariable("ELSARIA_CREDIT_URL", Server.BaseUrl + "basket");
                        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", DataFolder);
                        AppActions.CreateEngine(true);
                        SingletonHolder<ServiceContainer>.Instance.RegisterInstance<IMessenger>(Messenger);
                    }
                    return ServiceLocator.Current;
                }
            }
        }
    }
}
