/*
 * Declares the WCF service contract that clients call, with every member marked as an operation
 * and no implementation in this file. Most operations take caller identity strings (userinfo,
 * UserName) plus an exchange, segment or client filter and return lists of data types. A few
 * operations send messages and report a bool. Some returned types can be fed back into other
 * calls.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace WcfRmsService
{
    /// <summary>
    /// WCF exposes only the members of this interface that carry OperationContract, and each member
    /// here has it.
    /// </summary>
    [ServiceContract]
    public interface IRmsService1
    {
        
        /// <summary>
        /// The attribute binds to the following method even across the blank line.
        /// </summary>
        [OperationContract]

        List<SymbolMarginReq> GetMarginRequirment(string userinfo, string UserName, string Segment);
        [OperationContract]

        List<MarketPictures> GetMarketPictureQuery(string Symbol, string sSegment);
        /// <summary>
        /// The MarketPictures argument is serialized to the service, so any change the service
        /// makes to it never reaches the caller's object. Only the returned response carries
        /// results back.
        /// </summary>
        [OperationContract]

        UpdateMarketPictureResponce GetMarketPictureUpdate(string sProfileName, MarketPictures mkt, string OperationType);
        [OperationContract]

        List<MarketPictures> GetMarketPicture(string sProfileName);
        [OperationContract]

        List<profile> GetProfiles(string UserName);
        [OperationContract]

        List<GetGridDataCombo> GetDatacom(string sExchange, string QueryType);

        /// <summary>
        /// Takes GetGridDataCombo items, the same type that GetDatacom and GetDatacombo return, so
        /// their output can be passed straight in.
        /// </summary>
        [OperationContract]
        List<MarginCalc> GetDataMargin(List<GetGridDataCombo> ml);
        [OperationContract]

        List<RmsMarginReport> GetSymbolMarginClient(string sClient);

        [OperationContract]

        ClientMst GetClientmst(string sClientcd);

        /// <summary>
        /// Each messaging operation returns only a bool, so a caller cannot tell from the contract
        /// why a send was rejected.
        /// </summary>
        [OperationContract]
        bool SendSms(string Mobileno, string sms);
        [OperationContract]
        bool SendMail(string EmailMessage, string EmailSubject, string EmailAddress, string para);
        /// <summary>
        /// Takes clientlist items, the type GetClientList returns.
        /// </summary>
        [OperationContract]
        bool SendSmsList(List<clientlist> cl);
        [OperationContract]
        bool SendSmsHtmlList(List<clientlist> cl, string para);
        [OperationContract]
        
        List<TradeEQ1> GetTradeCustomEqSearch(string userinfo, string UserName, string sExchange, string SearchCondition);
        [OperationContract]
        
        List<TradeFO1> GetTradeCustomFOSearch(string userinfo, string UserName, string sExchange, string SearchCondition);
        [OperationContract]
      
        List<clientlist> GetClientList(string userinfo, string UserName, string ConditionType, string Condition);
        /// <summary>
        /// dtrngparam is shared with GetCombineNetPositionDeltaMaindt, so one parameter object can
        /// drive both queries.
        /// </summary>
        [OperationContract]
        
        List<netpositiondtrng> GetDateRangeNetpos(dtrngparam dtrng);
        [OperationContract]
        
        List<PositionLimts> GetPositionLimits(string userinfo, string UserName, string sExchange);
        [OperationContract]
        
        List<dtFoNetPosition> GetCombineNetPositionDeltaSegmentdt(string Client, string Segment);
        [OperationContract]
        
        List<dtarbitrage> GetCombineNetPositionDeltaMaindt(dtrngparam dtrng, string userinfo, string UserName);
        [OperationContract]
        
        List<Seg_Client_Trunover> GetTurnover(string userinfo, string UserName, string sExchange, string ReportType);
        /// <summary>
        /// Returns the same type as GetTurnover, with one extra Client argument.
        /// </summary>
        [OperationContract]
     
        List<Seg_Client_Trunover> GetClientTurnover(string userinfo, string UserName, string sExchange, string ReportType, string Client);
        [OperationContract]
       
        int GetNoofActiveTodayClient();
        [OperationContract]
        
        List<cPeakMargin> GetPeakMargin(string Type, string Exch);
        [OperationContract]
        
        List<FoNetPosition1> GetFonetPositionNew(string userinfo, string UserName, string Client);
        [OperationContract]

        List<GetGridDataCombo> GetDatacombo(string Exchange, string QueryType, string Query);
        
        [OperationContract]
       
        List<CPR> GetCpr(string Para);
        [OperationContract]
      
        List<PositionMatrix> GetPositionMatrix(string Para);
        [OperationContract]
        
        List<MarginAnalysis> GetMarginAnalysis(string Para);
        [OperationContract]
        
        bool DgcxTrade(string[] trade);
        /// <summary>
        /// A void operation without IsOneWay is still request-reply, so the caller waits and
        /// receives any fault.
        /// </summary>
        [OperationContract]
        
        void updateLimit(string Seg, string Symbol, string Series, double Limit);
        [OperationContract]
        
        List<EqNetPosition1> GetEqNetPositionlimit(string userinfo, string UserName);
        [OperationContract]
        
        List<RmsMarginReport> GetSymbolWiseMarginMTM(string Repparam);
        [OperationContract]
        List<mmenu> Getmenuforweb(string user);
        [OperationContract]
        List<MaxMarginfile> GetMaxMarginfile(string userinfo, string UserName, string sExchange);
        /// <summary>
        /// Also void and request-reply, taking the trade lines as a list of strings.
        /// </summary>
        [OperationContract]
        void sendtrad(string Segment, List<string> trd);
        [OperationContract]
        List<Funds> GetFunds(string userinfo, string UserName);
    }
}
