/*
 * Declares SaveRate, an empty class with only a parameterless constructor.
 */
using System.Collections.Concurrent;
using RMS.Logs;
using RMS.Global;


namespace RMS.Rate
{
    public class SaveRate
    {
        public SaveRate() { }
    }
}
