using System.Runtime.Serialization;

namespace WcfRmsService
{
    /// <summary>
    /// Only members marked DataMember are sent, each under its property name, so renaming a
    /// property changes the message for every caller unless a Name is set on the attribute. With no
    /// Order given, DataContractSerializer writes members alphabetically, not in the order declared
    /// here. DEPOSIT and COLLATERAL are double while the per-exchange Deposit_ and Collateral_
    /// amounts are decimal. C# has no implicit conversion between double and decimal, so summing
    /// across the two groups needs an explicit cast.
    /// </summary>
    [DataContract]
    public class ClientMst
    {

        /// <summary>
        /// PAR_CODE has no IsRequired or uniqueness rule, so a message without it deserializes with
        /// a null code rather than failing.
        /// </summary>
        [DataMember]
        public string PAR_CODE { get; set; }
        //
        // Summary:
        //     Gets or sets the PAR_NAME.
        //
        // Value:
        //     The PAR_NAME.
        [DataMember]
        public string PAR_NAME { get; set; }
        //
        // Summary:
        //     Gets or sets the SHORTNM.
        //
        // Value:
        //     The SHORTNM.
        [DataMember]
        public string SHORTNM { get; set; }
        //
        // Summary:
        //     Gets or sets the PAR_ADD1.
        //
        // Value:
        //     The PAR_ADD1.
        [DataMember]
        public string PAR_ADD1 { get; set; }
        //
        // Summary:
        //     Gets or sets the MOBILENO.
        //
        // Value:
        //     The MOBILENO.
        [DataMember]
        public string MOBILENO { get; set; }
        //
        // Summary:
        //     Gets or sets the EMAILNO.
        //
        // Value:
        //     The EMAILNO.
        [DataMember]
        public string EMAILNO { get; set; }
        //
        // Summary:
        //     Gets or sets the BRANCHIND.
        //
        // Value:
        //     The BRANCHIND.
        [DataMember]
        public string BRANCHIND { get; set; }
        //
        // Summary:
        //     Gets or sets the SUBBRANCHIND.
        //
        // Value:
        //     The SUBBRANCHIND.
        [DataMember]
        public string SUBBRANCHIND { get; set; }
        //
        // Summary:
        //     Gets or sets the GROUPCLIENT.
        //
        // Value:
        //     The GROUPCLIENT.
        [DataMember]
        public string GROUPCLIENT { get; set; }
        //
        // Summary:
        //     Gets or sets the Deposit.
        //
        // Value:
        //     The Deposit.
        [DataMember]
        public double DEPOSIT { get; set; }
        //
        // Summary:
        //     Gets or sets the Collateral.
        //
        // Value:
        //     The Collateral.

        [DataMember]
        public double COLLATERAL { get; set; }
        //
        // Summary:
        //     Gets or sets the RMSREQ.
        //
        // Value:
        //     The RMSREQ.
        [DataMember]
        public string RMSREQ { get; set; }
        //
        // Summary:
        //     Gets or sets the CATG.
        //
        // Value:
        //     The CATG.
        [DataMember]
        public string CATG { get; set; }
        //
        // Summary:
        //     Gets or sets the REGIONID.
        //
        // Value:
        //     The REGIONID.
        [DataMember]
        public string REGIONID { get; set; }
        //
        // Summary:
        //     Gets or sets the RMTLCODE.
        //
        // Value:
        //     The RMTLCODE.
        [DataMember]
        public string RMTLCODE { get; set; }
        //
        // Summary:
        //     Gets or sets the REMARKS.
        //
        // Value:
        //     The REMARKS.
        [DataMember]
        public string REMARKS { get; set; }
        //
        // Summary:
        //     Gets or sets the Deposit_Nseeq.
        //
        // Value:
        //     The Deposit_Nseeq.
        [DataMember]
        public decimal Deposit_Nseeq { get; set; }
        //
        // Summary:
        //     Gets or sets the Collateral_Nseeq.
        //
        // Value:
        //     The Collateral_Nseeq.
        [DataMember]
        public decimal Collateral_Nseeq { get; set; }
        //
        // Summary:
        //     Gets or sets the Deposit_Bseeq.
        //
        // Value:
        //     The Deposit_Bseeq.
        [DataMember]
        public decimal Deposit_Bseeq { get; set; }
        //
        // Summary:
        //     Gets or sets the Collateral_Bseeq.
        //
        // Value:
        //     The Collateral_Bseeq.
        [DataMember]
        public decimal Collateral_Bseeq { get; set; }
        //
        // Summary:
        //     Gets or sets the Deposit_Mcxeq.
        //
        // Value:
        //     The Deposit_Mcxeq.
        [DataMember]
        public decimal Deposit_Mcxeq { get; set; }
        //
        // Summary:
        //     Gets or sets the Collateral_Mcxeq.
        //
        // Value:
        //     The Collateral_Mcxeq.
        [DataMember]
        public decimal Collateral_Mcxeq { get; set; }
        //
        // Summary:
        //     Gets or sets the Deposit_Bsefo.
        //
        // Value:
        //     The Deposit_Bsefo.
        [DataMember]
        public decimal Deposit_Bsefo { get; set; }
        //
        // Summary:
        //     Gets or sets the Collateral_Bsefo.
        //
        // Value:
        //     The Collateral_Bsefo.
        [DataMember]
        public decimal Collateral_Bsefo { get; set; }
        //
        // Summary:
        //     Gets or sets the Deposit_Nsefo.
        //
        // Value:
        //     The Deposit_Nsefo.
        [DataMember]
        public decimal Deposit_Nsefo { get; set; }
        //
        // Summary:
        //     Gets or sets the Collateral_Nsefo.
        //
        // Value:
        //     The Collateral_Nsefo.
        [DataMember]
        public decimal Collateral_Nsefo { get; set; }
        //
        // Summary:
        //     Gets or sets the Deposit_Mcxfo.
        //
        // Value:
        //     The Deposit_Mcxfo.
        [DataMember]
        public decimal Deposit_Mcxfo { get; set; }
        //
        // Summary:
        //     Gets or sets the Collateral_Mcxfo.
        //
        // Value:
        //     The Collateral_Mcxfo.
        [DataMember]
        public decimal Collateral_Mcxfo { get; set; }
        //
        // Summary:
        //     Gets or sets the Deposit_Mcx.
        //
        // Value:
        //     The Deposit_Mcx.
        [DataMember]
        public decimal Deposit_Mcx { get; set; }
        //
        // Summary:
        //     Gets or sets the Collateral_Mcx.
        //
        // Value:
        //     The Collateral_Mcx.
        [DataMember]
        public decimal Collateral_Mcx { get; set; }
        //
        // Summary:
        //     Gets or sets the Deposit_Ncdex.
        //
        // Value:
        //     The Deposit_Ncdex.
        [DataMember]
        public decimal Deposit_Ncdex { get; set; }
        //
        // Summary:
        //     Gets or sets the Collateral_Ncdex.
        //
        // Value:
        //     The Collateral_Ncdex.
        [DataMember]
        public decimal Collateral_Ncdex { get; set; }
        //
        // Summary:
        //     Gets or sets the Deposit_Nsecd.
        //
        // Value:
        //     The Deposit_Nsecd.
        [DataMember]
        public decimal Deposit_Nsecd { get; set; }
        //
        // Summary:
        //     Gets or sets the Collateral_Nsecd.
        //
        // Value:
        //     The Collateral_Nsecd.
        [DataMember]
        public decimal Collateral_Nsecd { get; set; }
        //
        // Summary:
        //     Gets or sets the Deposit_Mcxcd.
        //
        // Value:
        //     The Deposit_Mcxcd.
        [DataMember]
        public decimal Deposit_Mcxcd { get; set; }
        //
        // Summary:
        //     Gets or sets the Collateral_Mcxcd.
        //
        // Value:
        //     The Collateral_Mcxcd.
        [DataMember]
        public decimal Collateral_Mcxcd { get; set; }

        /// <summary>
        /// DepositFlag is a free string, and no set of allowed values is checked here. An absent
        /// member arrives as null.
        /// </summary>
        [DataMember]
        public string DepositFlag { get; set; }
        /// <summary>
        /// LossAllowed is a double like DEPOSIT, not a decimal like the per-exchange amounts. An
        /// absent member deserializes as 0, which cannot be told apart from an explicit zero limit.
        /// </summary>
        [DataMember]
        public double LossAllowed { get; set; }
        /// <summary>
        /// OpenPositionAllowed follows the same rule, so a missing value and a zero allowance look
        /// the same on arrival.
        /// </summary>
        [DataMember]
        public double OpenPositionAllowed { get; set; }
    }
}
