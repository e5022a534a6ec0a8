namespace App.Providers
{
	using System.Collections.Generic;

	using Paths;

	/// <summary>
	/// Shared dictionary instance per key and value type.
	/// </summary>
	internal sealed class DictionaryCache<T, U> : SingletonHolder<IDictionary<T, U>>
	{
		static DictionaryCache()
		{
			SingletonHolder<Dictionary<T, U>>.Instance = new Dictionary<T, U>();
		}

		public static new IDictionary<T, U> Instance
		{
			get { return SingletonHolder<Dictionary<T, U>>.Instance; }
		}

		public DictionaryCache()
		{
		}
	}
}
