using System;

namespace CefSharp
{
    /// <summary>
    /// An callback that can be used to receive the result of <see cref="IBrowserHost.ClearStorage(DataStorageType, IClearStorageCallback)"/>
    /// </summary>
    public interface IClearStorageCallback : IDisposable
    {
        /// <summary>
        /// Returns true once <see cref="IDisposable.Dispose"/> has been called
        /// and the object is now in a state that should no longer
        /// be used.
        /// </summary>
        bool IsDisposed { get; }

        /// <summary>
        /// Called after the client has finished deleting the specified types of data
        /// </summary>
        /// <param name="failsClearStorageTypes">failed types bitwise enum</param>
        void OnClearStorage(DataStorageType failsClearStorageTypes);
    }
}
