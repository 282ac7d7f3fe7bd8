/*
 * Wraps an execute delegate and an optional enable predicate as a WPF ICommand. The dialog's load,
 * delete and new commands are exposed in this form.
 */
namespace Solvano.WorkflowTypeManagementModule.ViewModels
{
    using System;
    using System.Windows.Input;

    public class RelayCommand : ICommand
    {
        #region Fields
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;
        #endregion // Fields

        #region Constructors

        public RelayCommand(Action<object> execute)
               : this(execute, null)
        {
        }

        /// <summary>
        /// execute is required. A null canExecute means the command is always enabled, because
        /// CanExecute then returns true.
        /// </summary>
        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            if (execute == null)
                throw new ArgumentNullException("execute");

            _execute = execute;
            _canExecute = canExecute;
        }

        #endregion // Constructors

        #region ICommand Members

        [System.Diagnostics.DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            return _canExecute == null ? true : _canExecute(parameter);
        }

        /// <summary>
        /// Handlers are attached to CommandManager.RequerySuggested, so WPF asks CanExecute again
        /// on its own requery triggers rather than on any call from this class.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        #endregion // ICommand Members
    }
}
