using System.IO;
using System.Runtime.CompilerServices;

namespace Paths
{
	using AppServices;
	using Stores;

	/// <summary>
	/// Provides the application's storage folders.
	/// </summary>
	internal static class StoragePaths
	{
		#region Private Properties
		/// <summary>
		/// Gets path to store file.
		/// </summary>
		private static string StoreFilePath => StoreProvider.CurrentStore.FilesPath;

		/// <summary>
		/// Gets path to App data folder.
		/// </summary>
		private static string AppDataPath => AppActions.CreateDirectory(System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), StoreFilePath + "\\"));

		#endregion

		#region Properties

		/// <summary>
		/// Gets path to main folder app.
		/// </summary>
		public static string MasterFolder => AppActions.CreateDirectory(AppDataPath);

		/// <summary>
		/// Gets path to Book Image folder
		/// </summary>
		public static string BookImagePath => AppActions.CreateDirectory(System.IO.Path.Combine(AppDataPath, @"Images\CoverImages\"));

		/// <summary>
		/// Gets path to Banner Image folder
		/// </summary>
		public static string BannerImagePath => AppActions.CreateDirectory(System.IO.Path.Combine(AppDataPath, @"Images\BannerImages\"));

		/// <summary>
		/// Gets path to sample books folder
		/// </summary>
		public static string SampleBookPath => AppActions.CreateDirectory(System.IO.Path.Combine(AppDataPath, @"Books\Sample\"));

		/// <summary>
		/// Gets path to orginal books folder
		/// </summary>
		public static string OrginalBookPath => AppActions.CreateDirectory(System.IO.Path.Combine(AppDataPath, @"Books\Orginal\"));

		/// <summary>
		/// Gets path to all books folder
		/// </summary>
		public static string AllBookPath => AppActions.CreateDirectory(System.IO.Path.Combine(AppDataPath, @"Books\"));

		#endregion
	}
}
