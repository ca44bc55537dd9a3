/*
 * The stages the window moves through: ask, download, success, failure and install.
 */
namespace DownloadTool.Model
{
    public enum StepEnum
    {
        Ask,
        Downloading,
        Success,
        Failed,
        Installing
    }
}
