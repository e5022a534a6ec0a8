/*
 * Adapts a pair of delegates to WPF's ICommand. Execute calls the stored action with the command
 * parameter, and CanExecute defers to the optional predicate, treating a missing one as always
 * executable.
 */
using System;
using System.Windows.Input;

namespace Commanding
{
    internal sealed class RelayCommand: ICommand
    {
        private Action<object> execute;

        private Func<object, bool> canExecute;

        /// <summary>
        /// Handlers are attached to CommandManager.RequerySuggested, so WPF re-asks CanExecute
        /// whenever it requeries commands; this class never raises the event itself.
        /// </summary>
        event EventHandler ICommand.CanExecuteChanged
        {
            add
            {
                CommandManager.RequerySuggested += value;
            }
            remove
            {
                CommandManager.RequerySuggested -= value;
            }
        }

        public RelayCommand(Action<object> execute, Func<object,bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        bool ICommand.CanExecute(object parameter)
        {
            if (canExecute == null)
            {
                return true;
            }
            return canExecute(parameter);
        }

        void ICommand.Execute(object parameter)
        {
            execute(parameter);
        }
    }
}
