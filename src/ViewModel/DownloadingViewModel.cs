/*
 * Downloads each item of the shared download list in turn on a background task, shows progress,
 * then runs quiet MSI installs and checks the result. Each completion event advances DownloadIndex
 * and starts the next Download. After the last item, InstallComponent installs all files and
 * checks the Mobile Device Support registry entry; if the entry is missing, it installs copies of
 * the files once more. Every outcome reaches the main window through changeContent, which stops
 * the downloader and switches to the Success or Failed page on the UI thread.
 */
using DownloadTool.Common;
using DownloadTool.Model;
using DownloadTool.Util;
using DownloadTool.Util.AppTool;
using calriVio.Downloader.Business;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows;

namespace DownloadTool.ViewModel
{
    class DownloadingViewModel : NotifyBase
    {
        /// <summary>
        /// This single shared instance is built on first use, so GlobalInfo's download list and
        /// profile must be loaded before anything touches it.
        /// </summary>
        public static readonly DownloadingViewModel Instance = new DownloadingViewModel();

        private Downloader _downloader;
        /// <summary>
        /// This is the same list object as GlobalInfo.DownloadList, so SavePath and IsDownload
        /// changes made here are visible through it.
        /// </summary>
        private List<DownloadItem> downloadItems;
        /// <summary>
        /// Index of the item being downloaded. The download methods and event handlers all read it,
        /// and it equals the list count once every item has finished.
        /// </summary>
        private int           DownloadIndex;
        private string        dTitle="";
        private string        dText="";
         
        string _currentFileName;
        public string CurrentFileName
        {
            get { return _currentFileName; }
            set
            {
                _currentFileName = value;
                DoNotify("CurrentFileName");
            }
        }
        float _percent;
        public float Percent
        {
            get { return _percent; }
            set
            {
                _percent = value;
                DoNotify("Percent");
            }
        }
        string _percentStr;
        public string PercentStr
        {
            get { return _percentStr; }
            set
            {
                _percentStr = value;
                DoNotify("PercentStr");
            }
        }
        bool _infoStackVisibility;
        public bool InfoStackVisibility
        {
            get { return _infoStackVisibility; }
            set
            {
                _infoStackVisibility = value;
                DoNotify("InfoStackVisibility");
            }
        }
        string _sizeProportion;
        public string SizeProportion
        {
            get { return _sizeProportion; }
            set
            {
                _sizeProportion = value;
                DoNotify("SizeProportion");
            }
        }
        string _speed;
        public string Speed
        {
            get { return _speed; }
            set
            {
                _speed = value;
                DoNotify("Speed");
            }
        }

        bool _IsIndeterminate;
        public bool IsIndeterminate
        {
            get { return _IsIndeterminate; }
            set
            {
                _IsIndeterminate = value;
                DoNotify("IsIndeterminate");
            }
        }
        private string _downloadTitle;
        public string DownloadTitle
        {
            get { return _downloadTitle; }
            set
            {
                _downloadTitle = value;
                DoNotify("DownloadTitle");
            }
        }

        private DownloadingViewModel()
        {
            IsIndeterminate = false;
            downloadItems = GlobalInfo.DownloadList;
            dTitle = GlobalInfo.ProfileInfo.DownloadingTitle;
            dText = GlobalInfo.ProfileInfo.DownloadingText;
            DownloadTitle = dTitle;
            InfoStackVisibility = true;
            Percent = 0;
            // dText holds a "@" placeholder that is replaced by the percent text, starting at
            // 0.00.
            PercentStr = dText.Replace("@", "0.00");
        }
        private void Download()
        {
            string savePath = downloadItems[DownloadIndex].SavePath;
            string url = downloadItems[DownloadIndex].Url;
            // Items without a save path fall back to an iTunesComponent folder beside the
            // executable. The chosen path is stored back on the item so the install steps can find
            // the file.
            if (string.IsNullOrEmpty(savePath))
            {
                savePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "iTunesComponent");
                Trace.TraceInformation("No save path is set. The default save path is used：" + savePath);
                if (!Directory.Exists(savePath))
                {
                    Directory.CreateDirectory(savePath);
                    Trace.TraceInformation("Creating a successful。");
                }
                downloadItems[DownloadIndex].SavePath = savePath;
            }
            // A configured folder that cannot be created ends the run on the Failed page without
            // starting a download.
            if (!Directory.Exists(savePath))
            {
                Trace.TraceInformation("There is no download cache directory："+ savePath+ "。");
                try
                {
                    Directory.CreateDirectory(savePath);
                    Trace.TraceInformation("Created successfully。");
                }
                catch (Exception ex)
                {
                    Trace.TraceInformation("Failed to create the save folder："+ savePath+ " ,message" +ex.Message+" ,stack：" +ex.StackTrace );
                    changeContent(new ChangeContentArgs(StepEnum.Failed, "DownloadERROR:" + ex.Message));
                    return;
                }
            }

            CurrentFileName = downloadItems[DownloadIndex].Filename;
            string filePath = System.IO.Path.Combine(savePath, CurrentFileName);
            Trace.TraceInformation("About to download the file, save the path：" + filePath+ ",Download link："+ url);
            // The download runs on a thread-pool task, so its progress and completion handlers,
            // and changeContent, are reached off the UI thread.
            Task.Factory.StartNew(() => {
                try
                {
                    _downloader = new Downloader();
                    _downloader.DownloadingCallback += _downloader_DownloadingCallback;
                    _downloader.DownloadCompleted += _downloader_DownloadCompleted;
                    // A false result is reported as a timeout and sends the window to the Failed
                    // page.
                    if (!_downloader.Download(url, filePath))
                    {
                        Trace.TraceWarning("==DownloadTool==TimeOut...url:[{0}]", url);
                        changeContent(new ChangeContentArgs(StepEnum.Failed, "TimeOut..." + url));
                    }
                }
                catch (Exception ex)
                {
                    Trace.TraceWarning("==DownloadTool==DownloadERROR:[{0}]", ex.Message);
                    changeContent(new ChangeContentArgs(StepEnum.Failed, "DownloadERROR:" + ex.Message));
                }
            });

        }
        /// <summary>
        /// A null or empty list goes straight to the Failed page with reason "downloadItems null".
        /// </summary>
        public void StartDownload()
        {
            if (downloadItems==null||downloadItems.Count==0)
            {
                Trace.TraceInformation("No download, end of processing。。。");
                changeContent(new ChangeContentArgs(StepEnum.Failed, "downloadItems null"));
                return;
            }
            Download();
        }
        /// <summary>
        /// Only resets the index and the progress display; it does not start a download itself.
        /// </summary>
        public void RestartDownloadDo()
        {
            DownloadIndex = 0;
            Percent  = 0;
            PercentStr = dText.Replace("@", "0.00");
        }

        public void Dispose()
        {
            _downloader?.Stop();
        }
        private void _downloader_DownloadCompleted(object sender, DownloadCompletedEventArgs e)
        {
            Trace.TraceInformation($"[{DownloadIndex+1}/{downloadItems.Count}]Download completed and saved to：{e.SavePath}");
            downloadItems[DownloadIndex].IsDownload = true;           
            // These sleeps block the thread that raised the completion event before the next step
            // starts.
            System.Threading.Thread.Sleep(2000);
            DownloadIndex++;
            // After the last item the files are installed instead of another download starting;
            // for example, with two items the index reaches 2 here.
            if (DownloadIndex ==downloadItems.Count)
            {
                _downloader = null;
                System.Threading.Thread.Sleep(3000);
                InstallComponent();
                return;
            }
            Download();
        }

        /// <summary>
        /// The first file fills 0 to 50 percent and every later file maps to about 50.21 to 90.21.
        /// For example, 60 percent of the first file shows 30.00, and 60 percent of the second
        /// shows 74.21.
        /// </summary>
        private void _downloader_DownloadingCallback(object sender, DownloadingInfoEventArgs e)
        {
            if (DownloadIndex==0)
                Percent = (float)(e.CurrentProgressInPercent * 0.5);
            else
                Percent = (float)(e.CurrentProgressInPercent*0.4) +50.21f;        
            PercentStr = dText.Replace("@", Percent.ToString("0.00"));
        }
        /// <summary>
        /// Ensures the log folder and file exist under the application data path, runs the first
        /// install pass, waits, and then either reports success or tries a second pass.
        /// </summary>
        private void InstallComponent()
        {                    
            string logPath = Path.Combine(ApplicationTool.GetAPPDATAPath(GlobalInfo.ProgramName), "InstallComponentLog");
            if (!Directory.Exists(logPath))
                Directory.CreateDirectory(logPath);
            logPath = Path.Combine(logPath, "installLog.log");
            if (!File.Exists(logPath))
                File.Create(logPath).Close();
            // A failed first pass has already switched to the Failed page.
            if (!DoMSIInstall(logPath))
                return;
            System.Threading.Thread.Sleep(3000);
            if (checkInstall())
            {
                Trace.TraceInformation("==DownloadTool==Install success go to SuccessPage");
                changeContent(new ChangeContentArgs(StepEnum.Success, ""));             
            }
            else
            {
                DoSecondMSIInstall(logPath);
            }

        }
        private void DoSecondMSIInstall(string logPath)
        {
            MSIInstall msiInstall = new MSIInstall();
            Trace.TraceInformation("try second install");
            System.Threading.Thread.Sleep(3000);
            try
            {
                for (int i = 0; i <downloadItems.Count; i++)
                {
                    CurrentFileName = downloadItems[i].Filename;
                    string filePath = System.IO.Path.Combine(downloadItems[i].SavePath, CurrentFileName);
                    // The copy's name adds "copy" before the extension in the same folder, so
                    // "setup.msi" becomes "setupcopy.msi"; an earlier copy is overwritten.
                    string newFile = System.IO.Path.Combine(downloadItems[i].SavePath, System.IO.Path.GetFileNameWithoutExtension(CurrentFileName) + "copy" + System.IO.Path.GetExtension(CurrentFileName));
                    if (System.IO.File.Exists(filePath))
                    {
                        Trace.TraceInformation("copy msi file:[" + newFile + "]");

                        File.Copy(filePath, newFile, true);

                        System.Threading.Thread.Sleep(1000);
                        msiInstall.QuietInstall(newFile, logPath);
                    }
                    else
                    {
                        Trace.TraceWarning($"[{i}] No file exists：[{filePath}]");
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.TraceInformation("==DownloadTool==Install ERROR:[{0}]", ex.Message);
                changeContent(new ChangeContentArgs(StepEnum.Failed, "InstallERROR:" + ex.Message));
                return;
            }
           
            // Only the second pass sets progress to 100 before reporting success; a still-missing
            // registry entry ends on the Failed page with reason "Regist NULL".
            if (checkInstall())
            {
                Percent = 100;
                PercentStr = dText.Replace("@", "100");
                Trace.TraceInformation("==DownloadTool==Install success go to SuccessPage");
                changeContent(new ChangeContentArgs(StepEnum.Success, ""));
            }
            else
            {
                Trace.TraceInformation("==DownloadTool==Install failed go to FailedPage");
                changeContent(new ChangeContentArgs(StepEnum.Failed, "Regist NULL"));
            }
        }

        /// <summary>
        /// Installs each downloaded file quietly in list order and skips missing files with a
        /// warning. It returns false after any exception, having already switched to the Failed
        /// page.
        /// </summary>
        private bool DoMSIInstall(string logPath)
        {

            MSIInstall msiInstall = new MSIInstall();
            try
            {
                for (int i = 0; i < downloadItems.Count; i++)
                {
                    CurrentFileName = downloadItems[i].Filename;
                    string filePath = System.IO.Path.Combine(downloadItems[i].SavePath, CurrentFileName);
                    if (System.IO.File.Exists(filePath))
                    {
                        msiInstall.QuietInstall(filePath, logPath);
                        System.Threading.Thread.Sleep(1000);
                    }
                    else
                    {
                        Trace.TraceWarning($"[{i}] No file exists：[{filePath}]");
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.TraceInformation("==DownloadTool==Install ERROR:[{0}]", ex.Message);
                changeContent(new ChangeContentArgs(StepEnum.Failed, "InstallERROR:" + ex.Message));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Success is judged only by the Mobile Device Support DLL being registered and present,
        /// not by the installer results.
        /// </summary>
        private bool checkInstall()
        {
            AppleiTunesLightUtill appleiTunes = new AppleiTunesLightUtill();
            return appleiTunes.IsHaveMDS();
        }
        
        /// <summary>
        /// Stops any running downloader, then marshals the page change onto the UI dispatcher
        /// because callers run on background threads. If there is no application object, nothing
        /// changes.
        /// </summary>
        private void changeContent(ChangeContentArgs ccArgs)
        {
            Dispose();
            App.Current?.Dispatcher.Invoke(()=> {
                MainWindowViewModel.Instance?.ChangeContent(ccArgs);
            });
            
        }
    }
}
