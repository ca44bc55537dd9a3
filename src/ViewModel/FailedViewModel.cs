/*
 * Backs the failure page: it fills its texts, button label and colours from the loaded profile and
 * tells the host window about the failure as soon as it is constructed. Its button tells the host
 * that a retry is starting, resets the shared downloading view model and switches the main window
 * back to the Downloading page.
 */
using DownloadTool.Common;
using DownloadTool.Model;
using DownloadTool.Util;

namespace DownloadTool.ViewModel
{
    public class FailedViewModel : NotifyBase
    {
        #region 与XML绑定
        /// <summary>
        /// Bound to the page's button and set once by initCommand.
        /// </summary>
        public CommandBase ButtonCommand { get; set; }
        string _resultTitle;
        public string ResultTitle
        {
            get { return _resultTitle; }
            set
            {
                _resultTitle = value;
                DoNotify("ResultTitle");
            }
        }
        string _resultText;
        public string ResultText
        {
            get { return _resultText; }
            set
            {
                _resultText = value;
                DoNotify("ResultText");
            }
        }
        string _colorStr;
        public string ColorStr
        {
            get { return _colorStr; }
            set
            {
                _colorStr = value;
                DoNotify("ColorStr");
            }
        }
        string _lightColorStr;
        public string LightColorStr
        {
            get { return _lightColorStr; }
            set
            {
                _lightColorStr = value;
                DoNotify("LightColorStr");
            }
        }
        string _buttonContent;
        public string ButtonContent
        {
            get { return _buttonContent; }
            set
            {
                _buttonContent = value;
                DoNotify("ButtonContent");
            }
        }
        #endregion

        /// <summary>
        /// Each construction sends one failure message carrying the reason, so creating this view
        /// model again notifies the host window again.
        /// </summary>
        public FailedViewModel(string reason)
        {
            ResultTitle = GlobalInfo.ProfileInfo.InstallFailedTitle;
            ResultText = GlobalInfo.ProfileInfo.InstallFailedText;
            ButtonContent = GlobalInfo.ProfileInfo.InstallFailedButtonContent;
            ColorStr = GlobalInfo.ProfileInfo.ColourValue;
            LightColorStr = GlobalInfo.ProfileInfo.LightColourValue;
            initCommand();
            MessageHelper.SendMessageByProcess(GlobalInfo.ProgramName, SendMessageEnum.DownloadTool_Install_Failed, reason);
        }
        private void initCommand()
        {
            CommandBase commandBase = new CommandBase();
            commandBase.DoCanExecute += (obj) =>
            {
                return true;
            };
            commandBase.DoExecute += (obj) =>
            {
                // Progress is reset before the Downloading page is shown, so the new page starts
                // from 0.00.
                MessageHelper.SendMessageByProcess(GlobalInfo.ProgramName, SendMessageEnum.DownloadTool_Install_Try_Again);
                DownloadingViewModel.Instance.RestartDownloadDo();
                MainWindowViewModel.Instance.ChangeContent(new ChangeContentArgs(StepEnum.Downloading, ""));              
            };
            ButtonCommand = commandBase;
        }




    }
}
