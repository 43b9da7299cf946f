using CefSharp.ModelBinding;

namespace CefSharp.Structs
{
    /// <summary>
    /// Simplified user agent metadata.
    /// Only includes the most commonly used properties so that it can
    /// be defined using a single object literal.
    /// </summary>
    public struct SimpleUserAgentMetadata
    {
        /// <summary>
        /// Full version, Complete version with all four parts (i.e. “98.0.4758.102”)
        /// </summary>
        public string FullVersion { get; set; }

        /// <summary>
        /// Platform (i.e. “Windows”, “Android”, “macOS”, “iOS”, “Linux”, or “Unknown”). I.e. value of sec-ch-ua-platform.
        /// </summary>
        public string Platform { get; set; }

        /// <summary>
        /// Complete platform version as a dotted string if available, or blank if not (i.e. 13.2.0 or 12 or “”).
        /// i.e. value of sec-ch-ua-platform-version.
        /// </summary>
        public string PlatformVersion { get; set; }
        /// <summary>
        /// Architecture, (i.e. “” for Android, “arm” or “x86”). I.e. value of sec-ch-ua-arch.
        /// </summary>
        public string Architecture { get; set; }

        /// <summary>
        /// Model, (i.e. “” on desktop, or “Pixel 6”). I.e. value of sec-ch-ua-model.
        /// </summary>
        public string Model { get; set; }
      /// <summary>
      /// Mobile side?
      /// </summary>
        public bool IsMobile { get; set; }

       /// <summary>
       /// Bitness (i.e. “32” or “64”) value of sec-ch-ua-bitness.
       /// </summary>
        public string Bitness { get; set; }
    }
}
