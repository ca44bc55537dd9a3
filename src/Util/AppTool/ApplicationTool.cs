/*
 * Builds the per-user roaming application-data path for a program name; it only combines paths and
 * creates no folder.
 */
using System;
using System.IO;

namespace DownloadTool.Util.AppTool
{
    public class ApplicationTool
    {
        public static string GetAPPDATAPath(string programName)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), programName);
        }
    }
}
