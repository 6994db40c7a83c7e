/*
 * Keeps one shared MainWindowViewModel for the whole app. The first call to GetMainWindowViewModel
 * creates it through the lazily built singleton, and every later call returns that same object,
 * which the screens use to switch views.
 */
using Uninstall.ViewModel;

namespace Uninstall.Utilites
{
    class CacheTool
    {
        #region getter/setter

        static object _lockInit = new object();

        static CacheTool _instance;
        private CacheTool() { }
        public static CacheTool Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_lockInit)
                    {
                        // The second null check inside the lock stops two threads that both passed
                        // the outer check from each creating an instance.
                        if (_instance == null)
                        {
                            _instance = new CacheTool();
                        }
                    }
                }
                return _instance;
            }
        }

        MainWindowViewModel MainVM { get; set; }

        #endregion

        public static MainWindowViewModel GetMainWindowViewModel()
        {
            if (Instance.MainVM == null)
            {
                Instance.MainVM = new MainWindowViewModel();
            }
            return Instance.MainVM;
        }
    }
}
