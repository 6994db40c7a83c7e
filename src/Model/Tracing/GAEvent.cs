using System.Runtime.Serialization;

namespace Uninstall.Model.Tracing
{
    /// <summary>
    /// One GA4 event: "name" carries the category and "params" its parameters.
    /// </summary>
    [DataContract]
    public class GAEvent
    {
        [DataMember(Name = "name")]
        public string EventCategory { get; set; }

        [DataMember(Name = "params")]
        public GAEventParmeter Parmeter { get; set; }
    }
}
