/*
 * Turns a data row into a charge entry and registers each new instance in the process-wide
 * Variables.cChargeMaster dictionary, so building instances is what fills that shared lookup. The
 * dictionary is created on first use. The key is TempId followed directly by ChargeDec, and both
 * string properties read back as empty rather than null.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using RMS.Logs;
using RMS.Global;

namespace RMS.Masters
{
    public class ChargeMaster
    {
        private string _TempId;
        private string _ChargeDec;
        private Double _Charges;

        public ChargeMaster(DataRow dr)
        {
            try
            {
               TempId = dr["TEMPID"].ToString();
               ChargeDec = dr["CHARGEDESC"].ToString();
               Charges= Convert.ToDouble(dr["CHARGES"].ToString());
                if (Variables.cChargeMaster == null)
                {
                    Variables.cChargeMaster = new ConcurrentDictionary<string, ChargeMaster>();
                }
                try
                {
                    // TryAdd returns false when the key already exists, so the first instance for
                    // a key stays and later ones are dropped without error. For TempId "T1" and
                    // ChargeDec "Fee", the key is "T1Fee".
                    Variables.cChargeMaster.TryAdd(TempId +ChargeDec , this); 
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(this, ex);
                }
           
        }
            catch (Exception ex)
            {
               LogWriter.Log(ex);
            }

        }
        public string TempId 
        {
            get 
            { 
                if (_TempId == null)
                {
                    return "";
                }
                return _TempId; 
            }
            set 
            {
                if (_TempId == value)
                {
                    return;
                }
                _TempId = value;
            }
        }
        public string ChargeDec
        {
            get
            {
                if (_ChargeDec == null)
                {
                    return "";
                }
                return _ChargeDec;
            }
            set
            {
                if (_ChargeDec == value)
                {
                    return;
                }
                _ChargeDec = value;
            }
        }
        public Double Charges
        {
            get
            {
               
                return _Charges ;
            }
            set
            {
                if (_Charges == value)
                {
                    return;
                }
                _Charges = value;
            }
        }
    }
}
