/*
 * Holds an Exchange and CpCode linked to a ClientCode; no behaviour.
 */
using System;

namespace RMS.Masters
{

    public class custmapping
    {
        public String Exchange { get; set; }
        public String CpCode { get; set; }
        public String ClientCode { get; set; }
    }
}
