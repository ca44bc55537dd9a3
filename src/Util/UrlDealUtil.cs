/*
 * Takes the last path segment of a URL as a download file name, or produces a random .msi name
 * when there is none.
 */
using System;
using System.Diagnostics;
using System.Linq;

namespace DownloadTool.Util
{
    public class UrlDealUtil
    {
        /// <summary>
        /// 从URL中提取文件名
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static string GetFileNameFromUrl(string url)
        {
            string split = "/";
            url = url.Split('?', '#')[0];
            if(url.Contains(split) && !url.EndsWith(split))
            {
                return url.Substring(url.LastIndexOf(split) + split.Length);
            }

            // The fallback is "Default-" followed by the first 8 hex characters of a new Guid and
            // ".msi", so each call produces a different name.
            string fileName = "Default-" + Guid.NewGuid().ToString().Substring(0, 8) + ".msi";
            Trace.TraceInformation("无法从URL中获取下载文件名称，使用默认名称。[{0}]", fileName);
            return fileName;
        }

    }
}
