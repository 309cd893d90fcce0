/*
 * Turns one comma-separated BSE commodity trade line, or a position DataRow, into a trade object
 * and posts it into shared net-position dictionaries held in Global.Variables. The string
 * constructor parses fields by position and fills derived codes. For a trade dated on the business
 * date, it adds the trade to cBSECOMTrade and calls AddToNetPosition. AddToNetPosition builds one
 * key from contract and client, creates a position the first time that key is seen, copies
 * contract data from cBSECOMRateSymbol when a rate is found, and then calls AddTrade. The
 * peak-margin methods do the same for the peak dictionaries, and ModiFyTrade posts a trade twice
 * to move it to another client.
 */
using RMS.Global;
using RMS.Reports;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace RMS.Trades
{
   /// <summary>
   /// Declares no trade fields of its own beyond the two date formats; the trade properties and the
   /// helpers it calls, such as Provider, UpdateTrade, PS03Position and the CreateNewNetPosition
   /// family, are inherited from FOTradeBase.
   /// </summary>
   public  class BSECOMTrade : FOTradeBase
    {
      /// <summary>
      /// Full timestamp format used for the trade, modify and order times. Only the string
      /// constructor sets it, so it stays null on objects built any other way.
      /// </summary>
      string _BSECOMDateFormat = null;
      /// <summary>
      /// Date-only format used for the expiry field.
      /// </summary>
      string _BSECOMDateFormat1 = null;

      /// <summary>
      /// Leaves every field at its default and posts nothing, so a caller must fill the trade and
      /// call a posting method itself.
      /// </summary>
      public BSECOMTrade()
      {

      }

      /// <summary>
      /// Parses the line and, when the trade date equals the business date, posts it. The fields
      /// read need at least 35 comma-separated values, or 36 when a client code is built from field
      /// 35. A shorter line throws, the outer catch logs it, and the partly filled object is
      /// neither listed nor posted.
      /// </summary>
      public BSECOMTrade(string sTrade)
      {
          try
          {
              _BSECOMDateFormat = "dd-MMM-yyyy HH:mm:ss";
              _BSECOMDateFormat1 = "dd-MMM-yyyy";

              // Plain split on commas: every index below assumes that no field itself contains a
              // comma.
              string[] sArr = sTrade.Split(',');

              this.Segment = "BSECOM";
              this.TradeNo = sArr[0].Trim();
              this.TradeStatus = sArr[1].Trim();
              this.Symbol = sArr[4].Trim();
            
              // Expiry must match dd-MMM-yyyy exactly under the inherited Provider. Any other text
              // throws, which stops the constructor before anything is posted.
              this.ExpiryDate = DateTime.ParseExact(sArr[5].Trim(), _BSECOMDateFormat1 , Provider);
              // A blank strike becomes 0, so the strike part of a futures key reads 0.0000.
              if (sArr[7].Trim() == "")
              {
                  this.StrikePrice = 0.00;
              }
              else
              {
                  this.StrikePrice = Convert.ToDouble(sArr[7].Trim());
              }
              this.InstrumentType = sArr[3].Trim();
              // A blank option type becomes FX. The SMS text and the PS03 rate override in
              // AddToNetPosition treat FX as the non-option case.
              if (sArr[8].Trim().Length > 0)
              {
                  this.OptionType = sArr[8].Trim();
              }
              else
              {
                  this.OptionType = "FX";
              }
              this.MarketRate = Convert.ToDouble(sArr[17].Trim());

              // UserID and Branch are both read from field 13.
              this.UserID = sArr[13].Trim();
              this.Branch = sArr[13].Trim();

              // Field 15 gives the side. A 1 keeps the quantity positive and a 2 negates it, so
              // side 2 with quantity 10 gives -10. Any other code leaves Quantity unchanged.
              if (sArr[15].Trim() == "1")
              {
                  this.Quantity = Convert.ToInt32(sArr[16].Trim());
              }
              else if (sArr[15].Trim() == "2")
              {
                  this.Quantity = Convert.ToInt32(sArr[16].Trim()) * -1;
              }

              if (sArr[18].Trim() == "C")
              {
                  this.Pro = "1";
              }
              else if (sArr[18] == "P")
              {
                  this.Pro = "2";
              }
              else if (sArr[18] == "I")
              {
                  this.Pro = "1";
              }
              else this.Pro = "3";

              
              // Original client code as sent. It keys the exchange positions in AddToNetPosition
              // and the EXPEAK dictionary.
              this.OrgClientCode = sArr[19].Trim();

              // Field 24 is parsed twice: once for the calendar date that drives the business-date
              // test below, and once for the HH:mm:ss time text.
              this.TradeDate = DateTime.ParseExact(sArr[24].Trim(), _BSECOMDateFormat, Provider).Date;
              this.TradeTime = DateTime.ParseExact(sArr[24].Trim(), _BSECOMDateFormat, Provider).ToString("HH:mm:ss");
            // Modify time and order time keep only the time-of-day text. The date part of fields
            // 25 and 29 is dropped.
            this.ModifyTime = DateTime.ParseExact(sArr[25].Trim(), _BSECOMDateFormat, Provider).ToString("HH:mm:ss");

              
              this.OrderNo = sArr[26].Trim();
              this.TrnSource = "NORMAL";
              this.OrderTime = DateTime.ParseExact(sArr[29].Trim(), _BSECOMDateFormat, Provider).ToString("HH:mm:ss");
              this.CTCLID = sArr[34].Trim();
              this.Settlerid = sArr[21].Trim();
              this.TmCode = sArr[22].Trim();
              
              // When parameter CM is Y and field 19 is blank, a client code is built as TmCode, an
              // underscore, then fields 34 and 35. For example, TmCode 123, CTCLID 456 and field
              // 35 value 7 give 123_4567. The value is in place before UpdateClientCodeinTrade
              // runs.
              if(Global.Variables.para["CM"] == "Y")
              { 
              if (OrgClientCode == string.Empty || OrgClientCode == "")
              {
                  OrgClientCode = TmCode + "_" + sArr[34].Trim() + sArr[35].Trim();
              }
              }

              // Called only after OrgClientCode is settled and before any posting.
              UpdateClientCodeinTrade();

              // Set again after UpdateClientCodeinTrade, so any value that call leaves does not
              // carry into posting. With NORMAL, AddToNetPosition takes the exchange and
              // day-trading branches and skips the PS03 branch.
              this.TrnSource = "NORMAL";
              // Creates the shared trade list on first use so the Add below never sees null.
              if (Global.Variables.cBSECOMTrade == null)
              {
                  Global.Variables.cBSECOMTrade = new List<BSECOMTrade>();
              }
              // Separate try, so a failure while posting is logged here rather than by the outer
              // catch. By then the trade may already be in cBSECOMTrade and in some positions.
              try
              {
                  // Only trades dated on the business date are listed and posted. Trades from
                  // other days are parsed and then dropped.
                  if (this.TradeDate.Date == Global.Variables.BusinessDate.Date)
                  {
                      // UpdateTrade and GetSegment run before AddToNetPosition, so the position
                      // keys and the segment lookup for SMS use whatever Segment they leave. The
                      // trade joins cBSECOMTrade before its positions exist.
                      UpdateTrade();
                      Global.Variables.cBSECOMTrade.Add(this);
                      GetSegment();
                      AddToNetPosition();
                      if (Global.Variables.cSegmentInfo[this.Segment].SMSOFTRADEREQ == "Y" && Global.Variables.para["SMSBATCHTIME"] == "N")
                      {
                          SendSms(Symbol + " " + ExpiryDate.ToString("MMM-yyyy") + " " + (OptionType != "FX" ? OptionType + StrikePrice.ToString() : "") + (Quantity > 0 ? "(+)" : "(-)") + " " + Math.Abs(Quantity).ToString() + "@" + MarketRate.ToString());
                      }
                  }
              }
              catch (Exception ex)
              {
                  Logs.LogWriter.WriteLog(this, ex);
              }
          }
          catch (Exception ex)
          {
              Logs.LogWriter.WriteLog(this, ex);
          }
      }

        /// <summary>
        /// Builds a trade from a DataRow through PS03Position and posts it straight away, with no
        /// business-date check and without adding it to cBSECOMTrade. The branch taken in
        /// AddToNetPosition depends on the TrnSource that PS03Position leaves.
        /// </summary>
        public BSECOMTrade(DataRow dr)
        {
            try
            {
                PS03Position(dr);
                UpdateClientCodeinTrade();
                AddToNetPosition();
            }
            catch (Exception ex)
            {
                Logs.LogWriter.Log(ex);
            }
        }


        /// <summary>
        /// Posts this trade into up to four position dictionaries: the client position for every
        /// trade, the brought-forward one for PS03, and the exchange and day-trading ones for
        /// NORMAL. Each dictionary creates its position on first use of a key and then calls
        /// AddTrade. Errors in any step are logged, and later steps are skipped.
        /// </summary>
        private void AddToNetPosition()
        { 
            RMS.Rate.BSECOMRate objBSECOMRate = null;
            FONETPosition objFONETPosition = null;
            FONETPosition objFONETPositionEx = null;
            FONETPosition objFONETPositionBf = null;
            FONETPosition objFONETPositiondtrng = null;
            try
            {
                // Stores the client master record in the inherited clnt. A missing client leaves
                // clnt at its default, and posting goes on.
                Global.Variables.cClientMaster.TryGetValue(this.ClientCode, out clnt);
                // Creates each shared dictionary on first use so the lookups below never see null.
                if (Global.Variables.cFONETPosition == null)
                {
                    Global.Variables.cFONETPosition = new ConcurrentDictionary<string, FONETPosition>();
                }
                if (Global.Variables.cFONETBFPosition == null)
                {
                    Global.Variables.cFONETBFPosition = new ConcurrentDictionary<string, FONETPosition>();
                }
                if (Global.Variables.cFONETPositionExchange == null)
                {
                    Global.Variables.cFONETPositionExchange = new ConcurrentDictionary<string, FONETPosition>();
                }
                if (Global.Variables.cFONETPositiondtrng == null)
                {
                    Global.Variables.cFONETPositiondtrng = new ConcurrentDictionary<string, FONETPosition>();
                }
                // The client key joins ClientCode, InstrumentType, Symbol, the expiry as ddMMyyyy,
                // OptionType, the strike with four decimals and Segment, with no separators. For
                // example, C1, FUT, GOLD, the expiry, FX, 0 and BSECOM give C1FUTGOLD, then the
                // expiry digits, then FX0.0000BSECOM. The rate key is the same string without the
                // client and segment parts.
                Global.Variables.cFONETPosition.TryGetValue(this.ClientCode + this.InstrumentType + this.Symbol + this.ExpiryDate.ToString("ddMMyyyy") + this.OptionType + this.StrikePrice.ToString("0.0000") + this.Segment, out objFONETPosition);
                if (objFONETPosition == null)
                {
                    CreateNewNetPosition(ref objFONETPosition);
                    if (Global.Variables.cBSECOMRateSymbol != null)
                    {
                         Global.Variables.cBSECOMRateSymbol.TryGetValue(this.InstrumentType + this.Symbol + this.ExpiryDate.ToString("ddMMyyyy") + this.OptionType + this.StrikePrice.ToString("0.0000"), out objBSECOMRate);
                    }

                    // A new position is stored and takes the trade even when no contract rate is
                    // found yet; it then only lacks prices until a later trade tags the rate.
                    if (objBSECOMRate != null)
                    {
                        // For a PS03 trade on a new position, MarketRate is replaced by the rate's
                        // previous close in two cases: when average-rate positions are off, or
                        // when both average flags are on and the contract is FX. Otherwise the
                        // trade keeps its own rate. This runs before AddTrade, so the position
                        // books the replaced price.
                        if (this.TrnSource == "PS03")
                        {
                            if (Variables.NetPositionAvgRate == false)
                            {
                                this.MarketRate = objBSECOMRate.PreclosePrice;
                            }
                            else if (Variables.NetPositionAvgRate == true && Variables.NetOpPositionAvgRate == true && this.OptionType == "FX")
                            {
                                this.MarketRate = objBSECOMRate.PreclosePrice;
                            }
                        }
                        objFONETPosition.Comultiplier = objBSECOMRate.Comultipler;
                        objFONETPosition.LotSize = objBSECOMRate.MktLot;
                        objFONETPosition.Ltp = objBSECOMRate.Ltp;
                        objFONETPosition.PreLtp = objBSECOMRate.PreclosePrice;
                        objFONETPosition.PositionType = "NORMAL";

                        // Lot size and multiplier are also copied onto the trade itself.
                        this.LotSize = objBSECOMRate.MktLot;
                        this.CoMultiplier = objBSECOMRate.Comultipler;
                    }
                    Global.Variables.cFONETPosition.TryAdd(this.ClientCode + this.InstrumentType + this.Symbol + this.ExpiryDate.ToString("ddMMyyyy") + this.OptionType + this.StrikePrice.ToString("0.0000") + this.Segment, objFONETPosition);
                    objFONETPosition.AddTrade(this, Exchange);
                    if (objBSECOMRate != null)
                    {
                        objFONETPosition.TagBSECOMRate(ref objBSECOMRate);
                    }
                }
                else
                {
                    // For an existing position, the trade takes lot size and multiplier from the
                    // position, and no MarketRate override applies. A rate is looked up and tagged
                    // only if the position has none yet, so a position created without a rate
                    // picks one up on a later trade.
                    this.LotSize = objFONETPosition.LotSize;
                    this.CoMultiplier = objFONETPosition.Comultiplier;
                    objFONETPosition.PositionType = "NORMAL";
                    if (objFONETPosition._bsecomrate == null)
                    {
                        if (Global.Variables.cBSECOMRateSymbol != null)
                        {
                            if (Global.Variables.cBSECOMRateSymbol.TryGetValue(this.InstrumentType + this.Symbol + this.ExpiryDate.ToString("ddMMyyyy") + this.OptionType + this.StrikePrice.ToString("0.0000"), out objBSECOMRate))
                            {
                                objFONETPosition.TagBSECOMRate(ref objBSECOMRate);
                            }
                        }
                    }
                    objFONETPosition.AddTrade(this, Exchange);
                }
                // PS03 trades are also posted to the brought-forward dictionary under the same key
                // as the client position. The rate found by the client step is reused and looked
                // up again only if that step left it null.
                if (this.TrnSource == "PS03")
                {
                    Global.Variables.cFONETBFPosition.TryGetValue(this.ClientCode + this.InstrumentType + this.Symbol + this.ExpiryDate.ToString("ddMMyyyy") + this.OptionType + this.StrikePrice.ToString("0.0000") + this.Segment, out objFONETPositionBf);
                    if (objFONETPositionBf == null)
                    {
                        if (objBSECOMRate == null && Global.Variables.cBSECOMRateSymbol != null)
                        {
                            Global.Variables.cBSECOMRateSymbol.TryGetValue(this.InstrumentType + this.Symbol + this.ExpiryDate.ToString("ddMMyyyy") + this.OptionType + this.StrikePrice.ToString("0.0000"), out objBSECOMRate);
                        }
                        // Unlike the other dictionaries, a new brought-forward position is created
                        // only when a rate exists. Without one, the trade is not posted here at
                        // all.
                        if (objBSECOMRate != null)
                        {
                            CreateNewNetPosition(ref objFONETPositionBf);
                            // Same PreclosePrice override as for the client position. It is
                            // applied again here because the client step may have found an
                            // existing position and skipped it.
                            if (Variables.NetPositionAvgRate == false)
                            {
                                this.MarketRate = objBSECOMRate.PreclosePrice;
                            }
                            else if (Variables.NetPositionAvgRate == true && Variables.NetOpPositionAvgRate == true && this.OptionType == "FX")
                            {
                                this.MarketRate = objBSECOMRate.PreclosePrice;
                            }
                            objFONETPositionBf.Comultiplier = objBSECOMRate.Comultipler;
                            objFONETPositionBf.LotSize = objBSECOMRate.MktLot;
                            objFONETPositionBf.Ltp = objBSECOMRate.Ltp;
                            objFONETPositionBf.PreLtp = objBSECOMRate.PreclosePrice;
                            objFONETPositionBf.PositionType = "PS03";
                            Global.Variables.cFONETBFPosition.TryAdd(this.ClientCode + this.InstrumentType + this.Symbol + this.ExpiryDate.ToString("ddMMyyyy") + this.OptionType + this.StrikePrice.ToString("0.0000") + this.Segment, objFONETPositionBf);
                            objFONETPositionBf.AddTrade(this, Exchange);
                            if (objBSECOMRate != null)
                            {
                                objFONETPositionBf.TagBSECOMRate(ref objBSECOMRate);
                            }
                        }
                    }
                    else
                    {
                        // The position type is rewritten to PS03 on every brought-forward trade,
                        // as NORMAL is for the client position.
                        objFONETPositionBf.PositionType = "PS03";
                        if (objFONETPositionBf._bsecomrate == null)
                        {
                            if (Global.Variables.cBSECOMRateSymbol != null)
                            {
                                if (Global.Variables.cBSECOMRateSymbol.TryGetValue(this.InstrumentType + this.Symbol + this.ExpiryDate.ToString("ddMMyyyy") + this.OptionType + this.StrikePrice.ToString("0.0000"), out objBSECOMRate))
                                {
                                    objFONETPositionBf.TagBSECOMRate(ref objBSECOMRate);
                                }
                            }
                        }
                        objFONETPositionBf.AddTrade(this, Exchange);
                    }
                }
                // NORMAL trades feed two more views. A TrnSource that is neither PS03 nor NORMAL
                // reaches only the client position.
                if (this.TrnSource == "NORMAL")
                {
                    {
                        // Keyed by OrgClientCode instead of ClientCode, so trades of different
                        // clients that share one original code net together in one exchange
                        // position.
                        Global.Variables.cFONETPositionExchange.TryGetValue(this.OrgClientCode + this.InstrumentType + this.Symbol + this.ExpiryDate.ToString("ddMMyyyy") + this.OptionType + this.StrikePrice.ToString("0.0000") + this.Segment, out objFONETPositionEx);
                        if (objFONETPositionEx == null)
                        {
                            if (Global.Variables.cBSECOMRateSymbol != null)
                            {
                                Global.Variables.cBSECOMRateSymbol.TryGetValue(this.InstrumentType + this.Symbol + this.ExpiryDate.ToString("ddMMyyyy") + this.OptionType + this.StrikePrice.ToString("0.0000"), out objBSECOMRate);
                            }
                            // The exchange position is created and posted even when no rate is
                            // found; the rate's prices are copied and tagged only when it is.
                            CreateNewNetPositionEx(ref objFONETPositionEx);
                            // Each view stamps its own type: NORMAL for client, PS03 for
                            // brought-forward, EXPOS for exchange, DTRNGT for day-trading. Here
                            // the rate is tagged before AddTrade, while the client and day-trading
                            // views tag it after.
                            objFONETPositionEx.PositionType = "EXPOS";
                            if (objBSECOMRate != null)
                            {
                                objFONETPositionEx.Comultiplier = objBSECOMRate.Comultipler;
                                objFONETPositionEx.LotSize = objBSECOMRate.MktLot;
                                objFONETPositionEx.Ltp = objBSECOMRate.Ltp;
                                objFONETPositionEx.PreLtp = objBSECOMRate.PreclosePrice;
                                objFONETPositionEx.TagBSECOMRate(ref objBSECOMRate);
                            }
                            Global.Variables.cFONETPositionExchange.TryAdd(this.OrgClientCode + this.InstrumentType + this.Symbol + this.ExpiryDate.ToString("ddMMyyyy") + this.OptionType + this.StrikePrice.ToString("0.0000") + this.Segment, objFONETPositionEx);
                            objFONETPositionEx.AddTrade(this, Exchange);
                        }
                        else
                        {
                            // An existing exchange position without a rate gets one tagged as soon
                            // as the rate appears, as with the client view.
                            if (objFONETPositionEx._bsecomrate == null)
                            {
                                if (Global.Variables.cBSECOMRateSymbol != null)
                                {
                                    if (Global.Variables.cBSECOMRateSymbol.TryGetValue(this.InstrumentType + this.Symbol + this.ExpiryDate.ToString("ddMMyyyy") + this.OptionType + this.StrikePrice.ToString("0.0000"), out objBSECOMRate))
                                    {
                                        objFONETPositionEx.TagBSECOMRate(ref objBSECOMRate);
                                    }

                                }
                            }
                            objFONETPositionEx.AddTrade(this, Exchange);
                        }
                        // The day-trading view uses the same key as the client position, but in a
                        // separate dictionary.
                        Global.Variables.cFONETPositiondtrng.TryGetValue(this.ClientCode + this.InstrumentType + this.Symbol + this.ExpiryDate.ToString("ddMMyyyy") + this.OptionType + this.StrikePrice.ToString("0.0000") + this.Segment, out objFONETPositiondtrng);
                        // Like the client and exchange positions, a day-trading position is added
                        // even when no rate is found, with prices, multiplier and lot size left at
                        // zero.
                        if (objFONETPositiondtrng == null)
                        {
                            CreateNewNetPositiondtrng(ref objFONETPositiondtrng);
                            // When cBSECOMRateSymbol itself is null, neither branch runs, and the
                            // new position keeps whatever CreateNewNetPositiondtrng set.
                            if (Global.Variables.cBSECOMRateSymbol != null)
                            {
                                if (Global.Variables.cBSECOMRateSymbol.TryGetValue(this.InstrumentType + this.Symbol + this.ExpiryDate.ToString("ddMMyyyy") + this.OptionType + this.StrikePrice.ToString("0.0000"), out objBSECOMRate))
                                {
                                    objFONETPositiondtrng.PreLtp = objBSECOMRate.PreclosePrice;
                                    objFONETPositiondtrng.Ltp = objBSECOMRate.Ltp;
                                    objFONETPositiondtrng.Comultiplier = objBSECOMRate.Comultipler;
                                    objFONETPositiondtrng.LotSize = objBSECOMRate.MktLot;
                                }
                                else
                                {
                                    objFONETPositiondtrng.PreLtp =  0;
                                    objFONETPositiondtrng.Ltp =  0;
                                    objFONETPositiondtrng.Comultiplier = 0;
                                    objFONETPositiondtrng.LotSize = 0;
                                }
                            }
                            objFONETPositiondtrng.PositionType = "DTRNGT";
                            Global.Variables.cFONETPositiondtrng.TryAdd(this.ClientCode + this.InstrumentType + this.Symbol + this.ExpiryDate.ToString("ddMMyyyy") + this.OptionType + this.StrikePrice.ToString("0.0000") + this.Segment, objFONETPositiondtrng);
                            objFONETPositiondtrng.AddTrade(this, Exchange);
                            // A missing rate is logged only when a new day-trading position is
                            // made. The message joins Symbol and Series.
                            if (objBSECOMRate != null)
                            {
                                objFONETPositiondtrng.TagBSECOMRate(ref objBSECOMRate);
                            }
                            else
                            {
                                Logs.LogWriter.WriteLog(this.Symbol + this.Series + "Scrip Code Not Found nse fo" + "\r\n");
                            }
                        }
                        else
                        {
                            if (objFONETPositiondtrng._bsecomrate == null)
                            {
                                if (Global.Variables.cBSECOMRateSymbol != null)
                                {
                                    if (Global.Variables.cBSECOMRateSymbol.TryGetValue(this.InstrumentType + this.Symbol + this.ExpiryDate.ToString("ddMMyyyy") + this.OptionType + this.StrikePrice.ToString("0.0000"), out objBSECOMRate))
                                    {
                                        objFONETPositiondtrng.TagBSECOMRate(ref objBSECOMRate);
                                    }
                                }
                            }
                            objFONETPositiondtrng.AddTrade(this, Exchange);
                        }
                    }
                    
                }
            }
            catch (System.Exception e)
            {
                Logs.LogWriter.WriteLog(this, e);
            }

        }
        /// <summary>
        /// Moves a trade to NewClientCode by posting it twice through AddToNetPosition: first under
        /// the current client, then under the new one. The two calls differ only in Modify and
        /// ClientCode, and AddTrade decides how to treat each.
        /// </summary>
        public void ModiFyTrade(string NewClientCode)
        {
            try
            {
                // MODI marks the first posting, which goes under the old ClientCode.
                this.Modify = "MODI";
                AddToNetPosition();
                // Modify takes the old ClientCode before it is replaced, so the order of these two
                // lines matters. Moving A1 to B2 posts once under A1 with Modify MODI, then under
                // B2 with Modify A1. Exchange positions use OrgClientCode, so for a NORMAL trade
                // both calls hit the same exchange key.
                this.Modify = this.ClientCode;
                this.ClientCode = NewClientCode;
                AddToNetPosition();
            }
            catch (Exception ex)
            {
                Logs.LogWriter.Log(ex);
            }
        }

        /// <summary>
        /// Posts into one peak dictionary chosen by ptype. PEAK uses cPFONETPosition keyed by
        /// ClientCode, EXPEAK uses cPFONETPositionExchange keyed by OrgClientCode, and any other
        /// value posts nothing. Peak keys write the strike with two decimals, so 1500 gives
        /// 1500.00, while the rate lookup still uses four.
        /// </summary>
        public void AddToNetPositionForPeakMargin(string ptype)
        {
            FONETPosition objFONETPosition = null;
            FONETPosition objFONETPosition1 = null;
            RMS.Rate.BSECOMRate objBSECOMRate = null;
            try
            {
                if (ptype == "PEAK")
                {
                    if (Global.Variables.cPFONETPosition == null)
                    {
                        Global.Variables.cPFONETPosition = new ConcurrentDictionary<string, FONETPosition>();
                    }
                    Global.Variables.cPFONETPosition.TryGetValue(this.ClientCode + this.InstrumentType + this.Symbol + this.ExpiryDate.ToString("ddMMyyyy") + this.OptionType + this.StrikePrice.ToString("0.00") + this.Segment, out objFONETPosition);
                    if (objFONETPosition == null)
                    {

                        CreateNewNetPosition(ref objFONETPosition);
                        objFONETPosition.PositionType = ptype;
                        if (Global.Variables.cBSECOMRateSymbol != null)
                        {
                            Global.Variables.cBSECOMRateSymbol.TryGetValue(this.InstrumentType + this.Symbol + this.ExpiryDate.ToString("ddMMyyyy") + this.OptionType + this.StrikePrice.ToString("0.0000"), out objBSECOMRate);
                        }
                        if (objBSECOMRate != null)
                        {
                            // For PS03 only the case where NetPositionAvgRate is off swaps in the
                            // previous close. The FX case from AddToNetPosition does not apply to
                            // peak positions.
                            if (this.TrnSource == "PS03")
                            {
                                if (Variables.NetPositionAvgRate == false)
                                {
                                    this.MarketRate = objBSECOMRate.PreclosePrice;
                                }
                            }
                            objFONETPosition.Comultiplier = objBSECOMRate.Comultipler;
                            objFONETPosition.LotSize = objBSECOMRate.MktLot;
                            objFONETPosition.Ltp = objBSECOMRate.Ltp;
                            objFONETPosition.PreLtp = objBSECOMRate.PreclosePrice;
                            // Peak positions copy rate data but are never tagged through
                            // TagBSECOMRate.
                            this.LotSize = objBSECOMRate.MktLot;
                            this.CoMultiplier = objBSECOMRate.Comultipler;
                        }
                        // Peak-margin positions are added even when no rate is found, like the
                        // regular client position.
                        Global.Variables.cPFONETPosition.TryAdd(this.ClientCode + this.InstrumentType + this.Symbol + this.ExpiryDate.ToString("ddMMyyyy") + this.OptionType + this.StrikePrice.ToString("0.00") + this.Segment, objFONETPosition);
                    }
                    // AddTrade runs for new and existing peak positions alike. An existing one is
                    // not checked again for a rate, so one created without a rate keeps zero
                    // contract data.
                    objFONETPosition.AddTrade(this, Exchange);
                }
                else if (ptype == "EXPEAK")
                {
                    if (Global.Variables.cPFONETPositionExchange == null)
                    {
                        Global.Variables.cPFONETPositionExchange = new ConcurrentDictionary<string, FONETPosition>();
                    }
                    // Same steps as PEAK, but keyed by OrgClientCode and created through
                    // CreateNewNetPositionEx.
                    Global.Variables.cPFONETPositionExchange.TryGetValue(this.OrgClientCode + this.InstrumentType + this.Symbol + this.ExpiryDate.ToString("ddMMyyyy") + this.OptionType + this.StrikePrice.ToString("0.00") + this.Segment, out objFONETPosition1);
                    if (objFONETPosition1 == null)
                    {
                        CreateNewNetPositionEx(ref objFONETPosition1);
                        objFONETPosition1.PositionType = ptype;
                        if (Global.Variables.cBSECOMRateSymbol != null)
                        {
                            Global.Variables.cBSECOMRateSymbol.TryGetValue(this.InstrumentType + this.Symbol + this.ExpiryDate.ToString("ddMMyyyy") + this.OptionType + this.StrikePrice.ToString("0.0000"), out objBSECOMRate);
                        }
                        if (objBSECOMRate != null)
                        {
                            if (this.TrnSource == "PS03")
                            {
                                if (Variables.NetPositionAvgRate == false)
                                {
                                    this.MarketRate = objBSECOMRate.PreclosePrice;
                                }
                            }
                            objFONETPosition1.Comultiplier = objBSECOMRate.Comultipler;
                            objFONETPosition1.LotSize = objBSECOMRate.MktLot;
                            objFONETPosition1.Ltp = objBSECOMRate.Ltp;
                            objFONETPosition1.PreLtp = objBSECOMRate.PreclosePrice;
                            this.LotSize = objBSECOMRate.MktLot;
                            this.CoMultiplier = objBSECOMRate.Comultipler;
                        }
                        Global.Variables.cPFONETPositionExchange.TryAdd(this.OrgClientCode + this.InstrumentType + this.Symbol + this.ExpiryDate.ToString("ddMMyyyy") + this.OptionType + this.StrikePrice.ToString("0.00") + this.Segment, objFONETPosition1);
                    }
                    // Reached for both a new and an existing exchange peak position.
                    objFONETPosition1.AddTrade(this, Exchange);
                }
            }
            catch (System.Exception e)
            {
                Logs.LogWriter.WriteLog(this, e);
            }
        }

        /// <summary>
        /// Posts to both peak dictionaries in turn, PEAK then EXPEAK, under the same rules as the
        /// ptype overload. The second rate lookup runs only when a new exchange peak position is
        /// made. It overwrites the rate from the first lookup and sets it to null if nothing is
        /// found.
        /// </summary>
        public void AddToNetPositionForPeakMargin()
        {
            FONETPosition objFONETPosition = null;
            FONETPosition objFONETPosition1 = null;
            RMS.Rate.BSECOMRate objBSECOMRate = null;
            try
            {
                if (Global.Variables.cPFONETPosition == null)
                {
                    Global.Variables.cPFONETPosition = new ConcurrentDictionary<string, FONETPosition>();
                }
                Global.Variables.cPFONETPosition.TryGetValue(this.ClientCode + this.InstrumentType + this.Symbol + this.ExpiryDate.ToString("ddMMyyyy") + this.OptionType + this.StrikePrice.ToString("0.00") + this.Segment, out objFONETPosition);
                if (objFONETPosition == null)
                {
                    CreateNewNetPosition(ref objFONETPosition);
                    objFONETPosition.PositionType = "PEAK";
                    if (Global.Variables.cBSECOMRateSymbol != null)
                    {
                        Global.Variables.cBSECOMRateSymbol.TryGetValue(this.InstrumentType + this.Symbol + this.ExpiryDate.ToString("ddMMyyyy") + this.OptionType + this.StrikePrice.ToString("0.0000"), out objBSECOMRate);
                    }
                    if (objBSECOMRate != null)
                    {
                        if (this.TrnSource == "PS03")
                        {
                            if (Variables.NetPositionAvgRate == false)
                            {
                                this.MarketRate = objBSECOMRate.PreclosePrice;
                            }
                        }
                        objFONETPosition.Comultiplier = objBSECOMRate.Comultipler;
                        objFONETPosition.LotSize = objBSECOMRate.MktLot;
                        objFONETPosition.Ltp = objBSECOMRate.Ltp;
                        objFONETPosition.PreLtp = objBSECOMRate.PreclosePrice;
                        this.LotSize = objBSECOMRate.MktLot;
                        this.CoMultiplier = objBSECOMRate.Comultipler;
                    }
                    Global.Variables.cPFONETPosition.TryAdd(this.ClientCode + this.InstrumentType + this.Symbol + this.ExpiryDate.ToString("ddMMyyyy") + this.OptionType + this.StrikePrice.ToString("0.00") + this.Segment, objFONETPosition);
                }
                // Posted before the exchange peak step, so a failure there is logged while this
                // posting stays in place.
                objFONETPosition.AddTrade(this, Exchange);
                if (Global.Variables.cPFONETPositionExchange == null)
                {
                    Global.Variables.cPFONETPositionExchange = new ConcurrentDictionary<string, FONETPosition>();
                }
                Global.Variables.cPFONETPositionExchange.TryGetValue(this.OrgClientCode + this.InstrumentType + this.Symbol + this.ExpiryDate.ToString("ddMMyyyy") + this.OptionType + this.StrikePrice.ToString("0.00") + this.Segment, out objFONETPosition1);
                if (objFONETPosition1 == null)
                {
                    CreateNewNetPositionEx(ref objFONETPosition1);
                    objFONETPosition1.PositionType = "EXPEAK";
                    if (Global.Variables.cBSECOMRateSymbol != null)
                    {
                        Global.Variables.cBSECOMRateSymbol.TryGetValue(this.InstrumentType + this.Symbol + this.ExpiryDate.ToString("ddMMyyyy") + this.OptionType + this.StrikePrice.ToString("0.0000"), out objBSECOMRate);
                    }
                    if (objBSECOMRate != null)
                    {
                        if (this.TrnSource == "PS03")
                        {
                            if (Variables.NetPositionAvgRate == false)
                            {
                                this.MarketRate = objBSECOMRate.PreclosePrice;
                            }
                        }
                        objFONETPosition1.Comultiplier = objBSECOMRate.Comultipler;
                        objFONETPosition1.LotSize = objBSECOMRate.MktLot;
                        objFONETPosition1.Ltp = objBSECOMRate.Ltp;
                        objFONETPosition1.PreLtp = objBSECOMRate.PreclosePrice;
                        this.LotSize = objBSECOMRate.MktLot;
                        this.CoMultiplier = objBSECOMRate.Comultipler;
                    }
                    Global.Variables.cPFONETPositionExchange.TryAdd(this.OrgClientCode + this.InstrumentType + this.Symbol + this.ExpiryDate.ToString("ddMMyyyy") + this.OptionType + this.StrikePrice.ToString("0.00") + this.Segment, objFONETPosition1);
                }
                objFONETPosition1.AddTrade(this, Exchange);
            }
            catch (System.Exception e)
            {
                Logs.LogWriter.WriteLog(this, e);
            }
        }
        /// <summary>
        /// Builds a brought-forward peak position from a DataRow. It fills the trade through
        /// PS03Position and UpdateClientCodeinTrade, then posts to the PEAK dictionary only, not to
        /// EXPEAK or the regular net positions.
        /// </summary>
        public void bfpostioncreate(DataRow rw)
        {
            try
            {
                PS03Position(rw);
                UpdateClientCodeinTrade();
                AddToNetPositionForPeakMargin("PEAK");
            }
            catch (Exception ex)
            {
                // Errors go to LogWriter.Log, as in the DataRow constructor, while the posting
                // methods use WriteLog.
                Logs.LogWriter.Log(ex);
            }
        }



    }
}
