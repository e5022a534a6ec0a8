using Api.Methods;
using App.Configuration;

namespace Stores
{
    /// <summary>
    /// The settings of the store this build serves.
    /// </summary>
    internal static class StoreProvider
    {
        private static readonly IStoreSettings currentStore = new ElsariaStore();

        public static IStoreSettings CurrentStore
        {
            get { return currentStore; }
        }
    }
}
