/*
 * Backs the success page: its texts, button label and colours come from the loaded profile. It
 * tells the host window of a successful install as soon as it is constructed, and its button
 * closes the application's main window.
 */
using DownloadTool.Common;
using DownloadTool.Model;
using DownloadTool.Util;
using System.Windows;

namespace DownloadTool.ViewModel
{
    public class SuccessViewModel : NotifyBase
    {
        #region 与XML绑定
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
        #endregion

        /// <summary>
        /// Each construction sends one success message to the window whose handle is stored in the
        /// profile.
        /// </summary>
        public SuccessViewModel()
        {
            ResultTitle = GlobalInfo.ProfileInfo.InstallSuccessTitle;
            ResultText = GlobalInfo.ProfileInfo.InstallSuccessText;
            ButtonContent = GlobalInfo.ProfileInfo.InstallSuccessButtonContent;
            ColorStr = GlobalInfo.ProfileInfo.ColourValue;
            LightColorStr = GlobalInfo.ProfileInfo.LightColourValue;
            initCommand();
            MessageHelper.SendMessageByProcess(GlobalInfo.ProgramName, SendMessageEnum.DownloadTool_Install_Successful);
        }
        /// <summary>
        /// The button is always enabled and has a single action.
        /// </summary>
        private void initCommand()
        {
            CommandBase commandBase = new CommandBase();
            commandBase.DoCanExecute += (obj) =>
            {
                return true;
            };
            commandBase.DoExecute += (obj) =>
            {
                // This closes Application.Current.MainWindow, whichever window hosts the page.
                Application.Current.MainWindow.Close();
            };
            ButtonCommand = commandBase;
        }
    }
}
