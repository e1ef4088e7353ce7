using System;

namespace ViewModels
{
    /// <summary>
    /// Releases resources at most once, either from an explicit Dispose call or from the finalizer.
    /// </summary>
    public class Disposable : IDisposable
    {
        protected bool IsDisposed { get; private set; }

        public void Dispose()
        {
            Dispose(true);
            // The finalizer is no longer needed once cleanup has run.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// IsDisposed is set only after all three steps return, so if one throws, a later call runs
        /// every step again.
        /// </summary>
        protected void Dispose(bool isDisposing)
        {
            if (!IsDisposed)
            {
                // Skipped when called from the finalizer, because managed members may already be
                // finalized.
                if (isDisposing)
                {
                    ReleaseManagedResources();
                }

                ReleaseUnmanagedResources();

                ExtraCleanupOperation();

                IsDisposed = true;
            }
        }

        /// <summary>
        /// If there are managed resources (with finalizers), cleanup these first
        /// ie events and "new"-ed types that may potentially contain unmanaged resources
        /// </summary>  
        protected virtual void ReleaseManagedResources()
        {
        }

        /// <summary>
        /// Cleanup unmanaged resources.
        /// ie GC handles, as well as any members type IntPtr or UIntPtr
        /// </summary>
        protected virtual void ReleaseUnmanagedResources()
        {
        }

        /// <summary>
        /// Any further cleanup, run after managed and unmanaged resources are released.
        /// </summary>
        protected virtual void ExtraCleanupOperation()
        {
        }

        ~Disposable()
        {
            Dispose(false);
        } 
    }
}
