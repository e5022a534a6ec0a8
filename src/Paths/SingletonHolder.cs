/*
 * Static per-type slot: each closed SingletonHolder<T> has its own instance field. Setting it also
 * records the value under typeof(T) in SingletonRegistry.AllSingletons, replacing any earlier
 * entry.
 */
namespace Paths
{
    internal class SingletonHolder<T>:SingletonRegistry
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                return SingletonHolder<T>.instance;
            }
            set
            {
                SingletonHolder<T>.instance = value;
                SingletonRegistry.AllSingletons[typeof(T)] = value;
            }
        }
    }
}
