using System;
using System.Threading;
using System.Threading.Tasks;

namespace ViewModels
{
	/// <summary>
	/// Base of the asynchronous commands: ICommand.Execute starts ExecuteAsync without awaiting it.
	/// </summary>
	public abstract class AsyncCommandBase : IAsyncCommand
	{
		public event EventHandler CanExecuteChanged;

		public abstract bool CanExecute(object parameter);

		public abstract Task ExecuteAsync(object parameter, CancellationToken token = default);

		public async void Execute(object parameter)
		{
			await ExecuteAsync(parameter);
		}

		protected void RaiseCanExecuteChanged()
		{
			CanExecuteChanged?.Invoke(this, EventArgs.Empty);
		}
	}
}
