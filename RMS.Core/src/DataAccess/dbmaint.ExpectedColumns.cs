/*
 * Builds an in-memory catalogue of table columns by appending one data entry per column to dlist,
 * so code that reads dlist gets a table name, column name, type and size for every column named
 * here. Each entry takes five strings in the same order: the table, the column, an Oracle type
 * name (VARCHAR2, NUMBER, DATE or CHAR), a size string, and the literal "A". Entries for one table
 * sit together, and the tables follow ascending name order. Columns within a table keep the order
 * they are written in. initdatacol does all the work and keeps no state beyond what it adds to
 * dlist.
 */
namespace RMS.DataAccess
{
    public partial class dbmaint
    {
        /// <summary>
        /// initdatacol makes 851 Add calls, one per entry. It never reads, clears or checks dlist,
        /// so nothing in it stops a second call from adding the same entries again. The size string
        /// depends on the type. VARCHAR2 gets a single length such as "15". NUMBER gets two
        /// comma-separated figures such as "15,2", which as Oracle NUMBER(p,s) are precision and
        /// scale. DATE and CHAR get a single space rather than an empty string, so a reader
        /// splitting on the comma finds no figures there.
        /// </summary>
        private void initdatacol() {
            // RMSC_ADJ_CONTRACTS has five columns. ADJFACTOR is "5,0", which as NUMBER(5,0) holds
            // whole numbers from -99999 to 99999; Oracle rounds a fraction to scale 0, so 1.5
            // would be stored as 2. SYMBOL at 15 matches SYMBOL in RMSC_BANNEDSYMBOL and
            // RMSC_POSITIONLIMIT, so a symbol copied between those tables fits.
            dlist.Add(new data("RMSC_ADJ_CONTRACTS", "EFDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_ADJ_CONTRACTS", "SEGMENT", "VARCHAR2", "8", "A"));
            dlist.Add(new data("RMSC_ADJ_CONTRACTS", "SYMBOL", "VARCHAR2", "15", "A"));
            dlist.Add(new data("RMSC_ADJ_CONTRACTS", "ADJFACTOR", "NUMBER", "5,0", "A"));
            dlist.Add(new data("RMSC_ADJ_CONTRACTS", "ADJ_TYPE", "VARCHAR2", "15", "A"));
            // In RMSC_BANNEDSYMBOL, EXCHANGE is 15 characters, wider than the 6 used for EXCHANGE
            // in most trade and rate tables below. A value that fits here can therefore be too
            // long for those tables. ID is "22,2", which under NUMBER(22,2) allows 20 digits
            // before the point and two after.
            dlist.Add(new data("RMSC_BANNEDSYMBOL", "SYMBOL", "VARCHAR2", "15", "A"));
            dlist.Add(new data("RMSC_BANNEDSYMBOL", "EXCHANGE", "VARCHAR2", "15", "A"));
            dlist.Add(new data("RMSC_BANNEDSYMBOL", "ID", "NUMBER", "22,2", "A"));
            // RMSC_BRANCHFILE has seven VARCHAR2 columns. RECORDTYPE is a single character, so a
            // two-letter code does not fit. USERID is 20 here against 8 in RMSC_USERFILE, which
            // matters when ids move from one table to the other.
            dlist.Add(new data("RMSC_BRANCHFILE", "USERID", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_BRANCHFILE", "CLIENTID", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_BRANCHFILE", "RECORDTYPE", "VARCHAR2", "1", "A"));
            dlist.Add(new data("RMSC_BRANCHFILE", "STATION", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_BRANCHFILE", "PROCLIENT", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_BRANCHFILE", "FIXEDPREFIX", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_BRANCHFILE", "CTCLID", "VARCHAR2", "20", "A"));
            // RMSC_BRANCHFILE_BAK repeats RMSC_BRANCHFILE column for column, with the same names,
            // order, types and widths, from USERID 20 through CTCLID 20. The two sets are separate
            // entries, so widening a column for one table leaves the other unchanged; edit both to
            // keep them alike.
            dlist.Add(new data("RMSC_BRANCHFILE_BAK", "USERID", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_BRANCHFILE_BAK", "CLIENTID", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_BRANCHFILE_BAK", "RECORDTYPE", "VARCHAR2", "1", "A"));
            dlist.Add(new data("RMSC_BRANCHFILE_BAK", "STATION", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_BRANCHFILE_BAK", "PROCLIENT", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_BRANCHFILE_BAK", "FIXEDPREFIX", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_BRANCHFILE_BAK", "CTCLID", "VARCHAR2", "20", "A"));
            // In RMSC_CHARGEMASTER, RECTYPE is "1,0", a single whole digit from -9 to 9. RECTYPE
            // in RMSC_RMSBENHOLDING and the RMSC_USERSECURITY tables is "22,2", so the same column
            // name does not mean the same size. CHARGES "15,2" allows 13 digits before the point,
            // up to 9999999999999.99.
            dlist.Add(new data("RMSC_CHARGEMASTER", "RECTYPE", "NUMBER", "1,0", "A"));
            dlist.Add(new data("RMSC_CHARGEMASTER", "TEMPID", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_CHARGEMASTER", "CHARGEDESC", "VARCHAR2", "25", "A"));
            dlist.Add(new data("RMSC_CHARGEMASTER", "CHARGES", "NUMBER", "15,2", "A"));
            // In RMSC_CIRCUITFILTER, UCIRCUIT, LCIRCUIT and LTP share "22,2". The table has two
            // DATE columns, WDATE and TR_DATE, each with the single-space size. ISINCODE is 15
            // characters here.
            dlist.Add(new data("RMSC_CIRCUITFILTER", "SCRIPCD", "VARCHAR2", "8", "A"));
            dlist.Add(new data("RMSC_CIRCUITFILTER", "UCIRCUIT", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_CIRCUITFILTER", "LCIRCUIT", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_CIRCUITFILTER", "WDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_CIRCUITFILTER", "LTP", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_CIRCUITFILTER", "ISINCODE", "VARCHAR2", "15", "A"));
            dlist.Add(new data("RMSC_CIRCUITFILTER", "TR_DATE", "DATE", " ", "A"));
            // RMSC_CIRCUITFILTER1 lists the same seven columns in the same order as
            // RMSC_CIRCUITFILTER. The only difference is ISINCODE, which is 13 characters instead
            // of 15. A 14- or 15-character value fits the first table but not this one, so copying
            // rows into RMSC_CIRCUITFILTER1 depends on ISINCODE staying within 13.
            dlist.Add(new data("RMSC_CIRCUITFILTER1", "SCRIPCD", "VARCHAR2", "8", "A"));
            dlist.Add(new data("RMSC_CIRCUITFILTER1", "UCIRCUIT", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_CIRCUITFILTER1", "LCIRCUIT", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_CIRCUITFILTER1", "WDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_CIRCUITFILTER1", "LTP", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_CIRCUITFILTER1", "ISINCODE", "VARCHAR2", "13", "A"));
            dlist.Add(new data("RMSC_CIRCUITFILTER1", "TR_DATE", "DATE", " ", "A"));
            // In RMSC_CLIENTREMARKS, REMARKS is 500 characters, level with MESSAGE in
            // RMSC_RMS_ALERT. Only the RMSC_USERFILE and RMSC_USERSECURITY_INFO text columns are
            // wider. CLIENTCD is 15 here but 10 in RMSC_DEPOSIT and RMSC_FIN_DEPOSIT.
            dlist.Add(new data("RMSC_CLIENTREMARKS", "REMARKDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_CLIENTREMARKS", "CLIENTCD", "VARCHAR2", "15", "A"));
            dlist.Add(new data("RMSC_CLIENTREMARKS", "REMARKS", "VARCHAR2", "500", "A"));
            // In RMSC_CONTRA_CODE, SEGMENTID is VARCHAR2 of 6. RMSC_FILE_DETAIL stores SEGMENTID
            // as NUMBER "5,0", and RMSC_SEGMENT_INFO has SEGMENT_ID as NUMBER "5,0". A segment of
            // 12 is therefore held as the text "12" here and as a number in those tables.
            dlist.Add(new data("RMSC_CONTRA_CODE", "CODE", "VARCHAR2", "15", "A"));
            dlist.Add(new data("RMSC_CONTRA_CODE", "SEGMENTID", "VARCHAR2", "6", "A"));
            // In RMSC_DATABASEMASTER, ID and DBID are "22,2" numbers, so both accept two decimal
            // places, and ACTION takes one character. DBNAME is 20 here against 15 for DBNAME in
            // RMSC_SEGMENT_INFO, so a 16- to 20-character name fits only this table.
            dlist.Add(new data("RMSC_DATABASEMASTER", "ID", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_DATABASEMASTER", "DBNAME", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_DATABASEMASTER", "DBID", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_DATABASEMASTER", "ACTION", "VARCHAR2", "1", "A"));
            // In RMSC_DEPOSIT, the columns after CLIENTCD come in DEPOSIT and COLLATERAL pairs.
            // The unsuffixed pair comes first, then one pair per suffix from _NSEEQ through
            // _MCXCD. All of these are "15,2", allowing values up to 9999999999999.99. Adding a
            // suffix means adding both entries of the pair to keep the pattern.
            dlist.Add(new data("RMSC_DEPOSIT", "CLIENTCD", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_DEPOSIT", "DEPOSIT", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_DEPOSIT", "COLLATERAL", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_DEPOSIT", "DEPOSIT_NSEEQ", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_DEPOSIT", "COLLATERAL_NSEEQ", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_DEPOSIT", "DEPOSIT_BSEEQ", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_DEPOSIT", "COLLATERAL_BSEEQ", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_DEPOSIT", "DEPOSIT_MCXEQ", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_DEPOSIT", "COLLATERAL_MCXEQ", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_DEPOSIT", "DEPOSIT_BSEFO", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_DEPOSIT", "COLLATERAL_BSEFO", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_DEPOSIT", "DEPOSIT_NSEFO", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_DEPOSIT", "COLLATERAL_NSEFO", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_DEPOSIT", "DEPOSIT_MCXFO", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_DEPOSIT", "COLLATERAL_MCXFO", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_DEPOSIT", "DEPOSIT_MCX", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_DEPOSIT", "COLLATERAL_MCX", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_DEPOSIT", "DEPOSIT_NCDEX", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_DEPOSIT", "COLLATERAL_NCDEX", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_DEPOSIT", "DEPOSIT_NSECD", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_DEPOSIT", "COLLATERAL_NSECD", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_DEPOSIT", "DEPOSIT_MCXCD", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_DEPOSIT", "COLLATERAL_MCXCD", "NUMBER", "15,2", "A"));
            // The _BSECD pair and DEPOSIT_UNREAL use "22,2", giving 20 digits before the point
            // instead of 13, so these three columns accept larger amounts than the other deposit
            // columns. DEPOSIT_UNREAL has no COLLATERAL partner. Apart from CLIENTCD, it is the
            // only column in the table outside the pair pattern.
            dlist.Add(new data("RMSC_DEPOSIT", "DEPOSIT_BSECD", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_DEPOSIT", "COLLATERAL_BSECD", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_DEPOSIT", "DEPOSIT_UNREAL", "NUMBER", "22,2", "A"));
            // RMSC_FILE_DETAIL has 22 columns. FILEID and SEGMENTID are "5,0" whole numbers up to
            // 99999, and INCR is "2,0", at most 99. PROGRESS, FILESIZE and FILESIZEREAD are
            // "10,0", so each holds at most 9999999999 and an eleven-digit count does not fit.
            // IMPORTED and ENABLE are single characters.
            dlist.Add(new data("RMSC_FILE_DETAIL", "FILEID", "NUMBER", "5,0", "A"));
            dlist.Add(new data("RMSC_FILE_DETAIL", "MODULE", "VARCHAR2", "15", "A"));
            dlist.Add(new data("RMSC_FILE_DETAIL", "SEGMENTID", "NUMBER", "5,0", "A"));
            dlist.Add(new data("RMSC_FILE_DETAIL", "DESCRIPTION", "VARCHAR2", "150", "A"));
            dlist.Add(new data("RMSC_FILE_DETAIL", "FILEPATH", "VARCHAR2", "150", "A"));
            dlist.Add(new data("RMSC_FILE_DETAIL", "PROGRESS", "NUMBER", "10,0", "A"));
            dlist.Add(new data("RMSC_FILE_DETAIL", "IMPORTED", "VARCHAR2", "1", "A"));
            dlist.Add(new data("RMSC_FILE_DETAIL", "STATUS", "VARCHAR2", "100", "A"));
            dlist.Add(new data("RMSC_FILE_DETAIL", "ENABLE", "VARCHAR2", "1", "A"));
            dlist.Add(new data("RMSC_FILE_DETAIL", "FILESIZE", "NUMBER", "10,0", "A"));
            dlist.Add(new data("RMSC_FILE_DETAIL", "FILESIZEREAD", "NUMBER", "10,0", "A"));
            dlist.Add(new data("RMSC_FILE_DETAIL", "DETTYPE", "VARCHAR2", "8", "A"));
            dlist.Add(new data("RMSC_FILE_DETAIL", "USERID", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_FILE_DETAIL", "PASSWORD", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_FILE_DETAIL", "DETFOLDER", "VARCHAR2", "20", "A"));
            // URL is 250 characters and FILEPATH 150. FILEPATH1 and both FILENAME columns are 100,
            // so a path that fits FILEPATH can be too long for FILEPATH1. TABLE_NAME is 50
            // characters.
            dlist.Add(new data("RMSC_FILE_DETAIL", "URL", "VARCHAR2", "250", "A"));
            dlist.Add(new data("RMSC_FILE_DETAIL", "FILENAME", "VARCHAR2", "100", "A"));
            dlist.Add(new data("RMSC_FILE_DETAIL", "DOWNLOADABE", "VARCHAR2", "1", "A"));
            dlist.Add(new data("RMSC_FILE_DETAIL", "INCR", "NUMBER", "2,0", "A"));
            dlist.Add(new data("RMSC_FILE_DETAIL", "FILEPATH1", "VARCHAR2", "100", "A"));
            dlist.Add(new data("RMSC_FILE_DETAIL", "TABLE_NAME", "VARCHAR2", "50", "A"));
            dlist.Add(new data("RMSC_FILE_DETAIL", "FILENAME1", "VARCHAR2", "100", "A"));
            // In RMSC_FIN_DEPOSIT, FINBAL, HOLDINGVAL, SECURITYDEPOSIT and DPHOLDINGVAL all share
            // "15,2", the same size as most RMSC_DEPOSIT amounts, so 9999999999999.99 is the
            // largest value each holds. STN is 5 characters and BRANCHCD 6. CLIENTCD is 10,
            // matching RMSC_DEPOSIT.
            dlist.Add(new data("RMSC_FIN_DEPOSIT", "STN", "VARCHAR2", "5", "A"));
            dlist.Add(new data("RMSC_FIN_DEPOSIT", "BRANCHCD", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_FIN_DEPOSIT", "CLIENTCD", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_FIN_DEPOSIT", "WDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_FIN_DEPOSIT", "FINBAL", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_FIN_DEPOSIT", "HOLDINGVAL", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_FIN_DEPOSIT", "SECURITYDEPOSIT", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_FIN_DEPOSIT", "DPHOLDINGVAL", "NUMBER", "15,2", "A"));
            // RMSC_FUTURETRADE has 37 columns. STRIKEPRICE, TRADEPRICE and NETPRICE are "9,2", so
            // a price above 9999999.99 does not fit. TRN_QTY and UNIT are "7,0" whole numbers up
            // to 9999999. SYMBOL is 15 and USERID 10 here, while RMSC_RMSTRNFO uses 12 and 20 for
            // the same names.
            dlist.Add(new data("RMSC_FUTURETRADE", "EXCHANGE", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_FUTURETRADE", "TRADE_DATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_FUTURETRADE", "TRADESTATUS", "VARCHAR2", "2", "A"));
            dlist.Add(new data("RMSC_FUTURETRADE", "INSTRUMENT_TYPE", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_FUTURETRADE", "SYMBOL", "VARCHAR2", "15", "A"));
            dlist.Add(new data("RMSC_FUTURETRADE", "EXPIRYDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_FUTURETRADE", "STRIKEPRICE", "NUMBER", "9,2", "A"));
            dlist.Add(new data("RMSC_FUTURETRADE", "OPTIONTYPE", "VARCHAR2", "2", "A"));
            dlist.Add(new data("RMSC_FUTURETRADE", "SECURITYNAME", "VARCHAR2", "35", "A"));
            dlist.Add(new data("RMSC_FUTURETRADE", "BOOKTYPE", "VARCHAR2", "2", "A"));
            dlist.Add(new data("RMSC_FUTURETRADE", "BOOKTYPENAME", "VARCHAR2", "3", "A"));
            dlist.Add(new data("RMSC_FUTURETRADE", "MKT_TYPE", "VARCHAR2", "2", "A"));
            dlist.Add(new data("RMSC_FUTURETRADE", "USERID", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_FUTURETRADE", "BRANCHID", "VARCHAR2", "3", "A"));
            dlist.Add(new data("RMSC_FUTURETRADE", "BUYSELLIND", "VARCHAR2", "1", "A"));
            dlist.Add(new data("RMSC_FUTURETRADE", "TRN_QTY", "NUMBER", "7,0", "A"));
            dlist.Add(new data("RMSC_FUTURETRADE", "TRADEPRICE", "NUMBER", "9,2", "A"));
            dlist.Add(new data("RMSC_FUTURETRADE", "NETPRICE", "NUMBER", "9,2", "A"));
            dlist.Add(new data("RMSC_FUTURETRADE", "CLIENTCODE", "VARCHAR2", "12", "A"));
            dlist.Add(new data("RMSC_FUTURETRADE", "ORGCLIENTID", "VARCHAR2", "12", "A"));
            dlist.Add(new data("RMSC_FUTURETRADE", "TMID", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_FUTURETRADE", "TRN_BROK", "NUMBER", "10,2", "A"));
            // MULTIPLIER is "14,9": nine places after the point leave five before it.
            // 12345.123456789 therefore fits, but 100000 does not. COMULTIPLIER in
            // RMSC_SPANRATEMCX and its sibling rate tables has the same "14,9".
            dlist.Add(new data("RMSC_FUTURETRADE", "MULTIPLIER", "NUMBER", "14,9", "A"));
            dlist.Add(new data("RMSC_FUTURETRADE", "UNIT", "NUMBER", "7,0", "A"));
            dlist.Add(new data("RMSC_FUTURETRADE", "F_BROKTYPE", "VARCHAR2", "2", "A"));
            // ORDERNO and TRADENO are both "15,0" here. The other trade tables use "16,0" for
            // ORDERNO and "8,0" for TRADENO, so a trade number above 99999999 fits this table but
            // not RMSC_RMSTRNFO, RMSC_LCOTRNMAST or RMSC_FXCOTRNMAST.
            dlist.Add(new data("RMSC_FUTURETRADE", "ORDERNO", "NUMBER", "15,0", "A"));
            dlist.Add(new data("RMSC_FUTURETRADE", "TRADENO", "NUMBER", "15,0", "A"));
            dlist.Add(new data("RMSC_FUTURETRADE", "ORDER_TIME", "VARCHAR2", "8", "A"));
            dlist.Add(new data("RMSC_FUTURETRADE", "TRADE_TIME", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_FUTURETRADE", "CTCLTERMID", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_FUTURETRADE", "LOTSIZE", "NUMBER", "10,2", "A"));
            dlist.Add(new data("RMSC_FUTURETRADE", "CLOS_RATE", "NUMBER", "11,2", "A"));
            dlist.Add(new data("RMSC_FUTURETRADE", "CUSTODIALFLAG", "VARCHAR2", "1", "A"));
            // YIELD, ACTUALPRICE and FUTYIELD use "14,7", with seven digits before the point and
            // seven after. 1234567.1234567 fits, and an eighth decimal is rounded away. CONTVAL at
            // "15,2" is the only column in this table with the RMSC_DEPOSIT amount size.
            dlist.Add(new data("RMSC_FUTURETRADE", "YIELD", "NUMBER", "14,7", "A"));
            dlist.Add(new data("RMSC_FUTURETRADE", "ACTUALPRICE", "NUMBER", "14,7", "A"));
            dlist.Add(new data("RMSC_FUTURETRADE", "FUTYIELD", "NUMBER", "14,7", "A"));
            dlist.Add(new data("RMSC_FUTURETRADE", "CONTVAL", "NUMBER", "15,2", "A"));
            // RMSC_FXCOTRNMAST has 34 columns: the trade fields of RMSC_LCOTRNMAST plus IMPORTTIME
            // and VOLTRADED. TRADENO is "8,0", at most 99999999, and ORDERNO is "16,0". TMID is 5
            // characters and ORGCLIENTID 10.
            dlist.Add(new data("RMSC_FXCOTRNMAST", "TRADENO", "NUMBER", "8,0", "A"));
            dlist.Add(new data("RMSC_FXCOTRNMAST", "TRADESTATUS", "VARCHAR2", "2", "A"));
            dlist.Add(new data("RMSC_FXCOTRNMAST", "INSTRUMENT_TYPE", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_FXCOTRNMAST", "SYMBOL", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_FXCOTRNMAST", "EXPIRYDATE", "DATE", " ", "A"));
            // STRIKEPRICE is "12,4" here, with eight digits before the point and four after;
            // RMSC_LCOTRNMAST and RMSC_RMSTRNFO use "9,2". A strike of 82.1250 keeps all four
            // places in this table but would be stored as 82.13 in those.
            dlist.Add(new data("RMSC_FXCOTRNMAST", "STRIKEPRICE", "NUMBER", "12,4", "A"));
            dlist.Add(new data("RMSC_FXCOTRNMAST", "OPTIONTYPE", "VARCHAR2", "2", "A"));
            dlist.Add(new data("RMSC_FXCOTRNMAST", "BOOKTYPE", "VARCHAR2", "2", "A"));
            dlist.Add(new data("RMSC_FXCOTRNMAST", "BOOKTYPENAME", "VARCHAR2", "3", "A"));
            dlist.Add(new data("RMSC_FXCOTRNMAST", "MKT_TYPE", "VARCHAR2", "2", "A"));
            dlist.Add(new data("RMSC_FXCOTRNMAST", "USERID", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_FXCOTRNMAST", "BRANCHID", "VARCHAR2", "3", "A"));
            dlist.Add(new data("RMSC_FXCOTRNMAST", "BUYSELLIND", "VARCHAR2", "1", "A"));
            dlist.Add(new data("RMSC_FXCOTRNMAST", "TRN_QTY", "NUMBER", "7,0", "A"));
            dlist.Add(new data("RMSC_FXCOTRNMAST", "TRADEPRICE", "NUMBER", "9,2", "A"));
            dlist.Add(new data("RMSC_FXCOTRNMAST", "PRO_CLIENT", "VARCHAR2", "1", "A"));
            dlist.Add(new data("RMSC_FXCOTRNMAST", "ORGCLIENTID", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_FXCOTRNMAST", "TMID", "VARCHAR2", "5", "A"));
            dlist.Add(new data("RMSC_FXCOTRNMAST", "OPENCLOSFLAG", "VARCHAR2", "5", "A"));
            dlist.Add(new data("RMSC_FXCOTRNMAST", "REMARKPRO", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_FXCOTRNMAST", "TRADE_TIME", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_FXCOTRNMAST", "MODIFY_TIME", "VARCHAR2", "8", "A"));
            dlist.Add(new data("RMSC_FXCOTRNMAST", "ORDERNO", "NUMBER", "16,0", "A"));
            dlist.Add(new data("RMSC_FXCOTRNMAST", "TRADE_DATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_FXCOTRNMAST", "ORDER_TIME", "VARCHAR2", "8", "A"));
            dlist.Add(new data("RMSC_FXCOTRNMAST", "CTCLTERMID", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_FXCOTRNMAST", "SECURITYNAME", "VARCHAR2", "25", "A"));
            dlist.Add(new data("RMSC_FXCOTRNMAST", "NETPRICE", "NUMBER", "9,2", "A"));
            dlist.Add(new data("RMSC_FXCOTRNMAST", "CLIENTCODE", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_FXCOTRNMAST", "TRN_SOURCE", "VARCHAR2", "5", "A"));
            dlist.Add(new data("RMSC_FXCOTRNMAST", "CUSTFLAG", "VARCHAR2", "1", "A"));
            dlist.Add(new data("RMSC_FXCOTRNMAST", "EXCHANGE", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_FXCOTRNMAST", "IMPORTTIME", "VARCHAR2", "10", "A"));
            // VOLTRADED is "22,2", the same size as VOLTRADED in RMSC_SPANRATEMCX and
            // RMSC_SPANRATEBSECD. RMSC_SPANNSERATE and RMSC_SPANBSERATE use "22,0", and
            // RMSC_SPANFORATE uses "12,0".
            dlist.Add(new data("RMSC_FXCOTRNMAST", "VOLTRADED", "NUMBER", "22,2", "A"));
            // RMSC_HIGHRISKISIN holds a single column, ISIN, of 15 characters. That is wider than
            // the 12-character ISIN in RMSC_ILLIQUIDMST and the RMSC_VARMARG tables.
            dlist.Add(new data("RMSC_HIGHRISKISIN", "ISIN", "VARCHAR2", "15", "A"));
            // In RMSC_ILLIQUIDMST, SCRIPNAME is 80 characters. That is wider than the 50 used in
            // RMSC_SHAREMST, RMSC_SPANBSERATE and RMSC_SPANNSERATE, and far wider than the 12 in
            // RMSC_VARMARG_BSE. EXCHANGE is 10.
            dlist.Add(new data("RMSC_ILLIQUIDMST", "EXCHANGE", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_ILLIQUIDMST", "SYMBOL", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_ILLIQUIDMST", "SCRIPNAME", "VARCHAR2", "80", "A"));
            dlist.Add(new data("RMSC_ILLIQUIDMST", "ISIN", "VARCHAR2", "12", "A"));
            // RMSC_LCOTRNMAST has 32 columns with the same names and widths as RMSC_FXCOTRNMAST,
            // apart from STRIKEPRICE at "9,2" and without IMPORTTIME and VOLTRADED. The columns
            // are listed in a different order, starting from MODIFY_TIME. Nothing here sorts them,
            // so dlist receives them exactly in the order of these calls.
            dlist.Add(new data("RMSC_LCOTRNMAST", "MODIFY_TIME", "VARCHAR2", "8", "A"));
            dlist.Add(new data("RMSC_LCOTRNMAST", "ORDERNO", "NUMBER", "16,0", "A"));
            dlist.Add(new data("RMSC_LCOTRNMAST", "TRADE_DATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_LCOTRNMAST", "ORDER_TIME", "VARCHAR2", "8", "A"));
            dlist.Add(new data("RMSC_LCOTRNMAST", "CTCLTERMID", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_LCOTRNMAST", "SECURITYNAME", "VARCHAR2", "25", "A"));
            dlist.Add(new data("RMSC_LCOTRNMAST", "NETPRICE", "NUMBER", "9,2", "A"));
            dlist.Add(new data("RMSC_LCOTRNMAST", "CLIENTCODE", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_LCOTRNMAST", "TRN_SOURCE", "VARCHAR2", "5", "A"));
            dlist.Add(new data("RMSC_LCOTRNMAST", "CUSTFLAG", "VARCHAR2", "1", "A"));
            dlist.Add(new data("RMSC_LCOTRNMAST", "EXCHANGE", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_LCOTRNMAST", "TRADENO", "NUMBER", "8,0", "A"));
            dlist.Add(new data("RMSC_LCOTRNMAST", "TRADESTATUS", "VARCHAR2", "2", "A"));
            dlist.Add(new data("RMSC_LCOTRNMAST", "INSTRUMENT_TYPE", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_LCOTRNMAST", "SYMBOL", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_LCOTRNMAST", "EXPIRYDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_LCOTRNMAST", "STRIKEPRICE", "NUMBER", "9,2", "A"));
            dlist.Add(new data("RMSC_LCOTRNMAST", "OPTIONTYPE", "VARCHAR2", "2", "A"));
            dlist.Add(new data("RMSC_LCOTRNMAST", "BOOKTYPE", "VARCHAR2", "2", "A"));
            dlist.Add(new data("RMSC_LCOTRNMAST", "BOOKTYPENAME", "VARCHAR2", "3", "A"));
            dlist.Add(new data("RMSC_LCOTRNMAST", "MKT_TYPE", "VARCHAR2", "2", "A"));
            dlist.Add(new data("RMSC_LCOTRNMAST", "USERID", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_LCOTRNMAST", "BRANCHID", "VARCHAR2", "3", "A"));
            dlist.Add(new data("RMSC_LCOTRNMAST", "BUYSELLIND", "VARCHAR2", "1", "A"));
            dlist.Add(new data("RMSC_LCOTRNMAST", "TRN_QTY", "NUMBER", "7,0", "A"));
            dlist.Add(new data("RMSC_LCOTRNMAST", "TRADEPRICE", "NUMBER", "9,2", "A"));
            dlist.Add(new data("RMSC_LCOTRNMAST", "PRO_CLIENT", "VARCHAR2", "1", "A"));
            dlist.Add(new data("RMSC_LCOTRNMAST", "ORGCLIENTID", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_LCOTRNMAST", "TMID", "VARCHAR2", "5", "A"));
            dlist.Add(new data("RMSC_LCOTRNMAST", "OPENCLOSFLAG", "VARCHAR2", "5", "A"));
            dlist.Add(new data("RMSC_LCOTRNMAST", "REMARKPRO", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_LCOTRNMAST", "TRADE_TIME", "VARCHAR2", "20", "A"));
            // RMSC_MAINTENANCE has a single column, MLEVEL, a "10,0" whole number of at most ten
            // digits.
            dlist.Add(new data("RMSC_MAINTENANCE", "MLEVEL", "NUMBER", "10,0", "A"));
            // In RMSC_MARGINDETAIL, ten of the 15 columns share "8,4", which leaves four digits
            // before the point. 12.5 and 9999.9999 fit, but 10000 does not. SYMBOL is 12
            // characters here, so a 15-character symbol from RMSC_FUTURETRADE would not fit.
            dlist.Add(new data("RMSC_MARGINDETAIL", "MGN_DATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_MARGINDETAIL", "INSTRUMENT_TYPE", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_MARGINDETAIL", "SYMBOL", "VARCHAR2", "12", "A"));
            dlist.Add(new data("RMSC_MARGINDETAIL", "EXPIRYDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_MARGINDETAIL", "INIT_MARGIN", "NUMBER", "8,4", "A"));
            dlist.Add(new data("RMSC_MARGINDETAIL", "EXP_MGN", "NUMBER", "8,4", "A"));
            dlist.Add(new data("RMSC_MARGINDETAIL", "ADD_MGN_PREEXPIRY", "NUMBER", "8,4", "A"));
            dlist.Add(new data("RMSC_MARGINDETAIL", "TOTAL_MGN", "NUMBER", "8,4", "A"));
            dlist.Add(new data("RMSC_MARGINDETAIL", "ADD_MGN_LONG", "NUMBER", "8,4", "A"));
            dlist.Add(new data("RMSC_MARGINDETAIL", "ADD_MGN_SHORT", "NUMBER", "8,4", "A"));
            dlist.Add(new data("RMSC_MARGINDETAIL", "EXCHANGE", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_MARGINDETAIL", "SPL_CASH_LONG", "NUMBER", "8,4", "A"));
            dlist.Add(new data("RMSC_MARGINDETAIL", "SPL_CASH_SHORT", "NUMBER", "8,4", "A"));
            dlist.Add(new data("RMSC_MARGINDETAIL", "TENDER_MGN", "NUMBER", "8,4", "A"));
            dlist.Add(new data("RMSC_MARGINDETAIL", "DELLIVERY_MGN", "NUMBER", "8,4", "A"));
            // In RMSC_POSITIONLIMIT, EXCH and LIMITTYPE are 8 characters and LIMIT is "22,2". The
            // exchange column is named EXCH here, not EXCHANGE as in the other tables, so a lookup
            // by column name must use EXCH for this table.
            dlist.Add(new data("RMSC_POSITIONLIMIT", "EXCH", "VARCHAR2", "8", "A"));
            dlist.Add(new data("RMSC_POSITIONLIMIT", "LIMITTYPE", "VARCHAR2", "8", "A"));
            dlist.Add(new data("RMSC_POSITIONLIMIT", "SYMBOL", "VARCHAR2", "15", "A"));
            dlist.Add(new data("RMSC_POSITIONLIMIT", "LIMIT", "NUMBER", "22,2", "A"));
            // RMSC_RMMASTER has four text columns. RM_CODE is 10 characters, the same width as
            // RMTLCODE in RMSC_RMSPARTYMST. MOBILENO is 15 here but 20 in RMSC_RMSPARTYMST, and
            // EMAILNO is 100 here but 80 there.
            dlist.Add(new data("RMSC_RMMASTER", "RM_CODE", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_RMMASTER", "RM_NAME", "VARCHAR2", "50", "A"));
            dlist.Add(new data("RMSC_RMMASTER", "MOBILENO", "VARCHAR2", "15", "A"));
            dlist.Add(new data("RMSC_RMMASTER", "EMAILNO", "VARCHAR2", "100", "A"));
            // In RMSC_RMSBENHOLDING, QTY, VALUE, RECTYPE and the three holding columns are all
            // "22,2". CLIENTCD is 12 characters, two more than CLIENTCD in RMSC_RMSDTRNGNETPOS.
            // SERIES is 2.
            dlist.Add(new data("RMSC_RMSBENHOLDING", "SEGMENT", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_RMSBENHOLDING", "CLIENTCD", "VARCHAR2", "12", "A"));
            dlist.Add(new data("RMSC_RMSBENHOLDING", "SYMBOL", "VARCHAR2", "15", "A"));
            dlist.Add(new data("RMSC_RMSBENHOLDING", "QTY", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_RMSBENHOLDING", "VALUE", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_RMSBENHOLDING", "RECTYPE", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_RMSBENHOLDING", "SERIES", "VARCHAR2", "2", "A"));
            dlist.Add(new data("RMSC_RMSBENHOLDING", "BEN_HOLDING", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_RMSBENHOLDING", "NONPOA_DPHOLDING", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_RMSBENHOLDING", "POA_DPHOLDING", "NUMBER", "22,2", "A"));
            // In RMSC_RMSBRANCHMST, NAME, the four ADD columns and PHNOS are each 50 characters,
            // and EMAIL is 250. STAMP is "9,3", three decimals with six digits before the point,
            // so 999999.999 is its largest value.
            dlist.Add(new data("RMSC_RMSBRANCHMST", "CODE", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_RMSBRANCHMST", "NAME", "VARCHAR2", "50", "A"));
            dlist.Add(new data("RMSC_RMSBRANCHMST", "ADD1", "VARCHAR2", "50", "A"));
            dlist.Add(new data("RMSC_RMSBRANCHMST", "ADD2", "VARCHAR2", "50", "A"));
            dlist.Add(new data("RMSC_RMSBRANCHMST", "ADD3", "VARCHAR2", "50", "A"));
            dlist.Add(new data("RMSC_RMSBRANCHMST", "ADD4", "VARCHAR2", "50", "A"));
            dlist.Add(new data("RMSC_RMSBRANCHMST", "PHNOS", "VARCHAR2", "50", "A"));
            dlist.Add(new data("RMSC_RMSBRANCHMST", "STAMP", "NUMBER", "9,3", "A"));
            dlist.Add(new data("RMSC_RMSBRANCHMST", "EMAIL", "VARCHAR2", "250", "A"));
            // In RMSC_RMSDTRNGNETPOS, STRIKEPRICE is "20,4", the widest strike size in the list.
            // OPTIONTYPE is 3 characters, where most trade tables use 2. The four BUY and SELL
            // quantity and value columns are "22,2".
            dlist.Add(new data("RMSC_RMSDTRNGNETPOS", "SEGMENT", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_RMSDTRNGNETPOS", "CLIENTCD", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_RMSDTRNGNETPOS", "SYMBOL", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_RMSDTRNGNETPOS", "EXPIRYDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_RMSDTRNGNETPOS", "STRIKEPRICE", "NUMBER", "20,4", "A"));
            dlist.Add(new data("RMSC_RMSDTRNGNETPOS", "OPTIONTYPE", "VARCHAR2", "3", "A"));
            dlist.Add(new data("RMSC_RMSDTRNGNETPOS", "INSTRUMENT_TYPE", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_RMSDTRNGNETPOS", "BUYQTY", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_RMSDTRNGNETPOS", "SELLQTY", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_RMSDTRNGNETPOS", "BUYVALUE", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_RMSDTRNGNETPOS", "SELLVALUE", "NUMBER", "22,2", "A"));
            // RMSC_RMSPARTYMST has 34 columns. PAR_CODE is 10 characters and PAR_NAME 60. The four
            // PAR_ADD columns and PHNOS are 50 each, like those in RMSC_RMSBRANCHMST. PINCODE is 6
            // characters and SMSSEND 2.
            dlist.Add(new data("RMSC_RMSPARTYMST", "SMSSEND", "VARCHAR2", "2", "A"));
            dlist.Add(new data("RMSC_RMSPARTYMST", "PAR_CODE", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_RMSPARTYMST", "PAR_NAME", "VARCHAR2", "60", "A"));
            dlist.Add(new data("RMSC_RMSPARTYMST", "SHORTNM", "VARCHAR2", "11", "A"));
            dlist.Add(new data("RMSC_RMSPARTYMST", "PAR_ADD1", "VARCHAR2", "50", "A"));
            dlist.Add(new data("RMSC_RMSPARTYMST", "PAR_ADD2", "VARCHAR2", "50", "A"));
            dlist.Add(new data("RMSC_RMSPARTYMST", "PAR_ADD3", "VARCHAR2", "50", "A"));
            dlist.Add(new data("RMSC_RMSPARTYMST", "PAR_ADD4", "VARCHAR2", "50", "A"));
            dlist.Add(new data("RMSC_RMSPARTYMST", "PINCODE", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_RMSPARTYMST", "PHNOS", "VARCHAR2", "50", "A"));
            // MOBILENO and MOBILENOS are both 20 characters, ITAXNO is 15 and EMAILNO 80.
            // BRANCHIND, SUBBRANCHIND and GROUPCLIENT are 10 each.
            dlist.Add(new data("RMSC_RMSPARTYMST", "MOBILENO", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_RMSPARTYMST", "ITAXNO", "VARCHAR2", "15", "A"));
            dlist.Add(new data("RMSC_RMSPARTYMST", "EMAILNO", "VARCHAR2", "80", "A"));
            dlist.Add(new data("RMSC_RMSPARTYMST", "BRANCHIND", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_RMSPARTYMST", "SUBBRANCHIND", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_RMSPARTYMST", "GROUPCLIENT", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_RMSPARTYMST", "DOB", "DATE", " ", "A"));
            // DEPOSIT and COLLATERAL here use "15,2", the same as the unsuffixed pair in
            // RMSC_DEPOSIT, and so does CLEARDEPOSIT further down. DOB and INTRODATE are the
            // table's two DATE columns.
            dlist.Add(new data("RMSC_RMSPARTYMST", "DEPOSIT", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_RMSPARTYMST", "COLLATERAL", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_RMSPARTYMST", "RMSREQ", "VARCHAR2", "1", "A"));
            dlist.Add(new data("RMSC_RMSPARTYMST", "MOBILENOS", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_RMSPARTYMST", "CATG", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_RMSPARTYMST", "REGIONID", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_RMSPARTYMST", "RMTLCODE", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_RMSPARTYMST", "MOVETOFOLDERS", "VARCHAR2", "1", "A"));
            dlist.Add(new data("RMSC_RMSPARTYMST", "REMARKS", "VARCHAR2", "200", "A"));
            dlist.Add(new data("RMSC_RMSPARTYMST", "CLEARDEPOSIT", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_RMSPARTYMST", "INTRODATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_RMSPARTYMST", "GROUPCODE", "VARCHAR2", "50", "A"));
            dlist.Add(new data("RMSC_RMSPARTYMST", "GROUPLEVEL1", "VARCHAR2", "50", "A"));
            dlist.Add(new data("RMSC_RMSPARTYMST", "HIGHRISKCLIENT", "VARCHAR2", "1", "A"));
            // TEMPLATE is 20 characters, the width of TEMPLETID in RMSC_TEMPATEMAPPING.
            // LOSSALLOWED and OPENPOSALLOWED repeat the "22,2" columns of the same names in that
            // table, so values moved between the two tables keep their size.
            dlist.Add(new data("RMSC_RMSPARTYMST", "TEMPLATE", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_RMSPARTYMST", "LOSSALLOWED", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_RMSPARTYMST", "OPENPOSALLOWED", "NUMBER", "22,2", "A"));
            // RMSC_RMSPARTYMST_MAPPING has five columns. Each also appears in RMSC_RMSPARTYMST
            // with the same 10-character width, so a mapping row and a party row hold values of
            // equal length. Changing one width without the other breaks that match.
            dlist.Add(new data("RMSC_RMSPARTYMST_MAPPING", "PAR_CODE", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_RMSPARTYMST_MAPPING", "BRANCHIND", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_RMSPARTYMST_MAPPING", "SUBBRANCHIND", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_RMSPARTYMST_MAPPING", "REGIONID", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_RMSPARTYMST_MAPPING", "RMTLCODE", "VARCHAR2", "10", "A"));
            // RMSC_RMSTRBSE has 25 columns, all prefixed TR_. TR_INSTRUMENT_TYPE, TR_BOOKTYPE and
            // TR_MKTTYPE are "2,0" numbers, at most 99, while the unprefixed trade tables store
            // INSTRUMENT_TYPE as 6 characters of text. TR_QTY is "10,0", up to 9999999999, wider
            // than TRN_QTY at "7,0". TR_SYMBOL is 11 characters.
            dlist.Add(new data("RMSC_RMSTRBSE", "TR_TRDNO", "NUMBER", "16,0", "A"));
            dlist.Add(new data("RMSC_RMSTRBSE", "TR_STATUS", "VARCHAR2", "3", "A"));
            dlist.Add(new data("RMSC_RMSTRBSE", "TR_SYMBOL", "VARCHAR2", "11", "A"));
            dlist.Add(new data("RMSC_RMSTRBSE", "TR_SERIES", "VARCHAR2", "2", "A"));
            dlist.Add(new data("RMSC_RMSTRBSE", "TR_INSTRUMENT_TYPE", "NUMBER", "2,0", "A"));
            dlist.Add(new data("RMSC_RMSTRBSE", "TR_BOOKTYPE", "NUMBER", "2,0", "A"));
            dlist.Add(new data("RMSC_RMSTRBSE", "TR_MKTTYPE", "NUMBER", "2,0", "A"));
            dlist.Add(new data("RMSC_RMSTRBSE", "TR_USERID", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_RMSTRBSE", "TR_BRANCH", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_RMSTRBSE", "TR_QTY", "NUMBER", "10,0", "A"));
            dlist.Add(new data("RMSC_RMSTRBSE", "TR_MKTRATE", "NUMBER", "9,2", "A"));
            dlist.Add(new data("RMSC_RMSTRBSE", "TR_PRO", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_RMSTRBSE", "TR_ORGCLIENTID", "VARCHAR2", "12", "A"));
            dlist.Add(new data("RMSC_RMSTRBSE", "TR_TRDID", "VARCHAR2", "12", "A"));
            dlist.Add(new data("RMSC_RMSTRBSE", "TR_TRNTYPE", "VARCHAR2", "1", "A"));
            dlist.Add(new data("RMSC_RMSTRBSE", "TR_DATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_RMSTRBSE", "TR_TIME", "VARCHAR2", "15", "A"));
            dlist.Add(new data("RMSC_RMSTRBSE", "TR_MODIFYTIME", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_RMSTRBSE", "TR_ORDNO", "NUMBER", "16,0", "A"));
            dlist.Add(new data("RMSC_RMSTRBSE", "TR_ORDTIME", "VARCHAR2", "8", "A"));
            dlist.Add(new data("RMSC_RMSTRBSE", "TR_CTCLTERMID", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_RMSTRBSE", "TR_BROKTYPE", "VARCHAR2", "2", "A"));
            dlist.Add(new data("RMSC_RMSTRBSE", "TR_CLIENTCD", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_RMSTRBSE", "TR_ISINCODE", "VARCHAR2", "12", "A"));
            dlist.Add(new data("RMSC_RMSTRBSE", "TR_SCRIPCD", "VARCHAR2", "6", "A"));
            // RMSC_RMSTRNFO has 33 columns: the 32 of RMSC_LCOTRNMAST, in the order
            // RMSC_FXCOTRNMAST uses, plus BSESCRIPCD of 7 characters. Widths match RMSC_LCOTRNMAST
            // except SYMBOL and ORGCLIENTID, which are 12 here against 10 there, so a 12-character
            // symbol fits only this table.
            dlist.Add(new data("RMSC_RMSTRNFO", "TRADENO", "NUMBER", "8,0", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO", "TRADESTATUS", "VARCHAR2", "2", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO", "INSTRUMENT_TYPE", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO", "SYMBOL", "VARCHAR2", "12", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO", "EXPIRYDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO", "STRIKEPRICE", "NUMBER", "9,2", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO", "OPTIONTYPE", "VARCHAR2", "2", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO", "BOOKTYPE", "VARCHAR2", "2", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO", "BOOKTYPENAME", "VARCHAR2", "3", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO", "MKT_TYPE", "VARCHAR2", "2", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO", "USERID", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO", "BRANCHID", "VARCHAR2", "3", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO", "BUYSELLIND", "VARCHAR2", "1", "A"));
            // TRN_QTY is "7,0", so 9999999 is the largest quantity and 10000000 does not fit.
            // TRADEPRICE and NETPRICE are "9,2", up to 9999999.99.
            dlist.Add(new data("RMSC_RMSTRNFO", "TRN_QTY", "NUMBER", "7,0", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO", "TRADEPRICE", "NUMBER", "9,2", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO", "PRO_CLIENT", "VARCHAR2", "1", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO", "ORGCLIENTID", "VARCHAR2", "12", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO", "TMID", "VARCHAR2", "5", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO", "OPENCLOSFLAG", "VARCHAR2", "5", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO", "REMARKPRO", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO", "TRADE_TIME", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO", "MODIFY_TIME", "VARCHAR2", "8", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO", "ORDERNO", "NUMBER", "16,0", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO", "TRADE_DATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO", "ORDER_TIME", "VARCHAR2", "8", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO", "CTCLTERMID", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO", "SECURITYNAME", "VARCHAR2", "25", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO", "NETPRICE", "NUMBER", "9,2", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO", "CLIENTCODE", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO", "TRN_SOURCE", "VARCHAR2", "5", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO", "CUSTFLAG", "VARCHAR2", "1", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO", "EXCHANGE", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO", "BSESCRIPCD", "VARCHAR2", "7", "A"));
            // RMSC_RMSTRNFO_BACK repeats all 33 RMSC_RMSTRNFO entries with the same names, order,
            // types and widths. Each table has its own entries, so a width changed for
            // RMSC_RMSTRNFO must be changed here too. Otherwise a value that fits one table can be
            // too large for the other when rows move between them.
            dlist.Add(new data("RMSC_RMSTRNFO_BACK", "TRADENO", "NUMBER", "8,0", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO_BACK", "TRADESTATUS", "VARCHAR2", "2", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO_BACK", "INSTRUMENT_TYPE", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO_BACK", "SYMBOL", "VARCHAR2", "12", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO_BACK", "EXPIRYDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO_BACK", "STRIKEPRICE", "NUMBER", "9,2", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO_BACK", "OPTIONTYPE", "VARCHAR2", "2", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO_BACK", "BOOKTYPE", "VARCHAR2", "2", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO_BACK", "BOOKTYPENAME", "VARCHAR2", "3", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO_BACK", "MKT_TYPE", "VARCHAR2", "2", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO_BACK", "USERID", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO_BACK", "BRANCHID", "VARCHAR2", "3", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO_BACK", "BUYSELLIND", "VARCHAR2", "1", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO_BACK", "TRN_QTY", "NUMBER", "7,0", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO_BACK", "TRADEPRICE", "NUMBER", "9,2", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO_BACK", "PRO_CLIENT", "VARCHAR2", "1", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO_BACK", "ORGCLIENTID", "VARCHAR2", "12", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO_BACK", "TMID", "VARCHAR2", "5", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO_BACK", "OPENCLOSFLAG", "VARCHAR2", "5", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO_BACK", "REMARKPRO", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO_BACK", "TRADE_TIME", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO_BACK", "MODIFY_TIME", "VARCHAR2", "8", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO_BACK", "ORDERNO", "NUMBER", "16,0", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO_BACK", "TRADE_DATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO_BACK", "ORDER_TIME", "VARCHAR2", "8", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO_BACK", "CTCLTERMID", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO_BACK", "SECURITYNAME", "VARCHAR2", "25", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO_BACK", "NETPRICE", "NUMBER", "9,2", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO_BACK", "CLIENTCODE", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO_BACK", "TRN_SOURCE", "VARCHAR2", "5", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO_BACK", "CUSTFLAG", "VARCHAR2", "1", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO_BACK", "EXCHANGE", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_RMSTRNFO_BACK", "BSESCRIPCD", "VARCHAR2", "7", "A"));
            // RMSC_RMSTRNSE has 27 columns: the 25 of RMSC_RMSTRBSE plus EXCHANGE (6) and
            // TRN_SOURCE (10). The TR_ columns have the same widths except TR_SYMBOL, which is 12
            // here against 11 there. The list starts from TR_BROKTYPE rather than TR_TRDNO, so the
            // two tables' entries do not line up one to one.
            dlist.Add(new data("RMSC_RMSTRNSE", "TR_BROKTYPE", "VARCHAR2", "2", "A"));
            dlist.Add(new data("RMSC_RMSTRNSE", "TR_CLIENTCD", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_RMSTRNSE", "TR_ISINCODE", "VARCHAR2", "12", "A"));
            dlist.Add(new data("RMSC_RMSTRNSE", "EXCHANGE", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_RMSTRNSE", "TR_SCRIPCD", "VARCHAR2", "6", "A"));
            // TRN_SOURCE is 10 characters here but 5 in RMSC_RMSTRNFO, RMSC_LCOTRNMAST and
            // RMSC_FXCOTRNMAST, so a source of six to ten characters fits only this table.
            dlist.Add(new data("RMSC_RMSTRNSE", "TRN_SOURCE", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_RMSTRNSE", "TR_TRDNO", "NUMBER", "16,0", "A"));
            dlist.Add(new data("RMSC_RMSTRNSE", "TR_STATUS", "VARCHAR2", "3", "A"));
            dlist.Add(new data("RMSC_RMSTRNSE", "TR_SYMBOL", "VARCHAR2", "12", "A"));
            dlist.Add(new data("RMSC_RMSTRNSE", "TR_SERIES", "VARCHAR2", "2", "A"));
            dlist.Add(new data("RMSC_RMSTRNSE", "TR_INSTRUMENT_TYPE", "NUMBER", "2,0", "A"));
            dlist.Add(new data("RMSC_RMSTRNSE", "TR_BOOKTYPE", "NUMBER", "2,0", "A"));
            dlist.Add(new data("RMSC_RMSTRNSE", "TR_MKTTYPE", "NUMBER", "2,0", "A"));
            dlist.Add(new data("RMSC_RMSTRNSE", "TR_USERID", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_RMSTRNSE", "TR_BRANCH", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_RMSTRNSE", "TR_QTY", "NUMBER", "10,0", "A"));
            dlist.Add(new data("RMSC_RMSTRNSE", "TR_MKTRATE", "NUMBER", "9,2", "A"));
            dlist.Add(new data("RMSC_RMSTRNSE", "TR_PRO", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_RMSTRNSE", "TR_ORGCLIENTID", "VARCHAR2", "12", "A"));
            dlist.Add(new data("RMSC_RMSTRNSE", "TR_TRDID", "VARCHAR2", "12", "A"));
            dlist.Add(new data("RMSC_RMSTRNSE", "TR_TRNTYPE", "VARCHAR2", "1", "A"));
            dlist.Add(new data("RMSC_RMSTRNSE", "TR_DATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_RMSTRNSE", "TR_TIME", "VARCHAR2", "15", "A"));
            dlist.Add(new data("RMSC_RMSTRNSE", "TR_MODIFYTIME", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_RMSTRNSE", "TR_ORDNO", "NUMBER", "16,0", "A"));
            dlist.Add(new data("RMSC_RMSTRNSE", "TR_ORDTIME", "VARCHAR2", "8", "A"));
            dlist.Add(new data("RMSC_RMSTRNSE", "TR_CTCLTERMID", "VARCHAR2", "20", "A"));
            // In RMSC_RMS_ALERT, ALERTEXPRESSION is 150 characters and RESETEXPRESSION 175, so a
            // 151- to 175-character text fits the reset column but not ALERTEXPRESSION. ALERTID is
            // "5,0", up to 99999. ENABLED is 2 characters of text here, while RMSC_SEGMENT_INFO
            // holds ENABLED as a "2,0" number.
            dlist.Add(new data("RMSC_RMS_ALERT", "ALERTGROUP", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_RMS_ALERT", "ALERTID", "NUMBER", "5,0", "A"));
            dlist.Add(new data("RMSC_RMS_ALERT", "ALERTEXPRESSION", "VARCHAR2", "150", "A"));
            dlist.Add(new data("RMSC_RMS_ALERT", "ENABLED", "VARCHAR2", "2", "A"));
            dlist.Add(new data("RMSC_RMS_ALERT", "ALERTTYPE", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_RMS_ALERT", "MESSAGE", "VARCHAR2", "500", "A"));
            dlist.Add(new data("RMSC_RMS_ALERT", "RESETEXPRESSION", "VARCHAR2", "175", "A"));
            // RMSC_SEGMENT_INFO has 22 columns. SEGMENT_ID is "5,0" and SEGMENT_NAME is 10
            // characters. EXCHDEPOSIT, EXCHDEPOSIT_NONCASH, LARGETRADE, TIMETOCHECK and
            // MINLIQUIDNETWORTH are "22,2". AWAYFROMMARKET is "10,2", at most 99999999.99.
            dlist.Add(new data("RMSC_SEGMENT_INFO", "PASSWORD2", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_SEGMENT_INFO", "SEGMENT_ID", "NUMBER", "5,0", "A"));
            dlist.Add(new data("RMSC_SEGMENT_INFO", "SEGMENT_NAME", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_SEGMENT_INFO", "ENABLED", "NUMBER", "2,0", "A"));
            dlist.Add(new data("RMSC_SEGMENT_INFO", "EXCHDEPOSIT", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_SEGMENT_INFO", "AWAYFROMMARKET", "NUMBER", "10,2", "A"));
            dlist.Add(new data("RMSC_SEGMENT_INFO", "LARGETRADE", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_SEGMENT_INFO", "EXCHDEPOSIT_NONCASH", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_SEGMENT_INFO", "SEGMENT_TYPE", "VARCHAR2", "5", "A"));
            // STTJOB and STTDEL are "22,8", the only eight-decimal sizes in the list, with 14
            // digits before the point and eight after. 0.00012500 keeps every place, and a ninth
            // decimal is rounded off.
            dlist.Add(new data("RMSC_SEGMENT_INFO", "STTJOB", "NUMBER", "22,8", "A"));
            dlist.Add(new data("RMSC_SEGMENT_INFO", "STTDEL", "NUMBER", "22,8", "A"));
            // SMSOFTRADEREQ, ALERTREQ, EXCHALERT and POSITIONALERT are each 5 characters of text.
            // MEMBERID and PROCODE are 10 characters and FTPUSERID 15.
            dlist.Add(new data("RMSC_SEGMENT_INFO", "SMSOFTRADEREQ", "VARCHAR2", "5", "A"));
            dlist.Add(new data("RMSC_SEGMENT_INFO", "ALERTREQ", "VARCHAR2", "5", "A"));
            dlist.Add(new data("RMSC_SEGMENT_INFO", "DBNAME", "VARCHAR2", "15", "A"));
            dlist.Add(new data("RMSC_SEGMENT_INFO", "TIMETOCHECK", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_SEGMENT_INFO", "MEMBERID", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_SEGMENT_INFO", "FTPUSERID", "VARCHAR2", "15", "A"));
            dlist.Add(new data("RMSC_SEGMENT_INFO", "FTPPASSWORD", "VARCHAR2", "15", "A"));
            dlist.Add(new data("RMSC_SEGMENT_INFO", "MINLIQUIDNETWORTH", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_SEGMENT_INFO", "PROCODE", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_SEGMENT_INFO", "EXCHALERT", "VARCHAR2", "5", "A"));
            dlist.Add(new data("RMSC_SEGMENT_INFO", "POSITIONALERT", "VARCHAR2", "5", "A"));
            // RMSC_SHAREMST has two columns, ISINCODE at 13 and SCRIPNAME at 50. These are the
            // same sizes as those columns in RMSC_SPANBSERATE, RMSC_SPANNSERATE and
            // RMSC_SPANMCXRATE.
            dlist.Add(new data("RMSC_SHAREMST", "ISINCODE", "VARCHAR2", "13", "A"));
            dlist.Add(new data("RMSC_SHAREMST", "SCRIPNAME", "VARCHAR2", "50", "A"));
            // RMSC_SPANBFORATEP has the same two columns and sizes as RMSC_SPANBSERATEP: SCRIPCD
            // of 8 characters and LTP "15,2".
            dlist.Add(new data("RMSC_SPANBFORATEP", "SCRIPCD", "VARCHAR2", "8", "A"));
            dlist.Add(new data("RMSC_SPANBFORATEP", "LTP", "NUMBER", "15,2", "A"));
            // RMSC_SPANBSERATE has 24 columns. TOKEN is "8,0", one digit more than the "7,0" TOKEN
            // of RMSC_SPANNSERATE and RMSC_SPANMCXRATE. SCRIPCD is 8 characters against 6 there.
            // ISSUEDCAPITAL is "15,0" and VOLTRADED "22,0", both whole numbers.
            dlist.Add(new data("RMSC_SPANBSERATE", "TOKEN", "NUMBER", "8,0", "A"));
            dlist.Add(new data("RMSC_SPANBSERATE", "SYMBOL", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_SPANBSERATE", "SERIES", "VARCHAR2", "3", "A"));
            dlist.Add(new data("RMSC_SPANBSERATE", "ISSUEDCAPITAL", "NUMBER", "15,0", "A"));
            dlist.Add(new data("RMSC_SPANBSERATE", "SCRIPNAME", "VARCHAR2", "50", "A"));
            // FACEVALUE is "15,2" here but "7,0" in RMSC_SPANNSERATE and RMSC_SPANMCXRATE. A face
            // value of 2.50 keeps its decimals only in this table and would be rounded to 3 in the
            // others.
            dlist.Add(new data("RMSC_SPANBSERATE", "FACEVALUE", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_SPANBSERATE", "ISINCODE", "VARCHAR2", "13", "A"));
            dlist.Add(new data("RMSC_SPANBSERATE", "VOLTRADED", "NUMBER", "22,0", "A"));
            dlist.Add(new data("RMSC_SPANBSERATE", "SCRIPCD", "VARCHAR2", "8", "A"));
            dlist.Add(new data("RMSC_SPANBSERATE", "LTP", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_SPANBSERATE", "IMPORTTIME", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_SPANBSERATE", "ACTIVE", "VARCHAR2", "1", "A"));
            // INSTRUMENT_TYPE is 7 characters of text and FOSYMBOL 20. STRIKEPRICE is "15,4" and
            // OPTION_TYPE 3 characters. These columns have no counterpart in RMSC_SPANNSERATE,
            // which holds INSTRUMENTTYPE, without the underscore, as a "2,0" number.
            dlist.Add(new data("RMSC_SPANBSERATE", "INSTRUMENT_TYPE", "VARCHAR2", "7", "A"));
            dlist.Add(new data("RMSC_SPANBSERATE", "FOSYMBOL", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_SPANBSERATE", "EXPIRYDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_SPANBSERATE", "STRIKEPRICE", "NUMBER", "15,4", "A"));
            dlist.Add(new data("RMSC_SPANBSERATE", "OPTION_TYPE", "VARCHAR2", "3", "A"));
            dlist.Add(new data("RMSC_SPANBSERATE", "GROUPCD", "VARCHAR2", "3", "A"));
            dlist.Add(new data("RMSC_SPANBSERATE", "VARMARGIN", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_SPANBSERATE", "PRECLOSEPRICE", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_SPANBSERATE", "LOTSIZE", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_SPANBSERATE", "LOWERPRICEBAND", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_SPANBSERATE", "UPPERPRICEBAND", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_SPANBSERATE", "WDATE", "DATE", " ", "A"));
            // In RMSC_SPANBSERATEP, SCRIPCD at 8 characters and LTP at "15,2" match the same
            // columns in RMSC_SPANBSERATE. A row of that table therefore reduces to these two
            // columns without any change in size.
            dlist.Add(new data("RMSC_SPANBSERATEP", "SCRIPCD", "VARCHAR2", "8", "A"));
            dlist.Add(new data("RMSC_SPANBSERATEP", "LTP", "NUMBER", "15,2", "A"));
            // RMSC_SPANFORATE has 22 columns. TOKEN, ASSET_TOKEN and CA_OLD_TOKEN are "7,0", up to
            // 9999999, and RIGHTSBONUS is "2,0". BC_DATE_START, BC_DATE_END and RECORD_DATE join
            // EXPIRYDATE as the DATE columns. MIN_SPREAD is "7,2", up to 99999.99, and VOLTRADED
            // is "12,0".
            dlist.Add(new data("RMSC_SPANFORATE", "TOKEN", "NUMBER", "7,0", "A"));
            dlist.Add(new data("RMSC_SPANFORATE", "ASSET_TOKEN", "NUMBER", "7,0", "A"));
            dlist.Add(new data("RMSC_SPANFORATE", "INSTRUMENT_TYPE", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_SPANFORATE", "SYMBOL", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_SPANFORATE", "EXPIRYDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_SPANFORATE", "STRIKEPRICE", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_SPANFORATE", "OPTION_TYPE", "VARCHAR2", "2", "A"));
            dlist.Add(new data("RMSC_SPANFORATE", "MINIMUM_LOT_SIZE", "NUMBER", "7,0", "A"));
            dlist.Add(new data("RMSC_SPANFORATE", "MIN_SPREAD", "NUMBER", "7,2", "A"));
            dlist.Add(new data("RMSC_SPANFORATE", "LOW_PRICE_RANGE", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_SPANFORATE", "HIGH_PRICE_RANGE", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_SPANFORATE", "BC_DATE_START", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_SPANFORATE", "BC_DATE_END", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_SPANFORATE", "RECORD_DATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_SPANFORATE", "CA_OLD_TOKEN", "NUMBER", "7,0", "A"));
            dlist.Add(new data("RMSC_SPANFORATE", "RIGHTSBONUS", "NUMBER", "2,0", "A"));
            dlist.Add(new data("RMSC_SPANFORATE", "ASSET_SYMBOL", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_SPANFORATE", "BASE_PRICE", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_SPANFORATE", "IMPORTTIME", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_SPANFORATE", "LTP", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_SPANFORATE", "VOLTRADED", "NUMBER", "12,0", "A"));
            dlist.Add(new data("RMSC_SPANFORATE", "PRECLOSEPRICE", "NUMBER", "22,2", "A"));
            // RMSC_SPANFORATEP has seven columns. STRIKEPRICE and LTP are "15,2", as in
            // RMSC_SPANFORATE. OI, which RMSC_SPANFORATE does not have, is "22,2".
            dlist.Add(new data("RMSC_SPANFORATEP", "INSTRUMENT_TYPE", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_SPANFORATEP", "SYMBOL", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_SPANFORATEP", "EXPIRYDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_SPANFORATEP", "STRIKEPRICE", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_SPANFORATEP", "OPTION_TYPE", "VARCHAR2", "2", "A"));
            dlist.Add(new data("RMSC_SPANFORATEP", "LTP", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_SPANFORATEP", "OI", "NUMBER", "22,2", "A"));
            // RMSC_SPANMCXRATE has 17 columns: the RMSC_SPANNSERATE set without WDATE, at the same
            // sizes except PRECLOSEPRICE. PRECLOSEPRICE is "8,2" here, leaving six digits before
            // the point, so 999999.99 fits and 1000000 does not. The "22,2" in RMSC_SPANNSERATE
            // allows 20 digits.
            dlist.Add(new data("RMSC_SPANMCXRATE", "TOKEN", "NUMBER", "7,0", "A"));
            dlist.Add(new data("RMSC_SPANMCXRATE", "SYMBOL", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_SPANMCXRATE", "SERIES", "VARCHAR2", "3", "A"));
            dlist.Add(new data("RMSC_SPANMCXRATE", "INSTRUMENTTYPE", "NUMBER", "2,0", "A"));
            dlist.Add(new data("RMSC_SPANMCXRATE", "ISSUEDCAPITAL", "NUMBER", "15,0", "A"));
            dlist.Add(new data("RMSC_SPANMCXRATE", "SCRIPNAME", "VARCHAR2", "50", "A"));
            dlist.Add(new data("RMSC_SPANMCXRATE", "FACEVALUE", "NUMBER", "7,0", "A"));
            dlist.Add(new data("RMSC_SPANMCXRATE", "ISINCODE", "VARCHAR2", "13", "A"));
            dlist.Add(new data("RMSC_SPANMCXRATE", "VOLTRADED", "NUMBER", "22,0", "A"));
            dlist.Add(new data("RMSC_SPANMCXRATE", "SCRIPCD", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_SPANMCXRATE", "LTP", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_SPANMCXRATE", "IMPORTTIME", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_SPANMCXRATE", "ACTIVE", "VARCHAR2", "1", "A"));
            dlist.Add(new data("RMSC_SPANMCXRATE", "VARMARGIN", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_SPANMCXRATE", "PRECLOSEPRICE", "NUMBER", "8,2", "A"));
            dlist.Add(new data("RMSC_SPANMCXRATE", "LOWERPRICEBAND", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_SPANMCXRATE", "UPPERPRICEBAND", "NUMBER", "22,2", "A"));
            // RMSC_SPANMCXRATEP has SYMBOL 20 and SERIES 3, as in RMSC_SPANNSERATEP, but LTP is
            // "12,4". 123.4567 keeps four decimals here, while the "15,2" in RMSC_SPANNSERATEP
            // would store 123.46.
            dlist.Add(new data("RMSC_SPANMCXRATEP", "SYMBOL", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_SPANMCXRATEP", "SERIES", "VARCHAR2", "3", "A"));
            dlist.Add(new data("RMSC_SPANMCXRATEP", "LTP", "NUMBER", "12,4", "A"));
            // RMSC_SPANMFORATE repeats RMSC_SPANFORATE entry for entry: all 22 columns, with the
            // same order, types and sizes. Each table has its own entries, so a size change has to
            // be made in both places to keep them equal.
            dlist.Add(new data("RMSC_SPANMFORATE", "TOKEN", "NUMBER", "7,0", "A"));
            dlist.Add(new data("RMSC_SPANMFORATE", "ASSET_TOKEN", "NUMBER", "7,0", "A"));
            dlist.Add(new data("RMSC_SPANMFORATE", "INSTRUMENT_TYPE", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_SPANMFORATE", "SYMBOL", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_SPANMFORATE", "EXPIRYDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_SPANMFORATE", "STRIKEPRICE", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_SPANMFORATE", "OPTION_TYPE", "VARCHAR2", "2", "A"));
            dlist.Add(new data("RMSC_SPANMFORATE", "MINIMUM_LOT_SIZE", "NUMBER", "7,0", "A"));
            dlist.Add(new data("RMSC_SPANMFORATE", "MIN_SPREAD", "NUMBER", "7,2", "A"));
            dlist.Add(new data("RMSC_SPANMFORATE", "LOW_PRICE_RANGE", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_SPANMFORATE", "HIGH_PRICE_RANGE", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_SPANMFORATE", "BC_DATE_START", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_SPANMFORATE", "BC_DATE_END", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_SPANMFORATE", "RECORD_DATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_SPANMFORATE", "CA_OLD_TOKEN", "NUMBER", "7,0", "A"));
            dlist.Add(new data("RMSC_SPANMFORATE", "RIGHTSBONUS", "NUMBER", "2,0", "A"));
            dlist.Add(new data("RMSC_SPANMFORATE", "ASSET_SYMBOL", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_SPANMFORATE", "BASE_PRICE", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_SPANMFORATE", "IMPORTTIME", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_SPANMFORATE", "LTP", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_SPANMFORATE", "VOLTRADED", "NUMBER", "12,0", "A"));
            dlist.Add(new data("RMSC_SPANMFORATE", "PRECLOSEPRICE", "NUMBER", "22,2", "A"));
            // RMSC_SPANMFORATEP has six columns. Unlike RMSC_SPANFORATEP, it has no OI, lists
            // SYMBOL before INSTRUMENT_TYPE, and gives LTP "12,4" instead of "15,2". It keeps two
            // more decimals but allows only eight digits before the point.
            dlist.Add(new data("RMSC_SPANMFORATEP", "SYMBOL", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_SPANMFORATEP", "INSTRUMENT_TYPE", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_SPANMFORATEP", "EXPIRYDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_SPANMFORATEP", "STRIKEPRICE", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_SPANMFORATEP", "OPTION_TYPE", "VARCHAR2", "2", "A"));
            dlist.Add(new data("RMSC_SPANMFORATEP", "LTP", "NUMBER", "12,4", "A"));
            // RMSC_SPANNSERATE has 18 columns. INSTRUMENTTYPE is a "2,0" number, at most 99, and
            // SCRIPCD is 6 characters. PRECLOSEPRICE, LOWERPRICEBAND and UPPERPRICEBAND are
            // "22,2". WDATE closes the list as the table's only DATE column.
            dlist.Add(new data("RMSC_SPANNSERATE", "TOKEN", "NUMBER", "7,0", "A"));
            dlist.Add(new data("RMSC_SPANNSERATE", "SYMBOL", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_SPANNSERATE", "SERIES", "VARCHAR2", "3", "A"));
            dlist.Add(new data("RMSC_SPANNSERATE", "INSTRUMENTTYPE", "NUMBER", "2,0", "A"));
            dlist.Add(new data("RMSC_SPANNSERATE", "ISSUEDCAPITAL", "NUMBER", "15,0", "A"));
            dlist.Add(new data("RMSC_SPANNSERATE", "SCRIPNAME", "VARCHAR2", "50", "A"));
            dlist.Add(new data("RMSC_SPANNSERATE", "FACEVALUE", "NUMBER", "7,0", "A"));
            dlist.Add(new data("RMSC_SPANNSERATE", "ISINCODE", "VARCHAR2", "13", "A"));
            dlist.Add(new data("RMSC_SPANNSERATE", "VOLTRADED", "NUMBER", "22,0", "A"));
            dlist.Add(new data("RMSC_SPANNSERATE", "SCRIPCD", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_SPANNSERATE", "LTP", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_SPANNSERATE", "IMPORTTIME", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_SPANNSERATE", "ACTIVE", "VARCHAR2", "1", "A"));
            dlist.Add(new data("RMSC_SPANNSERATE", "VARMARGIN", "NUMBER", "15,2", "A"));
            dlist.Add(new data("RMSC_SPANNSERATE", "PRECLOSEPRICE", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_SPANNSERATE", "LOWERPRICEBAND", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_SPANNSERATE", "UPPERPRICEBAND", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_SPANNSERATE", "WDATE", "DATE", " ", "A"));
            // RMSC_SPANNSERATEP has three columns, SYMBOL 20, SERIES 3 and LTP "15,2", all
            // matching the same columns in RMSC_SPANNSERATE.
            dlist.Add(new data("RMSC_SPANNSERATEP", "SYMBOL", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_SPANNSERATEP", "SERIES", "VARCHAR2", "3", "A"));
            dlist.Add(new data("RMSC_SPANNSERATEP", "LTP", "NUMBER", "15,2", "A"));
            // RMSC_SPANRATEBSECD has 35 columns with the same names, types and sizes as
            // RMSC_SPANRATEMCX. Its list starts at PRICEUNIT, and the columns TOKEN through
            // MULTIDENO come last. QTY is 10 characters of text while MKTLOT is a "12,2" number,
            // so QTY holds a quantity as text such as "100" rather than as a number.
            dlist.Add(new data("RMSC_SPANRATEBSECD", "PRICEUNIT", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_SPANRATEBSECD", "QTY", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_SPANRATEBSECD", "MKTLOT", "NUMBER", "12,2", "A"));
            dlist.Add(new data("RMSC_SPANRATEBSECD", "EXCHANGE", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_SPANRATEBSECD", "COMULTIPLIER", "NUMBER", "14,9", "A"));
            dlist.Add(new data("RMSC_SPANRATEBSECD", "CONTRACT_ASSET", "VARCHAR2", "15", "A"));
            // PRICE_NUM, PRICE_MULTI, PRICE_DENO, GENERAL_NUM, GENERAL_DENO and the three LOT
            // columns share "20,4", sixteen digits before the point and four after. COMULTIPLIER
            // is "14,9", DECIMAL_LOCATOR "8,2" and DELV_WEIGHT "14,2".
            dlist.Add(new data("RMSC_SPANRATEBSECD", "PRICE_NUM", "NUMBER", "20,4", "A"));
            dlist.Add(new data("RMSC_SPANRATEBSECD", "PRICE_MULTI", "NUMBER", "20,4", "A"));
            dlist.Add(new data("RMSC_SPANRATEBSECD", "PRICE_DENO", "NUMBER", "20,4", "A"));
            dlist.Add(new data("RMSC_SPANRATEBSECD", "GENERAL_NUM", "NUMBER", "20,4", "A"));
            dlist.Add(new data("RMSC_SPANRATEBSECD", "GENERAL_DENO", "NUMBER", "20,4", "A"));
            // The four tender and delivery DATE columns sit between the price and lot figures.
            // Together with EXPIRYDATE, they make five DATE columns in this table, each with the
            // single-space size.
            dlist.Add(new data("RMSC_SPANRATEBSECD", "TENDERSTARTDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_SPANRATEBSECD", "TENDERENDDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_SPANRATEBSECD", "DELIVERYSTARTDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_SPANRATEBSECD", "DELIVERYENDDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_SPANRATEBSECD", "LOT_NUM", "NUMBER", "20,4", "A"));
            dlist.Add(new data("RMSC_SPANRATEBSECD", "LOT_DENO", "NUMBER", "20,4", "A"));
            dlist.Add(new data("RMSC_SPANRATEBSECD", "LOT_MULTI", "NUMBER", "20,4", "A"));
            dlist.Add(new data("RMSC_SPANRATEBSECD", "DECIMAL_LOCATOR", "NUMBER", "8,2", "A"));
            dlist.Add(new data("RMSC_SPANRATEBSECD", "DELV_WEIGHT", "NUMBER", "14,2", "A"));
            dlist.Add(new data("RMSC_SPANRATEBSECD", "DELV_UNIT", "VARCHAR2", "5", "A"));
            // LTP here is "15,4", with eleven digits before the point and four after. In this
            // group of tables, TOKEN and ASSET_TOKEN are "22,2", while RMSC_SPANFORATE keeps them
            // as "7,0" whole numbers.
            dlist.Add(new data("RMSC_SPANRATEBSECD", "LTP", "NUMBER", "15,4", "A"));
            dlist.Add(new data("RMSC_SPANRATEBSECD", "IMPORTTIME", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_SPANRATEBSECD", "VOLTRADED", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_SPANRATEBSECD", "PRECLOSEPRICE", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_SPANRATEBSECD", "TOKEN", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_SPANRATEBSECD", "ASSET_TOKEN", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_SPANRATEBSECD", "INSTRUMENT_TYPE", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_SPANRATEBSECD", "SYMBOL", "VARCHAR2", "15", "A"));
            dlist.Add(new data("RMSC_SPANRATEBSECD", "EXPIRYDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_SPANRATEBSECD", "CONTNAME", "VARCHAR2", "30", "A"));
            dlist.Add(new data("RMSC_SPANRATEBSECD", "STRIKEPRICE", "NUMBER", "9,2", "A"));
            dlist.Add(new data("RMSC_SPANRATEBSECD", "OPTIONTYPE", "VARCHAR2", "2", "A"));
            // MULTINUM and MULTIDENO are "9,0" whole numbers, up to 999999999 each.
            dlist.Add(new data("RMSC_SPANRATEBSECD", "MULTINUM", "NUMBER", "9,0", "A"));
            dlist.Add(new data("RMSC_SPANRATEBSECD", "MULTIDENO", "NUMBER", "9,0", "A"));
            // RMSC_SPANRATECDP has seven columns. STRIKEPRICE is "12,4" and LTP "22,4", eighteen
            // digits before the point and four after. EXCHANGE is 5 characters here, one fewer
            // than in most tables.
            dlist.Add(new data("RMSC_SPANRATECDP", "INSTRUMENT_TYPE", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_SPANRATECDP", "SYMBOL", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_SPANRATECDP", "EXPIRYDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_SPANRATECDP", "STRIKEPRICE", "NUMBER", "12,4", "A"));
            dlist.Add(new data("RMSC_SPANRATECDP", "OPTIONTYPE", "VARCHAR2", "2", "A"));
            dlist.Add(new data("RMSC_SPANRATECDP", "LTP", "NUMBER", "22,4", "A"));
            dlist.Add(new data("RMSC_SPANRATECDP", "EXCHANGE", "VARCHAR2", "5", "A"));
            // RMSC_SPANRATECOMP has the same seven columns, order and sizes as RMSC_SPANRATECDP,
            // except that STRIKEPRICE is "9,2" here. A strike of 82.1250 therefore loses two
            // decimals and is stored as 82.13.
            dlist.Add(new data("RMSC_SPANRATECOMP", "INSTRUMENT_TYPE", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_SPANRATECOMP", "SYMBOL", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_SPANRATECOMP", "EXPIRYDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_SPANRATECOMP", "STRIKEPRICE", "NUMBER", "9,2", "A"));
            dlist.Add(new data("RMSC_SPANRATECOMP", "OPTIONTYPE", "VARCHAR2", "2", "A"));
            dlist.Add(new data("RMSC_SPANRATECOMP", "LTP", "NUMBER", "22,4", "A"));
            dlist.Add(new data("RMSC_SPANRATECOMP", "EXCHANGE", "VARCHAR2", "5", "A"));
            // RMSC_SPANRATEMCX has 35 columns. It opens with TOKEN and ASSET_TOKEN as "22,2", then
            // the contract fields CONTNAME (30), STRIKEPRICE "9,2" and OPTIONTYPE (2). The sibling
            // tables below are described by how they differ from it.
            dlist.Add(new data("RMSC_SPANRATEMCX", "TOKEN", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCX", "ASSET_TOKEN", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCX", "INSTRUMENT_TYPE", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCX", "SYMBOL", "VARCHAR2", "15", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCX", "EXPIRYDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCX", "CONTNAME", "VARCHAR2", "30", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCX", "STRIKEPRICE", "NUMBER", "9,2", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCX", "OPTIONTYPE", "VARCHAR2", "2", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCX", "MULTINUM", "NUMBER", "9,0", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCX", "MULTIDENO", "NUMBER", "9,0", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCX", "PRICEUNIT", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCX", "QTY", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCX", "MKTLOT", "NUMBER", "12,2", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCX", "EXCHANGE", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCX", "COMULTIPLIER", "NUMBER", "14,9", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCX", "CONTRACT_ASSET", "VARCHAR2", "15", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCX", "PRICE_NUM", "NUMBER", "20,4", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCX", "PRICE_MULTI", "NUMBER", "20,4", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCX", "PRICE_DENO", "NUMBER", "20,4", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCX", "GENERAL_NUM", "NUMBER", "20,4", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCX", "GENERAL_DENO", "NUMBER", "20,4", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCX", "TENDERSTARTDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCX", "TENDERENDDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCX", "DELIVERYSTARTDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCX", "DELIVERYENDDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCX", "LOT_NUM", "NUMBER", "20,4", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCX", "LOT_DENO", "NUMBER", "20,4", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCX", "LOT_MULTI", "NUMBER", "20,4", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCX", "DECIMAL_LOCATOR", "NUMBER", "8,2", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCX", "DELV_WEIGHT", "NUMBER", "14,2", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCX", "DELV_UNIT", "VARCHAR2", "5", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCX", "LTP", "NUMBER", "15,4", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCX", "IMPORTTIME", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCX", "VOLTRADED", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCX", "PRECLOSEPRICE", "NUMBER", "22,2", "A"));
            // RMSC_SPANRATEMCXSX repeats all 35 RMSC_SPANRATEMCX entries with identical names,
            // order, types and sizes. Nothing links the two sets, so both need the same edit to
            // stay alike.
            dlist.Add(new data("RMSC_SPANRATEMCXSX", "TOKEN", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCXSX", "ASSET_TOKEN", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCXSX", "INSTRUMENT_TYPE", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCXSX", "SYMBOL", "VARCHAR2", "15", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCXSX", "EXPIRYDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCXSX", "CONTNAME", "VARCHAR2", "30", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCXSX", "STRIKEPRICE", "NUMBER", "9,2", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCXSX", "OPTIONTYPE", "VARCHAR2", "2", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCXSX", "MULTINUM", "NUMBER", "9,0", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCXSX", "MULTIDENO", "NUMBER", "9,0", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCXSX", "PRICEUNIT", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCXSX", "QTY", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCXSX", "MKTLOT", "NUMBER", "12,2", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCXSX", "EXCHANGE", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCXSX", "COMULTIPLIER", "NUMBER", "14,9", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCXSX", "CONTRACT_ASSET", "VARCHAR2", "15", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCXSX", "PRICE_NUM", "NUMBER", "20,4", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCXSX", "PRICE_MULTI", "NUMBER", "20,4", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCXSX", "PRICE_DENO", "NUMBER", "20,4", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCXSX", "GENERAL_NUM", "NUMBER", "20,4", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCXSX", "GENERAL_DENO", "NUMBER", "20,4", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCXSX", "TENDERSTARTDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCXSX", "TENDERENDDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCXSX", "DELIVERYSTARTDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCXSX", "DELIVERYENDDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCXSX", "LOT_NUM", "NUMBER", "20,4", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCXSX", "LOT_DENO", "NUMBER", "20,4", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCXSX", "LOT_MULTI", "NUMBER", "20,4", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCXSX", "DECIMAL_LOCATOR", "NUMBER", "8,2", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCXSX", "DELV_WEIGHT", "NUMBER", "14,2", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCXSX", "DELV_UNIT", "VARCHAR2", "5", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCXSX", "LTP", "NUMBER", "15,4", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCXSX", "IMPORTTIME", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCXSX", "VOLTRADED", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_SPANRATEMCXSX", "PRECLOSEPRICE", "NUMBER", "22,2", "A"));
            // RMSC_SPANRATENCDEX has the same 35 column names as RMSC_SPANRATEMCX, starting at
            // SYMBOL and ending with TOKEN, ASSET_TOKEN and INSTRUMENT_TYPE. MKTLOT is "7,2" here,
            // up to 99999.99, against 9999999999.99 for "12,2". A market lot of 100000 fits the
            // other tables but not this one.
            dlist.Add(new data("RMSC_SPANRATENCDEX", "SYMBOL", "VARCHAR2", "15", "A"));
            dlist.Add(new data("RMSC_SPANRATENCDEX", "EXPIRYDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_SPANRATENCDEX", "CONTNAME", "VARCHAR2", "30", "A"));
            dlist.Add(new data("RMSC_SPANRATENCDEX", "STRIKEPRICE", "NUMBER", "9,2", "A"));
            dlist.Add(new data("RMSC_SPANRATENCDEX", "OPTIONTYPE", "VARCHAR2", "2", "A"));
            dlist.Add(new data("RMSC_SPANRATENCDEX", "MULTINUM", "NUMBER", "9,0", "A"));
            dlist.Add(new data("RMSC_SPANRATENCDEX", "MULTIDENO", "NUMBER", "9,0", "A"));
            dlist.Add(new data("RMSC_SPANRATENCDEX", "PRICEUNIT", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_SPANRATENCDEX", "QTY", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_SPANRATENCDEX", "MKTLOT", "NUMBER", "7,2", "A"));
            dlist.Add(new data("RMSC_SPANRATENCDEX", "EXCHANGE", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_SPANRATENCDEX", "COMULTIPLIER", "NUMBER", "14,9", "A"));
            dlist.Add(new data("RMSC_SPANRATENCDEX", "CONTRACT_ASSET", "VARCHAR2", "15", "A"));
            dlist.Add(new data("RMSC_SPANRATENCDEX", "PRICE_NUM", "NUMBER", "20,4", "A"));
            dlist.Add(new data("RMSC_SPANRATENCDEX", "PRICE_MULTI", "NUMBER", "20,4", "A"));
            dlist.Add(new data("RMSC_SPANRATENCDEX", "PRICE_DENO", "NUMBER", "20,4", "A"));
            dlist.Add(new data("RMSC_SPANRATENCDEX", "GENERAL_NUM", "NUMBER", "20,4", "A"));
            dlist.Add(new data("RMSC_SPANRATENCDEX", "GENERAL_DENO", "NUMBER", "20,4", "A"));
            dlist.Add(new data("RMSC_SPANRATENCDEX", "TENDERSTARTDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_SPANRATENCDEX", "TENDERENDDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_SPANRATENCDEX", "DELIVERYSTARTDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_SPANRATENCDEX", "DELIVERYENDDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_SPANRATENCDEX", "LOT_NUM", "NUMBER", "20,4", "A"));
            dlist.Add(new data("RMSC_SPANRATENCDEX", "LOT_DENO", "NUMBER", "20,4", "A"));
            dlist.Add(new data("RMSC_SPANRATENCDEX", "LOT_MULTI", "NUMBER", "20,4", "A"));
            dlist.Add(new data("RMSC_SPANRATENCDEX", "DECIMAL_LOCATOR", "NUMBER", "8,2", "A"));
            dlist.Add(new data("RMSC_SPANRATENCDEX", "DELV_WEIGHT", "NUMBER", "14,2", "A"));
            // DELV_UNIT is 15 characters here, while the other tables in this group give it 5.
            dlist.Add(new data("RMSC_SPANRATENCDEX", "DELV_UNIT", "VARCHAR2", "15", "A"));
            dlist.Add(new data("RMSC_SPANRATENCDEX", "LTP", "NUMBER", "15,4", "A"));
            dlist.Add(new data("RMSC_SPANRATENCDEX", "IMPORTTIME", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_SPANRATENCDEX", "VOLTRADED", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_SPANRATENCDEX", "PRECLOSEPRICE", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_SPANRATENCDEX", "TOKEN", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_SPANRATENCDEX", "ASSET_TOKEN", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_SPANRATENCDEX", "INSTRUMENT_TYPE", "VARCHAR2", "6", "A"));
            // RMSC_SPANRATENSECD follows RMSC_SPANRATEMCX in order and size except for
            // STRIKEPRICE, which is "12,4" instead of "9,2". Strikes here keep four decimals and
            // may have eight digits before the point.
            dlist.Add(new data("RMSC_SPANRATENSECD", "TOKEN", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_SPANRATENSECD", "ASSET_TOKEN", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_SPANRATENSECD", "INSTRUMENT_TYPE", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_SPANRATENSECD", "SYMBOL", "VARCHAR2", "15", "A"));
            dlist.Add(new data("RMSC_SPANRATENSECD", "EXPIRYDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_SPANRATENSECD", "CONTNAME", "VARCHAR2", "30", "A"));
            dlist.Add(new data("RMSC_SPANRATENSECD", "STRIKEPRICE", "NUMBER", "12,4", "A"));
            dlist.Add(new data("RMSC_SPANRATENSECD", "OPTIONTYPE", "VARCHAR2", "2", "A"));
            dlist.Add(new data("RMSC_SPANRATENSECD", "MULTINUM", "NUMBER", "9,0", "A"));
            dlist.Add(new data("RMSC_SPANRATENSECD", "MULTIDENO", "NUMBER", "9,0", "A"));
            dlist.Add(new data("RMSC_SPANRATENSECD", "PRICEUNIT", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_SPANRATENSECD", "QTY", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_SPANRATENSECD", "MKTLOT", "NUMBER", "12,2", "A"));
            dlist.Add(new data("RMSC_SPANRATENSECD", "EXCHANGE", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_SPANRATENSECD", "COMULTIPLIER", "NUMBER", "14,9", "A"));
            dlist.Add(new data("RMSC_SPANRATENSECD", "CONTRACT_ASSET", "VARCHAR2", "15", "A"));
            dlist.Add(new data("RMSC_SPANRATENSECD", "PRICE_NUM", "NUMBER", "20,4", "A"));
            dlist.Add(new data("RMSC_SPANRATENSECD", "PRICE_MULTI", "NUMBER", "20,4", "A"));
            dlist.Add(new data("RMSC_SPANRATENSECD", "PRICE_DENO", "NUMBER", "20,4", "A"));
            dlist.Add(new data("RMSC_SPANRATENSECD", "GENERAL_NUM", "NUMBER", "20,4", "A"));
            dlist.Add(new data("RMSC_SPANRATENSECD", "GENERAL_DENO", "NUMBER", "20,4", "A"));
            dlist.Add(new data("RMSC_SPANRATENSECD", "TENDERSTARTDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_SPANRATENSECD", "TENDERENDDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_SPANRATENSECD", "DELIVERYSTARTDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_SPANRATENSECD", "DELIVERYENDDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_SPANRATENSECD", "LOT_NUM", "NUMBER", "20,4", "A"));
            dlist.Add(new data("RMSC_SPANRATENSECD", "LOT_DENO", "NUMBER", "20,4", "A"));
            dlist.Add(new data("RMSC_SPANRATENSECD", "LOT_MULTI", "NUMBER", "20,4", "A"));
            dlist.Add(new data("RMSC_SPANRATENSECD", "DECIMAL_LOCATOR", "NUMBER", "8,2", "A"));
            dlist.Add(new data("RMSC_SPANRATENSECD", "DELV_WEIGHT", "NUMBER", "14,2", "A"));
            dlist.Add(new data("RMSC_SPANRATENSECD", "DELV_UNIT", "VARCHAR2", "5", "A"));
            dlist.Add(new data("RMSC_SPANRATENSECD", "LTP", "NUMBER", "15,4", "A"));
            dlist.Add(new data("RMSC_SPANRATENSECD", "IMPORTTIME", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_SPANRATENSECD", "VOLTRADED", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_SPANRATENSECD", "PRECLOSEPRICE", "NUMBER", "22,2", "A"));
            // In RMSC_TEMPATEMAPPING, CLIENTCD is 15 characters and TEMPLETID 20. LOSSALLOWED,
            // OPENPOSALLOWED and DEP1 to DEP3 are "22,2" numbers, while ALERT is 22 characters of
            // text rather than a number.
            dlist.Add(new data("RMSC_TEMPATEMAPPING", "CLIENTCD", "VARCHAR2", "15", "A"));
            dlist.Add(new data("RMSC_TEMPATEMAPPING", "TEMPLETID", "VARCHAR2", "20", "A"));
            dlist.Add(new data("RMSC_TEMPATEMAPPING", "LOSSALLOWED", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_TEMPATEMAPPING", "OPENPOSALLOWED", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_TEMPATEMAPPING", "ALERT", "VARCHAR2", "22", "A"));
            dlist.Add(new data("RMSC_TEMPATEMAPPING", "DEP1", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_TEMPATEMAPPING", "DEP2", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_TEMPATEMAPPING", "DEP3", "NUMBER", "22,2", "A"));
            // RMSC_USERFILE has 18 columns. USERID is 8 characters, narrower than USERID in
            // RMSC_USERSECURITY (15) and RMSC_FILE_DETAIL (20), so an id longer than 8 fits those
            // tables but not this one. SECURITY and SECURITYFO are the widest columns in the list,
            // at 2000 characters each.
            dlist.Add(new data("RMSC_USERFILE", "USERID", "VARCHAR2", "8", "A"));
            dlist.Add(new data("RMSC_USERFILE", "USERNAME", "VARCHAR2", "30", "A"));
            dlist.Add(new data("RMSC_USERFILE", "RECORDID", "VARCHAR2", "2", "A"));
            dlist.Add(new data("RMSC_USERFILE", "PROGNAME", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_USERFILE", "PERMISSION", "VARCHAR2", "1", "A"));
            dlist.Add(new data("RMSC_USERFILE", "PASSWRD", "VARCHAR2", "8", "A"));
            dlist.Add(new data("RMSC_USERFILE", "FLAGS", "VARCHAR2", "50", "A"));
            dlist.Add(new data("RMSC_USERFILE", "SECURITY", "VARCHAR2", "2000", "A"));
            dlist.Add(new data("RMSC_USERFILE", "USERSTATUS", "VARCHAR2", "7", "A"));
            dlist.Add(new data("RMSC_USERFILE", "MULTILOGIN", "VARCHAR2", "1", "A"));
            dlist.Add(new data("RMSC_USERFILE", "LOGINFLAG", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_USERFILE", "SECURITYFO", "VARCHAR2", "2000", "A"));
            dlist.Add(new data("RMSC_USERFILE", "BRANCHID", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_USERFILE", "BRANCHSTATUS", "VARCHAR2", "1", "A"));
            dlist.Add(new data("RMSC_USERFILE", "ALLOWHIDEACCOUNT", "VARCHAR2", "1", "A"));
            dlist.Add(new data("RMSC_USERFILE", "SYSMAINT_PASSWORD", "VARCHAR2", "10", "A"));
            // DATALOCKDAYS is "3,0", a whole number up to 999. FLAGS in this table is 50
            // characters, while FLAGS in RMSC_USERSECURITY_INFO is 800.
            dlist.Add(new data("RMSC_USERFILE", "DATALOCKDAYS", "NUMBER", "3,0", "A"));
            dlist.Add(new data("RMSC_USERFILE", "MAILID", "VARCHAR2", "50", "A"));
            // In RMSC_USERIDWISE_LIMIT, BUYLIMIT, SELLLIMIT, BUYPREMIUM and SELLPREMIUM are
            // "22,2". OPRATERID is 22 characters of text. USERID is 15, matching USERID in the
            // RMSC_USERSECURITY tables.
            dlist.Add(new data("RMSC_USERIDWISE_LIMIT", "SEGMENT", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_USERIDWISE_LIMIT", "USERID", "VARCHAR2", "15", "A"));
            dlist.Add(new data("RMSC_USERIDWISE_LIMIT", "DESCRIPTION", "VARCHAR2", "100", "A"));
            dlist.Add(new data("RMSC_USERIDWISE_LIMIT", "BUYLIMIT", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_USERIDWISE_LIMIT", "SELLLIMIT", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_USERIDWISE_LIMIT", "BUYPREMIUM", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_USERIDWISE_LIMIT", "SELLPREMIUM", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_USERIDWISE_LIMIT", "OPRATERID", "VARCHAR2", "22", "A"));
            // RMSC_USERSECURITY has seven columns. MENUID and RECTYPE are "22,2", MAINMENU and
            // SUBMENU are 100 characters, RVIEW is 2 and USERID 15.
            dlist.Add(new data("RMSC_USERSECURITY", "MENUID", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_USERSECURITY", "MAINMENU", "VARCHAR2", "100", "A"));
            dlist.Add(new data("RMSC_USERSECURITY", "SUBMENU", "VARCHAR2", "100", "A"));
            dlist.Add(new data("RMSC_USERSECURITY", "RVIEW", "VARCHAR2", "2", "A"));
            dlist.Add(new data("RMSC_USERSECURITY", "RECTYPE", "NUMBER", "22,2", "A"));
            // FLAG is one of only two CHAR columns in the list; the other is in
            // RMSC_USERSECURITY1. Like DATE, it carries the single-space size, so its entry gives
            // no length.
            dlist.Add(new data("RMSC_USERSECURITY", "FLAG", "CHAR", " ", "A"));
            dlist.Add(new data("RMSC_USERSECURITY", "USERID", "VARCHAR2", "15", "A"));
            // RMSC_USERSECURITY1 has seven columns like RMSC_USERSECURITY, in a different order,
            // without RVIEW and with MAINMENUID, a "5,0" number up to 99999. The columns the two
            // tables share keep the same types and sizes.
            dlist.Add(new data("RMSC_USERSECURITY1", "USERID", "VARCHAR2", "15", "A"));
            dlist.Add(new data("RMSC_USERSECURITY1", "RECTYPE", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_USERSECURITY1", "MENUID", "NUMBER", "22,2", "A"));
            dlist.Add(new data("RMSC_USERSECURITY1", "MAINMENU", "VARCHAR2", "100", "A"));
            dlist.Add(new data("RMSC_USERSECURITY1", "SUBMENU", "VARCHAR2", "100", "A"));
            dlist.Add(new data("RMSC_USERSECURITY1", "FLAG", "CHAR", " ", "A"));
            dlist.Add(new data("RMSC_USERSECURITY1", "MAINMENUID", "NUMBER", "5,0", "A"));
            // RMSC_USERSECURITY_INFO has USERID at 15 characters and FLAGS at 800. The only other
            // column named FLAGS, in RMSC_USERFILE, holds 50.
            dlist.Add(new data("RMSC_USERSECURITY_INFO", "USERID", "VARCHAR2", "15", "A"));
            dlist.Add(new data("RMSC_USERSECURITY_INFO", "FLAGS", "VARCHAR2", "800", "A"));
            // RMSC_VARMARG_BSE has 11 columns. All six percentage and rate columns are "7,2", with
            // five digits before the point, so 12.50 and 99999.99 fit and 100000 does not. SCRIPCD
            // is 6 characters, SCRIPNAME 12, and FILLER1 is 10 characters of text.
            dlist.Add(new data("RMSC_VARMARG_BSE", "VDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_VARMARG_BSE", "SCRIPCD", "VARCHAR2", "6", "A"));
            dlist.Add(new data("RMSC_VARMARG_BSE", "SCRIPNAME", "VARCHAR2", "12", "A"));
            dlist.Add(new data("RMSC_VARMARG_BSE", "ISIN", "VARCHAR2", "12", "A"));
            dlist.Add(new data("RMSC_VARMARG_BSE", "VARMARGPER", "NUMBER", "7,2", "A"));
            dlist.Add(new data("RMSC_VARMARG_BSE", "FILLER1", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_VARMARG_BSE", "ELMPER", "NUMBER", "7,2", "A"));
            dlist.Add(new data("RMSC_VARMARG_BSE", "TOTALVARPER", "NUMBER", "7,2", "A"));
            dlist.Add(new data("RMSC_VARMARG_BSE", "VARMARGRATE", "NUMBER", "7,2", "A"));
            dlist.Add(new data("RMSC_VARMARG_BSE", "ELMRATE", "NUMBER", "7,2", "A"));
            dlist.Add(new data("RMSC_VARMARG_BSE", "TOTALVARRATE", "NUMBER", "7,2", "A"));
            // RMSC_VARMARG_MCX has ten columns: SYMBOL 10, SERIES 2, ISIN 12 and six "7,2"
            // numbers. FILLER1 is a "7,2" number here, though RMSC_VARMARG_BSE makes FILLER1 10
            // characters of text, so the same column name carries different types.
            dlist.Add(new data("RMSC_VARMARG_MCX", "VDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_VARMARG_MCX", "SYMBOL", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_VARMARG_MCX", "SERIES", "VARCHAR2", "2", "A"));
            dlist.Add(new data("RMSC_VARMARG_MCX", "ISIN", "VARCHAR2", "12", "A"));
            dlist.Add(new data("RMSC_VARMARG_MCX", "SECVAR", "NUMBER", "7,2", "A"));
            dlist.Add(new data("RMSC_VARMARG_MCX", "INDEXVAR", "NUMBER", "7,2", "A"));
            dlist.Add(new data("RMSC_VARMARG_MCX", "VARMARGIN", "NUMBER", "7,2", "A"));
            dlist.Add(new data("RMSC_VARMARG_MCX", "ADHOCMARGIN", "NUMBER", "7,2", "A"));
            dlist.Add(new data("RMSC_VARMARG_MCX", "FILLER1", "NUMBER", "7,2", "A"));
            dlist.Add(new data("RMSC_VARMARG_MCX", "APPLMARGIN", "NUMBER", "7,2", "A"));
            // RMSC_VARMARG_NSE repeats RMSC_VARMARG_MCX entry for entry, with the same ten
            // columns, order, types and sizes. It is the last table added before initdatacol
            // returns.
            dlist.Add(new data("RMSC_VARMARG_NSE", "VDATE", "DATE", " ", "A"));
            dlist.Add(new data("RMSC_VARMARG_NSE", "SYMBOL", "VARCHAR2", "10", "A"));
            dlist.Add(new data("RMSC_VARMARG_NSE", "SERIES", "VARCHAR2", "2", "A"));
            dlist.Add(new data("RMSC_VARMARG_NSE", "ISIN", "VARCHAR2", "12", "A"));
            dlist.Add(new data("RMSC_VARMARG_NSE", "SECVAR", "NUMBER", "7,2", "A"));
            dlist.Add(new data("RMSC_VARMARG_NSE", "INDEXVAR", "NUMBER", "7,2", "A"));
            dlist.Add(new data("RMSC_VARMARG_NSE", "VARMARGIN", "NUMBER", "7,2", "A"));
            dlist.Add(new data("RMSC_VARMARG_NSE", "ADHOCMARGIN", "NUMBER", "7,2", "A"));
            dlist.Add(new data("RMSC_VARMARG_NSE", "FILLER1", "NUMBER", "7,2", "A"));
            dlist.Add(new data("RMSC_VARMARG_NSE", "APPLMARGIN", "NUMBER", "7,2", "A"));
        }
    }
}
