using System;
using System.Collections.Generic;
using System.Reflection;

namespace Elsaria.Wpf.ListInfos
{
	using global::App.Publishing;

	/// <summary>
	/// Provides information about types in the current <see cref="AppDomain"/>
	/// and loads the assemblies of the application folder.
	/// </summary>
	internal sealed class BinFolderTypeFinder : Elsaria.Core.Infrastructure.AppDomainTypeFinder
	{
		private bool ensureBinFolderAssembliesLoaded = true;
		private bool binFolderAssembliesLoaded = false;
		/// <summary>Initializes a new instance of the BinFolderTypeFinder class.</summary>
		public BinFolderTypeFinder(TypeFinderConfig config)
		{
			this.ensureBinFolderAssembliesLoaded = config.DynamicDiscovery;
		}
		/// <summary>
		/// Makes sure matching assemblies in the supplied folder are loaded in the app domain.
		/// </summary>
		public bool EnsureBinFolderAssembliesLoaded
		{
			get { return ensureBinFolderAssembliesLoaded; }
			set { ensureBinFolderAssembliesLoaded = value; }

		}
		/// <summary>Gets the physical path of application.</summary>
		/// <returns>The application's physical path.</returns>
		public string GetBinFolderPath()
		{
			return AppDomain.CurrentDomain.BaseDirectory;
		}
		/// <summary>
		/// Gets a list of all assemblies based on the specified criteria and load them into current app domain.
		/// </summary>
		/// <returns>A <see cref="IList{T}"/> of <see cref="Assembly"/> of the current <see cref="AppDomain"/>.</returns>
		public override IList<Assembly> GetLoadedAssemblies()
		{
			if (this.EnsureBinFolderAssembliesLoaded && !binFolderAssembliesLoaded)
			{
				binFolderAssembliesLoaded = true;
				string binPath = this.GetBinFolderPath();
				this.LoadMatchingAssemblies(binPath);
			}

			return base.GetLoadedAssemblies();
		}
	}
}
