/*
 * Wraps one process-wide LightInject container behind a registration and lookup API. The Container
 * property creates the container on first access and stores it in SingletonHolder, so every
 * ServiceLocator instance registers into and resolves from the same container. Register methods
 * forward to matching container overloads, and resolve methods split between GetInstance lookups
 * and TryGetInstance lookups that return null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BannerModels
{
	using App.Publishing;
	using AppServices;
	using Commanding;
	using Paths;
	using LightInject;

	/// <summary>
	/// Service locator backed by the shared container.
	/// </summary>
	internal sealed partial class ServiceLocator : IContainerBuilder
	{
		public ServiceLocator()
		{
		}

		/// <summary>
		/// Gets the container.
		/// </summary>
		/// <value>
		/// The container.
		/// </value>
		public ServiceContainer Container
		{
			get
			{
				// The shared holder is checked first; a container exists there only after the
				// first access stores one.
				var di = SingletonHolder<ServiceContainer>.Instance;
				if (di == null)
				{
					// Property injection is switched off, so services receive dependencies only
					// through constructors.
					di = new ServiceContainer(new ContainerOptions { EnablePropertyInjection = false });
					SingletonHolder<ServiceContainer>.Instance = di;
				}
				return di;
			}
		}
		public void RegisterType(Type serviceType, Type implementationType)
		{
			this.Container.Register(serviceType, implementationType);
		}

		public void RegisterMapping<T, U>() where U : T
		{
			Container.Register<T, U>();
		}

		public void RegisterInstance(Type serviceType, Type implementationType, object lifetime)
		{
			// The lifetime arrives as object and is cast here; a value not implementing ILifetime
			// throws InvalidCastException, while null passes the cast.
			Container.Register(serviceType, implementationType, (ILifetime)lifetime);
		}

		public void RegisterMappedInstance<T, U>(object lifetime) where U : T
		{
			Container.Register<T, U>((ILifetime)lifetime);
		}

		public void RegisterNamedType(Type serviceType, Type implementationType, string name)
		{
			Container.Register(serviceType, implementationType, name);
		}

		public void RegisterNamedMapping<T, U>(string name) where U : T
		{
			Container.Register<T, U>(name);
		}

		public void RegisterNamedInstance(Type serviceType, Type implementationType, string name, object lifetime)
		{
			Container.Register(serviceType, implementationType, name, (ILifetime)lifetime);
		}

		public void RegisterNamedMappedInstance<T, U>(string name, object lifetime) where U : T
		{
			Container.Register<T, U>(name, (ILifetime)lifetime);
		}

		public void RegisterObject(Type serviceType, object instance)
		{
			Container.RegisterInstance(serviceType, instance);
		}

		public void RegisterNamedObject(Type serviceType, object instance, string name)
		{
			Container.RegisterInstance(serviceType, instance, name);
		}

		public void RegisterValue<T>(T instance)
		{
			Container.RegisterInstance<T>(instance);
		}

		public void RegisterNamedValue<T>(T instance, string name)
		{
			Container.RegisterInstance<T>(instance, name);
		}

		public void RegisterConcrete<T>()
		{
			Container.Register<T>();
		}

		public void RegisterConcreteInstance<T>(object lifetime)
		{
			Container.Register<T>((ILifetime)lifetime);
		}
		public void RegisterConcreteType(Type serviceType)
		{
			Container.Register(serviceType);
		}

		public void RegisterConcreteInstance(Type serviceType, object lifetime)
		{
			Container.Register(serviceType, (ILifetime)lifetime);
		}

		public T Resolve<T>(string name = "") where T : class
		{
			// Null and empty names both select the unnamed registration; the named lookup runs
			// only for a non-empty name.
			if (string.IsNullOrEmpty(name))
				return Container.GetInstance<T>();
			return Container.GetInstance<T>(name);
		}

		public object ResolveType(Type serviceType)
		{
			return Container.GetInstance(serviceType);
		}

		public T[] ResolveAll<T>(string name = "")
		{
			// Without a name every registration of T is returned; with a name the result holds at
			// most one element, e.g. an unregistered name "x" yields an empty T[0].
			System.Collections.Generic.IEnumerable<object> instances = string.IsNullOrEmpty(name) ? Container.GetAllInstances(typeof(T)) : new[] { Container.TryGetInstance(typeof(T), name) }.Where(instance => instance != null);
			return instances.Cast<T>().ToArray();
		}

		public T ResolveOptional<T>() where T : class
		{
			return ResolveOptionalType(typeof(T)) as T;
		}

		public object ResolveOptionalType(Type serviceType)
		{
			return Container.TryGetInstance(serviceType);
		}

		public bool TryResolve(Type serviceType, out object service)
		{
			service = this.Container.TryGetInstance(serviceType);
			// A null from TryGetInstance counts as not found, so this returns false with service
			// set to null.
			return service != null;
		}

		public bool IsRegistered(Type serviceType)
		{
			// Matches on service type alone, so a type registered only under a name still counts.
			return this.Container.AvailableServices.Any(delegate(ServiceRegistration registration)
			{
				return registration.ServiceType == serviceType;
			});
		}
		/// <summary>
		/// Gets a service of the specified type.
		/// </summary>
		/// <param name="serviceType">The type.</param>
		/// <returns>
		/// A service object of type service or null if there is no service object of type serviceType.
		/// </returns>
		public object TryResolveObject(Type serviceType)
		{
			// Takes the first registration of the type, named or not; a stored instance in Value
			// is returned directly, otherwise the unnamed registration is resolved through
			// GetInstance.
			var service =
			   this.Container.AvailableServices
			   .FirstOrDefault(registration => registration.ServiceType == serviceType);
			if (service != null)
				return service.Value ?? this.Container.GetInstance(serviceType);

			return null;
		}
	}
}
