/*
 * Pins how GetFileNameFromUrl names a download. The name is the text after the path's last slash.
 * A URL with no file name in its path gets a generated Default-<8 hex digits>.msi instead.
 */
using DownloadTool.Util;
using Xunit;

namespace DownloadTool.Tests
{
    public class UrlDealUtilTests
    {
        [Theory]
        [InlineData("http://localhost/a/b/AppleMobileDeviceSupport64.msi")]
        [InlineData("http://localhost/a/b/AppleMobileDeviceSupport64.msi?token=a/b&c=1#part")]
        public void FileNameIsThePartAfterTheLastSlash(string url)
        {
            Assert.Equal("AppleMobileDeviceSupport64.msi", UrlDealUtil.GetFileNameFromUrl(url));
        }

        [Theory]
        [InlineData("component.msi")]
        [InlineData("http://localhost/a/b/")]
        public void UrlWithoutAFileNameGetsADefaultMsiName(string url)
        {
            Assert.Matches("^Default-[0-9a-f]{8}\\.msi$", UrlDealUtil.GetFileNameFromUrl(url));
        }
    }
}
