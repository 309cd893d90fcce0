/*
 * Builds per-terminal equity limit and utilisation rows for an admin caller by pairing each
 * configured user-id limit of the requested segment with that segment's trades. Only "NSEEQ",
 * "BSEEQ" and "MCXEQ" are handled. The three branches differ only in which shared trade collection
 * from Variables they read. Any other caller or segment, or any exception, leaves the result null.
 */
using RMS.Logs;
using RMS.Masters;
using RMS.Trades;
using System;
using System.Linq;
using System.Security.Policy;
using System.Resources;
using System.Collections.Generic;
using System.ComponentModel;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.ServiceModel.Web;
using System.Data;
using System.Linq.Expressions;
using RMS.Global;

namespace WcfRmsService
{
    public partial class RmsService : IRmsService
    {
        /// <summary>
        /// sExchange picks both the limit filter and the trade collection; userinfo must equal
        /// "ADMIN" exactly, since string == is an ordinal, case-sensitive comparison.
        /// </summary>
        List<TerminaWise> IRmsService.GetTerminalWiseLimitEq(string sExchange, string userinfo, string UserName)
        {
            // Stays null unless one of the branches runs its query through ToList without
            // throwing.
            List<WcfRmsService.TerminaWise> terminaWises = null;

            try
            {
                if (userinfo == "ADMIN")
                {
                    if (sExchange == "NSEEQ")
                    {
                        // GroupJoin keeps every limit entry of the segment even when it has no
                        // trades, in which case g is empty and all sums and the count come out as
                        // zero. Example for trades of +10 and -4 at rate 50: NetValue is 500 - 200
                        // = 300, CashTurnover is 500 + 200 = 700, BuyValueUtilise is 500, and
                        // SellValueUtilise is -200 because sell quantities stay negative. With a
                        // BuyLimit of 1000, BuyValueUtilisePer is 500 / 1000 * 100 = 50, while
                        // SellValueUtilisePer keeps the negative sign of the sell sum.
                        terminaWises = Variables.cUserIdLimit.Where(ul => ul.Value.Segment == sExchange)
                         .GroupJoin(Variables.cNSEEQTrade, ul => ul.Value.UserId, ml => ml.UserID, (ul, g) => new WcfRmsService.TerminaWise
                         {
                             TerminalId = ul.Value.UserId,
                             Description = ul.Value.Description,
                             Exchange = ul.Value.Segment,
                             NetValue = g.Sum(ml => ml.Quantity * ml.MarketRate),
                             CashTurnover = g.Sum(ml => ml.Quantity > 0 ? ml.Quantity * ml.MarketRate : (ml.Quantity * ml.MarketRate) * -1),
                             NoOfTrade = g.Count(),
                             BuyValue = ul.Value.BuyLimit,
                             SellValue = ul.Value.SellLimit,
                             BuyValueUtilise = g.Sum(ml => ml.Quantity > 0 ? ml.Quantity * ml.MarketRate : 0),
                             SellValueUtilise = g.Sum(ml => ml.Quantity < 0 ? ml.Quantity * ml.MarketRate : 0),
                              BuyValueUtilisePer = (g.Sum(ml => ml.Quantity > 0 ? ml.Quantity * ml.MarketRate : 0) / ul.Value.BuyLimit) * 100,
                              SellValueUtilisePer = (g.Sum(ml => ml.Quantity < 0 ? ml.Quantity * ml.MarketRate : 0) / ul.Value.SellLimit) * 100,
                             User =ul.Value.User
                         }).ToList();
                    }
                    else if (sExchange == "BSEEQ")
                    {
                        // Same projection as the NSEEQ branch, but trades come from the BSE equity
                        // collection. Terminals are matched on UserId, so a trade whose UserID has
                        // no limit entry in this segment does not appear in any row.
                        terminaWises = Variables.cUserIdLimit.Where(ul => ul.Value.Segment == sExchange)
                         .GroupJoin(Variables.cBSEEQTrade, ul => ul.Value.UserId, ml => ml.UserID, (ul, g) => new WcfRmsService.TerminaWise
                         {
                             TerminalId = ul.Value.UserId,
                             Description = ul.Value.Description,
                             Exchange = ul.Value.Segment,
                             NetValue = g.Sum(ml => ml.Quantity * ml.MarketRate),
                             CashTurnover = g.Sum(ml => ml.Quantity > 0 ? ml.Quantity * ml.MarketRate : (ml.Quantity * ml.MarketRate) * -1),
                             NoOfTrade = g.Count(),
                             BuyValue = ul.Value.BuyLimit,
                             SellValue = ul.Value.SellLimit,
                             BuyValueUtilise = g.Sum(ml => ml.Quantity > 0 ? ml.Quantity * ml.MarketRate : 0),
                             SellValueUtilise = g.Sum(ml => ml.Quantity < 0 ? ml.Quantity * ml.MarketRate : 0),
                             BuyValueUtilisePer = (g.Sum(ml => ml.Quantity > 0 ? ml.Quantity * ml.MarketRate : 0) / ul.Value.BuyLimit) * 100,
                             SellValueUtilisePer = (g.Sum(ml => ml.Quantity < 0 ? ml.Quantity * ml.MarketRate : 0) / ul.Value.SellLimit) * 100,
                             User = ul.Value.User
                         }).ToList();
                    }
                    else if (sExchange == "MCXEQ")
                    {
                        // Same projection again, reading the MCX equity trade collection. Any
                        // change to a field formula has to be repeated in all three branches to
                        // keep the segments consistent.
                        terminaWises = Variables.cUserIdLimit.Where(ul => ul.Value.Segment == sExchange)
                         .GroupJoin(Variables.cMCXEQTrade, ul => ul.Value.UserId, ml => ml.UserID, (ul, g) => new WcfRmsService.TerminaWise
                         {
                             TerminalId = ul.Value.UserId,
                             Description = ul.Value.Description,
                             Exchange = ul.Value.Segment,
                             NetValue = g.Sum(ml => ml.Quantity * ml.MarketRate),
                             CashTurnover = g.Sum(ml => ml.Quantity > 0 ? ml.Quantity * ml.MarketRate : (ml.Quantity * ml.MarketRate) * -1),
                             NoOfTrade = g.Count(),
                             BuyValue = ul.Value.BuyLimit,
                             SellValue = ul.Value.SellLimit,
                             BuyValueUtilise = g.Sum(ml => ml.Quantity > 0 ? ml.Quantity * ml.MarketRate : 0),
                             SellValueUtilise = g.Sum(ml => ml.Quantity < 0 ? ml.Quantity * ml.MarketRate : 0),
                             BuyValueUtilisePer = (g.Sum(ml => ml.Quantity > 0 ? ml.Quantity * ml.MarketRate : 0) / ul.Value.BuyLimit) * 100,
                             SellValueUtilisePer = (g.Sum(ml => ml.Quantity < 0 ? ml.Quantity * ml.MarketRate : 0) / ul.Value.SellLimit) * 100,
                             User = ul.Value.User
                         }).ToList();
                    }                    
                }               
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the caller gets null rather than a
                // fault.
                LogWriter.WriteLog(this, ex);
            }
            // Returns null for a non-admin caller, an unhandled segment or a failed query.
            // Otherwise it returns one row per matching limit entry, which can be an empty list.
            return terminaWises;
        }
    }        
}
