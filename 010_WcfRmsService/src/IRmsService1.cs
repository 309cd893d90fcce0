using System.Collections.Generic;
using System.ServiceModel;
using WcfRmsService;
using RMS.Masters;
using RMS.Masters.menu;
using RMS.Masters.RiskManagement;
using RMS.Enums;
using RMS.Classes;
using RMS.External;
using RMS.Orders;
using RMS.RiskManagements;
using RMS.Dealer;
using RMS.Messages;
using RMS.Masters.SuperUser;
using RMS.Reports;
using RMS.Reports.manrpt;
using RMS.RiskManagements.MarginSquareOff;
using Monitoring;
using RMS.Global.Networks;
using RMS.Logs;

namespace WcfRmsService
{
    [ServiceContract(CallbackContract = typeof(IRmsService1Callback), SessionMode = SessionMode.Required)]
    public interface IRmsService1
    {
        List<mmenu> Getmenuforweb(string user);
        [OperationContract]
        List<MaxMarginfile> GetMaxMarginfile(string userinfo, string UserName, string sExchange);
        [OperationContract]
        List<Funds> GetFunds(string userinfo, string UserName);
        [OperationContract]
        void sendtrad(string Segment, List<string> trd);
    }
}
