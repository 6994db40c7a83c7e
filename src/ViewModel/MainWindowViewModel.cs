using Uninstall.View;

namespace Uninstall.ViewModel
{
    /// <summary>
    /// Holds the screen the main window shows; it starts on the survey.
    /// </summary>
    public class MainWindowViewModel : ViewModelBase
    {
        object currentView;

        public object CurrentView
        {
            get => currentView;
            set
            {
                currentView = value;
                OnPropertyChanged(nameof(CurrentView));
            }
        }

        public MainWindowViewModel()
        {
            CurrentView = new QuestionMainView() { DataContext = new QuestionMainViewModel() };
        }

        public void SwitchView(object view)
        {
            CurrentView = view;
        }
    }
}
