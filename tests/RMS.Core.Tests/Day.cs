using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RMS.Global;
using RMS.Masters;
using RMS.Rate;

namespace RMS.Core.Tests
{
    /// <summary>
    /// The engine state the start of day leaves behind (parameters, segments, business date),
    /// set directly, as the tests begin behind the licence check and the database loaders.
    /// </summary>
    static class Day
    {
        public static readonly DateTime Date = new DateTime(2026, 12, 11);

        /// <summary>The NSE cash master holds INFY (token 1594), last traded at 1400.</summary>
        public static NSEEQRate Infy;

        public static void Start()
        {
            string home = Path.Combine(Path.GetTempPath(), "rmscore-tests");
            Directory.CreateDirectory(home);
            Variables.RMS_HOME = home;
            Variables.para = new ConcurrentDictionary<string, string>(("ADDCOLATRALTOBENF ADDCOLATRALTOBENFCUSPA ADJUSTAMT ANALYSIS APPLIEDMARGINEQ ARBITDATA2 ARBITVAL BANALERT BCDLTPNCD BENCUSPA BFPOS CM CTCLINIT CUSTODIAN DROPCOPY DTRNG EXPORTTRADE FOSPEED FPEAK IGNOREIT IGNOREUSERID LOGMSG MARGINTRDCOL MCXCROSS MCXRPFCHANGE MEMBERVAR MINVAR MTF NCDLTPBCD NCMSTRADE NEWAPPLIEDMARGINEQ NOTTRADEDCLIENT PARAM PARAMS PLEDGEABLEHOLDING PLEDGENET PRICE SELF SELFSMS SETLERID SMSBATCHTIME SPANONLY TEAMUSERID TRIGEVENT")
                .Split(' ').ToDictionary(k => k, k => "N"));
            Variables.para["RMS_HOME"] = home;
            Variables.BusinessDate = Date;
            // The licence check sets Validity; a licence valid through the business day.
            Variables.Validity = Date.AddDays(1);
            Variables.SmsBatchmode = "N";
            Variables.ValidClientcode = "N";
            Variables.IgnoreCtclid = "N";
            Variables.CurrentExpiry = "31122026";
            Variables.cTradeParam = new List<TradeParameters>();
            Variables.cClientMaster = new ConcurrentDictionary<string, ClientDetail>();
            Variables.cTradingClientMaster = new ConcurrentDictionary<string, ClientDetail>();
            foreach (string code in new[] { "C001", "C002" })
                Variables.cClientMaster[code] = new ClientDetail { ClientCode = code };
            Variables.cSegmentInfo = new ConcurrentDictionary<string, SegmentInfo>();
            foreach (string seg in "NSEEQ NSEFO NSECD BSEEQ BSEFO BSECD MCX MCXFO MCXCD MCXEQ NCDEX NSECOM BSECOM DGCX".Split(' '))
                Variables.cSegmentInfo[seg] = new SegmentInfo { SMSOFTRADEREQ = "N" };
            Variables.cMCXFORateSymbol = new ConcurrentDictionary<string, MCXFORate>();
            Variables.cMCXFORateSymbol["FUTCOMGOLD31122026FX0.00"] = new MCXFORate { LotSize = 100 };
            Variables.cMCXRateSymbol = new ConcurrentDictionary<string, MCXRate>();
            Variables.cMCXRateSymbol["FUTCOMGOLD31122026FX0.00"] = new MCXRate { MktLot = 1, Comultipler = 1 };
            Infy = new NSEEQRate(1594, 1400) { Symbol = "INFY", Series = "EQ", ISINCode = "INE009A01021", PreclosePrice = 1400 };
            Variables.cNSEEQRateToken = new ConcurrentDictionary<int, NSEEQRate> { [1594] = Infy };
            Variables.cNSEEQRateSymbol = new ConcurrentDictionary<string, NSEEQRate> { ["INFYEQ"] = Infy };
            Variables.cBSEFORateToken = new ConcurrentDictionary<int, BSEFORate>();
            Variables.cBSEFORateToken[870001] = new BSEFORate { InstrumentType = "FUTIDX", Symbol = "SENSEX", ExpiryDate = new DateTime(2026, 12, 31), OptionType = "XX" };
            Variables.cFONETPosition = null;
            Variables.cEQNETPosition = null;
            Variables.cTradeBase = null;
        }
    }
}
