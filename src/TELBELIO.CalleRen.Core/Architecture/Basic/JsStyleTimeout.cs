using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace TELBELIO.CalleRen.Core.Architecture.Basic
{
    /// <summary>
    /// 类似 JavaScript 的 setTimeout / clearTimeout
    /// The action runs once, on a pool thread, unless Clear removed its id first.
    /// </summary>
    public static class JsStyleTimeout
    {
        private static readonly ConcurrentDictionary<int, Action> pending = new ConcurrentDictionary<int, Action>();

        private static int lastId;

        public static int Set(Action action, int milliseconds)
        {
            int id = Interlocked.Increment(ref lastId);
            pending[id] = action;
            // Whoever removes the id first wins: this continuation runs it, Clear cancels it.
            Task.Delay(milliseconds).ContinueWith(_ =>
            {
                if (pending.TryRemove(id, out var due))
                    due();
            });
            return id;
        }

        /// <summary>
        /// An unknown or already finished id does nothing.
        /// </summary>
        public static void Clear(int id)
        {
            pending.TryRemove(id, out _);
        }
    }
}
