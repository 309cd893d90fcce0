/*
 * Summarizes equity trades per terminal for an administrator: it picks the trade collection for
 * the requested exchange, groups its trades by user ID, and returns each group's trade count and
 * the sum of quantity times market rate. Non-admin callers, unknown exchange names and calls that
 * throw all get null.
 */
using RMS.Trades;
using System.Data;
using System;
using System.ServiceModel;
using RMS.Logs;
using RMS.Global;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;
using System.Linq.Expressions;

namespace WcfRmsService
{
    public partial class RmsService : IRmsService
    {
        List<TerminaWise> IRmsService.GetTerminalWiseEq(string sExchange, string userinfo, string UserName)
        {
            List<TerminaWise> ObjtwEq = null;
            try
            {
                // The comparison is exact and case-sensitive, so "admin" is refused and the method
                // returns null.
                if (userinfo == "ADMIN")
                {
                    if (sExchange == "NSEEQ")
                    {
                        // Example: trades by user T1 of 10 at 100 and 5 at 200 give NoOfTrade 2
                        // and NetValue 1000 + 1000 = 2000.
                        ObjtwEq = Variables.cNSEEQTrade.GroupBy(ml => ml.UserID)
                            .Select(g => new TerminaWise
                            {
                                TerminalId = g.Key,
                                Exchange = "NSEEQ",
                                NoOfTrade = g.Count(),
                                NetValue = g.Sum(ml => ml.Quantity * ml.MarketRate)
                            }).ToList();
                    }
                    else if (sExchange == "BSEEQ")
                    {
                        ObjtwEq = Variables.cBSEEQTrade.GroupBy(ml => ml.UserID)
                              .Select(g => new TerminaWise
                              {
                                  TerminalId = g.Key,
                                  Exchange = "BSEEQ",
                                  NoOfTrade = g.Count(),
                                  NetValue = g.Sum(ml => ml.Quantity * ml.MarketRate)
                              }).ToList();
                    }
                    else if (sExchange == "MCXEQ")
                    {
                        ObjtwEq = Variables.cMCXEQTrade.GroupBy(ml => ml.UserID)
                              .Select(g => new TerminaWise
                              {
                                  TerminalId = g.Key,
                                  Exchange = "MCXEQ",
                                  NoOfTrade = g.Count(),
                                  NetValue = g.Sum(ml => ml.Quantity * ml.MarketRate)
                              }).ToList();
                    }
                }

            }
            catch (Exception ex)
            {
                // The exception is logged with this service as the source and then swallowed.
                // ObjtwEq is assigned only after ToList completes, so a failure leaves it null.
                LogWriter.WriteLog(this, ex);
            }
            // Callers must handle null. An admin request for an exchange with no trades gets an
            // empty list instead.
            return ObjtwEq;
        }
    }
}
