using System.ComponentModel;

namespace Uninstall.Model
{
    /// <summary>
    /// Change notification shared by the models and view models; it uses no WPF type, so the panel
    /// view models also run outside WPF.
    /// </summary>
    public class ModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
