/*
 * Describes one menu entry for a user and builds its navigation link from the main menu name, the
 * menu name and the main menu id.
 */
using System;
using System.Linq;

namespace RMS.Masters.menu
{
    public class usermenu
    {
        public string userid { get; set; }
        public string Mainmenuid { get; set; }
        public string Menuid { get; set; }
        public string Mainmenu { get; set; }
        public string Menu { get; set; }

        public string RemoveWhitespace(string input)
        {
            if (input == null) return null;
            return new string(input.ToCharArray()
                .Where(c => !Char.IsWhiteSpace(c))
                .ToArray());
        }

        /// <summary>
        /// Builds "Mainmenu#Menu/SEGMENT" with whitespace stripped from both names, choosing the
        /// segment suffix by Mainmenuid. Example: Mainmenu "Risk Reports", Menu "Net Position" and
        /// id "3" give "RiskReports#NetPosition/NSEFO". An id outside the listed cases, such as "1"
        /// or "13", gives just "RiskReports#", and a null name adds an empty string to the result.
        /// </summary>
        public string URL()
        {
            string URL = string.Empty;

            switch (this.Mainmenuid)
            {
                case "2": URL = RemoveWhitespace(this.Menu) + "/combined"; break;
                case "3": URL = RemoveWhitespace(this.Menu) + "/NSEFO"; break;
                case "4": URL = RemoveWhitespace(this.Menu) + "/NSEEQ"; break;
                case "5": URL = RemoveWhitespace(this.Menu) + "/BSEFO"; break;
                case "6": URL = RemoveWhitespace(this.Menu) + "/BSEEQ"; break;
                case "7": URL = RemoveWhitespace(this.Menu) + "/MCXFO"; break;
                case "8": URL = RemoveWhitespace(this.Menu) + "/MCXEQ"; break;
                case "9": URL = RemoveWhitespace(this.Menu) + "/MCX"; break;
                case "10": URL = RemoveWhitespace(this.Menu) + "/NCDEX"; break;
                case "11": URL = RemoveWhitespace(this.Menu) + "/NSECD"; break;
                case "12": URL = RemoveWhitespace(this.Menu) + "/MCXCD"; break;
                case "16": URL = RemoveWhitespace(this.Menu) + "/BSECD"; break;
            }
            return RemoveWhitespace(this.Mainmenu) + "#" + URL;
        }

    }
}
