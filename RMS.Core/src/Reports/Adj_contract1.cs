/*
 * Loads the same row shape as Adj_contract but registers it in a separate dictionary,
 * Variables.cAdjContracts1, keyed by segment plus symbol, so the two sets of rows stay apart.
 */
using System;
using System.Collections.Generic;

using System.Data;

using RMS.Logs;
using RMS.Global;


namespace RMS.Reports
{
    public class Adj_contract1
    {
        DateTime _Efectivedate;
        string _Segment;
        string _Symbol;
        decimal _AdjFactor;
        string _Adj_type;


        /// <summary>
        /// A conversion failure, such as a DBNull date or a non-numeric factor, is logged and keeps
        /// the object out of the dictionary; for a repeated segment and symbol, the first object
        /// registered stays.
        /// </summary>
        public Adj_contract1(DataRow dr)
        {
            try
            {
                _Efectivedate = Convert.ToDateTime(dr["EFDATE"]);
                _Segment = dr["SEGMENT"].ToString();
                _Symbol = dr["SYMBOL"].ToString();
                _AdjFactor = Convert.ToDecimal(dr["ADJFACTOR"]);
                _Adj_type = dr["ADJ_TYPE"].ToString();

                if (Variables.cAdjContracts1 == null)
                    Variables.cAdjContracts1 = new System.Collections.Concurrent.ConcurrentDictionary<string, Adj_contract1>();

                // The key is the two strings joined with nothing between them; for example,
                // segment NSE and symbol ABC give NSEABC.
                Variables.cAdjContracts1.TryAdd(_Segment + _Symbol, this);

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


    }
}
