namespace App.Security.Keys
{
	using App.Configuration;

	using Newtonsoft.Json;

	/// <summary>
	/// Settings of a store.
	/// </summary>
	internal sealed class GartezoStore : IStoreSettings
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
		private string storeId = "12";

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string storeName = "gartezo";

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string storeFarsiName = "کتابسرای ب";

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string filesPath = "DFN";

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string googleAnalyticsTrackId = "UA-XXXXXXXX-9";

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string googleAnalyticsAppName = "Gartezo";

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string theme = "Blue";
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string shareUrl = "gartezo.elsaria.example";
	}
}

namespace EntityBoxes
{
	using App.Configuration;

	/// <summary>
	/// Settings of a store.
	/// </summary>
	internal sealed class GalbetecStore : IStoreSettings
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
		private string storeId = "14";

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string storeName = "galbetec";

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string storeFarsiName = "کتابسرای پ";

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string filesPath = "BFH";

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string googleAnalyticsTrackId = "UA-XXXXXXXX-9";

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string googleAnalyticsAppName = "Velvoza";

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string theme = "Blue";
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string shareUrl = "velvoza.elsaria.example";
	}
}

namespace Api.Methods
{
	using App.Configuration;

	/// <summary>
	/// Settings of a store.
	/// </summary>
	internal sealed class ElsariaStore : IStoreSettings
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
		private bool isElsaria = true;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string storeId = "1";

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string storeName = "elsaria";

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string storeFarsiName = "کتابسرای نمونه";

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string filesPath = "FF";

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string googleAnalyticsTrackId = "UA-XXXXXXXX-2";

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string googleAnalyticsAppName = "fidibowinapp";

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string theme = "Blue";
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string shareUrl = "elsaria.example";
	}
}

namespace Api.Device
{
	using App.Configuration;

	/// <summary>
	/// Settings of a store.
	/// </summary>
	internal sealed class DorbeliaStore : IStoreSettings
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
		private string storeId = "10";

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string storeName = "dorbelia";

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string storeFarsiName = "کتابسرای ت";

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string filesPath = "CHM";

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string googleAnalyticsTrackId = "UA-XXXXXXXX-9";

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string googleAnalyticsAppName = "Dorbelia";

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string theme = "Blue";
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string shareUrl = "dorbelia.elsaria.example";
	}
}
