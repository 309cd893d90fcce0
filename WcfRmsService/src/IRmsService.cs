/*
 * Declares the WCF service contract: one interface whose methods are all operations that clients
 * call over the wire. Most operations return lists of data objects, and a few return nothing or a
 * bool. Many queries share the userinfo and UserName pair. Whole families come in variants that
 * add an exchange argument or narrow the result to one client, terminal or Ctcl value. The
 * contract holds no state and requires no order of calls. It fixes the names, parameter lists and
 * result types that a host and its clients must agree on.
 */
using System.Collections.Generic;
using System.ServiceModel;
using RMS.Reports;

namespace WcfRmsService
{
    /// <summary>
    /// No Name or Namespace is set, so the contract name on the wire is taken from the interface
    /// name, and renaming the interface changes what clients bind to.
    /// </summary>
    [ServiceContract]
    public interface IRmsService
    {
        /// <summary>
        /// Operation names default to method names, and with the default serializer parameter names
        /// become element names in the request message. Renaming this method or any of its thirteen
        /// parameters therefore breaks compiled clients. The call is request-reply and returns
        /// nothing, so a caller learns of a failure only through a fault.
        /// </summary>
        [OperationContract]
        void updateLimit(string Seg, string UsrId, double Bypprm, double Sellprm, double Buylmt, double Selllmt, double Bypprmo, double Sellprmo, double Buylmto, double Selllmto, string Descr, string Typ, string Oprateid);

        [OperationContract]
        List<Symmbol> GetSymbol(string sExchange);

        [OperationContract]
        List<Dblink> GetDblink();

        /// <summary>
        /// The outcome comes back as a bool, giving callers a result they can check beyond the
        /// fault path.
        /// </summary>
        [OperationContract]
        bool UpdateDeposit(string Client, double amt);

        /// <summary>
        /// Unlike UpdateDeposit, the amounts arrive here as strings. Any conversion to numbers
        /// happens in the implementation, and the contract lets a malformed value through.
        /// </summary>
        [OperationContract]
        bool UpdateDepositExchange(string Segment, string amt, string noncash);

        [OperationContract]
        bool UpdateDemat(string demat);

        /// <summary>
        /// Returns one string rather than a bool or a data object. The contract gives that string
        /// no fixed format, so caller and implementation must agree on its meaning.
        /// </summary>
        [OperationContract]
        string GetLogin(string Userid, string password, string yes);

        [OperationContract]
        List<Depositchg> GetDepositChange(string Client);

        /// <summary>
        /// Returns nothing: it only takes a client and a remarks string as input, while
        /// GetRemarksClient below returns Remark lists for a client.
        /// </summary>
        [OperationContract]
        void GetRemarks(string Client, string Remarks);

        [OperationContract]
        List<Remark> GetRemarksClient(string Client);

        [OperationContract]
        List<IndexData> GetIndex();

        [OperationContract]
        List<LastTrade> GetLastTradeTime();

        /// <summary>
        /// Returns plain strings rather than data contract objects, so each list entry carries no
        /// named fields.
        /// </summary>
        [OperationContract]
        List<string> GetClient(string data);

        /// <summary>
        /// The condition and search text travel as separate strings, and their interpretation is
        /// left to the implementation. The EQ and FO searches differ only in result type.
        /// </summary>
        [OperationContract]
        List<TradeEQ> GetTradeEQSearch(string userinfo, string UserName, string sExchange, string SearchCondition, string sSearch);

        [OperationContract]
        List<TradeFO> GetTradeFOSearch(string userinfo, string UserName, string sExchange, string SearchCondition, string sSearch);

        /// <summary>
        /// The four terminal-wise queries share one parameter order (exchange first, then userinfo
        /// and UserName) and one result type, so a client chooses the report only by operation
        /// name.
        /// </summary>
        [OperationContract]
        List<TerminaWise> GetTerminalWiseLimitEq(string sExchange, string userinfo, string UserName);

        [OperationContract]
        List<TerminaWise> GetTerminalWiseLimitFo(string sExchange, string userinfo, string UserName);

        [OperationContract]
        List<TerminaWise> GetTerminalWiseEq(string sExchange, string userinfo, string UserName);

        [OperationContract]
        List<TerminaWise> GetTerminalWiseFo(string sExchange, string userinfo, string UserName);

        /// <summary>
        /// These take an exchange and a single terminal instead of user arguments, and their
        /// parameter names lack the s prefix used elsewhere. Parameter names appear in the message,
        /// so keep them as spelled.
        /// </summary>
        [OperationContract]
        List<TerminalWiseEqNetPos> GetTerminalWiseEqNet(string Exchange, string Terminal);

        [OperationContract]
        List<TerminalWiseFoNetPos> GetTerminalWiseFoNet(string Exchange, string Terminal);

        [OperationContract]
        List<MarginReport> GetMargin(string userinfo, string UserName);

        [OperationContract]
        List<ExchangeSummary> GetMarginSummary(string userinfo, string UserName);

        [OperationContract]
        List<MarginReport> GetMarginExchange(string userinfo, string UserName);

        /// <summary>
        /// Ex variants put sExchange first and then the same arguments as their base method, for
        /// example GetMarginEx(sExchange, userinfo, UserName) beside GetMargin(userinfo, UserName).
        /// Positional callers of a generated proxy depend on that order.
        /// </summary>
        [OperationContract]
        List<MarginReport> GetMarginEx(string sExchange,string userinfo, string UserName);

        [OperationContract]
        List<MarginReport> GetMarginExchangeEx(string sExchange, string userinfo, string UserName);

        [OperationContract]
        List<FoNetPosition> GetCombineNetPosition(string userinfo, string UserName);

        [OperationContract]
        List<FoNetPosition> GetCombineNetPositionDelta(string userinfo, string UserName);

        /// <summary>
        /// The Detail, Symbol and Segment delta queries take only a client code.
        /// GetCombineNetPositionDeltaMain below instead takes userinfo and UserName and returns
        /// arbitrage objects rather than FoNetPosition.
        /// </summary>
        [OperationContract]
        List<FoNetPosition> GetCombineNetPositionDeltaDetail(string Client);

        [OperationContract]
        List<FoNetPosition> GetCombineNetPositionDeltaSymbol(string Client);

        [OperationContract]
        List<FoNetPosition> GetCombineNetPositionDeltaSegment(string Client);

        [OperationContract]
        List<arbitrage> GetCombineNetPositionDeltaMain(string userinfo, string UserName);

        [OperationContract]
        List<FoNetPosition> GetCombineNetPositionClient(string sClient);

        [OperationContract]
        List<MainView> GetMainView(string userinfo, string UserName, string sExchange);

        [OperationContract]
        List<MainView> GetMainViewNot(string userinfo, string UserName);

        [OperationContract]
        List<EqNetPosition> GetEqNetPosition(string userinfo, string UserName);

        [OperationContract]
        List<EqNetPosition> GetEqNetPositionEx(string sExchange, string userinfo, string UserName);

        [OperationContract]
        List<EqNetPosition> GetEqHolNetPosition(string userinfo, string UserName);

        [OperationContract]
        List<EqNetPosition> GetEqHolNetPositionEx(string sExchange, string userinfo, string UserName);

        [OperationContract]
        List<FoNetPosition> GetFoNetPosition(string userinfo, string UserName);

        [OperationContract]
        List<FoNetPosition> GetBanFoNetPosition(string userinfo, string UserName);

        [OperationContract]
        List<FoNetPosition> GetFoNetPositionEx(string sExchange, string userinfo, string UserName);

        [OperationContract]
        List<FoNetPosition> GetBanFoNetPositionEx(string sExchange, string userinfo, string UserName);

        [OperationContract]
        List<TradeView> GetTradeViewEq(string sExchange, string userinfo, string UserName);

        [OperationContract]
        List<TradeView> GetTradeViewFo(string sExchange, string userinfo, string UserName);

        /// <summary>
        /// GetTradeEq and GetTradeFo take only the exchange, with no user arguments, unlike the
        /// TradeView queries around them.
        /// </summary>
        [OperationContract]
        List<TradeEQ> GetTradeEq(string sExchange);

        [OperationContract]
        List<TradeFO> GetTradeFo(string sExchange);

        [OperationContract]
        List<TradeView> GetTradeViewEqModify(string sExchange, string userinfo, string UserName);

        [OperationContract]
        List<TradeView> GetTradeViewFoModify(string sExchange, string userinfo, string UserName);

        [OperationContract]
        List<TradeFO> GetTradeFoClient(string sExchange, string sClient);

        [OperationContract]
        List<TradeFO> GetTradeFoTerminal(string sExchange, string sTerminal);

        [OperationContract]
        List<TradeFO> GetTradeFoClientModify(string sExchange, string sClient);

        [OperationContract]
        List<TradeEQ> GetTradeEqClientModify(string sExchange, string sClient);

        [OperationContract]
        List<MarginReport> GetMarginClient(string sClient);

        [OperationContract]
        List<MarginReport> GetMarginUciClient(string sClient);

        [OperationContract]
        List<EqNetPosition> GetEqNetPositionClient(string sClient);

        [OperationContract]
        List<FoNetPosition> GetFoNetPositionClient(string sClient);

        /// <summary>
        /// Here the client comes before the exchange, the reverse of GetHoldingEx and the Ex
        /// methods above. Callers must not assume exchange-first order.
        /// </summary>
        [OperationContract]
        List<FoNetPosition> GetFoNetPositionClientEx(string sClient, string sExchange);

        [OperationContract]
        List<TradeEQ> GetTradeEqClient(string sExchange, string sClient);

        [OperationContract]
        List<TradeEQ> GetTradeEqTerminal(string sExchange, string sTerminal);

        [OperationContract]
        List<BenHolding> GetHolding(string sClient);

        [OperationContract]
        List<BenHolding> GetHoldingEx(string sExchange, string sClient);

        [OperationContract]
        List<HoldingVlueClientWise> GetHoldingValue(string userinfo, string UserName);

        [OperationContract]
        List<HoldingVlueClientWise> GetHoldingValueEx(string sExchange, string userinfo, string UserName);

        [OperationContract]
        List<ScripDetail> GetScripMaster(string sSegment);

        [OperationContract]
        List<MainView> GetMainViewFoEx(string sExchange, string userinfo, string UserName);

        [OperationContract]
        List<MainView> GetMainViewEqEx(string sExchange, string userinfo, string UserName);

        [OperationContract]
        List<MarginGraphFo> GetGraphDataFo(string sExchange, string sClient);

        [OperationContract]
        List<TradeFO> GetSameTradeNumberFO(string sExchange, string userinfo, string UserName);

        [OperationContract]
        List<MarketToVolumePer> GetVolumeToMarketPer(string sExchange, string userinfo, string UserName);

        [OperationContract]
        List<TradeEQ> GetSameTradeNumberEQ(string sExchange, string userinfo, string UserName);

        [OperationContract]
        List<TradeEQ> GetLargeTradeEQ(string sExchange, string userinfo, string UserName);

        [OperationContract]
        List<TradeFO> GetLargeTradeFO(string sExchange, string userinfo, string UserName);

        [OperationContract]
        List<TradeEQ> GetAwayfrommarketpriceEQ(string sExchange, string userinfo, string UserName);

        [OperationContract]
        List<TradeFO> GetAwayfrommarketpriceFO(string sExchange, string userinfo, string UserName);

        [OperationContract]
        List<TradeFO> GetTradeFoCtcl(string sExchange, string sCtcl);

        [OperationContract]
        List<TradeEQ> GetTradeEqCtcl(string sExchange, string sCtcl);

        [OperationContract]
        List<TerminaWise> GetCtclWiseEq(string sExchange, string userinfo, string UserName);

        [OperationContract]
        List<TerminaWise> GetCtclWiseFo(string sExchange, string userinfo, string UserName);

        [OperationContract]
        List<TerminalWiseEqNetPos> GetCtclWiseEqNet(string Exchange, string Ctcl);

        [OperationContract]
        List<TerminalWiseFoNetPos> GetCtclWiseFoNet(string Exchange, string Ctcl);

        [OperationContract]
        List<MarginReport> GetExchangemarginDetail(string sExchange);

        [OperationContract]
        List<cBanPosition> GetBanOpenPosition(string userinfo, string UserName);

        [OperationContract]
        List<cBanPosition> GetBanOpenPositionEx(string sExchange, string userinfo, string UserName);

        /// <summary>
        /// Narrows the client's FO positions by symbol, and the next operation narrows further by
        /// segment. Symbol and Segment are capitalised, unlike the s-prefixed client argument.
        /// </summary>
        [OperationContract]
        List<FoNetPosition> GetFoNetPositionClientSymbol(string sClient, string Symbol);

        [OperationContract]
        List<FoNetPosition> GetFoNetPositionClientSymbolSegment(string sClient, string Symbol, string Segment);
    }
}
