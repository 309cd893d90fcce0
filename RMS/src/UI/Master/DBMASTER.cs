/*
 * Holds a database name and a boolean flag as plain auto-properties, with no validation.
 */
using System;

namespace RMS.UI.Master
{
    class DBMASTER
    {
        #region set get

        public string DBname
        {
            get;
            set;
        }
        public bool Action
        {
            get;
            set;
        }

        #endregion
    }
}
