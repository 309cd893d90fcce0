/*
 * Exposes the shared in-memory rate and remark collections held in Variables as serialisable
 * result lists for the WCF service. GetScripMaster picks one rate collection by segment code,
 * projects each stored entry's Value into a new ScripDetail, and returns the list. GetRemarks
 * hands a client and remark text to ClientRemarks, and GetRemarksClient reads back that client's
 * entries from Variables.cRemarkmst. Nothing is cached here: each call builds a fresh list from
 * whatever the shared collections hold at that moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using RMS.Global;
using RMS.Logs;
using RMS.Rate;

namespace WcfRmsService {
    public partial class RmsService : IRmsService {
        /// <summary>
        /// Returns a snapshot list for the given segment code, or null when the code matches no
        /// branch or the projection throws. Codes are compared with ordinal, case-sensitive string
        /// equality, so "nseeq" or " NSEEQ" also yields null.
        /// </summary>
        List<ScripDetail> IRmsService.GetScripMaster(string sSegment) {
            // Stays null unless a branch's ToList completes, because the assignment only happens
            // after the whole list is built.
            List<ScripDetail> rate = null;

            try {
                // Each branch sets only the ScripDetail properties that apply to its segment;
                // every other property keeps its default value.
                if (sSegment == "NSEEQ") {
                    // Equity rows carry series and ISIN but no asset token, expiry, option type or
                    // strike.
                    rate = Variables.cNSEEQRateToken.Select(h1 => new ScripDetail {
                        TokenNo = h1.Value.TokenNumber,
                        Symbol = h1.Value.Symbol,
                        Series = h1.Value.Series,
                        ISIN = h1.Value.ISINCode,
                        LTP = h1.Value.Ltp
                    }).ToList();
                } else if (sSegment == "NSEFO") {
                    // Derivative rows add the underlying asset token, instrument type, expiry,
                    // option type and strike price to the token, symbol and last traded price.
                    rate = Variables.cNSEFORateToken.Select(h1 => new ScripDetail {
                        TokenNo = h1.Value.TokenNumber,
                        AssetToken = h1.Value.AssetTokenNumber,
                        InstrumentType = h1.Value.InstrumentType,
                        Symbol = h1.Value.Symbol,
                        ExpiryDate = h1.Value.ExpiryDate,
                        OptionType = h1.Value.OptionType,
                        StrikePrice = h1.Value.StrikePrice,
                        LTP = h1.Value.Ltp
                    }).ToList();
                } else if (sSegment == "BSEEQ") {
                    // BSEEQ rows differ from the other equity segments: they carry the ISIN name
                    // and no Symbol or Series.
                    rate = Variables.cBSEEQRateToken.Select(h1 => new ScripDetail {
                        TokenNo = h1.Value.TokenNumber,
                        ISIN = h1.Value.ISINCode,
                        ISINName = h1.Value.ISINName,
                        LTP = h1.Value.Ltp
                    }).ToList();
                } else if (sSegment == "BSEFO") {
                    // Same field set as the NSEFO branch, read from the BSE derivative collection.
                    rate = Variables.cBSEFORateToken.Select(h1 => new ScripDetail {
                        TokenNo = h1.Value.TokenNumber,
                        AssetToken = h1.Value.AssetTokenNumber,
                        InstrumentType = h1.Value.InstrumentType,
                        Symbol = h1.Value.Symbol,
                        ExpiryDate = h1.Value.ExpiryDate,
                        OptionType = h1.Value.OptionType,
                        StrikePrice = h1.Value.StrikePrice,
                        LTP = h1.Value.Ltp
                    }).ToList();
                } else if (sSegment == "MCXEQ") {
                    // Same field set as the NSEEQ branch, read from cMCXEQRateToken.
                    rate = Variables.cMCXEQRateToken.Select(h1 => new ScripDetail {
                        TokenNo = h1.Value.TokenNumber,
                        Symbol = h1.Value.Symbol,
                        Series = h1.Value.Series,
                        ISIN = h1.Value.ISINCode,
                        LTP = h1.Value.Ltp
                    }).ToList();
                }
                else if (sSegment == "MCXFO")
                {
                    rate = Variables.cNSEFORateToken.Select(h1 => new ScripDetail
                    {
                        TokenNo = h1.Value.TokenNumber,
                        AssetToken = h1.Value.AssetTokenNumber,
                        InstrumentType = h1.Value.InstrumentType,
                        Symbol = h1.Value.Symbol,
                        ExpiryDate = h1.Value.ExpiryDate,
                        OptionType = h1.Value.OptionType,
                        StrikePrice = h1.Value.StrikePrice,
                        LTP = h1.Value.Ltp
                    }).ToList();
                }  else if (sSegment == "MCX") {
                    // The MCX, NCDEX, MCXCD, NSECD, BSECOM and NSECOM branches below all fill the
                    // same derivative-style fields; only the source collection changes.
                    rate = Variables.cMCXRate.Select(h1 => new ScripDetail {
                        TokenNo = h1.Value.TokenNumber,
                        AssetToken = h1.Value.AssetTokenNumber,
                        InstrumentType = h1.Value.InstrumentType,
                        Symbol = h1.Value.Symbol,
                        ExpiryDate = h1.Value.ExpiryDate,
                        OptionType = h1.Value.OptionType,
                        StrikePrice = h1.Value.StrikePrice,
                        LTP = h1.Value.Ltp
                    }).ToList();
                } else if (sSegment == "NCDEX") {
                    rate = Variables.cNCDEXRate.Select(h1 => new ScripDetail {
                        TokenNo = h1.Value.TokenNumber,
                        AssetToken = h1.Value.AssetTokenNumber,
                        InstrumentType = h1.Value.InstrumentType,
                        Symbol = h1.Value.Symbol,
                        ExpiryDate = h1.Value.ExpiryDate,
                        OptionType = h1.Value.OptionType,
                        StrikePrice = h1.Value.StrikePrice,
                        LTP = h1.Value.Ltp
                    }).ToList();
                } else if (sSegment == "MCXCD") {
                    rate = Variables.cMCXCDRate.Select(h1 => new ScripDetail {
                        TokenNo = h1.Value.TokenNumber,
                        AssetToken = h1.Value.AssetTokenNumber,
                        InstrumentType = h1.Value.InstrumentType,
                        Symbol = h1.Value.Symbol,
                        ExpiryDate = h1.Value.ExpiryDate,
                        OptionType = h1.Value.OptionType,
                        StrikePrice = h1.Value.StrikePrice,
                        LTP = h1.Value.Ltp
                    }).ToList();
                } else if (sSegment == "NSECD") {
                    rate = Variables.cNSECDRate.Select(h1 => new ScripDetail {
                        TokenNo = h1.Value.TokenNumber,
                        AssetToken = h1.Value.AssetTokenNumber,
                        InstrumentType = h1.Value.InstrumentType,
                        Symbol = h1.Value.Symbol,
                        ExpiryDate = h1.Value.ExpiryDate,
                        OptionType = h1.Value.OptionType,
                        StrikePrice = h1.Value.StrikePrice,
                        LTP = h1.Value.Ltp
                    }).ToList();
                } else if (sSegment == "BSECOM") {
                    rate = Variables.cBSECOMRate.Select(h1 => new ScripDetail {
                        TokenNo = h1.Value.TokenNumber,
                        AssetToken = h1.Value.AssetTokenNumber,
                        InstrumentType = h1.Value.InstrumentType,
                        Symbol = h1.Value.Symbol,
                        ExpiryDate = h1.Value.ExpiryDate,
                        OptionType = h1.Value.OptionType,
                        StrikePrice = h1.Value.StrikePrice,
                        LTP = h1.Value.Ltp
                    }).ToList();
                } else if (sSegment == "NSECOM") {
                    rate = Variables.cNSECOMRate.Select(h1 => new ScripDetail {
                        TokenNo = h1.Value.TokenNumber,
                        AssetToken = h1.Value.AssetTokenNumber,
                        InstrumentType = h1.Value.InstrumentType,
                        Symbol = h1.Value.Symbol,
                        ExpiryDate = h1.Value.ExpiryDate,
                        OptionType = h1.Value.OptionType,
                        StrikePrice = h1.Value.StrikePrice,
                        LTP = h1.Value.Ltp
                    }).ToList();
                }
            } catch (Exception ex) {
                // The exception is logged rather than rethrown, so the caller receives null
                // instead of a fault.
                LogWriter.WriteLog(this, ex);
            }

            // Callers must handle null for both unknown segments and failures; an empty list means
            // only that the chosen collection held no entries.
            return rate;
        }

        /// <summary>
        /// Takes no result back from the caller's point of view; this is a one-way hand-off of the
        /// client and remark text.
        /// </summary>
        void IRmsService.GetRemarks(string Client, string Remarks) {
            // The created object is not stored, so whatever this operation achieves happens inside
            // the ClientRemarks constructor.
            new ClientRemarks(Client, Remarks);
        }

        /// <summary>
        /// Returns the remarks whose Client equals the argument exactly, case-sensitively, as new
        /// Remark objects.
        /// </summary>
        List<Remark> IRmsService.GetRemarksClient(string Client) {
            // Remains null only if the query throws; a client with no remarks produces an empty
            // list instead.
            List<Remark> rate = null;

            try {
                // Filtering and copying run together in one pass over cRemarkmst, and entries keep
                // the collection's own order. For example, two stored remarks for "C1" and one for
                // "C2" give a two-item list when called with "C1".
                rate = Variables.cRemarkmst.Where(c => c.Client == Client).Select(c => new Remark {
                    Client = c.Client,
                    RemarkDate = c.RemarkDate,
                    Remarks = c.Remarks
                }).ToList();
            } catch (Exception ex) {
                // As in GetScripMaster, the exception is logged and swallowed, leaving null as the
                // result.
                LogWriter.WriteLog(this, ex);
            }

            // The list holds copies of the three fields, so later changes to cRemarkmst do not
            // alter a list already returned.
            return rate;
        }
    }
}
