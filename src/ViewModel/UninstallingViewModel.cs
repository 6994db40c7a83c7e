/*
 * Drives the progress screen while UninstallTool removes the software. The constructor subscribes
 * to progress events and starts the uninstall on a worker thread without awaiting it. When the
 * uninstall ends, whether it succeeded or threw, the code unsubscribes, traces the finish, and
 * switches the main window to the finished view on the UI thread.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Uninstall.Utilites;
using Uninstall.Utilites.Tracing;
using Uninstall.Utilites.Tracing.Enum;
using Uninstall.View;

namespace Uninstall.ViewModel
{
    public class UninstallingViewModel : ViewModelBase
    {
        #region Properties
        private double progressValue;
        public double ProgressValue
        {
            get => progressValue;
            set
            {
                progressValue = value;
                OnPropertyChanged(nameof(ProgressValue));
            }
        }
        #endregion

        public UninstallingViewModel()
        {
            // Subscribes before starting the uninstall so that no early progress report is missed.
            UninstallTool.Instance.EventProgress += Instance_EventProgress;
            // The returned task is not awaited, so the constructor returns at once and the work
            // continues in the background.
            Uninstall();
        }

        private void Instance_EventProgress(double obj)
        {
            // Can be called from the worker thread running the uninstall. It raises
            // PropertyChanged to update the bound progress.
            ProgressValue = obj;
        }

        async Task Uninstall()
        {
            await Task.Run(async () =>
            {
                await Task.Delay(200);
                try
                {
                    UninstallTool.Instance.Uninstall();   
                }
                catch (Exception ex)
                {
                    // Failures are appended to a file in the temp folder, as the working
                    // directory may be the removed install folder. The flow still goes on to the
                    // finished screen.
                    File.AppendAllText(Path.Combine(Path.GetTempPath(), "uninstalllog.txt"), ex.ToString());
                }
                // Unsubscribes from the singleton so this instance stops receiving progress once
                // the uninstall is over.
                UninstallTool.Instance.EventProgress -= Instance_EventProgress;
                TracingService.Tracing(EventCategory.Uninstall_SW, EventAction.US_Uninstall_Finished,"");
                // The finished view is a UI element, so it is created and shown through the
                // dispatcher rather than on the worker thread.
                App.Current.Dispatcher.Invoke(() =>
                {
                    var view = new UninstallFinishedView() { DataContext = new UninstallFinishedViewModel() };
                    CacheTool.GetMainWindowViewModel().SwitchView(view);
                });
            });
        }
    }
}
