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
				ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem");
				using (ManagementObjectCollection.ManagementObjectEnumerator enumerator = searcher.Get().GetEnumerator())
				{
					if (enumerator.MoveNext())
					{
						ManagementObject os = (ManagementObject)enumerator.Current;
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
