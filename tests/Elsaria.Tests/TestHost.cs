using System;
using System.IO;
using App.Publishing.Talvotia;
using AppServices;
using Commanding;
using Paths;

namespace Elsaria.Tests
{
    /// <summary>
    /// Starts the program's engine once for the test run, as App does, but with the startup tasks (the window) off,
    /// and keeps the program's files in a folder of its own.
    /// </summary>
    internal static class TestHost
    {
        private static readonly object sync = new object();

        public static readonly string DataFolder = Path.Combine(Path.GetTempPath(), "elsaria-tests-" + Environment.ProcessId);

        public static IResolver Resolver
        {
            get
            {
                lock (sync)
                {
                    if (SingletonHolder<IResolver>.Instance == null)
                    {
                        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", DataFolder);
                        AppActions.smethod_276(true);
                    }
                    return ServiceLocator.Current;
                }
            }
        }
    }
}
