/*
 * Holds the settings for injecting JavaScript code into pages, and compares two settings objects
 * field by field so that an identical one can be recognized.
 */
namespace CefSharp
{
    /// <summary>
    /// 注入js settings
    /// </summary>
    public class InjectCodeSettings
    {
       /// <summary>
       /// 是否只针对顶层页面
       /// </summary>
        public bool IsOnlyForMainFrame { set; get; }

        /// <summary>
        /// 针对某一url注入
        /// </summary>
        public string InjectUrl { set; get; }

        /// <summary>
        /// 注入js全局错误处理
        /// </summary>
        public bool IsReThrowErrors { set; get; }

        /// <summary>
        /// 要执行的代码
        /// </summary>
        public string JsCode { set; get; }

        /// <summary>
        /// 判断两个settings是否一样，如果一样则忽略
        /// </summary>
        public bool  IsSame(InjectCodeSettings another)
        {
            // A null argument counts as different, so IsSame(null) returns false instead of
            // throwing.
            if (another == null) return false;

            if (IsOnlyForMainFrame != another.IsOnlyForMainFrame) return false;
            if (IsReThrowErrors != another.IsReThrowErrors) return false;
            // String != compares values ordinally, so two null URLs count as equal and case
            // differences count as different.
            if (InjectUrl != another.InjectUrl) return false;
            if (JsCode != another.JsCode) return false;

            return true;
        }
    }
}
