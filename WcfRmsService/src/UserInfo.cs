/*
 * Carries a login request and its outcome. The constructor sets the user name, password and user
 * type and starts LoginSuccess at false. Each [DataMember] property reads and writes its own
 * private backing field, and Message stays null until it is set.
 */
using System.Runtime.Serialization;

namespace WcfRmsService
{
    [DataContract]
    public class UserInfo
    {
        private string _sUserType;
        private string _sUserName;
        private string _sPassword;
        private bool _bLogin;
        private string _sMessage;

        /// <summary>
        /// DataContractSerializer does not call this constructor when it deserializes, so the
        /// fields come only from the serialized data. LoginSuccess still defaults to false if the
        /// data leaves it out.
        /// </summary>
        public UserInfo(string sUser, string sPass, string sUserType)
        {
            _sUserName = sUser;
            _sPassword = sPass;
            _sUserType = sUserType;
            _bLogin = false;
        }

        [DataMember]
        public string UserName
        {
            get { return _sUserName; }
            set { _sUserName = value; }
        }

        [DataMember]
        public string Password
        {
            get { return _sPassword; }
            set { _sPassword = value; }
        }

        [DataMember]
        public string UserType
        {
            get { return _sUserType; }
            set { _sUserType = value; }
        }

        [DataMember]
        public bool LoginSuccess
        {
            get { return _bLogin; }
            set { _bLogin = value; }
        }

        [DataMember]
        public string Message
        {
            get { return _sMessage; }
            set { _sMessage = value; }
        }
    }
}
