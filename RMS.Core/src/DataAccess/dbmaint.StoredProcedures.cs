/*
 * Creates and refreshes an Oracle schema through one shared OracleCommand. procedureCRE fills the
 * proc array with CREATE OR REPLACE text for stored procedures and functions, and createrefreshpro
 * runs each entry. checkcolumn and checktables use Exist to look in the data dictionary, then add
 * or alter columns and create tables, indexes and constraints only where the check calls for it.
 * insertseeddata runs the statements in seed. _cmd must be assigned, and dlist, ddlist and seed
 * filled, before the method that reads them runs. Each failing statement is logged and the loop
 * moves on to the next one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Xml.Schema;
using Oracle.ManagedDataAccess.Client;
using RMS.Logs;
using System.Runtime.Serialization.Json;
namespace RMS.DataAccess
{
    public partial class dbmaint
    {
        /// <summary>
        /// Holds exactly eleven statements, one per index 0 to 10 set in procedureCRE. Adding a
        /// procedure means enlarging this array, or the new assignment throws
        /// IndexOutOfRangeException. A slot left unset stays null and is still handed to the
        /// command by createrefreshpro.
        /// </summary>
        string[] proc = new string[11];
        /// <summary>
        /// Every method in this class reuses this one command and swaps its CommandText. It must
        /// already be assigned before any method below runs.
        /// </summary>
        OracleCommand _cmd;
        /// <summary>
        /// Reader opened by Exist. It is closed in Exist's finally block so the shared command can
        /// run the next statement.
        /// </summary>
        OracleDataReader _rdr;
        /// <summary>
        /// Column changes that checkcolumn applies, one entry per column.
        /// </summary>
        List<data> dlist;
        /// <summary>
        /// Object definitions that checktables creates when the object is not found.
        /// </summary>
        List<ddlstmt> ddlist;
        /// <summary>
        /// Raw SQL statements that insertseeddata runs one by one, in list order.
        /// </summary>
        List<string> seed;
        /// <summary>
        /// Only builds the SQL text and executes nothing. Because each statement is CREATE OR
        /// REPLACE, running the array again redefines the objects instead of failing on ones that
        /// already exist.
        /// </summary>
        void procedureCRE()
        {
            #region procedurecre


            // Inserts a row every time, with no existence check. Any error, such as a duplicate
            // key, is rolled back inside the exception handler and not raised, so the caller sees
            // the call succeed.
            proc[0] = @"CREATE OR REPLACE PROCEDURE BRANCHFILEUPDATE (
  vUSERID IN VARCHAR2,
  vCLIENTID IN VARCHAR2,
  vRECORDTYPE IN VARCHAR2,
  vSTATION IN VARCHAR2,
  vPROCLIENT IN VARCHAR2,
  vFIXEDPREFIX IN VARCHAR2,
  vCTCLID IN VARCHAR2

) is
BEGIN
    insert into RMSC_BRANCHFILE(USERID,CLIENTID,RECORDTYPE,STATION,PROCLIENT,FIXEDPREFIX,CTCLID) values(vUSERID,vCLIENTID,vRECORDTYPE,vSTATION,vPROCLIENT,vFIXEDPREFIX,vCTCLID);
     commit;
      exception
      when others then
        rollback;
END BRANCHFILEUPDATE;";
            // Same plain insert-or-roll-back pattern as BRANCHFILEUPDATE, applied to the branch
            // master table.
            proc[1] = @"CREATE OR REPLACE PROCEDURE BRANCHUPDATE
(
  vCODE IN VARCHAR2,
  vNAME IN VARCHAR2,
  vADD1 IN VARCHAR2,
  vADD2 IN VARCHAR2,
  vADD3 IN VARCHAR2,
  vADD4 IN VARCHAR2,
  vPHNOS IN VARCHAR2,
  vEMAIL IN VARCHAR2
) is
BEGIN
    insert into rmsc_rmsbranchmst(code,name,add1,add2,add3,add4,phnos,email) values(vCODE,vNAME,vADD1,vADD2,vADD3,vADD4,vPHNOS,vEMAIL);
     commit;
      exception
      when others then
        rollback;
END BRANCHUPDATE;";

            // Counts the client's rows, then inserts or adds to the stored amounts. Amounts
            // accumulate rather than being replaced: with deposit 100 on file, a call with 50
            // leaves 150. There is no exception block, so errors reach the caller.
            proc[2] = @"create or replace procedure RMSC_GETUPDATEDEPOSIT(vClientCode in Varchar2,vDeposit in Number,vCollateral in Number) is
  nCount PLS_INTEGER:=0;
BEGIN
  select count(*) into  nCount from rmsc_deposit where clientcd = vClientCode;
  If nCount=0 or nCount is Null Then
	insert into rmsc_deposit(clientcd,deposit,collateral) values (vClientCode,vDeposit,vCollateral);
  Else
    update rmsc_deposit set deposit = deposit + vDeposit,collateral = collateral + vCollateral where clientcd = vClientCode;
  End If;
  Commit;
END RMSC_GETUPDATEDEPOSIT;";

            // Same count-then-insert-or-accumulate pattern, over three amounts at once. Each of
            // dep1, dep2 and dep3 has its argument added to it on update.
            proc[3] = @"create or replace procedure RMSC_GETUPDATETEMPMAPING(vClientCode in Varchar2,vDeposit1 in Number,vDeposit2 in Number,vDeposit3 in Number) is
  nCount PLS_INTEGER:=0;
BEGIN
  select count(*) into  nCount from rmsc_tempatemapping where clientcd = vClientCode;
  If nCount=0 or nCount is Null Then
	insert into rmsc_tempatemapping(clientcd,dep1,dep2,dep3) values (vClientCode,vDeposit1,vDeposit2,vDeposit3);
  Else
    update rmsc_tempatemapping set dep1 = dep1 + vDeposit1, dep2 = dep2 + vDeposit2,dep3 = dep3 + vDeposit3 where clientcd = vClientCode;
  End If;
  Commit;
END RMSC_GETUPDATETEMPMAPING;";

            // Keyed by the pair userid and segment. Unlike the deposit procedures, the update
            // overwrites the description, limits, premiums and operator id instead of adding to
            // them. The doubled quotes inside the verbatim string become one quote, so the name is
            // created exactly as written.
            proc[4] = @"CREATE OR REPLACE PROCEDURE ""RMSC_GETUPDATEUSEIDLIMIT"" (
vSEGMENT in Varchar2,vUSERID in Varchar2,vDESCRIPTION in Varchar2,vBUYLIMIT in Number,vSELLLIMIT in Number,vBUYPREMIUM in Number,vSELLPREMIUM in Number,vOPRATERID  in Varchar2) is
  nCount PLS_INTEGER:=0;
BEGIN
  select count(*) into  nCount from rmsc_useridwise_limit where userid = vUserID and segment = vSegment;
  If nCount=0 or nCount is Null Then
	insert into
		rmsc_useridwise_limit(SEGMENT,USERID,DESCRIPTION,BUYLIMIT,SELLLIMIT,BUYPREMIUM,SELLPREMIUM,OPRATERID)
	values
	(vSEGMENT,vUSERID,vDESCRIPTION,vBUYLIMIT,vSELLLIMIT,vBUYPREMIUM,vSELLPREMIUM,vOPRATERID);
  Else
	update
		rmsc_useridwise_limit set DESCRIPTION=vDESCRIPTION,BUYLIMIT=vBUYLIMIT,SELLLIMIT=vSELLLIMIT,BUYPREMIUM=vBUYPREMIUM,SELLPREMIUM=vSELLPREMIUM,OPRATERID=vOPRATERID where userid = vUserID and segment = vSegment;
  End If;
  Commit;
END RMSC_GETUPDATEUSEIDLIMIT;";

            // Upserts an RM master row by RM_CODE, replacing name, mobile and email on update.
            // Errors are rolled back and swallowed.
            proc[5] = @"CREATE OR REPLACE PROCEDURE RMSC_RMSRMUPDATE
(
    vRM_CODE IN varchar2,
    vRM_NAME IN varchar2,
    vEMAILNO IN varchar2,
    vMOBILENO IN varchar2
)
 is
  nCount PLS_INTEGER:=0;
BEGIN
select count(*) into  nCount from RMSC_RMMASTER  where RM_CODE = vRM_CODE;
  If nCount=0 or nCount is Null Then
        insert into RMSC_RMMASTER(RM_CODE,RM_NAME,MOBILENO,EMAILNO) values (vRM_CODE,vRM_NAME,vMOBILENO,vEMAILNO);
   Else
        UPDATE RMSC_RMMASTER SET RM_NAME=vRM_NAME,MOBILENO=vMOBILENO,EMAILNO=vEMAILNO where RM_code=vRM_CODE;
  End If;
  commit;
      exception
      when others then
        rollback;

END RMSC_RMSRMUPDATE;";

            // Picks a DEPOSIT_x and COLLATERAL_x column pair by an exact, case-sensitive match on
            // vSegment. The count is taken per client over the whole row, so once a client has a
            // row for any segment, every later segment updates that same row. nvl turns a null
            // column into 0 before adding: with DEPOSIT_NSEEQ null and vDeposit 200, the result is
            // 200. UNREAL, CASHMARGIN and ALL touch one column each and ignore vCollateral. Any
            // other segment only commits and changes nothing.
            proc[6] = @"CREATE OR REPLACE PROCEDURE ""RMSC_SEGMENTWISEDEPOSIT""(vSegment    in Varchar2,
                                                               vClientCode in Varchar2,
                                                               vDeposit    in Number,
                                                               vCollateral in Number) is
  nCount PLS_INTEGER := 0;
BEGIN
  select count(*)
    into nCount
    from rmsc_deposit
   where clientcd = vClientCode;
  if vSegment = 'NSEFO' THEN
    If nCount = 0 or nCount is Null Then
      insert into rmsc_deposit
        (clientcd, DEPOSIT_NSEFO, COLLATERAL_NSEFO)
      values
        (vClientCode, vDeposit, vCollateral);
      COMMIT;
    Else
      update rmsc_deposit
         set DEPOSIT_NSEFO    = nvl(DEPOSIT_NSEFO, 0) + vDeposit,
             COLLATERAL_NSEFO = nvl(COLLATERAL_NSEFO, 0) + vCollateral
       where clientcd = vClientCode;
      COMMIT;
    End If;

  elsif vSegment = 'NSEEQ' THEN
    If nCount = 0 or nCount is Null Then
      insert into rmsc_deposit
        (clientcd, DEPOSIT_NSEEQ, COLLATERAL_NSEEQ)
      values
        (vClientCode, vDeposit, vCollateral);
      COMMIT;
    Else
      update rmsc_deposit
         set DEPOSIT_NSEEQ    = nvl(DEPOSIT_NSEEQ, 0) + vDeposit,
             COLLATERAL_NSEEQ = nvl(COLLATERAL_NSEEQ, 0) + vCollateral
       where clientcd = vClientCode;
      COMMIT;
    End If;

  elsif vSegment = 'BSEEQ' THEN
    If nCount = 0 or nCount is Null Then
      insert into rmsc_deposit
        (clientcd, DEPOSIT_BSEEQ, COLLATERAL_BSEEQ)
      values
        (vClientCode, vDeposit, vCollateral);
      COMMIT;
    Else
      update rmsc_deposit
         set DEPOSIT_BSEEQ    = nvl(DEPOSIT_BSEEQ, 0) + vDeposit,
             COLLATERAL_BSEEQ = nvl(COLLATERAL_BSEEQ, 0) + vCollateral
       where clientcd = vClientCode;
      COMMIT;
    End If;

  elsif vSegment = 'BSEFO' THEN
    If nCount = 0 or nCount is Null Then
      insert into rmsc_deposit
        (clientcd, DEPOSIT_BSEFO, COLLATERAL_BSEFO)
      values
        (vClientCode, vDeposit, vCollateral);
      COMMIT;
    Else
      update rmsc_deposit
         set DEPOSIT_BSEFO    = nvl(DEPOSIT_BSEFO, 0) + vDeposit,
             COLLATERAL_BSEFO = nvl(COLLATERAL_BSEFO, 0) + vCollateral
       where clientcd = vClientCode;
      COMMIT;
    End If;
  elsif vSegment = 'MCXEQ' THEN
    If nCount = 0 or nCount is Null Then
      insert into rmsc_deposit
        (clientcd, DEPOSIT_MCXEQ, COLLATERAL_MCXEQ)
      values
        (vClientCode, vDeposit, vCollateral);
      COMMIT;
    Else
      update rmsc_deposit
         set DEPOSIT_MCXEQ    = nvl(DEPOSIT_MCXEQ, 0) + vDeposit,
             COLLATERAL_MCXEQ = nvl(COLLATERAL_MCXEQ, 0) + vCollateral
       where clientcd = vClientCode;
      COMMIT;
    End If;
  elsif vSegment = 'MCXFO' THEN
    If nCount = 0 or nCount is Null Then
      insert into rmsc_deposit
        (clientcd, DEPOSIT_MCXFO, COLLATERAL_MCXFO)
      values
        (vClientCode, vDeposit, vCollateral);
      COMMIT;
    Else
      update rmsc_deposit
         set DEPOSIT_MCXFO    = nvl(DEPOSIT_MCXFO, 0) + vDeposit,
             COLLATERAL_MCXFO = nvl(COLLATERAL_MCXFO, 0) + vCollateral
       where clientcd = vClientCode;
      COMMIT;
    End If;
  elsif vSegment = 'MCX' THEN
    If nCount = 0 or nCount is Null Then
      insert into rmsc_deposit
        (clientcd, DEPOSIT_MCX, COLLATERAL_MCX)
      values
        (vClientCode, vDeposit, vCollateral);
      COMMIT;
    Else
      update rmsc_deposit
         set DEPOSIT_MCX    = nvl(DEPOSIT_MCX, 0) + vDeposit,
             COLLATERAL_MCX = nvl(COLLATERAL_MCX, 0) + vCollateral
       where clientcd = vClientCode;
      COMMIT;
    End If;
  elsif vSegment = 'NCDEX' THEN
    If nCount = 0 or nCount is Null Then
      insert into rmsc_deposit
        (clientcd, DEPOSIT_NCDEX, COLLATERAL_NCDEX)
      values
        (vClientCode, vDeposit, vCollateral);
      COMMIT;
    Else
      update rmsc_deposit
         set DEPOSIT_NCDEX    = nvl(DEPOSIT_NCDEX, 0) + vDeposit,
             COLLATERAL_NCDEX = nvl(COLLATERAL_NCDEX, 0) + vCollateral
       where clientcd = vClientCode;
      COMMIT;
    End If;
  elsif vSegment = 'MCXCD' THEN
    If nCount = 0 or nCount is Null Then
      insert into rmsc_deposit
        (clientcd, DEPOSIT_MCXCD, COLLATERAL_MCXCD)
      values
        (vClientCode, vDeposit, vCollateral);
      COMMIT;
    Else
      update rmsc_deposit
         set DEPOSIT_MCXCD    = nvl(DEPOSIT_MCXCD, 0) + vDeposit,
             COLLATERAL_MCXCD = nvl(COLLATERAL_MCXCD, 0) + vCollateral
       where clientcd = vClientCode;
      COMMIT;
    End If;
  elsif vSegment = 'NSECD' THEN
    If nCount = 0 or nCount is Null Then
      insert into rmsc_deposit
        (clientcd, DEPOSIT_NSECD, COLLATERAL_NSECD)
      values
        (vClientCode, vDeposit, vCollateral);
      COMMIT;
    Else
      update rmsc_deposit
         set DEPOSIT_NSECD    = nvl(DEPOSIT_NSECD, 0) + vDeposit,
             COLLATERAL_NSECD = nvl(COLLATERAL_NSECD, 0) + vCollateral
       where clientcd = vClientCode;
      COMMIT;
    End If;
  elsif vSegment = 'BSECD' THEN
    If nCount = 0 or nCount is Null Then
      insert into rmsc_deposit
        (clientcd, DEPOSIT_BSECD, COLLATERAL_BSECD)
      values
        (vClientCode, vDeposit, vCollateral);
      COMMIT;
    Else
      update rmsc_deposit
         set DEPOSIT_BSECD    = nvl(DEPOSIT_BSECD, 0) + vDeposit,
             COLLATERAL_BSECD = nvl(COLLATERAL_BSECD, 0) + vCollateral
       where clientcd = vClientCode;
      COMMIT;
    End If;
 elsif vSegment = 'DGCX' THEN
    If nCount = 0 or nCount is Null Then
      insert into rmsc_deposit
        (clientcd, DEPOSIT_DGCX, COLLATERAL_DGCX)
      values
        (vClientCode, vDeposit, vCollateral);
      COMMIT;
    Else
      update rmsc_deposit
         set DEPOSIT_DGCX    = nvl(DEPOSIT_DGCX, 0) + vDeposit,
             COLLATERAL_DGCX = nvl(COLLATERAL_DGCX, 0) + vCollateral
       where clientcd = vClientCode;
      COMMIT;
    End If;
  elsif vSegment = 'BSECOM' THEN
    If nCount = 0 or nCount is Null Then
      insert into rmsc_deposit
        (clientcd, DEPOSIT_BSECOM, COLLATERAL_BSECOM)
      values
        (vClientCode, vDeposit, vCollateral);
      COMMIT;
    Else
      update rmsc_deposit
         set DEPOSIT_BSECOM    = nvl(DEPOSIT_BSECOM, 0) + vDeposit,
             COLLATERAL_BSECOM = nvl(COLLATERAL_BSECOM, 0) + vCollateral
       where clientcd = vClientCode;
      COMMIT;
    End If;
  elsif vSegment = 'NSECOM' THEN
    If nCount = 0 or nCount is Null Then
      insert into rmsc_deposit
        (clientcd, DEPOSIT_NSECOM, COLLATERAL_NSECOM)
      values
        (vClientCode, vDeposit, vCollateral);
      COMMIT;
    Else
      update rmsc_deposit
         set DEPOSIT_NSECOM    = nvl(DEPOSIT_NSECOM, 0) + vDeposit,
             COLLATERAL_NSECOM = nvl(COLLATERAL_NSECOM, 0) + vCollateral
       where clientcd = vClientCode;
      COMMIT;
    End If;
  elsif vSegment = 'UNREAL' THEN
    If nCount = 0 or nCount is Null Then
      insert into rmsc_deposit
        (clientcd, deposit_unreal)
      values
        (vClientCode, vDeposit);
      COMMIT;
    Else
      update rmsc_deposit
         set deposit_unreal = nvl(deposit_unreal, 0) + vDeposit
       where clientcd = vClientCode;
      COMMIT;
    End If;
 elsif vSegment = 'CASHMARGIN' THEN
    If nCount = 0 or nCount is Null Then
      insert into rmsc_deposit
        (clientcd, CASHMARGIN)
      values
        (vClientCode, vDeposit);
      COMMIT;
    Else
      update rmsc_deposit
         set CASHMARGIN = nvl(CASHMARGIN, 0) + vDeposit
       where clientcd = vClientCode;
      COMMIT;
    End If;
  elsif vSegment = 'ALL' THEN
    If nCount = 0 or nCount is Null Then
      insert into rmsc_deposit
        (clientcd, deposit)
      values
        (vClientCode, vDeposit);
      COMMIT;
    Else
      update rmsc_deposit
         set deposit = nvl(deposit, 0) + vDeposit
       where clientcd = vClientCode;
      COMMIT;
    End If;
  ELSE
    COMMIT;
  End If;
END RMSC_segmentwisedeposit;";

            // Inserts the party only when PAR_CODE is absent. A row that already exists is left as
            // it is, and errors are rolled back and swallowed.
            proc[7] = @"CREATE OR REPLACE PROCEDURE RMSPARTYMSTUPDATE
(
    vPAR_CODE IN varchar2,
    vPAR_NAME IN varchar2,
    vSHORTNM IN varchar2,
    vPAR_ADD1 IN varchar2,
    vPAR_ADD2 IN varchar2,
    vPAR_ADD3 IN varchar2,
    vPAR_ADD4 IN varchar2,
    vPINCODE IN varchar2,
    vPHNOS IN varchar2,
    vMOBILENO IN varchar2,
    vEMAILNO IN varchar2,
    vBRANCHIND IN varchar2,
    vSUBBRANCHIND IN varchar2,
    vGROUPCLIENT IN varchar2,
    vMOBILENOS IN varchar2,
    vCATG IN varchar2,
    vREGIONID IN varchar2,
    vRMTLCODE IN varchar2,
    vREMARKS IN varchar2,
    vSMSSEND IN varchar2
)
 is
  nCount PLS_INTEGER:=0;
BEGIN
select count(*) into  nCount from RMSC_RMSPARTYMST  where PAR_CODE = vPAR_CODE;
  If nCount=0 or nCount is Null Then
        insert into RMSC_RMSPARTYMST(PAR_CODE,PAR_NAME,SHORTNM,PAR_ADD1,PAR_ADD2,PAR_ADD3,PAR_ADD4,PINCODE,PHNOS,MOBILENO,EMAILNO,BRANCHIND,SUBBRANCHIND,GROUPCLIENT,MOBILENOS,CATG,REGIONID,RMTLCODE,REMARKS,SMSSEND) values (vPAR_CODE,vPAR_NAME,vSHORTNM,vPAR_ADD1,vPAR_ADD2,vPAR_ADD3,vPAR_ADD4,vPINCODE, vPHNOS,vMOBILENO,vEMAILNO,vBRANCHIND,vSUBBRANCHIND,vGROUPCLIENT,vMOBILENOS,vCATG,vREGIONID,vRMTLCODE,vREMARKS,vSMSSEND);
  End If;
  commit;
      exception
      when others then
        rollback;

END RMSPARTYMSTUPDATE;";

            // Upsert form of the party master procedure. When PAR_CODE exists, all nineteen other
            // columns are overwritten with the arguments, including nulls passed in.
            proc[8] = @"CREATE OR REPLACE PROCEDURE RMSPARTYMSTUPDATE_INS
(
    vPAR_CODE IN varchar2,
    vPAR_NAME IN varchar2,
    vSHORTNM IN varchar2,
    vPAR_ADD1 IN varchar2,
    vPAR_ADD2 IN varchar2,
    vPAR_ADD3 IN varchar2,
    vPAR_ADD4 IN varchar2,
    vPINCODE IN varchar2,
    vPHNOS IN varchar2,
    vMOBILENO IN varchar2,
    vEMAILNO IN varchar2,
    vBRANCHIND IN varchar2,
    vSUBBRANCHIND IN varchar2,
    vGROUPCLIENT IN varchar2,
    vMOBILENOS IN varchar2,
    vCATG IN varchar2,
    vREGIONID IN varchar2,
    vRMTLCODE IN varchar2,
    vREMARKS IN varchar2,
    vSMSSEND IN varchar2
)
 is
 nCount PLS_INTEGER:=0;
BEGIN
select count(*) into  nCount from RMSC_RMSPARTYMST  where PAR_CODE = vPAR_CODE;
  If nCount=0 or nCount is Null Then
    insert into RMSC_RMSPARTYMST(PAR_CODE,PAR_NAME,SHORTNM,PAR_ADD1,PAR_ADD2,PAR_ADD3,PAR_ADD4,PINCODE,PHNOS,MOBILENO,EMAILNO,BRANCHIND,SUBBRANCHIND,GROUPCLIENT,MOBILENOS,CATG,REGIONID,RMTLCODE,REMARKS,SMSSEND) values (vPAR_CODE,vPAR_NAME,vSHORTNM,vPAR_ADD1,vPAR_ADD2,vPAR_ADD3,vPAR_ADD4,vPINCODE, vPHNOS,vMOBILENO,vEMAILNO,vBRANCHIND,vSUBBRANCHIND,vGROUPCLIENT,vMOBILENOS,vCATG,vREGIONID,vRMTLCODE,vREMARKS,vSMSSEND);

   Else
      UPDATE RMSC_RMSPARTYMST SET PAR_NAME=vPAR_NAME,SHORTNM=vSHORTNM,PAR_ADD1=vPAR_ADD1,PAR_ADD2=vPAR_ADD2,PAR_ADD3=vPAR_ADD3,PAR_ADD4=vPAR_ADD4,PINCODE=vPINCODE,PHNOS=vPHNOS,MOBILENO=vMOBILENO,EMAILNO=vEMAILNO,BRANCHIND=vBRANCHIND,SUBBRANCHIND=vSUBBRANCHIND,GROUPCLIENT=vGROUPCLIENT,MOBILENOS=vMOBILENOS,CATG=vCATG,REGIONID=vREGIONID,RMTLCODE=vRMTLCODE,REMARKS=vREMARKS,SMSSEND=vSMSSEND where par_code=vPAR_CODE;
  End If;
  commit;
      exception
      when others then
        rollback;
END RMSPARTYMSTUPDATE_INS;";


            // Converts a count of seconds into a DATE by adding jiffy/86400 days to the base date
            // in the to_date literal. For example, 86400 gives one day after the base and 90 gives
            // a minute and a half after it. A zero input returns null rather than the base date
            // itself.
            proc[9] = @"create or replace function jiffydate(jiffy number) return date
is dt1 date;
begin
  if (jiffy=0) then
  	 dt1 := Null;
  else
    select to_date('1980-01-01','yyyy-mm-dd' ) + ( jiffy / ( 24*60*60 ) )  into dt1  from  dual;
  end if;
 return dt1;
end ;";
            // Same seconds-to-date conversion as jiffydate, but counted from the base date in this
            // function's own to_date literal.
            proc[10] = @"CREATE OR REPLACE FUNCTION ""JIFFYDATEMCX"" (jiffy number)
    return date
is dt1 date;
begin
  if (jiffy=0) then
    dt1 := Null;
  else
    select to_date('1970-01-01','yyyy-mm-dd' ) + ( jiffy / ( 24*60*60 ) )  into dt1  from  dual;
  end if;
 return dt1;
end;";
            #endregion
        }
        /// <summary>
        /// Returns true when the query yields at least one row. The values are bound in order as
        /// parameters p0, p1 and so on, so the SQL must use :p0, :p1 in the order the values are
        /// passed.
        /// </summary>
        bool Exist(string cm, params string[] values)
        {
            bool a = false;
            // When no values are passed, the parameter collection is not touched, either before
            // the query or in the cleanup afterwards.
            bool bound = values != null && values.Length > 0;
            try
            {
                _cmd.CommandText = cm;
                if (bound)
                {
                    for (int i = 0; i < values.Length; i++)
                    {
                        _cmd.Parameters.Add(new OracleParameter("p" + i, values[i]));
                    }
                }
                // Only the first Read matters, so a single matching row is enough and any further
                // rows are never fetched.
                _rdr = _cmd.ExecuteReader();
                if (!_rdr.Read())
                {
                    a = false;
                }
                else
                {
                    a = true;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are passed on to the caller, but the finally block below still closes
                // the reader and clears the parameters first.
                throw ex;
            }
            finally
            {
                if (_rdr != null)
                {
                    // The shared command cannot run another statement reliably while this reader
                    // is open, so it is always closed before returning.
                    _rdr.Close();
                }
                if (bound)
                {
                    // Clears the bound values so the next statement on _cmd, often DDL with no
                    // placeholders, does not carry stale parameters.
                    _cmd.Parameters.Clear();
                }
            }

            return a;
        }
        /// <summary>
        /// For each entry, action A adds the column only if it is missing and action M alters it
        /// only if it exists. Any other action is skipped. The action is compared
        /// case-insensitively. Table and column names are upper-cased for the lookup in cols
        /// because unquoted Oracle names are stored in upper case.
        /// </summary>
        void checkcolumn()
        {
            foreach (data ds in dlist)
            {
                if (ds.ActionType.ToUpper() == "A")
                {
                    if (!Exist("select column_name from cols where table_name=:p0 and column_name=:p1", ds.TableName.ToUpper(), ds.ColumnName.ToUpper()))
                    {
                        // DataType is matched case-sensitively, so anything other than exactly
                        // VARCHAR2, DATE or NUMBER falls through and leaves the column unchanged.
                        switch (ds.DataType)
                        {
                            case "VARCHAR2":
                                try
                                {
                                    // Example: an entry with table T, column C, type VARCHAR2 and
                                    // length 20 becomes "Alter table T add C VARCHAR2(20)". A
                                    // failure is logged and the next entry is still processed.
                                    _cmd.CommandText = "Alter table " + ds.TableName + " add " + ds.ColumnName + " " + ds.DataType + "(" + ds.DataLength + ")";
                                    _cmd.ExecuteNonQuery();
                                }
                                catch (Exception ex)
                                {
                                    LogWriter.Log(ex);
                                }
                                break;
                            case "DATE":
                                try
                                {
                                    // DATE takes no length, so DataLength is ignored here.
                                    _cmd.CommandText = "Alter table " + ds.TableName + " add " + ds.ColumnName + " " + ds.DataType;
                                    _cmd.ExecuteNonQuery();
                                }
                                catch (Exception ex)
                                {
                                    LogWriter.Log(ex);
                                }
                                break;
                            case "NUMBER":
                                try
                                {
                                    // DataLength is placed inside the parentheses verbatim, so
                                    // "10,2" produces NUMBER(10,2).
                                    _cmd.CommandText = "Alter table " + ds.TableName + " add " + ds.ColumnName + " " + ds.DataType + "(" + ds.DataLength + ")";
                                    _cmd.ExecuteNonQuery();
                                }
                                catch (Exception ex)
                                {
                                    LogWriter.Log(ex);
                                }
                                break;
                        }
                    }
                }
                else if (ds.ActionType.ToUpper() == "M")
                {
                    // Checks the column the same way as the add branch, but a modification runs
                    // only when the column already exists. A missing column is not created here.
                    if (Exist("select column_name from cols where table_name=:p0 and column_name=:p1", ds.TableName.ToUpper(), ds.ColumnName.ToUpper()))
                    {
                        switch (ds.DataType)
                        {
                            case "VARCHAR2":
                                try
                                {
                                    // MODIFY with a length smaller than the data already stored
                                    // fails in Oracle. That error is logged, and the loop goes on.
                                    _cmd.CommandText = "Alter table " + ds.TableName + " MODIFY " + ds.ColumnName + " " + ds.DataType + "(" + ds.DataLength + ")";
                                    _cmd.ExecuteNonQuery();
                                }
                                catch (Exception ex)
                                {
                                    LogWriter.Log(ex);
                                }
                                break;
                            case "DATE":
                                try
                                {
                                    // Changes the column's type to DATE with no length, the MODIFY
                                    // counterpart of the DATE add above.
                                    _cmd.CommandText = "Alter table " + ds.TableName + " MODIFY " + ds.ColumnName + " " + ds.DataType;
                                    _cmd.ExecuteNonQuery();
                                }
                                catch (Exception ex)
                                {
                                    LogWriter.Log(ex);
                                }
                                break;
                            case "NUMBER":
                                try
                                {
                                    // Same MODIFY form as VARCHAR2, with the length spliced in as
                                    // given.
                                    _cmd.CommandText = "Alter table " + ds.TableName + " MODIFY " + ds.ColumnName + " " + ds.DataType + "(" + ds.DataLength + ")";
                                    _cmd.ExecuteNonQuery();
                                }
                                catch (Exception ex)
                                {
                                    LogWriter.Log(ex);
                                }
                                break;
                        }

                    }
                }
            }
        }
        /// <summary>
        /// TABLE, INDEX and CONSTRAINT entries are first looked up by upper-cased objname in tabs,
        /// user_indexes or user_constraints, and their DDL runs only when the name is absent. Any
        /// other ddltype runs on every call, so such statements must tolerate being repeated.
        /// </summary>
        void checktables()
        {
            foreach (ddlstmt dls in ddlist)
            {
                if (dls.ddltype.ToUpper() == "TABLE")
                {
                    // The lookup uses objname, not the name inside the DDL. If the two differ, the
                    // existence check and the created object will not match.
                    if (!Exist("select table_name from tabs where table_name=:p0", dls.objname.ToUpper()))
                    {
                        try
                        {
                            _cmd.CommandText = dls.ddl;
                            _cmd.ExecuteNonQuery();
                        }
                        catch (Exception ex)
                        {
                            LogWriter.Log(ex);
                        }
                    }
                }
                else if (dls.ddltype.ToUpper() == "INDEX")
                {
                    // Index names share one namespace across the schema, so this finds an index of
                    // that name on any table.
                    if (!Exist("select index_name from user_indexes where index_name=:p0", dls.objname.ToUpper()))
                    {
                        try
                        {
                            _cmd.CommandText = dls.ddl;
                            _cmd.ExecuteNonQuery();
                        }
                        catch (Exception ex)
                        {
                            LogWriter.Log(ex);
                        }
                    }
                }
                else if (dls.ddltype.ToUpper() == "CONSTRAINT")
                {
                    // Constraint names are checked the same way, against every constraint owned by
                    // the current user.
                    if (!Exist("select constraint_name from user_constraints where constraint_name=:p0", dls.objname.ToUpper()))
                    {
                        try
                        {
                            _cmd.CommandText = dls.ddl;
                            _cmd.ExecuteNonQuery();
                        }
                        catch (Exception ex)
                        {
                            LogWriter.Log(ex);
                        }
                    }
                }
                else
                {
                    // No existence check here, so these statements execute every time checktables
                    // is called.
                    try
                    {
                        _cmd.CommandText = dls.ddl;
                        _cmd.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        LogWriter.Log(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds proc and then compiles each entry in array order. A failed entry is logged and
        /// does not stop the ones after it.
        /// </summary>
        void createrefreshpro()
        {
            procedureCRE();
            foreach (string q in proc)
            {
                try
                {
                    _cmd.CommandText = q;
                    _cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    LogWriter.Log(ex);
                }
            }
        }
        /// <summary>
        /// Runs every seed statement in order. Each failure is logged and skipped, so a statement
        /// that depends on an earlier failed one will usually fail too and be logged as well.
        /// </summary>
        void insertseeddata()
        {
            procedureCRE();
            foreach (string q in seed)
            {
                try
                {
                    _cmd.CommandText = q;
                    _cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    LogWriter.Log(ex);
                }
            }
        }
    }
    /// <summary>
    /// Describes one column change for checkcolumn. All values are strings and are spliced into the
    /// ALTER statement as they are given.
    /// </summary>
    public class data
    {
        public string TableName { get; set; }
        public string ColumnName { get; set; }
        public string DataType { get; set; }
        public string DataLength { get; set; }
        /// <summary>
        /// A and M are the only values checkcolumn acts on, compared without regard to case.
        /// </summary>
        public string ActionType { get; set; }
        /// <summary>
        /// Arguments map one to one, in order, to table, column, type, length and action.
        /// </summary>
        public data(string tname, string cname, string dtype, string dlength, string atype)
        {
            TableName = tname;
            ColumnName = cname;
            DataType = dtype;
            DataLength = dlength;
            ActionType = atype;
        }
    }
    /// <summary>
    /// Describes one object for checktables. ddltype chooses the existence check, objname is the
    /// name looked up, and ddl is the statement executed.
    /// </summary>
    public class ddlstmt
    {
        public string ddltype { get; set; }
        public string objname { get; set; }
        public string ddl { get; set; }
        /// <summary>
        /// Arguments map in order to ddltype, objname and ddl.
        /// </summary>
        public ddlstmt(string dtype, string dobj, string dddl)
        {
            ddltype = dtype;
            objname = dobj;
            ddl = dddl;
        }
    }
}
