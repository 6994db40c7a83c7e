using System.Windows.Controls;

namespace Uninstall.View
{
    public partial class UninstallFinishedView : UserControl
    {
        /// <summary>
        /// InitializeComponent loads the XAML markup; without it nothing is shown.
        /// </summary>
        public UninstallFinishedView()
        {
            InitializeComponent();
        }
    }
}
