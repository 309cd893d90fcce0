/*
 * Groups a thread-safe string-to-string dictionary under one segment name; the constructor sets
 * the name and creates the empty dictionary.
 */
using System.Collections.Concurrent;

namespace RMS.Masters
{
    public class clBackofficeTrade
    {
        public string Segment { get; set; }

        public ConcurrentDictionary<string, string> CSegmentTrade;

        public clBackofficeTrade(string seg)
        {
            this.Segment = seg;
            CSegmentTrade = new ConcurrentDictionary<string, string>();

        }

    }
}
