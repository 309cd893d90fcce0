/*
 * Answers one service call that fills selection lists and position grids from in-memory
 * collections held on the shared Variables class. The first argument names a data source and may
 * carry a date after a '~'. The second argument is either the kind of list wanted (symbol,
 * instrument type or expiry) or, for the position sources, a client code. Exchange sources return
 * one row per distinct value of the chosen field. Position sources return per-contract rows,
 * either filtered by client or summed per branch, sub-branch, group, region or RM code. Any
 * exception is logged, and the caller then gets null, just as it does for an unknown source or
 * query type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using RMS.Logs;
using RMS.Global;
using System.Diagnostics.CodeAnalysis;
using RMS.Masters;

using RMS.Rate;
using RMS.Reports;

namespace WcfRmsService
{
    /// <summary>
    /// Service Class
    /// </summary>
    // ReSharper disable once RedundantExtendsListEntry
    public partial class RmsService1 : IRmsService1
    {

        #region GetDatacom

        /// <summary>
        /// Returns GetGridDataCombo rows in which only the fields relevant to the request are set;
        /// the other fields are left at whatever the type initialises them to. The same method
        /// serves both the dropdown-style lists and the position grids, and the source name in
        /// sExchange chooses which.
        /// </summary>
        List<GetGridDataCombo> IRmsService1.GetDatacom(string sExchange, string QueryType)

        {
            // Starts as null and is replaced only when a branch finishes building its list. An
            // unknown source, an unknown query type, a missing PPOS collection or a thrown
            // exception therefore all return null, not an empty list.
            List<GetGridDataCombo> oObjectData = null;
            // All the work, including parsing sExchange, sits inside the try. A null sExchange
            // throws on the first line below, and that exception is logged and turned into a null
            // result.
            try

            {
                // An empty Date means no expiry filter. Only the POS and PPOS branches read it;
                // the other branches ignore any date passed in.
                string Date = string.Empty;

                // A value such as "POS~" followed by a date carries the expiry filter after the
                // tilde. Without a tilde, the whole argument is the source name.
                if (sExchange.Contains('~'))
                {
                    // Date must be read before sExchange is overwritten on the next line. Once the
                    // prefix replaces it, no tilde is left and index 1 would not exist. With more
                    // than one tilde, only the second segment becomes the date and later segments
                    // are dropped.
                    Date = sExchange.Split('~')[1];
                    // Keeps only the text before the first tilde, so an argument such as "POS~x"
                    // switches on "POS".
                    sExchange = sExchange.Split('~')[0];
                   
                }

                // Matching is exact and case-sensitive. There is no default case, so a name not
                // listed here falls through and the result stays null.
                switch (sExchange)
                {
                    // Each exchange branch has the same shape. QueryType picks the field of each
                    // rate-symbol entry to group on, and each group key becomes one row with only
                    // that field filled.
                    case "NSEFO":

                        // QueryType is compared exactly. Any other value, including a lowercase
                        // one, leaves the result null for this exchange.
                        if (QueryType == "SYMBOL")
                        {


                            // Grouping by Symbol already makes each key unique: entries for
                            // symbols A, A and B give two rows, A then B. LINQ to Objects keeps
                            // groups in order of first appearance, so the list is in collection
                            // order, not sorted.
                            oObjectData = (from ml in Variables.cNSEFORateSymbol
                                           group ml by (ml.Value.Symbol) into g
                                           select new GetGridDataCombo
                                           {
                                               // Only Symbol is assigned; InstrumentType,
                                               // Expirydate and the position fields are not set
                                               // here.
                                               Symbol = g.Key
                                           }).Distinct().ToList();


                        }

                        else if (QueryType == "INSTRUMENT")
                        {


                            // One row per distinct InstrumentType in the NSEFO rate-symbol
                            // collection, again in order of first appearance.
                            oObjectData = (from ml in Variables.cNSEFORateSymbol
                                           group ml by (ml.Value.InstrumentType) into g
                                           select new GetGridDataCombo
                                           {
                                               InstrumentType = g.Key
                                           }).Distinct().ToList();

                        }

                        else if (QueryType == "EXPIRY")
                        {
                            // One row per distinct ExpiryDate value. Entries that differ in any
                            // part of that value form separate groups.
                            oObjectData = (from ml in Variables.cNSEFORateSymbol
                                           group ml by (ml.Value.ExpiryDate) into g
                                           select new GetGridDataCombo
                                           {
                                               Expirydate = g.Key
                                           }).Distinct().ToList();
                        }


                        // Ends the exchange case whether or not a QueryType matched, so an
                        // unmatched query type returns null, not the list of another type.
                        break;
                    // Same three queries as NSEFO, but read from the BSEFO rate-symbol collection.
                    case "BSEFO":

                        if (QueryType == "SYMBOL")
                        {
                            oObjectData = (from ml in Variables.cBSEFORateSymbol
                                           group ml by (ml.Value.Symbol) into g
                                           select new GetGridDataCombo
                                           {
                                               // Distinct runs over freshly built objects, so
                                               // whether it removes anything depends on how
                                               // GetGridDataCombo defines equality. The grouping
                                               // has already left only one row per key.
                                               Symbol = g.Key
                                           }).Distinct().ToList();
                        }

                        else if (QueryType == "INSTRUMENT")
                        {


                            oObjectData = (from ml in Variables.cBSEFORateSymbol
                                           group ml by (ml.Value.InstrumentType) into g
                                           select new GetGridDataCombo
                                           {
                                               InstrumentType = g.Key
                                           }).Distinct().ToList();

                        }

                        else if (QueryType == "EXPIRY")
                        {
                            oObjectData = (from ml in Variables.cBSEFORateSymbol
                                           group ml by (ml.Value.ExpiryDate) into g
                                           select new GetGridDataCombo
                                           {
                                               Expirydate = g.Key
                                           }).Distinct().ToList();
                        }

                        break;
                    // The case label is the literal "MCXFOFO", so a caller must send exactly that
                    // text to reach cMCXFORateSymbol.
                    case "MCXFOFO":

                        if (QueryType == "SYMBOL")
                        {
                            oObjectData = (from ml in Variables.cMCXFORateSymbol
                                           group ml by (ml.Value.Symbol) into g
                                           select new GetGridDataCombo
                                           {
                                               Symbol = g.Key
                                           }).Distinct().ToList();
                        }

                        else if (QueryType == "INSTRUMENT")
                        {


                            oObjectData = (from ml in Variables.cMCXFORateSymbol
                                           group ml by (ml.Value.InstrumentType) into g
                                           select new GetGridDataCombo
                                           {
                                               InstrumentType = g.Key
                                           }).Distinct().ToList();

                        }

                        else if (QueryType == "EXPIRY")
                        {
                            oObjectData = (from ml in Variables.cMCXFORateSymbol
                                           group ml by (ml.Value.ExpiryDate) into g
                                           select new GetGridDataCombo
                                           {
                                               Expirydate = g.Key
                                           }).Distinct().ToList();
                        }


                        break;

                    // Plain "MCX" reads cMCXRateSymbol, which is a different collection from those
                    // behind "MCXFOFO" and "MCXCD".
                    case "MCX":

                        if (QueryType == "SYMBOL")
                        {
                            oObjectData = (from ml in Variables.cMCXRateSymbol
                                           group ml by (ml.Value.Symbol) into g
                                           select new GetGridDataCombo
                                           {
                                               Symbol = g.Key
                                           }).Distinct().ToList();
                        }

                        else if (QueryType == "INSTRUMENT")
                        {


                            oObjectData = (from ml in Variables.cMCXRateSymbol
                                           group ml by (ml.Value.InstrumentType) into g
                                           select new GetGridDataCombo
                                           {
                                               InstrumentType = g.Key
                                           }).Distinct().ToList();

                        }

                        else if (QueryType == "EXPIRY")
                        {
                            oObjectData = (from ml in Variables.cMCXRateSymbol
                                           group ml by (ml.Value.ExpiryDate) into g
                                           select new GetGridDataCombo
                                           {
                                               Expirydate = g.Key
                                           }).Distinct().ToList();
                        }


                        break;

                    // "NSECD" reads cNSECDRateSymbol with the same three query kinds.
                    case "NSECD":

                        if (QueryType == "SYMBOL")
                        {
                            oObjectData = (from ml in Variables.cNSECDRateSymbol
                                           group ml by (ml.Value.Symbol) into g
                                           select new GetGridDataCombo
                                           {
                                               Symbol = g.Key
                                           }).Distinct().ToList();
                        }

                        else if (QueryType == "INSTRUMENT")
                        {


                            oObjectData = (from ml in Variables.cNSECDRateSymbol
                                           group ml by (ml.Value.InstrumentType) into g
                                           select new GetGridDataCombo
                                           {
                                               InstrumentType = g.Key
                                           }).Distinct().ToList();

                        }

                        else if (QueryType == "EXPIRY")
                        {
                            oObjectData = (from ml in Variables.cNSECDRateSymbol
                                           group ml by (ml.Value.ExpiryDate) into g
                                           select new GetGridDataCombo
                                           {
                                               Expirydate = g.Key
                                           }).Distinct().ToList();
                        }


                        break;

                    // "BSECD" reads cBSECDRateSymbol. An empty collection gives an empty list, not
                    // null.
                    case "BSECD":

                        if (QueryType == "SYMBOL")
                        {
                            oObjectData = (from ml in Variables.cBSECDRateSymbol
                                           group ml by (ml.Value.Symbol) into g
                                           select new GetGridDataCombo
                                           {
                                               Symbol = g.Key
                                           }).Distinct().ToList();
                        }

                        else if (QueryType == "INSTRUMENT")
                        {


                            oObjectData = (from ml in Variables.cBSECDRateSymbol
                                           group ml by (ml.Value.InstrumentType) into g
                                           select new GetGridDataCombo
                                           {
                                               InstrumentType = g.Key
                                           }).Distinct().ToList();

                        }

                        else if (QueryType == "EXPIRY")
                        {
                            oObjectData = (from ml in Variables.cBSECDRateSymbol
                                           group ml by (ml.Value.ExpiryDate) into g
                                           select new GetGridDataCombo
                                           {
                                               Expirydate = g.Key
                                           }).Distinct().ToList();
                        }

                        break;
                    // "BSECOM" reads cBSECOMRateSymbol.
                    case "BSECOM":

                        if (QueryType == "SYMBOL")
                        {
                            oObjectData = (from ml in Variables.cBSECOMRateSymbol
                                           group ml by (ml.Value.Symbol) into g
                                           select new GetGridDataCombo
                                           {
                                               Symbol = g.Key
                                           }).Distinct().ToList();
                        }

                        else if (QueryType == "INSTRUMENT")
                        {


                            oObjectData = (from ml in Variables.cBSECOMRateSymbol
                                           group ml by (ml.Value.InstrumentType) into g
                                           select new GetGridDataCombo
                                           {
                                               InstrumentType = g.Key
                                           }).Distinct().ToList();

                        }

                        else if (QueryType == "EXPIRY")
                        {
                            oObjectData = (from ml in Variables.cBSECOMRateSymbol
                                           group ml by (ml.Value.ExpiryDate) into g
                                           select new GetGridDataCombo
                                           {
                                               Expirydate = g.Key
                                           }).Distinct().ToList();
                        }

                        break;
                    // "NSECOM" reads cNSECOMRateSymbol.
                    case "NSECOM":

                        if (QueryType == "SYMBOL")
                        {
                            oObjectData = (from ml in Variables.cNSECOMRateSymbol
                                           group ml by (ml.Value.Symbol) into g
                                           select new GetGridDataCombo
                                           {
                                               Symbol = g.Key
                                           }).Distinct().ToList();
                        }

                        else if (QueryType == "INSTRUMENT")
                        {


                            oObjectData = (from ml in Variables.cNSECOMRateSymbol
                                           group ml by (ml.Value.InstrumentType) into g
                                           select new GetGridDataCombo
                                           {
                                               InstrumentType = g.Key
                                           }).Distinct().ToList();

                        }

                        else if (QueryType == "EXPIRY")
                        {
                            oObjectData = (from ml in Variables.cNSECOMRateSymbol
                                           group ml by (ml.Value.ExpiryDate) into g
                                           select new GetGridDataCombo
                                           {
                                               Expirydate = g.Key
                                           }).Distinct().ToList();
                        }

                        break;
                    // "NCDEX" reads cNCDEXRateSymbol.
                    case "NCDEX":

                        if (QueryType == "SYMBOL")
                        {
                            oObjectData = (from ml in Variables.cNCDEXRateSymbol
                                           group ml by (ml.Value.Symbol) into g
                                           select new GetGridDataCombo
                                           {
                                               Symbol = g.Key
                                           }).Distinct().ToList();
                        }

                        else if (QueryType == "INSTRUMENT")
                        {


                            oObjectData = (from ml in Variables.cNCDEXRateSymbol
                                           group ml by (ml.Value.InstrumentType) into g
                                           select new GetGridDataCombo
                                           {
                                               InstrumentType = g.Key
                                           }).Distinct().ToList();


                        }

                        else if (QueryType == "EXPIRY")
                        {
                            oObjectData = (from ml in Variables.cNCDEXRateSymbol
                                           group ml by (ml.Value.ExpiryDate) into g
                                           select new GetGridDataCombo
                                           {
                                               Expirydate = g.Key
                                           }).Distinct().ToList();
                        }

                        break;
                    // "MCXCD" reads cMCXCDRateSymbol and is the last exchange branch. The position
                    // sources follow.
                    case "MCXCD":

                        if (QueryType == "SYMBOL")
                        {
                            oObjectData = (from ml in Variables.cMCXCDRateSymbol
                                           group ml by (ml.Value.Symbol) into g
                                           select new GetGridDataCombo
                                           {
                                               Symbol = g.Key
                                           }).Distinct().ToList();
                        }

                        else if (QueryType == "INSTRUMENT")
                        {


                            oObjectData = (from ml in Variables.cMCXCDRateSymbol
                                           group ml by (ml.Value.InstrumentType) into g
                                           select new GetGridDataCombo
                                           {
                                               InstrumentType = g.Key
                                           }).Distinct().ToList();

                        }

                        else if (QueryType == "EXPIRY")
                        {
                            oObjectData = (from ml in Variables.cMCXCDRateSymbol
                                           group ml by (ml.Value.ExpiryDate) into g
                                           select new GetGridDataCombo
                                           {
                                               Expirydate = g.Key
                                           }).Distinct().ToList();
                        }

                        break;
                    // "POS" lists one client's open positions. Here QueryType carries the client
                    // code, not a list kind, and rows whose NetQty is zero are dropped, so closed
                    // contracts do not appear.
                    case "POS":
                        // Date is empty both when sExchange had no tilde and when nothing followed
                        // the tilde, as in "POS~".
                        if (Date == string.Empty)
                        {
                            // Each matching position becomes its own row, with Qty holding NetQty.
                            // There is no grouping, so the output has as many rows as the client
                            // has open positions. A client with none gets an empty list, not null.
                            oObjectData = (from ml in Variables.cFONETPosition where ml.Value.Client == QueryType && ml.Value.NetQty != 0 select new GetGridDataCombo { Client = ml.Value.Client ,Segment=ml.Value.Segment,Symbol=ml.Value.Symbol, InstrumentType = ml.Value.InstrumentType, Expirydate = ml.Value.ExpiryDate, OptionType = ml.Value.OptionType, StrikePrice = ml.Value.StrikePrice, Qty = ml.Value.NetQty }).ToList();
                        }
                        else
                        {
                            // The date filter compares text, not dates. The expiry's date part is
                            // formatted with the custom pattern "dd/MM/yyy", where "yyy" prints at
                            // least three year digits (all four for a four-digit year) and "/"
                            // becomes the current culture's date separator. The caller's string
                            // must equal that text exactly. A date sent with a single-digit day or
                            // month, or with another separator, matches nothing and yields an
                            // empty list.
                            oObjectData = (from ml in Variables.cFONETPosition where ml.Value.Client == QueryType && ml.Value.NetQty != 0 && ml.Value.ExpiryDate.Date.ToString("dd/MM/yyy") == Date select new GetGridDataCombo { Client = ml.Value.Client, Segment = ml.Value.Segment, Symbol = ml.Value.Symbol, InstrumentType = ml.Value.InstrumentType, Expirydate = ml.Value.ExpiryDate, OptionType = ml.Value.OptionType, StrikePrice = ml.Value.StrikePrice, Qty = ml.Value.NetQty }).ToList();
                        }
                    
                        break;
                    // "PPOS" applies the same client, non-zero and optional expiry filters as POS,
                    // but to cPFONETPosition instead of cFONETPosition.
                    case "PPOS":
                         // If that collection has not been created, the branch builds nothing and
                         // the caller gets null rather than an empty list.
                         if (Variables.cPFONETPosition != null)
                        {
                            if (Date == string.Empty)
                            {
                                oObjectData = (from ml in Variables.cPFONETPosition where ml.Value.Client == QueryType && ml.Value.NetQty != 0 select new GetGridDataCombo { Client = ml.Value.Client, Segment = ml.Value.Segment, Symbol = ml.Value.Symbol, InstrumentType = ml.Value.InstrumentType, Expirydate = ml.Value.ExpiryDate, OptionType = ml.Value.OptionType, StrikePrice = ml.Value.StrikePrice, Qty = ml.Value.NetQty }).ToList();
                            }
                            else
                            {
                                oObjectData = (from ml in Variables.cPFONETPosition where ml.Value.Client == QueryType && ml.Value.NetQty != 0 && ml.Value.ExpiryDate.Date.ToString("dd/MM/yyy") == Date select new GetGridDataCombo { Client = ml.Value.Client, Segment = ml.Value.Segment, Symbol = ml.Value.Symbol, InstrumentType = ml.Value.InstrumentType, Expirydate = ml.Value.ExpiryDate, OptionType = ml.Value.OptionType, StrikePrice = ml.Value.StrikePrice, Qty = ml.Value.NetQty }).ToList();
                            }
                    
                        }
                        break;
                    // The branch-level sources join client master entries to positions and sum
                    // quantities, ignoring QueryType and Date entirely.
                    case "POSBRANCH":
                        // This is an inner join: a position whose client code has no client master
                        // entry is left out. Positions are grouped by branch code plus the full
                        // contract key (segment, instrument, symbol, expiry, strike, option type),
                        // and NetQty is summed. Two clients of one branch holding 5 and -2 of the
                        // same contract give one row with Qty 3. Contracts differing only in
                        // strike stay separate. Unlike POS, zero totals are not filtered out.
                        oObjectData = (from c in Variables.cClientMaster join ml in Variables.cFONETPosition on c.Value.ClientCode equals ml.Value.Client 
                                       group ml by new { c.Value.BranchCode, ml.Value.Segment, ml.Value.InstrumentType, ml.Value.Symbol, ml.Value.ExpiryDate, ml.Value.StrikePrice, ml.Value.OptionType } into g
                                       select new GetGridDataCombo
                                       {
                                           // The branch code is returned in the Client field, so
                                           // for this query the caller must read that column as
                                           // the branch.
                                           Client = g.Key.BranchCode,
                                           Segment = g.Key.Segment,
                                           Symbol = g.Key.Symbol,
                                           InstrumentType = g.Key.InstrumentType,
                                           Expirydate = g.Key.ExpiryDate,
                                           OptionType = g.Key.OptionType,
                                           StrikePrice = g.Key.StrikePrice,
                                           Qty = g.Sum(ml => ml.Value.NetQty)
                                       }).ToList();
                        break;
                    // "POSSUBBRANCH" performs the same roll-up with SubBranchCode as the grouping
                    // level.
                    case "POSSUBBRANCH":

                        // A group whose positions net to zero, such as +4 and -4 held by two
                        // clients of one sub-branch, is still returned with Qty 0.
                        oObjectData = (from c in Variables.cClientMaster
                                       join ml in Variables.cFONETPosition on c.Value.ClientCode equals ml.Value.Client
                                       group ml by new { c.Value.SubBranchCode , ml.Value.Segment, ml.Value.InstrumentType, ml.Value.Symbol, ml.Value.ExpiryDate, ml.Value.StrikePrice, ml.Value.OptionType } into g
                                       select new GetGridDataCombo
                                       {
                                           // Client carries the sub-branch code.
                                           Client = g.Key.SubBranchCode,
                                           Segment = g.Key.Segment,
                                           Symbol = g.Key.Symbol,
                                           InstrumentType = g.Key.InstrumentType,
                                           Expirydate = g.Key.ExpiryDate,
                                           OptionType = g.Key.OptionType,
                                           StrikePrice = g.Key.StrikePrice,
                                           Qty = g.Sum(ml => ml.Value.NetQty)
                                       }).ToList();
                        break;
                       
                    // "POSGROUP" groups by the client master's GroupClient value.
                    case "POSGROUP":

                        // Clients that share a GroupClient are netted together per contract, so a
                        // long position held by one and a short held by another cancel in the
                        // summed Qty.
                        oObjectData = (from c in Variables.cClientMaster
                                       join ml in Variables.cFONETPosition on c.Value.ClientCode equals ml.Value.Client
                                       group ml by new { c.Value.GroupClient , ml.Value.Segment, ml.Value.InstrumentType, ml.Value.Symbol, ml.Value.ExpiryDate, ml.Value.StrikePrice, ml.Value.OptionType } into g
                                       select new GetGridDataCombo
                                       {
                                           // Client carries the GroupClient value.
                                           Client = g.Key.GroupClient,
                                           Segment = g.Key.Segment,
                                           Symbol = g.Key.Symbol,
                                           InstrumentType = g.Key.InstrumentType,
                                           Expirydate = g.Key.ExpiryDate,
                                           OptionType = g.Key.OptionType,
                                           StrikePrice = g.Key.StrikePrice,
                                           Qty = g.Sum(ml => ml.Value.NetQty)
                                       }).ToList();
                        break;
                    // "POSREGION" nets positions across every branch in a region.
                    case "POSREGION":

                        // All clients whose Region matches merge into one row per contract,
                        // whichever branch or group they belong to.
                        oObjectData = (from c in Variables.cClientMaster
                                       join ml in Variables.cFONETPosition on c.Value.ClientCode equals ml.Value.Client
                                       group ml by new { c.Value.Region , ml.Value.Segment, ml.Value.InstrumentType, ml.Value.Symbol, ml.Value.ExpiryDate, ml.Value.StrikePrice, ml.Value.OptionType } into g
                                       select new GetGridDataCombo
                                       {
                                           // Client carries the region value.
                                           Client = g.Key.Region,
                                           Segment = g.Key.Segment,
                                           Symbol = g.Key.Symbol,
                                           InstrumentType = g.Key.InstrumentType,
                                           Expirydate = g.Key.ExpiryDate,
                                           OptionType = g.Key.OptionType,
                                           StrikePrice = g.Key.StrikePrice,
                                           Qty = g.Sum(ml => ml.Value.NetQty)
                                       }).ToList();
                        break;
                    // "POSRMTL" groups by the client master's RMCode.
                    case "POSRMTL":

                        // The grouping key is written out field by field, but it matches the other
                        // roll-ups apart from the first member. If NetQty is an integer type,
                        // Enumerable.Sum throws OverflowException when a total leaves its range,
                        // and the catch below turns that into a null result.
                        oObjectData = (from c in Variables.cClientMaster
                                       join ml in Variables.cFONETPosition on c.Value.ClientCode equals ml.Value.Client
                                       group ml by new
                                       {
                                           c.Value.RMCode,
                                           ml.Value.Segment,
                                           ml.Value.InstrumentType,
                                           ml.Value.Symbol,
                                           ml.Value.ExpiryDate,
                                           ml.Value.StrikePrice,
                                           ml.Value.OptionType
                                       }
                        into g
                                       select new GetGridDataCombo
                                       {
                                           // Client carries RMCode.
                                           Client = g.Key.RMCode,
                                           Segment = g.Key.Segment,
                                           Symbol = g.Key.Symbol,
                                           InstrumentType = g.Key.InstrumentType,
                                           Expirydate = g.Key.ExpiryDate,
                                           OptionType = g.Key.OptionType,
                                           StrikePrice = g.Key.StrikePrice,
                                           Qty = g.Sum(ml => ml.Value.NetQty)
                                       }).ToList();
                        break;



                }

            }
            catch (Exception ex)
            {
                // Logs the error with this service instance as the source. The exception is not
                // rethrown, so the WCF client sees a normal reply carrying a null list rather than
                // a fault.
                LogWriter.WriteLog(this, ex);
            }
            // Returns the list built by the branch that ran, or null in the cases noted at the
            // declaration of oObjectData, so callers must check for null before binding.
            return oObjectData;

        }
        #endregion


    }



}
