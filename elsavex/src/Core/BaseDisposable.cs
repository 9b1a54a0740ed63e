/*
 * Gives subclasses a Dispose that runs their managed hook, then their unmanaged hook, then sets
 * IsDisposed and suppresses finalization; both hooks default to doing nothing.
 */
using System;

namespace elsavex.Core
{
    public abstract class BaseDisposable : IDisposable
    {
        public bool IsDisposed { get; private set; }

        public BaseDisposable()
        { }

        public virtual void Dispose()
        {
            disposeManaged();
            disposeUnManaged();

            IsDisposed = true;

            GC.SuppressFinalize(this);
        }

        protected virtual void disposeManaged()
        { }

        protected virtual void disposeUnManaged()
        { }
    }
}
