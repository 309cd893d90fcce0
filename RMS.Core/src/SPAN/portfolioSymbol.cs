/*
 * Has the same fields as portfolio, plus a _Symbol string. Its dictionary holds
 * portfolioSymbolContract entries, so it sits between portfolio and the contract level. Its only
 * constructor is empty.
 */
using System;
using System.Collections.Generic;

namespace RMS.SPAN
{
    public class portfolioSymbol
    {
        private string _sSegment;
        private string _client;
        private string _Symbol;
        private decimal _Span, _Exposure, _nAddLongMargin, _nAddShortMargin, _nSplLongMargin, _nSplShortMargin, _nTenderMargin, _nDeliveryMargin;
        private decimal _nAdd_pre_ExpiryMargin, _Elm_short, _Elm_long, _nFoDeliveryMargin;
        private Dictionary<String, portfolioSymbolContract> contracts;

        public portfolioSymbol() { }
    }

}
