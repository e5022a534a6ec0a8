/*
 * Finds types assignable to a given type across a set of assemblies. When LoadAppDomainAssemblies
 * is true, the set includes assemblies gathered from the current AppDomain through
 * AppActions.AddAppDomainAssemblies. It also includes every name in AssemblyNames, loaded explicitly and
 * deduplicated by full name. Matches decides which assembly names qualify: a name must not match
 * the skip pattern and must match the restrict pattern, both as case-insensitive regular
 * expressions.
 */
using Api.Device;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Elsaria.Core.Infrastructure
{
    public partial class AppDomainTypeFinder : ITypeFinder
    {
        #region Fields

        /// <summary>
        /// Each alternative is anchored with ^ at the start of the full name, so "System.Xml,
        /// Version=..." is skipped. Matching ignores case, and "." inside an entry matches any
        /// character.
        /// </summary>
        private string assemblySkipLoadingPattern = "^System|^mscorlib|^Microsoft|^AjaxControlToolkit|^Antlr3|^Autofac|^AutoMapper|^Castle|" +
                                                    "^ComponentArt|^CppCodeProvider|^DotNetOpenAuth|^EntityFramework|^EPPlus|^FluentValidation|^ImageResizer|^itextsharp|" +
                                                    "^log4net|^MaxMind|^MbUnit|^MiniProfiler|^Mono.Math|^MvcContrib|^Newtonsoft|^NHibernate|^nunit|^Org.Mentalis|" +
                                                    "^PerlRegex|^QuickGraph|^Recaptcha|^Remotion|^RestSharp|^Rhino|^Telerik|^Iesi|^TestDriven|^TestFu|^UserAgentStringLibrary|" +
                                                    "^VJSharpCodeProvider|^WebActivator|^WebDev|^WebGrease|^MouseKeyboardActivityMonitor";
        /// <summary>
        /// ".*" matches every name, so with the defaults only the skip pattern filters anything
        /// out.
        /// </summary>
        private string assemblyRestrictToLoadingPattern = ".*";
        /// <summary>
        /// Extra assemblies to load by name; empty by default.
        /// </summary>
        private IList<string> assemblyNames = new List<string>();
        private bool loadAppDomainAssemblies = true;
        private bool binFolderAssembliesLoaded = true;
        #endregion

        #region Constructors
        /// <summary>
        /// Ctor
        /// </summary>
        public AppDomainTypeFinder()
        {
        }

        public virtual AppDomain App
        {
            get { return AppDomain.CurrentDomain; }
        }

        #endregion

        #region Properties

        public bool LoadAppDomainAssemblies
        {
            get
            {
                return loadAppDomainAssemblies;
            }
            set
            {
                loadAppDomainAssemblies = value;
            }
        }

        public IList<string> AssemblyNames
        {
            get { return assemblyNames; }
            set { assemblyNames = value; }
        }

        /// <summary>
        /// Pattern for similar assemblies we do not want to load
        /// </summary>
        public string AssemblySkipLoadingPattern
        {
            get
            {
                return assemblySkipLoadingPattern;
            }
            set
            {
                assemblySkipLoadingPattern = value;
            }
        }

        /// <summary>
        /// Pattern for assemblies we want to restrict loading to
        /// </summary>
        public string AssemblyRestrictToLoadingPattern
        {
            get
            {
                return assemblyRestrictToLoadingPattern;
            }
            set
            {
                assemblyRestrictToLoadingPattern = value;
            }
        }

        public IEnumerable<Type> FindTypesOf<T>(bool onlyConcreteClasses = true)
        {
            return this.FindTypes(typeof(T), onlyConcreteClasses);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Gathers the assembly list afresh on every call, so assemblies loaded since the previous
        /// call are included.
        /// </summary>
        public IEnumerable<Type> FindTypes(Type assignTypeFrom, bool onlyConcreteClasses = true)
        {
            IList<Assembly> assemblies = this.GetLoadedAssemblies();
            return this.FindTypesIn(assignTypeFrom, assemblies, onlyConcreteClasses);
        }
        /// <summary>
        /// Classes assignable to the given type, or implementing it when it is an open generic interface.
        /// Types of an assembly that cannot be loaded here are passed over.
        /// </summary>
        public IEnumerable<Type> FindTypesIn(Type assignTypeFrom, IEnumerable<Assembly> assemblies, bool onlyConcreteClasses = true)
        {
            var result = new List<Type>();
            foreach (var assembly in assemblies)
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    types = ex.Types;
                }
                foreach (var type in types)
                {
                    try
                    {
                        if (type == null || type.IsInterface || (onlyConcreteClasses && (!type.IsClass || type.IsAbstract || type.IsGenericTypeDefinition)))
                            continue;
                        if (assignTypeFrom.IsAssignableFrom(type) || (assignTypeFrom.IsGenericTypeDefinition &&
                            type.FindInterfaces(new TypeFilter(AllTypesFilter.Instance.MatchAll), null).Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == assignTypeFrom)))
                            result.Add(type);
                    }
                    catch (TypeLoadException)
                    {
                    }
                    catch (System.IO.FileNotFoundException)
                    {
                    }
                }
            }
            return result;
        }
        public IEnumerable<Type> FindTypesOfIn<T>(IEnumerable<Assembly> assemblies, bool onlyConcreteClasses = true)
        {
            return this.FindTypesIn(typeof(T), assemblies, onlyConcreteClasses);
        }
        /// <summary>
        /// Builds new lists on each call. The same name list is passed to both steps, so
        /// AddConfiguredAssemblies skips any full name already in it.
        /// </summary>
        public virtual IList<Assembly> GetLoadedAssemblies()
        {
            List<string> addedAssemblyNames = new List<string>();
            List<Assembly> assemblies = new List<Assembly>();
            if (this.LoadAppDomainAssemblies)
                AppServices.AppActions.AddAppDomainAssemblies(addedAssemblyNames, this, assemblies);
            this.AddConfiguredAssemblies(addedAssemblyNames, assemblies);
            return assemblies;
        }
        /// <summary>
        /// Assembly.Load throws when a name cannot be resolved, so one bad entry aborts the whole
        /// call. Example: AssemblyNames ["A", "A"] loads A twice but adds it only once.
        /// </summary>
        protected virtual void AddConfiguredAssemblies(List<string> addedAssemblyNames, List<Assembly> assemblies)
        {
            foreach (var assemblyName in AssemblyNames)
            {
                Assembly assembly = Assembly.Load(assemblyName);
                if (!addedAssemblyNames.Contains(assembly.FullName))
                {
                    assemblies.Add(assembly);
                    addedAssemblyNames.Add(assembly.FullName);
                }
            }
        }

        /// <summary>
        /// Loads each assembly of the folder whose name matches and that is not loaded yet; files that are
        /// not .NET assemblies are passed over.
        /// </summary>
        protected void LoadMatchingAssemblies(string directoryPath)
        {
            var loaded = new HashSet<string>(this.App.GetAssemblies().Select(a => a.FullName));
            foreach (string file in System.IO.Directory.GetFiles(directoryPath, "*.dll"))
            {
                try
                {
                    AssemblyName name = AssemblyName.GetAssemblyName(file);
                    if (this.Matches(name.FullName) && !loaded.Contains(name.FullName))
                        this.App.Load(name);
                }
                catch (BadImageFormatException)
                {
                }
                catch (System.IO.FileLoadException)
                {
                }
            }
        }

        /// <summary>
        /// Example with the defaults: "mscorlib, ..." matches ^mscorlib and is rejected;
        /// "Elsaria.Core, ..." misses the skip pattern and matches ".*", so it is accepted.
        /// </summary>
        public virtual bool Matches(string assemblyFullName)
        {
            return !this.MatchesPattern(assemblyFullName, this.AssemblySkipLoadingPattern) && this.MatchesPattern(assemblyFullName, this.AssemblyRestrictToLoadingPattern);
        }
        /// <summary>
        /// The static Regex.IsMatch keeps recently used patterns in Regex's cache, so repeated
        /// calls with the same pattern do not rebuild it each time.
        /// </summary>
        protected virtual bool MatchesPattern(string assemblyFullName, string pattern)
        {
            return Regex.IsMatch(assemblyFullName, pattern, RegexOptions.Compiled | RegexOptions.IgnoreCase);
        }
        #endregion

        #region Nested Types
        [Serializable]
        private sealed class AllTypesFilter
        {
            public static readonly AllTypesFilter Instance = new AllTypesFilter();
            public static TypeFilter AllTypesFilterDelegate;

            /// <summary>
            /// Accepts every type regardless of criteria. It has the TypeFilter signature (Type,
            /// object), so it can be assigned to AllTypesFilterDelegate.
            /// </summary>
            internal bool MatchAll(Type type, object criteria)
            {
                return true;
            }
        }
        #endregion
    }
}
