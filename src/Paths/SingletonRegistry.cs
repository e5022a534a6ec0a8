/*
 * Process-wide dictionary from a type to its singleton value, filled by the SingletonHolder<T>
 * setters. The static constructor creates the dictionary before first use. The property returns
 * that same mutable dictionary, so any caller can read or change its entries.
 */
using System;
using System.Collections.Generic;

namespace Paths
{
    internal class SingletonRegistry
    {
        #region Static Fields
        private static readonly IDictionary<Type, object> allSingletons;
        #endregion
        #region Constructors
        static SingletonRegistry()
        {
            allSingletons = new Dictionary<Type, object>();
        }
        #endregion
        #region Properties
        public static IDictionary<Type, object> AllSingletons
        {
            get
            {
                return SingletonRegistry.allSingletons;
            }
        }
        #endregion
    }
}
