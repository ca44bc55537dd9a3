/*
 * One file to fetch: App fills Url and Filename, while SavePath and IsDownload start unset.
 */
namespace DownloadTool.Model
{
    public class DownloadItem
    {
        public string Url { get; set; }
        public string Filename { get; set; }
        public string SavePath { get; set; }
        public bool IsDownload { get; set; }
    }
}
