/*
 * Exposes SOAP web methods that save debit notes and credit notes by turning the posted XML into a
 * DataSet, reading the first row of one named table and passing its values to a stored procedure
 * inside a transaction. Both save methods share the SqlCon and sqlTran fields: MakeConnect must
 * run before a transaction is begun, and DisposeConnect runs in every finally block. Success
 * returns the record id as a string, and handled failures return the exception message as a
 * string, so callers must parse the result to tell the two apart.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Xml;
using System.Data;
using System.Data.SqlClient;
using ASK.TIMMS.CONSTANTS.Transaction;

using CALLAVEL.TARGET.BS.WebService;
using ASK.TIMMS.CONSTANTS;

namespace CALLAVEL.TARGET.BS.WebService
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public partial class TransactionService : System.Web.Services.WebService
    {
        /// <summary>
        /// Set by MakeConnect and closed and nulled by DisposeConnect; the save methods use it only
        /// between those two calls.
        /// </summary>
        public SqlConnection SqlCon;
        public SqlCommand SqlCmd;
        public DataSet DS;
        public SqlDataAdapter SqlDataAdap;
        /// <summary>
        /// Begun on SqlCon by each save method and reset to null in its finally block, so the
        /// rollback null check in the catch only ever sees a transaction from the current call.
        /// </summary>
        public SqlTransaction sqlTran;


        [WebMethod]
        public string HelloWorld()
        {
            return "Hello World";
        }

        public void MakeConnect()
        {
            // Reads the connection string from the appSettings key "ConnectionString"; a failure
            // to open throws to the caller, which the save methods catch only when it is a
            // SqlException.
            SqlCon = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["ConnectionString"]);
            SqlCon.Open();
        }
        public void DisposeConnect()
        {
            // Swallows every exception, including the NullReferenceException raised when SqlCon
            // was never set, so it can run from any finally block.
            try
            {
                SqlCon.Close();
                
                SqlCon = null;
            }
            catch (Exception)
            { 
            }
        }

        #region DebitNote type Save

        /// <summary>
        /// Saves one debit note through USP_DebitNote_Save and returns the new or existing
        /// DebitNoteId, or an exception message.
        /// </summary>
        [WebMethod(Description = "DebitNote Save")]
        public string DebitNoteSave(System.Xml.XmlDocument xmlDoc)
        {
            SqlCommand scmCmd = null;
            SqlParameter sParam = new SqlParameter();
            DataSet ds = new DataSet();
            long lngDebitNoteId = 0;

            // Runs before the try block, so a failed conversion propagates to the caller instead
            // of being returned as a message.
            ds = XMLDeSerializer.ConvertToDataSet(xmlDoc);

            try
            {
                MakeConnect();
                // The transaction is begun before the table count is checked, so an empty DataSet
                // still commits an empty transaction and returns "0".
                sqlTran = SqlCon.BeginTransaction();
                
                if (ds.Tables.Count > 0)
                {
                    scmCmd = new SqlCommand();
                    sParam = new SqlParameter();
                    scmCmd.Connection = SqlCon;
                    scmCmd.CommandText = "USP_DebitNote_Save";
                    scmCmd.CommandType = CommandType.StoredProcedure;
                    scmCmd.Transaction = sqlTran;

                    // Only the first row of the table named by DebitNoteConstant.TableName is
                    // saved; further rows are ignored.
                    DataRow Row = ds.Tables[DebitNoteConstant.TableName].Rows[0];
                    // A bad value or a missing column here, such as Convert.ToInt64 on non-numeric
                    // text, rolls back and returns the message; the finally block still closes the
                    // connection.
                    try
                    {
                        sParam = scmCmd.Parameters.Add("@DebitNote_No", Convert.ToInt64(Row[DebitNoteConstant.DebitNote_No]));
                        sParam = scmCmd.Parameters.Add("@DebitNote_Date", Row[DebitNoteConstant.DebitNote_Date].ToString());
                        sParam = scmCmd.Parameters.Add("@CompanyId", Convert.ToInt64(Row[DebitNoteConstant.CompanyId]));
                        sParam = scmCmd.Parameters.Add("@BranchId", Convert.ToInt64(Row[DebitNoteConstant.BranchId]));
                        sParam = scmCmd.Parameters.Add("@LedgerId", Convert.ToInt64(Row[DebitNoteConstant.LedgerId]));
                        sParam = scmCmd.Parameters.Add("@BookingId", Convert.ToInt64(Row[DebitNoteConstant.BookingId]));
                        sParam = scmCmd.Parameters.Add("@PurchaseBillId", Convert.ToInt64(Row[DebitNoteConstant.PurchaseBillId]));
                        sParam = scmCmd.Parameters.Add("@BaseFare", Convert.ToDecimal(Row[DebitNoteConstant.BaseFare]));
                        sParam = scmCmd.Parameters.Add("@AgentDisc", Convert.ToDecimal(Row[DebitNoteConstant.AgentDisc]));
                        sParam = scmCmd.Parameters.Add("@InvoiceAmt", Convert.ToDecimal(Row[DebitNoteConstant.InvoiceAmt]));
                        sParam = scmCmd.Parameters.Add("@FiscalYear", Row[DebitNoteConstant.FiscalYear].ToString());
                        sParam = scmCmd.Parameters.Add("@CancellationAmt", Convert.ToDecimal(Row[DebitNoteConstant.CancellationAmt]));
                        sParam = scmCmd.Parameters.Add("@DebitNoteAmt", Convert.ToDecimal(Row[DebitNoteConstant.DebitNoteAmt]));
                        sParam = scmCmd.Parameters.Add("@Remarks", Row[DebitNoteConstant.Remarks].ToString());
                        sParam = scmCmd.Parameters.Add("@PurchaseBillDtlId", Convert.ToInt64(Row[DebitNoteConstant.PurchaseBillDtlId]));
                        // The literal "New", read through the BookingOrderConstatnts.Optype
                        // column, chooses between the created and the modified audit parameters,
                        // so only one pair is sent.
                        if (Row[BookingOrderConstatnts.Optype].ToString() == "New")
                        {
                            sParam = scmCmd.Parameters.Add("@Created_By", Convert.ToInt64(Row[DebitNoteConstant.CreatedBy]));
                            sParam = scmCmd.Parameters.Add("@Created_Date", Row[DebitNoteConstant.CreatedDate].ToString());
                        }
                        else
                        {
                            sParam = scmCmd.Parameters.Add("@Modify_By", Convert.ToInt64(Row[DebitNoteConstant.ModifyBy]));
                            sParam = scmCmd.Parameters.Add("@Modify_Date", Row[DebitNoteConstant.ModifyDate].ToString());
                        }
                        sParam = scmCmd.Parameters.Add("@OpType", Row[DebitNoteConstant.Optype].ToString());
                    }
                    catch (Exception ex)
                    { sqlTran.Rollback(); return ex.Message; }

                    // InputOutput lets the procedure read the incoming id and write back the id it
                    // used.
                    sParam = scmCmd.Parameters.Add("@DebitNoteId", Convert.ToInt64(Row[DebitNoteConstant.DebitNoteId]));
                    sParam.Direction = ParameterDirection.InputOutput;
                    sParam.DbType = DbType.Int64;


                    // A SqlException thrown here reaches the outer catch, which rolls back.
                    scmCmd.ExecuteNonQuery();

                    // For a new record the id comes from the output parameter, otherwise from the
                    // row. Example: Optype New with DebitNoteId 0 and the procedure writing 57
                    // returns "57"; an edit of id 42 returns "42" whatever the procedure writes.
                    if (Row[BranchMasterConstants.Optype].ToString() == OpTypeConstants.New)
                    {
                        lngDebitNoteId = Convert.ToInt64(sParam.Value);
                    }
                    else
                    {
                        lngDebitNoteId = Convert.ToInt64(Row[DebitNoteConstant.DebitNoteId]);
                    }


                }


                // Reached only when the procedure ran without error, so nothing is committed after
                // a failure.
                sqlTran.Commit();

                return Convert.ToString(lngDebitNoteId);
            }
            catch (SqlException sqlEx)
            {
                // sqlTran is still null when the SqlException came from opening the connection, so
                // the rollback is skipped.
                if (sqlTran != null) sqlTran.Rollback();
                return sqlEx.Message;
            }
            finally
            {
                sParam = null;
                sqlTran = null;
                scmCmd = null;
                // Runs on every path, including the early return from the inner catch, so the
                // connection is always closed.
                DisposeConnect();
            }
        }
        #endregion

        #region CreditNote New Save

        /// <summary>
        /// Saves one credit note through USP_CreditNote_Save in the same way as DebitNoteSave, but
        /// it also sends customer commission, agent cancellation and collected amounts and has no
        /// purchase bill detail id.
        /// </summary>
        [WebMethod(Description = "CreditNote Save")]
        public string CreditNoteNewSave(System.Xml.XmlDocument xmlDoc)
        {
            SqlCommand scmCmd = null;
            SqlParameter sParam = new SqlParameter();
            DataSet ds = new DataSet();

            long lngCreditNoteId = 0;


            ds = XMLDeSerializer.ConvertToDataSet(xmlDoc);

            try
            {
                MakeConnect();
                // Begun before the table check, so a DataSet with no tables commits nothing and
                // returns "0".
                sqlTran = SqlCon.BeginTransaction();

                if (ds.Tables.Count > 0)
                {
                    scmCmd = new SqlCommand();
                    sParam = new SqlParameter();
                    scmCmd.Connection = SqlCon;
                    scmCmd.CommandText = "USP_CreditNote_Save";
                    scmCmd.CommandType = CommandType.StoredProcedure;
                    scmCmd.Transaction = sqlTran;

                    // Only the first row of the CreditNoteConstant_New.TableName table is read.
                    DataRow Row = ds.Tables[CreditNoteConstant_New.TableName].Rows[0];
                    // Conversion or column errors in this block roll back and return the message
                    // instead of reaching the outer catch.
                    try
                    {
                        sParam = scmCmd.Parameters.Add("@CreditNote_No", Convert.ToInt64(Row[CreditNoteConstant_New.CreditNote_No]));
                        sParam = scmCmd.Parameters.Add("@CreditNote_Date", Row[CreditNoteConstant_New.CreditNote_Date].ToString());
                        sParam = scmCmd.Parameters.Add("@CompanyId", Convert.ToInt64(Row[CreditNoteConstant_New.CompanyId]));
                        sParam = scmCmd.Parameters.Add("@BranchId", Convert.ToInt64(Row[CreditNoteConstant_New.BranchId]));
                        sParam = scmCmd.Parameters.Add("@LedgerId", Convert.ToInt64(Row[CreditNoteConstant_New.LedgerId]));
                        sParam = scmCmd.Parameters.Add("@BookingId", Convert.ToInt64(Row[CreditNoteConstant_New.BookingId]));
                        sParam = scmCmd.Parameters.Add("@PurchaseBillId", Convert.ToInt64(Row[CreditNoteConstant_New.PurchaseBillId]));
                        sParam = scmCmd.Parameters.Add("@BaseFare", Convert.ToDecimal(Row[CreditNoteConstant_New.BaseFare]));
                        sParam = scmCmd.Parameters.Add("@CusCommAmt", Convert.ToDecimal(Row[CreditNoteConstant_New.CusCommAmt]));
                        sParam = scmCmd.Parameters.Add("@AgentDisc", Convert.ToDecimal(Row[CreditNoteConstant_New.AgentDisc]));
                        sParam = scmCmd.Parameters.Add("@CancellationAmt", Convert.ToDecimal(Row[CreditNoteConstant_New.CancellationAmt]));
                        sParam = scmCmd.Parameters.Add("@AgentCancellationAmt", Convert.ToDecimal(Row[CreditNoteConstant_New.AgentCancellationAmt]));
                        sParam = scmCmd.Parameters.Add("@AmtCollFrmCus", Convert.ToDecimal(Row[CreditNoteConstant_New.AmtCollFrmCus]));
                        sParam = scmCmd.Parameters.Add("@CreditNoteAmt", Convert.ToDecimal(Row[CreditNoteConstant_New.CreditNoteAmt]));
                        sParam = scmCmd.Parameters.Add("@FiscalYear", Row[CreditNoteConstant_New.FiscalYear].ToString());
                        sParam = scmCmd.Parameters.Add("@Remarks", Row[CreditNoteConstant_New.Remarks].ToString());
                        // "New" sends @Created_By and @Created_Date; any other Optype sends
                        // @Modify_By and @Modify_Date.
                        if (Row[BookingOrderConstatnts.Optype].ToString() == "New")
                        {
                            sParam = scmCmd.Parameters.Add("@Created_By", Convert.ToInt64(Row[CreditNoteConstant_New.CreatedBy]));
                            sParam = scmCmd.Parameters.Add("@Created_Date", Row[CreditNoteConstant_New.CreatedDate].ToString());
                        }
                        else
                        {
                            sParam = scmCmd.Parameters.Add("@Modify_By", Convert.ToInt64(Row[CreditNoteConstant_New.ModifyBy]));
                            sParam = scmCmd.Parameters.Add("@Modify_Date", Row[CreditNoteConstant_New.ModifyDate].ToString());
                        }
                        sParam = scmCmd.Parameters.Add("@OpType", Row[CreditNoteConstant_New.Optype].ToString());
                    }
                    catch (Exception ex)
                    { sqlTran.Rollback(); return ex.Message; }

                    // The procedure reads this id and writes one back; the value written back is
                    // used only for new records.
                    sParam = scmCmd.Parameters.Add("@CreditNoteId", Convert.ToInt64(Row[CreditNoteConstant_New.CreditNoteId]));
                    sParam.Direction = ParameterDirection.InputOutput;
                    sParam.DbType = DbType.Int64;


                    scmCmd.ExecuteNonQuery();

                    // Example: a new note with CreditNoteId 0, where the procedure writes 12,
                    // returns "12"; an edit of id 8 returns "8".
                    if (Row[BranchMasterConstants.Optype].ToString() == OpTypeConstants.New)
                    {
                        lngCreditNoteId = Convert.ToInt64(sParam.Value);
                    }
                    else
                    {
                        lngCreditNoteId = Convert.ToInt64(Row[CreditNoteConstant_New.CreditNoteId]);
                    }


                }


                // Commits only after ExecuteNonQuery succeeded.
                sqlTran.Commit();

                return Convert.ToString(lngCreditNoteId);
            }
            catch (SqlException sqlEx)
            {
                // Skips the rollback when the connection failed to open before a transaction
                // existed.
                if (sqlTran != null) sqlTran.Rollback();
                return sqlEx.Message;
            }
            finally
            {
                sParam = null;
                sqlTran = null;
                scmCmd = null;
                // Closes the connection on every exit path; any error it raises is swallowed.
                DisposeConnect();
            }
        }
        #endregion
    }
}
