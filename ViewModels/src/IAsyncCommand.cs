/*
 * Extends ICommand with an awaitable execution that accepts a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ViewModels
{
    public interface IAsyncCommand : ICommand
    {
        Task ExecuteAsync(object parameter, CancellationToken token);
    }
}
