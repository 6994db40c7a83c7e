/*
 * Final screen after the uninstall. It accepts an email, shows an error or success message in the
 * matching brush, and shuts the app down half a second after a successful submit. Every edit to
 * Email clears the previous message.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Uninstall.Utilites;
using Uninstall.Utilites.Tracing;
using Uninstall.Utilites.Tracing.Enum;

namespace Uninstall.ViewModel
{
    public class UninstallFinishedViewModel : ViewModelBase
    {
        #region Properties
        string email;
        string errorText;
        System.Windows.Media.Brush errorForeground;

        public string Email
        {
            get => email;
            set
            {
                // Clears the message before storing the new value, so a stale error disappears as
                // soon as the user types.
                ErrorText = "";
                email = value;
                OnPropertyChanged(nameof(Email));
            }
        }

        public string ErrorText
        {
            get => errorText;
            set
            {
                errorText = value;
                OnPropertyChanged(nameof(ErrorText));
            }
        }
        public System.Windows.Media.Brush ErrorForeground
        {
            get => errorForeground;
            set
            {
                errorForeground = value;
                OnPropertyChanged(nameof(ErrorForeground));
            }
        }

        public ICommand CommandSubmit { get; set; }
        #endregion
        public UninstallFinishedViewModel()
        {
            CommandSubmit = new ClickCommand(OnSubmit);
        }

        void OnSubmit(object obj)
        {
            // The only check is that the text contains "@". Null or text such as "ab" fails, while
            // "a@b" passes.
            if (email?.Contains("@") != true)
            {
                ErrorText = GetResourceString("Uninstall_Completed_Uninstalled_Error");
                ErrorForeground = GetResourceBrush("Brush_Foreground_Error");
                return;
            }
            TracingService.Tracing(EventCategory.Uninstall_SW, EventAction.US_Submit_Email, "");
            ErrorText = GetResourceString("Uninstall_Completed_Uninstalled_Successed");
            ErrorForeground = GetResourceBrush("Brush_Foreground_HighLight2");
            // The 500 ms wait runs on a worker thread so the success message can show. Shutdown is
            // then sent back through the dispatcher because it must run on the UI thread.
            Task.Run(async () =>
            {
                await Task.Delay(500);
                App.Current.Dispatcher.Invoke(() =>
                {
                    Application.Current.Shutdown();
                });
            });
        }
    }
}
