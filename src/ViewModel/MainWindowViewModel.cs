/*
 * Holds the main window's title, logo path, close command and current page, and switches pages as
 * the install flow moves on. Its single instance shows the Ask page on construction. Other view
 * models call ChangeContent with a step, and fillContent builds a new view for that step and fires
 * the animation hooks the window has assigned.
 */
using DownloadTool.Common;
using DownloadTool.Model;
using DownloadTool.View;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace DownloadTool.ViewModel
{
    public class MainWindowViewModel: NotifyBase
    {
        public static readonly MainWindowViewModel Instance = new MainWindowViewModel();

        /// <summary>
        /// These animation hooks are set from outside this class, and each is invoked with ?. so an
        /// unassigned hook is simply skipped.
        /// </summary>
        public Action StartAllAnimation;
        public Action StopAllAllAnimation;
        public Action StopCloudAllAnimation;
        public Action StopLineAllAnimation;
        public Action StartBJChangeAnimation;

        #region 与XML绑定
        string _projectName;
        public string ProjectName
        {
            get { return _projectName; }
            set
            {
                _projectName = value;
                DoNotify("ProjectName");
            }
        }
        string _logoSource;
        public string LogoSource
        {
            get { return _logoSource; }
            set
            {
                _logoSource = value;
                DoNotify("LogoSource");
            }
        }
        public CommandBase CloseCommand { get; set; }
        FrameworkElement _content;
        public FrameworkElement Content
        {
            get { return _content; }
            set
            {
                _content = value;
                DoNotify("Content");
            }
        }

        #endregion
        private MainWindowViewModel()
        {
            ProjectName  = GlobalInfo.ProgramName;
            LogoSource = getLogo();
            initCommand();
            fillContent(new ChangeContentArgs(StepEnum.Ask,""));
        }

        /// <summary>
        /// Looks for an .ico named after the program in the bin folder and returns null when it is
        /// missing.
        /// </summary>
        private string getLogo()
        {
            string logoPath = System.IO.Path.Combine(GlobalInfo.BinPath, GlobalInfo.ProgramName + ".ico");
            if (!File.Exists(logoPath))
                return null;
            return logoPath;
        }
        public void DoStartAllAnimation()
        {
            StartAllAnimation?.Invoke();
        }

        public void ChangeContent(ChangeContentArgs ccArgs)
        {
            fillContent(ccArgs);
        }
        private void initCommand()
        {
            CommandBase commandBase = new CommandBase();
            commandBase.DoCanExecute += (obj) =>
            {
                return true;
            };
            // The command parameter is expected to be the window to close.
            commandBase.DoExecute += (obj) =>
            {
                (obj as Window).Close();
            };
            CloseCommand = commandBase;
        }
        /// <summary>
        /// Every call for a page step builds a fresh view, so the previous page and its view model
        /// are replaced rather than reused.
        /// </summary>
        private void fillContent(ChangeContentArgs ccArgs)
        {
            switch (ccArgs.Step)
            {
                case StepEnum.Ask:
                    Content = new AskView();
                    break;
                case StepEnum.Downloading:
                    StartAllAnimation?.Invoke();
                    Content = new DownloadingView();
                    break;                
                case StepEnum.Success:
                    StopLineAllAnimation?.Invoke();
                    Content = new SuccessView();
                    break;
                // The failure reason is passed on to the new failed view.
                case StepEnum.Failed:
                    StopLineAllAnimation?.Invoke();
                    StopCloudAllAnimation?.Invoke();
                    StartBJChangeAnimation?.Invoke();
                    Content = new FailedView(ccArgs.Reason);
                    break;
                // Installing leaves the current page and animations unchanged.
                case StepEnum.Installing:
                    break;
            }
        }
    
    }
}
