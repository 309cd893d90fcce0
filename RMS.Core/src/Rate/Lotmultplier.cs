/*
 * Turns one data row into a lot size and multiplier record for an exchange and symbol. It
 * registers that record in the shared RMS.Global.Variables.cLotmultiplier map, creating the map on
 * first use.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RMS.Global;


namespace RMS.Rate
{
    public class Lotmultplier
    {
        public Lotmultplier(System.Data.DataRow dr)
        {
            try
            {
                _Exchange = dr["EXCH"].ToString();
                _Symbol = dr["SYMBOL"].ToString();
                _nMktLot = Convert.ToInt32(dr["mktlot"]);
                _nComultipler = Convert.ToDouble(dr["comultiplier"]);

                if (RMS.Global.Variables.cLotmultiplier == null) RMS.Global.Variables.cLotmultiplier = new System.Collections.Concurrent.ConcurrentDictionary<string, Lotmultplier>();

                // The key is exchange and symbol joined with no separator, so EX plus ABC gives
                // EXABC. TryAdd keeps the first object for a key, and later property changes do
                // not re-key it.
                RMS.Global.Variables.cLotmultiplier.TryAdd(_Exchange + _Symbol, this);
            }
            catch (Exception ex)
            { RMS.Logs.LogWriter.Log(ex); }
        }
        #region Variables User By Lotmultplier

        private int _nMktLot;
        private double _nComultipler;
        private string _Exchange;
        private string _Symbol;

        public string Exchange
        {
            get { return _Exchange; }
            set { _Exchange = value; }

        }


        public string Symbol
        {
            get { return _Symbol; }
            set { _Symbol = value; }

        }



        public int Mktlot
        {

            get { return _nMktLot; }
            set { _nMktLot = value; }
        }
        public double Comultiplier
        {
            get { return _nComultipler; }
            set { _nComultipler = value; }
        }
        #endregion


    }
}
