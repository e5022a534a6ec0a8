using Api.Device;
using AppServices;

namespace Elsaria.Core.Infrastructure.DependencyManagement
{
    /// <summary>
    /// Found by the engine's type finder, created, sorted by Order and asked to register its services.
    /// </summary>
    internal interface IDependencyRegistrar
    {
        void RegisterServices(IContainerBuilder builder, ITypeFinder typeFinder);

        int Order
        {
            get;
        }
    }
}
