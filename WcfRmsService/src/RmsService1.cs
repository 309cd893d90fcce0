/*
 * Answers client requests for margin figures and market picture data by reading collections held
 * on the static Variables class and projecting them into DTO lists. Those collections are shared
 * by every session of this per-session service instance. Each query dispatches on a segment code
 * string, and an unknown code leaves the result null. Lookups return fresh DTO objects, while the
 * profile update path hands off to MarketPicture.Init and then
 * Functions.SaveUpdateMarketPictureProfiles. Exceptions inside the try blocks are logged through
 * LogWriter and swallowed, so callers see null or an unchanged response instead of a fault.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Data.SqlClient;
using RMS.Global;
using RMS.Logs;
using RMS.Rate;
using RMS.Reports;

namespace WcfRmsService
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
    public partial class RmsService1 : IRmsService1
    {
        #region Cient Margin Requirment
        /// <summary>
        /// Builds the margin table for one segment from Variables.cFutureMarginRequirement, with
        /// one SymbolMarginReq per matching entry. The segment argument may carry a "~" marker, and
        /// only NSEFO changes its filter because of it. The result is null when the segment code
        /// matches no case or the query throws. It is an empty list when the segment is known but
        /// no entry passes the filter.
        /// </summary>
        List<SymbolMarginReq> IRmsService1.GetMarginRequirment(string userinfo, string UserName, string Segment)
        {
           
            // Stays null unless one of the switch cases runs to completion, so callers must handle
            // null as well as an empty list.
            List<SymbolMarginReq> marginList = null;
            bool _IsStr = false;
            // Runs before the try block, so a null Segment throws to the caller instead of being
            // logged. For example, "NSEFO~1" becomes Segment "NSEFO" with _IsStr true, and plain
            // "NSEFO" leaves _IsStr false.
            if (Segment.Contains("~"))
            {
                // Keeps only the text before the first "~". Input such as "~NSEFO" therefore
                // yields an empty segment, which matches no case and returns null.
                Segment = Segment.Split('~')[0];
                _IsStr = true;
            }
            try
            {
                // Matching is exact and case-sensitive, so "nsefo" or "NSEEQ" falls through every
                // case and marginList stays null.
                switch (Segment)
                {
                    case "NSEFO":
                        // With the "~" marker, rows of every OptionType are kept, but only where
                        // MaxScan is nonzero. Without the marker, only "FX" rows are kept,
                        // whatever their MaxScan.
                        if (_IsStr)
                        {
                            // STANDERD EXPOSURE.
                            marginList = (from mg in Variables.cFutureMarginRequirement
                                          where mg.Value.Segment == Segment && mg.Value.MaxScan != 0
                                          select new SymbolMarginReq()
                                          {
                                              // The symbol joins four parts with dashes: name,
                                              // expiry as ddMMMyy, option type and strike with two
                                              // decimals. For example, Symbol "ABC", OptionType
                                              // "FX" and StrikePrice 1500 give
                                              // "ABC-<ddMMMyy>-FX-1500.00". The month abbreviation
                                              // follows the thread's current culture because
                                              // ToString gets no culture. LotValue is LotSize
                                              // times UnderlayingPrice, so a lot of 50 at 200
                                              // gives 10000.
                                              Symbol = mg.Value.Symbol + "-" + mg.Value.ExpiryDate.ToString("ddMMMyy") + "-" + mg.Value.OptionType + "-" + mg.Value.StrikePrice.ToString("0.00"),
                                              Expirydate = mg.Value.ExpiryDate,
                                              LotSize = (double)mg.Value.LotSize,
                                              Price = mg.Value.UnderlayingPrice,
                                              SpanMargin = mg.Value.MaxScan,
                                              ExpMargin = mg.Value.ExpMArgin,
                                              LotValue = (double)mg.Value.LotSize * mg.Value.UnderlayingPrice,
                                          }).ToList();
                        }
                        else
                        {
                            // This filter has no MaxScan test, so "FX" rows with a zero span
                            // margin are still returned here, unlike the marker branch.
                            marginList = (from mg in Variables.cFutureMarginRequirement
                                          where mg.Value.Segment == Segment && mg.Value.OptionType == "FX"
                                          select new SymbolMarginReq()
                                          {
                                              // Uses the same composite key as the marker branch,
                                              // so NSEFO rows can be told apart by expiry and
                                              // strike within the one Symbol string.
                                              Symbol = mg.Value.Symbol + "-" + mg.Value.ExpiryDate.ToString("ddMMMyy") + "-" + mg.Value.OptionType + "-" + mg.Value.StrikePrice.ToString("0.00"),
                                              Expirydate = mg.Value.ExpiryDate,
                                              LotSize = (double)mg.Value.LotSize,
                                              Price = mg.Value.UnderlayingPrice,
                                              SpanMargin = mg.Value.MaxScan,
                                              ExpMargin = mg.Value.ExpMArgin,
                                              LotValue = (double)mg.Value.LotSize * (double)mg.Value.UnderlayingPrice,
                                          }).ToList();
                        }
                        break;
                    case "BSEFO":
                        // BSEFO and the segments below it all filter on Segment plus OptionType
                        // "FX". They copy the name without the composite suffix, so entries that
                        // differ only by expiry share one Symbol and differ only in Expirydate.
                        marginList = (from mg in Variables.cFutureMarginRequirement
                                      where mg.Value.Segment == Segment && mg.Value.OptionType == "FX"
                                      select new SymbolMarginReq()
                                      {
                                          // The bare name is returned here, so a client that
                                          // builds keys from Symbol alone will merge contracts of
                                          // different expiries.
                                          Symbol = mg.Value.Symbol,
                                          Expirydate = mg.Value.ExpiryDate,
                                          LotSize = (double)mg.Value.LotSize,
                                          Price = mg.Value.UnderlayingPrice,
                                          SpanMargin = mg.Value.MaxScan,
                                          ExpMargin = mg.Value.ExpMArgin,
                                          LotValue = (double)mg.Value.LotSize * mg.Value.UnderlayingPrice,
                                      }).ToList();
                        break;
                    case "BSECD":
                        // Same projection as BSEFO; only the segment string in the filter differs.
                        marginList = (from mg in Variables.cFutureMarginRequirement
                                      where mg.Value.Segment == Segment && mg.Value.OptionType == "FX"
                                      select new SymbolMarginReq()
                                      {
                                          Symbol = mg.Value.Symbol,
                                          Expirydate = mg.Value.ExpiryDate,
                                          LotSize = (double)mg.Value.LotSize,
                                          Price = mg.Value.UnderlayingPrice,
                                          SpanMargin = mg.Value.MaxScan,
                                          ExpMargin = mg.Value.ExpMArgin,
                                          LotValue = (double)mg.Value.LotSize * mg.Value.UnderlayingPrice,
                                      }).ToList();
                        break;
                    case "MCXFO":
                        // Same projection as BSEFO, with no MCX-specific margin fields; those are
                        // filled only for the plain "MCX" code below.
                        marginList = (from mg in Variables.cFutureMarginRequirement
                                      where mg.Value.Segment == Segment && mg.Value.OptionType == "FX"
                                      select new SymbolMarginReq()
                                      {
                                          Symbol = mg.Value.Symbol,
                                          Expirydate = mg.Value.ExpiryDate,
                                          LotSize = (double)mg.Value.LotSize,
                                          Price = mg.Value.UnderlayingPrice,
                                          SpanMargin = mg.Value.MaxScan,
                                          ExpMargin = mg.Value.ExpMArgin,
                                          LotValue = (double)mg.Value.LotSize * mg.Value.UnderlayingPrice,
                                      }).ToList();
                        break;
                    case "MCXCD":
                        // Same projection as BSEFO for the MCXCD code.
                        marginList = (from mg in Variables.cFutureMarginRequirement
                                      where mg.Value.Segment == Segment && mg.Value.OptionType == "FX"
                                      select new SymbolMarginReq()
                                      {
                                          Symbol = mg.Value.Symbol,
                                          Expirydate = mg.Value.ExpiryDate,
                                          LotSize = (double)mg.Value.LotSize,
                                          Price = mg.Value.UnderlayingPrice,
                                          SpanMargin = mg.Value.MaxScan,
                                          ExpMargin = mg.Value.ExpMArgin,
                                          LotValue = (double)mg.Value.LotSize * mg.Value.UnderlayingPrice,
                                      }).ToList();
                        break;
                    case "DGCX":
                        // Same projection as BSEFO for the DGCX code.
                        marginList = (from mg in Variables.cFutureMarginRequirement
                                      where mg.Value.Segment == Segment && mg.Value.OptionType == "FX"
                                      select new SymbolMarginReq()
                                      {
                                          Symbol = mg.Value.Symbol,
                                          Expirydate = mg.Value.ExpiryDate,
                                          LotSize = (double)mg.Value.LotSize,
                                          Price = mg.Value.UnderlayingPrice,
                                          SpanMargin = mg.Value.MaxScan,
                                          ExpMargin = mg.Value.ExpMArgin,
                                          LotValue = (double)mg.Value.LotSize * mg.Value.UnderlayingPrice,
                                      }).ToList();
                        break;
                    case "NSECD":
                        // Same projection as BSEFO for the NSECD code.
                        marginList = (from mg in Variables.cFutureMarginRequirement
                                      where mg.Value.Segment == Segment && mg.Value.OptionType == "FX"
                                      select new SymbolMarginReq()
                                      {
                                          Symbol = mg.Value.Symbol,
                                          Expirydate = mg.Value.ExpiryDate,
                                          LotSize = (double)mg.Value.LotSize,
                                          Price = mg.Value.UnderlayingPrice,
                                          SpanMargin = mg.Value.MaxScan,
                                          ExpMargin = mg.Value.ExpMArgin,
                                          LotValue = (double)mg.Value.LotSize * mg.Value.UnderlayingPrice,
                                      }).ToList();
                        break;
                    case "MCX":
                        // On top of the common fields, MCX also copies the additional long/short,
                        // special long/short, delivery and tender margins and the multiplier. The
                        // multiplier is cast to double to fit the DTO field.
                        marginList = (from mg in Variables.cFutureMarginRequirement
                                      where mg.Value.Segment == Segment && mg.Value.OptionType == "FX"
                                      select new SymbolMarginReq()
                                      {
                                          Symbol = mg.Value.Symbol,
                                          Expirydate = mg.Value.ExpiryDate,
                                          LotSize = (double)mg.Value.LotSize,
                                          Price = mg.Value.UnderlayingPrice,
                                          SpanMargin = mg.Value.MaxScan,
                                          ExpMargin = mg.Value.ExpMArgin,
                                          AddLongMargin = mg.Value.AddLongMargin,
                                          AddShortMargin = mg.Value.AddShortMargin,
                                          comultiplier = (double)mg.Value.comultiplier,
                                          SplLongMargin = mg.Value.SplLongMargin,
                                          SplShortMargin = mg.Value.SplShortMargin,
                                          DeliveryMargin = mg.Value.DeliveryMargin,
                                          TenderMargin = mg.Value.TenderMargin,
                                          LotValue = (double)mg.Value.LotSize * mg.Value.UnderlayingPrice,
                                      }).ToList();
                        break;
                    case "NCDEX":
                        // NCDEX copies the additional and special margins and the multiplier like
                        // MCX, but not DeliveryMargin or TenderMargin, which stay at their DTO
                        // defaults.
                        marginList = (from mg in Variables.cFutureMarginRequirement
                                      where mg.Value.Segment == Segment && mg.Value.OptionType == "FX"
                                      select new SymbolMarginReq()
                                      {
                                          Symbol = mg.Value.Symbol,
                                          Expirydate = mg.Value.ExpiryDate,
                                          LotSize = (double)mg.Value.LotSize,
                                          Price = mg.Value.UnderlayingPrice,
                                          SpanMargin = mg.Value.MaxScan,
                                          ExpMargin = mg.Value.ExpMArgin,
                                          AddLongMargin = mg.Value.AddLongMargin,
                                          AddShortMargin = mg.Value.AddShortMargin,
                                          comultiplier = (double)mg.Value.comultiplier,
                                          SplLongMargin = mg.Value.SplLongMargin,
                                          SplShortMargin = mg.Value.SplShortMargin,
                                          LotValue = (double)mg.Value.LotSize * mg.Value.UnderlayingPrice,
                                      }).ToList();
                        break;
                }
            }
            catch (Exception ex)
            {
                // If the query throws during ToList, the assignment never happens. marginList
                // stays null and the null is returned after the log entry is written.
                LogWriter.WriteLog(this, ex);
            } return marginList;
        }
        #endregion

        #region Get Market Profile

        /// <summary>
        /// Prefix search over the rate collection for one segment, returning lightweight rows a
        /// client can pick from. The match uses ordinal, case-sensitive string equality on the
        /// leading characters: Symbol "INF" matches "INFY" but not "infy" or "XINF". An empty
        /// Symbol makes len 0, and every row matches because Substring(0, 0) equals "". A null
        /// Symbol throws at the Length call, which sits outside the try block.
        /// </summary>
        List<MarketPictures> IRmsService1.GetMarketPictureQuery(string Symbol, string sSegment)
        {
            List<MarketPictures> lstMarketPicture = null;
            // Taken once so every row's comparison uses the same prefix length. The Length >= len
            // test in each query keeps Substring from throwing on names shorter than the search
            // text.
            int len = Symbol.Length;
            try
            {
                // The segment code is compared exactly, so any unlisted or differently cased code
                // leaves the result null instead of empty.
                if (sSegment == "NSEEQ")
                {
                    // Equity rows carry Series but no instrument, expiry, option or strike fields,
                    // which stay at their DTO defaults.
                    lstMarketPicture = (from ml in Variables.cNSEEQRateToken.Values
                                        where ml.Symbol.Length >= len && ml.Symbol.Substring(0, len) == Symbol
                                        select new MarketPictures()
                                        {
                                            Segment = sSegment,
                                            Token = ml.TokenNumber,
                                            Symbol = ml.Symbol,
                                            Series = ml.Series,
                                            AddToMarketWatch = false,
                                        }).ToList();
                }
                else if (sSegment == "NSEFO")
                {
                    // Derivative segments fill InstrumentType, ExpiryDate, OptionType and
                    // StrikePrice instead of Series.
                    lstMarketPicture = (from ml in Variables.cNSEFORateToken.Values
                                        where ml.Symbol.Length >= len && ml.Symbol.Substring(0, len) == Symbol
                                        select new MarketPictures()
                                        {
                                            Segment = sSegment,
                                            Token = ml.TokenNumber,
                                            Symbol = ml.Symbol,
                                            InstrumentType = ml.InstrumentType,
                                            ExpiryDate = ml.ExpiryDate,
                                            OptionType = ml.OptionType,
                                            StrikePrice = ml.StrikePrice,
                                            AddToMarketWatch = false,
                                        }).ToList();
                }
                else if (sSegment == "BSEEQ")
                {
                    // BSEEQ searches and returns ISINName in place of a Symbol field, so the
                    // prefix is matched against that name.
                    lstMarketPicture = (from ml in Variables.cBSEEQRateToken.Values
                                        where ml.ISINName.Length >= len && ml.ISINName.Substring(0, len) == Symbol
                                        select new MarketPictures()
                                        {
                                            Segment = sSegment,
                                            Token = ml.TokenNumber,
                                            Symbol = ml.ISINName,
                                            AddToMarketWatch = false,
                                        }).ToList();
                }
                else if (sSegment == "BSEFO")
                {
                    // BSEFO matches and returns FOSymbol, so the search text must be a prefix of
                    // that field.
                    lstMarketPicture = (from ml in Variables.cBSEFORateToken.Values
                                        where ml.FOSymbol.Length >= len && ml.FOSymbol.Substring(0, len) == Symbol
                                        select new MarketPictures()
                                        {
                                            Segment = sSegment,
                                            Token = ml.TokenNumber,
                                            Symbol = ml.FOSymbol,
                                            InstrumentType = ml.InstrumentType,
                                            ExpiryDate = ml.ExpiryDate,
                                            OptionType = ml.OptionType,
                                            StrikePrice = ml.StrikePrice,
                                            AddToMarketWatch = false,
                                        }).ToList();
                }
                else if (sSegment == "MCXEQ")
                {
                    // MCXEQ follows the equity shape used for NSEEQ: Series is filled and
                    // derivative fields are not.
                    lstMarketPicture = (from ml in Variables.cMCXEQRateToken.Values
                                        where ml.Symbol.Length >= len && ml.Symbol.Substring(0, len) == Symbol
                                        select new MarketPictures()
                                        {
                                            Segment = sSegment,
                                            Token = ml.TokenNumber,
                                            Symbol = ml.Symbol,
                                            Series = ml.Series,
                                            AddToMarketWatch = false,
                                        }).ToList();
                }
                else if (sSegment == "MCXFO")
                {
                    // MCXFO follows the derivative shape used for NSEFO.
                    lstMarketPicture = (from ml in Variables.cMCXFORateToken.Values
                                        where ml.Symbol.Length >= len && ml.Symbol.Substring(0, len) == Symbol
                                        select new MarketPictures()
                                        {
                                            Segment = sSegment,
                                            Token = ml.TokenNumber,
                                            Symbol = ml.Symbol,
                                            InstrumentType = ml.InstrumentType,
                                            ExpiryDate = ml.ExpiryDate,
                                            OptionType = ml.OptionType,
                                            StrikePrice = ml.StrikePrice,
                                            AddToMarketWatch = false,
                                        }).ToList();
                }
                else if (sSegment == "MCXCD")
                {
                    // MCXCD reads Variables.cMCXCDRate, not a collection named with RateToken like
                    // the segments above.
                    lstMarketPicture = (from ml in Variables.cMCXCDRate.Values
                                        where ml.Symbol.Length >= len && ml.Symbol.Substring(0, len) == Symbol
                                        select new MarketPictures()
                                        {
                                            Segment = sSegment,
                                            Token = ml.TokenNumber,
                                            Symbol = ml.Symbol,
                                            InstrumentType = ml.InstrumentType,
                                            ExpiryDate = ml.ExpiryDate,
                                            OptionType = ml.OptionType,
                                            StrikePrice = ml.StrikePrice,
                                            AddToMarketWatch = false,
                                        }).ToList();
                }
                else if (sSegment == "NSECD")
                {
                    // NSECD likewise reads Variables.cNSECDRate with the derivative projection.
                    lstMarketPicture = (from ml in Variables.cNSECDRate.Values
                                        where ml.Symbol.Length >= len && ml.Symbol.Substring(0, len) == Symbol
                                        select new MarketPictures()
                                        {
                                            Segment = sSegment,
                                            Token = ml.TokenNumber,
                                            Symbol = ml.Symbol,
                                            InstrumentType = ml.InstrumentType,
                                            ExpiryDate = ml.ExpiryDate,
                                            OptionType = ml.OptionType,
                                            StrikePrice = ml.StrikePrice,
                                            AddToMarketWatch = false,
                                        }).ToList();
                }
                else if (sSegment == "MCX")
                {
                    // MCX and NCDEX do not assign AddToMarketWatch, so those rows carry whatever
                    // default the DTO gives that field.
                    lstMarketPicture = (from ml in Variables.cMCXRate.Values
                                        where ml.Symbol.Length >= len && ml.Symbol.Substring(0, len) == Symbol
                                        select new MarketPictures()
                                        {
                                            Segment = sSegment,
                                            Token = ml.TokenNumber,
                                            Symbol = ml.Symbol,
                                            InstrumentType = ml.InstrumentType,
                                            ExpiryDate = ml.ExpiryDate,
                                            OptionType = ml.OptionType,
                                            StrikePrice = ml.StrikePrice,
                                        }).ToList();
                }
                else if (sSegment == "NCDEX")
                {
                    // NCDEX uses the same projection as MCX over Variables.cNCDEXRate.
                    lstMarketPicture = (from ml in Variables.cNCDEXRate.Values
                                        where ml.Symbol.Length >= len && ml.Symbol.Substring(0, len) == Symbol
                                        select new MarketPictures()
                                        {
                                            Segment = sSegment,
                                            Token = ml.TokenNumber,
                                            Symbol = ml.Symbol,
                                            InstrumentType = ml.InstrumentType,
                                            ExpiryDate = ml.ExpiryDate,
                                            OptionType = ml.OptionType,
                                            StrikePrice = ml.StrikePrice,
                                        }).ToList();
                }
            }
            catch (System.Exception ex)
            {
                // Any exception during a query leaves lstMarketPicture null. The caller cannot
                // tell a failure from an unknown segment.
                LogWriter.WriteLog(this, ex);
            }
            return lstMarketPicture;
        }

        /// <summary>
        /// Applies one add or update for a single instrument to a named profile, then calls the
        /// profile save routine. OperationType is passed on unchanged, so its meaning is decided
        /// inside Init.
        /// </summary>
        UpdateMarketPictureResponce IRmsService1.GetMarketPictureUpdate(string sProfileName, MarketPictures mkt, string OperationType)
        {
            // Created before the null check so the early return can carry a failure message. If
            // Init or the save throws, this object goes back with whatever its constructor set,
            // not with a failure message.
            UpdateMarketPictureResponce _Responce = new UpdateMarketPictureResponce();
            // A new instance is made on each call and receives the profile name, segment, token
            // and operation through Init.
            MarketPicture mktNSEEQ = new MarketPicture();
            // Checked outside the try block, so a null picture never reaches Init and the caller
            // gets an explicit failure.
            if (mkt == null)
            {
                _Responce.Success = false;
                _Responce.Message = "No Data Found For Update";
                return _Responce;
            }
            try
            {
                // Only the segment and token are taken from mkt. The other fields the client sent,
                // such as Symbol or Ltp, are not passed on.
                mktNSEEQ.Init(sProfileName, mkt.Segment, mkt.Token, OperationType);
                // Runs only if Init returned without throwing. If the save throws, Success stays
                // unset even though Init has already run.
                Functions.SaveUpdateMarketPictureProfiles();
                _Responce.Success = true;
                _Responce.Message = "Profile Updated Successfully";
            }
            catch (System.Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
            return _Responce;
        }

        /// <summary>
        /// Reads a stored profile by name from Variables.cMarketPicture and copies each entry into
        /// a new MarketPictures DTO. A missing collection, an unknown profile or an exception
        /// returns null. A profile that exists but holds no entries returns an empty list.
        /// </summary>
        List<MarketPictures> IRmsService1.GetMarketPicture(string sProfileName)
        {
            List<MarketPictures> lstMarketPicture = null;
            Dictionary<string, MarketPicture> _m = null;
            try
            {
                // Guards the case where the shared profile collection has not been created yet.
                // Without it, the TryGetValue call below would throw and be logged on every
                // request.
                if (Variables.cMarketPicture == null)
                {
                    return lstMarketPicture;
                }
                // Profile names are looked up as exact keys, so a name with different case or
                // spacing is treated as absent.
                if (!Variables.cMarketPicture.TryGetValue(sProfileName, out _m))
                {
                    return lstMarketPicture;
                }
                // Each stored entry becomes a new DTO, so changes the caller makes to the returned
                // objects do not touch the shared profile collection. AddToMarketWatch is always
                // reset to false here, whatever the client sent earlier.
                lstMarketPicture = (from c in _m.Values
                                    select new MarketPictures()
                                    {
                                        Segment = c.Segment,
                                        Token = c.Token,
                                        Symbol = c.Symbol,
                                        Series = c.Series,
                                        InstrumentType = c.InstrumentType,
                                        ExpiryDate = c.ExpiryDate,
                                        OptionType = c.OptionType,
                                        StrikePrice = c.StrikePrice,
                                        Ltp = c.Ltp,
                                        AddToMarketWatch = false,
                                    }).ToList();
            }
            catch (System.Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
            // The list is returned in the order _m.Values yields it. No sort is applied.
            return lstMarketPicture;
        }
        #endregion
    }
}
