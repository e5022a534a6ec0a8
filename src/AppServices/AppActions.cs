using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using App.Publishing;
using Elsaria.Core.Infrastructure;
using Elsaria.Wpf.ListInfos;
using LightInject;
using Paths;

namespace AppServices
{
    /// <summary>
    /// The app's shared actions: engine start, lifetimes, folders, and (in the partial files beside this one)
    /// navigation, UI dispatch, guarded runs, analytics and the areas' helpers.
    /// </summary>
    public static partial class AppActions
    {
        /// <summary>
        /// Creates the engine, makes it the resolver every caller reaches through ServiceLocator.Current
        /// before anything is registered (the startup tasks resolve through it), then injects.
        /// </summary>
        internal static void CreateEngine(bool ignoreStartupTasks)
        {
            var engine = new ElsariaEngine();
            SingletonHolder<IResolver>.Instance = engine;
            engine.Inject(new EngineStartupConfig { IgnoreStartupTasks = ignoreStartupTasks, DynamicDiscovery = true });
        }

        /// <summary>
        /// A new lifetime for one registration: one instance for the whole run, on every thread.
        /// </summary>
        public static object PerLifetimeScope()
        {
            return new PerContainerLifetime();
        }

        /// <summary>
        /// Adds the matching assemblies of the finder's app domain that are not in the list yet.
        /// </summary>
        internal static void AddAppDomainAssemblies(List<string> addedAssemblyNames, AppDomainTypeFinder finder, List<Assembly> assemblies)
        {
            foreach (Assembly assembly in finder.App.GetAssemblies())
            {
                if (finder.Matches(assembly.FullName) && !addedAssemblyNames.Contains(assembly.FullName))
                {
                    assemblies.Add(assembly);
                    addedAssemblyNames.Add(assembly.FullName);
                }
            }
        }

        internal static VarianceOptions CreateDefaultVarianceOptions()
        {
            return new VarianceOptions { EnableVariance = true };
        }

        /// <summary>
        /// Creates the folder when it is missing and returns its path.
        /// </summary>
        public static string CreateDirectory(string path)
        {
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
