/*
 * A serializable data contract holding one row of position-limit figures for an exchange and
 * symbol. It carries integer limit and open-interest counts, a double Exp and a Voilation flag.
 */
using System.Runtime.Serialization;

namespace WcfRmsService
{
    /// <summary>
    /// Position limit row per exchange and symbol (from RMS.Reports.PositionLimit).
    /// </summary>
    [DataContract]
    public class PositionLimts
    {
        [DataMember] public string Exchange { get; set; }
        [DataMember] public string Symbol { get; set; }
        [DataMember] public int Mwpl { get; set; }
        [DataMember] public int Tmopl { get; set; }
        [DataMember] public int Tmpl { get; set; }
        [DataMember] public int TmOi { get; set; }
        [DataMember] public int TmTmpl { get; set; }
        [DataMember] public int TmTmopl { get; set; }
        [DataMember] public int TmTmoi { get; set; }
        [DataMember] public double Exp { get; set; }
        /// <summary>
        /// A plain flag set by whoever fills the row; no code here derives it from the limit
        /// figures.
        /// </summary>
        [DataMember] public bool Voilation { get; set; }
    }
}
