/*
 * Declares private per-contract fields: segment, client, symbol, instrument and option type, a
 * double strike, an expiry, net quantity, price and multiplier. The only constructor is empty.
 */
using System;
using RMS.Logs;

namespace RMS.SPAN
{
    public class portfolioSymbolContract
    {
        private string _sSegment;
        private string _client;
        private string _Symbol;
        private string _InstrumentType;
        private string _OptionType;
        private double _StrikePrice;
        private DateTime _Expirydate;
        private decimal _NetQty;
        private decimal _Price;
        private decimal _Multiplyer;

        public portfolioSymbolContract() { }

    }
}
