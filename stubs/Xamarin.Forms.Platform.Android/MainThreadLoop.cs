// Stand-in for Android's main thread and its message queue (the looper that Xamarin.Forms' Android
// platform posts to): one thread that runs what is posted to it, in order, as the synchronization
// context of that thread. After each batch of work it runs the idle handlers, as a device draws a
// frame once its queue is empty. Work that throws stops the app: the exception is kept for the next
// caller that waits on the loop, and the thread goes on for the next app started in this process.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Xamarin.Forms.Platform.Android
{
    public sealed class MainThreadLoop : SynchronizationContext
    {
        static readonly Lazy<MainThreadLoop> main = new Lazy<MainThreadLoop>(() => new MainThreadLoop());

        readonly Queue<(SendOrPostCallback Callback, object State)> queue = new Queue<(SendOrPostCallback, object)>();
        readonly Stopwatch sinceLastWork = Stopwatch.StartNew();
        readonly Thread thread;
        bool busy;

        /// <summary>Work that threw on the main thread and that no caller has been told of yet.</summary>
        Exception crashed;

        MainThreadLoop()
        {
            thread = new Thread(Run) { IsBackground = true, Name = "main" };
            thread.Start();
            // Published for the device's other libraries (Xamarin.Essentials' MainThread), as Android's main looper is.
            AppContext.SetData(typeof(MainThreadLoop).FullName, this);
        }

        /// <summary>The device's main thread, started on first use.</summary>
        public static MainThreadLoop Main => main.Value;

        /// <summary>Run on the main thread each time its queue runs empty.</summary>
        public event Action Idle;

        public bool IsMainThread => Thread.CurrentThread == thread;

        /// <summary>There is one main thread: a copy of its context is the context itself.</summary>
        public override SynchronizationContext CreateCopy() => this;

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (queue)
            {
                queue.Enqueue((d, state));
                Monitor.PulseAll(queue);
            }
        }

        /// <summary>Runs the work on the main thread and waits for it; its exception comes back to the caller.</summary>
        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsMainThread)
            {
                d(state);
                return;
            }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(s =>
                {
                    try
                    {
                        d(s);
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    finally
                    {
                        done.Set();
                    }
                }, state);
                while (!done.Wait(100))
                {
                    ThrowIfCrashed();
                }
            }
            if (error != null)
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
        }

        public T Invoke<T>(Func<T> function)
        {
            T result = default;
            Send(state => result = function(), null);
            return result;
        }

        public void Invoke(Action action) => Send(state => action(), null);

        /// <summary>
        /// Waits until the main thread has had no work for the quiet time (the app is waiting on the user),
        /// or the timeout has passed. Work running off the main thread can't be seen: the quiet time
        /// covers the short waits on it.
        /// </summary>
        public void WaitUntilIdle(TimeSpan quiet, TimeSpan timeout)
        {
            var waited = Stopwatch.StartNew();
            lock (queue)
            {
                while (waited.Elapsed < timeout)
                {
                    ThrowIfCrashed();
                    if (!busy && queue.Count == 0 && sinceLastWork.Elapsed >= quiet)
                        return;
                    Monitor.Wait(queue, 20);
                }
            }
        }

        public void ThrowIfCrashed()
        {
            var crash = Interlocked.Exchange(ref crashed, null);
            if (crash != null)
                throw new InvalidOperationException("The app stopped: " + crash.Message, crash);
        }

        void Run()
        {
            SetSynchronizationContext(this);
            while (true)
            {
                (SendOrPostCallback Callback, object State) work;
                lock (queue)
                {
                    while (queue.Count == 0)
                    {
                        busy = false;
                        Monitor.PulseAll(queue);
                        Monitor.Wait(queue);
                    }
                    work = queue.Dequeue();
                    busy = true;
                }
                try
                {
                    work.Callback(work.State);
                    bool empty;
                    lock (queue)
                        empty = queue.Count == 0;
                    if (empty)
                        Idle?.Invoke();
                }
                catch (Exception e)
                {
                    crashed = e;
                }
                finally
                {
                    sinceLastWork.Restart();
                }
            }
        }
    }
}
