/*
 * Authenticates users against an XML user file whose path comes from the "UserFilePath" app
 * setting, and caches successful logins in a shared concurrent dictionary keyed by user id.
 * USERLogin loads the document once in its constructor, and ValidateClient and ChangePassword both
 * rely on that load, since doc stays null otherwise and the resulting exception is caught and
 * logged. On a first successful login, the user's client codes are gathered from Branches and
 * Clients elements matched against the shared client master. ClientRemarks attaches a remark to a
 * client in that master and, in its two-argument constructor, also records it in a shared list and
 * inserts it into an Oracle table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Xml;
using System.Configuration;
using System.IO;
using System.Security.Principal;
using System.Collections.Concurrent;
using RMS.Logs;
namespace RMS.Global
{
       public class USERLogin
        {
            /// <summary>
            /// Path read from configuration, and also the file that ChangePassword saves back to.
            /// </summary>
            private string sFileName;
            /// <summary>
            /// Loaded once per instance, and stays null if the file is missing or fails to load.
            /// </summary>
            private XmlDocument doc;
            /// <summary>
            /// A missing file raises FileNotFoundException, which is caught and logged straight
            /// away, so construction never fails but doc is left null.
            /// </summary>
            public USERLogin()
            {
                try
                {
                    AppSettingsReader settingsReader = new AppSettingsReader();
                    sFileName = (string)settingsReader.GetValue("UserFilePath", typeof(string));
                    if (!File.Exists(sFileName))
                    {
                        throw new FileNotFoundException();
                    }
                    doc = new XmlDocument();
                    doc.Load(sFileName);

                } catch (Exception ex) { LogWriter.Log(ex); }
            }

            /// <summary>
            /// Returns the user type from the XML file in upper case on success, and an empty
            /// string on every failure path. A cached entry is checked first, and the file is read
            /// only when no entry exists for UserId under that exact key.
            /// </summary>
            public string ValidateClient(string UserId, string Password)
            {
                UserInfos sUser = new UserInfos();
                // Built with the upper-cased id, but UserName is later overwritten with UserId as
                // passed.
                UserInfos objUser = new UserInfos(UserId.ToUpper(), Password);
                // Starting from an empty type means every failure path returns "" rather than
                // null.
                sUser.UserType="";objUser.UserType="";
                try
                {
                    // The shared cache is created lazily by whichever caller gets here first.
                    if (Variables.CUserinfo == null)
                    {
                        Variables.CUserinfo = new System.Collections.Concurrent.ConcurrentDictionary<string, UserInfos>();
                    }
                    if (Variables.CUserinfo.TryGetValue(UserId, out sUser))
                    {
                        // The cached Password holds the encrypted text from the file, so it is
                        // decrypted before being compared with the plain password.
                        if (sUser.UserName.ToUpper() == UserId.ToUpper() && Functions.Decrypt(sUser.Password, true) == Password)
                        {
                            sUser.LoginSuccess = true;
                            return sUser.UserType;
                        }
                        else
                        {
                            UserInfos outUsr=null;
                            // Dropping the entry on a mismatch means the next attempt falls
                            // through to the XML file, which then decides the outcome and
                            // re-caches the user on success.
                            Variables.CUserinfo.TryRemove(UserId,out outUsr);
                            sUser.LoginSuccess = true; return sUser.UserType = "";
                        }
                    }
                    else
                    {
                        // A matching ID with a wrong password does not stop the loop, so a later
                        // User node with the same ID can still succeed.
                        foreach (XmlNode xtNd in doc.SelectNodes("Root/UserInfo/User"))
                        {
                            // Both sides are upper-cased, so a stored ID "Abc" matches a caller's
                            // "ABC".
                            if (xtNd.SelectSingleNode("ID").InnerText.ToUpper() == UserId.ToUpper())
                            {
                                if (Functions.Decrypt(xtNd.SelectSingleNode("Password").InnerText, true) == Password)
                                {

                                    objUser.UserType = xtNd.SelectSingleNode("UserType").InnerText.ToUpper();
                                    objUser.LoginSuccess = true;
                                    objUser.UserName = UserId;
                                    // Keeps the encrypted form, which the cache check at the top
                                    // decrypts.
                                    objUser.Password = xtNd.SelectSingleNode("Password").InnerText;
                                    objUser.Message = "Welcome in live RMS System";
                                    // Client codes are collected and the user is cached only when
                                    // the client master exists; otherwise the type is still
                                    // returned, but later calls read the file again.
                                    if (Variables.cClientMaster != null)
                                    {
                                        try
                                        {
                                            // Each Branch text is upper-cased and compared with
                                            // BranchCode, and every matching client code is
                                            // appended. A missing Branches element throws, and the
                                            // catch below leaves the list as it is.
                                            foreach (XmlNode xl in xtNd.SelectSingleNode("Branches").SelectNodes("Branch"))
                                            {
                                                var xlquery = from cl in Variables.cClientMaster where cl.Value.BranchCode == xl.InnerText.ToUpper() select cl.Value.ClientCode;
                                                if (xlquery != null)
                                                objUser.clintinfo.AddRange(xlquery);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            //No Branch Records
                                        }
                                        try
                                        {
                                            // Works the same way for Client elements. A client
                                            // reached through both a branch and a direct entry is
                                            // appended twice, because AddRange keeps duplicates.
                                            foreach (XmlNode cl in xtNd.SelectSingleNode("Clients").SelectNodes("Client"))
                                            {
                                                var xlquery = from ct in Variables.cClientMaster where ct.Value.ClientCode == cl.InnerText.ToUpper() select ct.Value.ClientCode;
                                                if (xlquery != null) 
                                                    objUser.clintinfo.AddRange(xlquery);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            //No client records
                                        }
                                    // TryAdd leaves an existing entry untouched if another thread
                                    // added this id first, but the returned type still comes from
                                    // this file read.
                                    Variables.CUserinfo.TryAdd(UserId, objUser);
                                    }
                                    return objUser.UserType;
                                }
                                else
                                {
                                  objUser.UserType = "";
                                }
                            }
                            else
                            {
                               objUser.UserType = "";
                            }
                        }
                        objUser.UserType = "";

                    }
                }
                catch (Exception ex) { LogWriter.WriteLog(this, ex); }
                // Any exception, such as one caused by a null doc, is logged, and "" is returned.
                return objUser.UserType = "";
            }

            /// <summary>
            /// Returns a status message. Nothing changes unless the login cache exists. The cached
            /// password is updated only if OldPassword matches the cached one, while the file is
            /// updated at the first User node whose ID and decrypted password both match.
            /// </summary>
            public string ChangePassword(string UserId, string OldPassword, string NewPassword)
            {
                string sreturn = string.Empty;
                try
                {
                    XmlNode xtNode = null;
                    // If nobody has logged in yet, the cache is null and the method returns an
                    // empty string.
                    if (Variables.CUserinfo != null)
                    {
                        // Both lookups use UserId as the exact dictionary key, unlike the
                        // case-insensitive file match below.
                        if ((Variables.CUserinfo.ContainsKey(UserId)) && (Functions.Decrypt(Variables.CUserinfo[UserId].Password, true) == OldPassword))
                        {
                            Variables.CUserinfo[UserId].Password=Functions.Encrypt(NewPassword, true);
                        }
                            XmlNode nod = doc.SelectSingleNode("Root/UserInfo");
                            foreach (XmlNode xtNd in doc.SelectNodes("Root/UserInfo/User"))
                            {
                                if (xtNd.SelectSingleNode("ID").InnerText.ToUpper() == UserId.ToUpper())
                                {
                                    if (Functions.Decrypt(xtNd.SelectSingleNode("Password").InnerText, true) == OldPassword)
                                    {
                                        xtNode = xtNd;
                                        xtNode.SelectSingleNode("Password").InnerText = Functions.Encrypt(NewPassword, true);
                                        nod.ReplaceChild(xtNode, xtNd);
                                        // Writes the whole document back to the file immediately,
                                        // so the new password persists for later file reads.
                                        doc.Save(sFileName);
                                        sreturn = "Password Change SuccessFully";
                                        return sreturn;
                                    }
                                    else
                                    {
                                        // Each non-matching node overwrites sreturn, so with no
                                        // User nodes at all the result stays empty.
                                        sreturn = "User id or Password is wrong please Re-type creditial";
                                    }
                                }
                                else
                                {
                                    sreturn = "User id or Password is wrong please Re-type creditial";
                                }
                            }

                        }
                    
                }
                catch (Exception E) { LogWriter.WriteLog(this, E); }
                return sreturn;
            }

        }

       /// <summary>
       /// Holds one user's login state for the cache. Password holds whatever the caller sets,
       /// which is plain text from the constructor but encrypted file text once ValidateClient
       /// caches the user.
       /// </summary>
       public class UserInfos
        {
            private string _sUserName;
            private string _sUserType;
            private string _sPassword;
            private bool _bLogin;
            private string _sMessage;
            /// <summary>
            /// Starts as an empty list, so ValidateClient can call AddRange without a null check.
            /// </summary>
            private List<string> _clintinfo=new List<string>();

            public UserInfos(string sUser, string sPass)
            {
                _sUserName = sUser;
                _sPassword = sPass;
                _bLogin = false;
            }
            public UserInfos()
            {

            }
            public string UserName
            {
                get { return _sUserName; }
                set { _sUserName = value; }
            }
            public List<string> clintinfo
            {
                get { return _clintinfo; }
                // Assigning the same list reference again is a no-op.
                set { if (_clintinfo == value) return; _clintinfo = value; }
            }
            public string Password
            {
                get { return _sPassword; }
                set { _sPassword = value; }
            }
            public bool LoginSuccess
            {
                get { return _bLogin; }
                set { _bLogin = value; }
            }
            public string Message
            {
                get { return _sMessage; }
                set { _sMessage = value; }
            }
            public string UserType
            {
                get { return _sUserType; }
                set {_sUserType= value; }
            }
        }

       public class ClientRemarks
       {
           public string Client { get; set; }
           public string Remarks { get; set; }
           public string RemarkDate { get; set; }

           /// <summary>
           /// Updates the master's Remarks only when the client is found. Unlike the other
           /// constructor, it has no exception handling and touches neither the remark list nor the
           /// database.
           /// </summary>
           public ClientRemarks(string client, string dt, string rem)
           {
               Remarks = rem;
               RemarkDate = dt;
               Client = client;
               RMS.Masters.ClientDetail cd = null;
               if (Variables.cClientMaster.TryGetValue(client, out cd))
               {
                   cd.Remarks = Remarks;
               }
           }
           /// <summary>
           /// Does its work only when the client exists in the master. Any exception from the outer
           /// steps is logged, not thrown.
           /// </summary>
           public ClientRemarks(string client, string Remarks)
           {
               try
               {
                   RMS.Masters.ClientDetail cd = null;
                   Variables.cClientMaster.TryGetValue(client, out cd);
                   if (cd != null)
                   {
                       cd.Remarks = Remarks;
                       this.Client = client;
                       this.Remarks = Remarks;
                       // Uses the local clock's short date string in the current culture, while
                       // the database row takes its date from sysdate.
                       this.RemarkDate = DateTime.Now.ToShortDateString();
                       // Added before the insert, so the in-memory list keeps the remark even if
                       // the database write fails.
                       Variables.cRemarkmst.Add(this);
                       Oracle.ManagedDataAccess.Client.OracleConnection dbCon = null;
                       // GetConnection supplies the connection through the ref parameter.
                       RMS.DataAccess.OracleDataAccess.GetConnection(ref dbCon);
                       try
                       {
                           Oracle.ManagedDataAccess.Client.OracleCommand cm15 = new Oracle.ManagedDataAccess.Client.OracleCommand("Insert into  rmsc_ClientRemarks(RemarkDate,clientcd,Remarks) values(sysdate,:clientcd,:remarks)", dbCon);
                           // Binding by name ties parameters to :clientcd and :remarks regardless
                           // of the order they are added.
                           cm15.BindByName = true;
                           cm15.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("clientcd", (object)client ?? DBNull.Value));
                           cm15.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("remarks", (object)Remarks ?? DBNull.Value));
                           cm15.ExecuteNonQuery();
                           cm15.Dispose();
                           dbCon.Dispose();
                       }
                       catch (Exception ex)
                       {
                           // Insert failures are logged by message only and are not passed to the
                           // caller.
                           LogWriter.WriteLog(ex.Message);
                       }
                   }
               }
               catch (Exception ex) { LogWriter.WriteLog(this, ex); }
           }
       }

       /// <summary>
       /// Pairs a user id with a flags string. Both setters skip assignment when the value is
       /// unchanged.
       /// </summary>
       public class UserSecurities
       {
           string _Userid;
           public string Userid
           {
               get { return _Userid; }
               set { if (_Userid == value) return; _Userid = value; }
           }

           string _Flags;
           public string Flags
           {
               get { return _Flags; }
               set { if (_Flags == value) return; _Flags = value; }
           }
       }


    }
