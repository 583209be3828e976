using System;
using System.Threading.Tasks;

namespace Events.Utils.Threading
{
    /// <summary>
    /// Runs an asynchronous operation to its end from synchronous code, such as a JavaScript bridge
    /// call that must return the result.
    /// </summary>
    public sealed class AsyncOperation<T>
    {
        private readonly Func<Task<T>> _operation;

        public AsyncOperation(Func<Task<T>> operation)
        {
            _operation = operation;
        }

        /// <summary>
        /// The operation starts on the thread pool, so its continuations don't need the blocked
        /// caller's thread; its exception is rethrown as is.
        /// </summary>
        public T RunSync()
        {
            return Task.Run(_operation).GetAwaiter().GetResult();
        }
    }
}
