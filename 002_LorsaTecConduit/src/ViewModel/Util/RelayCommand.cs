using System;
using System.Windows.Input;

namespace LorsaTec.Conduit.ViewModel.Util
{
    /// <summary>
    /// A command that runs the given action; it can always run.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> execute;

        public RelayCommand(Action<object> execute)
        {
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object param) => true;

        public void Execute(object param) => execute(param);
    }
}
