/*
 * Holds the tracing constants and the machine identity, and sends each tracing call to two
 * channels. SetParameters copies the app version, tracing version and source into GA4Service and
 * TracingUserAction, so those fields are filled only for events sent after it runs. Tracing turns
 * an empty label into "1". It queues the Universal Analytics hit through TracingUserAction and
 * then awaits the GA4 send.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Threading.Tasks;

namespace Uninstall.Utilites.Tracing
{
    class TracingService
    {
        internal const string _appSource = "pri-win";
        /// <summary>
        /// GA4Core reads this and _measurementId to build its collect URL.
        /// </summary>
        internal const string _appKey = "YOUR_API_SECRET";
        internal const string _measurementId = "G-XXXXXXXXXX";
        internal const string _webClientID = "pri-Windows";

        private static TracingService _instance;
        /// <summary>
        /// TrackID and AppName go into the tid and an fields of every collect URL that
        /// GoogleDataManger builds.
        /// </summary>
        public static string TrackID { get; set; }

        public static string AppName { get; set; }


        private static string machineID;
        /// <summary>
        /// Computed on first read and cached. An empty result is not cached, so each later read
        /// repeats the WMI and registry lookups until one returns a value.
        /// </summary>
        public static string MachineID
        {
            get
            {     
                if (string.IsNullOrEmpty(machineID))
                {
                    machineID = GetMachineCode();
                }
                return machineID;
            }
     
        }


        private TracingService()
        {

        }
        public static TracingService Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_lockInit)
                    {
                        if (_instance == null)
                        {
                            _instance = new TracingService();

                        }
                    }
                }
                return _instance;
            }
        }

        public void SetParameters(string appVersion, string tracingVersion, string tracingSource)
        {
            GA4Service.Instance.SetTraceParameter(tracingVersion, tracingSource);

            TracingUserAction action = TracingUserAction.Instance;
            action.AppVersion = appVersion;
            action.TrackVersion = tracingVersion;
            action.TrackSource = tracingSource;
            action.ComputerID = MachineID;

        }

        public static async Task Tracing(Enum.EventCategory category, Enum.EventAction action, string lable="")
        {
            if (string.IsNullOrEmpty(lable))
            {
                lable = "1";
            }
            // SubmitAction drops calls whose category or action is None, but the GA4 send below
            // still goes out for them.
            TracingUserAction.Instance.SubmitAction(category, action, lable);
            await GA4Service.Tracing(category, action, lable);
        }

     

        /// <summary>
        /// 获取机器码
        /// </summary>
        /// <returns></returns>
        private static string GetMachineCode()
        {
            // Uses the C: volume serial number from WMI. When that fails or is empty, it falls
            // back to the Windows ProductId in the registry, and it returns empty if both fail.
            string id = "";

            try
            {
                id = new ManagementObject("win32_logicaldisk.deviceid=\"c:\"").Properties["VolumeSerialNumber"].Value
                    .ToString().Trim();
            }
            catch (Exception e1)
            {
                System.Diagnostics.Trace.TraceInformation("Get computer id failed, message:" + e1.Message);
            }

            if (string.IsNullOrEmpty(id))
            {
                try
                {
                    id = (string)Microsoft.Win32.Registry.GetValue(
                        @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ProductId", "");
                }
                catch (Exception e1)
                {
                    System.Diagnostics.Trace.TraceInformation(
                        $"GetComputerCpuID method,Registry.GetValue Message:{e1.Message},Stack:{e1.StackTrace}");
                }

            }

            return id;

        }
        private static object _lockInit = new object();
    }
}
