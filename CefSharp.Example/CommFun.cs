/*
 * Appends timestamped error entries to ErrorLog.log in the application's base directory, through
 * one shared instance returned by GetInstance.
 */
using System;
using System.IO;

namespace CefSharp.Example
{
    public class CommFun
    {
        private static CommFun _instance = new CommFun();

        public static CommFun GetInstance()
        {
            if (_instance == null)
            {
                _instance = new CommFun();
            }
            return _instance;
        }

        public void ErrorLog(Exception ex)
        {
            string logFile = AppDomain.CurrentDomain.BaseDirectory + "ErrorLog.log";
            string log = "\r\n" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\r\n";
            // Joins the messages of the exception and each inner exception, outermost first, with
            // no separator: "A" wrapping "B" logs "AB".
            while (ex != null)
            {
                log += ex.Message;
                ex = ex.InnerException;
            }
            // Creates the file if it does not exist.
            File.AppendAllText(logFile, log);
        }

        public void ErrorLog(string ex)
        {
            string logFile = AppDomain.CurrentDomain.BaseDirectory + "ErrorLog.log";
            string log = "\r\n" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\r\n" + ex;
            File.AppendAllText(logFile, log);
        }
    }
}
