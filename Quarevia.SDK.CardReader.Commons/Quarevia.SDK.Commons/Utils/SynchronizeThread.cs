using System;
using System.Threading;

namespace Quarevia.SDK.Commons.Utils
{
    /// <summary>
    /// Execute event handlers in the synchronization context of the calling thread
    /// </summary>
    public static class SynchronizeThread
    {
        /// <summary>
        /// Execute the handler in the synchronization context of the calling thread (posted to it),
        /// or directly on the calling thread when it has none
        /// </summary>
        /// <param name="handler">Handler to execute</param>
        /// <param name="sender">Sender given to the handler</param>
        /// <param name="param">Parameter given to the handler</param>
        public static void ExecuteInThread(Action<object, object> handler, object sender, object param)
        {
            if (handler == null)
                throw new ArgumentNullException("handler");
            // The context is read on each call, so it is that of the thread calling now.
            var context = SynchronizationContext.Current;
            // Without a context, the handler runs synchronously and its exceptions reach the
            // caller. With Post, this method returns before the handler runs, and exceptions are
            // raised on the context's thread.
            if (context == null)
                handler(sender, param);
            else
                context.Post(state => handler(sender, param), null);
        }
    }
}
