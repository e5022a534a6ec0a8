using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using App.Remote;
using Elsaria.Core.Domain.Local;
using Newtonsoft.Json;
using Paths;

namespace Elsaria.Data
{
    /// <summary>
    /// Keeps the items of one type in a JSON file under StoragePaths.MasterFolder, read once and written on
    /// every change.
    /// </summary>
    internal class JsonFileRepository<T> : IRepository<T>
    {
        private readonly string fileName;
        private readonly Func<T, object> keyOf;
        private readonly object syncRoot = new object();
        private List<T> items;

        protected JsonFileRepository(string fileName, Func<T, object> keyOf)
        {
            this.fileName = fileName;
            this.keyOf = keyOf;
        }

        private string FilePath => Path.Combine(StoragePaths.MasterFolder, fileName);

        private List<T> Items
        {
            get
            {
                if (items == null)
                    items = File.Exists(FilePath) ? JsonConvert.DeserializeObject<List<T>>(File.ReadAllText(FilePath)) ?? new List<T>() : new List<T>();
                return items;
            }
        }

        public IEnumerable<T> Table
        {
            get
            {
                lock (syncRoot)
                    return Items.ToList();
            }
        }

        public T Find(object key)
        {
            lock (syncRoot)
                return Items.FirstOrDefault(item => Equals(keyOf(item), key));
        }

        public bool Exists(object key)
        {
            lock (syncRoot)
                return Items.Any(item => Equals(keyOf(item), key));
        }

        public void Add(T item)
        {
            lock (syncRoot)
            {
                Items.Add(item);
                Save();
            }
        }

        public void Update(T item)
        {
            lock (syncRoot)
            {
                int index = Items.FindIndex(existing => Equals(keyOf(existing), keyOf(item)));
                if (index < 0)
                    Items.Add(item);
                else
                    Items[index] = item;
                Save();
            }
        }

        public void Remove(T item)
        {
            lock (syncRoot)
            {
                Items.RemoveAll(existing => Equals(keyOf(existing), keyOf(item)));
                Save();
            }
        }

        public void Clear()
        {
            lock (syncRoot)
            {
                Items.Clear();
                Save();
            }
        }

        private void Save()
        {
            string temp = FilePath + ".tmp";
            File.WriteAllText(temp, JsonConvert.SerializeObject(items));
            File.Move(temp, FilePath, true);
        }
    }

    internal sealed class LocalBookRepository : JsonFileRepository<LocalBook>
    {
        public LocalBookRepository() : base("books.json", book => book.Id)
        {
        }
    }

    internal sealed class SettingRepository : JsonFileRepository<Setting>
    {
        public SettingRepository() : base("settings.json", setting => setting.Key)
        {
        }
    }
}
