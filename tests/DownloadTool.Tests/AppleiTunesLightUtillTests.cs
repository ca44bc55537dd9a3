/*
 * Checks that IsHaveMDS reports Apple Mobile Device Support only when the registry names a DLL
 * that also exists on disk. The test edits HKEY_LOCAL_MACHINE directly, so it needs rights to
 * write there. The finally block removes the key and the file whether or not the assertions pass.
 */
using DownloadTool.Util;
using Microsoft.Win32;
using System.IO;
using Xunit;

namespace DownloadTool.Tests
{
    public class AppleiTunesLightUtillTests
    {
        private const string KeyPath = "SOFTWARE\\Apple Inc.\\Apple Mobile Device Support\\Shared";

        [Fact]
        public void MobileDeviceSupportIsFoundOnlyWhenTheRegisteredDllExists()
        {
            string dll = Path.GetTempFileName();
            try
            {
                // Starts from a known state; passing false makes DeleteSubKeyTree raise no error
                // when the key is already missing.
                Registry.LocalMachine.DeleteSubKeyTree(KeyPath, false);
                Assert.False(new AppleiTunesLightUtill().IsHaveMDS());

                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(KeyPath))
                    key.SetValue("MobileDeviceDLL", dll);
                Assert.True(new AppleiTunesLightUtill().IsHaveMDS());

                // The key and value stay and only the file goes, so the result must turn on the
                // file existing.
                File.Delete(dll);
                Assert.False(new AppleiTunesLightUtill().IsHaveMDS());
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(KeyPath, false);
                // File.Delete does not throw when the file is already gone.
                File.Delete(dll);
            }
        }
    }
}
