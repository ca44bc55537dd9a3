/*
 * Code-behind for the ask screen; each instance binds to its own new AskViewModel.
 */
using DownloadTool.ViewModel;
using System.Windows.Controls;

namespace DownloadTool.View
{
    public partial class AskView : UserControl
    {
        public AskView()
        {
            InitializeComponent();
            this.DataContext = new AskViewModel();
        }
    }
}
