/*
 * Builds the control's view model through the subclass's GetDataContext, hands it any constructor
 * parameters, and only then binds it as DataContext.
 */
namespace Elsaria.Wpf.Infrastructure
{
    using System.Windows.Controls;
    using global::Api.Methods;

    public abstract class BaseUserControl : UserControl
    {
        protected BaseUserControl(object parameters)
        {
            var vm = GetDataContext();
            vm.Parameters = parameters;
            DataContext = vm;
        }

        protected BaseUserControl()
        {
            DataContext = GetDataContext();
        }

        protected abstract ViewModelBase GetDataContext();
    }
}
