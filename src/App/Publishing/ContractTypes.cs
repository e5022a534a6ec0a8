// Types named by the container, plug-in and query contracts in Contracts.cs, which nothing in the app implements or calls.
using System;
using System.Windows.Input;

namespace App.Publishing
{
    internal sealed class ActivationContext { }

    internal sealed class ConstructorDescriptor { }

    internal sealed class HandlerDescriptor { }

    public sealed class ResultWrapper<T> { }

    internal sealed class ScopeManager { }
}

namespace App.Remote
{
    internal sealed class TypeDescriptor { }
}

namespace BannerPresentation
{
    internal sealed class SyncRequest { }
}

namespace App.Publishing
{
    internal sealed class Instruction { }
}

namespace Factories
{
    internal sealed class ServiceDescriptor { }
}

namespace App.Providers
{
    internal sealed class ValueContext { }
}

namespace App.BookDetail
{
    internal sealed class QueryResult { }

    /// <summary>
    /// A named command with an optional input gesture.
    /// </summary>
    public abstract class CommandBase : ICommand
    {
        protected CommandBase(string name, InputGesture inputGesture)
        {
            Name = name;
            InputGesture = inputGesture;
        }

        public string Name { get; private set; }

        public InputGesture InputGesture { get; private set; }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public abstract bool CanExecute(object parameter);

        public abstract void Execute(object parameter);
    }
}
