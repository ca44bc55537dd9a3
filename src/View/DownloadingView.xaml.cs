using DownloadTool.ViewModel;
using System.Windows.Controls;

namespace DownloadTool.View
{
    public partial class DownloadingView : UserControl
    {
        /// <summary>
        /// Made anew on the first start and on each retry from the Failed step.
        /// </summary>
        public DownloadingView()
        {
            InitializeComponent();
            this.DataContext = DownloadingViewModel.Instance;
            // Started once the view is shown, so that a step it changes to at once
            // (no download given) is not replaced by this view.
            Loaded += (sender, e) => DownloadingViewModel.Instance.StartDownload();
        }
    }
}
