/*
 * Holds four string values, RmCode, RmName, Mobileno and Emailno, each behind a private field.
 * Every setter compares the new value with the stored one and returns early when they are equal.
 * Nothing else happens on a change, so this behaves like a plain assignment. All four start as
 * null.
 */
using System;

namespace RMS.Masters
{    public class RMMaster
    {
        private String _RmCode;
        private String _RmName;
        private String _Mobileno;
        private String _Emailno;
        
        /// <summary>
        /// The comparison is ordinal string equality, so values that differ only in case or spacing
        /// are stored.
        /// </summary>
        public String RmCode
        {
            get
            {
                return _RmCode;
            }
            set
            {
                if ((this._RmCode == value))
                {
                    return;
                }

                this._RmCode = value;
            }
        }
        
        public String RmName
        {
            get
            {
                return _RmName;
            }
            set
            {
                if ((this._RmName == value))
                {
                    return;
                }

                this._RmName = value;
            }
        }
        
        public String Mobileno
        {
            get { return _Mobileno; }
            set
            {
                if ((this._Mobileno == value))
                {
                    return;
                }

                this._Mobileno = value;                
            }
        }
        
        public String Emailno
        {
            get
            {
                return _Emailno;
            }
            set
            {
                if ((this._Emailno == value))
                {
                    return;
                }

                this._Emailno = value;
            }
        }
    }        
}
