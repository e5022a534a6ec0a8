/*
 * Fixed application settings exposed as static properties. Caching is always on, the default UI
 * culture is "fa-IR", the theme name is string.Empty, and the application name is read from the
 * current store's Farsi name on each access.
 */
using Elsaria.Core.Domain.Local;
using Elsaria.Services;
using Elsaria.Wpf.Infrastructure;
using Stores;

namespace Paths
{
    internal static class AppConfiguration
    {
        #region Properties
        public static bool ElsariaCacheenable
        {
            get
            {
                return true;
            }
        }

        public static string ElsariaUiDefaultculture
        {
            get
            {
                return "fa-IR";
            }
        }

        public static string ElsariaUiThemename
        {
            get
            {
                return string.Empty;
            }
        }

        public static string ElsariaUiApplicationname
        {
            get
            {
                return Stores.StoreProvider.CurrentStore.StoreFarsiName;
            }
        }
        #endregion
    }
}
