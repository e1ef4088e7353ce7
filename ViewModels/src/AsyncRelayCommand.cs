/*
 * Runs an async delegate as a command that allows only one execution at a time, through a
 * TaskCompletionSource in Execution. ExecuteAsync resets Execution, raises CanExecuteChanged,
 * builds a token from a fresh internal source linked with the caller's token, and starts
 * ExecuteCommand without awaiting it. ExecuteCommand settles Execution with success, cancellation
 * or the delegate's exception, and ExecuteAsync awaits that before disposing the sources and
 * raising CanExecuteChanged again. TryCancel cancels whichever run is in progress through the
 * shared _cts.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ViewModels
{
	public class AsyncRelayCommand : AsyncCommandBase
	{
		private readonly Func<CancellationToken, Task> _commandWithOutParameter;
		private readonly Func<object, CancellationToken, Task> _commandWithParameter;
		/// <summary>
		/// Exists only while a run is in progress; TryCancel and ExecuteAsync's finally block both
		/// dispose it and set it to null.
		/// </summary>
		private CancellationTokenSource _cts;
		/// <summary>
		/// Left at TimeSpan.Zero by the single-argument constructors, which ExecuteAsync reads as
		/// "no timeout".
		/// </summary>
		private readonly TimeSpan _timeout;

		public TaskCompletionSource<bool> Execution { get; private set; }

		public AsyncRelayCommand(Func<CancellationToken, Task> command)
		{
			if (command == null)
				throw new ArgumentNullException("The provided command was null");

			_commandWithOutParameter = command;
		}

		public AsyncRelayCommand(Func<object, CancellationToken, Task> command)
		{
			if (command == null)
				throw new ArgumentNullException("The provided command was null");

			_commandWithParameter = command;
		}

		public AsyncRelayCommand(Func<CancellationToken, Task> command, TimeSpan timeout)
			: this(command)
		{
			_timeout = timeout;
		}

		public AsyncRelayCommand(Func<object, CancellationToken, Task> command, TimeSpan timeout)
			: this(command)
		{
			_timeout = timeout;
		}

		public override bool CanExecute(object parameter)
		{
            // Null before the first run, so a new command can execute; afterwards, execution is
            // blocked until the last run's task completes.
            return Execution == null || Execution.Task.IsCompleted;
		}

		public void TryCancel()
		{
			_cts?.Cancel();
            _cts?.Dispose();
            _cts = null;
		}

		public override async Task ExecuteAsync(object parameter, CancellationToken token = default)
		{
			Execution = new TaskCompletionSource<bool>();
			RaiseCanExecuteChanged();

            // With a 5-second timeout the source cancels itself after 5 seconds, which cancels the
            // linked token as well.
            _cts = _timeout != TimeSpan.Zero ? new CancellationTokenSource(_timeout) : new CancellationTokenSource();
			var tokenSource = CancellationTokenSource.CreateLinkedTokenSource(_cts.Token, token);

			try
			{
				// Not awaited, because the result arrives through Execution; awaiting
				// Execution.Task rethrows its cancellation or exception to the caller.
				ExecuteCommand(parameter, tokenSource.Token);
				await Execution.Task;
			}
			finally
			{
                _cts?.Dispose();
                _cts = null;
				tokenSource?.Dispose();
				RaiseCanExecuteChanged();
			}
		}

		private async void ExecuteCommand(object parameter, CancellationToken token)
		{
			try
			{
				await (_commandWithParameter is null
                                            ? _commandWithOutParameter(token)
                                            : _commandWithParameter(
                                                parameter,
                                                token));

				// A delegate that ignores the token and finishes after cancellation is still
				// reported as canceled, not as succeeded.
				token.ThrowIfCancellationRequested();
				Execution.TrySetResult(true);
			}
			catch (TaskCanceledException)
			{
				Execution.TrySetCanceled();
			}
			catch (OperationCanceledException)
			{
				Execution.TrySetCanceled();
			}
			catch (Exception ex)
			{
				Execution.TrySetException(ex);
			}
		}

		/// <summary>
		/// The delegate takes only a token, so the parameter reaches the command but never the
		/// delegate.
		/// </summary>
		public static void CreateAndExecute(Func<CancellationToken, Task> command, object parameter = null)
		{
			var relayCommand = new AsyncRelayCommand(command);
			relayCommand.Execute(parameter);
		}
		
		public static Task CreateAndExecuteAsync(Func<CancellationToken, Task> command, object parameter = null)
		{
			var relayCommand = new AsyncRelayCommand(command);
			return relayCommand.ExecuteAsync(parameter);
		}
	}
}
