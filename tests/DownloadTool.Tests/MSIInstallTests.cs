using DownloadTool.Util;
using System;
using System.IO;
using Xunit;

namespace DownloadTool.Tests
{
    public class MSIInstallTests
    {
        [Fact]
        public void InstallThatCannotStartTheInstallerThrows()
        {
            // No msiexec here (as when the elevation prompt is refused): the caller must learn that nothing ran.
            Assert.ThrowsAny<Exception>(() =>
                new MSIInstall().QuietInstall(Path.Combine(Path.GetTempPath(), "Driver.msi"), Path.Combine(Path.GetTempPath(), "installLog.log")));
        }
    }
}
