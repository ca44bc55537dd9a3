/*
 * Base for bindable classes: a subclass calls DoNotify with a property name, and nothing is raised
 * when no handler listens.
 */
using System.ComponentModel;

namespace DownloadTool.Common
{
    public class NotifyBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void DoNotify(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
