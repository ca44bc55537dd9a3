/*
 * Static state for the whole process: program name, base directory, parsed profile and download
 * list, all set by App at startup.
 */
using DownloadTool.Model;
using DownloadTool.Util;
using System.Collections.Generic;

namespace DownloadTool.Common
{
    public static class GlobalInfo
    {
        public static string ProgramName { get; set; }
        public static string BinPath { get; set; }
        public static ProfileModel ProfileInfo { get; set; }
        public static List<DownloadItem> DownloadList { get; set; }
    }
}
