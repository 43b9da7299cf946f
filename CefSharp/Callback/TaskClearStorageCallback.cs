using System;
using System.Threading.Tasks;

namespace CefSharp.Callback
{
    /// <summary>
    /// A <see cref="IClearStorageCallback"/> implementation
    /// that handles allows awaiting the task via the <see cref="Task"/>.
    /// The <see cref="CefSharp.DataStorageType"/> provided to the callback
    /// will be the result accessible
    /// via the <see cref="Task"/>
    /// </summary>
    public sealed class TaskClearStorageCallback : IClearStorageCallback
    {
        /// <summary>
        /// Volatile so a read of IsDisposed on another thread sees the write from Dispose.
        /// </summary>
        private volatile bool isDisposed;
        /// <summary>
        /// Awaiting code is not run inline on the thread that calls OnClearStorage.
        /// </summary>
        private readonly TaskCompletionSource<DataStorageType> taskCompletionSource = new TaskCompletionSource<DataStorageType>(TaskCreationOptions.RunContinuationsAsynchronously);
        private bool onComplete;

        bool IClearStorageCallback.IsDisposed => isDisposed;

        /// <summary>
        /// Gets the task that is awaited to receive the <see cref="CefSharp.DataStorageType"/>
        /// </summary>
        public Task<DataStorageType> Task
        {
            get { return taskCompletionSource.Task; }
        }

        void IDisposable.Dispose()
        {
            var task = taskCompletionSource.Task;

            // Without this, disposing before a result arrives would leave awaiters waiting
            // forever.
            if (!onComplete && !task.IsCompleted)
            {

                taskCompletionSource.TrySetCanceled();
            }

            isDisposed = true;
        }

        /// <summary>
        /// Called after the client has finished deleting the specified types of data
        /// </summary>
        /// <param name="failsClearStorageTypes">failed types bitwise enum</param>
        public void OnClearStorage(DataStorageType failsClearStorageTypes)
        {
            // SetResult throws if the task has already completed, as after Dispose cancelled it or
            // on a second call.
            taskCompletionSource.SetResult(failsClearStorageTypes);
        }

        /// <summary>
        /// Gets the task that is awaited to receive the <see cref="CefSharp.DataStorageType"/>
        /// </summary>
        public Task<DataStorageType> GetTask()
        {
            return taskCompletionSource.Task;
        }
    }
}
