using System;
using System.Windows.Input;

namespace TELBELIO.CalleRen.Core.Models
{
    /// <summary>
    /// Wraps either a parameterless or a parameter-taking action. Each constructor sets exactly one
    /// of them.
    /// </summary>
    public class RelayCommand : ICommand
    {
        /// <summary>
        /// Raised only through NotifyCanExecuteChanged, so WPF re-queries CanExecute only when that
        /// is called.
        /// </summary>
        public event EventHandler?
            CanExecuteChanged;
        private readonly Action? _execute;
        private readonly Action<object?>? _executeWithParameter;

        private readonly Func<bool>? _canExecute;
        private readonly Func<object?, bool>? _canExecuteWithParameter;

        /// <summary>
        /// Initializes a new instance of the <see cref="RelayCommand"/> class.
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        /// <exception cref="ArgumentNullException">If the execute argument is null.</exception>
        public RelayCommand(Action execute)
            : this(execute, null!)
        {
        }



        /// <summary>
        /// Initializes a new instance of the <see cref="RelayCommand"/> class.
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        /// <exception cref="ArgumentNullException">If the execute argument is null.</exception>
        public RelayCommand(Action<object?> execute) => _executeWithParameter = execute ?? throw new ArgumentNullException(nameof(execute));

        /// <summary>
        /// Initializes a new instance of the <see cref="RelayCommand"/> class.
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        /// <param name="canExecute">The execution status logic.</param>
        /// <exception cref="ArgumentNullException">If the execute argument is null.</exception>
        public RelayCommand(Action execute, Func<bool>? canExecute)
        {
            // A null action throws here. The single-argument Action overload passes no condition,
            // so that command is always executable.
            _ = execute ?? throw new ArgumentNullException(nameof(execute));
            _execute = execute;
            _canExecute = canExecute;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RelayCommand"/> class.
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        /// <param name="canExecute">The execution status logic.</param>
        /// <exception cref="ArgumentNullException">If the execute argument is null.</exception>
        public RelayCommand(Action<object?> execute, Func<bool>? canExecute)
        {
            _ = execute ?? throw new ArgumentNullException(nameof(execute));
            _executeWithParameter = execute;
            _canExecute = canExecute;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RelayCommand"/> class.
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        /// <param name="canExecute">The execution status logic.</param>
        /// <exception cref="ArgumentNullException">If the execute argument is null.</exception>
        public RelayCommand(Action<object?> execute, Func<object?, bool>? canExecute)
        {
            _ = execute ?? throw new ArgumentNullException(nameof(execute));
            _executeWithParameter = execute;
            _canExecuteWithParameter = canExecute;
        }



        /// <summary>
        /// Determine if the command can be executed.
        /// </summary>
        /// <param name="parameter">The command parameter.</param>
        /// <returns>True if the command can be executed.</returns>
        public bool CanExecute(object? parameter)
        {
            // A parameter-taking condition takes precedence. With no condition at all the command
            // is always executable.
            if (_canExecuteWithParameter is not null)
                return _canExecuteWithParameter(parameter);

            return _canExecute is null || _canExecute();
        }

        /// <summary>
        /// Method to invoke when the command is executed.
        /// </summary>
        /// <param name="parameter">The command parameter.</param>
        public void Execute(object? parameter)
        {
            // The parameterless action ignores the command parameter.
            if (_execute is not null)
            {
                _execute();
                return;
            }
            if (_executeWithParameter is not null)
            {
                _executeWithParameter(parameter);
                return;
            }
        }

        /// <summary>
        /// Notifies that CanExecuteChanged has occurred
        /// </summary>
        public void NotifyCanExecuteChanged() //主要给外部调用，通知可执行性发生变化，旧api也可以使用
            => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

    }
}
