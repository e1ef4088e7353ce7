/*
 * Runs an async delegate from synchronous code as fire-and-forget. Each overload is async void,
 * awaits the delegate and swallows every exception. Callers therefore cannot wait for completion
 * or see any failure.
 */
using System;
using System.Threading.Tasks;

namespace Common.Helpers
{
	[Obsolete]
	public static class AsyncHelper
	{
		/// <summary>
		/// Returns to the caller at the first incomplete await. Any exception from f, including one
		/// thrown before its first await, is caught here.
		/// </summary>
		[Obsolete]
		async public static void RunAsync(Func<Task> f)
		{
			try
			{
				await f();
			}
			catch (Exception)
			{
			}
		}

		[Obsolete]
		async public static void RunAsync<T>(Func<T, Task> f, T newValue)
		{
			try
			{
				await f(newValue);
			}
			catch (Exception)
			{
			}
		}

		[Obsolete]
		async public static void RunAsync<T>(Func<T, T, Task> f, T oldValue, T newValue)
		{
			try
			{
				await f(oldValue, newValue);
			}
			catch (Exception)
			{
			}
		}

		[Obsolete]
		async public static void RunAsyncMultiParameter<T, V>(Func<T, V, Task> f, T value1, V value2)
		{
			try
			{
				await f(value1, value2);
			}
			catch (Exception)
			{
			}
		}

		[Obsolete]
		async public static void RunAsyncMultiParameter<T, V, U>(Func<T, V, U, Task> f, T value1, V value2, U value3)
		{
			try
			{
				await f(value1, value2, value3);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Shaped for event handlers: sender and args are passed through unchanged, and T must
		/// derive from EventArgs.
		/// </summary>
		[Obsolete]
		async public static void HandleAsync<T>(Func<object, T, Task> f, object sender, T eventArgs) where T : EventArgs
		{
			try
			{
				await f(sender, eventArgs);
			}
			catch (Exception)
			{
			}
		}
	}
}
