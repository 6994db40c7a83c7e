using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Uninstall.Model.Tracing
{
    /// <summary>
    /// Body of a GA4 Measurement Protocol request, written by Json.NET with the DataMember names.
    /// </summary>
    [DataContract]
    public class GA
    {
        [DataMember(Name = "client_id")]
        public string UserID { get; set; }

        [DataMember(Name = "events")]
        public List<GAEvent> Events { get; set; } = new List<GAEvent>();
    }
}
