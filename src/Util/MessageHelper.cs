/*
 * Sends text to another window through the Win32 WM_COPYDATA message. SendMessage finds its target
 * by window title. SendMessageByProcess takes the handle number stored in the loaded profile and
 * sends an enum name joined to a reason. Both fill CopyDataStruct, which is marshaled as the
 * native COPYDATASTRUCT with an ANSI string.
 */
using DownloadTool.Common;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;

namespace DownloadTool.Util
{
    public class MessageHelper
    {

        public const int WM_COPYDATA = 0x004A;
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, ref CopyDataStruct lParam);
        [DllImport("User32.dll", EntryPoint = "FindWindow")]

        public static extern IntPtr FindWindow(String lpClassName, String lpWindowName);
        public static void SendMessage(string windowName, string strMsg)
        {
            if (strMsg == null)
                return;
            // A null class name makes FindWindow match on the window title alone; if no window has
            // that title, nothing is sent.
            IntPtr destPtr = FindWindow(null, windowName);

            if (destPtr != IntPtr.Zero)
            {
                CopyDataStruct cds;
                cds.dwData = IntPtr.Zero;
                cds.lpData = strMsg;
                // cbData counts the ANSI bytes plus one for the terminating null that the LPStr
                // marshaling adds.
                cds.cbData = Encoding.Default.GetBytes(strMsg).Length + 1;
                SendMessage(destPtr, WM_COPYDATA, 0, ref cds);
            }
        }

        public static void SendMessageByProcess(string processName, SendMessageEnum sendMsg,string reason="")
        {
            Trace.WriteLine($"SendMessageByProcess,processName=[{processName}],sendMsg=[{sendMsg}],reason=[{reason}]");
            // The handle comes from the profile's WindowIntPrt text, so a missing or non-numeric
            // value makes long.Parse throw here.
            IntPtr destPtr = new IntPtr(long.Parse(GlobalInfo.ProfileInfo.WindowIntPrt));
            if (destPtr != IntPtr.Zero)
            {
                CopyDataStruct cds;
                cds.dwData = IntPtr.Zero;
                // For example, a failure with reason "TimeOut..." becomes
                // "DownloadTool_Install_Failed-TimeOut..."; with no reason the text ends in a
                // dash.
                cds.lpData = sendMsg.ToString()+"-"+ reason;
                cds.cbData = Encoding.Default.GetBytes(cds.lpData ).Length + 1;
                SendMessage(destPtr, WM_COPYDATA, 0, ref cds);
            }
        }
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct CopyDataStruct
        {
            public IntPtr dwData;
            public int cbData;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpData;
        }
    }
}
