/*
 * An ICommand whose behavior comes from two delegate fields: with no DoCanExecute set the command
 * counts as always enabled, and with no DoExecute it does nothing.
 */
using System;
using System.Windows.Input;

namespace DownloadTool.Common
{
    public class CommandBase : ICommand
    {
        public Func<object, bool> DoCanExecute;
        public Action<object> DoExecute;

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return DoCanExecute?.Invoke(parameter) ?? true;
        }

        public void Execute(object parameter)
        {
            DoExecute?.Invoke(parameter);
        }
    }
}
