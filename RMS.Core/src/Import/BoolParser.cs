namespace RMS.Import
{
    /// <summary>
    /// Reads the flag columns of the masters (IMPORTED, ENABLED, ACTIVE): Y, YES, T, TRUE or 1
    /// are true, anything else false.
    /// </summary>
    public static class BoolParser
    {
        public static bool GetValue(string value)
        {
            switch ((value ?? "").Trim().ToUpper())
            {
                case "Y":
                case "YES":
                case "T":
                case "TRUE":
                case "1":
                    return true;
                default:
                    return false;
            }
        }
    }
}
