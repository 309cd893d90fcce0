/*
 * Holds one client, segment and symbol line of a margin report as a WCF data contract. It mixes
 * double MTM and VaR values with decimal span, exposure and total margin, so callers who sum
 * across them must convert.
 */
using System;
using System.Runtime.Serialization;

namespace WcfRmsService
{
    [DataContract]
    public class RmsMarginReport
    {
        [DataMember]
        public string Client { get; set; }
        [DataMember]
        public string Segment { get; set; }
        [DataMember]
        public string Symbol { get; set; }
        [DataMember]
        public string Series { get; set; }
        [DataMember]
        public double VarMargin { get; set; }
        [DataMember]
        public double CashMtm { get; set; }
        [DataMember]
        public decimal Span { get; set; }
        [DataMember]
        public decimal ExpMargin { get; set; }
        [DataMember]
        public decimal TotalMargin { get; set; }
        [DataMember]
        public double Fomtm { get; set; }
        [DataMember]
        public double OptMtm { get; set; }
        [DataMember]
        public int NETQTY { get; set; }
        [DataMember]
        public int Mwpl { get; set; }
        [DataMember]
        public int Tmopl { get; set; }
        [DataMember]
        public int Tmpl { get; set; }
        private int _tmoi;
        /// <summary>
        /// The getter turns a stored 0 into 1. An unset or zero-assigned value reads back, and
        /// serializes, as 1, so a 0 never round-trips through this member.
        /// </summary>
        [DataMember]
        public int tmOi{get{if(_tmoi==0)return 1;else return _tmoi;} set{_tmoi=value;}}

        [DataMember]
        public decimal NOV { get; set; }
    }
}
