using System;
using System.Data;
using System.Collections.Generic;
using RMS.Global;
using RMS.Logs;
using RMS.Rate;

namespace RMS.Trades
{
    /// <summary>
    /// A BSE F&amp;O trade. A line of the BSE derivatives trade file is read with the fields
    /// clTradeImport stores for it (trade no 0, date and time 1, status 2, rate in paise 14,
    /// quantity 15, contract code 17, buyer/seller user 31/32 with an empty 31 for a sell, order no
    /// 33/34, client 35/36, client type 41/42, order time 43/44); the contract comes from the BSE
    /// F&amp;O rate master, and the trade is posted like an NSE F&amp;O trade under segment BSEFO.
    /// </summary>
    public class BSEFOTrade : NSEFOTrade
    {
        public BSEFOTrade()
        {
        }

        public BSEFOTrade(DataRow dr) : base(dr)
        {
        }

        public BSEFOTrade(string sTrade)
        {
            try
            {
                TradeExp = sTrade;
                string[] f = sTrade.Split(',');
                TradeNo = f[0].Trim();
                TradeDate = DateTime.ParseExact(f[1].Trim(), "yyyy-MM-dd HH:mm:ss", Provider);
                TradeTime = TradeDate.ToString("HH:mm:ss");
                ModifyTime = TradeTime;
                TradeStatus = f[2].Trim();
                MarketRate = double.Parse(f[14].Trim()) / 100;
                Quantity = int.Parse(f[15].Trim()) * (f[31].Trim() == "" ? -1 : 1);
                UserID = f[31].Trim() + f[32].Trim();
                OrderNo = f[33].Trim() + f[34].Trim();
                OrgClientCode = f[35].Trim() + f[36].Trim();
                string type = f[41].Trim() + f[42].Trim();
                Pro = type == "C" ? "1" : type == "P" ? "2" : "3";
                OrderTime = (f[43].Trim() != "" ? f[43] : f[44]).Trim().Substring(11, 8);
                CTCLID = f[17].Trim() + f[20].Trim();
                BSEFORate rate = Variables.cBSEFORateToken[int.Parse(f[17].Trim())];
                InstrumentType = rate.InstrumentType;
                Symbol = rate.Symbol;
                OtherSymbol = Symbol;
                ExpiryDate = rate.ExpiryDate;
                StrikePrice = rate.StrikePrice;
                OptionType = string.IsNullOrEmpty(rate.OptionType) || rate.OptionType == "XX" ? "FX" : rate.OptionType;
                Segment = "BSEFO";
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
            if (Variables.cBSEFOTrade == null)
                Variables.cBSEFOTrade = new List<BSEFOTrade>();
            Variables.cBSEFOTrade.Add(this);
        }
    }
}
