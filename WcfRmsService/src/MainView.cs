/*
 * Holds a wide per-client risk row, starting with Region, Branch, SubBranch, ClientCode and Name,
 * then margin, MTM, turnover, premium, holding, deposit, collateral, pledge and peak-margin
 * amounts. Nearly every member is a plain [DataMember] auto-property. TMCODE is the one computed
 * member: it derives a code from ClientCode through the shared settings and lookup in
 * RMS.Global.Variables. Because of that, serializing a MainView reads that global state and needs
 * ClientCode to be set. AsmUp is the only property without [DataMember].
 */
using System.Linq;
using RMS.Global;
using System.Runtime.Serialization;

namespace WcfRmsService
{
    [DataContract]
    public class MainView
    {
       
        [DataMember]
        public string Region { get; set; }
        [DataMember]
        public string Branch { get; set; }
        [DataMember]
        public string SubBranch { get; set; }
        [DataMember]
        public string ClientCode { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public double Risk { get; set; }
        [DataMember]
        public double Deposit { get; set; }
        [DataMember]
        public double Collateral { get; set; }
        /// <summary>
        /// Margin figures are decimal while most other amounts are double. C# has no implicit
        /// conversion between decimal and double, so adding SpanMargin to Deposit, for example,
        /// needs an explicit cast.
        /// </summary>
        [DataMember]
        public decimal SpanMargin { get; set; }
        [DataMember]
        public decimal Exposure { get; set; }

        [DataMember]
        public decimal Comm_SpanMargin { get; set; }
        [DataMember]
        public decimal comm_Exposure { get; set; }

        [DataMember]
        public decimal Curr_SpanMargin { get; set; }
        [DataMember]
        public decimal Curr_Exposure { get; set; }

        [DataMember]
        public decimal PreSpanMargin { get; set; }
        [DataMember]
        public decimal PreExposure { get; set; }


        


        [DataMember]
        public double VAR { get; set; }
        [DataMember]
        public double CashMtm { get; set; }
        [DataMember]
        public double CashTurnover { get; set; }
        [DataMember]
        public double CashNetValue { get; set; }
        [DataMember]
        public double FoMtm { get; set; }
        [DataMember]
        public double DayFoMtm { get; set; }
        [DataMember]
        public double FoTurnover { get; set; }
        [DataMember]
        public double FoNetValue { get; set; }
        [DataMember]
        public double OpMtm { get; set; }
        [DataMember]
        public double DayOpMtm { get; set; }
        [DataMember]
        public double BuyPremium { get; set; }
        [DataMember]
        public double SellPremium { get; set; }
        [DataMember]
        public double PremiumNetValue { get; set; }
        [DataMember]
        public double PreHoldingValue { get; set; }
        [DataMember]
        public double PreHoldingValueVar { get; set; }
        [DataMember]
        public double HoldMtm { get; set; }
        [DataMember]
        public double CurHoldingValue { get; set; }
        [DataMember]
        public double CurHoldingValueVar { get; set; }
        /// <summary>
        /// The Deposit_ and Collateral_ pairs repeat for each exchange segment as independent
        /// fields. Nothing in this class totals them into Deposit, Collateral, Deposit_Segment or
        /// Collateral_Segment.
        /// </summary>
        [DataMember]
        public double Deposit_Nseeq { get; set; }
        [DataMember]
        public double Collateral_Nseeq { get; set; }
        [DataMember]
        public double Deposit_Bseeq { get; set; }
        [DataMember]
        public double Collateral_Bseeq { get; set; }
        [DataMember]
        public double Deposit_Mcxeq { get; set; }
        /// <summary>
        /// Collateral_Mcxeq is decimal, unlike every other Collateral_ field, so combining it with
        /// its double partner Deposit_Mcxeq needs a cast.
        /// </summary>
        [DataMember]
        public decimal Collateral_Mcxeq { get; set; }
        [DataMember]
        public double Deposit_Bsefo { get; set; }
        [DataMember]
        public double Collateral_Bsefo { get; set; }
        [DataMember]
        public double Deposit_Nsefo { get; set; }
        [DataMember]
        public double Collateral_Nsefo { get; set; }
        [DataMember]
        public double Deposit_Mcxfo { get; set; }
        [DataMember]
        public double Collateral_Mcxfo { get; set; }

        [DataMember]
        public double Deposit_Mcx { get; set; }
        [DataMember]
        public double Collateral_Mcx { get; set; }
        [DataMember]
        public double Deposit_Ncdex { get; set; }
        [DataMember]
        public double Collateral_Ncdex { get; set; }

        [DataMember]
        public double Deposit_Nsecd { get; set; }
        [DataMember]
        public double Collateral_Nsecd { get; set; }
        [DataMember]
        public double Deposit_Mcxcd { get; set; }
        [DataMember]
        public double Collateral_Mcxcd { get; set; }
        [DataMember]
        public double Deposit_Bsecd { get; set; }
        [DataMember]
        public double Collateral_Bsecd { get; set; }

        [DataMember]
        public double Deposit_Segment { get; set; }
        [DataMember]
        public double Collateral_Segment { get; set; }
        /// <summary>
        /// DepositFlag is free text, and the class places no limit on its values.
        /// </summary>
        [DataMember]
        public string DepositFlag { get; set; }

        [DataMember]
        public decimal AddLongMargin { get; set; }
          [DataMember]
        public decimal AddShortMargin { get; set; }
           [DataMember]
        public decimal SplLongMargin { get; set; }
           [DataMember]
        public decimal SplShortMargin { get; set; }

        [DataMember]
        public double CashExposure { get; set; }

        [DataMember]
        public double PreOpValue { get; set; }

        [DataMember]
        public double Stt { get; set; }

        [DataMember]
        public double Charges { get; set; }

        [DataMember]
        public double CashExpHol { get; set; }

        [DataMember]
        public double Ben_Holding { get; set; }

        [DataMember]
        public double Poa_dpholding { get; set; }

        [DataMember]
        public double NonPoa_dpholding { get; set; }

        [DataMember]
        public double NetOptionValue { get; set; }

        [DataMember]
        public double FoExposure { get; set; }

        [DataMember]
        public double OpExposure { get; set; }

        [DataMember]
        public double Unreal { get; set; }

        [DataMember]
        public double Buy_Value { get; set; }

        [DataMember]
        public double Sell_Value { get; set; }

        /// <summary>
        /// DebitDays and NonTradingDays are int counts. They stay 0 when a serialized message
        /// leaves them out, because DataContractSerializer fills only the members it finds.
        /// </summary>
        [DataMember]
        public int DebitDays { get; set; }

        [DataMember]
        public int NonTradingDays { get; set; }

        [DataMember]
        public string REMARKS { get; set; }
        [DataMember]
        public double EqFomtm { get; set; }

        [DataMember]
        public double CurrencyMTM { get; set; }

        [DataMember]
        public double CommodityMTM { get; set; }

        [DataMember]
        public double EqFoPremimum { get; set; }

        [DataMember]
        public double CurrencyPremimum { get; set; }

        [DataMember]
        public double CommodityPremimum { get; set; }

        [DataMember]
        public double SaleOpValue { get; set; }

        [DataMember]
        public double SaleOpMtm { get; set; }

        [DataMember]
        public double CASHMARGIN { get; set; }
        
        [DataMember]
        public decimal TenderMargin { get; set; }
        
        [DataMember]
        public decimal DeliveryMargin { get; set; }

        [DataMember]
        public double EXPTIMES { get; set; }
        [DataMember]
        public double PayoutPending { get; set; }
        [DataMember]
        public double BfsellPremium { get; set; }
        [DataMember]
        public double BfsellMtm { get; set; }


        [DataMember]
        public double PreBuyOpValue { get; set; }
        
        [DataMember]
        public double PreHoldingMemberVar { get; set; }
        [DataMember]
        public double CurHoldingMemberVar { get; set; }

        /// <summary>
        /// This public field is also marked [DataMember], so it is serialized alongside the TMCODE
        /// property. Its value comes only from the TMCODE setter or from deserialization.
        /// </summary>
        [DataMember]
        public string _TMCODE;
        [DataMember]
        public string TMCODE
        {
            // The getter derives the result from ClientCode on every read. If ClientCode contains
            // a hyphen and para["CM"] is "Y", it takes the text before the first hyphen and
            // returns cTmCodes' entry for it, or the prefix itself. Otherwise it returns
            // ClientCode whole. For example, AB12-X9 with CM set to Y gives cTmCodes["AB12"] if
            // that key exists, else "AB12". A null ClientCode makes the read throw.
            get
            {
                // The && checks for the hyphen first, so para is consulted only for hyphenated
                // codes. ClientCode is split again for each use below, up to twice more per read.
                if (ClientCode.Contains('-') && RMS.Global.Variables.para["CM"] == "Y")
                {
                    // The ContainsKey test comes before the indexer, so a prefix with no mapping
                    // is returned unchanged.
                    if (RMS.Global.Variables.cTmCodes.ContainsKey(ClientCode.Split('-')[0]))
                        return RMS.Global.Variables.cTmCodes[ClientCode.Split('-')[0]];
                    else
                        return ClientCode.Split('-')[0];
                }

                // A code without a hyphen, or any code when para["CM"] is not "Y", comes back
                // unchanged.
                return ClientCode;
            }
            // The setter writes only to _TMCODE and skips the write when the value is unchanged.
            // The getter above derives its result from ClientCode and does not read _TMCODE, so a
            // value set or deserialized here does not change what TMCODE returns.
            set
            {
                if (_TMCODE == value)
                    return;

                _TMCODE = value;
            }
        }
        /// <summary>
        /// AsmUp has no [DataMember], so DataContractSerializer leaves it out and a deserialized
        /// MainView holds 0 here. AsmDn below is serialized.
        /// </summary>
        public double AsmUp { get; set; }

      

        [DataMember]
        public double AsmDn { get; set; }
        [DataMember]
        public string Segment { get; set; }
        [DataMember]
        public double FoDeliveryMargin { get; set; }

         [DataMember]
        public double PreCashMargin { get; set; }

         [DataMember]
        public double PledgeCM { get; set; }

         [DataMember]
        public double PledgeFO { get; set; }


         [DataMember]
         public double PledgeFX { get; set; }

         [DataMember]
         public double PledgeMCX { get; set; }
         [DataMember]
         public double PledgeNCDEX { get; set; }
         [DataMember]
         public double POAVALUE { get; set; }

         [DataMember]
         public double UNPAID { get; set; }

         /// <summary>
         /// PeakMargin is kept as one double per segment. MarginCredit and MaxMargin are separate
         /// stored fields, and nothing here computes them from the per-segment values.
         /// </summary>
         [DataMember]
         public double PeakMarginCM { get; set; }

          [DataMember]
         public double PeakMarginFO { get; set; }

         [DataMember]
         public double PeakMarginCD { get; set; }

         [DataMember]
         public double PeakMarginMCX { get; set; }

         [DataMember]
         public double PeakMarginNCDEX { get; set; }

         [DataMember]
         public double MarginCredit { get; set; }

         [DataMember]
         public double MaxMargin { get; set; }

         /// <summary>
         /// The _cc pledge fields are stored apart from PledgeCM through PledgeNCDEX, and nothing
         /// in this class links a field to its counterpart.
         /// </summary>
         [DataMember]
         public double PledgeCM_cc { get; set; }

         [DataMember]
         public double PledgeFO_cc { get; set; }


         [DataMember]
         public double PledgeFX_cc { get; set; }

         [DataMember]
         public double PledgeMCX_cc { get; set; }
         [DataMember]
         public double PledgeNCDEX_cc { get; set; }

    }
}
