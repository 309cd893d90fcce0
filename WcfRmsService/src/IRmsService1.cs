/*
 * Declares the session-bound WCF contract that RmsService1 implements: a web menu lookup,
 * margin-file and funds queries, and a trade push by segment.
 */
using System.Collections.Generic;
using System.ServiceModel;
using WcfRmsService;
using RMS.Masters;
using RMS.Masters.menu;
using RMS.Reports;
using RMS.Logs;

namespace WcfRmsService
{
    /// <summary>
    /// SessionMode.Required rejects bindings without sessions, and the callback type lets the
    /// service call back to the connected client.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IRmsService1Callback), SessionMode = SessionMode.Required)]
    public interface IRmsService1
    {
        [OperationContract]
        List<mmenu> Getmenuforweb(string user);
        [OperationContract]
        List<MaxMarginfile> GetMaxMarginfile(string userinfo, string UserName, string sExchange);
        [OperationContract]
        List<Funds> GetFunds(string userinfo, string UserName);
        [OperationContract]
        void sendtrad(string Segment, List<string> trd);
    }
}
