using System;

namespace Uninstall.Utilites.Tracing
{
    /// <summary>
    /// Builds the browser-style user agent sent as the collector's ua= value.
    /// </summary>
    class UserAgent
    {
        /// <summary>
        /// For example "Mozilla/5.0 (Windows NT 10.0; Win64; x64)", escaped for the query string.
        /// </summary>
        public string GetUserAgent()
        {
            Version version = Environment.OSVersion.Version;
            string platform = Environment.Is64BitOperatingSystem ? "; Win64; x64" : "";
            return Uri.EscapeDataString($"Mozilla/5.0 (Windows NT {version.Major}.{version.Minor}{platform})");
        }
    }
}
