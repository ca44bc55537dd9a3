/*
 * Code-behind for the failure screen; the reason it is built with is handed to a new
 * FailedViewModel that becomes its data context.
 */
using DownloadTool.ViewModel;
using System.Windows.Controls;

namespace DownloadTool.View
{
    public partial class FailedView : UserControl
    {
        public FailedView(string reason)
        {
            InitializeComponent();
            this.DataContext = new FailedViewModel(reason);
        }
    }
}
