/*
 * Adapts delegates to ICommand so they can be bound as WPF commands.
 */
using System;
using System.Windows.Input;

namespace SyncScreenV3
{
    public class RelayCommand : ICommand
    {
        public Action<Object> ExecuteCommand;
        public Func<object, bool> CanExecuteCommand;


        public RelayCommand(Action<Object> action)
        {
            this.ExecuteCommand = action;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            // With no predicate assigned, the command is always executable.
            return CanExecuteCommand == null || CanExecuteCommand(parameter);
        }

        public void Execute(object parameter)
        {
            // A null action makes Execute a no-op.
            if (ExecuteCommand != null)
                ExecuteCommand(parameter);
        }

        /// <summary>
        /// CanExecuteChanged fires only when this is called; nothing else in the class raises it.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            if (CanExecuteChanged != null)
                CanExecuteChanged(this, EventArgs.Empty);
        }
    }


}
