using DownloadTool.ViewModel;
using System.Windows.Controls;

namespace DownloadTool.View
{
    public partial class DownloadingView : UserControl
    {
        public DownloadingView()
        {
            InitializeComponent();
            this.DataContext = DownloadingViewModel.Instance;
        }
    }
}
