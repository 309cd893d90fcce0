/*
 * Builds an in-memory graph linking MCX index futures contracts to the commodity futures contracts
 * mapped to them. Each contract is keyed by its symbol plus its expiry text. An Oracle lookup
 * table, created and filled on first use, pairs each index month with a component month and holds
 * one pair of integer ratio values per index and component symbol. A single query joins that table
 * with the futures rows of rmsc_spanratemcx. Each result row becomes two IndexSymbolMap nodes that
 * point at each other through their isl lists, and nodes are shared across rows, so one contract
 * can be linked to several on the other side.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Oracle.ManagedDataAccess.Client;
using RMS.DataAccess;
using RMS.Logs;
using RMS.Reports;

namespace RMS.Global
{
    public partial class Functions
    {
        /// <summary>
        /// Loads Variables.cIndexSymbolmap from the mapping table. Entries already in the
        /// dictionary are reused, not replaced, so a later call finds every node and only appends
        /// the same links again to their isl lists. Exceptions inside the try are logged and not
        /// rethrown, and nodes added before a failure stay in the dictionary.
        /// </summary>
        public static void mcxcrossLoad()
        {
            OracleConnection oCon = null;
            // ParseExact below reads the MMM part of Oracle's expiry text using this culture's
            // abbreviated month names, so the two must agree for parsing to succeed.
            CultureInfo Indian = CultureInfo.InstalledUICulture;
            // Created only when missing, so earlier entries survive and are merged with what this
            // call loads.
            if (Variables.cIndexSymbolmap == null)
            {
                Variables.cIndexSymbolmap = new ConcurrentDictionary<string, IndexSymbolMap>();
            }
            // Called outside the try block, so an exception here reaches the caller instead of
            // being logged, and neither status message is written.
            OracleDataAccess.GetConnection(ref oCon);
            
            
            try
            {
                // The create-and-seed block runs only when NotExist returns true for this query.
                // Otherwise the table is read as it stands. The month pairings and ratios below
                // are stored only by this block, so changing them in code has no effect on a table
                // that has already been seeded.
                if (oraaccess.NotExist("select * from tabs where table_name='RMSC_MCXMAP'"))
                {
                    // Column B is four characters wide because it holds either a three-letter
                    // month (RECTYPE 2) or a short ratio number (RECTYPE 1). A and C hold the
                    // index and component symbols, and D holds a month or a number matching B.
                    oraaccess.ExcuteCommand("CREATE TABLE RMSC_MCXMAP (A VARCHAR2(15),B VARCHAR2(4),C VARCHAR2(15), D VARCHAR2(15),RECTYPE NUMBER(2,0))");

                    // Each RECTYPE 2 row says that an index contract expiring in month B pairs
                    // with component C's contract expiring in month D. For MCXBULLDEX each month
                    // has four rows, one per bullion symbol, and the component month is often
                    // later, so a JAN index pairs with GOLD FEB and SILVER MAR. Some component
                    // months recur across index months, such as SILVER MAR for both JAN and FEB,
                    // which is how one component node ends up linked to several index nodes.
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','JAN','GOLD','FEB',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','JAN','GOLDM','FEB',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','JAN','SILVER','MAR',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','JAN','SILVERM','FEB',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','FEB','GOLD','APR',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','FEB','GOLDM','MAR',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','FEB','SILVER','MAR',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','FEB','SILVERM','FEB',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','MAR','GOLD','APR',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','MAR','GOLDM','APR',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','MAR','SILVER','MAY',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','MAR','SILVERM','APR',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','APR','GOLD','JUN',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','APR','GOLDM','MAY',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','APR','SILVER','MAY',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','APR','SILVERM','APR',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','MAY','GOLD','JUN',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','MAY','GOLDM','JUN',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','MAY','SILVER','JUL',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','MAY','SILVERM','JUN',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','JUN','GOLD','AUG',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','JUN','GOLDM','JUL',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','JUN','SILVER','JUL',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','JUN','SILVERM','JUN',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','JUL','GOLD','AUG',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','JUL','GOLDM','AUG',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','JUL','SILVER','SEP',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','JUL','SILVERM','AUG',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','AUG','GOLD','OCT',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','AUG','GOLDM','SEP',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','AUG','SILVER','SEP',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','AUG','SILVERM','AUG',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','SEP','GOLD','OCT',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','SEP','GOLDM','OCT',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','SEP','SILVER','DEC',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','SEP','SILVERM','NOV',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','OCT','GOLD','DEC',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','OCT','GOLDM','NOV',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','OCT','SILVER','DEC',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','OCT','SILVERM','NOV',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','NOV','GOLD','DEC',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','NOV','GOLDM','DEC',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','NOV','SILVER','DEC',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','NOV','SILVERM','NOV',2)");
                    // DEC maps to FEB, JAN and MAR. Only month names are stored, so the join below
                    // pairs these with whichever contracts in those months the rate table holds,
                    // with no year carried across.
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','DEC','GOLD','FEB',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','DEC','GOLDM','JAN',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','DEC','SILVER','MAR',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','DEC','SILVERM','FEB',2)");

                    // For MCXMETLDEX every component uses the same month as the index, with five
                    // metal rows per month, so each index contract links only to same-month metal
                    // contracts.
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','JAN','ALUMINIUM','JAN',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','JAN','COPPER','JAN',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','JAN','LEAD','JAN',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','JAN','NICKEL','JAN',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','JAN','ZINC','JAN',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','FEB','ALUMINIUM','FEB',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','FEB','COPPER','FEB',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','FEB','LEAD','FEB',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','FEB','NICKEL','FEB',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','FEB','ZINC','FEB',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','MAR','ALUMINIUM','MAR',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','MAR','COPPER','MAR',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','MAR','LEAD','MAR',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','MAR','NICKEL','MAR',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','MAR','ZINC','MAR',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','APR','ALUMINIUM','APR',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','APR','COPPER','APR',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','APR','LEAD','APR',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','APR','NICKEL','APR',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','APR','ZINC','APR',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','MAY','ALUMINIUM','MAY',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','MAY','COPPER','MAY',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','MAY','LEAD','MAY',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','MAY','NICKEL','MAY',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','MAY','ZINC','MAY',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','JUN','ALUMINIUM','JUN',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','JUN','COPPER','JUN',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','JUN','LEAD','JUN',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','JUN','NICKEL','JUN',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','JUN','ZINC','JUN',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','JUL','ALUMINIUM','JUL',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','JUL','COPPER','JUL',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','JUL','LEAD','JUL',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','JUL','NICKEL','JUL',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','JUL','ZINC','JUL',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','AUG','ALUMINIUM','AUG',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','AUG','COPPER','AUG',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','AUG','LEAD','AUG',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','AUG','NICKEL','AUG',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','AUG','ZINC','AUG',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','SEP','ALUMINIUM','SEP',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','SEP','COPPER','SEP',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','SEP','LEAD','SEP',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','SEP','NICKEL','SEP',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','SEP','ZINC','SEP',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','OCT','ALUMINIUM','OCT',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','OCT','COPPER','OCT',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','OCT','LEAD','OCT',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','OCT','NICKEL','OCT',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','OCT','ZINC','OCT',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','NOV','ALUMINIUM','NOV',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','NOV','COPPER','NOV',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','NOV','LEAD','NOV',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','NOV','NICKEL','NOV',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','NOV','ZINC','NOV',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','DEC','ALUMINIUM','DEC',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','DEC','COPPER','DEC',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','DEC','LEAD','DEC',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','DEC','NICKEL','DEC',2)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','DEC','ZINC','DEC',2)");

                    // RECTYPE 1 rows carry one pair of numbers per index and component symbol,
                    // independent of month. B becomes IRATIO on the index node and D becomes
                    // SRATIO on the component node. Both are later parsed with Convert.ToInt32, so
                    // they must stay whole numbers; for MCXBULLDEX and GOLD the pair is 45 and 10.
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','45','GOLD','10',1)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','45','GOLDM','10',1)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','45','SILVER','3',1)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXBULLDEX','45','SILVERM','3',1)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','50','ALUMINIUM','314',1)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','50','COPPER','308',1)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','50','LEAD','130',1)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','50','NICKEL','155',1)");
                    oraaccess.ExcuteCommand("Insert into RMSC_MCXMAP (A,B,C,D,RECTYPE) values ('MCXMETLDEX','50','ZINC','609',1)");
                }


                LogWriter.UpdateStatusMessage("Mcx index Symbol Master Start Loading");
                // A (the RECTYPE 2 month pairs) is joined to B (FUTIDX rows for the two index
                // symbols) and to C (FUTCOM rows for the nine component symbols), with A.B and A.D
                // matched against to_char(expirydate,'MON'). D (the RECTYPE 1 rows) then adds the
                // ratios for the same A/C symbol pair. A month pair with no FUTIDX or FUTCOM row
                // in that month yields no result row, and a symbol pair without a RECTYPE 1 row is
                // dropped too. Because only month names are compared, an index contract pairs with
                // every listed component contract expiring in the mapped month, whatever the year.
                OracleCommand cmd = new OracleCommand(
@"SELECT a.a,a.c,to_char(b.expirydate ,'dd-MON-yyyy')iexp,to_char(c.expirydate,'dd-MON-yyyy') sexp,b.mktlot imktlot,c.mktlot smktlot,b.comultiplier imulti,c.comultiplier smulti,  b.instrument_type iinstrument, c.instrument_type sinstrument, D.B IRATIO, D.D SRATIO  FROM RMSC_MCXMAP A,  (select symbol, to_char(expirydate,'MON') mon, expirydate,mktlot, comultiplier,instrument_type from rmsc_spanratemcx  where  SYMBOL IN('MCXBULLDEX', 'MCXMETLDEX') AND instrument_type IN('FUTIDX')  ) B,  (select symbol, to_char(expirydate,'MON')mon,expirydate,mktlot, comultiplier,instrument_type from rmsc_spanratemcx  where  SYMBOL IN('GOLD', 'GOLDM', 'SILVER', 'SILVERM', 'ALUMINIUM', 'COPPER', 'LEAD', 'NICKEL', 'ZINC') AND instrument_type IN('FUTCOM')  )c, RMSC_MCXMAP D  WHERE A.rectype = 2 AND D.rectype = 1 AND A.a = b.symbol and a.b = b.mon and a.c = c.symbol and a.d = c.mon  AND A.A = D.A AND A.C = D.C   order by a,iexp"
                    , oCon);

                DataSet ds = new DataSet();
                // The whole result is read into memory before any node is built, and the loop uses
                // only ds.Tables[0], the result of the single SELECT.
                new OracleDataAdapter(cmd).Fill(ds);
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    IndexSymbolMap isi = null;
                    IndexSymbolMap iss = null;

                    // Keys are the symbol text followed directly by the dd-MON-yyyy expiry text,
                    // with no separator. TryGetValue leaves the variable null when the key is
                    // absent, and those nulls choose one of the four branches below. Lower-case
                    // names such as "a" find Oracle's upper-case columns because DataRow column
                    // lookup falls back to a case-insensitive match.
                    Variables.cIndexSymbolmap.TryGetValue(dr["a"].ToString() + dr["iexp"], out isi);
                    Variables.cIndexSymbolmap.TryGetValue(dr["c"].ToString() + dr["sexp"], out iss);

                    // Neither contract has been seen yet: both nodes are built from the i* and s*
                    // columns, each holds the other in its isl list, and both are added under
                    // their keys.
                    if (isi == null && iss == null)
                    {
                        isi = new IndexSymbolMap();
                        isi.Symbol = dr["a"].ToString();
                        isi.Expirydate = DateTime.ParseExact(dr["iexp"].ToString(), "dd-MMM-yyyy", Indian);
                        isi.instrument = dr["iinstrument"].ToString();
                        isi.mktlot = Convert.ToInt32(dr["imktlot"].ToString());
                        isi.multipler = Convert.ToDouble(dr["imulti"].ToString());
                        // A node's ratio, mktlot and multipler come from the row that first
                        // creates it. Later rows that reuse the node leave these fields unchanged.
                        isi.ratio = Convert.ToInt32(dr["iratio"].ToString());
                        isi.isl = new List<IndexSymbolMap>();

                        iss = new IndexSymbolMap();
                        iss.Symbol = dr["c"].ToString();
                        iss.Expirydate = DateTime.ParseExact(dr["sexp"].ToString(), "dd-MMM-yyyy", Indian);
                        iss.instrument = dr["sinstrument"].ToString();
                        iss.mktlot = Convert.ToInt32(dr["smktlot"].ToString());
                        iss.multipler = Convert.ToDouble(dr["smulti"].ToString());
                        iss.ratio = Convert.ToInt32(dr["sratio"].ToString());
                        iss.isl = new List<IndexSymbolMap>();

                        // Links go both ways, so a component node lists every index contract it
                        // belongs to and an index node lists its components.
                        isi.isl.Add(iss);
                        iss.isl.Add(isi);

                        // In the table as filled above, A and C never hold the same symbol, so
                        // these two keys cannot collide and both TryAdd calls find their keys
                        // absent.
                        Variables.cIndexSymbolmap.TryAdd(dr["a"].ToString() + dr["iexp"], isi);
                        Variables.cIndexSymbolmap.TryAdd(dr["c"].ToString() + dr["sexp"], iss);

                    }
                    else if (isi != null && iss == null)
                    {
                        // The index node already exists and the component is new. This happens,
                        // for example, when a MCXBULLDEX JAN row for GOLDM FEB arrives after
                        // another JAN row has already created the index node.
                        iss = new IndexSymbolMap();
                        iss.Symbol = dr["c"].ToString();
                        iss.Expirydate = DateTime.ParseExact(dr["sexp"].ToString(), "dd-MMM-yyyy", Indian);
                        iss.instrument = dr["sinstrument"].ToString();
                        iss.mktlot = Convert.ToInt32(dr["smktlot"].ToString());
                        iss.multipler = Convert.ToDouble(dr["smulti"].ToString());
                        iss.ratio = Convert.ToInt32(dr["sratio"].ToString());
                        iss.isl = new List<IndexSymbolMap>();
                        iss.isl.Add(isi);
                        isi.isl.Add(iss);
                        Variables.cIndexSymbolmap.TryAdd(dr["c"].ToString() + dr["sexp"], iss);
                    }
                    else if (isi == null && iss != null)
                    {
                        // The component node already exists and the index is new. This happens,
                        // for example, when SILVER MAR was linked to the JAN index and the first
                        // FEB index row to arrive is the one for SILVER MAR.
                        isi = new IndexSymbolMap();
                        isi.Symbol = dr["a"].ToString();
                        isi.Expirydate = DateTime.ParseExact(dr["iexp"].ToString(), "dd-MMM-yyyy", Indian);
                        isi.instrument = dr["iinstrument"].ToString();
                        isi.mktlot = Convert.ToInt32(dr["imktlot"].ToString());
                        isi.multipler = Convert.ToDouble(dr["imulti"].ToString());
                        isi.ratio = Convert.ToInt32(dr["iratio"].ToString());
                        isi.isl = new List<IndexSymbolMap>();
                        iss.isl.Add(isi);
                        isi.isl.Add(iss);
                        Variables.cIndexSymbolmap.TryAdd(dr["a"].ToString() + dr["iexp"], isi);
                    }
                    else if (isi != null && iss != null)
                    {
                        // Both nodes exist, so only the two links are added. Nothing checks for an
                        // existing link, so a duplicate result row or a repeated call adds the
                        // same neighbour to each list again.
                        iss.isl.Add(isi);
                        isi.isl.Add(iss);
                    }

                }


            }
            catch (Exception e1)
            {
                // Catches failures from table setup, the query, and the per-row parsing and
                // conversion. The loop stops at the first row that throws, so later rows are not
                // loaded.
                LogWriter.WriteLog(e1);
            }
            // Runs after the catch as well, so this message appears even when loading stopped part
            // way.
            LogWriter.UpdateStatusMessage("Mcx index Symbol Master  Sucessfully Loaded");
        }


    }

}
