/*
 * Static holders for the four command-line values that App assigns at startup.
 */
namespace Browser
{
    public static class Settings
    {
        public static string site_url { get; set; }
        public static string exit_text { get; set; }
        public static string keyboard_text { get; set; }
        public static string home_text { get; set; }
    }
}
