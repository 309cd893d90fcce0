/*
 * Defines in-memory records for client data: user-id mappings, equity and per-user trading limits,
 * groups, ISIN names, subscribers, messages and TM-code mappings. Two types also save themselves
 * to Oracle. EquityLimit saves from its four-argument constructor, and UseridWiseLimit saves when
 * updateLimit receives the type "Permanent". Both get a connection from
 * OracleDataAccess.GetConnection and run a stored procedure in a PL/SQL block that commits.
 * Success goes to LogWriter.UpdateStatusMessage, while failures are logged and swallowed, so no
 * caller learns from a return value whether the save happened.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using RMS.Logs;
using Oracle.ManagedDataAccess.Client;

using System.Net.Mail;
using System.Net.Http;
using System.ServiceModel;
using RMS.DataAccess;
using RMS.Global;


namespace RMS.Masters
{
    public class UseridMapping
    {
        private string _Recordtype;
        public string userid { get; set; }
        public string CLIENTID { get; set; }
        public string station { get; set; }
        public string proclient { get; set; }
        public string fixedprefix { get; set; }
        public string ctclid { get; set; }

        /// <summary>
        /// Returns the stored text unchanged, for example "VALID BRANCH". Recordtype turns that
        /// same text into a one-letter code.
        /// </summary>
        public string Recordtypedis
        {
            get { return _Recordtype; }
        }
        /// <summary>
        /// The getter matches exact, case-sensitive text, so "VALID PREFIX" gives "V". Lowercase
        /// "branch", null or any unlisted text gives "Z". The setter stores whatever it is given,
        /// so setting "B" and reading it back also gives "Z".
        /// </summary>
        public string Recordtype
        {
            get 
            {
                if (_Recordtype == "BRANCH")
                {
                    return "B";
                }
                if (_Recordtype == "FIXEDPREFIX")
                {
                    return "F";
                }
                if (_Recordtype == "PREFIX")
                {
                    return "P";
                }
                if (_Recordtype == "VALID BRANCH")
                {
                    return "A";
                }
                if (_Recordtype == "VALID CLIENT")
                {
                    return "C";
                }
                if (_Recordtype == "VALID PREFIX")
                {
                    return "V";
                }
                return "Z";
            }
            set
            {
                if (_Recordtype == value)
                {
                    return;
                }
                _Recordtype = value;

            }
        }
    }
    public class EquityLimit
    {
        private string _Segment;
        private string _Symbol;
        private string _Series;
        private double _Limit;

        /// <summary>
        /// Writes nothing to the database, and setting the properties afterwards does not save them
        /// either.
        /// </summary>
        public EquityLimit()
        {           
        }
        /// <summary>
        /// Stores the four values and saves them at once, so every instance built this way costs
        /// one database call. Exceptions are logged and still yield a constructed object.
        /// </summary>
        public EquityLimit(string seg, string symbol, string series, double limit)
        {
            try
            {
                _Segment = seg;
                _Symbol = symbol;
                _Series = series;
                _Limit = limit ;
                AddUpdateToDatabase();
             }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }
        public string Segment
        {
            get
            {
                return _Segment;
            }
            set
            {
                if (_Segment == value)
                {
                    return;
                }
                _Segment = value;
            }
        }
        public string Symbol
        {
            get
            {
                return _Symbol;
            }
            set
            {
                if (_Symbol == value)
                {
                    return;
                }
                _Symbol = value;
            }
        }
        public string Series
        {
            get
            {
                return _Series;
            }
            set
            {
                if (_Series == value)
                {
                    return;
                }
                _Series = value;
            }
        }
        public double Limit
        {
            get
            {
                return _Limit;
            }
            set
            {
                if (_Limit == value)
                {
                    return;
                }
                _Limit = value;
            }
        }
        /// <summary>
        /// Segment, symbol and series are sent as database NULL when they are null. The limit is
        /// sent as text from double.ToString under the current culture, so 1500.5 becomes "1500.5".
        /// </summary>
        private void AddUpdateToDatabase()
        {
            #region UpdateDatabase
            OracleConnection db = null;
            OracleDataAccess.GetConnection(ref db);
            try
            {
                // Because the commit is inside the PL/SQL block, the call commits by itself and
                // does not join any transaction the caller may hold.
                OracleCommand dbCommand = new OracleCommand("begin RMSC_GETUPDATEEQLIMIT(:p1,:p2,:p3,:p4); commit; end;", db);
                dbCommand.Parameters.Add("p1", (object)_Segment ?? DBNull.Value);
                dbCommand.Parameters.Add("p2", (object)_Symbol ?? DBNull.Value);
                dbCommand.Parameters.Add("p3", (object)_Series ?? DBNull.Value);
                dbCommand.Parameters.Add("p4", _Limit.ToString());
                dbCommand.ExecuteNonQuery();
                // This status message is written only after the command succeeded. The text says
                // USERID but shows the symbol.
                LogWriter.UpdateStatusMessage("USERID " + _Symbol + " Limit Updated Sucessfully");
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
            }
            #endregion
        }


    }

   
        /// <summary>
        /// Pairs a group name with its segment. The constructor sets both fields, and both stay
        /// public and writable afterwards.
        /// </summary>
        public class group
        {
            public string GroupName;
            public string GroupSegment;
            public group(string groupnmae, string groupsegment)
            {
                GroupName = groupnmae;
                GroupSegment = groupsegment;
            }


        }

    /// <summary>
    /// Pairs an ISIN code with its display name in memory only. Nothing here touches the database.
    /// </summary>
    public class ShareMst
    {
        private string _Isin;
        private string _IsinName;

        public ShareMst(string  Isincode ,string Name)
        {
            _Isin = Isincode;
            _IsinName = Name;
        }
        public  string  Isin
        {
            get
            {
                return _Isin;
            }
            set
            {
                if (_Isin == value)
                {
                    return;
                }
                _Isin = value;
            }
        }
        public string IsinName
        {
            get
            {
                return _IsinName;
            }
            set
            {
                if (_IsinName == value)
                {
                    return;
                }
                _IsinName = value;
            }
        }

        


    }

    /// <summary>
    /// A plain property bag with no logic.
    /// </summary>
    public class GRmsSubscriber
    {
        public int GMembershipid { get; set; }

        public string GLoginid { get; set; }

        public string GIp { get; set; }

        public DateTime GLoginTime { get; set; }
        public string Gstatus { get; set; }

    }
    /// <summary>
    /// A plain property bag with no logic.
    /// </summary>
    public class GRmsMessage
    {
        public int GMsgId { get; set; }
        public string GUserId { get; set; }
        public DateTime GMsgTime { get; set; }
        public string GStatus { get; set; }
        public string GRemarks { get; set; }
        public string GMessage { get; set; }
    }
    public class TmCodeMapping
    {
        public string TmCode { get; set; }
        public string Clientcd { get; set; }
        public double Deposit { get; set; }
        public double Collateral { get; set; }
        public string ClientName { get; set; }
        /// <summary>
        /// Not initialised here, so it stays null until a caller assigns a list.
        /// </summary>
        public List<string> tmcodes { get; set; }

    }

    /// <summary>
    /// Holds the TM-code mapping for a single segment, with branch, sub-branch and remarks added to
    /// the deposit and collateral figures.
    /// </summary>
    public class TmCodeMappingSegment
    {
        public string Segment { get; set; }
        public string TmCode { get; set; }
        public string ClientCode { get; set; }
        public string ClientName { get; set; }
        public string Branch { get; set; }
        public string Subbranch { get; set; }
        public string Remarks { get; set; }
        public double Deposit { get; set; }
        public double Collateral { get; set; }


    }

    /// <summary>
    /// Holds buy and sell limits and premiums for one user and segment, plus a second set with the
    /// "o" suffix. Each of the two sets is sent to the database in its own group of four
    /// parameters.
    /// </summary>
    public class UseridWiseLimit
    {
        #region PrivateVariables
        private string _Segment;
        private string _UserId;
        private string _Description;
        private double _BuyLimit;
        private double _SellLimit;
        private double _BuyPremium;
        private double _SellPremium;
        private double _BuyLimito;
        private double _SellLimito;
        private double _BuyPremiumo;
        private double _SellPremiumo;
        private string _User;
        private string _Type;
        #endregion
        /// <summary>
        /// Touches no database. Values set through the properties stay in memory unless updateLimit
        /// is called.
        /// </summary>
        public UseridWiseLimit()
        {
        }
        /// <summary>
        /// The arguments come as premiums (buy, then sell), then limits (sell, then buy), for each
        /// set in turn. The database call orders limits buy before sell, so callers must follow
        /// this signature and not the parameter order of the save.
        /// </summary>
        public void updateLimit(string Seg, string UsrId, double Bypprm,double Sellprm, double Selllmt, double Buylmt, double Bypprmo, double Sellprmo, double Selllmto, double Buylmto, string Descr, string Typ,string Oprateid)
        {
            try
            {
                _UserId = UsrId;
                _Segment= Seg;
                _BuyPremium = Bypprm;
                _SellPremium = Sellprm;
                _SellLimit = Selllmt;
                _BuyLimit= Buylmt;
                _BuyPremiumo = Bypprmo;
                _SellPremiumo = Sellprmo;
                _SellLimito = Selllmto;
                _BuyLimito = Buylmto;
                _Description = Descr;
                _Type = Typ;
                _User = Oprateid;
               
                // Case-sensitive. Any other value, null included, keeps the new values in memory
                // only and posts no status message.
                if (_Type == "Permanent")
                {
                    AddUpdateToDatabase();
                }             
                
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);

            }
            
        }
        /// <summary>
        /// Saves the twelve values with a commit in the same block. Failures are only logged and
        /// post no success message; the caller is not told whether the save happened.
        /// </summary>
        private void AddUpdateToDatabase()
        {
            #region UpdateDatabase
            OracleConnection db = null;
            OracleDataAccess.GetConnection(ref db);
            try
            {
                // p4 to p7 carry buy limit, sell limit, buy premium and sell premium, and p8 to
                // p11 carry the same four for the "o" set.
                OracleCommand dbCommand = new OracleCommand("begin RMSC_GETUPDATEUSEIDLIMIT(:p1,:p2,:p3,:p4,:p5,:p6,:p7,:p8,:p9,:p10,:p11,:p12); commit; end;", db);
                dbCommand.Parameters.Add("p1", (object)_Segment ?? DBNull.Value);
                dbCommand.Parameters.Add("p2", (object)_UserId ?? DBNull.Value);
                dbCommand.Parameters.Add("p3", (object)_Description ?? DBNull.Value);
                // The numbers go as text from double.ToString under the current culture, not as
                // numeric parameters.
                dbCommand.Parameters.Add("p4", _BuyLimit.ToString());
                dbCommand.Parameters.Add("p5", _SellLimit.ToString());
                dbCommand.Parameters.Add("p6", _BuyPremium.ToString());
                dbCommand.Parameters.Add("p7", _SellPremium.ToString());
                dbCommand.Parameters.Add("p8", _BuyLimito.ToString());
                dbCommand.Parameters.Add("p9", _SellLimito.ToString());
                dbCommand.Parameters.Add("p10", _BuyPremiumo.ToString());
                dbCommand.Parameters.Add("p11", _SellPremiumo.ToString());
                // _User is set from the operator id by updateLimit or through the User property.
                // If it is null, a database NULL is sent.
                dbCommand.Parameters.Add("p12", (object)_User ?? DBNull.Value);
                dbCommand.ExecuteNonQuery();
                // This status message is written only after the command succeeded.
                LogWriter.UpdateStatusMessage("USERID " + _UserId + " Limit Updated Sucessfully");
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
            }
            #endregion
        }
     
        /// <summary>
        /// Setting Type to "Permanent" through this property does not save. Only updateLimit checks
        /// the value.
        /// </summary>
        public string Type
        {
            get
            {
                return _Type;
            }
            set
            {
                if (_Type == value)
                {
                    return;
                }
                _Type = value;
            }
        }
        public string Segment
        {
            get
            {
                return _Segment;
            }
            set
            {
                if (_Segment == value)
                {
                    return;
                }
                _Segment = value;
            }
        }
        public string UserId
        {
            get
            {
                return _UserId;
            }
            set
            {
                if (_UserId == value)
                {
                    return;
                }
                _UserId = value;
            }
        }
        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                if (_Description == value)
                {
                    return;
                }
                _Description = value;
            }
        }
        /// <summary>
        /// Sent as p12. Each updateLimit call replaces it with that call's operator id argument.
        /// </summary>
        public string User
        {
            get
            {
                return _User;
            }
            set
            {
                if (_User == value)
                {
                    return;
                }
                _User = value;
            }
        }
        /// <summary>
        /// Like every setter in this file, it returns early on an equal value. No change
        /// notification exists here, so the early return only skips a write that would change
        /// nothing.
        /// </summary>
        public double BuyLimit
        {
            get
            {
                return _BuyLimit;
            }
            set
            {
                if (_BuyLimit == value)
                {
                    return;
                }
                _BuyLimit = value;
            }
        }
        public double SellLimit
        {
            get
            {
                return _SellLimit;
            }
            set
            {
                if (_SellLimit == value)
                {
                    return;
                }
                _SellLimit = value;
            }
        }
        public double BuyPremium
        {
            get
            {
                return _BuyPremium;
            }
            set
            {
                if (_BuyPremium == value)
                {
                    return;
                }
                _BuyPremium = value;
            }
        }
        public double SellPremium
        {
            get
            {
                return _SellPremium;
            }
            set
            {
                if (_SellPremium == value)
                {
                    return;
                }
                _SellPremium = value;
            }
        }
        /// <summary>
        /// The four "o" values have no logic of their own. They are stored here and sent as p8 to
        /// p11 when updateLimit saves.
        /// </summary>
        public double BuyLimito
        {
            get
            {
                return _BuyLimito;
            }
            set
            {
                if (_BuyLimito == value)
                {
                    return;
                }
                _BuyLimito = value;
            }
        }
        public double SellLimito
        {
            get
            {
                return _SellLimito;
            }
            set
            {
                if (_SellLimito == value)
                {
                    return;
                }
                _SellLimito = value;
            }
        }
        public double BuyPremiumo
        {
            get
            {
                return _BuyPremiumo;
            }
            set
            {
                if (_BuyPremiumo == value)
                {
                    return;
                }
                _BuyPremiumo = value;
            }
        }
        public double SellPremiumo
        {
            get
            {
                return _SellPremiumo;
            }
            set
            {
                if (_SellPremiumo == value)
                {
                    return;
                }
                _SellPremiumo = value;
            }
        }
    }
}
