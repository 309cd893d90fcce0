/*
 * Carries the settings for one database entry during import: a name, several on/off flags, a
 * rate-date string and a nullable financial date that two read-only properties format as
 * dd-MMM-yyyy text, giving an empty string when the date is unset.
 */
using System;

namespace RMS.Import
{
    public class DBMASTER
    {
        public bool Action { get; set; }
        public string DBname { get; set; }
        public bool Delete { get; set; }

        public bool MarginAccount { get; set; }
        public bool UnrelesedVoucher { get; set; }
        public bool PledgebleStock { get; set; }
        public bool VArrate { get; set; }
        public bool VarFromscripMaster { get; set; }

        public string FinancialasonDate
        {
            get
            {
                if (this.fadate == null)
                    return string.Empty;
                else
                    return this.fadate.Value.ToString("dd-MMM-yyyy");
            }
        }
        public string FinancialasonDateT2
        {
            get
            {
                if (this.fadate == null)
                    return string.Empty;
                else
                {
                    // A Friday moves three days ahead to the Monday, and every other day moves one
                    // day ahead; for example, a Tuesday gives the Wednesday.
                    if (this.fadate.Value.DayOfWeek == DayOfWeek.Friday)
                        return this.fadate.Value.AddDays(3).ToString("dd-MMM-yyyy");
                    else
                        return this.fadate.Value.AddDays(1).ToString("dd-MMM-yyyy");
                }
            }
        }
        public DateTime? fadate { get; set; }
        public string RateDate { get; set; }

    }
}
