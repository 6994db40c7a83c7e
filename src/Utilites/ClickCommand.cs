using System;
using System.Windows.Input;

namespace Uninstall.Utilites
{
    /// <summary>
    /// Command that is always enabled and hands its parameter to the given action.
    /// </summary>
    public class ClickCommand : ICommand
    {
        readonly Action<object> _execute;

        public ClickCommand(Action<object> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _execute?.Invoke(parameter);
        }
    }
}
