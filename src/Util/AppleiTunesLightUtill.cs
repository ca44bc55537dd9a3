/*
 * Reports whether the Apple Mobile Device Support component is installed. It reads the
 * MobileDeviceDLL path from the local-machine registry and checks that the file exists.
 * ReadRegisterLocalMachineValue returns an empty string on any lookup failure, so a missing key
 * and a missing file both make IsHaveMDS return false.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace DownloadTool.Util
{
    public class AppleiTunesLightUtill
    {
        string _iTunesMobileDevicePath;
        public bool IsHaveMDS()
        {
            // The stored path is cleared on every call, so each check reads the registry afresh.
            _iTunesMobileDevicePath = "";
            if (string.IsNullOrEmpty(_iTunesMobileDevicePath))
                _iTunesMobileDevicePath = ReadRegisterLocalMachineValue("SOFTWARE\\Apple Inc.\\Apple Mobile Device Support\\Shared", "MobileDeviceDLL");


            if (!string.IsNullOrEmpty(_iTunesMobileDevicePath) && File.Exists(_iTunesMobileDevicePath))
            {
                Trace.TraceInformation("==DownloadTool==detected MobileDeviceDLL：{0}", _iTunesMobileDevicePath);
                return true;
            }
            Trace.TraceInformation("==DownloadTool==undetected MobileDeviceDLL：{0}", _iTunesMobileDevicePath);
            return false;
        }
         public string ReadRegisterLocalMachineValue(string RegisterPath, string KeyName)
        {
            string rValue = "";
            try
            {
                // LocalMachine
                Register register = new Register(RegisterPath, RegDomain.LocalMachine);
                // The value is read only when both the subkey and the value name are reported
                // present; otherwise the empty default is returned.
                if (register.IsSubKeyExist() && register.IsRegeditKeyExist(KeyName))
                {
                    object value = register.ReadRegeditKey(KeyName);
                    rValue = value == null ? "" : value.ToString();
                }

            }
            catch (Exception ex)
            {
                Trace.TraceError("==DownloadTool==Read Register LocalMachine Exception:" + ex.Message);
                Trace.TraceError("==DownloadTool==Register Path:" + RegisterPath);
                Trace.TraceError("==DownloadTool==Register Key Name:" + KeyName);
            }
               

            return rValue;
        }

       
    }
}
