/*
 * Keeps one margin-analysis record per day type, "PREVIOUS" or "CURRENT", in the shared
 * Variables.CMarginAnalysis dictionary, and recalculates and saves the current one. The row
 * constructor loads a stored record and tags it by matching its date against the previous NSEFO
 * business date or the current business date. The date constructor creates a fresh current record.
 * Each constructor registers the instance only if its type key is still free, then calls
 * updaterecord, which makes sure a current entry exists (seeding its available margin from the
 * previous entry) and, for the current record, refreshes prices and margin totals from live rates
 * and net F&O positions. SaveUpdate writes a record to Oracle through a stored procedure unless it
 * is the previous-day one.
 */
using System;
using Oracle.ManagedDataAccess.Client;
using RMS.Global;
using RMS.Logs;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RMS.DataAccess;
using RMS.Masters;

namespace RMS.Reports
{
    public class MarginAnalysis
    {
        /// <summary>
        /// Every field is read by converting the column's text form, so a missing column or an
        /// empty or non-numeric value throws here; columns MrgStFut and MrgStOpt feed the stock
        /// futures and stock options fields.
        /// </summary>
        public MarginAnalysis(DataRow dr)
        {
            _ReportDate = Convert.ToDateTime(dr["ReportDate"].ToString());
            _NiftyFut = Convert.ToDouble(dr["NiftyFut"].ToString());
            _TtlMrgnAvl = Convert.ToDouble(dr["TtlMrgnAvl"].ToString());
            _SPILRate = Convert.ToDouble(dr["SPILRate"].ToString());
            _MrgnNiftyFut = Convert.ToDouble(dr["MrgnNiftyFut"].ToString());
            _MarginInStockFutures = Convert.ToDouble(dr["MrgStFut"].ToString());
            _MarginInStockOptions = Convert.ToDouble(dr["MrgStOpt"].ToString());
            _NiftyCallMargin = Convert.ToDouble(dr["NiftyCallMargin"].ToString());
            _NiftyPutMargin = Convert.ToDouble(dr["NiftyPutMargin"].ToString());
            _Remarks = dr["Remarks"].ToString();
            // If the date matches neither business date, _Type stays null and the record is
            // neither registered nor recalculated; if both dates are equal, PREVIOUS is chosen.
            if (_ReportDate.Date == Variables.PrevBusinessDate["NSEFO"].Date)
            {
                _Type = "PREVIOUS";
            }
            else if (_ReportDate.Date == Variables.BusinessDate.Date)
            {
                _Type = "CURRENT";
            }
            // Registering before calling updaterecord lets its own CURRENT check see this entry; a
            // second row for a type already present is ignored.
            if (_Type != null && !Variables.CMarginAnalysis.ContainsKey(_Type))
            {
                Variables.CMarginAnalysis.TryAdd(_Type, this);
                updaterecord();
            }
        }
        /// <summary>
        /// updaterecord uses this to create today's entry; every figure starts at zero and Remarks
        /// at null until recalculated.
        /// </summary>
        public MarginAnalysis(DateTime date)
        {
            ReportDate = date;
            Type = "CURRENT";
            if (!Variables.CMarginAnalysis.ContainsKey(_Type))
            {
                Variables.CMarginAnalysis.TryAdd(_Type, this);
                updaterecord();
            }
        }
        /// <summary>
        /// Only the previous-day record is held back; CURRENT records and records with a null type
        /// are written.
        /// </summary>
        public void SaveUpdate()
        {
            if (_Type != "PREVIOUS")
                AddUpdateToDatabase();
        }
        #region Properties
        private string _Type;
        /// <summary>
        /// Every setter here and below returns early on an unchanged value, so assigning the same
        /// value has no effect.
        /// </summary>
        public string Type
        {
            get { return _Type; }
            set
            {
                if (_Type == value) return;
                _Type = value;
            }
        }
        private DateTime _ReportDate;
        public DateTime ReportDate
        {
            get { return _ReportDate; }
            set
            {
                if (_ReportDate == value) return;
                _ReportDate = value;
            }
        }
        private string _Remarks;
        public string Remarks
        {
            get { return _Remarks; }
            set
            {
                if (_Remarks == value) return;
                _Remarks = value;
            }
        }
        private double _NiftyFut;
        public double NiftyFut
        {
            get { return _NiftyFut; }
            set
            {
                if (_NiftyFut == value) return;
                _NiftyFut = value;
            }
        }
        private double _TtlMrgnAvl;
        public double TtlMrgnAvl
        {
            get { return _TtlMrgnAvl; }
            set
            {
                if (_TtlMrgnAvl == value) return;
                _TtlMrgnAvl = value;
            }
        }
        private double _SPILRate;
        public double SPILRate
        {
            get { return _SPILRate; }
            set
            {
                if (_SPILRate == value) return;
                _SPILRate = value;
            }
        }
        private double _MrgnNiftyFut;
        public double MrgnNiftyFut
        {
            get { return _MrgnNiftyFut; }
            set
            {
                if (_MrgnNiftyFut == value) return;
                _MrgnNiftyFut = value;
            }
        }
        private double _MarginInStockFutures;
        public double MarginInStockFutures
        {
            get { return _MarginInStockFutures; }
            set
            {
                if (_MarginInStockFutures == value) return;
                _MarginInStockFutures = value;
            }
        }
        private double _MarginInStockOptions;
        public double MarginInStockOptions
        {
            get { return _MarginInStockOptions; }
            set
            {
                if (_MarginInStockOptions == value) return;
                _MarginInStockOptions = value;
            }
        }
        private double _NiftyCallMargin;
        public double NiftyCallMargin
        {
            get { return _NiftyCallMargin; }
            set
            {
                if (_NiftyCallMargin == value) return;
                _NiftyCallMargin = value;
            }
        }
        private double _NiftyPutMargin;
        public double NiftyPutMargin
        {
            get { return _NiftyPutMargin; }
            set
            {
                if (_NiftyPutMargin == value) return;
                _NiftyPutMargin = value;
            }
        }
        #endregion
        /// <summary>
        /// Sends all values to RMSC_GetMarginAnalysis and commits inside the same PL/SQL block; an
        /// exception is logged here and not passed back to SaveUpdate.
        /// </summary>
        private void AddUpdateToDatabase()
        {
            OracleConnection ora = null;
            OracleDataAccess.GetConnection(ref ora);

            try
            {
                OracleCommand Command = new OracleCommand("begin RMSC_GetMarginAnalysis(:ReportDate,:NiftyFut,:TtlMrgnAvl,:SPILRate,:MrgnNiftyFut," +
                    ":MrgStFut,:MrgStOpt,:NiftyCallMargin,:NiftyPutMargin,:Remarks); commit; end;", ora);
                // Numbers and the date are sent as text; the date uses a two-digit day, an
                // abbreviated month name and a four-digit year, and both formats follow the
                // current culture.
                Command.Parameters.Add("ReportDate", OracleDbType.Varchar2).Value = _ReportDate.ToString("dd-MMM-yyyy");
                Command.Parameters.Add("NiftyFut", OracleDbType.Varchar2).Value = _NiftyFut.ToString();
                Command.Parameters.Add("TtlMrgnAvl", OracleDbType.Varchar2).Value = _TtlMrgnAvl.ToString();
                Command.Parameters.Add("SPILRate", OracleDbType.Varchar2).Value = _SPILRate.ToString();
                Command.Parameters.Add("MrgnNiftyFut", OracleDbType.Varchar2).Value = _MrgnNiftyFut.ToString();
                Command.Parameters.Add("MrgStFut", OracleDbType.Varchar2).Value = _MarginInStockFutures.ToString();
                Command.Parameters.Add("MrgStOpt", OracleDbType.Varchar2).Value = _MarginInStockOptions.ToString();
                Command.Parameters.Add("NiftyCallMargin", OracleDbType.Varchar2).Value = _NiftyCallMargin.ToString();
                Command.Parameters.Add("NiftyPutMargin", OracleDbType.Varchar2).Value = _NiftyPutMargin.ToString();
                // A null remark is passed as a database NULL.
                Command.Parameters.Add("Remarks", OracleDbType.Varchar2).Value = (object)_Remarks ?? DBNull.Value;
                Command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
            }
            LogWriter.UpdateStatusMessage("MarginAnalysis Updated Sucessfully");
        }
        /// <summary>
        /// A static lock is shared by every instance, so recalculations run one at a time; C# locks
        /// are reentrant, so the nested call reached through the constructor at 207 on the same
        /// thread does not block.
        /// </summary>
        private static readonly object sy2 = new object();
        public void updaterecord()
        {
            lock (sy2)
            {
                try
                {
                    // With no current-day entry yet, the available margin is carried over from the
                    // previous day onto today's newly created entry.
                    if (!Variables.CMarginAnalysis.ContainsKey("CURRENT"))
                    {
                        // Constructing it registers it under CURRENT and runs updaterecord on it,
                        // which fills the live figures; only TtlMrgnAvl is then copied from the
                        // previous record.
                        MarginAnalysis currentAnalysis = new MarginAnalysis(Variables.BusinessDate);
                        if (Variables.CMarginAnalysis.ContainsKey("PREVIOUS"))
                        {
                            currentAnalysis.TtlMrgnAvl = Variables.CMarginAnalysis["PREVIOUS"].TtlMrgnAvl;
                        }
                        currentAnalysis.Type = "CURRENT";
                        if(Variables.CMarginAnalysis == null)
                        {
                            Variables.CMarginAnalysis = new System.Collections.Concurrent.ConcurrentDictionary<string, RMS.Reports.MarginAnalysis>();
                        }
                        if (!Variables.CMarginAnalysis.ContainsKey(currentAnalysis.Type))
                        {
                            Variables.CMarginAnalysis.TryAdd(currentAnalysis.Type, this);
                        }
                    }

                    // A PREVIOUS record keeps the values it was loaded with.
                    if (Type == "CURRENT")
                    {
                        // A missing rate key throws KeyNotFoundException, caught below, which
                        // leaves this figure and all later ones at their old values.
                        NiftyFut = Variables.cNSEFORateSymbol["FUTIDXNIFTY" + Variables.CurrentExpiry + "FX0.00"].Ltp;
                        
                        SPILRate = Variables.cNSEEQRateSymbol["SUNPHARMAEQ"].Ltp;

                        // The inner join drops positions whose client has no client-master entry.
                        // Positions are grouped per contract across all clients, NetQty is summed
                        // and then made absolute, so +100 and -40 on one contract give 60;
                        // MarginPerLot and LotSize take the group's largest value.
                        var ret = Variables.cFONETPositiondtrng.Values.Join(Variables.cClientMaster.Values, ml => ml.Client, c => c.ClientCode, (ml, c) => new { ml, c })
                            .GroupBy(a => new { a.ml.Segment, a.ml.InstrumentType, a.ml.Symbol, a.ml.ExpiryDate, a.ml.StrikePrice, a.ml.OptionType }, a => a.ml)
                            .Select(g => new
                            {
                                Segment = g.Key.Segment,
                                InstrumentType = g.Key.InstrumentType,
                                Symbol = g.Key.Symbol,
                                ExpiryDate = g.Key.ExpiryDate,
                                StrikePrice = g.Key.StrikePrice,
                                OptionType = g.Key.OptionType,
                                NetQty = Math.Abs(g.Sum(x => x.NetQty)),
                                MarginPerLot = g.Max(x => x.MarginPerLot),
                                LotSize = g.Max(x => x.LotSize)
                            })
                            .ToList();

                        // Each margin sums lots times margin per lot over matching contracts; for
                        // NetQty 150, LotSize 50 and MarginPerLot 90000 it is 3 × 90000 = 270000.
                        // Rows with a zero lot size are skipped so the division never uses zero.
                        // This total accepts any instrument type whose symbol is NIFTY with option
                        // type FX.
                        MrgnNiftyFut = ret.Where(x => x.Symbol == "NIFTY" && x.NetQty != 0 && x.OptionType == "FX" && x.LotSize != 0).Sum(x => x.NetQty / x.LotSize * x.MarginPerLot);
                        // Stock futures exclude the NIFTY symbol and need option type FX; stock
                        // options below need any option type other than FX.
                        MarginInStockFutures = ret.Where(x => x.InstrumentType == "FUTSTK" && x.Symbol != "NIFTY" && x.OptionType == "FX" && x.NetQty != 0 && x.LotSize != 0).Sum(x => x.NetQty / x.LotSize * x.MarginPerLot);
                        MarginInStockOptions = ret.Where(x => x.InstrumentType == "OPTSTK" && x.Symbol != "NIFTY" && x.OptionType != "FX" && x.NetQty != 0 && x.LotSize != 0).Sum(x => x.NetQty / x.LotSize * x.MarginPerLot);
                        // NIFTY index options are split into calls (CE) here and puts (PE) on the
                        // next line.
                        NiftyCallMargin = ret.Where(x => x.Symbol == "NIFTY" && x.InstrumentType == "OPTIDX" && x.OptionType == "CE" && x.NetQty != 0 && x.LotSize != 0).Sum(x => x.NetQty / x.LotSize * x.MarginPerLot);
                        NiftyPutMargin = ret.Where(x => x.Symbol == "NIFTY" && x.InstrumentType == "OPTIDX" && x.OptionType == "PE" && x.NetQty != 0 && x.LotSize != 0).Sum(x => x.NetQty / x.LotSize * x.MarginPerLot);
                    }
                }
                catch (Exception ex)
                {
                    // Figures assigned before the failure keep their new values; the lock is still
                    // released when the block exits.
                    LogWriter.Log(ex);
                }
            }
        }
    }
}
