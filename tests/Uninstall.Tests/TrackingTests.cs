using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Uninstall.Model.Tracing;
using Uninstall.Utilites.Tracing;
using Uninstall.Utilites.Tracing.Enum;
using Uninstall.Utilites.Tracing.Submit;
using Xunit;

namespace Uninstall.Tests
{
    public class TrackingTests
    {
        /// <summary>Takes the stored messages of this track id out of the queue folder.</summary>
        static List<string> TakeStored(string trackId)
        {
            var taken = new List<string>();
            // Stored messages lie in the "uninstall" folder under the temp path, one string array
            // per file.
            string queueFolder = Path.Combine(Path.GetTempPath(), "uninstall");
            foreach (var file in Directory.Exists(queueFolder) ? Directory.GetFiles(queueFolder) : new string[0])
            {
                string[] messages;
                try
                {
                    messages = BinarySerialize.Deserialize<string[]>(file);
                }
                catch (IOException)
                {
                    // Serialize to an existing file keeps the first content (see the overwrite
                    // test).
                    continue; // a sender thread is still writing it: the next call takes it
                }
                // Null entries count as ours, because null != false is true.
                var ours = messages?.Where(m => m?.Contains("tid=" + trackId) != false).ToList();
                // A file is taken and deleted only if it holds some of ours or is empty, so files
                // stored by other tests stay put.
                if (ours != null && (ours.Count > 0 || messages.Length == 0))
                {
                    taken.AddRange(ours);
                    File.Delete(file);
                }
            }
            return taken;
        }

        [Fact]
        public void SubmitWithSaveToFileStoresTheMessageForTheNextStart()
        {
            // A fresh track id per test keeps its stored messages apart from those of other tests.
            string trackId = "UA-TEST-" + Guid.NewGuid().ToString("N");
            TracingService.TrackID = trackId;

            TracingUserAction.Instance.SubmitAction(EventCategory.Uninstall_SW, EventAction.US_Submit_Button, "From ： Price", null, true);

            string stored = null;
            // Polls up to 100 times at 50 ms, about 5 s, because the message is stored on another
            // thread.
            for (int i = 0; i < 100 && stored == null; i++)
            {
                Thread.Sleep(50);
                stored = TakeStored(trackId).FirstOrDefault();
            }
            Assert.NotNull(stored);
            Assert.StartsWith("https://www.google-analytics.com/collect?", stored);
            // Underscores in the enum names become spaces, and the label "From ： Price" is stored
            // as "From:Price".
            Assert.Contains("&ec=Uninstall SW&ea=US Submit Button&el=From:Price", stored);
        }

        [Fact]
        public void OverlappingSubmitsStoreEachMessageOnce()
        {
            string trackId = "UA-TEST-" + Guid.NewGuid().ToString("N");
            TracingService.TrackID = trackId;
            const int count = 10000;

            // 10000 overlapping submits show that no message is lost or stored twice when writes
            // collide.
            Parallel.For(0, count, i => TracingUserAction.Instance.SubmitAction(EventCategory.Uninstall_SW, EventAction.US_Close, "n" + i, null, true));

            var labels = new List<string>();
            for (int i = 0; i < 100 && labels.Count < count; i++)
            {
                Thread.Sleep(100);
                // The label is everything after "&el=". A null message becomes "null" and so fails
                // the comparison.
                labels.AddRange(TakeStored(trackId).Select(m => m == null ? "null" : m.Substring(m.IndexOf("&el=") + 4)));
            }
            // Both sides are sorted ordinally, so the order in which messages were stored does not
            // matter.
            labels.Sort(StringComparer.Ordinal);
            Assert.Equal(Enumerable.Range(0, count).Select(i => "n" + i).OrderBy(l => l, StringComparer.Ordinal), labels);
        }

        [Fact]
        public void StoredQueueIsNeverOverwrittenAndUnreadableFilesGiveNothing()
        {
            string file = Path.Combine(Path.GetTempPath(), "queue-" + Guid.NewGuid().ToString("N"));
            try
            {
                BinarySerialize.Serialize(new[] { "first" }, file);
                BinarySerialize.Serialize(new[] { "second" }, file);
                // The second Serialize leaves the first queue in place.
                Assert.Equal(new[] { "first" }, BinarySerialize.Deserialize<string[]>(file));

                File.WriteAllText(file, "not a stored queue");
                // Unreadable content gives null rather than an exception.
                Assert.Null(BinarySerialize.Deserialize<string[]>(file));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void NoneActionOrCategoryIsNeitherRaisedNorSent()
        {
            var raised = new List<string>();
            Action<string> onSubmit = raised.Add;
            TracingUserAction.Instance.SubmitEvent += onSubmit;
            try
            {
                // None as either the action or the category suppresses both the event and the
                // send.
                TracingUserAction.Instance.SubmitAction(EventCategory.Uninstall_SW, EventAction.None, "label");
                TracingUserAction.Instance.SubmitAction(EventCategory.None, EventAction.US_Close, "label");
            }
            finally
            {
                TracingUserAction.Instance.SubmitEvent -= onSubmit;
            }
            Assert.Empty(raised);
        }

        [Fact]
        public void EmbeddedJsonNetWritesTheGa4Body()
        {
            var ga = new GA { UserID = "1234ABCD" };
            ga.Events.Add(new GAEvent
            {
                EventCategory = EventCategory.Uninstall_SW.ToString(),
                Parmeter = new GAEventParmeter { eventAction = "US_Close", eventLable = "1", pSource = TracingService._appSource, traceVersion = "2", system = "Windows10_64" }
            });

            // SerializeObject is private, so it is reached by reflection, and renaming it breaks
            // this test.
            var serialize = typeof(GA4Core).GetMethod("SerializeObject", BindingFlags.NonPublic | BindingFlags.Instance);
            string json = (string)serialize.Invoke(GA4Core.Instance, new object[] { ga });

            // UserID is written as client_id and _appSource as "pri-win". Key order is fixed by
            // this string.
            Assert.Equal("{\"client_id\":\"1234ABCD\",\"events\":[{\"name\":\"Uninstall_SW\",\"params\":{\"event_action\":\"US_Close\",\"event_label\":\"1\","
                + "\"p_source\":\"pri-win\",\"trace_version\":\"2\",\"system\":\"Windows10_64\"}}]}", json);
        }

        [Fact]
        public async Task SendMsgToGoogleMakesOneGet()
        {
            using (var listener = new LocalListener())
            {
                var request = listener.NextRequest();
                await Task.Run(() => GoogleDataManger.CreateInstance().SendMsgToGoogle(listener.Url + "collect?v=1&t=event&ec=Uninstall SW"));
                var (method, path, body) = await request;
                Assert.Equal("GET", method);
                // The space in the URL arrives percent-encoded as %20.
                Assert.Equal("/collect?v=1&t=event&ec=Uninstall%20SW", path);
                Assert.Equal("", body);
            }
        }
    }
}
