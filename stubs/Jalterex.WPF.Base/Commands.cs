// Stand-in for the maker's Jalterex.WPF.Base library: the command classes the views bind to.
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Jalterex.WPF.Base
{
    public interface IAsyncCommand : ICommand
    {
        Task ExecuteAsync(object parameter);
    }

    public class AsyncCommand<T> : IAsyncCommand
    {
        private readonly Func<T, CancellationToken, Task> _execute;
        private readonly Func<bool> _canExecute;
        private CancellationTokenSource _cancellation;

        public AsyncCommand(Func<T, CancellationToken, Task> execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        private EventHandler _canExecuteChanged;

        /// <summary>Raised when a run starts or ends, and whenever WPF suggests re-querying (so a canExecute that reads the view model's state is asked again).</summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                _canExecuteChanged += value;
                CommandManager.RequerySuggested += value;
            }
            remove
            {
                _canExecuteChanged -= value;
                CommandManager.RequerySuggested -= value;
            }
        }

        public bool CanExecute(object parameter) => _cancellation == null && (_canExecute == null || _canExecute());

        public async void Execute(object parameter) => await ExecuteAsync(parameter);

        public async Task ExecuteAsync(object parameter)
        {
            _cancellation = new CancellationTokenSource();
            RaiseCanExecuteChanged();
            try
            {
                await _execute(parameter is T value ? value : default(T), _cancellation.Token);
            }
            finally
            {
                _cancellation = null;
                RaiseCanExecuteChanged();
            }
        }

        public void RaiseCanExecuteChanged() => _canExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

    public class AsyncCommand : AsyncCommand<object>
    {
        public AsyncCommand(Func<CancellationToken, Task> execute, Func<bool> canExecute = null) : base((_, token) => execute(token), canExecute)
        {
        }
    }

    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> _execute;
        private readonly Func<bool> _canExecute;

        public RelayCommand(Action<T> execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => _canExecute == null || _canExecute();

        public void Execute(object parameter) => _execute(parameter is T value ? value : default(T));
    }

    public class RelayCommand : RelayCommand<object>
    {
        public RelayCommand(Action execute, Func<bool> canExecute = null) : base(_ => execute(), canExecute)
        {
        }
    }
}
