/*
 * Download handler for CefSharp that saves files under a folder given to its constructor. Ordinary
 * downloads open the save dialog at that folder. Names starting with "studio_batch_" lose that
 * prefix and are saved without a dialog, and a number is added to the name if the file already
 * exists. On completion it raises Download_Updated, with the saved path as the sender.
 */
using CefSharp;
using System;
using System.Collections.Generic;
using System.IO;

namespace CefSharp.WinForms.Example
{
    public class CustomDownloadHandler : IDownloadHandler
    {
        public event EventHandler Download_Updated;
        private string _downloadPath;

        // 构造函数接收自定义下载路径
        public CustomDownloadHandler(string downloadPath)
        {
            _downloadPath = downloadPath;
            // Creates the folder, and any missing parent folders, when the handler is built. If
            // the folder already exists, this does nothing.
            Directory.CreateDirectory(downloadPath); // 确保目录存在
        }

        public void OnBeforeDownload(IBrowser chromiumWebBrowser, DownloadItem downloadItem, IBeforeDownloadCallback callback)
        {
            // The callback can no longer be used once it has been disposed, so the download is
            // left alone in that case.
            if (!callback.IsDisposed)
            {
                // 自定义下载路径
                if (downloadItem.SuggestedFileName.IndexOf("studio_batch_") != 0)
                {
                    // A name without the prefix is offered with the dialog, so the user can still
                    // choose another place.
                    callback.Continue(Path.Combine(_downloadPath, downloadItem.SuggestedFileName), showDialog: true);
                }
                else
                {
                    // Removes the 13 characters of "studio_batch_" and keeps only the last path
                    // segment. For example, "studio_batch_report.csv" becomes "report.csv".
                    string fileName = Path.GetFileName(downloadItem.SuggestedFileName.Remove(0, 13));
                    string newPath = Path.Combine(_downloadPath, fileName);
                    // If the resolved path would fall outside the download folder, the full
                    // suggested name goes to the dialog instead of being saved automatically.
                    if (!IsInDownloadFolder(newPath))
                    {
                        callback.Continue(Path.Combine(_downloadPath, downloadItem.SuggestedFileName), showDialog: true);
                        return;
                    }
                    if (File.Exists(newPath))
                    {
                        // Counting starts at 1 and goes up until a free name is found. If
                        // report.csv and report(1).csv both exist, the file is saved as
                        // report(2).csv.
                        int newFileIndex = 1;
                        // 使用 GetNewFileName 循环生成一个不存在的文件路径
                        string newfileName = GetNewFileName(newPath, newFileIndex);
                        while (File.Exists(newfileName))
                        {
                            newFileIndex++;
                            newfileName = GetNewFileName(newPath, newFileIndex);
                        }
                        newPath = newfileName;
                    }
                    callback.Continue(newPath, showDialog: false); // 自动保存
                }
            }
        }

        private bool IsInDownloadFolder(string path)
        {
            // The trailing separator stops a sibling folder from matching. With a base of C:\dl,
            // the path C:\dl2\x fails the check, while C:\dl\x passes. The comparison ignores
            // case.
            string baseDir = Path.GetFullPath(_downloadPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
        }

        private string GetNewFileName(string fullPath, int index)
        {
            // Numbers the name before the file's own extension, so "C:\a.b\file" becomes
            // "C:\a.b\file(1)" and "C:\a.b\file.csv" becomes "C:\a.b\file(1).csv".
            if (Path.HasExtension(fullPath))
            {
                string FileName = fullPath.Substring(0, fullPath.LastIndexOf("."));
                string ext = fullPath.Substring(fullPath.LastIndexOf(".") + 1);
                return string.Format("{0}({1}).{2}", FileName, index, ext);
            }
            else
            {
                return string.Format("{0}({1})", fullPath, index);
            }
        }

        /// <summary>
        /// Only completion raises Download_Updated. A cancelled download is only logged, and
        /// progress updates are ignored.
        /// </summary>
        public void OnDownloadUpdated(IBrowser chromiumWebBrowser, DownloadItem downloadItem, IDownloadItemCallback callback)
        {
            if (downloadItem.IsComplete)
            {
                Console.WriteLine($"下载完成: {downloadItem.FullPath}");
                if (Download_Updated != null)
                {
                    Download_Updated(downloadItem.FullPath, new EventArgs());
                }
            }
            else if (downloadItem.IsCancelled)
            {
                Console.WriteLine("下载已取消");
            }
        }
    }
}
