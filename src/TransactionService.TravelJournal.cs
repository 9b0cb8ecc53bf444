/*
 * Exposes three web methods that each take an XML document, turn it into a DataSet with
 * XMLDeSerializer.ConvertToDataSet, and write it through stored procedures inside one SQL
 * transaction: a travel purchase bill (header plus booking lines), a destination clearance (header
 * only) and a journal (header plus ledger lines). Each method opens the shared connection with
 * MakeConnect and keeps the transaction in the class field sqlTran. It saves the header first, so
 * the header id it gets back can be stamped on every detail row, and then commits. The returned
 * string carries either that id or, after a SqlException, the error message from the rolled-back
 * work. The finally blocks always clear sqlTran and call DisposeConnect, so neither the
 * transaction nor the connection outlives a call.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Xml;
using System.Web;
using System.Web.Services;
using System.Web.Services.Configuration;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Serialization;
using System.Data.SqlClient;


using System.Management;
using System.Net.Sockets;
using System.Web.SessionState;
using ASK.TIMMS.CONSTANTS;
using ASK.TIMMS.CONSTANTS.Transaction;


namespace CALLAVEL.TARGET.BS.WebService
{
    public partial class TransactionService : System.Web.Services.WebService
    {

        #region TravelPurchaseBillSave
        /// <summary>
        /// Saves one travel purchase bill header and its booking lines atomically and returns the
        /// bill id as text, or the SQL error message if the save is rolled back.
        /// </summary>
        [WebMethod(Description = "Travel Purchase Bill Save")]
        public string TravelPurchaseBillSave(XmlDocument xmlDoc)
        {
            SqlCommand SqlCmd = null;
            SqlParameter SqlParam = new SqlParameter();
            DataSet ds = new DataSet();
            long VoucharId = 0;
            int i = 0;
            int j = 0;
            // Deserialization runs before the try block, so a failure here leaves the method
            // before any connection or transaction is opened.
            ds = XMLDeSerializer.ConvertToDataSet(xmlDoc);

            try
            {
                MakeConnect();
                // The transaction is held in a class field rather than a local, so it is reachable
                // from shared helpers; it is reset to null in the finally block.
                sqlTran = SqlCon.BeginTransaction();

                // With no tables at all, no procedure runs, the empty transaction commits and the
                // method returns "0".
                if (ds.Tables.Count != 0)
                {
                    // Only the first header row is read; any further header rows are ignored. A
                    // missing header table throws here, and because only SqlException is caught
                    // below, that exception leaves the method.
                    DataRow Dr = ds.Tables[TravelPurchaseBillConstant.HdrTableName].Rows[0];
                    // A delete is logged to the delete history before the header procedure runs,
                    // and the header procedure still runs afterwards with the Delete op type.
                    if (Dr["OpType"].ToString() == OpTypeConstants.Delete)
                    {
                        DeleteHistoryList objDeleteHistoryList = new DeleteHistoryList();
                        objDeleteHistoryList.TransactionId = Convert.ToInt64(Dr[TravelPurchaseBillConstant.VoucharId]);
                        objDeleteHistoryList.TypeId = 18;
                        objDeleteHistoryList.Deletedby = Convert.ToInt64(Dr[TravelPurchaseBillConstant.modifyBy]);
                        DeleteHistorySave(objDeleteHistoryList);
                    }

                    SqlCmd = new SqlCommand();
                    SqlParam = new SqlParameter();
                    SqlCmd.Connection = SqlCon;
                    SqlCmd.CommandText = "USP_TravelPurchaseBillHdr_Save";
                    SqlCmd.CommandType = CommandType.StoredProcedure;
                    // Every command is enlisted in sqlTran, because SqlClient refuses to run a
                    // command on a connection with a pending local transaction unless the command
                    // carries that transaction.
                    SqlCmd.Transaction = sqlTran;

                    // Parameters.Add with a value infers the SQL type from the CLR type, so dates
                    // and flags go over as strings and the procedure converts them.
                    // Convert.ToInt64 or ToDecimal on a DBNull cell throws InvalidCastException,
                    // which is not caught here.
                    SqlParam = SqlCmd.Parameters.Add("@VoucharNo", Convert.ToInt64(Dr[TravelPurchaseBillConstant.VoucharNo]));
                    SqlParam = SqlCmd.Parameters.Add("@VoucharDate", Dr[TravelPurchaseBillConstant.VoucharDate].ToString());
                    SqlParam = SqlCmd.Parameters.Add("@CompanyId", Convert.ToInt64(Dr[TravelPurchaseBillConstant.CompanyID]));
                    SqlParam = SqlCmd.Parameters.Add("@BranchId", Convert.ToInt64(Dr[TravelPurchaseBillConstant.BranchID]));
                    SqlParam = SqlCmd.Parameters.Add("@AgentID", Convert.ToInt64(Dr[TravelPurchaseBillConstant.AgentID]));
                    SqlParam = SqlCmd.Parameters.Add("@PurchaseBillNO", Dr[TravelPurchaseBillConstant.PurchaseBillNO].ToString());
                    SqlParam = SqlCmd.Parameters.Add("@PurcahseBillDate", Dr[TravelPurchaseBillConstant.PurcahseBillDate].ToString());
                    SqlParam = SqlCmd.Parameters.Add("@Remarks", Dr[TravelPurchaseBillConstant.Remarks].ToString());
                    SqlParam = SqlCmd.Parameters.Add("@GrossAmount", Convert.ToDecimal(Dr[TravelPurchaseBillConstant.GrossAmount]));
                    SqlParam = SqlCmd.Parameters.Add("@OtherCharges", Convert.ToDecimal(Dr[TravelPurchaseBillConstant.OtherCharges]));
                    SqlParam = SqlCmd.Parameters.Add("@NetAmount", Convert.ToDecimal(Dr[TravelPurchaseBillConstant.NetAmount]));
                    SqlParam = SqlCmd.Parameters.Add("@createdBy", Convert.ToInt64(Dr[TravelPurchaseBillConstant.createdBy]));
                    SqlParam = SqlCmd.Parameters.Add("@createdDate", Dr[TravelPurchaseBillConstant.createdDate].ToString());
                    SqlParam = SqlCmd.Parameters.Add("@modifyBy", Convert.ToInt64(Dr[TravelPurchaseBillConstant.modifyBy]));
                    SqlParam = SqlCmd.Parameters.Add("@modifyDate", Dr[TravelPurchaseBillConstant.modifyDate].ToString());
                    SqlParam = SqlCmd.Parameters.Add("@DiscountAmount", Convert.ToDecimal(Dr[TravelPurchaseBillConstant.DiscountAmount]));
                    SqlParam = SqlCmd.Parameters.Add("@InvoiceAmount", Convert.ToDecimal(Dr[TravelPurchaseBillConstant.InvoiceAmount]));
                    SqlParam = SqlCmd.Parameters.Add("@OutClose", Dr[TravelPurchaseBillConstant.OutClose].ToString());
                    SqlParam = SqlCmd.Parameters.Add("@FinancialYear", Dr[TravelPurchaseBillConstant.FinancialYear].ToString());
                    SqlParam = SqlCmd.Parameters.Add("@Optype", Dr[TravelPurchaseBillConstant.OpType].ToString());
                    // The id parameter is added last so that SqlParam still points to it when its
                    // direction and type are set and when its value is read back after execution.
                    SqlParam = SqlCmd.Parameters.Add("@VoucharId", Convert.ToInt64(Dr[TravelPurchaseBillConstant.VoucharId]));
                    SqlParam.Direction = ParameterDirection.InputOutput;
                    SqlParam.DbType = DbType.Int64;
                    SqlCmd.ExecuteNonQuery();

                    // For "New" the procedure's output id is used. For example, if 0 is sent in
                    // and 1051 comes back, the lines are saved under 1051 and "1051" is returned.
                    // For any other op type, the id that was sent in, such as 37, is kept.
                    if (Dr[TravelPurchaseBillConstant.OpType].ToString() == "New")
                    {
                        VoucharId = Convert.ToInt64(SqlParam.Value);
                    }
                    else
                    {
                        VoucharId = Convert.ToInt64(Dr[TravelPurchaseBillConstant.VoucharId]);
                    }

                    try
                    {
                        // If the XML had no detail table, ds.Tables returns null and .Rows throws
                        // NullReferenceException. The empty catch below absorbs it, so the header
                        // is still committed on its own.
                        if (ds.Tables[TravelPurchaseBillConstant.DtlTableName].Rows.Count != 0)
                        {
                            DataTable Dtl = ds.Tables[TravelPurchaseBillConstant.DtlTableName];
                            // Each line gets a fresh command carrying the same header id, which
                            // ties every booking line to the bill saved above.
                            for (j = 0; j < Dtl.Rows.Count; j++)
                            {
                                SqlCmd = new SqlCommand();
                                SqlParam = new SqlParameter();
                                SqlCmd.Connection = SqlCon;
                                SqlCmd.CommandText = "USP_TblTravelPurchaseBillDtl_Save";
                                SqlCmd.CommandType = CommandType.StoredProcedure;
                                SqlCmd.Transaction = sqlTran;
                                SqlParam = SqlCmd.Parameters
                                                .Add("@VoucharId", VoucharId);
                                SqlParam = SqlCmd.Parameters
                                               .Add("@BookingID", Convert.ToInt64(Dtl.Rows[j][TravelPurchaseBillConstant.BookingID]));
                                SqlParam = SqlCmd.Parameters
                                               .Add("@DiscAmtDtl", Convert.ToDecimal(Dtl.Rows[j][TravelPurchaseBillConstant.DiscAmtDtl]));
                                SqlParam = SqlCmd.Parameters
                                                .Add("@InvAmtDtl", Convert.ToDecimal(Dtl.Rows[j][TravelPurchaseBillConstant.InvAmtDtl]));
                                // The Remarks and OpType column names for the lines come from
                                // PurchaseBillConstants, not TravelPurchaseBillConstant.
                                SqlParam = SqlCmd.Parameters
                                                .Add("@Remarks", Dtl.Rows[j][PurchaseBillConstants.Remarks].ToString());

                                SqlParam = SqlCmd.Parameters
                                       .Add("@Basefare", Convert.ToDecimal(Dtl.Rows[j][TravelPurchaseBillConstant.Basefare]));
                                SqlParam = SqlCmd.Parameters
                                               .Add("@OpType", Dtl.Rows[j][PurchaseBillConstants.OPtype].ToString());
                                SqlCmd.ExecuteNonQuery();
                            }
                        }
                    }
                    catch (NullReferenceException ex) { }
                }

                // Commit is reached only when no exception was thrown, so header and lines are
                // stored together.
                sqlTran.Commit();
                return Convert.ToString(VoucharId);
            }
            catch (SqlException ex)
            {
                // A SqlException rolls back the header and any lines already written, and returns
                // the message in place of an id. Any other exception skips both the commit and
                // this handler.
                if (sqlTran != null) sqlTran.Rollback();
                return ex.Message;
            }
            finally
            {
                SqlParam = null;
                // Clearing the shared field after every call keeps later calls from seeing this
                // finished transaction.
                sqlTran = null;
                SqlCmd = null;
                DisposeConnect();
            }
        }
        #endregion

        #region DestinationClearSave
        /// <summary>
        /// Saves a destination clearance header in one transaction and returns its id as text, or
        /// the SQL error message on rollback. It has no detail lines.
        /// </summary>
        [WebMethod(Description = "DestinationClear Save")]
        public string DestinationClearSave(XmlDocument xmlDoc)
        {
            SqlCommand SqlCmd = null;
            SqlParameter SqlParam = new SqlParameter();
            DataSet ds = new DataSet();
            long DestId = 0;
            int i = 0;
            int j = 0;
            ds = XMLDeSerializer.ConvertToDataSet(xmlDoc);

            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();

                // An empty DataSet commits nothing and returns "0", as in the travel bill save.
                if (ds.Tables.Count != 0)
                {
                    SqlCmd = new SqlCommand();
                    SqlParam = new SqlParameter();
                    SqlCmd.Connection = SqlCon;
                    SqlCmd.CommandText = "USP_DestClearance_HdrSave";
                    SqlCmd.CommandType = CommandType.StoredProcedure;
                    // Enlisting in sqlTran is required for the command to run on a connection with
                    // an open local transaction.
                    SqlCmd.Transaction = sqlTran;


                    DataRow Dr = ds.Tables[DestClearanceConstants.HdrTableName].Rows[0];
                    // InvNo here and Financialyear below are passed as the raw cell objects, so
                    // their SQL types follow whatever types the DataSet columns hold.
                    SqlParam = SqlCmd.Parameters.Add("@InvNo", Dr[DestClearanceConstants.InvNo]);
                    SqlParam = SqlCmd.Parameters.Add("@InvDate", Dr[DestClearanceConstants.InvDate].ToString());
                    SqlParam = SqlCmd.Parameters.Add("@DestNo", Convert.ToInt64(Dr[DestClearanceConstants.DestNo]));
                    SqlParam = SqlCmd.Parameters.Add("@DestDate", Dr[DestClearanceConstants.DestDate].ToString());
                    SqlParam = SqlCmd.Parameters.Add("@CompanyId", Convert.ToInt64(Dr[DestClearanceConstants.CompanyId]));
                    SqlParam = SqlCmd.Parameters.Add("@ForwarderID", Convert.ToInt64(Dr[DestClearanceConstants.ForwarderID]));
                    SqlParam = SqlCmd.Parameters.Add("@BranchId", Convert.ToInt64(Dr[DestClearanceConstants.BranchId]));
                    SqlParam = SqlCmd.Parameters.Add("@BillId", Convert.ToInt64(Dr[DestClearanceConstants.BillId]));
                    // The charge amounts go to the procedure as double, not decimal as in the
                    // travel bill.
                    SqlParam = SqlCmd.Parameters.Add("@Transport", Convert.ToDouble(Dr[DestClearanceConstants.Transport]));
                    SqlParam = SqlCmd.Parameters.Add("@Documentation", Convert.ToDouble(Dr[DestClearanceConstants.Documentation]));
                    SqlParam = SqlCmd.Parameters.Add("@Clearing", Convert.ToDouble(Dr[DestClearanceConstants.Clearing]));
                    SqlParam = SqlCmd.Parameters.Add("@VAT", Convert.ToDouble(Dr[DestClearanceConstants.VAT]));
                    SqlParam = SqlCmd.Parameters.Add("@Duty", Convert.ToDouble(Dr[DestClearanceConstants.Duty]));
                    SqlParam = SqlCmd.Parameters.Add("@AirLineChrg", Convert.ToDouble(Dr[DestClearanceConstants.AirLineChrg]));
                    SqlParam = SqlCmd.Parameters.Add("@OtherCharges", Convert.ToDouble(Dr[DestClearanceConstants.OtherCharges]));
                    SqlParam = SqlCmd.Parameters.Add("@NetAmount", Convert.ToDouble(Dr[DestClearanceConstants.NetAmount]));
                    SqlParam = SqlCmd.Parameters.Add("@Financialyear", Dr[DestClearanceConstants.Financialyear]);
                    SqlParam = SqlCmd.Parameters.Add("@createdBy", Convert.ToInt64(Dr[DestClearanceConstants.createdBy]));
                    SqlParam = SqlCmd.Parameters.Add("@createdDate", Dr[DestClearanceConstants.createdDate].ToString());
                    SqlParam = SqlCmd.Parameters.Add("@modifyBy", Convert.ToInt64(Dr[DestClearanceConstants.modifyBy]));
                    SqlParam = SqlCmd.Parameters.Add("@modifyDate", Dr[DestClearanceConstants.modifyDate].ToString());
                    SqlParam = SqlCmd.Parameters.Add("@Optype", Dr[DestClearanceConstants.Optype].ToString());
                    // The id parameter must stay the last one added so that SqlParam refers to it
                    // when its direction and type are set and its output is read.
                    SqlParam = SqlCmd.Parameters.Add("@DestId", Convert.ToInt64(Dr[DestClearanceConstants.DestId]));
                    SqlParam.Direction = ParameterDirection.InputOutput;
                    SqlParam.DbType = DbType.Int64;
                    SqlCmd.ExecuteNonQuery();

                    // A "New" clearance takes the id the procedure writes back. Any other op type
                    // returns the id that came in, so an update of clearance 12 returns "12".
                    if (Dr[DestClearanceConstants.Optype].ToString() == "New")
                    {
                        DestId = Convert.ToInt64(SqlParam.Value);
                    }
                    else
                    {
                        DestId = Convert.ToInt64(Dr[DestClearanceConstants.DestId]);
                    }
                }

                // Nothing is stored until this commit, so a failure in the header procedure leaves
                // no partial clearance behind.
                sqlTran.Commit();
                return Convert.ToString(DestId);
            }
            catch (SqlException ex)
            {
                if (sqlTran != null) sqlTran.Rollback();
                return ex.Message;
            }
            finally
            {
                SqlParam = null;
                sqlTran = null;
                SqlCmd = null;
                DisposeConnect();
            }
        }
        #endregion

        #region JournalSave
        /// <summary>
        /// Saves a journal header and its ledger lines in one transaction and returns the journal
        /// id as text, or the SQL error message after rollback.
        /// </summary>
        [WebMethod(Description = "Journal Save")]
        public string JournalSave(XmlDocument xmlDoc)
        {
            SqlCommand SqlCmd = null;
            SqlParameter SqlParam = new SqlParameter();
            DataSet ds = new DataSet();
            long JournalId = 0;
            int i = 0;
            int j = 0;
            ds = XMLDeSerializer.ConvertToDataSet(xmlDoc);

            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();

                if (ds.Tables.Count != 0)
                {
                    SqlCmd = new SqlCommand();
                    SqlParam = new SqlParameter();
                    SqlCmd.Connection = SqlCon;
                    SqlCmd.CommandText = "USP_JournalHdrSave";
                    SqlCmd.CommandType = CommandType.StoredProcedure;
                    SqlCmd.Transaction = sqlTran;


                    // Table and column names are literal strings here rather than constants, so
                    // they must match the element names in the incoming XML exactly.
                    DataRow Dr = ds.Tables["tbl_Journal_Hdr"].Rows[0];
                    SqlParam = SqlCmd.Parameters.Add("@JournalNo", Convert.ToInt64(Dr["JournalNo"]));
                    // Dates, narration and op type are passed as raw cell objects, so their SQL
                    // types follow the DataSet column types.
                    SqlParam = SqlCmd.Parameters.Add("@JournalDate", Dr["JournalDate"]);
                    SqlParam = SqlCmd.Parameters.Add("@PostingDate", Dr["PostingDate"]);
                    SqlParam = SqlCmd.Parameters.Add("@CompanyId", Convert.ToInt64(Dr["CompanyId"]));
                    SqlParam = SqlCmd.Parameters.Add("@BranchId", Convert.ToInt64(Dr["BranchId"]));

                    // The totals pass through SimulateVal.Val instead of Convert, unlike every
                    // other numeric field in this method.
                    SqlParam = SqlCmd.Parameters.Add("@TotalDebit", SimulateVal.Val(Dr["TotalDebit"]));
                    SqlParam = SqlCmd.Parameters.Add("@TotalCredit", SimulateVal.Val(Dr["TotalCredit"]));

                    SqlParam = SqlCmd.Parameters.Add("@Narration", Dr["Narration"]);
                    SqlParam = SqlCmd.Parameters.Add("@CreatedBy", Convert.ToInt64(Dr["CreatedBy"]));
                    SqlParam = SqlCmd.Parameters.Add("@CreatedDate", Dr["CreatedDate"]);
                    SqlParam = SqlCmd.Parameters.Add("@ModifyBy", Convert.ToInt64(Dr["ModifyBy"]));
                    SqlParam = SqlCmd.Parameters.Add("@ModifyDate", Dr["ModifyDate"]);

                    SqlParam = SqlCmd.Parameters.Add("@OpType", Dr["OpType"]);
                    // Because this is the last parameter added, SqlParam refers to the JournalId
                    // parameter, which is made InputOutput so the procedure can return a new id.
                    SqlParam = SqlCmd.Parameters.Add("@JournalId", Convert.ToInt64(Dr["JournalId"]));
                    SqlParam.Direction = ParameterDirection.InputOutput;
                    SqlParam.DbType = DbType.Int64;
                    SqlCmd.ExecuteNonQuery();

                    // A "New" journal takes the generated id. An existing journal keeps its own,
                    // so every line below is linked to the right header.
                    if (Dr["OpType"].ToString() == "New")
                    {
                        JournalId = Convert.ToInt64(SqlParam.Value);
                    }
                    else
                    {
                        JournalId = Convert.ToInt64(Dr["JournalId"]);
                    }


                    try
                    {
                        // A missing detail table causes a NullReferenceException that the empty
                        // catch absorbs, leaving a header-only journal to commit.
                        if (ds.Tables["tbl_Journal_dtl"].Rows.Count != 0)
                        {
                            DataTable Dtl = ds.Tables["tbl_Journal_dtl"];
                            for (j = 0; j < Dtl.Rows.Count; j++)
                            {
                                SqlCmd = new SqlCommand();
                                SqlParam = new SqlParameter();
                                SqlCmd.Connection = SqlCon;
                                SqlCmd.CommandText = "USP_JournalDtlSave";
                                SqlCmd.CommandType = CommandType.StoredProcedure;
                                SqlCmd.Transaction = sqlTran;


                                SqlParam = SqlCmd.Parameters
                                                .Add("@JournalId", JournalId);
                                SqlParam = SqlCmd.Parameters
                                               .Add("@LedgerId", Convert.ToInt64(Dtl.Rows[j]["LedgerId"]));
                                SqlParam = SqlCmd.Parameters
                                               .Add("@AmtType", Dtl.Rows[j]["AmtType"].ToString());
                                // The Particulars column name is taken from Contra, while the
                                // other line columns are literal names.
                                SqlParam = SqlCmd.Parameters
                                                .Add("@Particulars", Dtl.Rows[j][Contra.Particulars].ToString());
                                // Each line sends both a debit and a credit amount as double; a
                                // DBNull in either cell throws InvalidCastException, which this
                                // method does not catch.
                                SqlParam = SqlCmd.Parameters
                                               .Add("@DebitAmount", Convert.ToDouble(Dtl.Rows[j]["DebitAmount"]));
                                SqlParam = SqlCmd.Parameters
                                               .Add("@CreditAmount", Convert.ToDouble(Dtl.Rows[j]["CreditAmount"]));
                                SqlParam = SqlCmd.Parameters
                                               .Add("@OpType", Dtl.Rows[j]["OpType"].ToString());
                                SqlCmd.ExecuteNonQuery();
                            }
                        }
                    }
                    catch (NullReferenceException ex) { }
                }

                // Header and all lines commit together; any SqlException raised before this point
                // is handled by the rollback below.
                sqlTran.Commit();
                return Convert.ToString(JournalId);
            }
            catch (SqlException ex)
            {
                if (sqlTran != null) sqlTran.Rollback();
                return ex.Message;
            }
            finally
            {
                SqlParam = null;
                sqlTran = null;
                SqlCmd = null;
                // DisposeConnect runs on every path, including exceptions not caught here, so each
                // call starts fresh with MakeConnect.
                DisposeConnect();
            }
        }
        #endregion
    }
}
