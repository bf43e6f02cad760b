using System;
using System.Threading.Tasks;

namespace LorsaTec.Conduit.ViewModel.Util
{
    /// <summary>
    /// A command that awaits its action and can't run again until it ends. Run through Execute, an
    /// error has no caller to reach, so it goes to the error handler; ExecuteAsync lets it throw.
    /// </summary>
    public class AsyncCommand : IAsyncCommand
    {
        private readonly Func<object, Task> execute;
        private readonly Predicate<object> canExecute;
        private readonly IErrorHandler errorHandler;
        private bool isExecuting;

        public AsyncCommand(Func<object, Task> execute, IErrorHandler errorHandler, Predicate<object> canExecute = null)
        {
            this.execute = execute;
            this.errorHandler = errorHandler;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object param) => !isExecuting && (canExecute == null || canExecute(param));

        public async void Execute(object param)
        {
            try
            {
                await ExecuteAsync(param);
            }
            catch (Exception e)
            {
                errorHandler?.HandleError(e);
            }
        }

        public async Task ExecuteAsync(object param)
        {
            isExecuting = true;
            RaiseCanExecuteChanged();
            try
            {
                await execute(param);
            }
            finally
            {
                isExecuting = false;
                RaiseCanExecuteChanged();
            }
        }

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
