/*
 * Holds the login details and connection state of one user: id, password, user type, segment and
 * state strings plus a Connected flag. Each setter skips the write when the new value equals the
 * stored one, and nothing is validated, so the strings start null and Connected starts false until
 * assigned.
 */
namespace RMS.Masters
{
    public class UserProfile
    {


        #region variables
        private string _sUserid;
        private string _sPasword;
        private string _sUserType;
        private string _sSegment;
        private string _sState;
        private bool _bConnected;
        #endregion

        #region Business Methods
        #endregion

        #region Other Methods
        public UserProfile()
        {
        }
        #endregion

        #region Public Properties
        public string Userid
        {
            get
            {
                return _sUserid;
            }
            set
            {
                if (_sUserid == value)
                    return;
                _sUserid = value;
            }

        }
        /// <summary>
        /// Pasword stores and returns exactly the text it is given; this class does no hashing,
        /// trimming or comparison of it.
        /// </summary>
        public string Pasword
        {
            get
            {
                return _sPasword;
            }
            set
            {
                if (_sPasword == value)
                    return;
                _sPasword = value;
            }

        }

        public string UserType
        {
            get
            {
                return _sUserType;
            }
            set
            {
                if (_sUserType == value)
                    return;
                _sUserType = value;
            }

        }

        public string Segment
        {
            get
            {
                return _sSegment;
            }
            set
            {
                if (_sSegment == value)
                    return;
                _sSegment = value;
            }

        }

        public string State
        {
            get
            {
                return _sState;
            }
            set
            {
                if (_sState == value)
                    return;
                _sState = value;
            }

        }
        /// <summary>
        /// Connected is only a flag set by callers; nothing in this class opens or checks a
        /// connection.
        /// </summary>
        public bool Connected
        {
            get
            {
                return _bConnected;
            }
            set
            {
                if (_bConnected == value)
                    return;
                _bConnected = value;
            }

        }
        #endregion


    }

}
