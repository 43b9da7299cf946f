using System;

namespace CefSharp.Structs
{
    /// <summary>
    /// User agent brand metadata
    /// </summary>
    public struct BrandMetaData
    {
        /// <summary>
        /// Brand name; each entry pairs it with Version.
        /// </summary>
        public string Brand { get; set; }

        /// <summary>
        /// Brand version
        /// </summary>
        public string Version { get; set; }
    }
}
