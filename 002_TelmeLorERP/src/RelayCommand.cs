/*
 * Wraps an action and an optional predicate as a WPF command. Without a predicate the command can
 * always run. With a predicate, handlers that subscribe to CanExecuteChanged are attached to WPF's
 * global requery event instead.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace TelmeLor.ERP
{
    public class RelayCommand : ICommand
    {
        private readonly Func<bool> _canExecute;

        private readonly Action _execute;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RelayCommand(Action execute)
            : this(execute, null)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RelayCommand(Action execute, Func<bool> canExecute)
        {
            // A null action fails here rather than later when the command runs.
            _execute = execute ?? throw new ArgumentNullException(ResourceLookup.ResourceTextReader.GetString(412));
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                // When there is no predicate, CanExecute is always true, so the handler is never
                // attached and never needs removing.
                if (_canExecute != null)
                {
                    CommandManager.RequerySuggested += value;
                }
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                if (_canExecute != null)
                {
                    CommandManager.RequerySuggested -= value;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            // A null predicate yields true.
            return _canExecute?.Invoke() ?? true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Execute(object parameter)
        {
            // The command parameter is ignored.
            _execute();
        }
    }
}
