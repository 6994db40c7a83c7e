/*
 * Builds one GA4 event per tracing call and sends it through GA4Core on a thread-pool task. The
 * singleton computes an OS label once, when it is created. SetTraceParameter stores the source and
 * version strings that each later event carries, so those fields are null in events sent before it
 * runs. The static Tracing turns the enum category and action into their names, and the event's
 * user ID comes from TracingService.MachineID.
 */
using System;
using System.Threading.Tasks;

namespace Uninstall.Utilites.Tracing
{
    class GA4Service
    {
        private static GA4Service _instance;

        public string PSource { get; set; }
        public string TraceVersion { get; set; }

        public string OSVersion { get; private set; }
        private GA4Service()
        {
            OSVersion = GetOS();
        }
        public static GA4Service Instance
        {
            get
            {
                if (_instance==null)
                {
                    // _lockInit is declared at the end of the class, but as a static field
                    // initializer it is set before Instance first runs.
                    lock (_lockInit)
                    {
                        if (_instance==null)
                        {
                            _instance = new GA4Service();
                        }
                    }
                }   
                return _instance;   
            }
        }

        /// <summary>
        /// The awaited task ends when the background send ends; send failures never reach the
        /// caller because CommitGA swallows them.
        /// </summary>
        public static async Task Tracing(Enum.EventCategory category, Enum.EventAction action,string lable="")
        {
            await Instance.Tracing(category.ToString(),action.ToString(),lable);
        }

        /// <summary>
        /// The category name becomes the event name, while action, label, stored source, version
        /// and OS label go into the single event's parameter block.
        /// </summary>
        private async Task Tracing(string name,string action,string label)
        {
            Model.Tracing.GA ga = new Model.Tracing.GA();
            ga.UserID = TracingService.MachineID;
            Model.Tracing.GAEvent gaEvent = new Model.Tracing.GAEvent();
            gaEvent.EventCategory = name;
            gaEvent.Parmeter = new Model.Tracing.GAEventParmeter
            {
                eventAction = action,
                eventLable = label,
                pSource = Instance.PSource,
                traceVersion = Instance.TraceVersion,
                system = Instance.OSVersion
            };
            ga.Events.Add(gaEvent);
            // The HTTP request runs on the thread pool, so the awaiting caller's thread is not
            // blocked by the network call.
            await Task.Run(() =>
            {
                GA4Core.Instance.CommitGA(ga);
            });

        }

        /// <summary>
        /// Maps major.minor to a name and appends the bitness. For example, 10.0 on 64-bit Windows
        /// gives "Windows10_64", and an unlisted 11.5 would give "Windows11.5_64".
        /// </summary>
        private static string GetOS()
        {
            String versionText
                = Environment.OSVersion.Version.Major.ToString() + "." + Environment.OSVersion.Version.Minor.ToString();
            // Windows 8.1 and 10 can report 6.2 to the process, so the real version is read from
            // WMI and cut to major.minor, such as "6.3" from "6.3.9600". If WMI fails, the result
            // is "Windows" with no version.
            if (versionText == "6.2")
            {
                versionText = GetOSInfo("Version");
                Version version;
                if (Version.TryParse(versionText, out version))
                {
                    versionText = version.ToString(2);
                }
            }

            string osName;
            switch (versionText)
            {
                case "5.0":
                    osName = "Windows2000";
                    break;
                case "5.1":
                    osName = "WindowsXP";
                    break;
                case "5.2":
                    osName = "Windows2003";
                    break;
                case "6.0":
                    osName = "WindowsVista";
                    break;
                case "6.1":
                    osName = "Windows7";
                    break;
                case "6.2":
                    osName = "Windows8";
                    break;
                case "6.3":
                    osName = "Windows8.1";
                    break;
                case "10.0":
                    osName = "Windows10";
                    break;
                default:
                    osName = "Windows" + versionText;
                    break;
            }

            return osName + (Environment.Is64BitOperatingSystem ? "_64" : "_32");
        }

        /// <summary>
        /// Reads one property of the first Win32_OperatingSystem instance through WMI. It returns
        /// empty, with the error traced, when WMI fails or the property is null and its ToString
        /// throws.
        /// </summary>
        private static string GetOSInfo(string key)
        {
            string retValue = "";

            try
            {
                var searcher = new System.Management.ManagementClass("Win32_OperatingSystem");
                System.Management.ManagementObjectCollection collection = searcher.GetInstances();

                if (collection != null)
                {
                    foreach (System.Management.ManagementObject mo in collection)
                    {
                        try
                        {
                            retValue = mo[key].ToString();
                        }
                        catch (Exception e)
                        {
                            System.Diagnostics.Trace.TraceError($"GetOSInfo {key} Exception:{e.ToString()}");

                        }

                        // Only the first instance is read.
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.TraceError($"GetOSInfo {key} Exception:{e.ToString()}");
            }

            return retValue;
        }

        /// <summary>
        /// Note the argument order: the version comes first and the source second.
        /// </summary>
        public void SetTraceParameter(string traceVersion, string pSource)
        {
            PSource = pSource;
            TraceVersion = traceVersion;
        }
        private static object _lockInit = new object();
    }
}
