/*
 * Two property-only classes model a JSON payload: a wrapper whose data list holds records of four
 * strings and one integer.
 */
using System.Collections.Generic;

namespace CefSharp.MinimalExample.WinForms
{
    public class JSONObject
    {
        public string id { get; set; }
        public string designation { get; set; }
        public string version { get; set; }
        public string p_files { get; set; }
        public int connection { get; set; }
    }

    public class JSONArray
    {
        public List<JSONObject> data { get; set; }
    }
}
