/*
 * Brings an Oracle schema up to a numbered level each time it runs. UpdateDatabase reads the
 * current level from RMSC_MAINTENANCE, then walks a fixed list of steps in order: adding or
 * widening columns, creating tables and keys, seeding menu and file rows, rewriting a local XML
 * file and recompiling stored procedures. Each step takes the in-memory level by ref along with
 * its own step number. The schema steps run only when the level is not above that number, and the
 * column and file-list steps raise the level and write it back. Every statement goes through one
 * connection and a shared command and reader, so call order decides which command object a later
 * step reuses.
 */
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using RMS.Logs;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using RMS.Global;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.Net.Http.Headers;

namespace RMS.DataAccess
{
	/// <summary>
	/// Holds one connection plus a command and a reader shared by every method. Nothing here is
	/// synchronised, so steps must run one at a time on one instance.
	/// </summary>
	public class DatabaseMaintenance
	{
		/// <summary>
		/// Filled by OracleDataAccess.GetConnection in the constructor; every command in the class
		/// is created from it.
		/// </summary>
		private OracleConnection _con;
		/// <summary>
		/// Shared by all steps. The existence-check methods replace it with a new command, while
		/// updatetable and TableDateinsert only change its text, so they depend on an earlier step
		/// having created it.
		/// </summary>
		private OracleCommand _cmd;
		/// <summary>
		/// Reassigned by every query; each using block disposes the reader it was given, not
		/// whatever the field holds later.
		/// </summary>
		private OracleDataReader _rdr;
		/// <summary>
		/// Fifteen statements filled by procedureCRE and executed in index order by
		/// createrefreshpro.
		/// </summary>
		private string[] proc = new string[15];
		/// <summary>
		/// One slot, filled by CreateDgcx with a single CREATE TABLE statement.
		/// </summary>
		private string[] dgcx = new string[1];//Newly Added For DGCX Segment
		private string[] tables = new string[11];
		//Connection Open, and other related
		public DatabaseMaintenance()
		{
			// Only the connection is set up here; _cmd stays null until the first step that calls
			// CreateCommand.
			OracleDataAccess.GetConnection(ref _con);
		}

		//Insert data to a table for existing table columns
		private void TableDateinsert(ref int nExistingLevel, int nUpdateLevel, string select, string insert)
		{
			// The select alone decides whether the second statement runs: if it returns no row,
			// the insert runs. Neither level argument is read or changed, so the check repeats on
			// every start and relies on the select to make reruns do nothing.
			try
			{
				// Reuses the command left by the previous step, so some method that calls
				// CreateCommand must run before this one.
				_cmd.CommandText = select;
				// The using covers only the following if statement. The insert runs on the same
				// command while the reader is still open, and the reader is disposed afterwards.
				using (_rdr = _cmd.ExecuteReader())

				if (!_rdr.Read())
				{
					// Any statement can be passed here. Callers also pass an UPDATE, which then
					// runs only when the select finds nothing.
					_cmd.CommandText = insert;
					_cmd.ExecuteNonQuery();
				}
			}
			catch (Exception ex)
			{
				// Failures from either statement are logged and swallowed, so the caller's
				// sequence goes on with the next step.
				LogWriter.WriteLog(this, ex);
			}
		}

		//Modify table structure
		private void GetDatabaseMaintenance(ref int nExistingLevel, int nUpdateLevel, string vType, string vTable, string vColumn, string vDataType, int nLength, int nDecimal, string sDefaultValue)
		{
			// Adds (A) or alters (M) one column, but only while the in-memory level is at or below
			// this step's number. Names are upper-cased because the data dictionary views queried
			// below store unquoted identifiers in upper case. For example, rmsc_segment_info
			// becomes RMSC_SEGMENT_INFO and matches user_tables.
			vType = vType.ToUpper(); //Possible Values A=Add, M=Modify
			vTable = vTable.ToUpper();
			vColumn = vColumn.ToUpper();
			vDataType = vDataType.ToUpper(); //Possible Values C=Character,N=Number,D=Date
			try
			{
				// The gate uses <=, so a step whose number equals the current level runs again.
				// This lets several calls share one number. Example: with the level at 10, all
				// three calls numbered 10 run, while any call numbered 9 falls straight through.
				if (nExistingLevel <= nUpdateLevel)
				{
					// A null default skips this block. Otherwise the declared length must be at
					// least the default's length. Length 5 with default N (one character) passes;
					// a length shorter than the default text shows the warning.
					if (sDefaultValue != null)
					{
						if (nLength < sDefaultValue.Length)
						{
							// The message box waits for the user. The return skips both the Mlevel
							// write and the level bump, so later steps still see the old level.
							MessageBox.Show("Data Length Must Be Greater Then Default Value Table :- " + vTable + " " + "Column " + vColumn, "Validate", MessageBoxButtons.OK, MessageBoxIcon.Warning);
							return;
						}
						else
						{
							// A default that parses as a decimal is written bare, and anything
							// else is quoted: 0 becomes " default 0" and N becomes " default 'N'".
							// Only the modify statements below append this clause; the add
							// statements never include it.
							sDefaultValue = sDefaultValue.ToUpper();
							decimal temp;
							if (decimal.TryParse(sDefaultValue, out temp))
							{
								sDefaultValue = " default " + sDefaultValue;
							}
							else
							{
								sDefaultValue = " default '" + sDefaultValue + "'";
							}

						}
					}
					// Maps the one-letter codes to Oracle types, with C and S both giving
					// varchar2. Each mapped text starts with a space, and later comparisons Trim
					// it first. A code other than C, S, N, D or B stays as its upper-cased letter
					// and is used as the type text as it stands.
					if (vDataType == "C")
					{
						vDataType = " varchar2";
					}
					else if (vDataType == "S")
					{
						vDataType = " varchar2";
					}
					else if (vDataType == "N")
					{
						vDataType = " number";
					}
					else if (vDataType == "D")
					{
						vDataType = " date";
					}
					else if (vDataType == "B")
					{
						vDataType = " blob";
					}
					// Check for existance of table
					string sUpdateStmt = "select table_name from user_tables where table_name = '" + vTable + "'";
					// Each query gets a fresh command. If the table is missing from user_tables,
					// nothing is altered, but the Mlevel write and level bump below still happen.
					_cmd = _con.CreateCommand();
					_cmd.CommandText = sUpdateStmt;
					_cmd.CommandType = CommandType.Text;
					// This using spans the whole if/else-if that follows, so the table reader
					// stays open while the nested queries put their own readers into the _rdr
					// field.
					using (_rdr = _cmd.ExecuteReader())
					if (_rdr.Read())
					{
						// Add branch: the column is created only when it is absent, so rerunning
						// an add never tries to add it twice.
						if (vType == "A")
						{
							// Check for existance of column
							string sUpdateStmt1 = "select * from user_tab_columns where table_name = '" + vTable + "' and column_name = '" + vColumn + "'";
							// Any row from user_tab_columns means the column already exists, and
							// the step then does nothing more than the level bookkeeping.
							_cmd = _con.CreateCommand();
							_cmd.CommandText = sUpdateStmt1;
							_cmd.CommandType = CommandType.Text;
							using (_rdr = _cmd.ExecuteReader())
							if (!_rdr.Read())
							{
								_cmd = _con.CreateCommand();
								_cmd.CommandType = CommandType.Text;
								// Date and blob take no size. Other types get (length) or
								// (length,decimal). Example: N,22,2 on EXCHDEPOSIT builds "alter
								// table RMSC_SEGMENT_INFO add EXCHDEPOSIT  number(22,2)", with two
								// spaces because the type text keeps its leading space.
								if (vDataType.ToUpper().Trim() == "DATE")
								{
									sUpdateStmt1 = "alter table " + vTable + " add " + vColumn + " " + vDataType;
									_cmd.CommandText = sUpdateStmt1;
									_cmd.ExecuteNonQuery();
								}
								else if (vDataType.ToUpper().Trim() == "BLOB")
								{
									sUpdateStmt1 = "alter table " + vTable + " add " + vColumn + " " + vDataType;
									_cmd.CommandText = sUpdateStmt1;
									_cmd.ExecuteNonQuery();
								}
								else
								{
									// A decimal count of 0 gives number(22) or varchar2(5); a
									// positive count gives the (length,decimal) form, e.g.
									// number(22,2).
									if (nDecimal > 0)
									{
										sUpdateStmt1 = "alter table " + vTable + " add " + vColumn + " " + vDataType + "(" + nLength.ToString() + "," + nDecimal.ToString() + ")";
									}
									else
									{
										sUpdateStmt1 = "alter table " + vTable + " add " + vColumn + " " + vDataType + "(" + nLength.ToString() + ")";
									}
									_cmd.CommandText = sUpdateStmt1;
									_cmd.ExecuteNonQuery();
								}
							}
						}//end if for vType="A"
						else if (vType == "M")
						{
							// Modify branch: alters an existing column, but only when its current
							// size is not larger than the requested one.
							_cmd = _con.CreateCommand();
							_cmd.CommandType = CommandType.Text;

							if (vDataType.ToUpper().Trim() == "VARCHAR2")
							{
								// For varchar2, the step continues only when the stored
								// data_length is at most nLength, so a column is never shortened
								// here. Example: FILEPATH1 at 20 with a request of 100 matches (20
								// <= 100) and is altered; a column already at 200 finds no row,
								// and the method returns.
								sUpdateStmt = "SELECT column_name FROM User_tab_Columns WHERE table_name= '" + vTable + "' AND  column_name = '" + vColumn + "' AND data_length <= " + nLength.ToString();
								_cmd.CommandText = sUpdateStmt;
								using (_rdr = _cmd.ExecuteReader())
								if (!_rdr.Read())
									return;
							}
							else
								if (vDataType.ToUpper().Trim() == "NUMBER")
							{
								// For number, the check is on data_precision. A number column
								// declared without precision has a null precision, so the
								// comparison finds no row and the method returns. Either return
								// skips the Mlevel write and the level bump for this step.
								sUpdateStmt = "SELECT column_name FROM User_tab_Columns WHERE table_name= '" + vTable + "' AND  column_name = '" + vColumn + "' AND data_precision<= " + nLength.ToString();
								_cmd.CommandText = sUpdateStmt;
								using (_rdr = _cmd.ExecuteReader())
								if (!_rdr.Read())
									return;
							}
							// Last check that the column exists. A missing column leaves this
							// branch without altering anything, but the level bookkeeping still
							// runs.
							sUpdateStmt = "SELECT column_name FROM User_tab_Columns WHERE table_name= '" + vTable + "' AND  column_name = '" + vColumn + "'";

							_cmd.CommandText = sUpdateStmt;
							using (_rdr = _cmd.ExecuteReader())
							if (_rdr.Read())
							{

								if (vDataType.ToUpper().Trim() == "DATE")
								{
									// Date columns get no size, just the type and any default
									// clause.
									sUpdateStmt = "alter table " + vTable + " modify" + " " + vColumn + " " + " " + vDataType + " " + sDefaultValue;
									_cmd.CommandText = sUpdateStmt;
									_cmd.ExecuteNonQuery();
								}
								else
								{
									if (nDecimal > 0)
									{
										// Example: STTJOB with N,9,4 and default 0 builds "alter
										// table RMSC_SEGMENT_INFO modify STTJOB   number(9,4)
										// default 0"; the three spaces come from the two literal
										// spaces plus the type's own.
										sUpdateStmt = "alter table " + vTable + " modify" + " " + vColumn + " " + " " + vDataType + "(" + nLength.ToString() + "," + nDecimal.ToString() + ")" + sDefaultValue;
									}
									else
									{
										// The "( " form puts a space after the parenthesis, which
										// Oracle accepts. With default N on a varchar2(5), it
										// gives "varchar2( 5) default 'N'".
										sUpdateStmt = "alter table " + vTable + " modify" + " " + vColumn + " " + " " + vDataType + "( " + nLength.ToString() + ")" + sDefaultValue;
									}
									_cmd.CommandText = sUpdateStmt;
									_cmd.ExecuteNonQuery();
								}
							}
						}//end if for vType="M"

					}
					//Update database version in RMSC_MAINTENANCE
					updatetable("UPDATE RMSC_MAINTENANCE SET Mlevel='" + nExistingLevel.ToString() + "'");
				} //end if for nExistingLevel<=nUpdateLevel
				// The level is raised only after the write above, so RMSC_MAINTENANCE holds the
				// level from before this step. Example: stored 5, step 7 writes 5 and then sets
				// the in-memory level to 7, and the next writing step stores 7. An exception
				// anywhere above jumps to the catch and skips this bump.
				if (nExistingLevel < nUpdateLevel)
				{
					nExistingLevel = nUpdateLevel;
				}

			}
			catch (Exception ex)
			{
				// The error is logged and the caller carries on with the next step at the
				// unchanged level.
				LogWriter.WriteLog(this, ex);
			}
		}

		//Create the table, if does not exists
		public void CreateTable(ref int nExistingLevel, int nUpdateLevel, string tblName, string cmd)
		{

			// Gated like the column steps, but it never changes nExistingLevel or Mlevel. A table
			// step numbered above the current level therefore keeps being checked on every start
			// until a later column or file step raises the level past it.
			if (nExistingLevel <= nUpdateLevel)
			{
				// Both sides are upper-cased, so the case of tblName does not matter. The check
				// only stops later reruns when cmd creates a table with that same name.
				string SQL = "select table_name from user_tables where upper(table_name) = '" + tblName.ToUpper() + "'";
				_cmd = _con.CreateCommand();
				_cmd.CommandType = CommandType.Text;
				_cmd.CommandText = SQL;
				// The lookup runs outside the try, so a failure there reaches the caller; only the
				// create is caught. The create runs on the same command while the reader is still
				// open.
				using (_rdr = _cmd.ExecuteReader())
				try
				{
					if (!_rdr.Read())
					{
						SQL = cmd;
						_cmd.CommandText = cmd;
						_cmd.ExecuteNonQuery();
					}
				}
				catch (Exception ex)
				{
					// Logs without the instance argument, unlike the other handlers; the walk
					// continues either way.
					LogWriter.WriteLog(ex);
				}
			}
		}
		//Create constraint if does not exists
		public void createconstraint(ref int nExistingLevel, int nUpdateLevel, string tblName, string CONSTR, string cmd)
		{
			// Names are compared exactly as passed, with no upper-casing, so callers pass table
			// and constraint names in upper case as the dictionary stores them. cmd runs only when
			// no such constraint exists; the level is not changed.
			if (nExistingLevel <= nUpdateLevel)
			{
				string SQL = "select CONSTRAINT_NAME from user_constraints where table_name='" + tblName + "' AND constraint_name='" + CONSTR + "'";
				_cmd = _con.CreateCommand();
				_cmd.CommandType = CommandType.Text;
				_cmd.CommandText = SQL;
				// As in CreateTable, a failing lookup is outside the try and reaches the caller.
				using (_rdr = _cmd.ExecuteReader())
				try
				{
					if (!_rdr.Read())
					{
						SQL = cmd;
						_cmd.CommandText = cmd;
						_cmd.ExecuteNonQuery();
					}
				}
				catch (Exception ex)
				{
					LogWriter.WriteLog(ex);
				}
			}
		}
		//Drop constraint if does  exists
		public void dropconstraint(ref int nExistingLevel, int nUpdateLevel, string tblName, string CONSTR, string cmd)
		{
			// Counterpart of createconstraint: cmd runs only when the named constraint is found,
			// so a repeated drop is skipped instead of failing.
			if (nExistingLevel <= nUpdateLevel)
			{
				string SQL = "select CONSTRAINT_NAME from user_constraints where table_name='" + tblName + "' AND constraint_name='" + CONSTR + "'";
				_cmd = _con.CreateCommand();
				_cmd.CommandType = CommandType.Text;
				_cmd.CommandText = SQL;
				using (_rdr = _cmd.ExecuteReader())
				try
				{
					if (_rdr.Read())
					{
						SQL = cmd;
						_cmd.CommandText = cmd;
						_cmd.ExecuteNonQuery();
					}
				}
				catch (Exception ex)
				{
					LogWriter.WriteLog(ex);
				}
			}
		}
		//drop index if  exists
		public void dropindex(ref int nExistingLevel, int nUpdateLevel, string tblName, string CONSTR, string cmd)
		{
			// Same pattern against user_indexes: the DROP INDEX in cmd runs only when an index
			// with that exact name exists on the table.
			if (nExistingLevel <= nUpdateLevel)
			{
				string SQL = "select index_name from user_indexes where table_name='" + tblName + "' AND index_name='" + CONSTR + "'";
				_cmd = _con.CreateCommand();
				_cmd.CommandType = CommandType.Text;
				_cmd.CommandText = SQL;
				using (_rdr = _cmd.ExecuteReader())
				try
				{
					if (_rdr.Read())
					{
						SQL = cmd;
						_cmd.CommandText = cmd;
						_cmd.ExecuteNonQuery();
					}
				}
				catch (Exception ex)
				{
					LogWriter.WriteLog(ex);
				}
			}
		}

		/// <summary>
		/// Passes seven '~'-separated fields, in order, to Functions.updatermsmainxml, then writes
		/// the level and raises it like GetDatabaseMaintenance. There is no level gate, so each
		/// call runs on every start, and its Mlevel write uses whatever level the walk has reached.
		/// </summary>
		public void addupdatefileinrmsmain(ref int nExistingLevel, int nUpdateLevel, string data)
		{
			// The split gives one entry per field. A string with fewer than seven fields throws on
			// the array access inside the try; the error is logged and the level is left
			// unchanged. The MG13 entries below each split into seven fields ending in 0 and 13.
			string[] item = data.Split('~');
			try
			{
				Functions.updatermsmainxml(item[0], item[1], item[2], item[3], item[4], item[5], item[6]);
				updatetable("UPDATE RMSC_MAINTENANCE SET Mlevel='" + nExistingLevel.ToString() + "'");
				if (nExistingLevel < nUpdateLevel)
				{
					nExistingLevel = nUpdateLevel;
				}
			}
			catch (Exception ex)
			{
				LogWriter.WriteLog(this, ex);
			}

		}
		/// <summary>
		/// Takes two '~'-separated fields. The removal only happens when the CTCLTEAMWISE app
		/// setting is exactly N, but the Mlevel write and level bump happen either way.
		/// </summary>
		public void removefileinrmsmain(ref int nExistingLevel, int nUpdateLevel, string data)
		{
			string[] item = data.Split('~');
			try
			{
				// A missing key returns null, which does not equal N, so nothing is removed in
				// that case.
				if (ConfigurationManager.AppSettings["CTCLTEAMWISE"] == "N")
				{
					Functions.removefromrmsmain(item[0], item[1]);
				}
				updatetable("UPDATE RMSC_MAINTENANCE SET Mlevel='" + nExistingLevel.ToString() + "'");
				if (nExistingLevel < nUpdateLevel)
				{
					nExistingLevel = nUpdateLevel;
				}
			}
			catch (Exception ex)
			{
				LogWriter.WriteLog(this, ex);
			}

		}
		/// <summary>
		/// Fills all fifteen slots with CREATE OR REPLACE statements. Each one replaces any
		/// existing object of that name, so running the set again recompiles the same definitions.
		/// </summary>
		private void procedureCRE()
		{
			// Inserts a row when no row matches the five key columns (user, record type, station,
			// fixed prefix, CTCL id). Otherwise it updates CLIENTID and PROCLIENT on the matching
			// rows. The procedure commits itself.
			proc[0] = "CREATE OR REPLACE PROCEDURE BRANCHFILEUPDATE (\n  vUSERID IN VARCHAR2,\n  vCLIENTID IN VARCHAR2,\n  vRECORDTYPE IN VARCHAR2,\n  vSTATION IN VARCHAR2,\n  vPROCLIENT IN VARCHAR2,\n  vFIXEDPREFIX IN VARCHAR2,\n  vCTCLID IN VARCHAR2\n\n) is\nnCount PLS_INTEGER:=0;\nBEGIN\n   select count(*) into nCount from RMSC_BRANCHFILE where userid= vuserid and recordtype= vrecordtype and station= vstation and fixedprefix= vfixedprefix and ctclid= vctclid;\n   If nCount=0 or nCount is Null Then\n    insert into RMSC_BRANCHFILE(USERID,CLIENTID,RECORDTYPE,STATION,PROCLIENT,FIXEDPREFIX,CTCLID) values(vUSERID,vCLIENTID,vRECORDTYPE,vSTATION,vPROCLIENT,vFIXEDPREFIX,vCTCLID);\n   Else\n     update RMSC_BRANCHFILE set CLIENTID=vCLIENTID,PROCLIENT= vproclient  where userid= vuserid and recordtype= vrecordtype and station= vstation and fixedprefix= vfixedprefix and ctclid= vctclid;\n  End If;\n  Commit;\nEND BRANCHFILEUPDATE;";

			// Insert only. Any error is rolled back and swallowed inside the procedure, so a
			// caller sees no exception even when the row was not added.
			proc[1] = "CREATE OR REPLACE PROCEDURE BRANCHUPDATE\n(\n  vCODE IN VARCHAR2,\n  vNAME IN VARCHAR2,\n  vADD1 IN VARCHAR2,\n  vADD2 IN VARCHAR2,\n  vADD3 IN VARCHAR2,\n  vADD4 IN VARCHAR2,\n  vPHNOS IN VARCHAR2,\n  vEMAIL IN VARCHAR2\n) is\nBEGIN\n    insert into rmsc_rmsbranchmst(code,name,add1,add2,add3,add4,phnos,email) values(vCODE,vNAME,vADD1,vADD2,vADD3,vADD4,vPHNOS,vEMAIL);\n     commit;\n      exception\n      when others then\n        rollback;\nEND BRANCHUPDATE;";

			// Adds to the stored amounts rather than replacing them, and nvl counts a null column
			// as 0. Example: deposit 100 plus a call with 50 leaves 150; a client with no row gets
			// a new row holding 50.
			proc[2] = "create or replace procedure RMSC_GETUPDATEDEPOSIT(vClientCode in Varchar2,vDeposit in Number,vCollateral in Number) is\n  nCount PLS_INTEGER:=0;\nBEGIN\n  select count(*) into  nCount from rmsc_deposit where clientcd = vClientCode;\n  If nCount=0 or nCount is Null Then\n\tinsert into rmsc_deposit(clientcd,deposit,collateral) values (vClientCode,vDeposit,vCollateral);\n  Else\n    update rmsc_deposit set deposit = nvl(deposit,0) + vDeposit,collateral = nvl(collateral,0) + vCollateral where clientcd = vClientCode;\n  End If;\n  Commit;\nEND RMSC_GETUPDATEDEPOSIT;";

			// Same accumulate-or-insert pattern for the five DEP columns, keyed by client code. It
			// needs DEP1 to DEP5 to exist when compiled.
			proc[3] = "CREATE OR REPLACE procedure RMSC_GETUPDATETEMPMAPING(vClientCode in Varchar2,vDeposit1 in Number,vDeposit2 in Number,vDeposit3 in Number,vDeposit4 in Number,vDeposit5 in Number) is \n  nCount PLS_INTEGER:=0;\nBEGIN\n  select count(*) into  nCount from rmsc_tempatemapping where clientcd = vClientCode;\n  If nCount=0 or nCount is Null Then\n\t insert into rmsc_tempatemapping(clientcd,dep1,dep2,dep3,dep4,dep5) values (vClientCode,vDeposit1,vDeposit2,vDeposit3,vDeposit4,vDeposit5); \n  Else\n    update rmsc_tempatemapping set dep1 = nvl(dep1,0) + vDeposit1, dep2 = nvl(dep2,0) + vDeposit2,dep3 = nvl(dep3,0) + vDeposit3, dep4 = nvl(dep4,0) + vDeposit4,dep5 = nvl(dep5,0) + vDeposit5 where clientcd = vClientCode; \n  End If;\n  Commit;\nEND RMSC_GETUPDATETEMPMAPING;";

			// Upsert keyed by user id and segment. Unlike the deposit procedures, the update
			// replaces all limit values with the ones passed in.
			proc[4] = "CREATE OR REPLACE PROCEDURE \"RMSC_GETUPDATEUSEIDLIMIT\" (\nvSEGMENT in Varchar2,vUSERID in Varchar2,vDESCRIPTION in Varchar2,vBUYLIMIT in Number,vSELLLIMIT in Number,vBUYPREMIUM in Number,vSELLPREMIUM in Number,vBUYLIMITO in Number,vSELLLIMITO in Number,vBUYPREMIUMO in Number,vSELLPREMIUMO in Number,vOPRATERID  in Varchar2) is\n  nCount PLS_INTEGER:=0;\nBEGIN\n  select count(*) into  nCount from rmsc_useridwise_limit where userid = vUserID and segment = vSegment;\n  If nCount=0 or nCount is Null Then\n\tinsert into\n\t\trmsc_useridwise_limit(SEGMENT,USERID,DESCRIPTION,BUYLIMIT,SELLLIMIT,BUYPREMIUM,SELLPREMIUM,BUYLIMITO,SELLLIMITO,BUYPREMIUMO,SELLPREMIUMO,OPRATERID)\n\tvalues\n\t(vSEGMENT,vUSERID,vDESCRIPTION,vBUYLIMIT,vSELLLIMIT,vBUYPREMIUM,vSELLPREMIUM,vBUYLIMITO,vSELLLIMITO,vBUYPREMIUMO,vSELLPREMIUMO,vOPRATERID);\n  Else\n\tupdate\n\t\trmsc_useridwise_limit set DESCRIPTION=vDESCRIPTION,BUYLIMIT=vBUYLIMIT,SELLLIMIT=vSELLLIMIT,BUYPREMIUM=vBUYPREMIUM,SELLPREMIUM=vSELLPREMIUM,BUYLIMITO=vBUYLIMITO,SELLLIMITO=vSELLLIMITO,BUYPREMIUMO=vBUYPREMIUMO,SELLPREMIUMO=vSELLPREMIUMO,OPRATERID=vOPRATERID where userid = vUserID and segment = vSegment;\n  End If;\n  Commit;\nEND RMSC_GETUPDATEUSEIDLIMIT;";

			// Upsert of one RM master row keyed by RM_CODE. Errors are rolled back inside the
			// procedure.
			proc[5] = "CREATE OR REPLACE PROCEDURE RMSC_RMSRMUPDATE\n(\n    vRM_CODE IN varchar2,\n    vRM_NAME IN varchar2,\n    vEMAILNO IN varchar2,\n    vMOBILENO IN varchar2\n)\n is\n  nCount PLS_INTEGER:=0;\nBEGIN\nselect count(*) into  nCount from RMSC_RMMASTER  where RM_CODE = vRM_CODE;\n  If nCount=0 or nCount is Null Then\n        insert into RMSC_RMMASTER(RM_CODE,RM_NAME,MOBILENO,EMAILNO) values (vRM_CODE,vRM_NAME,vMOBILENO,vEMAILNO);\n   Else\n        UPDATE RMSC_RMMASTER SET RM_NAME=vRM_NAME,MOBILENO=vMOBILENO,EMAILNO=vEMAILNO where RM_code=vRM_CODE;\n  End If;\n  commit;\n      exception\n      when others then\n        rollback;\n\nEND RMSC_RMSRMUPDATE;";

			// Picks the column pair from vSegment and adds the amounts to it, creating the client
			// row if it is missing. The count is taken once, by client only, so a row created for
			// one segment is updated, not duplicated, by the next. Example: NSEFO with 10 and 5 on
			// a row whose NSEFO columns are null gives 10 and 5. UNREAL, CASHMARGIN and ALL update
			// one column and ignore vCollateral. Any other segment only commits.
			proc[6] = "CREATE OR REPLACE PROCEDURE \"RMSC_SEGMENTWISEDEPOSIT\"(vSegment    in Varchar2,\n                                                               vClientCode in Varchar2,\n                                                               vDeposit    in Number,\n                                                               vCollateral in Number) is\n  nCount PLS_INTEGER := 0;\nBEGIN\n  select count(*)\n    into nCount\n    from rmsc_deposit\n   where clientcd = vClientCode;\n  if vSegment = 'NSEFO' THEN\n    If nCount = 0 or nCount is Null Then\n      insert into rmsc_deposit\n        (clientcd, DEPOSIT_NSEFO, COLLATERAL_NSEFO)\n      values\n        (vClientCode, vDeposit, vCollateral);\n      COMMIT;\n    Else\n      update rmsc_deposit\n         set DEPOSIT_NSEFO    = nvl(DEPOSIT_NSEFO, 0) + vDeposit,\n             COLLATERAL_NSEFO = nvl(COLLATERAL_NSEFO, 0) + vCollateral\n       where clientcd = vClientCode;\n      COMMIT;\n    End If;\n\n  elsif vSegment = 'NSEEQ' THEN\n    If nCount = 0 or nCount is Null Then\n      insert into rmsc_deposit\n        (clientcd, DEPOSIT_NSEEQ, COLLATERAL_NSEEQ)\n      values\n        (vClientCode, vDeposit, vCollateral);\n      COMMIT;\n    Else\n      update rmsc_deposit\n         set DEPOSIT_NSEEQ    = nvl(DEPOSIT_NSEEQ, 0) + vDeposit,\n             COLLATERAL_NSEEQ = nvl(COLLATERAL_NSEEQ, 0) + vCollateral\n       where clientcd = vClientCode;\n      COMMIT;\n    End If;\n\n  elsif vSegment = 'BSEEQ' THEN\n    If nCount = 0 or nCount is Null Then\n      insert into rmsc_deposit\n        (clientcd, DEPOSIT_BSEEQ, COLLATERAL_BSEEQ)\n      values\n        (vClientCode, vDeposit, vCollateral);\n      COMMIT;\n    Else\n      update rmsc_deposit\n         set DEPOSIT_BSEEQ    = nvl(DEPOSIT_BSEEQ, 0) + vDeposit,\n             COLLATERAL_BSEEQ = nvl(COLLATERAL_BSEEQ, 0) + vCollateral\n       where clientcd = vClientCode;\n      COMMIT;\n    End If;\n\n  elsif vSegment = 'BSEFO' THEN\n    If nCount = 0 or nCount is Null Then\n      insert into rmsc_deposit\n        (clientcd, DEPOSIT_BSEFO, COLLATERAL_BSEFO)\n      values\n        (vClientCode, vDeposit, vCollateral);\n      COMMIT;\n    Else\n      update rmsc_deposit\n         set DEPOSIT_BSEFO    = nvl(DEPOSIT_BSEFO, 0) + vDeposit,\n             COLLATERAL_BSEFO = nvl(COLLATERAL_BSEFO, 0) + vCollateral\n       where clientcd = vClientCode;\n      COMMIT;\n    End If;\n  elsif vSegment = 'MCXEQ' THEN\n    If nCount = 0 or nCount is Null Then\n      insert into rmsc_deposit\n        (clientcd, DEPOSIT_MCXEQ, COLLATERAL_MCXEQ)\n      values\n        (vClientCode, vDeposit, vCollateral);\n      COMMIT;\n    Else\n      update rmsc_deposit\n         set DEPOSIT_MCXEQ    = nvl(DEPOSIT_MCXEQ, 0) + vDeposit,\n             COLLATERAL_MCXEQ = nvl(COLLATERAL_MCXEQ, 0) + vCollateral\n       where clientcd = vClientCode;\n      COMMIT;\n    End If;\n  elsif vSegment = 'MCXFO' THEN\n    If nCount = 0 or nCount is Null Then\n      insert into rmsc_deposit\n        (clientcd, DEPOSIT_MCXFO, COLLATERAL_MCXFO)\n      values\n        (vClientCode, vDeposit, vCollateral);\n      COMMIT;\n    Else\n      update rmsc_deposit\n         set DEPOSIT_MCXFO    = nvl(DEPOSIT_MCXFO, 0) + vDeposit,\n             COLLATERAL_MCXFO = nvl(COLLATERAL_MCXFO, 0) + vCollateral\n       where clientcd = vClientCode;\n      COMMIT;\n    End If;\n  elsif vSegment = 'MCX' THEN\n    If nCount = 0 or nCount is Null Then\n      insert into rmsc_deposit\n        (clientcd, DEPOSIT_MCX, COLLATERAL_MCX)\n      values\n        (vClientCode, vDeposit, vCollateral);\n      COMMIT;\n    Else\n      update rmsc_deposit\n         set DEPOSIT_MCX    = nvl(DEPOSIT_MCX, 0) + vDeposit,\n             COLLATERAL_MCX = nvl(COLLATERAL_MCX, 0) + vCollateral\n       where clientcd = vClientCode;\n      COMMIT;\n    End If;\n  elsif vSegment = 'NCDEX' THEN\n    If nCount = 0 or nCount is Null Then\n      insert into rmsc_deposit\n        (clientcd, DEPOSIT_NCDEX, COLLATERAL_NCDEX)\n      values\n        (vClientCode, vDeposit, vCollateral);\n      COMMIT;\n    Else\n      update rmsc_deposit\n         set DEPOSIT_NCDEX    = nvl(DEPOSIT_NCDEX, 0) + vDeposit,\n             COLLATERAL_NCDEX = nvl(COLLATERAL_NCDEX, 0) + vCollateral\n       where clientcd = vClientCode;\n      COMMIT;\n    End If;\n  elsif vSegment = 'MCXCD' THEN\n    If nCount = 0 or nCount is Null Then\n      insert into rmsc_deposit\n        (clientcd, DEPOSIT_MCXCD, COLLATERAL_MCXCD)\n      values\n        (vClientCode, vDeposit, vCollateral);\n      COMMIT;\n    Else\n      update rmsc_deposit\n         set DEPOSIT_MCXCD    = nvl(DEPOSIT_MCXCD, 0) + vDeposit,\n             COLLATERAL_MCXCD = nvl(COLLATERAL_MCXCD, 0) + vCollateral\n       where clientcd = vClientCode;\n      COMMIT;\n    End If;\n  elsif vSegment = 'NSECD' THEN\n    If nCount = 0 or nCount is Null Then\n      insert into rmsc_deposit\n        (clientcd, DEPOSIT_NSECD, COLLATERAL_NSECD)\n      values\n        (vClientCode, vDeposit, vCollateral);\n      COMMIT;\n    Else\n      update rmsc_deposit\n         set DEPOSIT_NSECD    = nvl(DEPOSIT_NSECD, 0) + vDeposit,\n             COLLATERAL_NSECD = nvl(COLLATERAL_NSECD, 0) + vCollateral\n       where clientcd = vClientCode;\n      COMMIT;\n    End If;\n  elsif vSegment = 'BSECD' THEN\n    If nCount = 0 or nCount is Null Then\n      insert into rmsc_deposit\n        (clientcd, DEPOSIT_BSECD, COLLATERAL_BSECD)\n      values\n        (vClientCode, vDeposit, vCollateral);\n      COMMIT;\n    Else\n      update rmsc_deposit\n         set DEPOSIT_BSECD    = nvl(DEPOSIT_BSECD, 0) + vDeposit,\n             COLLATERAL_BSECD = nvl(COLLATERAL_BSECD, 0) + vCollateral\n       where clientcd = vClientCode;\n      COMMIT;\n    End If;\n  elsif vSegment = 'DGCX' THEN\n    If nCount = 0 or nCount is Null Then\n      insert into rmsc_deposit\n        (clientcd, DEPOSIT_DGCX, COLLATERAL_DGCX)\n      values\n        (vClientCode, vDeposit, vCollateral);\n      COMMIT;\n    Else\n      update rmsc_deposit\n         set DEPOSIT_DGCX    = nvl(DEPOSIT_DGCX, 0) + vDeposit,\n             COLLATERAL_DGCX = nvl(COLLATERAL_DGCX, 0) + vCollateral\n       where clientcd = vClientCode;\n      COMMIT;\n    End If;\n\telsif vSegment = 'NSECOM' THEN\n    If nCount = 0 or nCount is Null Then\n      insert into rmsc_deposit\n        (clientcd, DEPOSIT_NSECOM, COLLATERAL_NSECOM)\n      values\n        (vClientCode, vDeposit, vCollateral);\n      COMMIT;\n    Else\n      update rmsc_deposit\n         set DEPOSIT_NSECOM    = nvl(DEPOSIT_NSECOM, 0) + vDeposit,\n             COLLATERAL_NSECOM = nvl(COLLATERAL_NSECOM, 0) + vCollateral\n       where clientcd = vClientCode;\n      COMMIT;\n    End If;\n\t\telsif vSegment = 'BSECOM' THEN\n    If nCount = 0 or nCount is Null Then\n      insert into rmsc_deposit\n        (clientcd, DEPOSIT_BSECOM, COLLATERAL_BSECOM)\n      values\n        (vClientCode, vDeposit, vCollateral);\n      COMMIT;\n    Else\n      update rmsc_deposit\n         set DEPOSIT_BSECOM    = nvl(DEPOSIT_BSECOM, 0) + vDeposit,\n             COLLATERAL_BSECOM = nvl(COLLATERAL_BSECOM, 0) + vCollateral\n       where clientcd = vClientCode;\n      COMMIT;\n    End If;\n  elsif vSegment = 'UNREAL' THEN\n    If nCount = 0 or nCount is Null Then\n      insert into rmsc_deposit\n        (clientcd, deposit_unreal)\n      values\n        (vClientCode, vDeposit);\n      COMMIT;\n    Else\n      update rmsc_deposit\n         set deposit_unreal = nvl(deposit_unreal, 0) + vDeposit\n       where clientcd = vClientCode;\n      COMMIT;\n    End If;\n elsif vSegment = 'CASHMARGIN' THEN\n    If nCount = 0 or nCount is Null Then\n      insert into rmsc_deposit\n        (clientcd, CASHMARGIN)\n      values\n        (vClientCode, vDeposit);\n      COMMIT;\n    Else\n      update rmsc_deposit\n         set CASHMARGIN = nvl(CASHMARGIN, 0) + vDeposit\n       where clientcd = vClientCode;\n      COMMIT;\n    End If;\n  elsif vSegment = 'ALL' THEN\n    If nCount = 0 or nCount is Null Then\n      insert into rmsc_deposit\n        (clientcd, deposit)\n      values\n        (vClientCode, vDeposit);\n      COMMIT;\n    Else\n      update rmsc_deposit\n         set deposit = nvl(deposit, 0) + vDeposit\n       where clientcd = vClientCode;\n      COMMIT;\n    End If;\n  ELSE\n    COMMIT;\n  End If;\nEND RMSC_segmentwisedeposit;";

			// Insert only: a party code that already exists is left as it is.
			proc[7] = "CREATE OR REPLACE PROCEDURE RMSPARTYMSTUPDATE\n(\n    vPAR_CODE IN varchar2,\n    vPAR_NAME IN varchar2,\n    vSHORTNM IN varchar2,\n    vPAR_ADD1 IN varchar2,\n    vPAR_ADD2 IN varchar2,\n    vPAR_ADD3 IN varchar2,\n    vPAR_ADD4 IN varchar2,\n    vPINCODE IN varchar2,\n    vPHNOS IN varchar2,\n    vMOBILENO IN varchar2,\n    vEMAILNO IN varchar2,\n    vBRANCHIND IN varchar2,\n    vSUBBRANCHIND IN varchar2,\n    vGROUPCLIENT IN varchar2,\n    vMOBILENOS IN varchar2,\n    vCATG IN varchar2,\n    vREGIONID IN varchar2,\n    vRMTLCODE IN varchar2,\n    vREMARKS IN varchar2,\n    vSMSSEND IN varchar2,\n    vRECTYPE IN varchar2\n)\n is\n  nCount PLS_INTEGER:=0;\nBEGIN\nselect count(*) into  nCount from RMSC_RMSPARTYMST  where PAR_CODE = vPAR_CODE;\n  If nCount=0 or nCount is Null Then\n        insert into RMSC_RMSPARTYMST(PAR_CODE,PAR_NAME,SHORTNM,PAR_ADD1,PAR_ADD2,PAR_ADD3,PAR_ADD4,PINCODE,PHNOS,MOBILENO,EMAILNO,BRANCHIND,SUBBRANCHIND,GROUPCLIENT,MOBILENOS,CATG,REGIONID,RMTLCODE,REMARKS,SMSSEND,RECTYPE) values (vPAR_CODE,vPAR_NAME,vSHORTNM,vPAR_ADD1,vPAR_ADD2,vPAR_ADD3,vPAR_ADD4,vPINCODE, vPHNOS,vMOBILENO,vEMAILNO,vBRANCHIND,vSUBBRANCHIND,vGROUPCLIENT,vMOBILENOS,vCATG,vREGIONID,vRMTLCODE,vREMARKS,vSMSSEND,vRECTYPE);\n  End If;\n  commit;\n      exception\n      when others then\n        rollback;\n\nEND RMSPARTYMSTUPDATE;";

			// Insert or update by PAR_CODE. The update sets every column except RECTYPE, so
			// RECTYPE keeps the value from the first insert.
			proc[8] = "CREATE OR REPLACE PROCEDURE RMSPARTYMSTUPDATE_INS\n(\n    vPAR_CODE IN varchar2,\n    vPAR_NAME IN varchar2,\n    vSHORTNM IN varchar2,\n    vPAR_ADD1 IN varchar2,\n    vPAR_ADD2 IN varchar2,\n    vPAR_ADD3 IN varchar2,\n    vPAR_ADD4 IN varchar2,\n    vPINCODE IN varchar2,\n    vPHNOS IN varchar2,\n    vMOBILENO IN varchar2,\n    vEMAILNO IN varchar2,\n    vBRANCHIND IN varchar2,\n    vSUBBRANCHIND IN varchar2,\n    vGROUPCLIENT IN varchar2,\n    vMOBILENOS IN varchar2,\n    vCATG IN varchar2,\n    vREGIONID IN varchar2,\n    vRMTLCODE IN varchar2,\n    vREMARKS IN varchar2,\n    vSMSSEND IN varchar2,\n    vRECTYPE IN varchar2\n)\n is\n nCount PLS_INTEGER:=0;\nBEGIN\nselect count(*) into  nCount from RMSC_RMSPARTYMST  where PAR_CODE = vPAR_CODE;\n  If nCount=0 or nCount is Null Then\n    insert into RMSC_RMSPARTYMST(PAR_CODE,PAR_NAME,SHORTNM,PAR_ADD1,PAR_ADD2,PAR_ADD3,PAR_ADD4,PINCODE,PHNOS,MOBILENO,EMAILNO,BRANCHIND,SUBBRANCHIND,GROUPCLIENT,MOBILENOS,CATG,REGIONID,RMTLCODE,REMARKS,SMSSEND,RECTYPE) values (vPAR_CODE,vPAR_NAME,vSHORTNM,vPAR_ADD1,vPAR_ADD2,vPAR_ADD3,vPAR_ADD4,vPINCODE, vPHNOS,vMOBILENO,vEMAILNO,vBRANCHIND,vSUBBRANCHIND,vGROUPCLIENT,vMOBILENOS,vCATG,vREGIONID,vRMTLCODE,vREMARKS,vSMSSEND,vRECTYPE);\n\n   Else\n      UPDATE RMSC_RMSPARTYMST SET PAR_NAME=vPAR_NAME,SHORTNM=vSHORTNM,PAR_ADD1=vPAR_ADD1,PAR_ADD2=vPAR_ADD2,PAR_ADD3=vPAR_ADD3,PAR_ADD4=vPAR_ADD4,PINCODE=vPINCODE,PHNOS=vPHNOS,MOBILENO=vMOBILENO,EMAILNO=vEMAILNO,BRANCHIND=vBRANCHIND,SUBBRANCHIND=vSUBBRANCHIND,GROUPCLIENT=vGROUPCLIENT,MOBILENOS=vMOBILENOS,CATG=vCATG,REGIONID=vREGIONID,RMTLCODE=vRMTLCODE,REMARKS=vREMARKS,SMSSEND=vSMSSEND where par_code=vPAR_CODE;\n  End If;\n  commit;\n      exception\n      when others then\n        rollback;\nEND RMSPARTYMSTUPDATE_INS;";

			// Turns a count of seconds into a date by adding jiffy/86400 days to a fixed base
			// date; 0 gives NULL. Example: 86400 gives the base date plus one day, and 3600 gives
			// the base date plus one hour.
			proc[9] = "create or replace function jiffydate(jiffy number) return date\nis dt1 date;\nbegin\n  if (jiffy=0) then\n  \t dt1 := Null;\n  else\n    select to_date('1980-01-01','yyyy-mm-dd' ) + ( jiffy / ( 24*60*60 ) )  into dt1  from  dual;\n  end if;\n return dt1;\nend ;";

			// Same conversion against a different fixed base date; 0 still gives NULL.
			proc[10] = "CREATE OR REPLACE FUNCTION \"JIFFYDATEMCX\" (jiffy number)\n    return date\nis dt1 date;\nbegin\n  if (jiffy=0) then\n    dt1 := Null;\n  else\n    select to_date('1970-01-01','yyyy-mm-dd' ) + ( jiffy / ( 24*60*60 ) )  into dt1  from  dual;\n  end if;\n return dt1;\nend;";

			// Insert only, filling SUB_CODE, SUB_NAME and EMAILNO. An existing code is left
			// unchanged, and errors are rolled back inside.
			proc[11] = "Create or replace PROCEDURE RMSC_RMSSUBUPDATE\n(\nvSUB_CODE IN varchar2,\nvSUB_NAME IN varchar2,\nvEMAILNO IN varchar2\n)\nis\nnCount PLS_INTEGER:=0;\nBEGIN\nselect count(*) into  nCount from RMSC_SUBMASTER  where SUB_CODE = vSUB_CODE;\n If nCount=0 or nCount is Null Then\ninsert into RMSC_SUBMASTER(SUB_CODE,SUB_NAME,EMAILNO) values (vSUB_CODE,vSUB_NAME,vEMAILNO);\nEnd If;\ncommit;\n   exception\n  when others then\n   rollback;\nEND RMSC_RMSSUBUPDATE;";

			// The existence test matches ReportDate against vReportDate parsed as dd-MON-yyyy. The
			// update branch sets only the row of that same date.
			proc[12] = "CREATE OR REPLACE PROCEDURE RMSC_GetMarginAnalysis(vReportDate in Varchar2,vNiftyFut in Number,vTtlMrgnAvl in Number,vSPILRate in Number,vMrgnNiftyFut in Number,vMrgStFut in Number,vMrgStOpt in Number,vNiftyCallMargin in Number,vNiftyPutMargin in Number,vRemarks in Varchar2) is\n  nCount PLS_INTEGER:=0;\nBEGIN\n  select count(*) into  nCount from rmsc_MarginAnalysis where ReportDate = to_date(vReportDate,'dd-MON-yyyy');\n  If nCount=0 or nCount is Null Then\n    \tinsert into\trmsc_MarginAnalysis(ReportDate,NiftyFut,TtlMrgnAvl,SPILRate,MrgnNiftyFut,MrgStFut,MrgStOpt,NiftyCallMargin,NiftyPutMargin,Remarks)\n\tvalues\n\t(vReportDate,vNiftyFut,vTtlMrgnAvl,vSPILRate,vMrgnNiftyFut,vMrgStFut,vMrgStOpt,vNiftyCallMargin,vNiftyPutMargin,vRemarks);\n  Else\n    update rmsc_MarginAnalysis set NiftyFut=vNiftyFut,TtlMrgnAvl=vTtlMrgnAvl,SPILRate=vSPILRate,MrgnNiftyFut=vMrgnNiftyFut,MrgStFut=vMrgStFut,MrgStOpt=vMrgStOpt,NiftyCallMargin=vNiftyCallMargin,NiftyPutMargin=vNiftyPutMargin,Remarks=vRemarks where ReportDate = to_date(vReportDate,'dd-MON-yyyy');\n  End If;\n  Commit;\nEND RMSC_GetMarginAnalysis;";

			// Sets ltp for one token on the rate table chosen by vSegment. The CASE has no ELSE,
			// so a segment not listed raises CASE_NOT_FOUND. There is no commit inside, so the
			// change stays in the caller's transaction.
			proc[13] = "CREATE OR REPLACE PROCEDURE rmsc_SAVERATE\n(\nvSegment IN VARCHAR2,\nvToken IN VARCHAR2,\nvLtp IN VARCHAR2\n) AS\nBEGIN\nCASE\n  WHEN vSegment='NSEEQ' THEN\n    UPDATE rmsc_spannserate set ltp=vLtp where token= vtoken;\n  WHEN vSegment='NSEFO' THEN\n     UPDATE RMSC_SPANFORATE set ltp=vLtp where token= vtoken;\n  WHEN vSegment='NSECD' THEN\n     UPDATE RMSC_SPANRATENSECD set ltp=vLtp where token= vtoken;\n  WHEN vSegment='BSEEQ' THEN\n    UPDATE rmsc_spanbserate set ltp=vLtp where token= vtoken;\n  WHEN vSegment='BSEFO' THEN\n     UPDATE rmsc_spanBSErate set ltp=vLtp where token= vtoken;\n  WHEN vSegment='BSECD' THEN\n     UPDATE rmsc_spanratebsecd set ltp=vLtp where token= vtoken;\n  WHEN vSegment='MCX' THEN\n     UPDATE RMSC_SPANRATEMCX set ltp=vLtp where token= vtoken;\n  WHEN vSegment='NCDEX' THEN\n     UPDATE RMSC_SPANRATENCDEX set ltp=vLtp where token= vtoken;\n  WHEN vSegment='MCXEQ' THEN\n    UPDATE rmsc_spanmcxrate set ltp=vLtp where token= vtoken;\n  WHEN vSegment='MCXFO' THEN\n     UPDATE RMSC_SPANMFORATE set ltp=vLtp where token= vtoken;\n  WHEN vSegment='MCXCD' THEN\n    UPDATE RMSC_SPANRATEMCXSX set ltp=vLtp where token= vtoken;\nEND CASE;\nEND rmsc_SAVERATE;";

			// Upsert keyed by symbol, segment and series. Series=vSeries is never true when either
			// side is null, so a null series always takes the insert branch.
			proc[14] = "create or replace procedure RMSC_GETUPDATEEQLIMIT(vSEGMENT in Varchar2,vSymbol in Varchar2,vSeries in Varchar2,vLIMIT in Number) is\n  nCount PLS_INTEGER:=0;\n\nbegin\n  select count(*) into  nCount from RMSC_EQUITYLIMIT where Symbol = vSymbol and segment = vSegment and Series=vSeries;\n  If nCount=0 or nCount is Null Then\n    insert into RMSC_EQUITYLIMIT(SEGMENT,Symbol,series,LIMIT)values(vSEGMENT,vSymbol,vSeries,vLIMIT);\n  Else\n    update RMSC_EQUITYLIMIT set Limit=vLIMIT where Symbol = vSymbol and segment = vSegment and Series=vSeries;\n  End If;\n  commit;\nend RMSC_GETUPDATEEQLIMIT;";

		}
		/// <summary>
		/// Only stores the statement in dgcx[0]; nothing is executed here.
		/// </summary>
		private void CreateDgcx()
		{
			dgcx[0] = "Create Table Rmsc_SpandgcxRate( InstrumentType varchar2(15),ContractId varchar2(64),UnderlyingUniqueId varchar2(64),MarketName varchar2(255),DgcsMarketListName varchar2(255),SegmentName varchar2(255),OptionType varchar2(2),StrikePrice number(21,6),ExpiryDate date,AdjustedClosingPrice number(21,6),InstrumentName varchar2(255),ContractMultiplier number(12,0),UnderlyingQuantityUnit varchar2(40),Additionalinformation varchar2(255),OrderbookID number(10),ContractSize varchar2(22),TradableLot number(12,0),PriceTick number(21,6),NearMonthContract varchar2(64),FarMonthContract varchar2(64),ContractStartDate date,ContractEndDate date,TenderStartDate date,TenderEndDate date,DeliveryStartDate date,DeliveryEndDate date,MarginIndicator varchar2(1),RegularBuyMargin number(21,6),RegularSellMargin number(21,6),SpecialBuyMargin number(21,6),SpecialSellMargin number(21,6),TenderBuyMargin number(21,6),TenderSellMargin number(21,6),DeliveryBuyMargin number(21,6),DeliverySellMargin number(21,6),LimitforAllClient number(21,6),LimitforOnlyAllClient number(21,6),LimitforOnlyAllOwn number(21,6),LimitPerClientAccount number(21,6),LimitPerOwnAccount number(21,6),DeliveryMonth varchar2(30),TradingCurrency varchar2(3),SettlementCurrency varchar2(3),DeliveryContractSize Number(12,0))";
		}
		/// <summary>
		/// Rebuilds proc and runs each entry through updatetable in index order. There is no level
		/// gate, so every call recompiles all fifteen objects. A failed statement is logged, and
		/// the loop goes on to the next.
		/// </summary>
		private void createrefreshpro()
		{
			procedureCRE();
			foreach (string storeproc in proc)
			{
				updatetable(storeproc);
			}
		}
		/// <summary>
		/// Runs one statement on the shared command, replacing its text. Errors are logged and
		/// swallowed, so callers cannot tell whether it ran. It needs a command created by an
		/// earlier step.
		/// </summary>
		public void updatetable(string vSql)
		{
			_cmd.CommandText = vSql;
			try
			{
				_cmd.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				LogWriter.WriteLog(this, ex);
			}
		}

		//Update and verify database with existing structure
		public void UpdateDatabase()
		{
			string sUpdateStmt;
			// Starts at 0. If reading RMSC_MAINTENANCE fails below, every gated step is attempted,
			// and only the existence checks inside them prevent duplicates.
			int nExistingLevel = 0;

			//check maintenance table exists or not. If not create one
			sUpdateStmt = "select table_name from user_tables where table_name = 'RMSC_MAINTENANCE'";
			// Creates the shared command that updatetable and TableDateinsert reuse later in the
			// walk.
			_cmd = _con.CreateCommand();
			_cmd.CommandType = CommandType.Text;
			_cmd.CommandText = sUpdateStmt;
			try
			{
				using (_rdr = _cmd.ExecuteReader())
				if (!_rdr.Read()) //if no record exists
				{
					// A one-column table; only the first row read below is taken as the level.
					sUpdateStmt = "create table RMSC_MAINTENANCE(Mlevel number(10))";
					_cmd.CommandText = sUpdateStmt;
					_cmd.ExecuteNonQuery();

				}
				//Check for existing maintenance record
				sUpdateStmt = "select Mlevel from RMSC_MAINTENANCE";
				_cmd.CommandText = sUpdateStmt;
				// This reader stays open through the if/else below, so the else branch can still
				// read the column.
				using (_rdr = _cmd.ExecuteReader())
				if (!_rdr.Read()) //if no record exists
				{
					// A fresh table gets level 0, which makes every gated step eligible on this
					// first run.
					sUpdateStmt = "insert into RMSC_MAINTENANCE(Mlevel) values (0)";
					_cmd.CommandText = sUpdateStmt;
					_cmd.ExecuteNonQuery();
					nExistingLevel = 0;
				}
				else
				{
					// Convert.ToInt32 of a null Mlevel (DBNull) throws. That lands in the catch
					// and leaves the level at 0.
					nExistingLevel = Convert.ToInt32(_rdr["mlevel"]); // nExistingLevel contains the existing level of database
				}
			}
			catch (Exception ex)
			{
				LogWriter.WriteLog(this, ex);
			}

			//Start modifying the existing table structure
			GetDatabaseMaintenance(ref nExistingLevel, 1, "A", "RMSC_SEGMENT_INFO", "EXCHDEPOSIT", "N", 22, 2, "");
			// The second argument of each call is its step number. From level 0, the first step-1
			// call writes 0 and sets the level to 1, the next step-1 calls write 1, and the step-2
			// call writes 1 and sets 2. A database stored at 150 skips every gated step numbered
			// below 150.
			GetDatabaseMaintenance(ref nExistingLevel, 1, "A", "RMSC_SEGMENT_INFO", "AWAYFROMMARKET", "N", 10, 2, "");
			GetDatabaseMaintenance(ref nExistingLevel, 1, "A", "RMSC_SEGMENT_INFO", "LARGETRADE", "N", 22, 2, "");
			GetDatabaseMaintenance(ref nExistingLevel, 2, "A", "RMSC_SEGMENT_INFO", "EXCHDEPOSIT_NONCASH", "N", 22, 2, "");
			GetDatabaseMaintenance(ref nExistingLevel, 3, "A", "RMSC_SEGMENT_INFO", "SEGMENT_TYPE", "C", 5, 0, "");
			// Runs while the level is at most 3. CreateTable does not move the level, so the
			// step-4 calls that follow still start from 3.
			CreateTable(ref nExistingLevel, 3, "RMSC_ADJ_CONTRACTS", "CREATE TABLE RMSC_ADJ_CONTRACTS(" +
							"    EFDATE DATE," +
							"    SEGMENT VARCHAR2(8)," +
							"    SYMBOL VARCHAR2(15)," +
							"    ADJFACTOR NUMBER(5)," +
							"    CONSTRAINT   PK_UNIQUE  PRIMARY KEY( EFDATE,SEGMENT,SYMBOL))");

			// Steps 4 add STTJOB and STTDEL as number(7,2), and steps 5 widen them to number(9,4).
			// The widen goes ahead because precision 7 <= 9, and it also sets default 0, which the
			// add left out.
			GetDatabaseMaintenance(ref nExistingLevel, 4, "A", "RMSC_SEGMENT_INFO", "STTJOB", "N", 7, 2, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 4, "A", "RMSC_SEGMENT_INFO", "STTDEL", "N", 7, 2, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 5, "M", "RMSC_SEGMENT_INFO", "STTJOB", "N", 9, 4, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 5, "M", "RMSC_SEGMENT_INFO", "STTDEL", "N", 9, 4, "0");
			// The composite primary key makes the three-column combination unique from the start.
			CreateTable(ref nExistingLevel, 6, "RMSC_CHARGEMASTER", "CREATE TABLE RMSC_CHARGEMASTER(rectype number(1), tempid varchar2(20), chargedesc varchar2(25), charges NUMBER(15,2),CONSTRAINT   PK_RMSC_CHARGEMASTER  PRIMARY KEY(RECTYPE, TEMPID, CHARGEDESC))");
			// Mixed-case table names are fine because GetDatabaseMaintenance upper-cases them
			// before querying the dictionary.
			GetDatabaseMaintenance(ref nExistingLevel, 7, "A", "rmsc_RMSPARTYMST", "TEMPLATE", "C", 20, 0, "");
			GetDatabaseMaintenance(ref nExistingLevel, 7, "A", "RMSC_FILE_DETAIL", "FILEPATH1", "C", 20, 0, "");
			// tblName and the created name match, so once the table exists, CreateTable skips this
			// statement on every later start.
			CreateTable(ref nExistingLevel, 8, "rmsc_TempateMapping", "create table rmsc_TempateMapping(Clientcd varchar2(15),Templetid varchar2(20))");
			// Widens FILEPATH1 from the varchar2(20) added at step 7 to 100. data_length 20 <=
			// 100, so the alter runs.
			GetDatabaseMaintenance(ref nExistingLevel, 9, "M", "RMSC_FILE_DETAIL", "FILEPATH1", "C", 100, 0, "");
			GetDatabaseMaintenance(ref nExistingLevel, 10, "A", "RMSC_RMSPARTYMST", "LOSSALLOWED", "N", 22, 2, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 10, "A", "RMSC_RMSPARTYMST", "OPENPOSALLOWED", "N", 22, 2, "0");
			// LOTSIZE is added as number(22,2); default 0 is not applied because add statements
			// leave the default out.
			GetDatabaseMaintenance(ref nExistingLevel, 10, "A", "RMSC_SPANBSERATE", "LOTSIZE", "N", 22, 2, "0");
			CreateTable(ref nExistingLevel, 11, "rmsc_ILLIQUIDMST", "create table rmsc_ILLIQUIDMST(Exchange varchar2(10),symbol varchar2(20),SCRIPNAME varchar2(80),isin varchar2(12))");
			GetDatabaseMaintenance(ref nExistingLevel, 12, "A", "RMSC_SPANBSERATE", "LowerPriceBand", "N", 22, 2, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 12, "A", "RMSC_SPANBSERATE", "UpperPriceBand", "N", 22, 2, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 12, "A", "RMSC_SPANNSERATE", "LowerPriceBand", "N", 22, 2, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 12, "A", "RMSC_SPANNSERATE", "UpperPriceBand", "N", 22, 2, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 12, "A", "RMSC_SPANMCXRATE", "LowerPriceBand", "N", 22, 2, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 12, "A", "RMSC_SPANMCXRATE", "UpperPriceBand", "N", 22, 2, "0");
			// The table is created here, while the level can still be raised by the column steps
			// before and after it.
			CreateTable(ref nExistingLevel, 13, "rmsc_circuitfilter", "create table rmsc_circuitfilter(scripcd varchar2(8),ucircuit number(22,2),lcircuit number(22,2))");
			// Step 14 adds the column as varchar2(5), then modifies it at the same number. The add
			// ignores default N, and the modify then finds 5 <= 5 and sets " default 'N'" on the
			// existing column.
			GetDatabaseMaintenance(ref nExistingLevel, 14, "A", "rmsc_segment_info", "smsoftradereq", "C", 5, 0, "N");
			GetDatabaseMaintenance(ref nExistingLevel, 14, "M", "rmsc_segment_info", "smsoftradereq", "C", 5, 0, "N");
			// The upper-cased name matches the table created in cmd, so the create runs once.
			CreateTable(ref nExistingLevel, 15, "RMSC_RMS_ALERT", "create table rmsc_RMS_Alert(alertGroup varchar2(20),alertid number(5), alertExpression varchar2(150),Enabled varchar2(2), CONSTRAINT pk_alert PRIMARY KEY(alertGroup,alertid))");
			// RMSC_TEMPATEMAPPINg is upper-cased to RMSC_TEMPATEMAPPING, the table created at step
			// 8.
			GetDatabaseMaintenance(ref nExistingLevel, 16, "A", "RMSC_TEMPATEMAPPINg", "LOSSALLOWED", "N", 22, 2, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 16, "A", "RMSC_TEMPATEMAPPINg", "OPENPOSALLOWED", "N", 22, 2, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 16, "A", "RMSC_TEMPATEMAPPINg", "ALERT", "C", 22, 0, "N");
			// A varchar2(5) flag column; its empty default argument makes no difference to an add.
			GetDatabaseMaintenance(ref nExistingLevel, 17, "A", "RMSC_SEGMENT_INFO", "AlertReq", "C", 5, 0, "");
			GetDatabaseMaintenance(ref nExistingLevel, 18, "A", "RMSC_FILE_DETAIL", "TABLE_NAME", "C", 50, 0, "");
			//Added For Multi Segment
			GetDatabaseMaintenance(ref nExistingLevel, 20, "A", "RMSC_SEGMENT_INFO", "DBNAME", "C", 15, 0, "");
			// FILENAME1 is added at varchar2(100) directly, with no later widening step.
			GetDatabaseMaintenance(ref nExistingLevel, 21, "A", "RMSC_FILE_DETAIL", "FILENAME1", "C", 100, 0, "");
			// Three holding columns share step 22; once the first runs, the other two pass the
			// gate with the level equal to 22.
			GetDatabaseMaintenance(ref nExistingLevel, 22, "A", "RMSC_RMSBENHOLDING", "BEN_HOLDING", "N", 22, 2, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 22, "A", "RMSC_RMSBENHOLDING", "NONPOA_DPHOLDING", "N", 22, 2, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 22, "A", "RMSC_RMSBENHOLDING", "POA_DPHOLDING", "N", 22, 2, "0");
			// RMSC_SEGMENTWISEDEPOSIT's BSECD branch references these two columns, so they must
			// exist before createrefreshpro recompiles it further down.
			GetDatabaseMaintenance(ref nExistingLevel, 23, "A", "RMSC_DEPOSIT", "DEPOSIT_BSECD", "N", 22, 2, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 23, "A", "RMSC_DEPOSIT", "COLLATERAL_BSECD", "N", 22, 2, "0");

			CreateTable(ref nExistingLevel, 24, "rmsc_UserSecurity1", "create table rmsc_UserSecurity(Menuid number,MainMenu varchar2(100),SubMenu varchar2(100),rview varchar2(2) default 'N', CONSTRAINT pk_2 PRIMARY KEY(Menuid))");
			// RMSC_RMSPARTYMST_UPDATE procedures insert SMSSEND, so this column has to exist
			// before they are recompiled.
			GetDatabaseMaintenance(ref nExistingLevel, 26, "A", "RMSC_RMSPARTYMST", "SMSSEND", "C", 2, 0, "");
			// Runs on every start, outside the level scheme. It only touches rows whose expirydate
			// is still null, so once those are filled, later runs change nothing.
			updatetable("update RMSC_MARGINDETAIL set expirydate='01jan1990' where expirydate is null");
			GetDatabaseMaintenance(ref nExistingLevel, 29, "A", "rmsc_segment_info", "TimeToCheck", "N", 22, 2, "0");
			// The UNREAL branch of the segment-wise deposit procedure adds into this column.
			GetDatabaseMaintenance(ref nExistingLevel, 30, "A", "RMSC_DEPOSIT", "DEPOSIT_Unreal", "N", 22, 2, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 31, "A", "rmsc_segment_info", "Memberid", "C", 10, 0, "");
			GetDatabaseMaintenance(ref nExistingLevel, 31, "A", "rmsc_segment_info", "ftpuserid", "C", 15, 0, "");
			GetDatabaseMaintenance(ref nExistingLevel, 31, "A", "rmsc_segment_info", "ftppassword", "C", 15, 0, "");
			// A decimal count of 0 gives plain number(22).
			GetDatabaseMaintenance(ref nExistingLevel, 32, "A", "rmsc_segment_info", "MINLIQUIDNETWORTH", "N", 22, 0, "");
			CreateTable(ref nExistingLevel, 33, "RMSC_HIGHRISKISIN", "CREATE TABLE RMSC_HIGHRISKISIN(ISIN VARCHAR2(15),CONSTRAINT pk_ISIN PRIMARY KEY(ISIN))");
			// Creates the date-range net position table; later steps do not alter it.
			CreateTable(ref nExistingLevel, 34, "RMSC_RMSDTRNGNETPOS", "create table rmsc_rmsdtrngnetpos(segment varchar2(6), clientcd varchar2(10),symbol varchar2(20),expirydate date,strikeprice number(20,4),optiontype varchar2(3),instrument_type varchar2(6),buyqty number(22,2),sellqty number (22,2), buyvalue number(22,2),sellvalue NUMBER(22,2))");
			// Each menu insert adds one row for user ENTRY when its MENUID is missing. Its select
			// alone decides this, on every start, so a deleted menu row comes back on the next
			// run.
			TableDateinsert(ref nExistingLevel, 35, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='240'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
								" values('ENTRY','0','240','Combined Reports','Date Range NetPosition','2')");
			GetDatabaseMaintenance(ref nExistingLevel, 36, "A", "RMSC_SEGMENT_INFO", "PROCODE", "C", 10, 0, "");
			// Both calls carry 37; it makes no difference, since TableDateinsert is driven only by
			// its select on FILEID and MODULE.
			TableDateinsert(ref nExistingLevel, 37, "SELECT FILEID FROM rmsc_file_detail WHERE FILEID='36' AND MODULE='IMPORT'", "INSERT INTO rmsc_file_detail(FILEID,MODULE,SEGMENTID,DESCRIPTION,PROGRESS,IMPORTED,STATUS,FILENAME,DETTYPE,TABLE_NAME) VALUES('36','IMPORT','2','NSE BAN SCRIP','100','Y','FileName Imported sucessfully','fo_secban_#ddMMyyyy#.csv','BOD','RMSC_BANNEDSYMBOL')");
			TableDateinsert(ref nExistingLevel, 37, "SELECT FILEID FROM rmsc_file_detail WHERE FILEID='37' AND MODULE='IMPORT'", "INSERT INTO rmsc_file_detail(FILEID,MODULE,SEGMENTID,DESCRIPTION,PROGRESS,IMPORTED,STATUS,FILENAME,DETTYPE,TABLE_NAME) VALUES('37','IMPORT','4','BSE BAN SCRIP','100','Y','FileName Imported sucessfully','BannedScrips-#ddMMyyyy#.csv','BOD','RMSC_BANNEDSYMBOL')");
			// Moves two GIMPORT rows to IMPORT under ids 38 and 39. After the first run, the where
			// clause matches nothing, so reruns change nothing.
			updatetable("UPDATE  rmsc_file_detail SET FILEID=38,MODULE='IMPORT',dettype='BOD',filename='Margin Detail Report #yyyyMMdd#.csv',incr=0 where fileid=25 and module='GIMPORT'");
			updatetable("UPDATE  rmsc_file_detail SET FILEID=39,MODULE='IMPORT' ,dettype='BOD',filename='DLYMGN_#ddMMyyyy#_01.csv',incr=0 where fileid=26 and module='GIMPORT'");
			// Adds ADJ_TYPE to the table created at step 3.
			GetDatabaseMaintenance(ref nExistingLevel, 38, "A", "rmsc_adj_contracts", "Adj_type", "C", 15, 0, "");
			// The constraint name is checked against RMSC_CONTRA_CODE in upper case, matching how
			// the dictionary stores both names.
			createconstraint(ref nExistingLevel, 39, "RMSC_CONTRA_CODE", "PK_ID", "ALTER TABLE RMSC_CONTRA_CODE ADD  constraint PK_ID primary key (SEGMENTID,CODE)");
			CreateTable(ref nExistingLevel, 40, "RMSC_POSITIONLIMIT", "CREATE TABLE RMSC_POSITIONLIMIT(EXCH VARCHAR2(8) ,LIMITTYPE VARCHAR2(8),SYMBOL VARCHAR2(15),LIMIT NUMBER(22,2))");
			// The table name must already exist for the add to happen; otherwise only the level
			// bookkeeping runs.
			GetDatabaseMaintenance(ref nExistingLevel, 41, "A", "RMSC_SPANFORATEP", "OI", "N", 22, 2, "0");
			TableDateinsert(ref nExistingLevel, 42, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='241'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
										" values('ENTRY','0','241','Nse FO','Tm Position limit','3')");

			TableDateinsert(ref nExistingLevel, 43, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='242'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
									" values('ENTRY','0','242','Combined Reports','Arbitrage NetPosition(DateRange)','2')");
			// ALERTTYPE must exist before the backfill that follows.
			GetDatabaseMaintenance(ref nExistingLevel, 44, "A", "rmsc_rms_alert", "ALERTTYPE", "C", 20, 0, "");
			// Backfills ALERTTYPE only while no row has one. As soon as any row is non-null, the
			// select returns a row and the update is skipped, even if other rows are still null.
			TableDateinsert(ref nExistingLevel, 45, "select * from rmsc_rms_alert where ALERTTYPE is not null", "update rmsc_rms_alert set ALERTTYPE='Client Alert' where ALERTTYPE is null");
			GetDatabaseMaintenance(ref nExistingLevel, 46, "A", "RMSC_SEGMENT_INFO", "EXCHALERT", "C", 5, 0, "");
			GetDatabaseMaintenance(ref nExistingLevel, 47, "A", "RMSC_SEGMENT_INFO", "POSITIONALERT", "C", 5, 0, "");
			// Added at varchar2(500); step 57 later reapplies the same size.
			GetDatabaseMaintenance(ref nExistingLevel, 48, "A", "rmsc_rms_alert", "Message", "C", 500, 0, "");

			TableDateinsert(ref nExistingLevel, 49, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='243'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
									" values('ENTRY','0','243','Combined Reports','Greeks on Portfolio','2')");

			// A 175-character column, widened to 250 at step 56.
			GetDatabaseMaintenance(ref nExistingLevel, 50, "A", "rmsc_rms_alert", "ResetExpression", "C", 175, 0, "");

			// DEP1 to DEP3 are three of the five columns RMSC_GETUPDATETEMPMAPING adds into; DEP4
			// and DEP5 follow at steps 92 and 93.
			GetDatabaseMaintenance(ref nExistingLevel, 51, "A", "rmsc_tempatemapping", "DEP1", "N", 22, 2, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 51, "A", "rmsc_tempatemapping", "DEP2", "N", 22, 2, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 51, "A", "rmsc_tempatemapping", "DEP3", "N", 22, 2, "0");
			// RMSC_RMSRMUPDATE reads and writes this table, so it must exist before that procedure
			// is recompiled.
			CreateTable(ref nExistingLevel, 52, "RMSC_RMMASTER", "create table rmsc_rmmaster(RM_CODE VARCHAR2(10),RM_NAME VARCHAR2(50),MOBILENO varchar2(15),EMAILNO varchar2(100),CONSTRAINT pk_rmMASTER  primary key(rm_code))");
			// PAR_CODE is both NOT NULL and the primary key, giving one mapping row per party.
			CreateTable(ref nExistingLevel, 53, "RMSC_RMSPARTYMST_MAPPING", "CREATE TABLE RMSC_RMSPARTYMST_MAPPING    (   PAR_CODE VARCHAR2(10) NOT null, \t BRANCHIND VARCHAR2(10), \t SUBBRANCHIND VARCHAR2(10), \t REGIONID VARCHAR2(10), \t RMTLCODE VARCHAR2(10), CONSTRAINT RMSC_RMSPARTYMST_MAPPING_PK PRIMARY KEY (PAR_CODE)   ENABLE )");

			GetDatabaseMaintenance(ref nExistingLevel, 54, "A", "RMSC_SEGMENT_INFO", "PASSWORD2", "C", 20, 0, "");
			// Step 55 widens ALERTEXPRESSION from 150 to 250 because 150 <= 250. Step 57 finds
			// MESSAGE at 500 <= 500 and reapplies the same size, so it changes nothing in
			// practice.
			GetDatabaseMaintenance(ref nExistingLevel, 55, "M", "rmsc_rms_alert", "ALERTEXPRESSION", "C", 250, 0, "");
			GetDatabaseMaintenance(ref nExistingLevel, 56, "M", "rmsc_rms_alert", "RESETEXPRESSION", "C", 250, 0, "");
			GetDatabaseMaintenance(ref nExistingLevel, 57, "M", "rmsc_rms_alert", "MESSAGE", "C", 500, 0, "");

			// varchar2(1500) for the message format columns; the add carries no default.
			GetDatabaseMaintenance(ref nExistingLevel, 58, "A", "rmsc_rms_alert", "smsformat", "C", 1500, 0, "");
			GetDatabaseMaintenance(ref nExistingLevel, 59, "A", "rmsc_rms_alert", "mailformat", "C", 1500, 0, "");
			GetDatabaseMaintenance(ref nExistingLevel, 60, "A", "rmsc_rms_alert", "mailtype", "C", 10, 0, "");
			GetDatabaseMaintenance(ref nExistingLevel, 61, "A", "RMSC_SEGMENT_INFO", "SEG_DISABLE", "C", 2, 0, "");
			// The primary key on date, segment and symbol allows one symbol change per symbol per
			// segment per day.
			CreateTable(ref nExistingLevel, 62, "RMSC_ADJ_SYMBOLCHANGE", "CREATE TABLE RMSC_ADJ_SYMBOLCHANGE\n  (EFDATE DATE,SEGMENT VARCHAR2(8),\n     SYMBOL VARCHAR2(15),\n     TOSYMBOL VARCHAR2(15),\n\tADJFACTOR NUMBER(5,0),\n\tADJ_TYPE VARCHAR2(15),\n\t CONSTRAINT PK_UNIQUESYMBOL PRIMARY KEY (EFDATE, SEGMENT, SYMBOL))");
			// The primary key on segment and date allows at most one holiday row per segment per
			// day.
			CreateTable(ref nExistingLevel, 63, "RMSC_HOLYDAYMASTER", "Create Table RMSC_HOLYDAYMASTER(SEGMENT varchar2(12),hDate date,Hdesc varchar2(50),CONSTRAINT  pk_holyday primary key(segment,hdate))");
			// The symbol columns for three exchanges are added one step each, at steps 64 to 66.
			GetDatabaseMaintenance(ref nExistingLevel, 64, "A", "RMSC_RMSBENHOLDING", "NSESYMBOL", "C", 15, 0, "");
			GetDatabaseMaintenance(ref nExistingLevel, 65, "A", "RMSC_RMSBENHOLDING", "BSESYMBOL", "C", 15, 0, "");
			GetDatabaseMaintenance(ref nExistingLevel, 66, "A", "RMSC_RMSBENHOLDING", "MCXSYMBOL", "C", 15, 0, "");
			GetDatabaseMaintenance(ref nExistingLevel, 67, "A", "RMSC_RMSBENHOLDING", "NSESERIES", "C", 2, 0, "");
			GetDatabaseMaintenance(ref nExistingLevel, 68, "A", "RMSC_RMSBENHOLDING", "MCXSERIES", "C", 2, 0, "");
			// The CASHMARGIN branch of the segment-wise deposit procedure adds into this column.
			GetDatabaseMaintenance(ref nExistingLevel, 69, "A", "RMSC_DEPOSIT", "CASHMARGIN", "N", 22, 2, "0");

			// Menu rows 257 to 261 sit under main menu id 2, like the other Combined Reports
			// entries.
			TableDateinsert(ref nExistingLevel, 70, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='257'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
						" values('ENTRY','0','257','Combined Reports','Arbitrage Reports','2')");
			TableDateinsert(ref nExistingLevel, 71, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='258'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
			" values('ENTRY','0','258','Combined Reports','MIS Reports','2')");
			TableDateinsert(ref nExistingLevel, 72, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='259'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
		" values('ENTRY','0','259','Combined Reports','Ban Position Reports','2')");
			TableDateinsert(ref nExistingLevel, 73, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='260'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
	" values('ENTRY','0','260','Combined Reports','Turnover  Analysis Segment Wise','2')");
			TableDateinsert(ref nExistingLevel, 74, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='261'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','261','Combined Reports','Turnover  Analysis Client Wise','2')");

			// The ELM columns are numbered 75 and 76 and are added to RMSC_MARGINDETAIL.
			GetDatabaseMaintenance(ref nExistingLevel, 75, "A", "RMSC_MARGINDETAIL", "ELM_SHORT", "N", 22, 2, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 76, "A", "RMSC_MARGINDETAIL", "ELM_LONG", "N", 22, 2, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 77, "A", "RMSC_RMSPARTYMST_MAPPING", "SMS", "C", 2, 0, "");
			GetDatabaseMaintenance(ref nExistingLevel, 78, "A", "RMSC_RMSPARTYMST_MAPPING", "MAIL", "C", 2, 0, "");
			// RECTYPE is inserted by both party-master procedures, so it must exist before they
			// are recompiled.
			GetDatabaseMaintenance(ref nExistingLevel, 79, "A", "RMSC_RMSPARTYMST", "RECTYPE", "C", 2, 0, "");
			GetDatabaseMaintenance(ref nExistingLevel, 80, "A", "RMSC_RMSPARTYMST", "EXPTIMES", "N", 22, 2, "0");
			// The table has no key, so nothing stops duplicate codes.
			CreateTable(ref nExistingLevel, 81, "RMSC_EXPTIMES", "CREATE TABLE RMSC_EXPTIMES\n  (CODE VARCHAR2(10), \tEXPTIMES NUMBER(22,2))");
			TableDateinsert(ref nExistingLevel, 82, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='265'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','265','Combined Reports','Peak Margin','2')");
			// RMSC_RMSSUBUPDATE inserts SUB_CODE, SUB_NAME and EMAILNO into this table; the
			// primary key keeps one row per SUB_CODE.
			CreateTable(ref nExistingLevel, 83, "RMSC_SUBMASTER", "CREATE TABLE RMSC_SUBMASTER\n   (SUB_CODE VARCHAR2(10), SUB_NAME VARCHAR2(50), MOBILENO VARCHAR2(15), \tEMAILNO VARCHAR2(200), \t CONSTRAINT PK_SUBMASTER PRIMARY KEY (SUB_CODE))");
			// Peak margin rows by date, segment and client; many columns are added to it from step
			// 118 onward.
			CreateTable(ref nExistingLevel, 84, "RMSC_PEAKMARGIN", "create table rmsc_PeakMargin(Pdate date,Segment varchar2(100),Client  varchar2(100),LastTradeTime  varchar2(100),PeakMarginTradeTime  varchar2(100),PeakMargin number(22,2),CurrentMargin number(22,2))");
			// Widens ADJFACTOR from number(5) to number(22,10): precision 5 <= 22, so the alter
			// runs and also sets default 0.
			GetDatabaseMaintenance(ref nExistingLevel, 85, "M", "RMSC_ADJ_CONTRACTS", "ADJFACTOR", "N", 22, 10, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 86, "M", "RMSC_ADJ_SYMBOLCHANGE", "ADJFACTOR", "N", 22, 10, "0");
			// The four columns added at steps 87 to 90 are written by RMSC_GETUPDATEUSEIDLIMIT.
			GetDatabaseMaintenance(ref nExistingLevel, 87, "A", "RMSC_USERIDWISE_LIMIT", "BUYLIMITO", "N", 22, 2, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 88, "A", "RMSC_USERIDWISE_LIMIT", "SELLLIMITO", "N", 22, 2, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 89, "A", "RMSC_USERIDWISE_LIMIT", "BUYPREMIUMO", "N", 22, 2, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 90, "A", "RMSC_USERIDWISE_LIMIT", "SELLPREMIUMO", "N", 22, 2, "0");

			// POP is added to the holding table with a default argument that the add does not use.
			GetDatabaseMaintenance(ref nExistingLevel, 91, "A", "RMSC_RMSBENHOLDING", "POP", "N", 22, 2, "0");
			// DEP4 and DEP5 complete the five columns RMSC_GETUPDATETEMPMAPING updates.
			GetDatabaseMaintenance(ref nExistingLevel, 92, "A", "rmsc_tempatemapping", "DEP4", "N", 22, 2, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 93, "A", "rmsc_tempatemapping", "DEP5", "N", 22, 2, "0");
			// Ratio and fratio default to zero at table creation, unlike columns added through
			// GetDatabaseMaintenance.
			CreateTable(ref nExistingLevel, 94, "RMSC_CROSSMARGINMAPPING", "create table rmsc_crossmarginmapping(Fsymbol varchar2(20),Dsymbol varchar2(20),Ratio Number(22,8) default 0.0000,fratio Number(22,8) default 0.0000,Priority number(5))");
			// Five limit columns on the MCX rate table, one step each from 95 to 99.
			GetDatabaseMaintenance(ref nExistingLevel, 95, "A", "rmsc_spanratemcx", "ALLCLIENT", "N", 22, 2, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 96, "A", "rmsc_spanratemcx", "ONLYALLCLIENT", "N", 22, 2, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 97, "A", "rmsc_spanratemcx", "ONLYALLOWN", "N", 22, 2, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 98, "A", "rmsc_spanratemcx", "PERCLIENT", "N", 22, 2, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 99, "A", "rmsc_spanratemcx", "PEROWN", "N", 22, 2, "0");
			// TOKENCHAR starts at varchar2(25) and is widened to 35 at step 133.
			GetDatabaseMaintenance(ref nExistingLevel, 100, "A", "rmsc_spanratencdex", "TOKENCHAR", "C", 25, 0, "");
			TableDateinsert(ref nExistingLevel, 101, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='266'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','266','Combined Reports','FO NETPOSITION ANALYSS','2')");

			// DGCX menu rows 269 to 280 all sit under main menu id 17.
			TableDateinsert(ref nExistingLevel, 102, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='269'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
					" values('ENTRY','0','269','DGCX','Main View','17')");
			TableDateinsert(ref nExistingLevel, 103, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='270'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
					" values('ENTRY','0','270','DGCX','Trade','17')");
			TableDateinsert(ref nExistingLevel, 104, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='271'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
					" values('ENTRY','0','271','DGCX','Net Position','17')");
			TableDateinsert(ref nExistingLevel, 105, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='272'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
					" values('ENTRY','0','272','DGCX','Margin Requirement','17')");
			TableDateinsert(ref nExistingLevel, 106, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='273'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
					" values('ENTRY','0','273','DGCX','Profit & Loss','17')");
			TableDateinsert(ref nExistingLevel, 107, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='274'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
					" values('ENTRY','0','274','DGCX','Modified Trades','17')");
			TableDateinsert(ref nExistingLevel, 108, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='275'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
					" values('ENTRY','0','275','DGCX','Terminal Wise Netposition','17')");
			TableDateinsert(ref nExistingLevel, 109, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='276'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
					" values('ENTRY','0','276','DGCX','Ctcl Id Wise  Net Position and Trade','17')");
			TableDateinsert(ref nExistingLevel, 110, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='277'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
					" values('ENTRY','0','277','DGCX','Same Trade Number','17')");
			TableDateinsert(ref nExistingLevel, 111, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='278'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
					" values('ENTRY','0','278','DGCX','Away from Market Price','17')");
			TableDateinsert(ref nExistingLevel, 112, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='279'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
					" values('ENTRY','0','279','DGCX','Volume to Market %','17')");
			TableDateinsert(ref nExistingLevel, 113, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='280'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
					" values('ENTRY','0','280','DGCX','Large Trade Report','17')");

			// Each of these widens a varchar2 column to 20 only if it is currently 20 or narrower;
			// a wider column makes the method return at this step.
			GetDatabaseMaintenance(ref nExistingLevel, 114, "M", "RMSC_RMSTRNFO", "TMID", "C", 20, 0, "");
			GetDatabaseMaintenance(ref nExistingLevel, 115, "M", "RMSC_RMSTRNFO", "CLIENTCODE", "C", 20, 0, "");
			GetDatabaseMaintenance(ref nExistingLevel, 116, "M", "RMSC_RMSTRNFO", "ORGCLIENTID", "C", 20, 0, "");
			GetDatabaseMaintenance(ref nExistingLevel, 117, "M", "RMSC_RMSPARTYMST", "SHORTNM", "C", 20, 0, "");
			// The peak margin columns from step 118 to 129 pair text fields (varchar2(100)) with
			// numeric fields (number(22,2)).
			GetDatabaseMaintenance(ref nExistingLevel, 118, "A", "RMSC_PEAKMARGIN", "PMEXPOSURETT", "C", 100, 0, "");
			GetDatabaseMaintenance(ref nExistingLevel, 119, "A", "RMSC_PEAKMARGIN", "PMSPANTT", "C", 100, 0, "");
			GetDatabaseMaintenance(ref nExistingLevel, 120, "A", "RMSC_PEAKMARGIN", "PMSPAN", "N", 22, 2, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 121, "A", "RMSC_PEAKMARGIN", "PMEXPOSURE", "N", 22, 2, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 122, "A", "RMSC_PEAKMARGIN", "CURREXPOSURE", "N", 22, 2, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 123, "A", "RMSC_PEAKMARGIN", "CURRSPAN", "N", 22, 2, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 124, "A", "RMSC_PEAKMARGIN", "LMEXPOSURETT", "C", 100, 0, "");
			GetDatabaseMaintenance(ref nExistingLevel, 125, "A", "RMSC_PEAKMARGIN", "LMSPANTT", "C", 100, 0, "");
			GetDatabaseMaintenance(ref nExistingLevel, 126, "A", "RMSC_PEAKMARGIN", "LMARGINTT", "C", 100, 0, "");
			GetDatabaseMaintenance(ref nExistingLevel, 127, "A", "RMSC_PEAKMARGIN", "LMARGIN", "N", 22, 2, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 128, "A", "RMSC_PEAKMARGIN", "LMSPAN", "N", 22, 2, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 129, "A", "RMSC_PEAKMARGIN", "LMEXPOSURE", "N", 22, 2, "0");
			// Team deposits are keyed by segment, segment type and team; NONCASHDEPOSIT is added
			// at step 240.
			CreateTable(ref nExistingLevel, 130, "RMSC_TEAMDEPOSIT", "create table rmsc_teamdeposit(Segment varchar2(5),Segment_Type varchar2(2), team varchar2(10) not null,  deposit number(22,2), Email varchar2(80),sendemail varchar2(1),constraint rmsc_teamdeposit_pk primary key(Segment,Segment_Type,team) enable)");
			TableDateinsert(ref nExistingLevel, 131, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='281'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
	" values('ENTRY','0','281','Combined Reports','Exchange Client Wise Summery','2')");


			// The primary key on ReportDate matches RMSC_GetMarginAnalysis, which keeps one row
			// per report date.
			CreateTable(ref nExistingLevel, 132, "RMSC_MARGINANALYSIS", "create table rmsc_MarginAnalysis(ReportDate date,NiftyFut number(22,2),TtlMrgnAvl number(22,2),SPILRate number(22,2),MrgnNiftyFut number(22,2),MrgStFut number(22,2),MrgStOpt number(22,2),NiftyCallMargin number(22,2),NiftyPutMargin number(22,2),Remarks varchar2(200), constraint rmsc_MarginAnalysis_pk primary key(ReportDate) enable)");

			// Widens TOKENCHAR from 25 to 35: 25 <= 35 passes.
			GetDatabaseMaintenance(ref nExistingLevel, 133, "M", "RMSC_SPANRATENCDEX", "TOKENCHAR", "C", 35, 0, "");
			// Composite key so one TM code can map to many client codes.
			CreateTable(ref nExistingLevel, 134, "RMSC_TMCODEMAPPING", "create table rmsc_tmcodemapping(tmcode varchar2(20),clientcode varchar2(20),constraint rmsc_tmcodemapping_pk primary key(tmcode,clientcode) enable)");

			TableDateinsert(ref nExistingLevel, 135, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='283'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
			" values('ENTRY','0','283','Combined Reports','TM Wise Mainview','2')");

			// DGCX market statistics table, created once by name.
			CreateTable(ref nExistingLevel, 136, "RMSC_SPARATEDGCXP", "create table rmsc_sparatedgcxp ( marketstatisticsdate date, sessionid varchar2(1), markettype varchar2(7), instrumenttype varchar2(15), contractid varchar2(64), expirydate date, strikeprice number(21,6), optiontype varchar2(2), previoussettlementprice number(21,6), openprice number(21,6), highprice number(21,6), lowprice number(21,6), closingprice number(21,6), numberofcontractstraded number(9,0), lifetimehigh number(21,6), lifetimelow number(21,6), quoteunit varchar2(50), settlementprice number(21,6), numberoftrades number(9,0), openinterest number(9,0), averagetradedprice number(21,6))");

			CreateTable(ref nExistingLevel, 137, "RMSC_RMSTRDGCX", "create table rmsc_rmstrdgcx   (posdate date, cmcode varchar2(64), tmcode varchar2(64), actype varchar2(1), clientcode varchar2(64), instrumenttype varchar2(15), contractid varchar2(255), expirydate date, strikeprice number(21,6), optiontype varchar2(2), bfbuyqty number(9,0), bfbuyval number(22,2), bfsellqty number(9,0), bfsellval number(22,2), daybuyqty number(9,0), daybuyval number(22,2), daysellqty number(9,0), daysellval number(22,2), exbuyqty number(9,0), exbuyval number(22,2), assellqty number(9,0), assellval number(22,2), buydel number(9,0), selldel number(9,0), posbuydel number(9,0), posbuydelval number(22,2), posselldel number(9,0), posselldelval number(22,2), settlementprice number(9,2), netpremium number(22,2), dailymtm number(22,2), exasval number(22,2), fxrate number(18,6), dailymtmsetcurr number(22,2), trn_source varchar2(5), tradestatus varchar2(5), segment varchar2(5), orgclientid varchar2(15))");

			// Step 138 creates RMSC_SPANDGCXRATE by name. Step 147 later widens CONTRACTMULTIPLIER
			// from number(12,0).
			CreateTable(ref nExistingLevel, 138, "RMSC_SPANDGCXRATE", "create table rmsc_spandgcxrate  ( instrumenttype varchar2(15), contractid varchar2(64), underlyinguniqueid varchar2(64), marketname varchar2(255), segmentname varchar2(255), optiontype varchar2(2), strikeprice number(21,6), expirydate date, adjustedclosingprice number(21,6), instrumentname varchar2(255), contractmultiplier number(12,0), underlyingquantityunit varchar2(40), additionalinformation varchar2(255), orderbookid number(10,0), contractsize varchar2(50), tradablelot number(12,0), pricetick number(21,6), nearmonthcontract varchar2(64), farmonthcontract varchar2(64), contractstartdate date, contractenddate date, tenderstartdate date, tenderenddate date, deliverystartdate date, deliveryenddate date, marginindicator varchar2(1), regularbuymargin number(21,6), regularsellmargin number(21,6), specialbuymargin number(21,6), specialsellmargin number(21,6), tenderbuymargin number(21,6), tendersellmargin number(21,6), deliverybuymargin number(21,6), deliverysellmargin number(21,6), limitforallclient number(21,6), limitforonlyallclient number(21,6), limitforonlyallown number(21,6), limitperclientaccount number(21,6), limitperownaccount number(21,6), deliverymonth varchar2(30), tradingcurrency varchar2(3), settlementcurrency varchar2(3), deliverycontractsize number(12,0), marketlistname varchar2(255), symbol varchar2(15))");
			// RMSC_GETUPDATEEQLIMIT reads and writes this table; segment and symbol are NOT NULL,
			// and series may be null.
			CreateTable(ref nExistingLevel, 139, "RMSC_EQUITYLIMIT", "create table rmsc_EquityLimit(segment varchar(6) NOT NULL,symbol varchar(20) NOT NULL,series varchar(3),Limit number(22,2))");
			CreateTable(ref nExistingLevel, 140, "RMSC_FOVOLT", "create table rmsc_fovolt(symbol varchar2(20) not null,uclose number(22,6),upreclose number(22,6),ulog number(22,6),uprevol number(22,6),ucurvol number(22,6),uanvol number(22,6),fclose number(22,6),fpreclose number(22,6),flog number(22,6),fprevol number(22,6),fcurvol number(22,6),fanvol number(22,6),apdvol number(22,6),apavol  number(22,6))");
			TableDateinsert(ref nExistingLevel, 141, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='285'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','285','Combined Reports','Equity NetPosition Limit','2')");
			// LDEPOSIT and LCOLLATRAL extend the peak margin table at steps 142 and 143.
			GetDatabaseMaintenance(ref nExistingLevel, 142, "A", "RMSC_PEAKMARGIN", "LDEPOSIT", "N", 22, 2, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 143, "A", "RMSC_PEAKMARGIN", "LCOLLATRAL", "N", 22, 2, "0");
			// Primary key on segment and code.
			CreateTable(ref nExistingLevel, 144, "RMSC_VALID_CODE", "create table rmsc_valid_code(code varchar2(15),segmentid varchar2(6),constraint pk_idv primary key (segmentid,code) enable)");

			// Seeds file row 67 only if no row with that id and module exists.
			TableDateinsert(ref nExistingLevel, 145, "select fileid from rmsc_file_detail where fileid=67 and module='IMPORT'",
						"insert into  rmsc_file_detail(fileid, module, segmentid, description, filepath, progress, imported, status, dettype, incr, filename) values(67,'IMPORT',2,'NFO Exposure file','D:\\RMS\\RMSMAIN\\rpffiles\\',99,'Y','FileName Imported sucessfully','BOD',0,'ael_#ddMMyyyy#.csv')");
			GetDatabaseMaintenance(ref nExistingLevel, 146, "A", "RMSC_RMSBENHOLDING", "ISINCODE", "C", 15, 0, "");
			// Widens CONTRACTMULTIPLIER from number(12,0) to number(22,6): precision 12 <= 22.
			GetDatabaseMaintenance(ref nExistingLevel, 147, "M", "RMSC_SPANDGCXRATE", "CONTRACTMULTIPLIER", "N", 22, 6, "0");
			// TRN_QTY is altered only if its current precision is 12 or less; a column without
			// declared precision makes the method return.
			GetDatabaseMaintenance(ref nExistingLevel, 148, "M", "RMSC_RMSTRNFO", "TRN_QTY", "N", 12, 0, "0");
			TableDateinsert(ref nExistingLevel, 149, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='286'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','286','Combined Reports','Symbol Wise Margin and MTM','2')");
			// SETTYPE as varchar2(2) on three rate tables, steps 150 to 152.
			GetDatabaseMaintenance(ref nExistingLevel, 150, "A", "RMSC_SPANBSERATE", "SETTYPE", "C", 2, 0, "");
			GetDatabaseMaintenance(ref nExistingLevel, 151, "A", "RMSC_SPANFORATE", "SETTYPE", "C", 2, 0, "");
			GetDatabaseMaintenance(ref nExistingLevel, 152, "A", "RMSC_SPANMFORATE", "SETTYPE", "C", 2, 0, "");

			// Physical delivery menus for NSE FO (main 3) and BSE FO (main 5).
			TableDateinsert(ref nExistingLevel, 153, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='287'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','287','Nse FO','Physical Delivery Position','3')");
			TableDateinsert(ref nExistingLevel, 154, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='288'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
			" values('ENTRY','0','288','Bse FO','Physical Delivery Position','5')");

			// GSMCAT added as varchar2(3) to three cash rate tables.
			GetDatabaseMaintenance(ref nExistingLevel, 155, "A", "RMSC_SPANNSERATE", "GSMCAT", "C", 3, 0, "");
			GetDatabaseMaintenance(ref nExistingLevel, 156, "A", "RMSC_SPANBSERATE", "GSMCAT", "C", 3, 0, "");
			GetDatabaseMaintenance(ref nExistingLevel, 157, "A", "RMSC_SPANMCXRATE", "GSMCAT", "C", 3, 0, "");
			// ASM as number(10,4); the add carries no default even though 0 is passed.
			GetDatabaseMaintenance(ref nExistingLevel, 158, "A", "RMSC_SEGMENT_INFO", "ASM", "N", 10, 4, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 159, "A", "RMSC_RMSPARTYMST_MAPPING", "CLIENTNAME", "C", 100, 0, "");

			// Created for the rmsc_SAVERATE area; the table name is checked in upper case.
			CreateTable(ref nExistingLevel, 160, "RMSC_SAVELTP", "Create Table Rmsc_Saveltp(Segment Varchar2(10),Token Varchar2(35),Ltp Varchar2(20))");
			// A key/value settings table with no key constraint.
			CreateTable(ref nExistingLevel, 161, "RMSC_RMSCONFIG", "Create Table Rmsc_Rmsconfig(Settkey Varchar2(200),Setvalue Varchar2(500))");

			// The MultiTerminal Netposition rows 289 to 299 use one main menu id per segment.
			TableDateinsert(ref nExistingLevel, 163, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='289'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','289','Nse FO','MultiTerminal Netoposition','3')");
			TableDateinsert(ref nExistingLevel, 164, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='290'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','290','Nse Equity','MultiTerminal Netoposition','4')");
			TableDateinsert(ref nExistingLevel, 165, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='291'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','291','Bse FO','MultiTerminal Netoposition','5')");
			TableDateinsert(ref nExistingLevel, 166, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='292'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','292','Bse Equity','MultiTerminal Netoposition','6')");
			TableDateinsert(ref nExistingLevel, 167, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='293'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','293','Mcx FO','MultiTerminal Netoposition','7')");
			TableDateinsert(ref nExistingLevel, 168, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='294'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','294','Mcx Equity','MultiTerminal Netoposition','8')");
			TableDateinsert(ref nExistingLevel, 169, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='295'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','295','Mcx Commodity','MultiTerminal Netoposition','9')");
			TableDateinsert(ref nExistingLevel, 170, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='296'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','296','Ncdex Commodity','MultiTerminal Netoposition','10')");
			TableDateinsert(ref nExistingLevel, 171, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='297'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','297','Nse Currency','MultiTerminal Netoposition','11')");
			TableDateinsert(ref nExistingLevel, 172, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='298'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','298','Mcx Currency','MultiTerminal Netoposition','12')");
			TableDateinsert(ref nExistingLevel, 173, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='299'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','299','Bse Currency','MultiTerminal Netoposition','16')");

			// MENUID number(4); a decimal count of 0 gives number(4).
			GetDatabaseMaintenance(ref nExistingLevel, 174, "A", "RMSC_SEGMENT_INFO", "MENUID", "N", 4, 0, "0");

			// Seeds file row 71; later the filename of this row is rewritten by the update inside
			// the cutoff-date block.
			TableDateinsert(ref nExistingLevel, 175, "select fileid from rmsc_file_detail where fileid=71 and module='IMPORT'",
						"insert into  rmsc_file_detail(fileid, module, segmentid, description, filepath, progress, imported, status, dettype, incr, filename) values(71,'IMPORT',2,'NFO NIFFTY OPT Exp file','D:\\RMS\\RMSMAIN\\rpffiles\\',99,'Y','FileName Imported sucessfully','BOD',0,'ael_NIFTY_options.csv')");

			// BSECOM rate table, created by name at step 176.
			CreateTable(ref nExistingLevel, 176, "RMSC_SPANRATEBSECOM", "Create Table Rmsc_Spanratebsecom    (Token Number, \tAsset_Token Number, \tInstrument_Type Varchar2(6), \tSymbol Varchar2(15), \tExpirydate Date, \tContname Varchar2(30), \tStrikeprice Number(9,2), \tOptiontype Varchar2(2), \tMultinum Number(9,0), \tMultideno Number(9,0), \tPriceunit Varchar2(10), \tQty Varchar2(10), \tMktlot Number(12,2), \tExchange Varchar2(6), \tComultiplier Number(14,9), \tContract_Asset Varchar2(15), \tPrice_Num Number(20,4), \tPrice_Multi Number(20,4), \tPrice_Deno Number(20,4), \tGeneral_Num Number(20,4), \tGeneral_Deno Number(20,4), \tTenderstartdate Date, \tTenderenddate Date, \tDeliverystartdate Date, \tDeliveryenddate Date, \tLot_Num Number(20,4), \tLot_Deno Number(20,4), \tLot_Multi Number(20,4), \tDecimal_Locator Number(8,2), \tDelv_Weight Number(14,2), \tDelv_Unit Varchar2(5), \tLtp Number(15,4), \tImporttime Varchar2(10), \tVoltraded Number(22,2), \tPrecloseprice Number(22,2)   )");
			// Widens EXCHANGE to varchar2(7) only if it is currently 7 or narrower.
			GetDatabaseMaintenance(ref nExistingLevel, 177, "M", "RMSC_SPANRATECOMP", "EXCHANGE", "C", 7, 0, "");
			GetDatabaseMaintenance(ref nExistingLevel, 178, "A", "RMSC_SPANRATECOMP", "TOKEN", "N", 10, 0, "");
			// The DGCX, BSECOM and NSECOM deposit and collateral pairs are referenced by the
			// segment-wise deposit procedure, which is recompiled further down.
			GetDatabaseMaintenance(ref nExistingLevel, 179, "A", "RMSC_DEPOSIT", "DEPOSIT_DGCX", "N", 22, 2, "");
			GetDatabaseMaintenance(ref nExistingLevel, 180, "A", "RMSC_DEPOSIT", "COLLATERAL_DGCX", "N", 22, 2, "");
			GetDatabaseMaintenance(ref nExistingLevel, 181, "A", "RMSC_DEPOSIT", "DEPOSIT_BSECOM", "N", 22, 2, "");
			GetDatabaseMaintenance(ref nExistingLevel, 182, "A", "RMSC_DEPOSIT", "COLLATERAL_BSECOM", "N", 22, 2, "");
			GetDatabaseMaintenance(ref nExistingLevel, 183, "A", "RMSC_DEPOSIT", "DEPOSIT_NSECOM", "N", 22, 2, "");
			GetDatabaseMaintenance(ref nExistingLevel, 184, "A", "RMSC_DEPOSIT", "COLLATERAL_NSECOM", "N", 22, 2, "");
			// First creation of RMSC_SPANRATENSECOM, numbered 185.
			CreateTable(ref nExistingLevel, 185, "RMSC_SPANRATENSECOM", "Create Table Rmsc_Spanratensecom    (Token Number, \tAsset_Token Number, \tInstrument_Type Varchar2(6), \tSymbol Varchar2(15), \tExpirydate Date, \tContname Varchar2(30), \tStrikeprice Number(9,2), \tOptiontype Varchar2(2), \tMultinum Number(9,0), \tMultideno Number(9,0), \tPriceunit Varchar2(10), \tQty Varchar2(10), \tMktlot Number(12,2), \tExchange Varchar2(6), \tComultiplier Number(14,9), \tContract_Asset Varchar2(15), \tPrice_Num Number(20,4), \tPrice_Multi Number(20,4), \tPrice_Deno Number(20,4), \tGeneral_Num Number(20,4), \tGeneral_Deno Number(20,4), \tTenderstartdate Date, \tTenderenddate Date, \tDeliverystartdate Date, \tDeliveryenddate Date, \tLot_Num Number(20,4), \tLot_Deno Number(20,4), \tLot_Multi Number(20,4), \tDecimal_Locator Number(8,2), \tDelv_Weight Number(14,2), \tDelv_Unit Varchar2(5), \tLtp Number(15,4), \tImporttime Varchar2(10), \tVoltraded Number(22,2), \tPrecloseprice Number(22,2)   )");

			// Numbered 184 again. The step-184 add above left the level at 184, and the step-185
			// CreateTable did not move it, so 184 <= 184 still passes on a database coming up from
			// below. A database already stored above 184 skips it.
			GetDatabaseMaintenance(ref nExistingLevel, 184, "A", "RMSC_VARMARG_NSE", "FILLER2", "N", 22, 2, "");
			// BSECOM menu rows 300 to 311 sit under main menu id 13.
			TableDateinsert(ref nExistingLevel, 185, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='300'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','300','BSECOM','Main View','13')");
			TableDateinsert(ref nExistingLevel, 186, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='301'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','301','BSECOM','Trade','13')");
			TableDateinsert(ref nExistingLevel, 187, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='302'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','302','BSECOM','Net Position','13')");
			TableDateinsert(ref nExistingLevel, 188, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='303'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','303','BSECOM','Margin Requirement','13')");
			TableDateinsert(ref nExistingLevel, 189, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='304'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','304','BSECOM','Profit & Loss','13')");
			TableDateinsert(ref nExistingLevel, 190, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='305'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','305','BSECOM','Modified Trades','13')");
			TableDateinsert(ref nExistingLevel, 191, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='306'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','306','BSECOM','Terminal Wise Netposition','13')");
			TableDateinsert(ref nExistingLevel, 192, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='307'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','307','BSECOM','Ctcl Id Wise  Net Position and Trade','13')");
			TableDateinsert(ref nExistingLevel, 193, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='308'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','308','BSECOM','Same Trade Number','13')");
			TableDateinsert(ref nExistingLevel, 194, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='309'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','309','BSECOM','Away from Market Price','13')");
			TableDateinsert(ref nExistingLevel, 195, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='310'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','310','BSECOM','Volume to Market %','13')");
			TableDateinsert(ref nExistingLevel, 196, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='311'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','311','BSECOM','Large Trade Report','13')");
			// NSECOM menu rows 312 to 323 sit under main menu id 14.
			TableDateinsert(ref nExistingLevel, 197, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='312'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','312','NSECOM','Main View','14')");
			TableDateinsert(ref nExistingLevel, 198, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='313'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','313','NSECOM','Trade','14')");
			TableDateinsert(ref nExistingLevel, 199, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='314'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','314','NSECOM','Net Position','14')");
			TableDateinsert(ref nExistingLevel, 200, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='315'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','315','NSECOM','Margin Requirement','14')");
			TableDateinsert(ref nExistingLevel, 201, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='316'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','316','NSECOM','Profit & Loss','14')");
			TableDateinsert(ref nExistingLevel, 202, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='317'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','317','NSECOM','Modified Trades','14')");
			TableDateinsert(ref nExistingLevel, 203, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='318'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','318','NSECOM','Terminal Wise Netposition','14')");
			TableDateinsert(ref nExistingLevel, 204, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='319'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','319','NSECOM','Ctcl Id Wise  Net Position and Trade','14')");
			TableDateinsert(ref nExistingLevel, 205, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='320'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','320','NSECOM','Same Trade Number','14')");
			TableDateinsert(ref nExistingLevel, 206, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='321'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','321','NSECOM','Away from Market Price','14')");
			TableDateinsert(ref nExistingLevel, 207, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='322'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','322','NSECOM','Volume to Market %','14')");
			TableDateinsert(ref nExistingLevel, 208, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='323'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','323','NSECOM','Large Trade Report','14')");

			// TMCODES varchar2(150) on the TM code mapping table.
			GetDatabaseMaintenance(ref nExistingLevel, 209, "A", "RMSC_TMCODEMAPPING", "TMCODES", "C", 150, 0, "");
			// Cross-exchange symbol columns on the BSE and NSE FO rate tables.
			GetDatabaseMaintenance(ref nExistingLevel, 210, "A", "RMSC_SPANBSERATE", "NSESYMBOL", "C", 20, 0, "");
			GetDatabaseMaintenance(ref nExistingLevel, 211, "A", "RMSC_SPANFORATE", "BSESYMBOL", "C", 20, 0, "");
			// ISIN to NSE and BSE symbol map with no key.
			CreateTable(ref nExistingLevel, 212, "RMSC_SYMBOLMAP", "CREATE TABLE RMSC_SYMBOLMAP(ISINCODE VARCHAR2(15),NSESYMBOL  VARCHAR2(15),BSESYMBOL VARCHAR2(15))");
			// EXCHANGE added to two FO rate tables, steps 213 and 214.
			GetDatabaseMaintenance(ref nExistingLevel, 213, "A", "RMSC_SPANFORATEP", "EXCHANGE", "C", 10, 0, "");
			GetDatabaseMaintenance(ref nExistingLevel, 214, "A", "RMSC_SPANBFORATEP", "EXCHANGE", "C", 10, 0, "");
			// Margin table created by name at step 215.
			CreateTable(ref nExistingLevel, 215, "RMSC_TBLMARGIN", "Create Table Rmsc_Tblmargin (Segment Varchar2(10),Instrument_Type Varchar2(10),Symbol Varchar2(20),Expirydate Date,Strikeprice Number(20,2),Option_Type Varchar2(2),Lotsize Number(20,0),Ltp Number(20,2),Initialmargin Number(20,2),Exposure Number(20,2))");
			// Net Position Exchange menu rows 324 to 332.
			TableDateinsert(ref nExistingLevel, 216, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='324'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','324','Combined Reports','Fo Net Position Exchange','2')");
			TableDateinsert(ref nExistingLevel, 217, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='325'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','325','Nse FO','Net Position Exchange','3')");
			TableDateinsert(ref nExistingLevel, 218, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='326'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','326','Bse FO','Net Position Exchange','5')");
			TableDateinsert(ref nExistingLevel, 219, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='327'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','327','Mcx FO','Net Position Exchange','7')");
			TableDateinsert(ref nExistingLevel, 220, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='328'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','328','Mcx Commodity','Net Position Exchange','9')");
			TableDateinsert(ref nExistingLevel, 221, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='329'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','329','Ncdex Commodity','Net Position Exchange','10')");
			TableDateinsert(ref nExistingLevel, 222, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='330'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','330','Nse Currency','Net Position Exchange','11')");
			TableDateinsert(ref nExistingLevel, 223, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='331'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','331','Mcx Currency','Net Position Exchange','12')");
			TableDateinsert(ref nExistingLevel, 224, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='332'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','332','Bse Currency','Net Position Exchange','16')");


			// PMOTHER columns extend the peak margin table at steps 225 to 227.
			GetDatabaseMaintenance(ref nExistingLevel, 225, "A", "RMSC_PEAKMARGIN", "PMOTHERTT", "C", 100, 0, "");
			GetDatabaseMaintenance(ref nExistingLevel, 226, "A", "RMSC_PEAKMARGIN", "PMOTHER", "N", 22, 2, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 227, "A", "RMSC_PEAKMARGIN", "CURROTHER", "N", 22, 2, "0");

			// These two filename updates run on every start and set the same values each time.
			updatetable("update  rmsc_file_detail set filename='F_CN01_NSE_#ddMMyyyy#.CSV' where  module='IMPORT' AND SEGMENTID='2' and fileid='13'");
			updatetable("update rmsc_file_detail set filename='X_CN01_NSE_#ddMMyyyy#_1.CSV' where  module='IMPORT' AND SEGMENTID='5' and fileid='28'");

			// OPTIONTYPE and STRIKEPRICE must exist before they are filled and made part of the
			// new primary key below.
			GetDatabaseMaintenance(ref nExistingLevel, 228, "A", "RMSC_MARGINDETAIL", "OPTIONTYPE", "C", 3, 0, "");
			GetDatabaseMaintenance(ref nExistingLevel, 229, "A", "RMSC_MARGINDETAIL", "STRIKEPRICE", "N", 22, 2, "0");
			// Re-keying RMSC_MARGINDETAIL: drop the old key and any index left with its name, fill
			// nulls in the new key columns, then add the wider key. This order is required because
			// a primary key cannot be added while a key column holds null.
			dropconstraint(ref nExistingLevel, 230, "RMSC_MARGINDETAIL", "PK_MARGINDETAIL", "ALTER TABLE RMSC_MARGINDETAIL DROP  constraint PK_MARGINDETAIL");
			// Only runs if an index named PK_MARGINDETAIL still exists on the table after the
			// constraint drop.
			dropindex(ref nExistingLevel, 231, "RMSC_MARGINDETAIL", "PK_MARGINDETAIL", "DROP INDEX PK_MARGINDETAIL");
			// These fills run on every start, outside the level scheme. They give every row a
			// value in the three key columns that may be null; rows already filled are not
			// touched.
			updatetable("update  RMSC_MARGINDETAIL set INSTRUMENT_TYPE='DEF' where INSTRUMENT_TYPE IS NULL");
			updatetable("update  RMSC_MARGINDETAIL set STRIKEPRICE='0' where STRIKEPRICE IS NULL");
			updatetable("update  RMSC_MARGINDETAIL set OPTIONTYPE='CE' where OPTIONTYPE IS NULL");
			// The new key includes the strike price and option type, so rows that differ only in
			// those are allowed.
			createconstraint(ref nExistingLevel, 232, "RMSC_MARGINDETAIL", "PK_MARGINDETAIL1", "ALTER TABLE RMSC_MARGINDETAIL ADD  constraint PK_MARGINDETAIL1 primary key (EXCHANGE,INSTRUMENT_TYPE,SYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE)");
			// Primary key on exchange, CP code and client code.
			CreateTable(ref nExistingLevel, 233, "RMSC_CUSTMAPPING", "create table rmsc_custmapping(exchange varchar2(20),cpcode varchar2(20),clientcode varchar2(20),constraint rmsc_custmapping_pk primary key(exchange,cpcode,clientcode) enable)");
			// Widens to varchar2(15) with default N; the length check passes because 15 >= 1.
			GetDatabaseMaintenance(ref nExistingLevel, 234, "M", "RMSC_LCOTRNMAST", "ORGCLIENTID", "C", 15, 0, "N");
			GetDatabaseMaintenance(ref nExistingLevel, 235, "M", "RMSC_LCOTRNMAST", "CLIENTCODE", "C", 15, 0, "N");
			// Runs on every start. The EXP_MGN<>2 filter limits it to rows that still differ, so
			// repeated runs update nothing once all are 2.
			updatetable("UPDATE  RMSC_MARGINDETAIL SET  EXP_MGN=2  where exchange='NSEFO' AND SYMBOL IN('NIFTY','NIFTYIT','NIFTYINFRA','BANKNIFTY','S&P500','DJIA','NIFTYMID50','NIFTYPSE')  AND NVL(INSTRUMENT_TYPE,'DEF')='DEF' AND EXP_MGN<>2");

			// Compares today with a fixed cutoff parsed with the invariant culture. After the
			// cutoff, the block below runs on every start.
			if (DateTime.Now.Date > DateTime.ParseExact("31-MAY-2020", "dd-MMM-yyyy", System.Globalization.CultureInfo.InvariantCulture))
			{
				// Switches file row 71 to the new filename pattern; rerunning sets the same value.
				updatetable("update  rmsc_file_detail set filename='F_AEL_OTM_CONTRACTS_#ddMMyyyy#.CSV' where  module='IMPORT' AND SEGMENTID='2' and fileid='71'");
				// A relative path, resolved against the process's current directory.
				if (File.Exists("RMSMAIN.XML"))
				{
					// The whole file is read as lines and written back. Only lines that, trimmed
					// and upper-cased, equal one of three exact element strings are replaced;
					// every other line is copied unchanged.
					string[] strA = File.ReadAllLines("RMSMAIN.XML");
					List<string> strB = new List<string>();
					foreach (string item in strA)
					{
						// The comparison ignores case and surrounding whitespace. A replaced line
						// is written without its original indentation.
						if (item.Trim().ToUpper() == "<name>ael_NIFTY_options.csv</name>".ToUpper())
						{
							strB.Add("<name>F_AEL_OTM_CONTRACTS_#ddMMyyyy#.CSV.gz</name>");
						}
						else if (item.Trim().ToUpper() == "<name>F_CN01_#ddMMyyy#.csv.gz</name>".ToUpper())
						{
							strB.Add("<name>F_CN01_NSE_#ddMMyyy#.csv.gz</name>");
						}
						else if (item.Trim().ToUpper() == "<name>X_CN01_#ddMMyyy#.csv.gz</name>".ToUpper())
						{
							strB.Add("<name>X_CN01_NSE_#ddMMyyy#_1.csv.gz</name>");
						}
						else
						{
							strB.Add(item);
						}
					}
					// Overwrites the file on every start after the cutoff, even when no line
					// changed.
					File.WriteAllLines("RMSMAIN.XML", strB.ToArray());
				}
			}
			// Repeats the two filename updates from earlier; both set fixed values, so the result
			// is the same.
			updatetable("update  rmsc_file_detail set filename='F_CN01_NSE_#ddMMyyyy#.CSV' where  module='IMPORT' AND SEGMENTID='2' and fileid='13'");
			updatetable("update  rmsc_file_detail set filename='X_CN01_NSE_#ddMMyyyy#_1.CSV' where  module='IMPORT' AND SEGMENTID='5' and fileid='28'");

			// Cross-benefit table; SPAN, EXPOSURE, DELIVERY and DEPOSIT are added to it at steps
			// 237 to 239 and 250.
			CreateTable(ref nExistingLevel, 236, "RMSC_CROSSBENIFIT", "CREATE TABLE RMSC_CROSSBENIFIT (BDATE   DATE,  SEGMENT VARCHAR2(100), CLIENT  VARCHAR2(100), LASTTRADETIME   VARCHAR2(100),EXPBENIFIT  NUMBER(22,2),INITBENIFIT  NUMBER(22,2),VARBENIFIT  NUMBER(22,2))");

			GetDatabaseMaintenance(ref nExistingLevel, 237, "A", "RMSC_CROSSBENIFIT", "SPAN", "N", 22, 2, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 238, "A", "RMSC_CROSSBENIFIT", "EXPOSURE", "N", 22, 2, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 239, "A", "RMSC_CROSSBENIFIT", "DELIVERY", "N", 22, 2, "0");

			// Adds to the team deposit table created at step 130.
			GetDatabaseMaintenance(ref nExistingLevel, 240, "A", "RMSC_TEAMDEPOSIT", "NONCASHDEPOSIT", "N", 22, 2, "0");
			// CLMG02 margin table created by name.
			CreateTable(ref nExistingLevel, 241, "RMSC_CLMG02NSE", "Create table rmsc_clmg02nse(TMCode Varchar2(10),ClientCode Varchar2(15),Symbol Varchar2(15),Series Varchar2(3),SettType Varchar2(2),SettNumber Varchar2(15),BuyQty Number(15),BuyValue Number(22,2),SellQty Number(15),SellValue Number(22,2),NetOpenQty Number(15),NetOpenvalue Number(22,2),MTMPrice Number(22,2),MTMProfitLoss Number(22,2),Margin Number(22,2),MMargin Number(22,2),adMargin Number(22,2),Exchange varchar2(10))");
			// Seeds file row 79 if missing.
			TableDateinsert(ref nExistingLevel, 242, "select FILEID from rmsc_file_detail where module='IMPORT' AND FILEID=79", "INSERT INTO rmsc_file_detail(fileid,module,segmentid, description, progress,STATUS,INCR,FILENAME) VALUES('79','IMPORT','1','CLMG02 NSE MARGIN','99','FileName Imported sucessfully','1','C_CLMG02_$AAAA$_#ddMMyyyy#.csv')");
			//bse branch wise deposit N collateral
			GetDatabaseMaintenance(ref nExistingLevel, 243, "A", "RMSC_DEPOSIT", "P_CASHMARGIN", "N", 22, 2, "0");
			// P_ deposit columns on RMSC_DEPOSIT, one per step from 243 to 248.
			GetDatabaseMaintenance(ref nExistingLevel, 244, "A", "RMSC_DEPOSIT", "P_FO", "N", 22, 2, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 245, "A", "RMSC_DEPOSIT", "P_CM", "N", 22, 2, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 246, "A", "RMSC_DEPOSIT", "P_FX", "N", 22, 2, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 247, "A", "RMSC_DEPOSIT", "P_MCX", "N", 22, 2, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 248, "A", "RMSC_DEPOSIT", "P_NCDEX", "N", 22, 2, "0");

			//BSE MG05 FILE FOR DEPOSIT AND COLLATERAL
			CreateTable(ref nExistingLevel, 249, "SEC_PLEDGE", "CREATE TABLE SEC_PLEDGE(WDATE DATE,SEGMENT VARCHAR2(5),TMCODE VARCHAR2(10),UCCCODE VARCHAR2(10),CLIENTCD VARCHAR2(10),SCRIPCD VARCHAR2(6),INSTRUMENT_TYPE VARCHAR2(10),SYMBOL VARCHAR2(10),ISIN VARCHAR2(12),SERIES VARCHAR2(2),QTY NUMBER(12,0),PRICE NUMBER(10,2),GROSSVAL NUMBER(15,2),HAIRCUT NUMBER(8,2),NETVAL NUMBER(15,2),PERMITTED_QTY_ACROSS_SEGMENT NUMBER(12,0),MEMBERWISE_PERMITTED_QTY NUMBER(12,0),NET_EFFECTIVE_QTY_AFTER_LIMITS NUMBER(12,0),NET_VALUE_AFTER_QTY_LIMITS NUMBER(15,2),EXCESSQTY NUMBER(12,0),EFFECTIVECASH NUMBER(12,2),LIMIT_ON_CASH_COMPONENT_PER NUMBER(5,2),LIMIT_ON_TOTAL_LIQUID_ASSET VARCHAR2(10),FINAL_EFFECTIVE_VALUE NUMBER(15,2))");
			// DEPOSIT on the cross-benefit table.
			GetDatabaseMaintenance(ref nExistingLevel, 250, "A", "RMSC_CROSSBENIFIT", "DEPOSIT", "N", 22, 2, "0");
			// Seeds file row 80 if missing.
			TableDateinsert(ref nExistingLevel, 251, "select FILEID from rmsc_file_detail where module='IMPORT' AND FILEID=80", "INSERT INTO rmsc_file_detail(fileid,module,segmentid, description, progress,STATUS,INCR,FILENAME) VALUES('80','IMPORT','3','MG05 BSE MARGIN','99','FileName Imported sucessfully','1','EQ_MG05_$AAAA$_#ddMMyyyy#.csv')");

			// UNPAID_HOLD on the holding table.
			GetDatabaseMaintenance(ref nExistingLevel, 252, "A", "RMSC_RMSBENHOLDING", "UNPAID_HOLD", "N", 22, 2, "0");
			// FOSYMBOL is set to varchar2(30) with default N; step 289 widens it again to 32.
			GetDatabaseMaintenance(ref nExistingLevel, 253, "M", "RMSC_SPANBSERATE", "FOSYMBOL", "C", 30, 0, "N");
			// These MG13 file-list calls have no level gate. Each one updates the file list and
			// writes Mlevel on every start, and raises the in-memory level to its number (254 to
			// 269), which then gates the steps that follow.
			addupdatefileinrmsmain(ref nExistingLevel, 254, "NSEFO~FTP~/faoftp/f$AAAA$/Reports/~F_MG13_P_$AAAA$_#ddMMyyyy#_I01.lis.gz~PROVISIONAL FO MG13~0~13");
			addupdatefileinrmsmain(ref nExistingLevel, 255, "NSEFO~FTP~/faoftp/f$AAAA$/Reports/~F_MG13_P_$AAAA$_#ddMMyyyy#_I02.lis.gz~PROVISIONAL FO MG13~0~13");
			addupdatefileinrmsmain(ref nExistingLevel, 256, "NSEFO~FTP~/faoftp/f$AAAA$/Reports/~F_MG13_P_$AAAA$_#ddMMyyyy#_I03.lis.gz~PROVISIONAL FO MG13~0~13");
			addupdatefileinrmsmain(ref nExistingLevel, 257, "NSEFO~FTP~/faoftp/f$AAAA$/Reports/~F_MG13_P_$AAAA$_#ddMMyyyy#_I04.lis.gz~PROVISIONAL FO MG13~0~13");
			addupdatefileinrmsmain(ref nExistingLevel, 258, "NSECD~FTP~/cdsftp/X$AAAA$/Reports/~X_MG13_P_$AAAA$_#ddMMyyyy#_i01.lis.gz~PROVISIONAL NSECD MG13~0~13");
			addupdatefileinrmsmain(ref nExistingLevel, 259, "NSECD~FTP~/cdsftp/X$AAAA$/Reports/~X_MG13_P_$AAAA$_#ddMMyyyy#_i02.lis.gz~PROVISIONAL NSECD MG13~0~13");
			addupdatefileinrmsmain(ref nExistingLevel, 260, "NSECD~FTP~/cdsftp/X$AAAA$/Reports/~X_MG13_P_$AAAA$_#ddMMyyyy#_i03.lis.gz~PROVISIONAL NSECD MG13~0~13");
			addupdatefileinrmsmain(ref nExistingLevel, 261, "NSECD~FTP~/cdsftp/X$AAAA$/Reports/~X_MG13_P_$AAAA$_#ddMMyyyy#_i04.lis.gz~PROVISIONAL NSECD MG13~0~13");
			addupdatefileinrmsmain(ref nExistingLevel, 262, "NSEEQ~FTP~/$AAAA$/Reports/~C_MG13_P_$AAAA$_#ddMMyyyy#_I01.lis.gz~PROVISIONAL NSEEQ MG13~0~13");
			addupdatefileinrmsmain(ref nExistingLevel, 263, "NSEEQ~FTP~/$AAAA$/Reports/~C_MG13_P_$AAAA$_#ddMMyyyy#_I02.lis.gz~PROVISIONAL NSEEQ MG13~0~13");
			addupdatefileinrmsmain(ref nExistingLevel, 264, "NSEEQ~FTP~/$AAAA$/Reports/~C_MG13_P_$AAAA$_#ddMMyyyy#_I03.lis.gz~PROVISIONAL NSEEQ MG13~0~13");
			addupdatefileinrmsmain(ref nExistingLevel, 265, "NSEEQ~FTP~/$AAAA$/Reports/~C_MG13_P_$AAAA$_#ddMMyyyy#_I04.lis.gz~PROVISIONAL NSEEQ MG13~0~13");
			//MCX
			addupdatefileinrmsmain(ref nExistingLevel, 266, "MCX~SFTP~/#dd-MM-yyyy#/~MCX_PeakMargin$AAAA$_#yyyyMMdd#_02.csv~PROVISIONAL MCX MG13~0~13");
			// The MCX entries follow the same seven-field format as the NSE ones.
			addupdatefileinrmsmain(ref nExistingLevel, 267, "MCX~SFTP~/#dd-MM-yyyy#/~MCX_PeakMargin$AAAA$_#yyyyMMdd#_04.csv~PROVISIONAL MCX MG13~0~13");
			addupdatefileinrmsmain(ref nExistingLevel, 268, "MCX~SFTP~/#dd-MM-yyyy#/~MCX_PeakMargin$AAAA$_#yyyyMMdd#_05.csv~PROVISIONAL MCX MG13~0~13");
			addupdatefileinrmsmain(ref nExistingLevel, 269, "MCX~SFTP~/#dd-MM-yyyy#/~MCX_PeakMargin$AAAA$_#yyyyMMdd#_06.csv~PROVISIONAL MCX MG13~0~13");
			// FILEID becomes number(6) only if its current precision is 6 or less.
			GetDatabaseMaintenance(ref nExistingLevel, 270, "M", "RMSC_FILE_DETAIL", "FILEID", "N", 6, 0, "0");

			// Recompiles every stored procedure and function. It comes after the columns and
			// tables those procedures reference have been created above.
			createrefreshpro();

			// Menu row 333, added if missing.
			TableDateinsert(ref nExistingLevel, 275, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='333'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','333','Combined Reports','Span file Wise Margin','2')");


			// TOKEN, ASSET_TOKEN and CA_OLD_TOKEN are altered to number(10) only where the stored
			// precision is 10 or less; a column with no declared precision makes the step return.
			GetDatabaseMaintenance(ref nExistingLevel, 276, "M", "RMSC_SPANFORATE", "TOKEN", "N", 10, 0, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 277, "M", "RMSC_SPANFORATE", "ASSET_TOKEN", "N", 10, 0, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 278, "M", "RMSC_SPANFORATE", "CA_OLD_TOKEN", "N", 10, 0, "0");
			// LOT number(10,2) on RMSC_SPANFORATEP.
			GetDatabaseMaintenance(ref nExistingLevel, 279, "A", "RMSC_SPANFORATEP", "LOT", "N", 10, 2, "0");

			// The renames run on every start. If segment rows 13 or 14 are missing, they match
			// nothing, and the inserts at the end of the walk add them.
			updatetable("UPDATE RMSC_SEGMENT_INFO SET SEGMENT_NAME='BSECOM' WHERE SEGMENT_ID='13'");
			updatetable("UPDATE RMSC_SEGMENT_INFO SET SEGMENT_NAME='NSECOM' WHERE SEGMENT_ID='14'");

			// Obligation menus for each segment, ids 350 to 359, each under its segment's main
			// menu id.
			TableDateinsert(ref nExistingLevel, 280, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='350'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
			" values('ENTRY','0','350','Nse FO','Obligation','3')");
			TableDateinsert(ref nExistingLevel, 281, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='351'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','351','Bse FO','Obligation','5')");
			TableDateinsert(ref nExistingLevel, 282, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='352'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','352','Mcx FO','Obligation','7')");
			TableDateinsert(ref nExistingLevel, 283, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='354'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','354','Mcx Commodity','Obligation','9')");
			TableDateinsert(ref nExistingLevel, 284, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='355'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','355','Ncdex Commodity','Obligation','10')");
			TableDateinsert(ref nExistingLevel, 285, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='356'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','356','Nse Currency','Obligation','11')");
			TableDateinsert(ref nExistingLevel, 286, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='357'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','357','Mcx Currency','Obligation','12')");
			TableDateinsert(ref nExistingLevel, 287, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='358'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','358','Bse Currency','Obligation','16')");
			TableDateinsert(ref nExistingLevel, 288, "select menuid from rmsc_usersecurity1 where userid='ENTRY' AND MENUID='359'", "INSERT INTO Rmsc_usersecurity1(USERID,RECTYPE,MENUID,MAINMENU,SUBMENU,MAINMENUID)" +
" values('ENTRY','0','359','Combined Reports','Fund Allocation data','2')");

			// Widens FOSYMBOL from 30 to 32: 30 <= 32 passes.
			GetDatabaseMaintenance(ref nExistingLevel, 289, "M", "RMSC_SPANBSERATE", "FOSYMBOL", "C", 32, 0, "");

			// Same table name as the step-185 create. CreateTable finds it by name and skips, so
			// this statement only runs where that earlier step did not create it.
			CreateTable(ref nExistingLevel, 290, "RMSC_SPANRATENSECOM", "CREATE TABLE RMSC_SPANRATENSECOM(TOKEN NUMBER, ASSET_TOKEN NUMBER, INSTRUMENT_TYPE VARCHAR2(6), SYMBOL VARCHAR2(15), EXPIRYDATE DATE, CONTNAME VARCHAR2(30), STRIKEPRICE NUMBER(9,2), OPTIONTYPE VARCHAR2(2), MULTINUM NUMBER(9,0), MULTIDENO NUMBER(9,0), PRICEUNIT VARCHAR2(10), QTY VARCHAR2(10), MKTLOT NUMBER(12,2), EXCHANGE VARCHAR2(6), COMULTIPLIER NUMBER(14,9), CONTRACT_ASSET VARCHAR2(15), PRICE_NUM NUMBER(20,4), PRICE_MULTI NUMBER(20,4), PRICE_DENO NUMBER(20,4), GENERAL_NUM NUMBER(20,4), GENERAL_DENO NUMBER(20,4), TENDERSTARTDATE DATE, TENDERENDDATE DATE, DELIVERYSTARTDATE DATE, DELIVERYENDDATE DATE, LOT_NUM NUMBER(20,4), LOT_DENO NUMBER(20,4), LOT_MULTI NUMBER(20,4), DECIMAL_LOCATOR NUMBER(8,2), DELV_WEIGHT NUMBER(14,2), DELV_UNIT VARCHAR2(5), LTP NUMBER(15,4), IMPORTTIME VARCHAR2(10), VOLTRADED NUMBER(22,2), PRECLOSEPRICE NUMBER(22,2)   )");

			// Five-column key so each expiry change is recorded once per symbol, segment and date
			// pair.
			CreateTable(ref nExistingLevel, 291, "RMSC_ADJ_EXPIRYCHANGE", "CREATE TABLE RMSC_ADJ_EXPIRYCHANGE(EFDATE DATE, \tSEGMENT VARCHAR2(8), \tSYMBOL VARCHAR2(15), \tFRDATE DATE,\tTODATE DATE,\t CONSTRAINT PK_EXPIRYSYMBOL PRIMARY KEY(EFDATE,SEGMENT, SYMBOL,FRDATE,TODATE))");

			// RMSC_SPANRATEBSECD.STRIKEPRICE is widened twice in one pass, to (11,4) at step 292
			// and (15,4) at step 299; both precision checks pass on the way up.
			GetDatabaseMaintenance(ref nExistingLevel, 292, "M", "RMSC_SPANRATEBSECD", "STRIKEPRICE", "N", 11, 4, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 293, "M", "RMSC_SPANRATEMCXSX", "STRIKEPRICE", "N", 11, 4, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 294, "M", "RMSC_FXCOTRNMAST", "TRADEPRICE", "N", 11, 4, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 295, "M", "RMSC_FXCOTRNMAST", "NETPRICE", "N", 11, 4, "0");
			// SYMBOL becomes varchar2(12) with default N, only if it is currently 12 or narrower.
			GetDatabaseMaintenance(ref nExistingLevel, 296, "M", "RMSC_SPANRATECDP", "SYMBOL", "C", 12, 0, "N");
			GetDatabaseMaintenance(ref nExistingLevel, 297, "M", "RMSC_FXCOTRNMAST", "STRIKEPRICE", "N", 15, 4, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 298, "M", "RMSC_SPANRATENSECD", "STRIKEPRICE", "N", 15, 4, "0");
			GetDatabaseMaintenance(ref nExistingLevel, 299, "M", "RMSC_SPANRATEBSECD", "STRIKEPRICE", "N", 15, 4, "0");

			// Each removal passes a segment and a filename pattern. It only removes anything when
			// CTCLTEAMWISE is N, but the level moves to 300 to 305 either way.
			removefileinrmsmain(ref nExistingLevel, 300, "NSEFO~mpl_#MMMyyyy#.csv");
			removefileinrmsmain(ref nExistingLevel, 301, "NSEFO~tmopl_#MMMyyyy#.csv");
			removefileinrmsmain(ref nExistingLevel, 302, "NSEFO~tmfpl_#MMMyyyy#.csv");
			removefileinrmsmain(ref nExistingLevel, 303, "NSEFO~fo#ddMMMyyyy#bhav.csv.zip");
			removefileinrmsmain(ref nExistingLevel, 304, "NSECD~x_oi_tm_limit_#dd-MMM-yyyy#.lst");
			removefileinrmsmain(ref nExistingLevel, 305, "MCXCD~TM-limit-#MMM-dd--yyyy#.txt");
			// Re-enables file rows 13 and 36 as BOD entries on every start.
			updatetable("UPDATE RMSC_FILE_DETAIL SET  ENABLE='Y', dettype= 'BOD' WHERE FILEID IN(13)");
			updatetable("UPDATE RMSC_FILE_DETAIL SET  ENABLE='Y', dettype= 'BOD',INCr=0 WHERE FILEID IN(36) AND MODULE='IMPORT'");
			// With CTCLTEAMWISE set to N, the listed file rows are disabled on every start; any
			// other value, or a missing key, leaves them as they are.
			if (ConfigurationManager.AppSettings["CTCLTEAMWISE"] == "N")
			{
				updatetable("UPDATE RMSC_FILE_DETAIL SET  ENABLE='N', dettype= NULL WHERE FILEID IN(40,41,42,54,46,44,47)");
			}

			// Adds segment rows 13 and 14 with their names when missing, so the earlier renames
			// take effect from the next start onward.
			TableDateinsert(ref nExistingLevel, 306, "SELECT SEGMENT_ID,SEGMENT_NAME FROM RMSC_SEGMENT_INFO WHERE SEGMENT_ID='13'", "INSERT INTO RMSC_SEGMENT_INFO(SEGMENT_ID,SEGMENT_NAME) VALUES('13','BSECOM')");
			TableDateinsert(ref nExistingLevel, 307, "SELECT SEGMENT_ID,SEGMENT_NAME FROM RMSC_SEGMENT_INFO WHERE SEGMENT_ID='14'", "INSERT INTO RMSC_SEGMENT_INFO(SEGMENT_ID,SEGMENT_NAME) VALUES('14','NSECOM')");

		}
	}
}
