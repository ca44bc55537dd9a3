using DownloadTool.Util;
using Xunit;

namespace DownloadTool.Tests
{
    public class UrlDealUtilTests
    {
        [Fact]
        public void FileNameIsThePartAfterTheLastSlash()
        {
            Assert.Equal("AppleMobileDeviceSupport64.msi",
                UrlDealUtil.GetFileNameFromUrl("http://localhost/a/b/AppleMobileDeviceSupport64.msi"));
        }

        [Fact]
        public void UrlWithoutSlashGetsADefaultMsiName()
        {
            Assert.Matches("^Default-[0-9a-f]{8}\\.msi$", UrlDealUtil.GetFileNameFromUrl("component.msi"));
        }
    }
}
