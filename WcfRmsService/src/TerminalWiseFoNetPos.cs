/*
 * Holds a derivative net position row for one client and contract, identified by segment,
 * instrument type, symbol, expiry, option type and strike. It carries double quantities, units,
 * values, MTM and Ltp as plain [DataMember] auto-properties.
 */
using System;
using System.Runtime.Serialization;

namespace WcfRmsService
{
    [DataContract]
    public class TerminalWiseFoNetPos
    {
        [DataMember]
        public string Client { get; set; }
        [DataMember]
        public string Segment { get; set; }
        [DataMember]
        public string InstrumentType { get; set; }
        [DataMember]
        public string Symbol { get; set; }
        [DataMember]
        public DateTime ExpiryDate { get; set; }
        [DataMember]
        public string OptionType { get; set; }

        [DataMember]
        public double StrikePrice { get; set; }


        /// <summary>
        /// Quantities here are double, unlike the int quantities in TerminalWiseEqNetPos, and each
        /// Qty has a separate Unit field. The class derives none of the buy, sell and net figures
        /// from each other.
        /// </summary>
        [DataMember]
        public double BuyQty { get; set; }

        [DataMember]
        public double BuyUnit { get; set; }

        [DataMember]
        public double BuyValue { get; set; }

        [DataMember]
        public double SellQty { get; set; }

        [DataMember]
        public double SellUnit { get; set; }

        [DataMember]
        public double SellValue { get; set; }

        [DataMember]
        public double NetQty { get; set; }

        [DataMember]
        public double NetUnit { get; set; }

        [DataMember]
        public double NetValue { get; set; }

        [DataMember]
        public double MTM { get; set; }
        [DataMember]
        public double Ltp { get; set; }
    }
}
