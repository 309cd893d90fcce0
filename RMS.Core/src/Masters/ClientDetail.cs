/*
 * Holds one client's master data (codes, contacts, branch, RM) and risk figures, and raises
 * rule-based alerts for that client. updateClt recomputes the figures by summing the rows for
 * ClientCode in the shared Variables tables for equity positions, holdings, margins and F&O
 * positions, then calls GenerateAlert. GenerateAlert evaluates enabled "Client Alert" rules, which
 * are dynamic LINQ strings, against entries in Variables.cClientMaster with the same ClientCode. A
 * rule that matches fires once, is kept in the per-instance alerts map until its reset expression
 * matches, and sends email and SMS built by formatMessage and evalexpression. SegmentDepositCol
 * picks per-segment or overall deposit and collateral depending on Variables.SegmentWiseDeposit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using RMS.Communication;
using RMS.Logs;
using RMS.Global;
using RMS.Utility;
using RMS.Reports;

namespace RMS.Masters
{
    /// <summary>
    /// One object per client. Most setters return early when the new value equals the stored one.
    /// Derived figures are written by updateClt, and alert expressions read these public properties
    /// by name.
    /// </summary>
    public class ClientDetail
    {
        /// <summary>
        /// Used only by ValidateExpression as a sample source for dynamic LINQ. It stays null until
        /// the first call, which fills it with a single "TEMP" record, and is reused on later
        /// calls.
        /// </summary>
        public Dictionary<string, ClientDetail> clm;
        /// <summary>
        /// Master-data backing fields. _sPAR_CODE backs ClientCode, which is the filter key for
        /// every table lookup and part of every alert key.
        /// </summary>
        private string _sPAR_CODE;
        private string _sPAR_NAME;
        private string _sSHORTNM;
        private string _sPAR_ADD1;
        private string _sPAR_ADD2;
        private string _sPAR_ADD3;
        private string _sPAR_ADD4;
        private string _sPINCODE;
        private string _sPHNOS;
        private string _sMOBILENO;
        private string _sEMAILNO;
        private string _sBRANCHIND;
        private string _sSUBBRANCHIND;
        private string _sGROUPCLIENT;
        /// <summary>
        /// Overall deposit and collateral. SegmentDepositCol returns these when segment-wise
        /// deposits are switched off.
        /// </summary>
        private double _sDEPOSIT;
        private double _sHoldingMtm;
        private double _HoldingValue;
        private double _HoldingValueWithVar;
        private double _sCOLLATERAL;
        private string _sRMSREQ;
        private string _sCATG;
        private string _sREGIONID;
        private string _sRMTLCODE;
        private string _sREMARKS;
        /// <summary>
        /// Per-exchange deposit and collateral pairs. SegmentDepositCol reads them singly, or adds
        /// them into group totals, when Variables.SegmentWiseDeposit is "Y".
        /// </summary>
        private double _Deposit_Nseeq;
        private double _Collateral_Nseeq;
        private double _Deposit_Bseeq;
        private double _Collateral_Bseeq;
        private double _Deposit_Mcxeq;
        private double _Collateral_Mcxeq;
        private double _Deposit_Bsefo;
        private double _Collateral_Bsefo;
        private double _Deposit_Nsefo;
        private double _Collateral_Nsefo;
        private double _Deposit_Mcxfo;
        private double _Collateral_Mcxfo;
        private double _Deposit_Mcx;
        private double _Collateral_Mcx;
        private double _Deposit_Ncdex;
        private double _Collateral_Ncdex;
        private double _Deposit_Nsecd;
        private double _Collateral_Nsecd;
        private double _Deposit_Mcxcd;
        private double _Collateral_Mcxcd;
        private double _Deposit_Bsecd;
        private double _UNREAL;
        private double _Collateral_Bsecd;
        private string _DepositFlag;
        private double _LossAllowed;
        private double _OpenPositionAllowed;
        /// <summary>
        /// Figures that updateClt overwrites on each run, as long as their source table is not
        /// null.
        /// </summary>
        private double _TotalMtm;
        private double _CashMtm;
        private double _SpanMargin;
        private double _ExpMargin;
        private double _NetValue;
        private double _OpenExposure;
        private double _FutureMtm;
        private double _Premium;
        private double _VarMargin;
        private string _RMS_ALERT;
        private string _SMSREQ;
        private string _EMAILREQ;
        private bool _alert;

        private double _DEP1;
        private double _DEP2;
        private double _DEP3;
        private double _DEP4;
        private double _DEP5;
        /// <summary>
        /// Commodity and currency splits, taken from rows whose Segment1 is "COMM" or "CURR".
        /// </summary>
        private double _comm_Exposure;
        private double _Comm_SpanMargin;
        private double _Curr_Exposure;
        private double _Curr_SpanMargin;
        private double _MTM_CURR;
        private double _MTM_COMM;
        private double _Premium_CURR;
        private double _Premium_COMM;
        /// <summary>
        /// Whole-day counts, held as int unlike the other numeric fields.
        /// </summary>
        private int _Debitdaysfrompcr;
        private int _NonTradingDaysfrompcr;
        private double _CashMargin;
        private string _BrEmail;
        private double _ExpTimes;
        /// <summary>
        /// Option figures. updateClt fills them from F&amp;O rows whose OptionType is not "FX".
        /// </summary>
        private double _OptMtm;
        private double _OptDayMtm;
        private double _PrevOptValue;
        private double _OptValue;
        private double _Bfsellpremium;
        private double _Bfsellmtm;
        private double _PreOptBuyValue;
        private double _HoldingValuewithMemVar;
        /// <summary>
        /// Deposit and collateral for DGCX, BSECOM and NSECOM. Their setters have no equality
        /// check, and they enter SegmentDepositCol only under their own segment names, never in a
        /// group total.
        /// </summary>
        private double _DEPOSIT_DGCX;
        private double _COLLATERAL_DGCX;
        private double _DEPOSIT_BSECOM;
        private double _COLLATERAL_BSECOM;
        private double _DEPOSIT_NSECOM;
        private double _COLLATERAL_NSECOM;
        private double _FoDeliveryMargin;
        private double _PreCmMargin;
        private double _PledgeValueCM;
        private double _PledgeValueFO;
        private double _PledgeValueFX;
        private double _PledgeValueMCX;
        private double _PledgeValueNCDEX;

        /// <summary>
        /// Pledge values with a _cc suffix, held apart from the plain pledge values above. Both
        /// sets are plain stored values.
        /// </summary>
        private double _PledgeValueCM_cc;
        private double _PledgeValueFO_cc;
        private double _PledgeValueFX_cc;
        private double _PledgeValueMCX_cc;
        private double _PledgeValueNCDEX_cc;
        /// <summary>
        /// Peak margin per segment, stored as given. No calculation in this class writes them.
        /// </summary>
        private double _PeakMarginCM;
        private double _PeakMarginFO;
        private double _PeakMarginCD;
        private double _PeakMarginMCX;
        private double _PeakMarginNCDEX;



        /// <summary>
        /// Plain get/set with no equality check, unlike most properties below.
        /// </summary>
        public double PeakMarginCM
        {
            get { return _PeakMarginCM; }
            set { _PeakMarginCM = value; }
        }
        public double PeakMarginFO
        {
            get { return _PeakMarginFO; }
            set { _PeakMarginFO = value; }
        }
        public double PeakMarginCD
        {
            get { return _PeakMarginCD; }
            set { _PeakMarginCD = value; }
        }
        public double PeakMarginMCX
        {
            get { return _PeakMarginMCX; }
            set { _PeakMarginMCX = value; }
        }
        public double PeakMarginNCDEX
        {
            get { return _PeakMarginNCDEX; }
            set { _PeakMarginNCDEX = value; }
        }
        public double PreCmMargin
        {
            get { return _PreCmMargin; }
            set { _PreCmMargin = value; }
        }

        public double PledgeValueCM_cc
        {
            get { return _PledgeValueCM_cc; }
            set { _PledgeValueCM_cc = value; }
        }

        public double PledgeValueFO_cc
        {
            get { return _PledgeValueFO_cc; }
            set { _PledgeValueFO_cc = value; }
        }
        public double PledgeValueFX_cc
        {
            get { return _PledgeValueFX_cc; }
            set { _PledgeValueFX_cc = value; }
        }
        public double PledgeValueMCX_cc
        {
            get { return _PledgeValueMCX_cc; }
            set { _PledgeValueMCX_cc = value; }
        }
        public double PledgeValueNCDEX_cc
        {
            get { return _PledgeValueNCDEX_cc; }
            set { _PledgeValueNCDEX_cc = value; }
        }

        public double PledgeValueCM
        {
            get { return _PledgeValueCM; }
            set { _PledgeValueCM = value; }
        }

        public double PledgeValueFO
        {
            get { return _PledgeValueFO; }
            set { _PledgeValueFO = value; }
        }
        public double PledgeValueFX
        {
            get { return _PledgeValueFX; }
            set { _PledgeValueFX = value; }
        }
        public double PledgeValueMCX
        {
            get { return _PledgeValueMCX; }
            set { _PledgeValueMCX = value; }
        }
        public double PledgeValueNCDEX
        {
            get { return _PledgeValueNCDEX; }
            set { _PledgeValueNCDEX = value; }
        }


        /// <summary>
        /// Set by updateClt to the sum of DeliveryMargin over all of this client's F&amp;O rows,
        /// whatever their OptionType.
        /// </summary>
        public double FoDeliveryMargin
        {
            get { return _FoDeliveryMargin; }
            set
            {
                if (_FoDeliveryMargin == value)
                    return;

                _FoDeliveryMargin = value;
            }
        }

        /// <summary>
        /// Holding value after the member VaR haircut. It is computed like HoldingValueWithVar but
        /// uses MemVarRate instead of VarRate.
        /// </summary>
        public double HoldingValuewithMemVar
        {
            get { return _HoldingValuewithMemVar; }
            set
            {
                if (_HoldingValuewithMemVar == value)
                    return;

                _HoldingValuewithMemVar = value;
            }
        }
        /// <summary>
        /// Sum of BfSellPremium over non-FX F&amp;O rows. Alert templates can insert it as
        /// #Bfsellpremium#.
        /// </summary>
        public double Bfsellpremium
        {
            get { return _Bfsellpremium; }
            set
            {
                if (_Bfsellpremium == value)
                    return;

                _Bfsellpremium = value;
            }
        }
        /// <summary>
        /// Sum of BFDayMTM over non-FX F&amp;O rows.
        /// </summary>
        public double Bfsellmtm
        {
            get { return _Bfsellmtm; }
            set
            {
                if (_Bfsellmtm == value)
                    return;

                _Bfsellmtm = value;
            }
        }
        public double CashMargin
        {
            get { return _CashMargin; }
            set
            {
                if (_CashMargin == value)
                    return;

                _CashMargin = value;
            }
        }
        public int Debitdaysfrompcr
        {
            get { return _Debitdaysfrompcr; }
            set
            {
                if (_Debitdaysfrompcr == value)
                    return;

                _Debitdaysfrompcr = value;
            }
        }
        public int NonTradingDaysfrompcr
        {
            get { return _NonTradingDaysfrompcr; }
            set
            {
                if (_NonTradingDaysfrompcr == value)
                    return;

                _NonTradingDaysfrompcr = value;
            }
        }

        /// <summary>
        /// Currency collateral from SegmentDepositCol("CURR","C"). With segment-wise deposits on,
        /// Collateral_Mcxcd 500, Collateral_Nsecd 300 and Collateral_Bsecd 0 give 800. With them
        /// off it returns the overall Collateral.
        /// </summary>
        public double Collateral_curr
        {
            get { return SegmentDepositCol("CURR", "C"); }
        }
        /// <summary>
        /// Currency deposit: Deposit_Mcxcd + Deposit_Nsecd + Deposit_Bsecd when segment-wise,
        /// otherwise Deposit.
        /// </summary>
        public double deposit_curr
        {
            get { return SegmentDepositCol("CURR", "D"); }
        }
        /// <summary>
        /// Commodity deposit: Deposit_Mcx + Deposit_Ncdex only when segment-wise, otherwise
        /// Deposit.
        /// </summary>
        public double deposit_comm
        {
            get { return SegmentDepositCol("COMM", "D"); }
        }
        /// <summary>
        /// Commodity collateral: Collateral_Mcx + Collateral_Ncdex when segment-wise, otherwise
        /// Collateral.
        /// </summary>
        public double collatral_comm
        {
            get { return SegmentDepositCol("COMM", "C"); }
        }
        /// <summary>
        /// Equity and F&amp;O collateral: the six NSE, BSE and MCX equity and FO collateral fields
        /// when segment-wise, otherwise Collateral.
        /// </summary>
        public double Collateral_EQFO
        {
            get { return SegmentDepositCol("EQFO", "C"); }
        }
        /// <summary>
        /// Equity and F&amp;O deposit: the matching six deposit fields when segment-wise, otherwise
        /// Deposit.
        /// </summary>
        public double Deposit_EQFO
        {
            get { return SegmentDepositCol("EQFO", "D"); }
        }
        /// <summary>
        /// Exposure margin from margin-table rows with Segment1 "COMM". Unlike the span figure, it
        /// is not floored at zero.
        /// </summary>
        public double comm_Exposure
        {
            get { return _comm_Exposure; }
            set
            {
                if (_comm_Exposure == value)
                    return;

                _comm_Exposure = value;
            }
        }
        /// <summary>
        /// Commodity span net of NOV, floored at zero by updateClt.
        /// </summary>
        public double Comm_SpanMargin
        {
            get { return _Comm_SpanMargin; }
            set
            {
                if (_Comm_SpanMargin == value)
                    return;

                _Comm_SpanMargin = value;
            }
        }
        /// <summary>
        /// Exposure margin from margin-table rows with Segment1 "CURR".
        /// </summary>
        public double Curr_Exposure
        {
            get { return _Curr_Exposure; }
            set
            {
                if (_Curr_Exposure == value)
                    return;

                _Curr_Exposure = value;
            }
        }
        /// <summary>
        /// Currency span net of NOV, floored at zero by updateClt.
        /// </summary>
        public double Curr_SpanMargin
        {
            get { return _Curr_SpanMargin; }
            set
            {
                if (_Curr_SpanMargin == value)
                    return;

                _Curr_SpanMargin = value;
            }
        }
        /// <summary>
        /// MTM of FX-type F&amp;O rows in segment "CURR".
        /// </summary>
        public double MTM_CURR
        {
            get { return _MTM_CURR; }
            set
            {
                if (_MTM_CURR == value)
                    return;

                _MTM_CURR = value;
            }
        }
        /// <summary>
        /// MTM of FX-type F&amp;O rows in segment "COMM".
        /// </summary>
        public double MTM_COMM
        {
            get { return _MTM_COMM; }
            set
            {
                if (_MTM_COMM == value)
                    return;

                _MTM_COMM = value;
            }
        }
        /// <summary>
        /// DayNetValue of non-FX F&amp;O rows in segment "CURR".
        /// </summary>
        public double Premium_CURR
        {
            get { return _Premium_CURR; }
            set
            {
                if (_Premium_CURR == value)
                    return;

                _Premium_CURR = value;
            }
        }
        /// <summary>
        /// DayNetValue of non-FX F&amp;O rows in segment "COMM".
        /// </summary>
        public double Premium_COMM
        {
            get { return _Premium_COMM; }
            set
            {
                if (_Premium_COMM == value)
                    return;

                _Premium_COMM = value;
            }
        }
        /// <summary>
        /// Looks up Variables.cRmMaster by RMCode on every access and returns null when no entry
        /// exists. GenerateAlert reads it several times, and each read repeats the lookup.
        /// </summary>
        public RMMaster rmm
        {
            get
            {
                RMMaster a;
                Variables.cRmMaster.TryGetValue(RMCode, out a);
                return a;
            }
        }
        public double UNREAL
        {
            get { return _UNREAL; }
            set
            {
                if (_UNREAL == value)
                    return;

                _UNREAL = value;
            }
        }
        /// <summary>
        /// GenerateAlert sends SMS to the client and to the RM only when this is exactly "Y".
        /// </summary>
        public string SMSREQ
        {
            get { return _SMSREQ; }
            set
            {
                if (_SMSREQ == value)
                    return;

                _SMSREQ = value;
            }
        }
        public string EMAILREQ
        {
            get { return _EMAILREQ; }
            set
            {
                if (_EMAILREQ == value)
                    return;

                _EMAILREQ = value;
            }
        }
        /// <summary>
        /// Returns deposit ("D") or collateral ("C") for a segment name. When
        /// Variables.SegmentWiseDeposit is "Y", it matches the exact, case-sensitive pair against a
        /// fixed chain: single exchanges return one field, and the group names EQFOCUR, EQFO, CURR
        /// and COMM return sums. Otherwise the segment is ignored and the overall Collateral or
        /// Deposit is returned. Any unmatched pair, or an exception, yields 0. For example,
        /// ("COMM","D") with Deposit_Mcx 1000 and Deposit_Ncdex 250 gives 1250.
        /// </summary>
        public double SegmentDepositCol(string vSegment, string vType)
        {
            double returndc = 0;
            try
            {
                // Any value other than "Y", null included, takes the overall-figure branch below.
                if (Variables.SegmentWiseDeposit == "Y")
                {
                    if (vSegment == "NSEFO" && vType == "C")
                    {
                        returndc = Collateral_Nsefo;
                    }
                    else if (vSegment == "BSEFO" && vType == "C")
                    {
                        returndc = Collateral_Bsefo;
                    }
                    else if (vSegment == "MCXFO" && vType == "C")
                    {
                        returndc = Collateral_Mcxfo;
                    }
                    else if (vSegment == "MCX" && vType == "C")
                    {
                        returndc = Collateral_Mcx;
                    }
                    else if (vSegment == "NCDEX" && vType == "C")
                    {
                        returndc = Collateral_Ncdex;
                    }
                    else if (vSegment == "NSECD" && vType == "C")
                    {
                        returndc = Collateral_Nsecd;
                    }
                    else if (vSegment == "MCXCD" && vType == "C")
                    {
                        returndc = Collateral_Mcxcd;
                    }
                    else if (vSegment == "BSECD" && vType == "C")
                    {
                        returndc = Collateral_Bsecd;
                    }
                    else if (vSegment == "BSEEQ" && vType == "C")
                    {
                        returndc = Collateral_Bseeq;
                    }
                    else if (vSegment == "NSEEQ" && vType == "C")
                    {
                        returndc = Collateral_Nseeq;
                    }
                    else if (vSegment == "MCXEQ" && vType == "C")
                    {
                        returndc = Collateral_Mcxeq;
                    }
                    else if (vSegment == "NSEFO" && vType == "D")
                    {
                        returndc = Deposit_Nsefo;
                    }
                    else if (vSegment == "BSEFO" && vType == "D")
                    {
                        returndc = Deposit_Bsefo;
                    }
                    else if (vSegment == "MCXFO" && vType == "D")
                    {
                        returndc = Deposit_Mcxfo;
                    }
                    else if (vSegment == "MCX" && vType == "D")
                    {
                        returndc = Deposit_Mcx;
                    }
                    else if (vSegment == "NCDEX" && vType == "D")
                    {
                        returndc = Deposit_Ncdex;
                    }
                    else if (vSegment == "NSECD" && vType == "D")
                    {
                        returndc = Deposit_Nsecd;
                    }
                    else if (vSegment == "MCXCD" && vType == "D")
                    {
                        returndc = Deposit_Mcxcd;
                    }
                    else if (vSegment == "BSECD" && vType == "D")
                    {
                        returndc = Deposit_Bsecd;
                    }
                    else if (vSegment == "BSEEQ" && vType == "D")
                    {
                        returndc = Deposit_Bseeq;
                    }
                    else if (vSegment == "NSEEQ" && vType == "D")
                    {
                        returndc = Deposit_Nseeq;
                    }
                    else if (vSegment == "MCXEQ" && vType == "D")
                    {
                        returndc = Deposit_Mcxeq;
                    }
                    else if (vSegment == "EQFOCUR" && vType == "D")
                    {
                        // EQFOCUR adds the nine equity, FO and currency deposits. Commodity, DGCX,
                        // BSECOM and NSECOM deposits are not part of this total.
                        returndc = Deposit_Mcxeq + Deposit_Bseeq + Deposit_Nseeq + Deposit_Bsefo + Deposit_Nsefo + Deposit_Mcxfo + Deposit_Mcxcd + Deposit_Nsecd + Deposit_Bsecd;

                    }
                    else if (vSegment == "EQFOCUR" && vType == "C")
                    {
                        // The same nine-field total, for collateral.
                        returndc = Collateral_Mcxeq + Collateral_Bseeq + Collateral_Nseeq + Collateral_Bsefo + Collateral_Nsefo + Collateral_Mcxfo + Collateral_Mcxcd + Collateral_Nsecd + Collateral_Bsecd;


                    }
                    else if (vSegment == "EQFO" && vType == "D")
                    {
                        // EQFO adds the three equity and three FO deposits only, so it is EQFOCUR
                        // without the currency fields.
                        returndc = Deposit_Mcxeq + Deposit_Bseeq + Deposit_Nseeq + Deposit_Bsefo + Deposit_Nsefo + Deposit_Mcxfo;

                    }
                    else if (vSegment == "EQFO" && vType == "C")
                    {
                        returndc = Collateral_Mcxeq + Collateral_Bseeq + Collateral_Nseeq + Collateral_Bsefo + Collateral_Nsefo + Collateral_Mcxfo;
                    }

                    else if (vSegment == "CURR" && vType == "D")
                    {
                        // CURR adds the three currency deposits, the same total that deposit_curr
                        // exposes.
                        returndc = Deposit_Mcxcd + Deposit_Nsecd + Deposit_Bsecd;

                    }
                    else if (vSegment == "CURR" && vType == "C")
                    {
                        returndc = Collateral_Mcxcd + Collateral_Nsecd + Collateral_Bsecd;
                    }
                    else if (vSegment == "COMM" && vType == "D")
                    {
                        // COMM adds MCX and NCDEX only. NSECOM and BSECOM have their own names
                        // further down.
                        returndc = Deposit_Mcx + Deposit_Ncdex;
                    }
                    else if (vSegment == "COMM" && vType == "C")
                    {
                        returndc = Collateral_Mcx + Collateral_Ncdex;
                    }
                    else if (vSegment == "DGCX" && vType == "D")
                    {
                        returndc = DEPOSIT_DGCX;
                    }
                    else if (vSegment == "DGCX" && vType == "C")
                    {
                        returndc = COLLATERAL_DGCX;
                    }
                    else if (vSegment == "NSECOM" && vType == "D")
                    {
                        returndc = DEPOSIT_NSECOM;
                    }
                    else if (vSegment == "NSECOM" && vType == "C")
                    {
                        returndc = COLLATERAL_NSECOM;
                    }
                    else if (vSegment == "BSECOM" && vType == "D")
                    {
                        returndc = DEPOSIT_BSECOM;
                    }
                    else if (vSegment == "BSECOM" && vType == "C")
                    {
                        returndc = COLLATERAL_BSECOM;
                    }
                }
                else
                {
                    // A vType other than "C" or "D" leaves returndc at 0.
                    if (vType == "C")
                    {
                        returndc = Collateral;
                    }
                    else if (vType == "D")
                    {
                        returndc = Deposit;
                    }
                }
            }
            catch (Exception Ex)
            {
                // Logged, and the method then returns the 0 it started with.
                LogWriter.Log(Ex);
            }
            return returndc;
        }

        /// <summary>
        /// Per-segment values like this one affect results only when segment-wise deposits are
        /// switched on.
        /// </summary>
        public double Deposit_Bsecd
        {
            get { return _Deposit_Bsecd; }
            set
            {
                if (_Deposit_Bsecd == value)
                    return;

                _Deposit_Bsecd = value;
            }
        }
        public double Collateral_Bsecd
        {
            get { return _Collateral_Bsecd; }
            set
            {
                if (_Collateral_Bsecd == value)
                    return;

                _Collateral_Bsecd = value;
            }
        }

        /// <summary>
        /// Set by updateClt to the sum of DayNetValue over non-FX F&amp;O rows.
        /// </summary>
        public double Premium
        {
            get { return _Premium; }
            set
            {
                if (_Premium == value)
                    return;

                _Premium = value;
            }
        }
        /// <summary>
        /// Stored as given. updateClt does not set it, and SmsMessage builds its own MTM total from
        /// three other figures.
        /// </summary>
        public double TotalMtm
        {
            get { return _TotalMtm; }
            set
            {
                if (_TotalMtm == value)
                    return;

                _TotalMtm = value;
            }
        }
        /// <summary>
        /// Sum of MTM over this client's equity net positions.
        /// </summary>
        public double CashMtm
        {
            get { return _CashMtm; }
            set
            {
                if (_CashMtm == value)
                    return;

                _CashMtm = value;
            }
        }
        /// <summary>
        /// Sum of (SpanMargin − NOV) over all of the client's margin rows, floored at zero on the
        /// total.
        /// </summary>
        public double SpanMargin
        {
            get { return _SpanMargin; }
            set
            {
                if (_SpanMargin == value)
                    return;

                _SpanMargin = value;
            }
        }
        /// <summary>
        /// Sum of ExposureMargin over all of the client's margin rows, with no floor.
        /// </summary>
        public double ExpMargin
        {
            get { return _ExpMargin; }
            set
            {
                if (_ExpMargin == value)
                    return;

                _ExpMargin = value;
            }
        }
        /// <summary>
        /// Sum of NetValue over this client's equity net positions.
        /// </summary>
        public double NetValue
        {
            get { return _NetValue; }
            set
            {
                if (_NetValue == value)
                    return;

                _NetValue = value;
            }
        }
        /// <summary>
        /// Sum of |NetQty × Ltp| over equity positions, so long and short both count. For example,
        /// −10 at 250 gives 2500.
        /// </summary>
        public double OpenExposure
        {
            get { return _OpenExposure; }
            set
            {
                if (_OpenExposure == value)
                    return;

                _OpenExposure = value;
            }
        }
        /// <summary>
        /// Signed sum of NetQty × Ltp over holdings, with no haircut.
        /// </summary>
        public double HoldingValue
        {
            get { return _HoldingValue; }
            set
            {
                if (_HoldingValue == value)
                    return;

                _HoldingValue = value;
            }
        }
        /// <summary>
        /// MTM of F&amp;O rows whose OptionType is "FX". All other rows count towards OptMtm
        /// instead.
        /// </summary>
        public double FutureMtm
        {
            get { return _FutureMtm; }
            set
            {
                if (_FutureMtm == value)
                    return;

                _FutureMtm = value;
            }
        }
        /// <summary>
        /// Sum of VarMargin over this client's equity net positions.
        /// </summary>
        public double VarMargin
        {
            get { return _VarMargin; }
            set
            {
                if (_VarMargin == value)
                    return;

                _VarMargin = value;
            }
        }
        /// <summary>
        /// Not computed here. It can be inserted into templates as #LossAllowed#, and the
        /// validation sample sets it to 100.
        /// </summary>
        public double LossAllowed
        {
            get { return _LossAllowed; }
            set
            {
                if (_LossAllowed == value)
                    return;

                _LossAllowed = value;
            }
        }
        public double OpenPositionAllowed
        {
            get { return _OpenPositionAllowed; }
            set
            {
                if (_OpenPositionAllowed == value)
                    return;

                _OpenPositionAllowed = value;
            }
        }
        /// <summary>
        /// Stored as given. No calculation in this class reads it.
        /// </summary>
        public string DepositFlag
        {
            get { return _DepositFlag; }
            set
            {
                if (_DepositFlag == value)
                    return;

                _DepositFlag = value;
            }
        }
        public double Deposit_Nseeq
        {
            get { return _Deposit_Nseeq; }
            set
            {
                if (_Deposit_Nseeq == value)
                    return;

                _Deposit_Nseeq = value;
            }
        }
        public double Collateral_Nseeq
        {
            get { return _Collateral_Nseeq; }
            set
            {
                if (_Collateral_Nseeq == value)
                    return;

                _Collateral_Nseeq = value;
            }
        }
        public double Deposit_Bseeq
        {
            get { return _Deposit_Bseeq; }
            set
            {
                if (_Deposit_Bseeq == value)
                    return;

                _Deposit_Bseeq = value;
            }
        }
        public double Collateral_Bseeq
        {
            get { return _Collateral_Bseeq; }
            set
            {
                if (_Collateral_Bseeq == value)
                    return;

                _Collateral_Bseeq = value;
            }
        }
        public double Deposit_Mcxeq
        {
            get { return _Deposit_Mcxeq; }
            set
            {
                if (_Deposit_Mcxeq == value)
                    return;

                _Deposit_Mcxeq = value;
            }
        }
        public double Collateral_Mcxeq
        {
            get { return _Collateral_Mcxeq; }
            set
            {
                if (_Collateral_Mcxeq == value)
                    return;

                _Collateral_Mcxeq = value;
            }
        }
        public double Deposit_Bsefo
        {
            get { return _Deposit_Bsefo; }
            set
            {
                if (_Deposit_Bsefo == value)
                    return;

                _Deposit_Bsefo = value;
            }
        }
        public double Collateral_Bsefo
        {
            get { return _Collateral_Bsefo; }
            set
            {
                if (_Collateral_Bsefo == value)
                    return;

                _Collateral_Bsefo = value;
            }
        }
        public double Deposit_Nsefo
        {
            get { return _Deposit_Nsefo; }
            set
            {
                if (_Deposit_Nsefo == value)
                    return;

                _Deposit_Nsefo = value;
            }
        }
        public double Collateral_Nsefo
        {
            get { return _Collateral_Nsefo; }
            set
            {
                if (_Collateral_Nsefo == value)
                    return;

                _Collateral_Nsefo = value;
            }
        }
        public double Deposit_Mcxfo
        {
            get { return _Deposit_Mcxfo; }
            set
            {
                if (_Deposit_Mcxfo == value)
                    return;

                _Deposit_Mcxfo = value;
            }
        }
        public double Collateral_Mcxfo
        {
            get { return _Collateral_Mcxfo; }
            set
            {
                if (_Collateral_Mcxfo == value)
                    return;

                _Collateral_Mcxfo = value;
            }
        }
        public double Deposit_Mcx
        {
            get { return _Deposit_Mcx; }
            set
            {
                if (_Deposit_Mcx == value)
                    return;

                _Deposit_Mcx = value;
            }
        }
        public double Collateral_Mcx
        {
            get { return _Collateral_Mcx; }
            set
            {
                if (_Collateral_Mcx == value)
                    return;

                _Collateral_Mcx = value;
            }
        }
        public double Deposit_Ncdex
        {
            get { return _Deposit_Ncdex; }
            set
            {
                if (_Deposit_Ncdex == value)
                    return;

                _Deposit_Ncdex = value;
            }
        }
        public double Collateral_Ncdex
        {
            get { return _Collateral_Ncdex; }
            set
            {
                if (_Collateral_Ncdex == value)
                    return;

                _Collateral_Ncdex = value;
            }
        }
        public double Deposit_Nsecd
        {
            get { return _Deposit_Nsecd; }
            set
            {
                if (_Deposit_Nsecd == value)
                    return;

                _Deposit_Nsecd = value;
            }
        }
        public double Collateral_Nsecd
        {
            get { return _Collateral_Nsecd; }
            set
            {
                if (_Collateral_Nsecd == value)
                    return;

                _Collateral_Nsecd = value;
            }
        }
        public double Deposit_Mcxcd
        {
            get { return _Deposit_Mcxcd; }
            set
            {
                if (_Deposit_Mcxcd == value)
                    return;

                _Deposit_Mcxcd = value;
            }
        }
        public double Collateral_Mcxcd
        {
            get { return _Collateral_Mcxcd; }
            set
            {
                if (_Collateral_Mcxcd == value)
                    return;

                _Collateral_Mcxcd = value;
            }
        }
        /// <summary>
        /// Backed by _sHoldingMtm. updateClt sets it to the sum of holding MTM.
        /// </summary>
        public double HoldingMtm
        {
            get { return _sHoldingMtm; }
            set
            {
                if (_sHoldingMtm == value)
                    return;

                _sHoldingMtm = value;
            }
        }
        /// <summary>
        /// Holding value after the VaR haircut, as computed in updateClt.
        /// </summary>
        public double HoldingValueWithVar
        {
            get { return _HoldingValueWithVar; }
            set
            {
                if (_HoldingValueWithVar == value)
                    return;

                _HoldingValueWithVar = value;
            }
        }
        /// <summary>
        /// Key for every table filter and part of each alert key. If it is null, formatMessage
        /// fails on its first replacement.
        /// </summary>
        public string ClientCode
        {
            get { return _sPAR_CODE; }
            set
            {
                if (_sPAR_CODE == value)
                    return;

                _sPAR_CODE = value;
            }
        }
        public string ClientName
        {
            get { return _sPAR_NAME; }
            set
            {
                if (_sPAR_NAME == value)
                    return;

                _sPAR_NAME = value;
            }
        }
        /// <summary>
        /// Backed by _sSHORTNM, not by a field named after the property.
        /// </summary>
        public string TradingCode
        {
            get { return _sSHORTNM; }
            set
            {
                if (_sSHORTNM == value)
                    return;

                _sSHORTNM = value;
            }
        }
        public string Address1
        {
            get { return _sPAR_ADD1; }
            set
            {
                if (_sPAR_ADD1 == value)
                    return;

                _sPAR_ADD1 = value;
            }
        }
        public string Address2
        {
            get { return _sPAR_ADD2; }
            set
            {
                if (_sPAR_ADD2 == value)
                    return;

                _sPAR_ADD2 = value;
            }
        }
        public string Address3
        {
            get { return _sPAR_ADD3; }
            set
            {
                if (_sPAR_ADD3 == value)
                    return;

                _sPAR_ADD3 = value;
            }
        }
        public string Address4
        {
            get { return _sPAR_ADD4; }
            set
            {
                if (_sPAR_ADD4 == value)
                    return;

                _sPAR_ADD4 = value;
            }
        }
        public string PinCode
        {
            get { return _sPINCODE; }
            set
            {
                if (_sPINCODE == value)
                    return;

                _sPINCODE = value;
            }
        }
        public string PhoneNumber
        {
            get { return _sPHNOS; }
            set
            {
                if (_sPHNOS == value)
                    return;

                _sPHNOS = value;
            }
        }
        /// <summary>
        /// An SMS is sent only when this is exactly 10 characters long, is not " ", and SMSREQ is
        /// "Y".
        /// </summary>
        public string Mobile
        {
            get { return _sMOBILENO; }
            set
            {
                if (_sMOBILENO == value)
                    return;

                _sMOBILENO = value;
            }
        }
        /// <summary>
        /// Alert mail goes here when it is not null and not a single space.
        /// </summary>
        public string EmailID
        {
            get { return _sEMAILNO; }
            set
            {
                if (_sEMAILNO == value)
                    return;

                _sEMAILNO = value;
            }
        }
        public string BranchCode
        {
            get { return _sBRANCHIND; }
            set
            {
                if (_sBRANCHIND == value)
                    return;

                _sBRANCHIND = value;
            }
        }
        public string SubBranchCode
        {
            get { return _sSUBBRANCHIND; }
            set
            {
                if (_sSUBBRANCHIND == value)
                    return;

                _sSUBBRANCHIND = value;
            }
        }
        public string GroupClient
        {
            get { return _sGROUPCLIENT; }
            set
            {
                if (_sGROUPCLIENT == value)
                    return;

                _sGROUPCLIENT = value;
            }
        }
        public string RMS_ALERT
        {
            get { return _RMS_ALERT; }
            set
            {
                if (_RMS_ALERT == value)
                    return;

                _RMS_ALERT = value;
            }
        }
        /// <summary>
        /// Overall deposit, used by SegmentDepositCol whenever segment-wise deposits are off.
        /// </summary>
        public double Deposit
        {
            get { return _sDEPOSIT; }
            set
            {
                if (_sDEPOSIT == value)
                    return;

                _sDEPOSIT = value;
            }
        }
        public double Collateral
        {
            get { return _sCOLLATERAL; }
            set
            {
                if (_sCOLLATERAL == value)
                    return;

                _sCOLLATERAL = value;
            }
        }
        public string RMSRequired
        {
            get { return _sRMSREQ; }
            set
            {
                if (_sRMSREQ == value)
                    return;

                _sRMSREQ = value;
            }
        }
        public string Category
        {
            get { return _sCATG; }
            set
            {
                if (_sCATG == value)
                    return;

                _sCATG = value;
            }
        }
        public string Region
        {
            get { return _sREGIONID; }
            set
            {
                if (_sREGIONID == value)
                    return;

                _sREGIONID = value;
            }
        }
        /// <summary>
        /// Key into Variables.cRmMaster for the rmm property.
        /// </summary>
        public string RMCode
        {
            get { return _sRMTLCODE; }
            set
            {
                if (_sRMTLCODE == value)
                    return;

                _sRMTLCODE = value;
            }
        }
        public string Remarks
        {
            get { return _sREMARKS; }
            set
            {
                if (_sREMARKS == value)
                    return;

                _sREMARKS = value;
            }
        }

        public double DEP1
        {
            get { return _DEP1; }
            set
            {
                if (_DEP1 == value)
                    return;

                _DEP1 = value;
            }
        }
        public double DEP2
        {
            get { return _DEP2; }
            set
            {
                if (_DEP2 == value)
                    return;

                _DEP2 = value;
            }
        }
        public double DEP3
        {
            get { return _DEP3; }
            set
            {
                if (_DEP3 == value)
                    return;

                _DEP3 = value;
            }
        }
        public double DEP4
        {
            get { return _DEP4; }
            set
            {
                if (_DEP4 == value)
                    return;

                _DEP4 = value;
            }
        }
        public double DEP5
        {
            get { return _DEP5; }
            set
            {
                if (_DEP5 == value)
                    return;

                _DEP5 = value;
            }
        }
        /// <summary>
        /// alerts is created by its field initializer, and clm is left null so that
        /// ValidateExpression builds its sample on the first call. Setting alert to false matches
        /// the bool default, so the setter returns early.
        /// </summary>
        public ClientDetail()
        {
            alert = false;
        }
        /// <summary>
        /// Checks that a dynamic LINQ predicate parses against ClientDetail properties. It returns
        /// "Verified" on success, the exception message on failure, and an empty string when clm
        /// already exists and exp is empty. Where on the queryable only builds the expression tree,
        /// so name and type errors surface here but the predicate is never run against data.
        /// </summary>
        public string ValidateExpression(string exp)
        {
            string returnvalue = "";
            try
            {
                // First call only: build the one-record sample. This branch validates exp even
                // when it is empty.
                if (clm == null)
                {
                    clm = new Dictionary<string, ClientDetail>();
                    // The sample gives the queryable an element type. The query is not enumerated,
                    // so the 100 values are not evaluated.
                    ClientDetail cd = new ClientDetail();
                    cd.ClientCode = "TEMP";
                    cd.ExpMargin = 100;
                    cd.SpanMargin = 100;
                    cd.FutureMtm = 100;
                    cd.Premium = 100;
                    cd.NetValue = 100;
                    cd.OpenExposure = 100;
                    cd.VarMargin = 100;
                    cd.CashMtm = 100;
                    cd.LossAllowed = 100;
                    cd.Deposit = 100;
                    cd.Collateral = 100;
                    cd.HoldingMtm = 100;
                    cd.HoldingValue = 100;
                    cd.HoldingValueWithVar = 100;
                    // Keyed "TEMP". Later calls reuse this dictionary rather than building it
                    // again.
                    clm.Add(cd.ClientCode, cd);
                    try
                    {
                        clm.Values.AsQueryable().Where(exp);
                        returnvalue = "Verified";
                    }
                    catch (Exception ex)
                    {
                        returnvalue = ex.Message;
                    }
                }
                else
                {
                    // On later calls an empty expression is skipped, so an empty string is
                    // returned.
                    if (exp != string.Empty)
                    {
                        try
                        {
                            clm.Values.AsQueryable().Where(exp);
                            returnvalue = "Verified";
                        }
                        catch (Exception ex)
                        {
                            returnvalue = ex.Message;
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                LogWriter.Log(Ex);
            }
            return returnvalue;
        }
        /// <summary>
        /// HTML table rows, one label and value pair per figure. GenerateAlert wraps them in table1
        /// and table2 for HTML mail. Numbers use double.ToString with the current culture.
        /// </summary>
        public string Message
        {
            get
            {
                return
                    "<tr>" +
                    "<td>" + "<b>" + "Exposure Margin" + "</b>" + "</td>" +
                    "<td>" + ExpMargin + "</td>" +
                    "</tr>" +
                    "<tr>" +
                    "<td>" + "<b>" + "Span Margin " + "</b>" + "</td>" +
                    "<td>" + SpanMargin + "</td>" +
                    "</tr>" +
                    "<tr>" +
                    "<td>" + "<b>" + "Future Mtm " + "</b>" + "</td>" +
                    "<td>" + FutureMtm + "</td>" +
                    "</tr>" +
                    "<tr>" +
                    "<td>" + "<b>" + "Premium " + "</b>" + "</td>" +
                    "<td>" + Premium + "</td>" +
                    "</tr>" +
                    "<tr>" +
                    "<td>" + "<b>" + "Cash NetValue " + "</b>" + "</td>" +
                    "<td>" + NetValue + "</td>" +
                    "</tr>" +
                    "<tr>" +
                    "<td>" + "<b>" + "Open Exposure " + "</b>" + "</td>" +
                    "<td>" + OpenExposure + "</td>" +
                    "</tr>" +
                    "<tr>" +
                    "<td>" + "<b>" + "Var Margin " + "</b>" + "</td>" +
                    "<td>" + VarMargin + "</td>" +
                    "</tr>" +
                    "<tr>" +
                    "<td>" + "<b>" + "Cash Mtm " + "</b>" + "</td>" +
                    "<td>" + CashMtm + "</td>" +
                    "</tr>" +
                    "<tr>" +
                    "<td>" + "<b>" + "Deposit " + "</b>" + "</td>" +
                    "<td>" + Deposit + "</td>" +
                    "</tr>" +
                    "<tr>" +
                    "<td>" + "<b>" + "Collateral " + "</b>" + "</td>" +
                    "<td>" + Collateral + "</td>" +
                    "</tr>" +
                    "<tr>" +
                    "<td>" + "<b>" + "Holding Mtm " + "</b>" + "</td>" +
                    "<td>" + HoldingMtm + "</td>" +
                    "</tr>" +
                    "<tr>" +
                    "<td>" + "<b>" + "Holding Value " + "</b>" + "</td>" +
                    "<td>" + HoldingValue + "</td>" +
                    "</tr>" +
                    "<tr>" +
                    "<td>" + "<b>" + "Holding Value With Var " + "</b>" + "</td>" +
                    "<td>" + HoldingValueWithVar + "</td>" +
                    "</tr>";
            }
        }
        /// <summary>
        /// One-line SMS text framed by Variables.smsprfix and smssufix. The reported Mtm is
        /// FutureMtm + HoldingMtm + CashMtm, so 100, −50 and 20 give "Mtm =70".
        /// </summary>
        public string SmsMessage(string mes)
        {
            return Variables.smsprfix + " " +
                ClientCode + " " +
                mes +
                " Exp Margin =" + ExpMargin +
                " Span =" + SpanMargin +
                " Mtm =" + (FutureMtm + HoldingMtm + CashMtm).ToString() +
                " Premium =" + Premium +
                " Cash NetValue =" + NetValue +
                " Open Exposure =" + OpenExposure +
                " Var Margin =" + VarMargin +
                " Deposit =" + Deposit +
                " Collateral =" + Collateral +
                " Holding Value With Var =" + HoldingValueWithVar + " " + Variables.smssufix;
        }
        /// <summary>
        /// Plain flag, set false in the constructor. The setter skips equal values.
        /// </summary>
        public bool alert
        {
            get { return _alert; }
            set
            {
                if (_alert == value)
                    return;

                _alert = value;
            }
        }


        /// <summary>
        /// MTM of non-FX F&amp;O rows.
        /// </summary>
        public double OptMtm
        {
            get { return _OptMtm; }
            set
            {
                if (_OptMtm == value)
                    return;

                _OptMtm = value;
            }
        }
        /// <summary>
        /// DayMTM of non-FX F&amp;O rows.
        /// </summary>
        public double OptDayMtm
        {
            get { return _OptDayMtm; }
            set
            {
                if (_OptDayMtm == value)
                    return;

                _OptDayMtm = value;
            }
        }
        /// <summary>
        /// Brought-forward option value at the brought-forward rate: BfQty × BfRate × lotmulti.
        /// </summary>
        public double PrevOptValue
        {
            get { return _PrevOptValue; }
            set
            {
                if (_PrevOptValue == value)
                    return;

                _PrevOptValue = value;
            }
        }
        /// <summary>
        /// Brought-forward quantity valued at the current price: BfQty × Ltp × lotmulti.
        /// </summary>
        public double OptValue
        {
            get { return _OptValue; }
            set
            {
                if (_OptValue == value)
                    return;

                _OptValue = value;
            }
        }
        /// <summary>
        /// Backed by _PreOptBuyValue. It values only long brought-forward options (BfQty &gt; 0) at
        /// PreLtp.
        /// </summary>
        public double PreBuyOpValue
        {
            get { return _PreOptBuyValue; }
            set
            {
                if (_PreOptBuyValue == value)
                    return;

                _PreOptBuyValue = value;
            }
        }
        /// <summary>
        /// Recomputes every derived figure for ClientCode from the shared Variables tables, then
        /// runs alert checks. Each table is checked for null on its own, so a missing table leaves
        /// its figures unchanged from the previous run. Every sum is a separate scan filtered by
        /// client. If an exception occurs partway, the figures already assigned keep their new
        /// values, the rest keep their old ones, and GenerateAlert is skipped for that run.
        /// </summary>
        public void updateClt()
        {
            try
            {
                if (Variables.cEQNETPosition != null)
                {
                    // Equity net positions, matched on Value.Client. The open exposure that
                    // follows uses absolute NetQty × Ltp, so −10 at 250 adds 2500, and
                    // zero-quantity rows add 0.
                    NetValue =
                        Variables.cEQNETPosition.Where(x => x.Value.Client == ClientCode).Sum(x => x.Value.NetValue);
                    //Makt Postion Amount
                    OpenExposure =
                        Variables.cEQNETPosition.Where(x => x.Value.Client == ClientCode)
                            .Sum(c => c.Value.NetQty != 0 ? Math.Abs(c.Value.NetQty * c.Value.Ltp) : 0);
                    // Equity VaR margin, summed as stored on each position row.
                    VarMargin =
                        Variables.cEQNETPosition.Where(x => x.Value.Client == ClientCode).Sum(x => x.Value.VarMargin);
                    CashMtm = Variables.cEQNETPosition.Where(x => x.Value.Client == ClientCode).Sum(x => x.Value.MTM);
                }

                //Holding
                if (Variables.cEQHolding != null)
                {
                    // Holdings, matched on Value.Client.
                    HoldingMtm = Variables.cEQHolding.Where(x => x.Value.Client == ClientCode).Sum(x => x.Value.MTM);
                    // NetQty × Ltp, signed, with no haircut.
                    HoldingValue =
                        Variables.cEQHolding.Where(x => x.Value.Client == ClientCode)
                            .Sum(x => x.Value.NetQty * x.Value.Ltp);

                    // Haircut per row: 100 shares at 50 with VarRate 20 give 5000 × 80 / 100 =
                    // 4000.
                    HoldingValueWithVar =
                        Variables.cEQHolding.Where(x => x.Value.Client == ClientCode)
                            .Sum(x => (x.Value.NetQty * x.Value.Ltp) * (100 - x.Value.VarRate) / 100);
                    // Same formula with MemVarRate, so a rate of 25 on that row gives 3750.
                    HoldingValuewithMemVar =
                        Variables.cEQHolding.Where(x => x.Value.Client == ClientCode)
                            .Sum(x => (x.Value.NetQty * x.Value.Ltp) * (100 - x.Value.MemVarRate) / 100);
                }
                //Margin
                if (Variables.cMarginTable != null)
                {
                    // Margin rows are matched on Value.ClientCode, not Value.Client. The exposure
                    // figure is the plain sum.
                    ExpMargin =
                        (double)
                            Variables.cMarginTable.Where(x => x.Value.ClientCode == ClientCode)
                                .Sum(x => x.Value.ExposureMargin);
                    // The floor applies to the total, not to each row. Rows of 3000−1000 and
                    // 500−1500 give 2000 + (−1000) = 1000. If the total is negative the result is
                    // 0, and the sum is computed twice when positive. The commodity exposure
                    // before the next statement sums only rows with Segment1 "COMM".
                    SpanMargin =
                        (double)
                            Variables.cMarginTable.Where(x => x.Value.ClientCode == ClientCode)
                                .Sum(x => x.Value.SpanMargin - x.Value.NOV) > 0
                            ? (double)
                                Variables.cMarginTable.Where(x => x.Value.ClientCode == ClientCode)
                                    .Sum(x => x.Value.SpanMargin - x.Value.NOV)
                            : 0;
                    //commodity

                    comm_Exposure =
                        (double)
                            Variables.cMarginTable.Where(
                                x => x.Value.ClientCode == ClientCode && x.Value.Segment1 == "COMM")
                                .Sum(x => x.Value.ExposureMargin);
                    // Same netting and zero floor, restricted to Segment1 "COMM". The currency
                    // exposure after it sums only rows with Segment1 "CURR".
                    Comm_SpanMargin =
                        (double)
                            Variables.cMarginTable.Where(
                                x => x.Value.ClientCode == ClientCode && x.Value.Segment1 == "COMM")
                                .Sum(x => x.Value.SpanMargin - x.Value.NOV) > 0
                            ? (double)
                                Variables.cMarginTable.Where(
                                    x => x.Value.ClientCode == ClientCode && x.Value.Segment1 == "COMM")
                                    .Sum(x => x.Value.SpanMargin - x.Value.NOV)
                            : 0;
                    //Currency
                    Curr_Exposure =
                        (double)
                            Variables.cMarginTable.Where(
                                x => x.Value.ClientCode == ClientCode && x.Value.Segment1 == "CURR")
                                .Sum(x => x.Value.ExposureMargin);
                    // Same netting and zero floor, restricted to Segment1 "CURR".
                    Curr_SpanMargin =
                        (double)
                            Variables.cMarginTable.Where(
                                x => x.Value.ClientCode == ClientCode && x.Value.Segment1 == "CURR")
                                .Sum(x => x.Value.SpanMargin - x.Value.NOV) > 0
                            ? (double)
                                Variables.cMarginTable.Where(
                                    x => x.Value.ClientCode == ClientCode && x.Value.Segment1 == "CURR")
                                    .Sum(x => x.Value.SpanMargin - x.Value.NOV)
                            : 0;
                }

                //Future
                if (Variables.cFONETPosition != null)
                {
                    // OptionType "FX" marks a row as a future here. Rows of MTM 200 (FX) and −50
                    // (CE) give FutureMtm 200 and OptMtm −50.
                    FutureMtm =
                        Variables.cFONETPosition.Where(x => x.Value.Client == ClientCode)
                            .Sum(x => x.Value.OptionType == "FX" ? x.Value.MTM : 0);
                    // Every non-"FX" row, null OptionType included, counts as an option.
                    OptMtm =
                        Variables.cFONETPosition.Where(x => x.Value.Client == ClientCode)
                            .Sum(x => x.Value.OptionType != "FX" ? x.Value.MTM : 0);

                    // Intraday option MTM from DayMTM.
                    OptDayMtm =
                        Variables.cFONETPosition.Where(x => x.Value.Client == ClientCode)
                            .Sum(x => x.Value.OptionType != "FX" ? x.Value.DayMTM : 0);
                    // lotmulti scales quantity to value. BfQty 2, BfRate 10 and lotmulti 50 give
                    // 1000.
                    PrevOptValue =
                        Variables.cFONETPosition.Where(x => x.Value.Client == ClientCode)
                            .Sum(x => x.Value.OptionType != "FX" ? (x.Value.BfQty * x.Value.BfRate * x.Value.lotmulti) : 0);
                    // Same quantity at the current Ltp. With Ltp 12 in that example it gives 1200.
                    OptValue =
                        Variables.cFONETPosition.Where(x => x.Value.Client == ClientCode)
                            .Sum(x => x.Value.OptionType != "FX" ? (x.Value.BfQty * x.Value.Ltp * x.Value.lotmulti) : 0);
                    // Day option premium from DayNetValue across all segments.
                    Premium =
                        Variables.cFONETPosition.Where(x => x.Value.Client == ClientCode)
                            .Sum(x => x.Value.OptionType != "FX" ? x.Value.DayNetValue : 0);

                    // Per-segment versions use the same FX/non-FX split, restricted to Segment1.
                    MTM_CURR =
                        Variables.cFONETPosition.Where(x => x.Value.Client == ClientCode && x.Value.Segment1 == "CURR")
                            .Sum(x => x.Value.OptionType == "FX" ? x.Value.MTM : 0);

                    // Currency option premium.
                    Premium_CURR =
                        Variables.cFONETPosition.Where(x => x.Value.Client == ClientCode && x.Value.Segment1 == "CURR")
                            .Sum(x => x.Value.OptionType != "FX" ? x.Value.DayNetValue : 0);

                    // Commodity futures MTM.
                    MTM_COMM =
                        Variables.cFONETPosition.Where(x => x.Value.Client == ClientCode && x.Value.Segment1 == "COMM")
                            .Sum(x => x.Value.OptionType == "FX" ? x.Value.MTM : 0);
                    // Commodity option premium. The sum of BfSellPremium after it covers all
                    // segments.
                    Premium_COMM =
                        Variables.cFONETPosition.Where(x => x.Value.Client == ClientCode && x.Value.Segment1 == "COMM")
                            .Sum(x => x.Value.OptionType != "FX" ? x.Value.DayNetValue : 0);
                    //BFUSED FOR CLIENT FO  MARGIN ALLOCATION
                    Bfsellpremium =
                        Variables.cFONETPosition.Where(x => x.Value.Client == ClientCode)
                            .Sum(x => x.Value.OptionType != "FX" ? x.Value.BfSellPremium : 0);
                    // Brought-forward day MTM of options.
                    Bfsellmtm =
                        Variables.cFONETPosition.Where(x => x.Value.Client == ClientCode)
                            .Sum(x => x.Value.OptionType != "FX" ? x.Value.BFDayMTM : 0);
                    // Only long brought-forward options (BfQty > 0) count. Short rows add 0.
                    PreBuyOpValue =
                           Variables.cFONETPosition.Where(x => x.Value.Client == ClientCode)
                               .Sum(x => x.Value.OptionType != "FX" && (x.Value.BfQty > 0 ) ? x.Value.BfQty * x.Value.PreLtp * x.Value.lotmulti : 0);
                    // No OptionType filter: futures and options both add their DeliveryMargin.
                    FoDeliveryMargin =
                           Variables.cFONETPosition.Where(x => x.Value.Client == ClientCode)
                               .Sum(x => x.Value.DeliveryMargin);
                }

                // Runs last so that alert expressions see the figures computed above.
                GenerateAlert();
            }
            catch (Exception Ex)
            {
                LogWriter.WriteLog(this, Ex);
            }
        }
        /// <summary>
        /// Alerts that have fired and not yet reset, keyed by alert id joined to ClientCode. An
        /// entry blocks refiring until the alert's ResetExpression matches.
        /// </summary>
        public Dictionary<string, alertsgenerated> alerts = new Dictionary<string, alertsgenerated>();
        /// <summary>
        /// For each enabled "Client Alert" rule: if the rule already fired for this client, test
        /// ResetExpression and clear it on a match. Otherwise test Expression, and on a match log
        /// an AlertGenerate record, mark the rule as fired, and send messages. The expressions are
        /// dynamic LINQ strings evaluated on Variables.cClientMaster entries whose ClientCode
        /// matches, which are the stored objects rather than necessarily this instance.
        /// </summary>
        private void GenerateAlert()
        {
            try
            {
                // HTML head and inline style around the Message rows, used for HTML-type mail.
                string table1 = "<html><head><style>" +
                "table, th, td {" +
                   "border: 1px solid green;" +
                   "border-collapse: collapse;" +
                "}" +
                "</style></head>" +
                "<body>" +
                "<table style='width:80%'>";
                string table2 = "</table></body></html>";
                // Creates the shared alert log on first use.
                if (Variables.CAlertList == null)
                {
                    Variables.CAlertList = new List<AlertGenerate>();
                }
                // Alert type is compared case-insensitively through ToUpper, and only enabled
                // rules are taken.
                IEnumerable<alertsgenerated> als = from al in Variables.CAlert where al.Value.Alerttype.ToUpper() == "Client Alert".ToUpper() && al.Value.Enabled select new alertsgenerated { id = al.Value.Alertid, Expression = al.Value.AlertExpression, ResetExpression = al.Value.ResetExpression, Message = al.Value.Message, SmsMessage = al.Value.MessageFormatSms, EmailMessage = al.Value.MessageFormatMail, EmailType = al.Value.MailType };
                // ToList takes a snapshot of the rules, so the loop does not re-run the query on
                // Variables.CAlert.
                foreach (alertsgenerated al in als.ToList())
                {
                    // An alert that has fired can only be reset in this run. It cannot fire again
                    // until a later updateClt.
                    if (alerts.ContainsKey(al.id + ClientCode))
                    {
                        // Count() > 0 means at least one matching client entry satisfies the reset
                        // predicate. A parse error here goes to the outer catch and ends the loop.
                        if (Variables.cClientMaster.Values.Where(x => x.ClientCode == ClientCode).AsQueryable().Where(al.ResetExpression).Count() > 0)
                        {
                            alerts.Remove(al.id + ClientCode);
                        }
                    }
                    else
                    {
                        // Fire test. It uses the same matching entries, so the result depends on
                        // the values stored in cClientMaster.
                        if (Variables.cClientMaster.Values.Where(x => x.ClientCode == ClientCode).AsQueryable().Where(al.Expression).Count() > 0)
                        {
                            var alertRecord = new AlertGenerate();

                            // Sequential ids that follow the list length: the first record gets 1.
                            alertRecord.alertid = Variables.CAlertList.Count + 1;
                            alertRecord.AlertTime = DateTime.Now;
                            alertRecord.Clientcd = ClientCode;
                            alertRecord.Expression = al.Expression;
                            alertRecord.Alerttype = "Client Alert";

                            // The record is logged before any message is attempted.
                            Variables.CAlertList.Add(alertRecord);

                            // Marked as fired before sending. The send methods catch their own
                            // errors, so a failed delivery does not cause the alert to repeat.
                            alerts.Add(al.id + ClientCode, al);
                            string mailMessage = string.Empty;
                            // An EmailMessage of "TEXT" means no mail. Otherwise EmailType "TEXT"
                            // fills the template, "HTML" sends the fixed table and ignores the
                            // template text, and any other type leaves mailMessage empty.
                            if (al.EmailMessage != "TEXT" && al.EmailType == "TEXT")
                            {
                                mailMessage = formatMessage(al.EmailMessage);
                            }
                            else if (al.EmailMessage != "TEXT" && al.EmailType == "HTML")
                            {
                                mailMessage = table1 + Message + table2;
                            }
                            string smsMessage = string.Empty;
                            // An SmsMessage of "TEXT" means the rule's plain Message is sent
                            // unformatted.
                            if (al.SmsMessage != "TEXT")
                            {
                                smsMessage = formatMessage(al.SmsMessage);
                            }
                            else
                            {
                                smsMessage = al.Message;
                            }
                            // In self-SMS mode only the configured self mobiles receive an SMS,
                            // and no client or RM email or SMS is sent.
                            if (Variables.selfsms)
                            {
                                if (smsMessage != string.Empty)
                                {
                                    if (Variables.cSelfMobile.Count > 0)
                                    {
                                        foreach (var mobile in Variables.cSelfMobile)
                                        {
                                            Sendsms(smsMessage, mobile);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // The mail subject is the rule message, the client code and
                                // today's long date.
                                if (this.EmailID != null)
                                {
                                    if (mailMessage != string.Empty && this.EmailID != " ")
                                        sendsmtpalert(al.Message + " " + ClientCode + " " + DateTime.Now.ToLongDateString(), mailMessage, this.EmailID);
                                }
                                // RM mail is skipped when the address is "NOEMAIL".
                                if (rmm != null && rmm.Emailno != null)
                                {
                                    if (rmm.Emailno != "NOEMAIL" && mailMessage != string.Empty)
                                        sendsmtpalert(al.Message + " " + ClientCode + " " + DateTime.Now.ToLongDateString(), mailMessage, rmm.Emailno);
                                }
                                // Client SMS requires SMSREQ "Y" and exactly 10 characters.
                                if (this.Mobile != null)
                                {
                                    if (this.SMSREQ == "Y" && this.Mobile.Length == 10 && smsMessage != string.Empty && this.Mobile != " ")
                                        Sendsms(smsMessage, this.Mobile);
                                }
                                // RM SMS is also gated by this client's SMSREQ, and only its
                                // length is checked.
                                if (rmm != null && rmm.Mobileno != null)
                                {
                                    if (this.SMSREQ == "Y" && rmm.Mobileno.Length == 10 && smsMessage != string.Empty)
                                        Sendsms(smsMessage, rmm.Mobileno);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                LogWriter.Log(Ex);
            }
        }
        /// <summary>
        /// Builds a MAPI64 message addressed to emailid and hands it to the shared
        /// Variables.cEmailSender, creating that sender on first use. When EmailBCCToBranch is "Y"
        /// and BrEmail is not "BRMAIL", branch addresses are added with AddRecipientTo, the same
        /// call used for emailid. A null BrEmail in that case raises inside the try, so no mail is
        /// sent and the error is logged.
        /// </summary>
        public void sendsmtpalert(string subject, string Expresion, string emailid)
        {
            try
            {
                if (Variables.cEmailSender == null)
                {
                    Variables.cEmailSender = new EmailSender();
                }
                MAPI mapI = new MAPI64();
                mapI.AddRecipientTo(emailid);
                if (Variables.EmailBCCToBranch == "Y" && BrEmail != "BRMAIL")
                {
                    // Splits on commas without trimming, so "a@x, b@x" adds " b@x" with its
                    // leading space.
                    if (BrEmail.Contains(","))
                    {
                        foreach (var email in BrEmail.Split(','))
                            mapI.AddRecipientTo(email);
                    }
                    else
                        mapI.AddRecipientTo(BrEmail);
                }
                // The body is the text passed as Expresion, which is HTML or plain text depending
                // on how the caller built it.
                mapI.strBody = Expresion;
                mapI.strSubject = subject;
                Variables.cEmailSender.SendEmail(mapI);
            }
            catch (Exception Ex)
            {
                LogWriter.WriteLog(this, Ex);
            }
        }

        /// <summary>
        /// Queues an SMS through the shared sender. When Variables.cSMSSender is null nothing is
        /// sent and nothing is logged.
        /// </summary>
        public void Sendsms(string Message, string mobile)
        {
            try
            {
                if (Variables.cSMSSender != null)
                {
                    Variables.cSMSSender.SendSMS(new SMS(mobile, Message));
                }
            }
            catch (Exception Ex)
            {
                LogWriter.Log(Ex);
            }
        }

        /// <summary>
        /// Replaces #Property# placeholders with current values, then passes the text to
        /// evalexpression for $...$ arithmetic. The trailing # keeps #HoldingValue# from matching
        /// inside #HoldingValueWithVar#. Values use the current culture's number format. If any
        /// step throws, the replacements done so far stand and the text still goes on to
        /// evaluation.
        /// </summary>
        private string formatMessage(string str)
        {
            try
            {
                // A null ClientCode throws here, before any replacement, so the raw template is
                // evaluated.
                str = str.Replace("#ClientCode#", ClientCode.ToString());
                str = str.Replace("#ExpMargin#", ExpMargin.ToString());
                str = str.Replace("#SpanMargin#", SpanMargin.ToString());
                str = str.Replace("#FutureMtm#", FutureMtm.ToString());
                str = str.Replace("#Premium#", Premium.ToString());
                str = str.Replace("#NetValue#", NetValue.ToString());
                str = str.Replace("#OpenExposure#", OpenExposure.ToString());
                str = str.Replace("#VarMargin#", VarMargin.ToString());
                str = str.Replace("#CashMtm#", CashMtm.ToString());
                str = str.Replace("#LossAllowed#", LossAllowed.ToString());
                str = str.Replace("#Deposit#", Deposit.ToString());
                str = str.Replace("#Collateral#", Collateral.ToString());
                str = str.Replace("#HoldingMtm#", HoldingMtm.ToString());
                str = str.Replace("#HoldingValue#", HoldingValue.ToString());
                str = str.Replace("#HoldingValueWithVar#", HoldingValueWithVar.ToString());

                // These figures come from SegmentDepositCol, so they follow the SegmentWiseDeposit
                // setting.
                str = str.Replace("#Collateral_curr#", Collateral_curr.ToString());
                str = str.Replace("#deposit_curr#", deposit_curr.ToString());
                str = str.Replace("#deposit_comm#", deposit_comm.ToString());
                str = str.Replace("#collatral_comm#", collatral_comm.ToString());
                str = str.Replace("#Collateral_EQFO#", Collateral_EQFO.ToString());
                str = str.Replace("#Deposit_EQFO#", Deposit_EQFO.ToString());

                str = str.Replace("#comm_Exposure#", comm_Exposure.ToString());
                str = str.Replace("#Comm_SpanMargin#", Comm_SpanMargin.ToString());
                str = str.Replace("#Curr_Exposure#", Curr_Exposure.ToString());
                str = str.Replace("#Curr_SpanMargin#", Curr_SpanMargin.ToString());
                str = str.Replace("#MTM_CURR#", MTM_CURR.ToString());
                str = str.Replace("#MTM_COMM#", MTM_COMM.ToString());
                str = str.Replace("#Premium_CURR#", Premium_CURR.ToString());
                str = str.Replace("#OptMtm#", OptMtm.ToString());
                str = str.Replace("#OptDayMtm#", OptDayMtm.ToString());
                str = str.Replace("#PrevOptValue#", PrevOptValue.ToString());
                str = str.Replace("#OptValue#", OptValue.ToString());
                str = str.Replace("#Premium_COMM#", Premium_COMM.ToString());
                str = str.Replace("#Bfsellpremium#", Bfsellpremium.ToString());
                str = str.Replace("#Bfsellmtm#", Bfsellmtm.ToString());
                str = str.Replace("#PreBuyOpValue#", PreBuyOpValue.ToString());
            }
            catch (Exception Ex)
            {
                LogWriter.Log(Ex);
            }
            // "Total $#SpanMargin#+#ExpMargin#$" becomes "Total $100+50$", and the $...$ part is
            // then replaced with CMathEvaluation.Evaluate("100+50").
            return evalexpression(str);
        }
        /// <summary>
        /// Replaces $expr$ spans with their evaluated result, one distinct span per call, recursing
        /// while a $ remains and the text changed. "A $1+2$ B $3*4$" takes "1+2" first, then the
        /// recursive call handles "3*4". A lone $ with no closing pair leaves the text unchanged,
        /// which stops the recursion.
        /// </summary>
        static string evalexpression(string s)
        {
            string newvalue = s;
            try
            {
                // rp[1] is the text between the first and second $. Every occurrence of that exact
                // span is replaced at once.
                if (s.Contains('$'))
                {
                    string[] rp = s.Split('$');
                    newvalue = s.Replace("$" + rp[1] + "$", CMathEvaluation.Evaluate(rp[1]));
                }
                // Recursion needs both a remaining $ and progress. Without the newvalue != s
                // check, an unclosed $ would recurse indefinitely.
                if (newvalue.Contains('$') && newvalue != s)
                {
                    newvalue = evalexpression(newvalue);
                }

            }
            catch (Exception ex)
            {
                // If evaluation throws, the assignment above has not happened, so the text is
                // returned as it was before this span.
                LogWriter.Log(ex);
            }
            return newvalue;
        }

        /// <summary>
        /// "BRMAIL" switches off branch copies in sendsmtpalert. A comma-separated value adds
        /// several branch recipients.
        /// </summary>
        public string BrEmail
        {
            get { return _BrEmail; }
            set
            {
                if (_BrEmail == value)
                    return;

                _BrEmail = value;
            }
        }
        public double ExpTimes
        {
            get { return _ExpTimes; }
            set
            {
                if (_ExpTimes == value)
                    return;

                _ExpTimes = value;
            }
        }
        /// <summary>
        /// Setter without an equality check. SegmentDepositCol reads it only for ("DGCX","D") with
        /// segment-wise deposits on.
        /// </summary>
        public double DEPOSIT_DGCX
        {
            get { return _DEPOSIT_DGCX; }
            set
            {
                _DEPOSIT_DGCX = value;
            }
        }
        public double COLLATERAL_DGCX
        {
            get { return _COLLATERAL_DGCX; }
            set { _COLLATERAL_DGCX = value; }
        }
        /// <summary>
        /// BSECOM and NSECOM pairs work the same way, under their own segment names.
        /// </summary>
        public double DEPOSIT_BSECOM
        {
            get { return _DEPOSIT_BSECOM; }
            set { _DEPOSIT_BSECOM = value; }
        }
        public double COLLATERAL_BSECOM
        {
            get { return _COLLATERAL_BSECOM; }
            set { _COLLATERAL_BSECOM = value; }
        }
        public double DEPOSIT_NSECOM
        {
            get { return _DEPOSIT_NSECOM; }
            set { _DEPOSIT_NSECOM = value; }
        }
        public double COLLATERAL_NSECOM
        {
            get { return _COLLATERAL_NSECOM; }
            set { _COLLATERAL_NSECOM = value; }
        }


    }
}
