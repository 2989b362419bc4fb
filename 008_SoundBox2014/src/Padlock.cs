/*
 * Disposable wrapper around a monitor: TryEnter tries to take the lock without waiting, and
 * Dispose releases it only if the current thread holds it, so it fits a using block either way.
 */
using System;
using System.Threading;

namespace SoundBox2014
{
    public sealed class Padlock:IDisposable
    {
        private readonly object _syncObject;

        public Padlock(object syncObj)
        {
            _syncObject = syncObj;
        }

        public bool TryEnter()
        {
            return Monitor.TryEnter(_syncObject);
        }


        public void Dispose()
        {
            if (Monitor.IsEntered(_syncObject))
                Monitor.Exit(_syncObject);
        }
    }
}
