/*
 * Holds a per-segment margin row for one client, with SpanMargin and Exposure as decimal, the same
 * type as the matching MainView members.
 */
using System.Runtime.Serialization;

namespace WcfRmsService
{
    [DataContract]
    public class SegmentView
    {
        [DataMember]
        public string Segment {get; set;}
        [DataMember]
        public string ClientCode {get; set;}
        [DataMember]
        public decimal SpanMargin {get; set;}
        [DataMember]
        public decimal Exposure {get; set;}
    }
}
