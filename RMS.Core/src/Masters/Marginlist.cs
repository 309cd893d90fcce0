/*
 * Holds one margin reading: client, segment, time text and margin, with optional span and exposure
 * values. The four-argument constructor leaves span and exp at zero.
 */
using System;


namespace RMS.Masters
{
    public class Marginlist
    {
        public Marginlist(String cl, String sg, String tm, double mrg)
        {
            client = cl;
            Seg = sg;
            trTime = tm;
            margin = mrg;
        }

        public Marginlist(String cl, String sg, String tm, double mrg,double spn,double ex)
        {
            client = cl;
            Seg = sg;
            trTime = tm;
            margin = mrg;
            span = spn;
            exp = ex;
        }

        public String client { get; set; }
        public String Seg { get; set; }
        public String trTime { get; set; }
        public double margin { get; set; }
        public double span { get; set; }
        public double exp { get; set; }
    }
}
