/*
 * Static access point to the IResolver kept in SingletonHolder. If no resolver is set yet, it
 * calls AppActions.CreateEngine(false) and then returns whatever the holder contains.
 */
using Elsaria.Core.Infrastructure;
using App.Publishing;
using AppServices;
using Paths;
using Stores;

namespace Commanding
{
    internal sealed class ServiceLocator
    {
        public static IResolver Current
        {
            get
            {
                if (SingletonHolder<IResolver>.Instance == null)
                    AppActions.CreateEngine(false);
                return SingletonHolder<IResolver>.Instance;
            }
        }
    }
}
