using System;
using System.Collections.Concurrent;
using App.Providers;

namespace Elsaria.Core.Caching
{
    /// <summary>
    /// In-memory key/value cache; an entry set with a Duration expires after it.
    /// </summary>
    internal sealed class MemoryCacheProvider : IKeyValueStore
    {
        private readonly ConcurrentDictionary<string, Tuple<object, DateTime>> entries = new ConcurrentDictionary<string, Tuple<object, DateTime>>();

        public object GetValue(string key)
        {
            Tuple<object, DateTime> entry;
            if (!entries.TryGetValue(key, out entry))
                return null;
            if (entry.Item2 >= DateTime.UtcNow)
                return entry.Item1;
            DeleteValue(key);
            return null;
        }

        public void SetValue(string key, object value, Navigation.InvocationOptions options)
        {
            var expires = options != null && options.Duration > TimeSpan.Zero ? DateTime.UtcNow + options.Duration : DateTime.MaxValue;
            entries[key] = Tuple.Create(value, expires);
        }

        public void Flush()
        {
            entries.Clear();
        }

        public void DeleteValue(string key)
        {
            Tuple<object, DateTime> entry;
            entries.TryRemove(key, out entry);
        }
    }
}

namespace Navigation
{
    /// <summary>
    /// How long a cached value lives; zero keeps it until removed.
    /// </summary>
    public sealed class InvocationOptions
    {
        public System.TimeSpan Duration { get; set; }
    }
}
