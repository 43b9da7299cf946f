using System.Threading.Tasks;
using CefSharp.Callback;

namespace CefSharp
{
    /// <summary>
    /// Provides helper methods in relation to <see cref="DataStorageType"/> 
    /// </summary>
    public static class DataStorageTypeHelper
    {
        /// <summary>
        /// Permits clearing all types of data (potentially inconsistent
        /// with the given origin).
        /// </summary>
        public static DataStorageType AllData => DataStorageType.FileSystems | DataStorageType.IndexedDb |
                                                 DataStorageType.LocalStorage | DataStorageType.ServiceWorker |
                                                 DataStorageType.CacheStorage | DataStorageType.BackgroundFetch |
                                                 DataStorageType.EmbedderDomStorage | DataStorageType.Cookies |
                                                 DataStorageType.Cache | DataStorageType.Downloads |
                                                 DataStorageType.MediaLicenses | DataStorageType.TrustTokens |
                                                 DataStorageType.InterestGroups | DataStorageType.SharedStorage |
                                                 DataStorageType.InterestGroupsInternal | DataStorageType.InterestGroupsUserClear;

        /// <summary>
        /// Clears the storage of a specific origin, including everything that
        /// counts towards quota. In addition to storage buckets, this clears
        /// storage keyed only on site.
        /// </summary>
        public static DataStorageType OnlySiteData => DataStorageType.FileSystems | DataStorageType.IndexedDb |
                                                      DataStorageType.LocalStorage | DataStorageType.ServiceWorker |
                                                      DataStorageType.CacheStorage | DataStorageType.BackgroundFetch |
                                                      DataStorageType.EmbedderDomStorage | DataStorageType.Cookies;

        /// <summary>
        /// Deletes all types of data
        /// </summary>
        /// <param name="browserHost">BrowserHost</param>
        public static Task<DataStorageType> DeleteAll(this IBrowserHost browserHost)
        {
            // A new callback on each call, because its task can complete only once.
            var callback = new TaskClearStorageCallback();

            // AllData is 9644031: DomStorage and Cookies (255), Cache, Downloads, MediaLicenses
            // (2047 in all) plus the PrivacySandbox bits (9641984). NoChecks,
            // AvoidClosingConnections and the other flags stay unset.
            browserHost.ClearStorage(AllData, callback);

            // The result holds the types that failed to clear, so None means all cleared.
            // Disposing the callback first cancels the task instead.
            return callback.Task;
        }

        /// <summary>
        /// Delete only site based
        /// data, data such as
        /// Cache, Downloads etc are unaffected
        /// </summary>
        /// <param name="browserHost">BrowserHost</param>
        public static Task<DataStorageType> DeleteOnlySiteData(this IBrowserHost browserHost)
        {
            var callback = new TaskClearStorageCallback();

            // OnlySiteData is 255, DomStorage (127) plus Cookies (128), so Cache and Downloads are
            // kept.
            browserHost.ClearStorage(OnlySiteData, callback);

            return callback.Task;
        }
    }
}
