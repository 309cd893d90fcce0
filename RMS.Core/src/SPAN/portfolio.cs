/*
 * Declares private segment and client strings, decimal margin amounts and a string-keyed
 * dictionary of portfolioSymbol entries. Its only constructor is empty, so nothing in this class
 * sets them.
 */
using System;
using System.Collections.Generic;

namespace RMS.SPAN
{
    public class portfolio
    {
        private string _sSegment;
        private string _client;
        private decimal _Span, _Exposure, _nAddLongMargin, _nAddShortMargin, _nSplLongMargin, _nSplShortMargin, _nTenderMargin, _nDeliveryMargin;
        private decimal _nAdd_pre_ExpiryMargin, _Elm_short, _Elm_long, _nFoDeliveryMargin;
        private Dictionary<String, portfolioSymbol> symbols;

        public portfolio() { }
    }
}
