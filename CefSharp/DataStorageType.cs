using System;

namespace CefSharp
{
    /// <summary>
    /// Specifies which types of client data to clear. This is a bitmask, so you can
    /// specify multiple values by combining them using the bitwise or
    /// operator (e.g. "FileSystems | IndexedDb").
    /// </summary>
    [FlagsAttribute]
    public enum DataStorageType : uint
    {
        /// <summary>
        /// (Value = 0) No specific data type to clear
        /// </summary>
        None = 0,

        /// <summary>
        /// (Value = 1) Websites can store large amounts of data in origin private file systems.
        /// Exposed to web applications via persistent and temporary
        /// quota-managed sandboxed HTML5 file APIs.
        /// Access to this storage type can be granted via the File System Access API,
        /// which is different from origin private file systems.
        /// If the File System Access API is used to access files outside those
        /// available to the browser process via its origin private file system
        /// clearing this type does not revoke access previously granted to such files
        /// via the File System Access API.
        /// </summary>
        FileSystems = 1 << 0,

        /// <summary>
        /// (Value = 2) Websites can store large amounts of data in IndexedDB.
        /// Exposed to web applications via persistent and temporary quota-managed IndexedDB APIs.
        /// </summary>
        IndexedDb = 1 << 1,

        /// <summary>
        /// (Value = 4) Websites can store small amounts of data (generally up to
        /// either five or ten megabytes) in LocalStorage.
        /// </summary>
        LocalStorage = 1 << 2,

        /// <summary>
        /// (Value = 8) Websites can store data in ServiceWorkers.
        /// </summary>
        ServiceWorker = 1 << 3,

        /// <summary>
        /// (Value = 16) Websites can store data in CacheStorage.
        /// </summary>
        CacheStorage = 1 << 4,

        /// <summary>
        /// (Value = 32) Websites can persist data downloaded by BackgroundFetch.
        /// </summary>
        BackgroundFetch = 1 << 5,

        /// <summary>
        /// (Value = 64) Websites can store small amounts of data in a
        /// namespace tied to their first party (regardless of embedding context).
        /// </summary>
        EmbedderDomStorage = 1 << 6,

        /// <summary>
        /// (Value = 127) Websites can store DomStorage data. This is a combination of
        /// FILE_SYSTEMS, INDEXEDDB, LOCAL_STORAGE, SERVICE_WORKERS,
        /// BACKGROUND_FETCH, CACHE_STORAGE, and EMBEDDER_DOM_STORAGE.
        /// </summary>
        DomStorage = 1 << 0 | 1 << 1 | 1 << 2 | 1 << 3 | 1 << 4 | 1 << 5 | 1 << 6,

        /// <summary>
        /// (Value = 128) Websites can store cookies
        /// </summary>
        Cookies = 1 << 7,

        /// <summary>
        /// (Value = 256) Data that can be requested from Resource Server such as image, video etc
        /// </summary>
        Cache = 1 << 8,

        /// <summary>
        /// (Value = 512) Downloads
        /// </summary>
        Downloads = 1 << 9,

        /// <summary>
        /// (Value = 1024) License for media or Digital Rights Management
        /// </summary>
        MediaLicenses = 1 << 10,

        /// <summary>
        /// (Value = 2048) Don't perform any checks
        /// </summary>
        NoChecks = 1 << 11,

        /// <summary>
        /// (Value = 4096) Avoid closing connections
        /// </summary>
        AvoidClosingConnections = 1 << 12,

        /// <summary>
        /// (Value = 8192) Websites can store trust tokens
        /// </summary>
        TrustTokens = 1 << 13,

        /// <summary>
        /// (Value = 65536) Websites can store interest groups based data
        /// </summary>
        InterestGroups = 1 << 16,

        /// <summary>
        /// (Value = 131072) Shared Storage
        /// </summary>
        SharedStorage = 1 << 17,

        /// <summary>
        /// (Value = 1048576) Interest groups internal 
        /// </summary>
        InterestGroupsInternal = 1 << 20,

        /// <summary>
        /// (Value = 2097152) Related web sites 
        /// </summary>
        RelatedWebsiteSetsPermissions = 1 << 21,

        /// <summary>
        /// (Value = 4194304) Device bound sessions
        /// </summary>
        DeviceBoundSessions = 1 << 22,

        /// <summary>
        /// (Value = 8388608) Interest groups cleared by the user
        /// </summary>
        InterestGroupsUserClear = 1 << 23,

        /// <summary>
        /// (Value = 16777216) Chromium prefetchCache
        /// </summary>
        PrefetchCache = 1 << 24,

        /// <summary>
        /// (Value = 33554432) Chromium prerenderCache
        /// </summary>
        PrerenderCache = 1 << 25,

        /// <summary>
        /// (Value = 67108864) Logical clear
        /// </summary>
        LogicalClear = 1 << 26,

        /// <summary>
        /// (Value = 134217728) 	Chromium DeclarativePerformanceObserver
        /// </summary>
        DeclarativePerformanceObserver = 1 << 27,

        /// <summary>
        /// (Value = 134217728) An alias name for <see cref="DeclarativePerformanceObserver"/>
        /// </summary>
        ContentEnd = 1 << 27,

        /// <summary>
        /// (Value = 9641984) TRUST_TOKENS | INTEREST_GROUPS | SHARED_STORAGE |
        /// INTEREST_GROUPS_INTERNAL | INTEREST_GROUPS_USER_CLEAR
        /// </summary>
        PrivacySandbox = 1 << 13 | 1 << 16 | 1 << 17 | 1 << 20 | 1 << 23,

        /// <summary>
        /// (Value = 1048576) Legacy alias for <see cref="InterestGroupsInternal"/>
        /// </summary>
        PrivacySandboxInternal = 1 << 20
    }
}
