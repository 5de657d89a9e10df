// Stand-in for Xamarin.CommunityToolkit (not served here): commands that run a Task.
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Xamarin.CommunityToolkit.ObjectModel
{
    public interface IAsyncCommand : ICommand
    {
        Task ExecuteAsync();

        void RaiseCanExecuteChanged();
    }

    /// <summary>
    /// Declares no members in this stub; the toolkit's IAsyncCommand&lt;T&gt; also declares
    /// ExecuteAsync(T) and RaiseCanExecuteChanged.
    /// </summary>
    public interface IAsyncCommand<T> : ICommand
    {
    }

    /// <summary>
    /// Execute runs the task without waiting for it; an exception it throws surfaces like one from an
    /// async event handler. With allowsMultipleExecutions false the command cannot run again while it
    /// runs.
    /// </summary>
    public class AsyncCommand : IAsyncCommand
    {
        private readonly Func<Task> execute;
        private readonly Func<object, bool> canExecute;
        private readonly bool allowsMultipleExecutions;
        private int executionCount;

        public AsyncCommand(Func<Task> execute, Func<object, bool> canExecute = null)
            : this(execute, canExecute, true)
        {
        }

        public AsyncCommand(Func<Task> execute, Func<bool> canExecute, bool allowsMultipleExecutions = true)
            : this(execute, canExecute == null ? null : new Func<object, bool>(_ => canExecute()), allowsMultipleExecutions)
        {
        }

        private AsyncCommand(Func<Task> execute, Func<object, bool> canExecute, bool allowsMultipleExecutions)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
            this.allowsMultipleExecutions = allowsMultipleExecutions;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            if (!allowsMultipleExecutions && Volatile.Read(ref executionCount) > 0)
            {
                return false;
            }
            return canExecute == null || canExecute(parameter);
        }

        public async Task ExecuteAsync()
        {
            Interlocked.Increment(ref executionCount);
            RaiseCanExecuteChangedIfSingle();
            try
            {
                await execute();
            }
            finally
            {
                Interlocked.Decrement(ref executionCount);
                RaiseCanExecuteChangedIfSingle();
            }
        }

        public async void Execute(object parameter)
        {
            await ExecuteAsync();
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        private void RaiseCanExecuteChangedIfSingle()
        {
            if (!allowsMultipleExecutions)
            {
                RaiseCanExecuteChanged();
            }
        }
    }

    /// <summary>
    /// Execute passes its parameter on as T.
    /// </summary>
    public class AsyncCommand<T> : IAsyncCommand<T>
    {
        private readonly Func<T, Task> execute;

        /// <summary>
        /// Takes no canExecute function here, unlike the toolkit's AsyncCommand&lt;T&gt;, so
        /// CanExecute only checks the parameter's type and CanExecuteChanged is never raised.
        /// </summary>
        public AsyncCommand(Func<T, Task> execute)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => parameter == null || parameter is T;

        public async void Execute(object parameter)
        {
            await execute(parameter == null ? default : (T)parameter);
        }
    }
}
