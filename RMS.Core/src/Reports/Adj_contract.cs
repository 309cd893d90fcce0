/*
 * Loads one contract adjustment row (effective date, segment, symbol, factor and type) and
 * registers the object in the shared Variables.cAdjContracts dictionary, keyed by segment plus
 * symbol, so other code can look it up after the rows are read.
 */
using System;
using System.Collections.Generic;

using System.Data;

using RMS.Logs;
using RMS.Global;


namespace RMS.Reports
{
    public class Adj_contract
    {
        DateTime _Efectivedate;
        string _Segment;
        string _Symbol;
        decimal _AdjFactor;
        string _Adj_type;


        /// <summary>
        /// The columns are read first and the object is added to the dictionary last, so a row
        /// whose date or factor cannot be converted is logged and never registered. TryAdd keeps
        /// the first object for a key, so a later row with the same segment and symbol is left out.
        /// </summary>
        public Adj_contract(DataRow dr)
        {
            try
            {
                _Efectivedate = Convert.ToDateTime(dr["EFDATE"]);
                _Segment = dr["SEGMENT"].ToString();
                _Symbol = dr["SYMBOL"].ToString();
                _AdjFactor = Convert.ToDecimal(dr["ADJFACTOR"]);
                _Adj_type = dr["ADJ_TYPE"].ToString() ;

                if (Variables.cAdjContracts == null)
                    Variables.cAdjContracts = new System.Collections.Concurrent.ConcurrentDictionary<string,Adj_contract>();

                Variables.cAdjContracts.TryAdd(_Segment+_Symbol, this);
                
            }

            catch (Exception ex) { LogWriter.Log(ex); }
        }

        public string Adj_type
        {
            get { return _Adj_type; }
            // The equality check only skips a redundant assignment; no event or other side effect
            // follows in either case.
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
    
    
    }
}
