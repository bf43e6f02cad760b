using System;
using System.Windows.Input;

namespace LorsaTec.Conduit.ViewModel.Util
{
    /// <summary>
    /// A command that runs the given action; it can run unless canExecute says otherwise.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> execute;
        private readonly Predicate<object> canExecute;

        public RelayCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object param) => canExecute == null || canExecute(param);

        public void Execute(object param) => execute(param);

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
