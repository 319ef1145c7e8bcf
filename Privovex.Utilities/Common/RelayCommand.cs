/*
 * Wraps an action and an optional predicate as a WPF ICommand. Execute and CanExecute pass the
 * parameter straight through, and a missing predicate means the command can always run. The
 * enabled state is re-queried whenever WPF raises CommandManager.RequerySuggested, because this
 * class raises no event of its own.
 */
using System;
using System.Windows.Input;

namespace Privovex.Utilities.Common
{
    /// <summary>
    /// 把执行和判断委托给调用方的命令，参数原样传入
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> execute;
        private readonly Predicate<object> canExecute;

        public RelayCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            // A null action fails here at construction, so Execute never needs its own null check.
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }

            this.execute = execute;
            this.canExecute = canExecute;
        }

        /// <summary>
        /// 由界面在输入变化时重新查询
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            execute(parameter);
        }
    }
}
