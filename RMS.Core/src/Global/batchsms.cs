/*
 * Holds one client's mobile, trade date and SMS lines, starting with the line given to the
 * constructor.
 */
using System;
using System.Collections.Generic;

namespace RMS.Global
{
    /// <summary>
    /// The trade lines of one client gathered for one batch SMS.
    /// </summary>
    public class batchsms
    {
        public batchsms(string client, string mobile, DateTime tradeDate, string line)
        {
            this.client = client;
            this.mobile = mobile;
            this.TradeDate = tradeDate;
            this.mess = new List<string> { line };
        }
        public string client { get; set; }
        public string mobile { get; set; }
        public DateTime TradeDate { get; set; }
        public List<string> mess { get; set; }
        /// <summary>
        /// Joins the lines with a comma and a space on every read, so lines "A" and "B" give "A,
        /// B".
        /// </summary>
        public string GetSms { get { return string.Join(", ", mess); } }
    }
}
