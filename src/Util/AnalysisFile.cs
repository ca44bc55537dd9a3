/*
 * Declares an empty class with only a parameterless constructor and no members.
 */
namespace DownloadTool.Util
{
    public class AnalysisFile
    {
        public AnalysisFile()
        {
        }
    }
}
