/*
 * Silently installs an MSI package by running Windows Installer with a log file, elevating first
 * if the current user is not an administrator. QuietInstall builds the msiexec argument string and
 * passes it to RunProcess with the administrator flag set. RunProcess checks the current Windows
 * identity and either starts msiexec directly or through the shell with the "runas" verb. Any
 * exception raised while launching comes back through a callback, and QuietInstall rethrows it.
 * Execute and ExecuteMSI are separate launchers that are not on QuietInstall's path; every
 * launcher uses the shared working directory field and blocks until the child exits.
 */
using System;
using System.Diagnostics;
using System.Security.Principal;

namespace DownloadTool.Util
{
    public class MSIInstall
    {
        /// <summary>
        /// Working directory given to every process started by this class.
        /// </summary>
        private string workingDirectory = @"C:\Windows\system32";

        public MSIInstall()
        {
        }

        /// <summary>
        /// Blocks until msiexec exits. Success here means the process was started and waited on;
        /// the installer's own result is recorded in the log file.
        /// </summary>
        public void QuietInstall(string msiPath, string msiInstallLogPath)
        {
            Trace.TraceInformation("==QuietInstall==" + "msiPath：" + msiPath + ",msiInstallLog:" + msiInstallLogPath);
            string arguments = this.CreateInstallParameter(msiPath, msiInstallLogPath);
            Exception error = null;
            // RunProcess returns false only from its catch block, which calls this callback first,
            // so error is always set when it is thrown.
            if (!this.RunProcess("msiexec.exe", arguments, true, null, ex => error = ex))
                throw error;
        }

        private string CreateInstallParameter(string msiPath, string msiInstallLog)
        {
            // For msiPath C:\a b.msi and log C:\l.txt this yields: /i "C:\a b.msi" /quiet /l+
            // "C:\l.txt". The quotes keep paths with spaces as single arguments, /quiet suppresses
            // the installer UI, and /l+ appends to an existing log rather than overwriting it.
            return "/i " + "\"" + msiPath + "\"" + " /quiet /l+ " + "\"" + msiInstallLog + "\"";
        }

        /// <summary>
        /// Runs a command line through a hidden cmd.exe by writing it to the shell's standard input
        /// instead of passing it as arguments.
        /// </summary>
        private void Execute(string arguments)
        {
            Trace.TraceInformation("==Execute==RUN==" + arguments);

            Process p = new Process
            {
                StartInfo =
                {
                    FileName = "cmd.exe",
                    UseShellExecute = false,
                    RedirectStandardInput = true,
                    RedirectStandardError = true,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true,
                    WindowStyle = ProcessWindowStyle.Hidden,
                    WorkingDirectory = workingDirectory
                }
            };

            p.Start();

            // Appending "&exit" makes cmd run the exit command after the given command, so the
            // shell terminates and WaitForExit can return; "dir" becomes "dir &exit".
            string msg = string.Format("{0} &exit", arguments);

            p.StandardInput.WriteLine(msg);
            p.StandardInput.AutoFlush = true;

            // The output is read and discarded. Draining it before WaitForExit keeps the child
            // from stalling on a full output pipe.
            p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            p.Close();

            Trace.TraceInformation("==Execute==End==");
        }


        /// <summary>
        /// Starts msiexec with the given arguments through the shell and waits for it. Progress is
        /// written to the console rather than to Trace.
        /// </summary>
        private void ExecuteMSI(string arguments)
        {
            Console.WriteLine("==Execute==Start==" + arguments);

            Process p = new Process
            {
                StartInfo =
                {
                    FileName = @"msiexec.exe",
                    Arguments = arguments,
                    UseShellExecute = true,
                    CreateNoWindow = true,
                    WindowStyle = ProcessWindowStyle.Hidden,
                    WorkingDirectory = workingDirectory
                }
            };

            p.Start();
            

            p.WaitForExit();
            p.Close();

            Console.WriteLine("==Execute==End==");
        }

        /// <summary>
        /// Returns true once the process has been started and has exited without an exception;
        /// otherwise it logs the error, passes the exception to errorCallBack if one was supplied,
        /// and returns false. getBatResult is invoked only on the non-administrator path.
        /// </summary>
        private bool RunProcess(string exeName, string arguments, bool isStartWithAdministrator,
               Action<string> getBatResult = null, Action<Exception> errorCallBack = null)
        {
            Trace.TraceInformation("==RunProgress==Calling program name：" + exeName + ",arguments:" + arguments);

            bool isSuccess = false;
            try
            {
                if (isStartWithAdministrator)
                {
                    using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
                    {
                        WindowsPrincipal principal = new WindowsPrincipal(identity);
                        // If the process is already elevated, the child is started directly and
                        // runs with the same rights.
                        if (principal.IsInRole(WindowsBuiltInRole.Administrator))
                        {
                            Process proc1 = new Process
                            {
                                StartInfo =
                                {
                                    FileName = exeName,
                                    WorkingDirectory = workingDirectory,
                                    Arguments = arguments
                                }
                            };

                            proc1.Start();
                            proc1.WaitForExit();

                            Trace.TraceInformation("==RunProgress==WidthAdministrator->IsInRole");
                            proc1.Close();
                        }
                        else
                        {
                            // The "runas" verb needs UseShellExecute, which in turn rules out
                            // redirecting output. If the user declines the elevation prompt, Start
                            // throws and control moves to the catch block.
                            Process proc2 = new Process();
                            ProcessStartInfo proc2Info = new ProcessStartInfo
                            {
                                UseShellExecute = true,
                                WorkingDirectory = workingDirectory,
                                FileName = exeName,
                                Verb = "runas",  //Run as Administrator
                                Arguments = arguments
                            };

                            proc2.StartInfo = proc2Info;
                            proc2.Start();
                            proc2.WaitForExit();

                            Trace.TraceInformation("==RunProgress==WidthAdministrator->!IsInRole");
                            proc2.Close();
                        }
                    }
                }
                else
                {
                    Process proc = new Process
                    {
                        StartInfo =
                        {
                            FileName = exeName,
                            WorkingDirectory = workingDirectory,
                            Arguments = arguments,
                            UseShellExecute = false,
                            RedirectStandardInput = true,
                            RedirectStandardOutput = true,
                            RedirectStandardError = true,
                            CreateNoWindow = true
                        }
                    };
                    
                    proc.Start();
                    proc.StandardInput.AutoFlush = true;

                    // Standard output is read to the end before standard error, and both are read
                    // before waiting for exit.
                    string info = proc.StandardOutput.ReadToEnd();
                    Trace.TraceInformation("==RunProgress==" + info);

                    string error = proc.StandardError.ReadToEnd();
                    if(!string.IsNullOrEmpty(error))
                    {
                        Trace.TraceError("==RunProgress==" + error);
                    }

                    proc.WaitForExit();

                    if (getBatResult != null)
                    {
                        // The callback receives stdout and stderr concatenated, with no separator.
                        getBatResult(info + error);
                    }
                   
                    Trace.TraceInformation("==RunProgress==!WidthAdministrator");
                    proc.Close();
                }

                isSuccess = true;
            }
            catch (Exception ex)
            {
                Trace.TraceError("==RunProgress==[" + ex.StackTrace + "]");
                if (errorCallBack != null)
                {
                    errorCallBack(ex);
                }
            }

            return isSuccess;
        }
    }
}
