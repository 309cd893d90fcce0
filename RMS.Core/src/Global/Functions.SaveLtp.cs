/*
 * Snapshots the last traded price of every token held in memory into the Rmsc_Saveltp table, one
 * row per token tagged with its segment code. SaveLtp gets a connection through OracleDataAccess
 * and empties the table. It then returns early if the SAVEDLTP app setting is "N". Otherwise it
 * runs up to eleven array-bound inserts, one for each segment code found in
 * Variables.cSegmentInfo, and each insert reads tokens and prices from that segment's rate
 * collection in Variables. A failing insert is logged and the next segment still runs, so the
 * table can end up holding some segments and not others.
 */
using RMS.DataAccess;
using RMS.Logs;
using RMS.Rate;
using System;
using System.Configuration;
using System.Linq;
using System.Data;
using Oracle.ManagedDataAccess.Client;

namespace RMS.Global
{
    public partial class Functions
    {
        /// <summary>
        /// Takes no input and returns nothing; its whole effect is the table contents. It reads the
        /// rate collections and cSegmentInfo as they stand when called, so the saved rows reflect
        /// the prices at that moment.
        /// </summary>
        public static void SaveLtp()
        {
            OracleConnection cConnection = null;

            // The connection comes back through the ref argument rather than a return value; it
            // must come back non-null, because only its State is checked below.
            OracleDataAccess.GetConnection(ref cConnection);

            // Every segment block below reuses this variable for its row count, and each block
            // overwrites it before use.
            Int32 cDataCount = 0;

            // Without an open connection nothing is written, and the table keeps whatever rows it
            // already had.
            if (cConnection.State != ConnectionState.Open)
            {
                cConnection = null;
                return;
            }

            // The truncate runs before the SAVEDLTP check and outside any try. An exception here
            // leaves the method with nothing inserted. When SAVEDLTP is "N", the table is left
            // empty rather than holding old prices.
            using (OracleCommand cCommand = cConnection.CreateCommand())
            {
                cCommand.CommandText = "truncate table Rmsc_Saveltp";
                cCommand.ExecuteNonQuery();
            }

            // The comparison is exact and case-sensitive. Only the string "N" skips saving; a
            // missing key gives null, and "n" or any other value lets saving go on.
            if (ConfigurationManager.AppSettings["SAVEDLTP"] == "N")
                return;

            // Each segment gets its own command, so parameters added for one segment never carry
            // into the next. The using block disposes the command whether or not the insert
            // throws.
            using (OracleCommand cCommand = cConnection.CreateCommand())
            {
                cCommand.Connection = cConnection;
                // Parameters bind by the :pToken and :pLtp names in the SQL rather than by the
                // order in which they were added.
                cCommand.BindByName = true;

                // A segment absent from cSegmentInfo adds no rows, even if its rate collection
                // holds data.
                if (Variables.cSegmentInfo.ContainsKey("NSEFO"))
                {
                    // Token and price go in as two parallel string arrays, built by separate
                    // passes over cNSEFORateToken. Element i of each array must belong to the same
                    // entry, so the collection must not change between the two passes.
                    cCommand.Parameters.Add("pToken", OracleDbType.Varchar2, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(Variables.cNSEFORateToken, x=> x.Value.TokenNumber.ToString())), ParameterDirection.Input);
                    cCommand.Parameters.Add("pLtp", OracleDbType.Varchar2, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(Variables.cNSEFORateToken, x => x.Value.Ltp.ToString())), ParameterDirection.Input);
                    // The count must come from the same collection as the arrays, or the bind
                    // count and the array lengths would disagree.
                    cDataCount = Variables.cNSEFORateToken.Count;
                    cCommand.CommandText = "insert into  Rmsc_Saveltp(Segment, Token, Ltp) values('NSEFO',:pToken,:pLtp)";
                    // With ArrayBindCount set to the collection's count, one ExecuteNonQuery sends
                    // the whole batch. For example, with 3 entries each parameter holds 3 values
                    // and the table gains 3 rows, all with Segment 'NSEFO', which is written as a
                    // literal in the SQL.
                    cCommand.ArrayBindCount = cDataCount;

                    try
                    {
                        // Any failure is logged and swallowed, so the remaining segments are still
                        // attempted and the caller is not told that this one failed.
                        cCommand.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        LogWriter.Log(ex);
                    }
                }
            }

            // NSEEQ repeats the NSEFO steps with cNSEEQRateToken. The segment code appears twice,
            // in the ContainsKey check and in the SQL literal, and both must match for the rows to
            // be tagged as that segment.
            using (OracleCommand cCommand = cConnection.CreateCommand())
            {
                cCommand.Connection = cConnection;
                cCommand.BindByName = true;

                if (Variables.cSegmentInfo.ContainsKey("NSEEQ"))
                {
                    cCommand.Parameters.Add("pToken", OracleDbType.Varchar2,  System.Linq.Enumerable.ToArray( System.Linq.Enumerable.Select(Variables.cNSEEQRateToken, x=> x.Value.TokenNumber.ToString())), ParameterDirection.Input);
                    cCommand.Parameters.Add("pLtp", OracleDbType.Varchar2, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(Variables.cNSEEQRateToken, x => x.Value.Ltp.ToString())), ParameterDirection.Input);
                    cDataCount = Variables.cNSEEQRateToken.Count;
                    cCommand.CommandText = "insert into  Rmsc_Saveltp(Segment, Token, Ltp) values('NSEEQ',:pToken,:pLtp)";
                    cCommand.ArrayBindCount = cDataCount;

                    try
                    {
                        cCommand.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        LogWriter.Log(ex);
                    }
                }
            }

            // NSECD reads cNSECDRate rather than a RateToken collection. Only TokenNumber and Ltp
            // are taken from each value.
            using (OracleCommand cCommand = cConnection.CreateCommand())
            {
                cCommand.Connection = cConnection;
                cCommand.BindByName = true;

                if (Variables.cSegmentInfo.ContainsKey("NSECD"))
                {
                    cCommand.Parameters.Add("pToken", OracleDbType.Varchar2, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(Variables.cNSECDRate, x=> x.Value.TokenNumber.ToString())), ParameterDirection.Input);
                    cCommand.Parameters.Add("pLtp", OracleDbType.Varchar2, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(Variables.cNSECDRate, x => x.Value.Ltp.ToString())), ParameterDirection.Input);
                    cDataCount = Variables.cNSECDRate.Count;
                    cCommand.CommandText = "insert into  Rmsc_Saveltp(Segment, Token, Ltp) values('NSECD',:pToken,:pLtp)";
                    cCommand.ArrayBindCount = cDataCount;

                    try
                    {
                        cCommand.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        LogWriter.Log(ex);
                    }
                }
            }

            // BSEFO follows the same steps against cBSEFORateToken, writing its own literal
            // segment code.
            using (OracleCommand cCommand = cConnection.CreateCommand())
            {
                cCommand.Connection = cConnection;
                cCommand.BindByName = true;

                if (Variables.cSegmentInfo.ContainsKey("BSEFO"))
                {
                    cCommand.Parameters.Add("pToken", OracleDbType.Varchar2, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(Variables.cBSEFORateToken, x => x.Value.TokenNumber.ToString())), ParameterDirection.Input);
                    cCommand.Parameters.Add("pLtp", OracleDbType.Varchar2, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(Variables.cBSEFORateToken, x => x.Value.Ltp.ToString())), ParameterDirection.Input);
                    cDataCount = Variables.cBSEFORateToken.Count;
                    cCommand.CommandText = "insert into  Rmsc_Saveltp(Segment, Token, Ltp) values('BSEFO',:pToken,:pLtp)";
                    cCommand.ArrayBindCount = cDataCount;

                    try
                    {
                        cCommand.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        LogWriter.Log(ex);
                    }
                }
            }

            // Prices are written with ToString(), so the stored Ltp text is whatever that type's
            // default formatting gives, not a fixed numeric format.
            using (OracleCommand cCommand = cConnection.CreateCommand())
            {
                cCommand.Connection = cConnection;
                cCommand.BindByName = true;

                if (Variables.cSegmentInfo.ContainsKey("BSEEQ"))
                {
                    cCommand.Parameters.Add("pToken", OracleDbType.Varchar2, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(Variables.cBSEEQRateToken, x => x.Value.TokenNumber.ToString())), ParameterDirection.Input);
                    cCommand.Parameters.Add("pLtp", OracleDbType.Varchar2, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(Variables.cBSEEQRateToken, x => x.Value.Ltp.ToString())), ParameterDirection.Input);
                    cDataCount = Variables.cBSEEQRateToken.Count;
                    cCommand.CommandText = "insert into  Rmsc_Saveltp(Segment, Token, Ltp) values('BSEEQ',:pToken,:pLtp)";
                    cCommand.ArrayBindCount = cDataCount;

                    try
                    {
                        cCommand.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        LogWriter.Log(ex);
                    }
                }
            }

            // BSECD, like NSECD, reads a Rate collection, cBSECDRate, and takes the same two
            // fields from each value.
            using (OracleCommand cCommand = cConnection.CreateCommand())
            {
                cCommand.Connection = cConnection;
                cCommand.BindByName = true;

                if (Variables.cSegmentInfo.ContainsKey("BSECD"))
                {
                    cCommand.Parameters.Add("pToken", OracleDbType.Varchar2, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(Variables.cBSECDRate, x => x.Value.TokenNumber.ToString())), ParameterDirection.Input);
                    cCommand.Parameters.Add("pLtp", OracleDbType.Varchar2, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(Variables.cBSECDRate, x => x.Value.Ltp.ToString())), ParameterDirection.Input);
                    cDataCount = Variables.cBSECDRate.Count;
                    cCommand.CommandText = "insert into  Rmsc_Saveltp(Segment, Token, Ltp) values('BSECD',:pToken,:pLtp)";
                    cCommand.ArrayBindCount = cDataCount;

                    try
                    {
                        cCommand.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        LogWriter.Log(ex);
                    }
                }
            }


            // The three MCX-prefixed segments each have their own collection and literal segment
            // code, separate from the plain "MCX" segment handled last.
            using (OracleCommand cCommand = cConnection.CreateCommand())
            {
                cCommand.Connection = cConnection;
                cCommand.BindByName = true;

                if (Variables.cSegmentInfo.ContainsKey("MCXFO"))
                {
                    cCommand.Parameters.Add("pToken", OracleDbType.Varchar2, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(Variables.cMCXFORateToken, x => x.Value.TokenNumber.ToString())), ParameterDirection.Input);
                    cCommand.Parameters.Add("pLtp", OracleDbType.Varchar2, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(Variables.cMCXFORateToken, x => x.Value.Ltp.ToString())), ParameterDirection.Input);
                    cDataCount = Variables.cMCXFORateToken.Count;
                    cCommand.CommandText = "insert into  Rmsc_Saveltp(Segment, Token, Ltp) values('MCXFO',:pToken,:pLtp)";
                    cCommand.ArrayBindCount = cDataCount;

                    try
                    {
                        cCommand.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        LogWriter.Log(ex);
                    }
                }
            }

            // MCXEQ rows come from cMCXEQRateToken and are tagged 'MCXEQ' by the SQL literal.
            using (OracleCommand cCommand = cConnection.CreateCommand())
            {
                cCommand.Connection = cConnection;
                cCommand.BindByName = true;

                if (Variables.cSegmentInfo.ContainsKey("MCXEQ"))
                {
                    cCommand.Parameters.Add("pToken", OracleDbType.Varchar2, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(Variables.cMCXEQRateToken, x => x.Value.TokenNumber.ToString())), ParameterDirection.Input);
                    cCommand.Parameters.Add("pLtp", OracleDbType.Varchar2, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(Variables.cMCXEQRateToken, x => x.Value.Ltp.ToString())), ParameterDirection.Input);
                    cDataCount = Variables.cMCXEQRateToken.Count;
                    cCommand.CommandText = "insert into  Rmsc_Saveltp(Segment, Token, Ltp) values('MCXEQ',:pToken,:pLtp)";
                    cCommand.ArrayBindCount = cDataCount;

                    try
                    {
                        cCommand.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        LogWriter.Log(ex);
                    }
                }
            }

            // MCXCD reads cMCXCDRate, following the Rate naming used for the other CD segments.
            using (OracleCommand cCommand = cConnection.CreateCommand())
            {
                cCommand.Connection = cConnection;
                cCommand.BindByName = true;

                if (Variables.cSegmentInfo.ContainsKey("MCXCD"))
                {
                    cCommand.Parameters.Add("pToken", OracleDbType.Varchar2, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(Variables.cMCXCDRate, x => x.Value.TokenNumber.ToString())), ParameterDirection.Input);
                    cCommand.Parameters.Add("pLtp", OracleDbType.Varchar2, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(Variables.cMCXCDRate, x => x.Value.Ltp.ToString())), ParameterDirection.Input);
                    cDataCount = Variables.cMCXCDRate.Count;
                    cCommand.CommandText = "insert into  Rmsc_Saveltp(Segment, Token, Ltp) values('MCXCD',:pToken,:pLtp)";
                    cCommand.ArrayBindCount = cDataCount;

                    try
                    {
                        cCommand.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        LogWriter.Log(ex);
                    }
                }
            }

            // NCDEX reads cNCDEXRate. Each block writes only its own segment's rows, so the order
            // of blocks matters only in that a failure in one does not stop the later ones.
            using (OracleCommand cCommand = cConnection.CreateCommand())
            {
                cCommand.Connection = cConnection;
                cCommand.BindByName = true;

                if (Variables.cSegmentInfo.ContainsKey("NCDEX"))
                {
                    cCommand.Parameters.Add("pToken", OracleDbType.Varchar2, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(Variables.cNCDEXRate, x => x.Value.TokenNumber.ToString())), ParameterDirection.Input);
                    cCommand.Parameters.Add("pLtp", OracleDbType.Varchar2, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(Variables.cNCDEXRate, x => x.Value.Ltp.ToString())), ParameterDirection.Input);
                    cDataCount = Variables.cNCDEXRate.Count;
                    cCommand.CommandText = "insert into  Rmsc_Saveltp(Segment, Token, Ltp) values('NCDEX',:pToken,:pLtp)";
                    cCommand.ArrayBindCount = cDataCount;

                    try
                    {
                        cCommand.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        LogWriter.Log(ex);
                    }
                }
            }

            // This block is keyed on "MCX" and reads cMCXRate, apart from the MCXFO, MCXEQ and
            // MCXCD blocks and their collections.
            using (OracleCommand cCommand = cConnection.CreateCommand())
            {
                cCommand.Connection = cConnection;
                cCommand.BindByName = true;

                if (Variables.cSegmentInfo.ContainsKey("MCX"))
                {
                    cCommand.Parameters.Add("pToken", OracleDbType.Varchar2, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(Variables.cMCXRate, x => x.Value.TokenNumber.ToString())), ParameterDirection.Input);
                    cCommand.Parameters.Add("pLtp", OracleDbType.Varchar2, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(Variables.cMCXRate, x => x.Value.Ltp.ToString())), ParameterDirection.Input);
                    cDataCount = Variables.cMCXRate.Count;
                    cCommand.CommandText = "insert into  Rmsc_Saveltp(Segment, Token, Ltp) values('MCX',:pToken,:pLtp)";
                    cCommand.ArrayBindCount = cDataCount;

                    try
                    {
                        // Whatever happens in this last insert, the method ends normally, because
                        // a failure here is only logged.
                        cCommand.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        LogWriter.Log(ex);
                    }
                }
            }
        }
    }
}
