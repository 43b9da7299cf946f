/*
 * Sample async methods for script binding: each method waits briefly with Task.Delay and then
 * returns a fixed string or a small anonymous object.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

namespace CefSharp.WinForms.Example
{
    /// <summary>
    /// Async sample object; AdvWebBrowser registers it as "asyncBridge".
    /// </summary>
    public class AsyncJsBridge
    {
        public async Task<string> GetDataAsync()
        {
            // 模拟耗时操作
            await Task.Delay(500);
            return "异步数据 from C#";
        }

        // 带复杂参数和返回对象的异步方法
        public async Task<object> FetchUserData(int userId)
        {
            await Task.Delay(300); // 模拟网络请求
            // For userId 7, this returns id 7 and name "用户7". lastLogin is simply the current
            // local date in yyyy-MM-dd format.
            return new
            {
                id = userId,
                name = $"用户{userId}",
                lastLogin = DateTime.Now.ToString("yyyy-MM-dd")
            };
        }
    }
}
