/*
 * Turns one MCX trade record into a posted F&O trade. The DataRow constructor hands the row to
 * NSEFOTrade. The string constructor splits a comma-separated line, reads fields by fixed
 * position, signs the quantity from the buy/sell flag, tags the trade as segment MCXFO with source
 * NORMAL and calls Post. Keep, overridden here, appends the trade to the shared
 * Variables.cMCXFOTrade list and creates that list on first use.
 */
using System;
using System.Data;
using System.Collections.Generic;
using RMS.Global;
using RMS.Logs;

namespace RMS.Trades
{
    /// <summary>
    /// An MCX F&amp;O trade. A line of the MCX trade file (the layout MCXTrade and MCXCDTrade
    /// read) is posted like an NSE F&amp;O trade, under segment MCXFO.
    /// </summary>
    public class MCXFOTrade : NSEFOTrade
    {
        public MCXFOTrade()
        {
        }

        public MCXFOTrade(DataRow dr) : base(dr)
        {
        }

        public MCXFOTrade(string sTrade)
        {
            // A failed split or parse is caught below and logged. Post is the last step, so a bad
            // line is never posted, and the object keeps only the fields read before the error.
            try
            {
                TradeExp = sTrade;
                string[] fields = sTrade.Split(',');
                TradeNo = fields[0].Trim();
                TradeStatus = fields[1].Trim();
                InstrumentType = fields[3].Trim();
                Symbol = fields[4].Trim();
                OtherSymbol = Symbol;
                // Spaces are stripped first, so an expiry written with spaces still matches
                // ddMMMyyyy.
                ExpiryDate = DateTime.ParseExact(fields[5].Trim().Replace(" ", ""), "ddMMMyyyy", Provider);
                StrikePrice = fields[7].Trim().Length > 0 ? double.Parse(fields[7].Trim()) : 0;
                OptionType = fields[8].Trim().Length > 0 ? fields[8].Trim() : "FX";
                BookType = fields[11].Trim();
                MarketType = fields[12].Trim();
                UserID = fields[13].Trim();
                Branch = fields[14].Trim();
                // A field 15 of "2" makes the quantity negative, and any other value keeps it
                // positive: 25 with flag "2" becomes -25.
                Quantity = int.Parse(fields[16].Trim()) * (fields[15].Trim() == "2" ? -1 : 1);
                MarketRate = double.Parse(fields[17].Trim());
                Pro = fields[18].Trim();
                OrgClientCode = fields[19].Trim();
                TmCode = fields[22].Trim();
                TradeDate = DateTime.ParseExact(fields[24].Trim(), "dd MMM yyyy HH:mm:ss", Provider);
                TradeTime = TradeDate.ToString("HH:mm:ss");
                ModifyTime = fields[25].Substring(12, 8).Trim();
                OrderNo = fields[26].Trim();
                OrderTime = fields[29].Substring(12, 8).Trim();
                CTCLID = fields[34].Trim();
                Segment = "MCXFO";
                TrnSource = "NORMAL";
                Post();
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }

        protected override void Keep()
        {
            if (Variables.cMCXFOTrade == null)
                Variables.cMCXFOTrade = new List<MCXFOTrade>();
            Variables.cMCXFOTrade.Add(this);
        }
    }
}
