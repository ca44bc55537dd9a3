/*
 * Pins the profile file format that SaveInfoToProfile writes. There is one line per field, in a
 * fixed order, and each line holds the key, a dollar sign, then the value exactly as set. All
 * lines of the saved file are compared in order against the expected array. Reordering fields,
 * adding or dropping a line, or changing a key name therefore fails the test. The path returned by
 * SaveInfoToProfile is the file that the assertion reads.
 */
using DownloadTool.Util;
using System.IO;
using Xunit;

namespace DownloadTool.Tests
{
    public class PreparingDTFilesUtilTests
    {
        [Fact]
        public void ProfileHoldsALineForEachFieldWindowHandleAmongThem()
        {
            // Values containing spaces, @, % and # must come back unchanged.
            ProfileModel profile = new ProfileModel
            {
                ProjectName = "Helper",
                WindowIntPrt = "4660",
                AskTitle = "Install?",
                AskText = "A driver is missing.",
                AskButtonContent = "Install",
                DownloadingTitle = "Downloading",
                DownloadingText = "@%",
                InstallSuccessTitle = "Done",
                InstallSuccessText = "Installed.",
                InstallSuccessButtonContent = "Close",
                InstallFailedTitle = "Failed",
                InstallFailedText = "Not installed.",
                InstallFailedButtonContent = "Retry",
                ColourValue = "#FF3366CC"
            };
            string path = new PreparingDTFilesUtil().SaveInfoToProfile(profile);
            try
            {
                // ProjectName is written under the key ProductName, and WindowIntPrt keeps its
                // text 4660 as set.
                Assert.Equal(new[]
                {
                    "ProductName$Helper", "WindowIntPrt$4660", "AskTitle$Install?", "AskText$A driver is missing.",
                    "AskButtonContent$Install", "DownloadingTitle$Downloading", "DownloadingText$@%",
                    "InstallSuccessTitle$Done", "InstallSuccessText$Installed.", "InstallSuccessButtonContent$Close",
                    "InstallFailedTitle$Failed", "InstallFailedText$Not installed.", "InstallFailedButtonContent$Retry",
                    "ColourValue$#FF3366CC"
                }, File.ReadAllLines(path));
            }
            finally
            {
                // Deletes the whole folder holding the saved profile recursively, not just the
                // file.
                Directory.Delete(Path.GetDirectoryName(path), true);
            }
        }
    }
}
