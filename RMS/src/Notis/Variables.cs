using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using RMS.Global;

namespace RMS.Notis
{
    /// <summary>
    /// Process-wide state of the NOTIS API program (Form1 and notis.cs). Registry access and the
    /// licence decrypt are the RMS engine's own Functions, under the engine's registry key.
    /// </summary>
    public class Variables
    {
        public static string baseRegistryKey = RMS.Global.Variables.baseRegistryKey;
        public static bool WriteFile = true;
        public static bool Writedump = true;
        public static Dictionary<string, segmentrecs> noofrecs;
        public static Dictionary<int, Nsecmsymbol> nseeq;
        public static string MemberId;
        public static DateTime Validity;

        public static object GetRegistryValue(string sKey, string sKeyName)
        {
            return Functions.GetRegistryValue(sKey, sKeyName);
        }

        public static void UpdateRegistry(string sKey, string sKeyName, string sKeyValue)
        {
            Functions.UpdateRegistry(sKey, sKeyName, sKeyValue);
        }

        public static string Decrypt(string cipherString)
        {
            return Functions.Decrypt(cipherString, true);
        }

        /// <summary>
        /// "count~lastreq": the number of trade lines in a dump file and the sequence number (first
        /// field) of the last one. Blank lines are skipped.
        /// </summary>
        public static string CountrecordInFile(string path)
        {
            string[] lines = File.ReadAllLines(path).Where(l => l.Trim() != string.Empty).ToArray();
            return lines.Length + "~" + (lines.Length > 0 ? lines[lines.Length - 1].Split(',')[0] : "0");
        }

        /// <summary>
        /// An exchange date given as seconds since 01-Jan-1980, in the given format.
        /// </summary>
        public static string jiffy(string seconds, string fmt)
        {
            return new DateTime(1980, 1, 1).AddSeconds(Convert.ToInt64(seconds)).ToString(fmt, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The trade time as the API writes it (date and time text), in the given format.
        /// </summary>
        public static string tradetime(string time, string fmt)
        {
            return DateTime.Parse(time, CultureInfo.InvariantCulture).ToString(fmt, CultureInfo.InvariantCulture);
        }
    }
}
