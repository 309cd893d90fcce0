/*
 * Builds per-terminal trade summaries for one equity exchange by grouping the global in-memory
 * trade list for that exchange on CTCLID12, counting trades and summing quantity times market
 * rate. Only the exact, case-sensitive caller role "ADMIN" and one of three exchange codes produce
 * a list; every other input gives null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

namespace WcfRmsService
{
    public partial class RmsService : IRmsService
    {
        List<TerminaWise> IRmsService.GetCtclWiseEq(string sExchange, string userinfo, string UserName)
        {
            // Stays null unless an admin branch runs, so callers must handle a null result as well
            // as an empty list.
            List<TerminaWise> TerminalWiseEq = null;
            try
            {
                if (userinfo == "ADMIN")
                {
                    if (sExchange == "NSEEQ")
                    {
                        // Each distinct CTCLID12 becomes one row; for example, trades of 10 at 100
                        // and 5 at 200 on one terminal give NoOfTrade 2 and NetValue 10*100 +
                        // 5*200 = 2000.
                        TerminalWiseEq = (from ml in RMS.Global.Variables.cNSEEQTrade
                                          group ml by ml.CTCLID12 into g
                                          select new TerminaWise()
                                          {
                                              TerminalId = g.Key,
                                              Exchange = "NSEEQ",
                                              NoOfTrade = g.Count(),
                                              NetValue = g.Sum(ml => ml.Quantity * ml.MarketRate)
                                          }).ToList();
                    }
                    else if (sExchange == "BSEEQ")
                    {
                        // Same aggregation as NSEEQ, run over the BSE trade list.
                        TerminalWiseEq = (from ml in RMS.Global.Variables.cBSEEQTrade
                                          group ml by ml.CTCLID12 into g
                                          select new TerminaWise()
                                          {
                                              TerminalId = g.Key,
                                              Exchange = "BSEEQ",
                                              NoOfTrade = g.Count(),
                                              NetValue = g.Sum(ml => ml.Quantity * ml.MarketRate)
                                          }).ToList();
                    }
                    else if (sExchange == "MCXEQ")
                    {
                        // Same aggregation again, over the MCX trade list.
                        TerminalWiseEq = (from ml in RMS.Global.Variables.cMCXEQTrade
                                          group ml by ml.CTCLID12 into g
                                          select new TerminaWise()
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
                // The query only runs at ToList, inside the try, so failures while reading the
                // shared trade list are logged here and null is returned.
                RMS.Logs.LogWriter.WriteLog(this, ex);
            }
            return TerminalWiseEq;
        }
    }
}
