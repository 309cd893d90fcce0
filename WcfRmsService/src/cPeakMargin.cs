using System.Runtime.Serialization;

namespace WcfRmsService
{
    /// <summary>
    /// Peak margin row per client and segment (from PeakMarginClient), or one status row.
    /// </summary>
    [DataContract]
    public class cPeakMargin
    {
        [DataMember] public string Client { get; set; }
        [DataMember] public string Segment { get; set; }
        [DataMember] public string LastTradeTime { get; set; }
        [DataMember] public string PeakMarginTradeTime { get; set; }
        [DataMember] public double CurrentMargin { get; set; }
        [DataMember] public double PeakMargin { get; set; }
    }
}
