using System.Runtime.Serialization;

namespace Uninstall.Model.Tracing
{
    /// <summary>
    /// Parameters of one GA4 event. The expected JSON in the tests fixes these key names and their
    /// order.
    /// </summary>
    [DataContract]
    public class GAEventParmeter
    {
        [DataMember(Name = "event_action")]
        public string eventAction { get; set; }

        [DataMember(Name = "event_label")]
        public string eventLable { get; set; }

        [DataMember(Name = "p_source")]
        public string pSource { get; set; }

        [DataMember(Name = "trace_version")]
        public string traceVersion { get; set; }

        [DataMember(Name = "system")]
        public string system { get; set; }
    }
}
