/*
 * Turns an event category, action and label into a parameter set for GoogleDataManger, and holds
 * the identity fields used in every collect URL. The public SubmitAction checks the action, and
 * the private overload checks the category and converts it to text. FinalCommonCreateAction raises
 * SubmitEvent with a readable text block and replaces underscores with spaces. It then adds ec, ea
 * and el to the caller's custom dimensions before queueing the hit. The constructor builds the
 * user agent at once and fills ComputerID on a background task.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Uninstall.Utilites.Tracing.Enum;
using Uninstall.Utilites.Tracing.Submit;

namespace Uninstall.Utilites.Tracing
{
    public class TracingUserAction
    {
        private static TracingUserAction _instence;

        public string AppVersion { get; set; }

        public string ComputerID { get; set; }

        public string TrackSource { get; set; }

        public string TrackVersion { get; set; }

        /// <summary>
        /// Goes into the ul field unchanged; when it is null, interpolation leaves "ul=" empty.
        /// </summary>
        public string CurrentLanguage { get; set; }

        public string UserAgent { get; private set; }

        private EventCategory _currentEventCategory;

        public EventCategory CurrentEventCategory
        {
            get
            {
                return _currentEventCategory;
            }
            set { _currentEventCategory = value;}
        }
        public static TracingUserAction Instance
        {
            get
            {
                if (_instence == null)
                {
                    _instence = new TracingUserAction();
                }
                return _instence;
            }
        }

        private TracingUserAction()
        {
            InitCategoryMapping();

            UserAgent = new UserAgent().GetUserAgent();

            // MachineID runs WMI and registry lookups, so this moves them off the constructing
            // thread. ComputerID can be null until the task finishes, and SetParameters also
            // assigns it.
            Task.Factory.StartNew(() =>
            {
                ComputerID = TracingService.MachineID;
            });

        }

        public Dictionary<EventCategory, string> ActionHeadMapping { get; set; }

        private void InitCategoryMapping()
        {
           
        }

        public Dictionary<EventCategory, string> CategoryMapping { get; set; }

    

        public event Action<string> SubmitEvent;

        /// <summary>
        /// Returns with a warning for EventAction.None; otherwise it passes on the action's enum
        /// name.
        /// </summary>
        public void SubmitAction(EventCategory category, EventAction action,string lable ,Dictionary<string, string> customDimensions = null, bool saveToFile = false)
        {
            if (action==EventAction.None)
            {
                System.Diagnostics.Trace.TraceWarning(string.Format("tracking parameters is empty, <{0}> - <{1}>", category, action));
                return;
            }
            CurrentEventCategory = category;

            SubmitAction(category, action.ToString(), lable, customDimensions,saveToFile);
        }

     

        private void SubmitAction(EventCategory category, string action,string lable, Dictionary<string, string> customDimensions = null, bool saveToFile = false)
        {
            if (category==EventCategory.None)
            {
                System.Diagnostics.Trace.TraceWarning(string.Format("tracking parameters is empty, <{0}> - <{1}>", category, action));
                return;
            }
            CurrentEventCategory = category;
            SubmitAction(category.ToString(), action,lable, customDimensions, saveToFile);
        }

        private void SubmitAction(string category, string action,string lable, Dictionary<string, string> customDimensions = null, bool saveToFile = false)
        {
           
            FinalCommonCreateAction(category, action, lable, customDimensions, saveToFile);
        }

        public event Action<string> TestAction = e => { };

        /// <summary>
        /// Returns with a warning when category or action text is empty. The caller's dictionary is
        /// copied, never changed.
        /// </summary>
        private void FinalCommonCreateAction(string eventCategory, string eventAction,string eventLable, Dictionary<string, string> customDimensions, bool saveToFile = false)
        {
            if (string.IsNullOrEmpty(eventCategory) || string.IsNullOrEmpty(eventAction))
            {
                System.Diagnostics.Trace.TraceWarning("tracking parameters is empty, <" + eventCategory + "> - <" + eventAction + ">");
                return;
            }

            StringBuilder builder = new StringBuilder();
            builder.AppendLine($"---------------------------------------Tracing<{DateTime.Now}>---------------------------------------");
            builder.AppendLine("ec:" + eventCategory);
            builder.AppendLine("ea:" + eventAction);
            builder.AppendLine("el:" + eventLable);

            SubmitEvent?.Invoke(builder.ToString());

            // Underscores become spaces only in the sent values; the SubmitEvent text above keeps
            // the names as passed, so "Main_Page" is sent as "Main Page".
            eventCategory = eventCategory.Replace("_", " ");
            eventAction = eventAction.Replace("_", " ");
            var tmpDictionary = new Dictionary<string, string>();
            if (customDimensions != null)
            {
                foreach (var key in customDimensions.Keys)
                {
                    // Custom keys are copied first. A custom key named ec, ea or el therefore
                    // makes the matching Add below throw ArgumentException out of this method.
                    tmpDictionary.Add(key, customDimensions[key]);
                }
            }
            tmpDictionary.Add("ec", eventCategory);
            tmpDictionary.Add("ea", eventAction);
            // An empty label is sent as el=1, the same default that TracingService applies.
            if (!string.IsNullOrEmpty(eventLable))
            {
                tmpDictionary.Add("el", TrimSpaces(eventLable));
            }
            else
            {
                tmpDictionary.Add("el", "1");
            }

            if (tmpDictionary.Count == 0)
            {
                return;
            }
            // With saveToFile set, the message is stored on disk instead of being sent now.
            GoogleDataManger.CreateInstance().SendMessageToGoogleAnalytics(tmpDictionary, saveToFile);
          
        }


        /// <summary>
        /// Turns full-width colons and semicolons into ASCII ones and removes a space on either
        /// side of them. For example, "a ： b" becomes "a : b", then "a :b", then "a:b".
        /// </summary>
        private string TrimSpaces(string eventLable)
        {
            return eventLable.Replace("：", ":").Replace("；", ";").Replace("; ", ";").Replace(" ;", ";")
                .Replace(": ", ":").Replace(" :", ":").Trim();
        }
    }
}
