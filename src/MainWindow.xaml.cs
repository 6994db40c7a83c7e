using Uninstall.CustomControl;
using Uninstall.Utilites;
using Uninstall.Utilites.Tracing;
using Uninstall.Utilites.Tracing.Enum;

namespace Uninstall
{
    /// <summary>
    /// Shows the current screen of MainWindowViewModel; closing the window is traced.
    /// </summary>
    public partial class MainWindow : CustomWindow
    {
        public MainWindow()
        {
            InitializeComponent();
            DataContext = CacheTool.GetMainWindowViewModel();
            OnClickClose += o => TracingService.Tracing(EventCategory.Uninstall_SW, EventAction.US_Close, "");
        }
    }
}
