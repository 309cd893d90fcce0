/*
 * Checks three pieces of risk logic against the process-wide Variables: expression checking on
 * ClientDetail, the high-risk client list, and loading NCDEX risk parameters from a contract file
 * and a scan file. The last two facts start with Day.Start. In finally blocks they put back or
 * remove the Variables entries they set, so later facts see what Day.Start left.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RMS.Global;
using RMS.Masters;
using RMS.Masters.RPF;
using RMS.Reports;
using Xunit;

namespace RMS.Core.Tests
{
    public class AlertTests
    {
        [Theory]
        [InlineData("CashMtm < -500 and Deposit > 0", true)]
        [InlineData("CashMtmm < -500", false)]
        public void TypedExpressionIsChecked(string expression, bool valid)
        {
            // ValidateExpression gives "Verified" for an expression of known fields. CashMtmm, a
            // misspelt field, gets another answer.
            Assert.Equal(valid, new RMS.Masters.ClientDetail().ValidateExpression(expression) == "Verified");
        }

        [Fact]
        public void HighRiskClientsAreListedWhileNoHoldingIsLoaded()
        {
            Day.Start();
            var holdings = Variables.cEQHolding;
            var isins = Variables.cHighRiskisin;
            // With no holding loaded, the F&O position on a listed high-risk symbol must still put
            // HR01 in the list.
            Variables.cEQHolding = null;
            Variables.cHighRiskisin = new List<string> { "HRSYM" };
            // The position is keyed by client then symbol, giving HR01HRSYM.
            Variables.cFONETPosition.TryAdd("HR01HRSYM", new FONETPosition { Client = "HR01", Symbol = "HRSYM", Segment = "HRSEG" });
            try
            {
                Assert.Contains("HR01", Functions.GetHighRiskClientlist());
            }
            finally
            {
                Variables.cFONETPosition.TryRemove("HR01HRSYM", out _);
                Variables.cEQHolding = holdings;
                Variables.cHighRiskisin = isins;
            }
        }

        [Fact]
        public void NcdexContractWithoutItsOwnMultipliersTakesThoseOfItsOwnSymbol()
        {
            Day.Start();
            // GUAR's leg-priority row comes after GUARSEED10's, whose symbol contains "GUAR".
            string rpf = Path.GetTempFileName(), scan = Path.GetTempFileName();
            // The expected 1 and 2 come from the GUAR row. Taking the first row whose symbol
            // contains GUAR would give 3 and 4 instead.
            File.WriteAllText(rpf, "<root><OPM_CNTR_MSTR><OCM_INST_TYP>FUTCOM</OCM_INST_TYP><OCM_SMBL>GUAR</OCM_SMBL><OCM_LTP>5000</OCM_LTP><OCM_MF_NMR>1</OCM_MF_NMR><OCM_MF_DMR>1</OCM_MF_DMR><OCM_EXP_DT>2026-12-18</OCM_EXP_DT><OCM_TOKN_NM>11</OCM_TOKN_NM></OPM_CNTR_MSTR>"
                + "<OPM_LEG_PRIO><OLP_SMBL>GUARSEED10</OLP_SMBL><OLP_IM_MULT>3</OLP_IM_MULT><OLP_EM_MULT>4</OLP_EM_MULT></OPM_LEG_PRIO>"
                + "<OPM_LEG_PRIO><OLP_SMBL>GUAR</OLP_SMBL><OLP_IM_MULT>1</OLP_IM_MULT><OLP_EM_MULT>2</OLP_EM_MULT></OPM_LEG_PRIO></root>");
            File.WriteAllText(scan, "<BMS><RSK_ARY><TOKN_NM>11</TOKN_NM><SCN_VAL>100</SCN_VAL></RSK_ARY><CNTR_LTP><TOKN_NM>11</TOKN_NM><LTP>5000</LTP><DSP>5000</DSP></CNTR_LTP></BMS>");
            Variables.cSegmentInfo.TryAdd("NCDEX", new SegmentInfo());
            try
            {
                Functions.LoadRiskParamFileNCDEX("NCDEX", rpf, scan);

                // Futures are keyed by the contract's OCM_EXP_DT expiry.
                FutureInfo future = Variables.cRiskParamFile["NCDEX"]["GUAR"].cFutureInfo[new DateTime(2026, 12, 18)];
                Assert.Equal(new[] { 1m, 2m }, new[] { future.OLP_IM_MULT, future.OLP_EM_MULT });
            }
            finally
            {
                Variables.cSegmentInfo.TryRemove("NCDEX", out _);
                Variables.cRiskParamFile.TryRemove("NCDEX", out _);
            }
        }
    }
}
