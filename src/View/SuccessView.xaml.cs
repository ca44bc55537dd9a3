/*
 * Code-behind for the success screen; each instance binds to its own new SuccessViewModel.
 */
using DownloadTool.ViewModel;
using System.Windows.Controls;

namespace DownloadTool.View
{
    public partial class SuccessView : UserControl
    {
        public SuccessView()
        {
            InitializeComponent();
            this.DataContext = new SuccessViewModel();
        }
    }
}
