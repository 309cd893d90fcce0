/*
 * Loads one symbol adjustment row that maps Symbol to ToSymbol with a factor and a type, and
 * registers it in Variables.cAdjsymbolClose. The key is segment plus the target symbol rather than
 * the source symbol, so lookups go by the new symbol.
 */
using System;
using System.Collections.Generic;

using System.Data;

using RMS.Logs;
using RMS.Global;


namespace RMS.Reports
{
    public class Adj_Symbolclose
    {
        DateTime _Efectivedate;
        string _Segment;
        string _Symbol;
        string _ToSymbol;
        decimal _AdjFactor;
        string _Adj_type;


        /// <summary>
        /// The row needs a TOSYMBOL column as well as the columns Adj_contract reads; if any read
        /// or conversion throws, the error is logged and the object is not registered.
        /// </summary>
        public Adj_Symbolclose(DataRow dr)
        {
            try
            {
                _Efectivedate = Convert.ToDateTime(dr["EFDATE"]);
                _Segment = dr["SEGMENT"].ToString();
                _Symbol = dr["SYMBOL"].ToString();
                _ToSymbol = dr["TOSYMBOL"].ToString();
                _AdjFactor = Convert.ToDecimal(dr["ADJFACTOR"]);
                _Adj_type = dr["ADJ_TYPE"].ToString();

                if (Variables.cAdjsymbolClose == null)
                    Variables.cAdjsymbolClose = new System.Collections.Concurrent.ConcurrentDictionary<string, Adj_Symbolclose>();

                // For example, segment NSE with SYMBOL OLD and TOSYMBOL NEW registers under
                // NSENEW; a second row with the same segment and target is dropped by TryAdd.
                Variables.cAdjsymbolClose.TryAdd(_Segment + _ToSymbol, this);
           
            }

            catch (Exception ex) { LogWriter.Log(ex); }
        }

        public string Adj_type
        {
            get { return _Adj_type; }
            set
            {
                if (_Adj_type == value)
                    return;
                _Adj_type = value;
            }
        }

        public DateTime Efectivedate
        {
            get { return _Efectivedate; }
            set
            {
                if (_Efectivedate == value)
                    return;
                _Efectivedate = value;
            }
        }

        public string Segment
        {
            get { return _Segment; }
            set
            {
                if (_Segment == value)
                    return;
                _Segment = value;
            }
        }

        public string Symbol
        {
            get { return _Symbol; }
            set
            {
                if (_Symbol == value)
                    return;
                _Symbol = value;
            }
        }
        public decimal AdjFactor
        {
            get { return _AdjFactor; }
            set
            {
                if (_AdjFactor == value)
                    return;
                _AdjFactor = value;
            }
        }
        public string ToSymbol
        {
            get { return _ToSymbol; }
            // Changing ToSymbol after construction does not move the dictionary entry, which keeps
            // its original key.
            set
            {
                if (_ToSymbol == value)
                    return;
                _ToSymbol = value;
            }
        }
       
    }
}
