// Stand-in for the Chromium engine's global entry (stubs/CefSharp): Chromium can't be had here.
// It records the settings and keeps the cookies that pages set; it renders nothing and runs no JavaScript.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace CefSharp
{
    public static class Cef
    {
        private static readonly CookieManager GlobalCookieManager = new CookieManager();

        public static bool IsInitialized { get; private set; }

        internal static CefSettingsBase Settings { get; private set; }

        /// <summary>
        /// Records the settings; false when the engine is already running.
        /// </summary>
        public static bool Initialize(CefSettingsBase settings)
        {
            if (IsInitialized)
            {
                return false;
            }
            Settings = settings;
            IsInitialized = true;
            return true;
        }

        public static void Shutdown()
        {
            IsInitialized = false;
        }

        public static CookieManager GetGlobalCookieManager()
        {
            return GlobalCookieManager;
        }
    }

    public class CefSettingsBase
    {
        public string CachePath { get; set; }
        /// <summary>
        /// Sent as the Accept-Language of every request.
        /// </summary>
        public string Locale { get; set; }
        public int RemoteDebuggingPort { get; set; }
        public bool FocusedNodeChangedEnabled { get; set; }
    }

    public class Cookie
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// The cookie store that every browser shares.
    /// </summary>
    public class CookieManager
    {
        private static readonly object Sync = new object();
        private static CookieContainer container = new CookieContainer();
        private static readonly HashSet<Uri> Visited = new HashSet<Uri>();

        internal static CookieContainer Container
        {
            get { lock (Sync) return container; }
        }

        /// <summary>
        /// A CookieContainer lists cookies only by address, so every address a response came from is kept.
        /// </summary>
        internal static void Remember(Uri address)
        {
            lock (Sync) Visited.Add(new Uri(address.GetLeftPart(UriPartial.Path)));
        }

        internal static void Clear()
        {
            lock (Sync)
            {
                container = new CookieContainer();
                Visited.Clear();
            }
        }

        public Task<List<Cookie>> VisitAllCookiesAsync()
        {
            lock (Sync)
            {
                var cookies = Visited.SelectMany(address => container.GetCookies(address).Cast<System.Net.Cookie>())
                    .GroupBy(cookie => cookie.Name + "\n" + cookie.Domain + "\n" + cookie.Path)
                    .Select(group => new Cookie { Name = group.First().Name, Value = group.First().Value })
                    .ToList();
                return Task.FromResult(cookies);
            }
        }
    }
}
