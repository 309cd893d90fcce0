/*
 * Lists a user's profiles by scanning the keys of the shared Variables.cMarketPicture for ones
 * shaped as user name, one separator character, then profile name.
 */
using RMS.Global;
using RMS.Logs;
using RMS.Reports;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

namespace WcfRmsService
{
    public partial class RmsService1 : IRmsService1
    {
        List<profile> IRmsService1.GetProfiles(string sUserName)
        {
            List<profile> cApps = null;
            try
            {
                if (Variables.cMarketPicture != null)
                {
                    // For user "bob", key "bob.main" gives profile "main", while "bobby" is
                    // skipped because its next character is a letter; the length check also keeps
                    // that index in range.
                    cApps = Variables.cMarketPicture.Where(ml => ml.Key.Length > sUserName.Length && ml.Key.StartsWith(sUserName) && !char.IsLetterOrDigit(ml.Key, sUserName.Length)).Select(ml =>
                    new profile
                    {
                        UserName = sUserName,
                        Profile = ml.Key.Substring(sUserName.Length + 1)
                    }).ToList();
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }

            // Stays null if the collection is missing or an exception was logged.
            return cApps;
        }
    }
}
