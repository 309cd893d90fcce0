/*
 * Describes one scrip, using public [DataMember] fields rather than properties. ExpiryDate is a
 * DateTime and stays DateTime.MinValue when it is not set.
 */
using System;
using System.Runtime.Serialization;

namespace WcfRmsService
{
    [DataContract]
    public class ScripDetail
    {
        [DataMember]
        public int TokenNo;
        [DataMember]
        public int AssetToken;
        [DataMember]
        public string Symbol;
        [DataMember]
        public string Series;
        [DataMember]
        public string ISIN;
        [DataMember]
        public string ISINName;
        [DataMember]
        public DateTime ExpiryDate;
        [DataMember]
        public string InstrumentType;
        /// <summary>
        /// StrikePrice and LTP are double and default to 0 when they are not set.
        /// </summary>
        [DataMember]
        public double StrikePrice;
        [DataMember]
        public string OptionType;
        [DataMember]
        public double LTP;

    }
}
