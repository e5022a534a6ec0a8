/*
 * Builds the dependency container, then runs startup tasks. Inject first binds the startup config,
 * the engine itself as IResolver, and a BinFolderTypeFinder. It then creates every
 * IDependencyRegistrar type, sorts them by Order, and lets each register into the same builder.
 * Unless IgnoreStartupTasks is set, it then creates every IOrdered type, sorts them by Order, and
 * calls Execute on each. The resolve methods look services up under the empty name.
 */
using Elsaria.Core;
using Elsaria.Core.Infrastructure;
using App.Publishing;
using AppServices;
using Elsaria.Wpf.ListInfos;
using Api.Device;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Elsaria.Core.Infrastructure.DependencyManagement;

namespace Elsaria.Core.Infrastructure
{
    internal sealed class ElsariaEngine : IResolver
    {
        #region Fields

        private readonly IContainerBuilder containerBuilder;
        #endregion

        #region Constructors
        public ElsariaEngine()
        {
            this.containerBuilder = new BannerModels.ServiceLocator();
        }
        #endregion

        #region Methods
        protected void RunStartupTasks()
        {
            var container = Container;
            // Uses the type finder bound in RegisterDependencies, so RunStartupTasks only works
            // after registration.
            var typeFinder = container.Resolve<ITypeFinder>("");
            IEnumerable<Type> types = typeFinder.FindTypesOf<IOrdered>(true);

            var tasks = new List<IOrdered>();
            foreach (var type in types)
                tasks.Add((IOrdered)Activator.CreateInstance(type));
            // OrderBy is stable, so tasks with equal Order run in discovery order; for example,
            // WpfStartup at -1000 runs before a task at 0.
            tasks = new List<IOrdered>(tasks.AsQueryable().OrderBy(st => st.Order).ToList());
           foreach (var task in tasks)
                task.Execute();

        }
        protected void RegisterDependencies(EngineStartupConfig startupConfig)
        {
            var typeFinder = new BinFolderTypeFinder(startupConfig);
            this.containerBuilder.RegisterObject(typeof(EngineStartupConfig), startupConfig);
            this.containerBuilder.RegisterObject(typeof(IResolver), this);
            this.containerBuilder.RegisterObject(typeof(ITypeFinder), typeFinder);
           IEnumerable<Type> registrarTypes = typeFinder.FindTypesOf<IDependencyRegistrar>(true);
            // ToList creates every registrar before any of them runs. The ascending sort means
            // DependencyRegistrar, with Order 0, registers after any registrar with a negative
            // Order.
            List<IDependencyRegistrar> dependencyRegistrars = Enumerable.ToList<IDependencyRegistrar>(Enumerable.Select<Type, IDependencyRegistrar>(registrarTypes, (st => (IDependencyRegistrar)Activator.CreateInstance(st))));
            dependencyRegistrars = Enumerable.ToList<IDependencyRegistrar>(dependencyRegistrars.AsQueryable().OrderBy(t => t.Order));
            foreach (var item in dependencyRegistrars)
                item.RegisterServices(this.containerBuilder, typeFinder);
        }
        public void Inject(EngineStartupConfig startupConfig)
        {
            this.RegisterDependencies(startupConfig);
            // Registration always happens; only the startup tasks are optional.
            if (startupConfig.IgnoreStartupTasks)
                return;
            this.RunStartupTasks();
        }
        public T ResolveRequired<T>() where T : class
        {
            return this.Container.Resolve<T>("");
        }
        public object ResolveByType(System.Type type)
        {
            return this.Container.ResolveType(type);
        }
        public T[] ResolveAll<T>()
        {
            return this.Container.ResolveAll<T>("");
        }
        #endregion

        #region Properties
        public IContainerBuilder Container
        {
            get
            {
                return this.containerBuilder;
            }
        }
        #endregion
    }
}
