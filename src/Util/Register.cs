/*
 * Reads values under one registry subkey of HKEY_LOCAL_MACHINE. Each call opens the key afresh and
 * disposes it, so no handle stays open between calls. A missing subkey reads as absent rather than
 * throwing, because OpenSubKey returns null for it.
 */
using Microsoft.Win32;

namespace DownloadTool.Util
{
    public enum RegDomain
    {
        LocalMachine
    }

    public class Register
    {
        private readonly string _subKeyPath;

        public Register(string subKeyPath, RegDomain regDomain)
        {
            // LocalMachine is the only domain that RegDomain names.
            _subKeyPath = subKeyPath;
        }

        public bool IsSubKeyExist()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(_subKeyPath))
            {
                return key != null;
            }
        }

        public bool IsRegeditKeyExist(string name)
        {
            // False both when the subkey is missing and when the value name is absent, since both
            // paths yield null.
            return ReadRegeditKey(name) != null;
        }

        public object ReadRegeditKey(string name)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(_subKeyPath))
            {
                return key?.GetValue(name);
            }
        }
    }
}
