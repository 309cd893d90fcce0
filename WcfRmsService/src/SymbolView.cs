/*
 * Holds a margin row identified by segment, symbol and client. It has the same decimal SpanMargin
 * and Exposure members as SegmentView, plus Symbol.
 */
using System.Runtime.Serialization;

namespace WcfRmsService
{
    [DataContract]
    public class SymbolView
    {
        [DataMember]
        public string Segment { get; set; }
        [DataMember]
        public string Symbol { get; set; }
        [DataMember]
        public string ClientCode { get; set; }
        [DataMember]
        public decimal SpanMargin { get; set; }
        [DataMember]
        public decimal Exposure { get; set; }
    }
}
