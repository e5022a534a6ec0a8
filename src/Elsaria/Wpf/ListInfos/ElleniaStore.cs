namespace Elsaria.Wpf.ListInfos
{
	using global::App.Configuration;

	using Newtonsoft.Json;

	/// <summary>
	/// Settings of a store.
	/// </summary>
	internal sealed class ElleniaStore : IStoreSettings
	{

		/// <summary>
		/// Gets the IsElsaria.
		/// </summary>
		/// <value>
		/// The IsElsaria.
		/// </value>
		public bool IsElsaria
		{
			get { return this.isElsaria; }
			set { this.isElsaria = value; }
		}

		/// <summary>
		/// Gets the StoreId.
		/// </summary>
		/// <value>
		/// The StoreId.
		/// </value>
		public string StoreId
		{
			get { return this.storeId; }
			set { this.storeId = value; }
		}

		/// <summary>
		/// Gets the StoreName.
		/// </summary>
		/// <value>
		/// The StoreName.
		/// </value>
		public string StoreName
		{
			get { return this.storeName; }
			set { this.storeName = value; }
		}

		/// <summary>
		/// Gets the StoreFarsiName.
		/// </summary>
		/// <value>
		/// The StoreFarsiName.
		/// </value>
		public string StoreFarsiName
		{
			get { return this.storeFarsiName; }
			set { this.storeFarsiName = value; }
		}

		/// <summary>
		/// Gets the FilesPath.
		/// </summary>
		/// <value>
		/// The FilesPath.
		/// </value>
		public string FilesPath
		{
			get { return this.filesPath; }
			set { this.filesPath = value; }
		}

		/// <summary>
		/// Gets the GoogleAnalyticsTrackId.
		/// </summary>
		/// <value>
		/// The GoogleAnalyticsTrackId.
		/// </value>
		public string GoogleAnalyticsTrackId
		{
			get { return this.googleAnalyticsTrackId; }
			set { this.googleAnalyticsTrackId = value; }
		}

		/// <summary>
		/// Gets the GoogleAnalyticsAppName.
		/// </summary>
		/// <value>
		/// The GoogleAnalyticsAppName.
		/// </value>
		public string GoogleAnalyticsAppName
		{
			get { return this.googleAnalyticsAppName; }
			set { this.googleAnalyticsAppName = value; }
		}

		/// <summary>
		/// Gets the Theme.
		/// </summary>
		/// <value>
		/// The Theme.
		/// </value>
		public string Theme
		{
			get { return this.theme; }
			set { this.theme = value; }
		}
		/// <summary>
		/// Gets the ShareUrl.
		/// </summary>
		/// <value>
		/// The ShareUrl.
		/// </value>
		public string ShareUrl
		{
			get { return this.shareUrl; }
			set { this.shareUrl = value; }
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool isElsaria = false;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string storeId = "13";

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string storeName = "ellenia";

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string storeFarsiName = "کتابسرای الف";

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string filesPath = "AMK";

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string googleAnalyticsTrackId = "UA-XXXXXXXX-9";

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string googleAnalyticsAppName = "Ellenia";

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string theme = "Blue";
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string shareUrl = "ellenia.elsaria.example";
	}
}
