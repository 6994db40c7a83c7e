/*
 * Passes image-change requests from the question item view models to whatever subscribed to
 * EventChangeImageSource, through one lazily created shared instance. When no handler is attached,
 * nothing happens.
 */
using System;

namespace Uninstall.Utilites
{
    public class EventManager
    {
        static object _lockInit = new object();

        static EventManager _instance;
        private EventManager() { }
        public static EventManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_lockInit)
                    {
                        if (_instance == null)
                        {
                            _instance = new EventManager();
                        }
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// With the defaults, a call that passes only an image key sends ButtonType.None and an
        /// empty URL key. QuestionMainViewModel's handler then hides every button and gets a null
        /// URL.
        /// </summary>
        public static void OnChangeQuestionImage(string imgKey, ButtonType type = ButtonType.None, string urlKey = "")
        {
            Instance.EventChangeImageSource?.Invoke(imgKey, type, urlKey);
        }

        public event Action<string, ButtonType, string> EventChangeImageSource;

    }
}
