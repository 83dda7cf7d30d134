using System;
#if WINDOWS
using System.Windows.Threading;
#endif

namespace TELBELIO.CalleRen.Core.Architecture.Basic
{
    /// <summary>
    /// 在 UI 线程上执行
    /// Runs actions on the UI thread remembered by InitializeWithDispatcher, synchronously. The
    /// net10.0 build has no Dispatcher and always runs the action inline.
    /// </summary>
    public static class Executor
    {
#if WINDOWS
        private static Dispatcher dispatcher;
#endif

        /// <summary>
        /// 记住调用线程（UI 线程）的 Dispatcher
        /// </summary>
        public static void InitializeWithDispatcher()
        {
#if WINDOWS
            dispatcher = Dispatcher.CurrentDispatcher;
#endif
        }

        /// <summary>
        /// Inline when no dispatcher was remembered or when already on its thread.
        /// </summary>
        public static void Invoke(Action action)
        {
#if WINDOWS
            if (dispatcher != null && !dispatcher.CheckAccess())
            {
                dispatcher.Invoke(action);
                return;
            }
#endif
            action();
        }
    }
}
