/*
 * Four message codes for install start, success, failure and retry.
 */
namespace DownloadTool.Common
{
    public enum SendMessageEnum
    {
        DownloadTool_Start_Install,
        DownloadTool_Install_Successful,
        DownloadTool_Install_Failed,
        DownloadTool_Install_Try_Again
    }
}
