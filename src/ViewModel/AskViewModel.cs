/*
 * Supplies the text, colours and download command for the ask view: the constructor copies the
 * prompt strings from GlobalInfo.ProfileInfo into notifying properties, and the command starts the
 * download flow. Running the command notifies the main program by process message, starts the main
 * window's animations through the shared MainWindowViewModel, and moves the displayed step to
 * Downloading.
 */
using DownloadTool.Common;
using DownloadTool.Model;
using DownloadTool.Util;

namespace DownloadTool.ViewModel
{
    public class AskViewModel : NotifyBase
    {
        private string _askTitle;
        private string _askText;
        private string _colorStr;
        private string _lightColorStr;
        private string _askButtonContent;

        /// <summary>
        /// Set once during construction; this setter calls no DoNotify, so replacing the command
        /// later would not reach existing bindings.
        /// </summary>
        public CommandBase DownloadCommand { get; set; }

        /// <summary>
        /// Each setter stores the value and then passes the property's own name to DoNotify;
        /// renaming a property means changing that string too.
        /// </summary>
        public string AskTitle
        {
            get
            {
                return _askTitle;
            }
            set
            {
                _askTitle = value;
                DoNotify("AskTitle");
            }
        }
        public string AskText
        {
            get
            {
                return _askText;
            }
            set
            {
                _askText = value;
                DoNotify("AskText");
            }
        }
        public string ColorStr
        {
            get
            {
                return _colorStr;
            }
            set
            {
                _colorStr = value;
                DoNotify("ColorStr");
            }
        }
        public string LightColorStr
        {
            get { return _lightColorStr; }
            set
            {
                _lightColorStr = value;
                DoNotify("LightColorStr");
            }
        }
        public string AskButtonContent
        {
            get { return _askButtonContent; }
            set
            {
                _askButtonContent = value;
                DoNotify("AskButtonContent");
            }
        }
        /// <summary>
        /// Values are read once here, so later changes to GlobalInfo.ProfileInfo do not reach these
        /// properties unless they are assigned again.
        /// </summary>
        public AskViewModel()
        {
            initCommand();
            AskTitle = GlobalInfo.ProfileInfo.AskTitle;
            AskText = GlobalInfo.ProfileInfo.AskText;
            AskButtonContent = GlobalInfo.ProfileInfo.AskButtonContent;
            ColorStr = GlobalInfo.ProfileInfo.ColourValue;
            LightColorStr = GlobalInfo.ProfileInfo.LightColourValue;
        }
        void initCommand()
        {
            CommandBase command = new CommandBase();
            // Always executable, so this command never disables the download button.
            command.DoCanExecute += (obj) =>
            {
                return true;
            };
            command.DoExecute += (obj) =>
            {
                //通知主程序开始下载
                MessageHelper.SendMessageByProcess(
                    GlobalInfo.ProgramName,
                    SendMessageEnum.DownloadTool_Start_Install,
                    "");
                //修改标题栏 门移动
                MainWindowViewModel.Instance.DoStartAllAnimation();
                //修改进度和文字内容
                MainWindowViewModel.Instance.ChangeContent(new ChangeContentArgs(StepEnum.Downloading, ""));
            };
            this.DownloadCommand = command;
        }
    }
}
