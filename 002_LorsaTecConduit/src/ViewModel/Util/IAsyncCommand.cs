/*
 * A command whose execution can also be awaited through ExecuteAsync.
 */
using System.Threading.Tasks;
using System.Windows.Input;


namespace LorsaTec.Conduit.ViewModel.Util
{
    public interface IAsyncCommand: ICommand
    {
        Task ExecuteAsync(object param);
    }
}
