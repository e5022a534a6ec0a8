/*
 * Reads the operating system's display name through a WMI query on Win32_OperatingSystem.
 */
namespace Commanding
{
	using System.Management;

	internal sealed class OperatingSystemInfo
	{
		public static string OsFriendlyName
		{
			get
			{
				string result = string.Empty;
				using ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem");
				using ManagementObjectCollection collection = searcher.Get();
				using (ManagementObjectCollection.ManagementObjectEnumerator enumerator = collection.GetEnumerator())
				{
					// Only the first returned object is read; with no results the property returns
					// an empty string, and each access runs the query again.
					if (enumerator.MoveNext())
					{
						using ManagementObject os = (ManagementObject)enumerator.Current;
						result = os["Caption"].ToString();
					}
				}
				return result;
			}
		}

		internal static string osNameOverride = string.Empty;

		private static string cachedOsName = string.Empty;

		internal static readonly object syncLock = new object();

	}
}
