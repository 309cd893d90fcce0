/*
 * Builds one flat list of net positions for a caller by merging derivative (FO) positions and
 * equity positions into a single row type. The userinfo string selects a case that decides which
 * clients are visible: the caller's own list of client codes, every client, or clients whose
 * branch, group, RM or client code matches UserName. Each case runs two inner-join queries against
 * the client master, one over the FO position collection and one over the equity position
 * collection. These joins add the branch code and client name to each row. Equity rows are mapped
 * into the FO row shape with fixed values for the fields equities lack, and both lists are merged
 * on return. Any exception is logged, and whatever was built before it is still returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using RMS.Masters;
using RMS.Reports;
using RMS.Global;
using System.Data;
using RMS;
using RMS.Logs;

namespace WcfRmsService
{
    public partial class RmsService : IRmsService
    {
        /// <summary>
        /// Explicit implementation of the service contract, so it is reachable only through
        /// IRmsService. userinfo is matched case-sensitively against six literal role strings; any
        /// other value, including null, matches no case, leaves both lists null and yields an empty
        /// list. UserName is used differently per case: as a key into the per-user client lists for
        /// CUSTOM, ignored for ADMIN, and compared case-insensitively against the branch code,
        /// group client, RM code or client code for the others. The returned list is never null.
        /// </summary>
        List<FoNetPosition> IRmsService.GetCombineNetPosition(string userinfo, string UserName)
        {
            // Both lists start null, and the null-coalescing on return turns a query that never
            // ran or threw before assignment into an empty contribution. Example: if the FO query
            // succeeds and the EQ query throws, FO keeps its rows, EQ stays null, and the caller
            // receives only the FO rows.
            List<FoNetPosition> FO = null;
            // In every case EQ is assigned only after FO, so an exception in the FO query also
            // leaves EQ null and the caller gets nothing for either segment.
            List<FoNetPosition> EQ = null;
            // The try covers every query, so an exception from the per-user client lookup, or from
            // a null code read inside any filter, ends the current case in the catch below instead
            // of faulting the service call.
            try
            {
                // A switch on a string compares ordinally and case-sensitively, so values such as
                // "admin" or " ADMIN" match nothing and return an empty list without anything
                // being logged.
                switch (userinfo)
                {
                    // CUSTOM restricts visibility to the client codes held in the caller's own
                    // entry of the per-user lists; each listed code is trimmed before comparison,
                    // but the position and client-master codes are compared exactly as stored.
                    case "CUSTOM":
                        // Starts from the FO positions, keeps only those whose Client equals one
                        // of the trimmed codes in the caller's list, then attaches the
                        // client-master entry with the same code. Both joins are inner joins, so a
                        // position whose client is not listed, or has no client-master entry, is
                        // dropped. A code that appears twice in the caller's list produces the
                        // same position once per match. Example: entries "A1 " and "A1" both trim
                        // to "A1", so each A1 position yields two rows.
                        FO = (from ml in Variables.cFONETPosition
                              join uc in Variables.CUserinfo[UserName].clintinfo on ml.Value.Client equals uc.Trim()
                              join c in Variables.cClientMaster on ml.Value.Client equals c.Value.ClientCode
                              select new FoNetPosition
                              {
                                  // Every FO field is copied straight from the position entry
                                  // except Branch and Name, which come from the client master, and
                                  // FlagChange, which takes the position's Flags value.
                                  Client = ml.Value.Client,
                                  Branch = c.Value.BranchCode,
                                  Name = c.Value.ClientName,
                                  Segment = ml.Value.Segment,
                                  InstrumentType = ml.Value.InstrumentType,
                                  Symbol = ml.Value.Symbol,
                                  ExpiryDate = ml.Value.ExpiryDate,
                                  OptionType = ml.Value.OptionType,
                                  StrikePrice = ml.Value.StrikePrice,
                                  BfQty = ml.Value.BfQty,
                                  BfRate = ml.Value.BfRate,
                                  BuyQty = ml.Value.BuyQty,
                                  BuyUnit = ml.Value.BuyUnit,
                                  BuyValue = ml.Value.BuyValue,
                                  SellQty = ml.Value.SellQty,
                                  SellUnit = ml.Value.SellUnit,
                                  SellValue = ml.Value.SellValue,
                                  NetQty = ml.Value.NetQty,
                                  NetUnit = ml.Value.NetUnit,
                                  NetValue = ml.Value.NetValue,
                                  MTM = ml.Value.MTM,
                                  DayMTM = ml.Value.DayMTM,
                                  DayBuyQty = ml.Value.DayBuyQty,
                                  DayBuyValue = ml.Value.DayBuyValue,
                                  DaySellQty = ml.Value.DaySellQty,
                                  DaySellValue = ml.Value.DaySellValue,
                                  DayNetQty = ml.Value.DayNetQty,
                                  DayNetValue = ml.Value.DayNetValue,
                                  DayBuyUnit = ml.Value.DayBuyUnit,
                                  DaySellUnit = ml.Value.DaySellUnit,
                                  DayNetUnit = ml.Value.DayNetUnit,
                                  FlagChange = ml.Value.Flags,
                                  Ltp = ml.Value.Ltp
                              }).ToList();

                        // Builds the equity side in the opposite order: the client master first,
                        // filtered by the caller's trimmed list, then the equity positions for
                        // each remaining client. The order of the equity rows therefore follows
                        // the enumeration order of the client master, not of the equity positions.
                        EQ = (from c in Variables.cClientMaster
                              join uc in Variables.CUserinfo[UserName].clintinfo on c.Value.ClientCode equals uc.Trim()
  
                              join ml in Variables.cEQNETPosition on c.Value.ClientCode equals ml.Value.Client
                              select new FoNetPosition
                              {
                                  // Equity rows reuse the FO row shape: ISINCode goes into
                                  // InstrumentType and ISINName into Symbol, OptionType is the
                                  // literal "EQ", and the strike, brought-forward and unit fields
                                  // are set to zero. DayMTM and the Day buy, sell and net fields
                                  // are not assigned here, so they keep whatever FoNetPosition
                                  // initialises them to. A consumer can separate equity rows by
                                  // testing OptionType for "EQ".
                                  Client = ml.Value.Client,
                                  Branch = c.Value.BranchCode,
                                  Name = c.Value.ClientName,
                                  Segment = ml.Value.Segment,
                                  InstrumentType = ml.Value.ISINCode,
                                  Symbol = ml.Value.ISINName,
                                  ExpiryDate = Convert.ToDateTime("01/01/1980"),
                                  OptionType = "EQ",
                                  StrikePrice = 0,
                                  BfQty = 0,
                                  BfRate = 0,
                                  BuyQty = ml.Value.BuyQty,
                                  BuyUnit = 0,
                                  BuyValue = ml.Value.BuyValue,
                                  SellQty = ml.Value.SellQty,
                                  SellUnit = 0,
                                  SellValue = ml.Value.SellValue,
                                  NetQty = ml.Value.NetQty,
                                  NetUnit = 0,
                                  NetValue = ml.Value.NetValue,
                                  MTM = ml.Value.MTM,
                                  FlagChange = ml.Value.Flags,
                                  Ltp = ml.Value.Ltp
                              }).ToList();
                        // Reaching break means ToList has materialised both queries, so later
                        // changes to the shared position collections do not change which rows this
                        // call returns.
                        break;

                    // ADMIN applies no visibility filter and does not read UserName: every FO and
                    // equity position whose client exists in the client master is returned.
                    case "ADMIN":
                        // The only restriction is the inner join on client code, so positions for
                        // clients absent from the client master are left out. Example: with
                        // positions for clients X and Y and only X in the master, only X's rows
                        // are returned.
                        FO = (from ml in Variables.cFONETPosition
                              join c in Variables.cClientMaster on ml.Value.Client equals c.Value.ClientCode
                              select new FoNetPosition
                              {
                                  // The mapping is the same in all six FO projections; a new
                                  // position field has to be added to each of them to appear for
                                  // every role.
                                  Client = ml.Value.Client,
                                  Branch = c.Value.BranchCode,
                                  Name = c.Value.ClientName,
                                  Segment = ml.Value.Segment,
                                  InstrumentType = ml.Value.InstrumentType,
                                  Symbol = ml.Value.Symbol,
                                  ExpiryDate = ml.Value.ExpiryDate,
                                  OptionType = ml.Value.OptionType,
                                  StrikePrice = ml.Value.StrikePrice,
                                  BfQty = ml.Value.BfQty,
                                  BfRate = ml.Value.BfRate,
                                  BuyQty = ml.Value.BuyQty,
                                  BuyUnit = ml.Value.BuyUnit,
                                  BuyValue = ml.Value.BuyValue,
                                  SellQty = ml.Value.SellQty,
                                  SellUnit = ml.Value.SellUnit,
                                  SellValue = ml.Value.SellValue,
                                  NetQty = ml.Value.NetQty,
                                  NetUnit = ml.Value.NetUnit,
                                  NetValue = ml.Value.NetValue,
                                  MTM = ml.Value.MTM,
                                  DayMTM = ml.Value.DayMTM,
                                  DayBuyQty = ml.Value.DayBuyQty,
                                  DayBuyValue = ml.Value.DayBuyValue,
                                  DaySellQty = ml.Value.DaySellQty,
                                  DaySellValue = ml.Value.DaySellValue,
                                  DayNetQty = ml.Value.DayNetQty,
                                  DayNetValue = ml.Value.DayNetValue,
                                  DayBuyUnit = ml.Value.DayBuyUnit,
                                  DaySellUnit = ml.Value.DaySellUnit,
                                  DayNetUnit = ml.Value.DayNetUnit,
                                  FlagChange = ml.Value.Flags,
                                  Ltp = ml.Value.Ltp
                              }).ToList();

                        // Starts from the whole client master, so a client with no equity
                        // positions contributes nothing and a client with several contributes one
                        // row per position.
                        EQ = (from c in Variables.cClientMaster
                              join ml in Variables.cEQNETPosition on c.Value.ClientCode equals ml.Value.Client
                              select new FoNetPosition
                              {
                                  // ExpiryDate is parsed from the literal on every row using the
                                  // current culture; because the day and month are both 01,
                                  // day-first and month-first cultures read the same date, and all
                                  // equity rows share it.
                                  Client = ml.Value.Client,
                                  Branch = c.Value.BranchCode,
                                  Name = c.Value.ClientName,
                                  Segment = ml.Value.Segment,
                                  InstrumentType = ml.Value.ISINCode,
                                  Symbol = ml.Value.ISINName,
                                  ExpiryDate = Convert.ToDateTime("01/01/1980"),
                                  OptionType = "EQ",
                                  StrikePrice = 0,
                                  BfQty = 0,
                                  BfRate = 0,
                                  BuyQty = ml.Value.BuyQty,
                                  BuyUnit = 0,
                                  BuyValue = ml.Value.BuyValue,
                                  SellQty = ml.Value.SellQty,
                                  SellUnit = 0,
                                  SellValue = ml.Value.SellValue,
                                  NetQty = ml.Value.NetQty,
                                  NetUnit = 0,
                                  NetValue = ml.Value.NetValue,
                                  MTM = ml.Value.MTM,
                                  FlagChange = ml.Value.Flags,
                                  Ltp = ml.Value.Ltp
                              }).ToList();
                        break;


                    // BRANCH treats UserName as a branch code and shows clients whose BranchCode
                    // matches it, ignoring case.
                    case "BRANCH":
                        // The Where lambda's parameter is named ml but ranges over client-master
                        // entries, not positions, and is separate from the query's ml range
                        // variable. The filter upper-cases both sides with the current culture, so
                        // "br1" matches branch "BR1"; the join on client code that follows stays
                        // exact and case-sensitive. A client-master entry whose BranchCode is null
                        // throws inside the filter, which the catch turns into a logged error and
                        // an empty result.
                        FO=(from ml in Variables.cFONETPosition
                            join c in Variables.cClientMaster.Where(ml => ml.Value.BranchCode.ToUpper() == UserName.ToUpper()) on ml.Value.Client equals c.Value.ClientCode
                            select new FoNetPosition
                            {
                                // Branch comes from the client master as stored, so it may differ
                                // in case from the UserName that passed the filter.
                                Client = ml.Value.Client,
                                Branch = c.Value.BranchCode,
                                Name = c.Value.ClientName,
                                Segment = ml.Value.Segment,
                                InstrumentType = ml.Value.InstrumentType,
                                Symbol = ml.Value.Symbol,
                                ExpiryDate = ml.Value.ExpiryDate,
                                OptionType = ml.Value.OptionType,
                                StrikePrice = ml.Value.StrikePrice,
                                BfQty = ml.Value.BfQty,
                                BfRate = ml.Value.BfRate,
                                BuyQty = ml.Value.BuyQty,
                                BuyUnit = ml.Value.BuyUnit,
                                BuyValue = ml.Value.BuyValue,
                                SellQty = ml.Value.SellQty,
                                SellUnit = ml.Value.SellUnit,
                                SellValue = ml.Value.SellValue,
                                NetQty = ml.Value.NetQty,
                                NetUnit = ml.Value.NetUnit,
                                NetValue = ml.Value.NetValue,
                                MTM = ml.Value.MTM,
                                DayMTM = ml.Value.DayMTM,
                                DayBuyQty = ml.Value.DayBuyQty,
                                DayBuyValue = ml.Value.DayBuyValue,
                                DaySellQty = ml.Value.DaySellQty,
                                DaySellValue = ml.Value.DaySellValue,
                                DayNetQty = ml.Value.DayNetQty,
                                DayNetValue = ml.Value.DayNetValue,
                                DayBuyUnit = ml.Value.DayBuyUnit,
                                DaySellUnit = ml.Value.DaySellUnit,
                                DayNetUnit = ml.Value.DayNetUnit,
                                FlagChange = ml.Value.Flags,
                                Ltp = ml.Value.Ltp
                            }).ToList();

                        // Applies the same branch test to the client master before joining equity
                        // positions, so the FO and equity rows for a branch cover the same set of
                        // clients.
                        EQ = (from c in Variables.cClientMaster.Where(ml => ml.Value.BranchCode.ToUpper() == UserName.ToUpper())
                              join ml in Variables.cEQNETPosition on c.Value.ClientCode equals ml.Value.Client
                              select new FoNetPosition
                              {
                                  Client = ml.Value.Client,
                                  Branch = c.Value.BranchCode,
                                  Name = c.Value.ClientName,
                                  Segment = ml.Value.Segment,
                                  InstrumentType = ml.Value.ISINCode,
                                  Symbol = ml.Value.ISINName,
                                  ExpiryDate = Convert.ToDateTime("01/01/1980"),
                                  OptionType = "EQ",
                                  StrikePrice = 0,
                                  BfQty = 0,
                                  BfRate = 0,
                                  BuyQty = ml.Value.BuyQty,
                                  BuyUnit = 0,
                                  BuyValue = ml.Value.BuyValue,
                                  SellQty = ml.Value.SellQty,
                                  SellUnit = 0,
                                  SellValue = ml.Value.SellValue,
                                  NetQty = ml.Value.NetQty,
                                  NetUnit = 0,
                                  NetValue = ml.Value.NetValue,
                                  MTM = ml.Value.MTM,
                                  FlagChange = ml.Value.Flags,
                                  Ltp = ml.Value.Ltp
                              }).ToList();
                        break;


                    // GROUP treats UserName as a group-client value and shows every client whose
                    // GroupClient matches it, ignoring case.
                    case "GROUP":
                        // Same structure as BRANCH, with GroupClient as the filtered field. The
                        // filter reads GroupClient on every client-master entry, so a single null
                        // value throws and ends this case in the catch, even if that client holds
                        // no positions.
                        FO = (from ml in Variables.cFONETPosition
                              join c in Variables.cClientMaster.Where(ml => ml.Value.GroupClient.ToUpper() == UserName.ToUpper()) on ml.Value.Client equals c.Value.ClientCode
                              select new FoNetPosition
                              {
                                  // Branch on these rows is still the client's BranchCode, not the
                                  // group value used for filtering.
                                  Client = ml.Value.Client,
                                  Branch = c.Value.BranchCode,
                                  Name = c.Value.ClientName,
                                  Segment = ml.Value.Segment,
                                  InstrumentType = ml.Value.InstrumentType,
                                  Symbol = ml.Value.Symbol,
                                  ExpiryDate = ml.Value.ExpiryDate,
                                  OptionType = ml.Value.OptionType,
                                  StrikePrice = ml.Value.StrikePrice,
                                  BfQty = ml.Value.BfQty,
                                  BfRate = ml.Value.BfRate,
                                  BuyQty = ml.Value.BuyQty,
                                  BuyUnit = ml.Value.BuyUnit,
                                  BuyValue = ml.Value.BuyValue,
                                  SellQty = ml.Value.SellQty,
                                  SellUnit = ml.Value.SellUnit,
                                  SellValue = ml.Value.SellValue,
                                  NetQty = ml.Value.NetQty,
                                  NetUnit = ml.Value.NetUnit,
                                  NetValue = ml.Value.NetValue,
                                  MTM = ml.Value.MTM,
                                  DayMTM = ml.Value.DayMTM,
                                  DayBuyQty = ml.Value.DayBuyQty,
                                  DayBuyValue = ml.Value.DayBuyValue,
                                  DaySellQty = ml.Value.DaySellQty,
                                  DaySellValue = ml.Value.DaySellValue,
                                  DayNetQty = ml.Value.DayNetQty,
                                  DayNetValue = ml.Value.DayNetValue,
                                  DayBuyUnit = ml.Value.DayBuyUnit,
                                  DaySellUnit = ml.Value.DaySellUnit,
                                  DayNetUnit = ml.Value.DayNetUnit,
                                  FlagChange = ml.Value.Flags,
                                  Ltp = ml.Value.Ltp
                              }).ToList();

                        // Repeats the group filter for the equity side; the client master is
                        // enumerated again here rather than reusing the FO result.
                        EQ = (from c in Variables.cClientMaster.Where(ml => ml.Value.GroupClient.ToUpper() == UserName.ToUpper())
                              join ml in Variables.cEQNETPosition on c.Value.ClientCode equals ml.Value.Client
                              select new FoNetPosition
                              {
                                  Client = ml.Value.Client,
                                  Branch = c.Value.BranchCode,
                                  Name = c.Value.ClientName,
                                  Segment = ml.Value.Segment,
                                  InstrumentType = ml.Value.ISINCode,
                                  Symbol = ml.Value.ISINName,
                                  ExpiryDate = Convert.ToDateTime("01/01/1980"),
                                  OptionType = "EQ",
                                  StrikePrice = 0,
                                  BfQty = 0,
                                  BfRate = 0,
                                  BuyQty = ml.Value.BuyQty,
                                  BuyUnit = 0,
                                  BuyValue = ml.Value.BuyValue,
                                  SellQty = ml.Value.SellQty,
                                  SellUnit = 0,
                                  SellValue = ml.Value.SellValue,
                                  NetQty = ml.Value.NetQty,
                                  NetUnit = 0,
                                  NetValue = ml.Value.NetValue,
                                  MTM = ml.Value.MTM,
                                  FlagChange = ml.Value.Flags,
                                  Ltp = ml.Value.Ltp
                              }).ToList();
                        break;

                    // RM treats UserName as an RM code and returns positions of clients whose
                    // RMCode matches it, ignoring case.
                    case "RM":
                        // The filter reads RMCode on every client-master entry, so one entry with
                        // a null RMCode makes the FO query throw and the call returns an empty
                        // list.
                        FO = (from ml in Variables.cFONETPosition
                              join c in Variables.cClientMaster.Where(ml => ml.Value.RMCode.ToUpper() == UserName.ToUpper()) on ml.Value.Client equals c.Value.ClientCode
                              select new FoNetPosition
                              {
                                  // DayMTM and the Day fields are copied here but not in the
                                  // equity projection, so totals of those columns across the
                                  // merged list combine the FO values with whatever default the
                                  // equity rows carry.
                                  Client = ml.Value.Client,
                                  Branch = c.Value.BranchCode,
                                  Name = c.Value.ClientName,
                                  Segment = ml.Value.Segment,
                                  InstrumentType = ml.Value.InstrumentType,
                                  Symbol = ml.Value.Symbol,
                                  ExpiryDate = ml.Value.ExpiryDate,
                                  OptionType = ml.Value.OptionType,
                                  StrikePrice = ml.Value.StrikePrice,
                                  BfQty = ml.Value.BfQty,
                                  BfRate = ml.Value.BfRate,
                                  BuyQty = ml.Value.BuyQty,
                                  BuyUnit = ml.Value.BuyUnit,
                                  BuyValue = ml.Value.BuyValue,
                                  SellQty = ml.Value.SellQty,
                                  SellUnit = ml.Value.SellUnit,
                                  SellValue = ml.Value.SellValue,
                                  NetQty = ml.Value.NetQty,
                                  NetUnit = ml.Value.NetUnit,
                                  NetValue = ml.Value.NetValue,
                                  MTM = ml.Value.MTM,
                                  DayMTM = ml.Value.DayMTM,
                                  DayBuyQty = ml.Value.DayBuyQty,
                                  DayBuyValue = ml.Value.DayBuyValue,
                                  DaySellQty = ml.Value.DaySellQty,
                                  DaySellValue = ml.Value.DaySellValue,
                                  DayNetQty = ml.Value.DayNetQty,
                                  DayNetValue = ml.Value.DayNetValue,
                                  DayBuyUnit = ml.Value.DayBuyUnit,
                                  DaySellUnit = ml.Value.DaySellUnit,
                                  DayNetUnit = ml.Value.DayNetUnit,
                                  FlagChange = ml.Value.Flags,
                                  Ltp = ml.Value.Ltp
                              }).ToList();

                        // The equity side repeats the RM filter independently and enumerates the
                        // client master a second time, so the two queries each read the shared
                        // collections at their own moment.
                        EQ = (from c in Variables.cClientMaster.Where(ml => ml.Value.RMCode.ToUpper() == UserName.ToUpper())
                              join ml in Variables.cEQNETPosition on c.Value.ClientCode equals ml.Value.Client
                              select new FoNetPosition
                              {
                                  // Every equity row gets OptionType "EQ" and a zero StrikePrice
                                  // whatever the role, so sorting or grouping on those columns
                                  // keeps equity rows together.
                                  Client = ml.Value.Client,
                                  Branch = c.Value.BranchCode,
                                  Name = c.Value.ClientName,
                                  Segment = ml.Value.Segment,
                                  InstrumentType = ml.Value.ISINCode,
                                  Symbol = ml.Value.ISINName,
                                  ExpiryDate = Convert.ToDateTime("01/01/1980"),
                                  OptionType = "EQ",
                                  StrikePrice = 0,
                                  BfQty = 0,
                                  BfRate = 0,
                                  BuyQty = ml.Value.BuyQty,
                                  BuyUnit = 0,
                                  BuyValue = ml.Value.BuyValue,
                                  SellQty = ml.Value.SellQty,
                                  SellUnit = 0,
                                  SellValue = ml.Value.SellValue,
                                  NetQty = ml.Value.NetQty,
                                  NetUnit = 0,
                                  NetValue = ml.Value.NetValue,
                                  MTM = ml.Value.MTM,
                                  FlagChange = ml.Value.Flags,
                                  Ltp = ml.Value.Ltp
                              }).ToList();
                        break;

                    // CLIENT treats UserName as the caller's own client code, so only positions of
                    // client-master entries whose code equals it, ignoring case, are returned.
                    case "CLIENT":
                        // Example: UserName "ab12" passes the filter for a master entry "AB12",
                        // and the join then picks positions whose Client is exactly "AB12"; a
                        // position stored as "ab12" would not join.
                        FO = (from ml in Variables.cFONETPosition
                              join c in Variables.cClientMaster.Where(ml => ml.Value.ClientCode.ToUpper() == UserName.ToUpper()) on ml.Value.Client equals c.Value.ClientCode
                              select new FoNetPosition
                              {
                                  Client = ml.Value.Client,
                                  Branch = c.Value.BranchCode,
                                  Name = c.Value.ClientName,
                                  Segment = ml.Value.Segment,
                                  InstrumentType = ml.Value.InstrumentType,
                                  Symbol = ml.Value.Symbol,
                                  ExpiryDate = ml.Value.ExpiryDate,
                                  OptionType = ml.Value.OptionType,
                                  StrikePrice = ml.Value.StrikePrice,
                                  BfQty = ml.Value.BfQty,
                                  BfRate = ml.Value.BfRate,
                                  BuyQty = ml.Value.BuyQty,
                                  BuyUnit = ml.Value.BuyUnit,
                                  BuyValue = ml.Value.BuyValue,
                                  SellQty = ml.Value.SellQty,
                                  SellUnit = ml.Value.SellUnit,
                                  SellValue = ml.Value.SellValue,
                                  NetQty = ml.Value.NetQty,
                                  NetUnit = ml.Value.NetUnit,
                                  NetValue = ml.Value.NetValue,
                                  MTM = ml.Value.MTM,
                                  DayMTM = ml.Value.DayMTM,
                                  DayBuyQty = ml.Value.DayBuyQty,
                                  DayBuyValue = ml.Value.DayBuyValue,
                                  DaySellQty = ml.Value.DaySellQty,
                                  DaySellValue = ml.Value.DaySellValue,
                                  DayNetQty = ml.Value.DayNetQty,
                                  DayNetValue = ml.Value.DayNetValue,
                                  DayBuyUnit = ml.Value.DayBuyUnit,
                                  DaySellUnit = ml.Value.DaySellUnit,
                                  DayNetUnit = ml.Value.DayNetUnit,
                                  FlagChange = ml.Value.Flags,
                                  Ltp = ml.Value.Ltp
                              }).ToList();

                        // The equity side uses the same single-client filter, so both segments are
                        // limited to the same client code.
                        EQ = (from c in Variables.cClientMaster.Where(ml => ml.Value.ClientCode.ToUpper() == UserName.ToUpper())
                              join ml in Variables.cEQNETPosition on c.Value.ClientCode equals ml.Value.Client
                              select new FoNetPosition
                              {
                                  // Segment on equity rows comes from the equity position entry
                                  // itself, not from a fixed value like OptionType.
                                  Client = ml.Value.Client,
                                  Branch = c.Value.BranchCode,
                                  Name = c.Value.ClientName,
                                  Segment = ml.Value.Segment,
                                  InstrumentType = ml.Value.ISINCode,
                                  Symbol = ml.Value.ISINName,
                                  ExpiryDate = Convert.ToDateTime("01/01/1980"),
                                  OptionType = "EQ",
                                  StrikePrice = 0,
                                  BfQty = 0,
                                  BfRate = 0,
                                  BuyQty = ml.Value.BuyQty,
                                  BuyUnit = 0,
                                  BuyValue = ml.Value.BuyValue,
                                  SellQty = ml.Value.SellQty,
                                  SellUnit = 0,
                                  SellValue = ml.Value.SellValue,
                                  NetQty = ml.Value.NetQty,
                                  NetUnit = 0,
                                  NetValue = ml.Value.NetValue,
                                  MTM = ml.Value.MTM,
                                  FlagChange = ml.Value.Flags,
                                  Ltp = ml.Value.Ltp
                              }).ToList();
                        break;

                }
            }
            catch (Exception Ex)
            {
                // The exception is only logged: nothing is rethrown and no fault reaches the WCF
                // caller, who cannot tell a failed query from a user with no positions. Lists
                // assigned before the failure are kept.
                LogWriter.WriteLog(this, Ex);
            }

            // Returns the FO rows followed by the equity rows. Enumerable.Union yields only
            // distinct items under FoNetPosition's default equality; since every row is a new
            // object, rows collapse only if that type defines value equality, and otherwise
            // duplicates from repeated join matches stay. The null-coalescing makes the result an
            // empty list, never null, when a case did not run or failed before assignment.
            return (FO ?? new List<FoNetPosition>()).Union(EQ ?? new List<FoNetPosition>()).ToList();
        }

    }
}
