/*
 * Queues Universal Analytics collect URLs and sends each as a GET request, or writes the whole
 * queue to disk for a later run. A message is built from the caller's parameters plus identity
 * fields from TracingUserAction. It is put on a static queue under lockQueue. A short-lived thread
 * then either saves the queue or starts a sender thread that drains it. The constructor loads
 * every file left in the temp uninstall folder into the queue and deletes those files, so saved
 * messages go out with the next send.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

namespace Uninstall.Utilites.Tracing.Submit
{
    class GoogleDataManger
    {
        /// <summary>
        /// volatile lets the unlocked first check in CreateInstance see a fully constructed
        /// instance published by another thread.
        /// </summary>
        private volatile static GoogleDataManger _instance = null;

        public static GoogleDataManger CreateInstance()
        {
            if (_instance == null)
            {
                lock (lockHelper)
                {
                    if (_instance == null)
                    {
                        _instance = new GoogleDataManger();
                    }
                }
            }
            return _instance;
        }

        public event Action<string> TestAction = e => { };

        private const int msgLimit = 10;

        private const double durationSecond = 10;
        private double lastTime = DateTime.Now.Ticks / (double)TimeSpan.TicksPerSecond;

        private double currentTime;

        private AtomControl atomControl = new AtomControl();

        /// <summary>
        /// Created in the private constructor, so it exists only after CreateInstance. After
        /// construction, each access takes lockQueue.
        /// </summary>
        private static Queue<string> _googleMsgQueue;

        private GoogleDataManger()
        {
            _googleMsgQueue = new Queue<string>();

            LoadDataFromFile();

        }

        /// <summary>
        /// Each file holds one string array. A file that fails to parse gives null, adds nothing,
        /// and is still deleted. A file that cannot be deleted stays and is read again the next
        /// time the manager is created.
        /// </summary>
        private static void LoadDataFromFile()
        {

            string targetPath=Path.Combine(Path.GetTempPath(), "uninstall");
            if (!Directory.Exists(targetPath))
            {                return;
            }

            // Every top-level file in the folder is treated as a saved queue, whatever its name.
            string[] files=Directory.GetFiles(targetPath,"*",SearchOption.TopDirectoryOnly);

            foreach (var file in files)
            {
                string[] items = BinarySerialize.Deserialize<string[]>(file);
                Queue<string> queue = items == null ? null : new Queue<string>(items);
                try
                {
                    if (queue!=null && queue.Count>0)
                    {
                        while (true)
                        {
                            if (queue.Count<1)
                            {
                                break;
                            }
                            _googleMsgQueue.Enqueue(queue.Dequeue());
                        }
                    }

                    try
                    {
                        // The delete follows the enqueue, so a file's messages are already in
                        // memory when it is removed.
                        File.Delete(file);
                    }
                    catch (Exception exp)
                    {
                    }
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.TraceWarning("google data dequeue exception:" + e.Message);
                }
            }
        }

        /// <summary>
        /// Returns at once, and the work runs on a new thread per call. With saveToFile set,
        /// everything currently queued is written to one new file, not just this message.
        /// </summary>
        public void SendMessageToGoogleAnalytics(Dictionary<string, string> parameters, bool saveToFile = false, bool isEvent = true)
        {
            var googleMsg = WrapGoogleMessage(parameters);
            if (string.IsNullOrEmpty(googleMsg))
            {
                return;
            }
            lock (lockQueue)
            {
                _googleMsgQueue.Enqueue(googleMsg);
            }
            var thread = new Thread(() =>
            {
                currentTime = DateTime.Now.Ticks / (double)TimeSpan.TicksPerSecond;
               
                if (saveToFile)
                {
                    SerializeMsgToFile();
                }
                else
                {
                    // Control works as a busy flag, so normally one sender drains the queue and
                    // later messages join its loop. The check and the set are separate steps, so
                    // two senders can start; lockQueue then makes them take one message at a time.
                    // The flag is cleared under the same lock as the enqueue, so a message added
                    // after the sender finds the queue empty starts a new sender.
                    if (atomControl.Control == 0)
                    {
                        atomControl.Control = 1;
                        // The sender has its own thread, so the outer thread ends at once.
                        var sendThread = new Thread(() =>
                        {
                            while (true)
                            {
                                string msgCell;
                                lock (lockQueue)
                                {
                                    if (_googleMsgQueue.Count < 1)
                                    {
                                        atomControl.Control = 0;
                                        break;
                                    }
                                    msgCell = _googleMsgQueue.Dequeue();
                                }
                                // Sent outside the lock, so new messages can be queued while a
                                // request is in flight.
                                SendMsgToGoogle(msgCell);
                            }
                        });
                        sendThread.Name = "google-send-tracker";
                        sendThread.Start();
                    }
                }
            });
            thread.Name = "SendMessageToGoogleAnalyticsThread";
            thread.Start();
        }

        /// <summary>
        /// Builds a GET URL with hit type event, protocol version 1 and the app version, which
        /// falls back to 1.0.0. Then come cd2 for source, cd1 for version and each caller pair.
        /// Keys and values are appended exactly as given, with no encoding. For example, parameters
        /// {ec: Home, ea: Click} end the URL with "&amp;ec=Home&amp;ea=Click".
        /// </summary>
        private string WrapGoogleMessage(Dictionary<string, string> parameters)
        {
            StringBuilder googleData = new StringBuilder();

            googleData.Append("https://www.google-analytics.com/collect?");
            var hitType = "event";
            var protocolVersion = "1";
            var appVersion = "1.0.0";
            var tracker = TracingUserAction.Instance;
            if (!string.IsNullOrEmpty(tracker.AppVersion))
            {
                appVersion = tracker.AppVersion;
            }
            string requiredPart = $"v={protocolVersion}&an={TracingService.AppName}&tid={TracingService.TrackID}&av={appVersion}&cid={tracker.ComputerID}&t={hitType}&ua={tracker.UserAgent}&ul={tracker.CurrentLanguage}";
            googleData.Append(requiredPart);

            // With null parameters the URL has only the required fields; the two custom dimensions
            // are left out as well.
            if (parameters != null)
            {
                if (!string.IsNullOrEmpty(tracker.TrackSource))
                {
                    googleData.Append("&");
                    googleData.Append("cd2");
                    googleData.Append("=");
                    googleData.Append(tracker.TrackSource);

                }
                if (!string.IsNullOrEmpty(tracker.TrackVersion))
                {
                    googleData.Append("&");
                    googleData.Append("cd1");
                    googleData.Append("=");
                    googleData.Append(tracker.TrackVersion);
                }

                foreach (var key in parameters.Keys)
                {
                    googleData.Append("&");
                    googleData.Append(key);
                    googleData.Append("=");
                    googleData.Append(parameters[key]);
                }
            }
            return googleData.ToString();
        }

        /// <summary>
        /// Moves the whole queue into a new GUID-named file while holding the lock. An empty queue
        /// still writes a file holding an empty array, which the next load deletes.
        /// </summary>
        private void SerializeMsgToFile()
        {
            Queue<string> targetQ=new Queue<string>();
            lock (lockQueue)
            {
                while (true)
                {
                    if (_googleMsgQueue == null || _googleMsgQueue.Count<1)
                    {
                        break;
                    }

                    targetQ.Enqueue(_googleMsgQueue.Dequeue());
                }
            }

          
            var targetPath = Path.Combine(Path.GetTempPath(), "uninstall");

            Directory.CreateDirectory(targetPath);
            var subFile = Path.Combine(targetPath, Guid.NewGuid().ToString("N"));
            BinarySerialize.Serialize(targetQ.ToArray(), subFile);
        }

        /// <summary>
        /// A failed request is traced as a warning and the message is dropped, not put back on the
        /// queue.
        /// </summary>
        public void SendMsgToGoogle(string googleMsgCell)
        {
            if (string.IsNullOrEmpty(googleMsgCell))
            {
                return;
            }
            NetClient client = null;
            try
            {
                client = new NetClient();
                client.DownloadString(googleMsgCell);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.TraceWarning("Request google analyse exception:" + e.Message);
            }
            finally
            {
                client?.Dispose();
            }
        }
       
        private static readonly object lockHelper = new object();
        private static readonly object lockQueue = new object();  
    }
}
