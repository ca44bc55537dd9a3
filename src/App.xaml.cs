using DownloadTool.Common;
using DownloadTool.Model;
using DownloadTool.Util;
using DownloadTool.View;
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;

namespace DownloadTool
{
    /// <summary>
    /// Started by the main program as: DownloadTool.exe &lt;profile file&gt; &lt;download url&gt; [&lt;download url&gt; ...]
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // GlobalInfo is filled before any view model is touched: their Instance fields read it.
            GlobalInfo.BinPath = AppDomain.CurrentDomain.BaseDirectory;
            GlobalInfo.ProfileInfo = e.Args.Length > 0 ? new PreparingDTFilesUtil().AnalysisProfile(e.Args[0]) : null;
            if (GlobalInfo.ProfileInfo == null)
            {
                Trace.TraceError("==DownloadTool==No profile file:[{0}]", string.Join(" ", e.Args));
                Shutdown();
                return;
            }
            GlobalInfo.ProgramName = GlobalInfo.ProfileInfo.ProjectName;
            GlobalInfo.DownloadList = e.Args.Skip(1)
                .Select(url => new DownloadItem { Url = url, Filename = UrlDealUtil.GetFileNameFromUrl(url) })
                .ToList();
            Trace.TraceInformation("==DownloadTool==Start with {0} download(s)", GlobalInfo.DownloadList.Count);
            new MainWindow().Show();
        }
    }
}
