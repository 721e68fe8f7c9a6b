/*
 * Wraps delegates as a WPF ICommand. Execute calls the stored action, and CanExecute asks the
 * predicate or returns true when there is none.
 */
using System;
using System.Windows.Input;

namespace ObneVia.UI;

/// <summary>
/// A command that runs the given action; without a canExecute it can always run.
/// </summary>
public class DelegateCommand : ICommand
{
    private readonly Action<object> _execute;
    private readonly Func<object, bool> _canExecute;

    public DelegateCommand(Action<object> execute, Func<object, bool> canExecute = null)
    {
        _execute = execute;
        _canExecute = canExecute;
    }

    /// <summary>
    /// Adapts parameterless delegates by ignoring the command parameter. A null canExecute stays
    /// null, so CanExecute returns true.
    /// </summary>
    public DelegateCommand(Action execute, Func<bool> canExecute = null)
        : this(_ => execute(), canExecute == null ? null : _ => canExecute())
    {
    }

    public event EventHandler CanExecuteChanged;

    public bool CanExecute(object parameter)
    {
        return _canExecute == null || _canExecute(parameter);
    }

    public void Execute(object parameter)
    {
        _execute(parameter);
    }
}
