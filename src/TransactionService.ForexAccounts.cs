/*
 * Four web methods save a forex purchase, a forex sale, an account payment and an account receipt.
 * Each one receives an XML document that XMLDeSerializer turns into a DataSet holding a header
 * table and a detail table. Each method opens the shared connection and starts a transaction kept
 * in the class-level sqlTran. It records delete history when the header's OpType is the delete
 * value, then runs a header stored procedure whose last parameter carries the id in and out. It
 * then runs a detail procedure once per detail row, passing that id. On success the transaction
 * commits and the id is returned as text; on a SqlException it rolls back and the error message is
 * returned through the same string instead.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Data.SqlClient;
using System.Data;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Services;
using System.ComponentModel;
using System.Xml;
using ASK.TIMMS.CONSTANTS;
using Transaction = ASK.TIMMS.CONSTANTS.Transaction;

namespace CALLAVEL.TARGET.BS.WebService
{
    public partial class TransactionService : System.Web.Services.WebService
    {
        /// <summary>
        /// Saves one forex purchase voucher in a single transaction: the header goes through
        /// USP_Buying_Selling_Curr_Hdr_Save and each detail row through
        /// USP_Buying_Selling_Curr_Dtl_Save. Returns the voucher id as a string, or the SQL error
        /// message if the database rejects a call.
        /// </summary>
        [WebMethod(Description = "Purchase Save")]
        public string FortexPurchaseSave(XmlDocument xmlDoc)
        {
            SqlCommand cmdSave = null;
            // Every Parameters.Add below reassigns prmSave, so after the header parameters are
            // built it refers to the last one added, and that is the parameter later read for the
            // id.
            SqlParameter prmSave = new SqlParameter();
            #region Conversion of XML Document into dataset
            DataSet dsXML = new DataSet();
            Int64 VoucharId = 0;
            int iRow = 0;
            // The conversion runs before the try block, so an exception here leaves the method
            // before any connection is opened and is not turned into a returned message.
            dsXML = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            #endregion Conversion of XML Document into dataset
            try
            {
                MakeConnect();
                // MakeConnect must run first because the transaction is begun on SqlCon; keeping
                // it in sqlTran lets the catch block roll it back.
                sqlTran = SqlCon.BeginTransaction();
                // A document that yields no tables skips all saving, commits an empty transaction
                // and returns "0", the starting value of VoucharId.
                if (dsXML.Tables.Count != 0)
                {
                    #region Save Header Table
                    // Only the first header row is read; any further header rows are ignored.
                    DataRow drTable = dsXML.Tables[PurchaseConstants.HdrTableName].Rows[0];
                    // The history entry is written before the header procedure runs, and the
                    // header is still sent to the procedure with its delete OpType; this check
                    // reads the column by the literal name OpType.
                    if (drTable["OpType"].ToString() == OpTypeConstants.Delete)
                    {
                        DeleteHistoryList ltsDeletedHistoryDML = new DeleteHistoryList();
                        ltsDeletedHistoryDML.TransactionId = Convert.ToInt64(drTable[PurchaseConstants.HDRPoid]);
                        // Each of the four save methods passes its own TypeId here (20, 21, 7 and
                        // 6), which is what separates their history entries.
                        ltsDeletedHistoryDML.TypeId = 20;
                        // The deleting user is taken from the header's modified-by column, not
                        // from created-by.
                        ltsDeletedHistoryDML.Deletedby = Convert.ToInt64(drTable[PurchaseConstants.HDRModifiedBy]);
                        DeleteHistorySave(ltsDeletedHistoryDML);
                    }
                    cmdSave = new SqlCommand();
                    prmSave = new SqlParameter();
                    cmdSave.Connection = SqlCon;
                    cmdSave.CommandText = "USP_Buying_Selling_Curr_Hdr_Save";
                    cmdSave.CommandType = CommandType.StoredProcedure;
                    // The command must be enlisted in the open transaction; SqlClient refuses to
                    // execute a command on a connection with a pending transaction unless the
                    // command carries that transaction.
                    cmdSave.Transaction = sqlTran;
                    // Parameters.Add with a value infers the SQL type from the .NET object, so
                    // Int64 values go as bigint and ToString() results go as text; dates are
                    // therefore sent as the row's text, not as DateTime.
                    prmSave = cmdSave.Parameters.Add("@VoucherNO", Convert.ToInt64(drTable[PurchaseConstants.HDRPoNO]));
                    prmSave = cmdSave.Parameters.Add("@VoucherDate", drTable[PurchaseConstants.HDRPoDate].ToString());
                    prmSave = cmdSave.Parameters.Add("@CompanyId", Convert.ToInt64(drTable[PurchaseConstants.HDRCompanyID]));
                    prmSave = cmdSave.Parameters.Add("@BranchID", Convert.ToInt64(drTable[PurchaseConstants.HDRBranchId]));
                    prmSave = cmdSave.Parameters.Add("@FinancialYear", drTable[PurchaseConstants.HDRFinancialYear].ToString());
                    prmSave = cmdSave.Parameters.Add("@CreatedBy", Convert.ToInt64(drTable[PurchaseConstants.HDRCreatedBy]));
                    // CreatedDate is looked up by the column name from ShipperPriceHeader rather
                    // than PurchaseConstants, so the header table must contain a column with that
                    // name.
                    prmSave = cmdSave.Parameters.Add("@CreatedDate", drTable[ShipperPriceHeader.CreatedDate].ToString());
                    prmSave = cmdSave.Parameters.Add("@ModifyBy", Convert.ToInt64(drTable[PurchaseConstants.HDRModifiedBy]));
                    prmSave = cmdSave.Parameters.Add("@ModifyDate", drTable[PurchaseConstants.HDRModifiedDate].ToString());
                    prmSave = cmdSave.Parameters.Add("@Optype", drTable[PurchaseConstants.OpType].ToString());
                    // @VoucherID has to stay the last parameter added so prmSave points at it; the
                    // next two lines turn it into an Int64 input-output parameter.
                    prmSave = cmdSave.Parameters.Add("@VoucherID", Convert.ToInt64(drTable[PurchaseConstants.HDRPoid]));
                    prmSave.Direction = ParameterDirection.InputOutput;
                    prmSave.DbType = DbType.Int64;
                    cmdSave.ExecuteNonQuery();
                    // For "New", the id is the value left in prmSave after execution. For example,
                    // a header sent with id 0 that comes back as 57 causes 57 to be written to
                    // every detail row. For any other OpType the header's own id column is reused.
                    // The comparison is exact and case-sensitive.
                    if (drTable[PurchaseConstants.OpType].ToString() == "New")
                    {
                        VoucharId = Convert.ToInt64(prmSave.Value);
                    }
                    else
                    {
                        VoucharId = Convert.ToInt64(drTable[PurchaseConstants.HDRPoid]);
                    }
                    #endregion
                    #region Save Line Items
                    // If the detail table is absent, Tables[...] returns null and .Rows throws
                    // NullReferenceException. The empty catch below turns that into a header-only
                    // save that still commits. Any such exception inside the loop is absorbed the
                    // same way, so rows saved before it stay in the transaction.
                    try
                    {
                        if (dsXML.Tables[PurchaseConstants.DtlTableName].Rows.Count != 0)
                        {
                            DataTable dtDetail = dsXML.Tables[PurchaseConstants.DtlTableName];
                            for (iRow = 0; iRow < dtDetail.Rows.Count; iRow++)
                            {
                                // A fresh command per row gives each execution its own parameter
                                // collection; the connection and transaction are the same for all
                                // rows.
                                cmdSave = new SqlCommand();
                                prmSave = new SqlParameter();
                                cmdSave.Connection = SqlCon;
                                cmdSave.CommandText = "USP_Buying_Selling_Curr_Dtl_Save";
                                cmdSave.CommandType = CommandType.StoredProcedure;
                                cmdSave.Transaction = sqlTran;
                                // VoucharId ties every row to the header just saved, whether it
                                // was newly created or already existed.
                                prmSave = cmdSave.Parameters.Add("@VoucherID", VoucharId);
                                prmSave = cmdSave.Parameters.Add("@PartyName", dtDetail.Rows[iRow][PurchaseConstants.DTLFromCustomer].ToString());
                                // @CustomerId is sent as text here, while the sale detail converts
                                // the same field to Int64.
                                prmSave = cmdSave.Parameters.Add("@CustomerId", dtDetail.Rows[iRow][PurchaseConstants.DTLFromCustomerID].ToString());
                                prmSave = cmdSave.Parameters.Add("@ContactNo", dtDetail.Rows[iRow][PurchaseConstants.DTLContactNo].ToString());
                                prmSave = cmdSave.Parameters.Add("@Currency_ID", Convert.ToInt64(dtDetail.Rows[iRow][PurchaseConstants.DTLCurrencyId]));
                                prmSave = cmdSave.Parameters.Add("@CurrencyValue", Convert.ToDouble(dtDetail.Rows[iRow][PurchaseConstants.DTLPurchasedValue]));
                                // The rate and amount are turned to text and then parsed, so they
                                // must read as numbers in the current culture's format.
                                prmSave = cmdSave.Parameters.Add("@BuyingRate", Convert.ToDouble(dtDetail.Rows[iRow][PurchaseConstants.DTLBuyingRate].ToString()));
                                prmSave = cmdSave.Parameters.Add("@BuyingAmount", Convert.ToDouble(dtDetail.Rows[iRow][PurchaseConstants.DTLBuyingAmount].ToString()));
                                prmSave = cmdSave.Parameters.Add("@ThroughBank", Convert.ToInt64(dtDetail.Rows[iRow][PurchaseConstants.DTLThroughBank]));
                                prmSave = cmdSave.Parameters.Add("@Source_ID", Convert.ToInt64(dtDetail.Rows[iRow][PurchaseConstants.DTLSourceFrom]));
                                prmSave = cmdSave.Parameters.Add("@IDProof", dtDetail.Rows[iRow][PurchaseConstants.DTLIDProof].ToString());
                                prmSave = cmdSave.Parameters.Add("@OpeningStock", dtDetail.Rows[iRow][PurchaseConstants.OpeningStock].ToString());
                                // Each detail row carries its own OpType, independent of the
                                // header's.
                                prmSave = cmdSave.Parameters.Add("@OpType", dtDetail.Rows[iRow][PurchaseConstants.OpType].ToString());
                                cmdSave.ExecuteNonQuery();
                            }
                        }
                    }
                    catch (NullReferenceException)
                    {
                    }
                    #endregion
                }
                // Commit is reached only when no SqlException occurred, so the header and all
                // saved rows become durable together.
                sqlTran.Commit();
                return Convert.ToString(VoucharId);
            }
            catch (SqlException SqlEx)
            {
                // Rollback undoes every procedure call made through sqlTran. Exceptions of other
                // types, such as conversion failures from Convert, are not caught here and leave
                // the method after the finally block.
                if (sqlTran != null) sqlTran.Rollback();
                // The message is returned in place of an id, so a caller has to tell success from
                // failure by checking whether the text is numeric.
                return SqlEx.Message;
            }
            finally
            {
                prmSave = null;
                // Clearing the class-level sqlTran keeps a later call from seeing a transaction
                // that has already been committed or rolled back.
                sqlTran = null;
                cmdSave = null;
                // DisposeConnect runs on every exit path, including the returns inside try and
                // catch.
                DisposeConnect();
            }
        }

        /// <summary>
        /// Saves a forex sale in the same way as the purchase save, using
        /// USP_Selling_Curr_Hdr_Save, USP_Selling_Curr_Dtl_Save and the SellConstants column names.
        /// Returns the sale id or the SQL error message.
        /// </summary>
        [WebMethod(Description = "Sell Save")]
        public string FortexSellSave(XmlDocument xmlDoc)
        {
            SqlCommand cmdSave = null;
            SqlParameter prmSave = new SqlParameter();
            #region Conversion of XML Document into dataset
            DataSet dsXML = new DataSet();
            Int64 VoucharId = 0;
            int iRow = 0;
            dsXML = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            #endregion Conversion of XML Document into dataset
            try
            {
                MakeConnect();
                // As in the purchase save, the transaction is stored in the shared sqlTran field
                // so the catch and finally blocks can reach it.
                sqlTran = SqlCon.BeginTransaction();
                if (dsXML.Tables.Count != 0)
                {
                    #region Save Header Table
                    // Only the first row of the header table named by SellConstants is used.
                    DataRow drTable = dsXML.Tables[SellConstants.HdrTableName].Rows[0];
                    if (drTable["OpType"].ToString() == OpTypeConstants.Delete)
                    {
                        DeleteHistoryList ltsDeletedHistoryDML = new DeleteHistoryList();
                        ltsDeletedHistoryDML.TransactionId = Convert.ToInt64(drTable[SellConstants.HDRPoid]);
                        // TypeId 21 marks sale history entries, apart from the 20 used by the
                        // purchase save.
                        ltsDeletedHistoryDML.TypeId = 21;
                        ltsDeletedHistoryDML.Deletedby = Convert.ToInt64(drTable[SellConstants.HDRModifiedBy]);
                        DeleteHistorySave(ltsDeletedHistoryDML);
                    }
                    cmdSave = new SqlCommand();
                    prmSave = new SqlParameter();
                    cmdSave.Connection = SqlCon;
                    cmdSave.CommandText = "USP_Selling_Curr_Hdr_Save";
                    cmdSave.CommandType = CommandType.StoredProcedure;
                    cmdSave.Transaction = sqlTran;
                    prmSave = cmdSave.Parameters.Add("@SellNO", Convert.ToInt64(drTable[SellConstants.HDRPoNO]));
                    prmSave = cmdSave.Parameters.Add("@SellDate", drTable[SellConstants.HDRPoDate].ToString());
                    prmSave = cmdSave.Parameters.Add("@CompanyId", Convert.ToInt64(drTable[SellConstants.HDRCompanyID]));
                    prmSave = cmdSave.Parameters.Add("@BranchID", Convert.ToInt64(drTable[SellConstants.HDRBranchId]));
                    prmSave = cmdSave.Parameters.Add("@FinancialYear", drTable[SellConstants.HDRFinancialYear].ToString());
                    prmSave = cmdSave.Parameters.Add("@CreatedBy", Convert.ToInt64(drTable[SellConstants.HDRCreatedBy]));
                    // As in the purchase header, CreatedDate is read using the ShipperPriceHeader
                    // column name.
                    prmSave = cmdSave.Parameters.Add("@CreatedDate", drTable[ShipperPriceHeader.CreatedDate].ToString());
                    prmSave = cmdSave.Parameters.Add("@ModifyBy", Convert.ToInt64(drTable[SellConstants.HDRModifiedBy]));
                    prmSave = cmdSave.Parameters.Add("@ModifyDate", drTable[SellConstants.HDRModifiedDate].ToString());
                    prmSave = cmdSave.Parameters.Add("@Optype", drTable[SellConstants.OpType].ToString());
                    // @SellID is added last on purpose, so prmSave refers to it when its direction
                    // and type are set below.
                    prmSave = cmdSave.Parameters.Add("@SellID", Convert.ToInt64(drTable[SellConstants.HDRPoid]));
                    prmSave.Direction = ParameterDirection.InputOutput;
                    prmSave.DbType = DbType.Int64;
                    cmdSave.ExecuteNonQuery();
                    // A "New" sale takes its id from the procedure's output value; edits and
                    // deletes keep the id sent in the header.
                    if (drTable[SellConstants.OpType].ToString() == "New")
                    {
                        VoucharId = Convert.ToInt64(prmSave.Value);
                    }
                    else
                    {
                        VoucharId = Convert.ToInt64(drTable[SellConstants.HDRPoid]);
                    }
                    #endregion
                    #region Save Line Items
                    try
                    {
                        // A missing sale detail table surfaces as a NullReferenceException that
                        // the empty catch below absorbs, leaving a header-only save.
                        if (dsXML.Tables[SellConstants.DtlTableName].Rows.Count != 0)
                        {
                            DataTable dtDetail = dsXML.Tables[SellConstants.DtlTableName];
                            for (iRow = 0; iRow < dtDetail.Rows.Count; iRow++)
                            {
                                cmdSave = new SqlCommand();
                                prmSave = new SqlParameter();
                                cmdSave.Connection = SqlCon;
                                cmdSave.CommandText = "USP_Selling_Curr_Dtl_Save";
                                cmdSave.CommandType = CommandType.StoredProcedure;
                                cmdSave.Transaction = sqlTran;
                                prmSave = cmdSave.Parameters.Add("@SellID", VoucharId);
                                prmSave = cmdSave.Parameters.Add("@PartyName", dtDetail.Rows[iRow][SellConstants.DTLFromCustomer].ToString());
                                // Unlike the purchase detail, @CustomerId is converted to Int64,
                                // so a customer id that is not a number makes Convert throw, and
                                // that exception is not caught by this method.
                                prmSave = cmdSave.Parameters.Add("@CustomerId", Convert.ToInt64(dtDetail.Rows[iRow][SellConstants.DTLFromCustomerID]));
                                prmSave = cmdSave.Parameters.Add("@ContactNo", dtDetail.Rows[iRow][SellConstants.DTLContactNo].ToString());
                                prmSave = cmdSave.Parameters.Add("@Currency_ID", Convert.ToInt64(dtDetail.Rows[iRow][SellConstants.DTLCurrencyId]));
                                prmSave = cmdSave.Parameters.Add("@CurrencyValue", Convert.ToDouble(dtDetail.Rows[iRow][SellConstants.DTLPurchasedValue]));
                                // @PurRate is filled from the buying-rate column, so each sale row
                                // carries the purchase rate alongside @SellingRate.
                                prmSave = cmdSave.Parameters.Add("@PurRate", Convert.ToDouble(dtDetail.Rows[iRow][SellConstants.DTLBuyingRate].ToString()));
                                prmSave = cmdSave.Parameters.Add("@SellingRate", Convert.ToDouble(dtDetail.Rows[iRow][SellConstants.DTLSellingRate]));
                                prmSave = cmdSave.Parameters.Add("@SellingAmount", Convert.ToDouble(dtDetail.Rows[iRow][SellConstants.DTLSellingAmount]));
                                prmSave = cmdSave.Parameters.Add("@ThroughBank", Convert.ToInt64(dtDetail.Rows[iRow][SellConstants.DTLThroughBank]));
                                prmSave = cmdSave.Parameters.Add("@Source_ID", Convert.ToInt64(dtDetail.Rows[iRow][SellConstants.DTLSourceFrom]));
                                prmSave = cmdSave.Parameters.Add("@IDProof", dtDetail.Rows[iRow][SellConstants.DTLIDProof].ToString());
                                // @NotSale is sent as the text of the NotForSale column.
                                prmSave = cmdSave.Parameters.Add("@NotSale", dtDetail.Rows[iRow][SellConstants.NotForSale].ToString());
                                prmSave = cmdSave.Parameters.Add("@OpType", dtDetail.Rows[iRow][SellConstants.OpType].ToString());
                                cmdSave.ExecuteNonQuery();
                            }
                        }
                    }
                    catch (NullReferenceException)
                    {
                    }
                    #endregion
                }
                // Header and sale rows commit together only after every row has executed without a
                // SqlException.
                sqlTran.Commit();
                return Convert.ToString(VoucharId);
            }
            catch (SqlException SqlEx)
            {
                // Rolls back the header and any rows already saved, then returns the message text
                // instead of an id.
                if (sqlTran != null) sqlTran.Rollback();
                return SqlEx.Message;
            }
            finally
            {
                prmSave = null;
                sqlTran = null;
                cmdSave = null;
                // The connection is released on every path, after sqlTran has been cleared.
                DisposeConnect();
            }
        }

        /// <summary>
        /// Saves an account payment in one transaction, with the header through USP_PaymentHdrSave
        /// and the rows through USP_PaymentDtlSave. Returns the payment id or the SQL error
        /// message.
        /// </summary>
        [WebMethod(Description = "Account Payment Save")]
        public string AccountPaymentSave(XmlDocument xmlDoc)
        {
            SqlCommand cmdSave = null;
            SqlParameter prmSave = new SqlParameter();
            #region Conversion of XML Document into dataset
            DataSet dsXML = new DataSet();
            Int64 PaymentId = 0;
            int iRow = 0;
            dsXML = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            #endregion Conversion of XML Document into dataset
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                if (dsXML.Tables.Count != 0)
                {
                    #region Save Header Table
                    // Column names here come from AccPaymentConstant through the Transaction alias
                    // declared in the using directives.
                    DataRow drTable = dsXML.Tables[Transaction.AccPaymentConstant.HdrTableName].Rows[0];
                    if (drTable["OpType"].ToString() == OpTypeConstants.Delete)
                    {
                        DeleteHistoryList ltsDeletedHistoryDML = new DeleteHistoryList();
                        ltsDeletedHistoryDML.TransactionId = Convert.ToInt64(drTable[Transaction.AccPaymentConstant.PaymentId]);
                        // TypeId 7 marks payment history entries.
                        ltsDeletedHistoryDML.TypeId = 7;
                        ltsDeletedHistoryDML.Deletedby = Convert.ToInt64(drTable[Transaction.AccPaymentConstant.ModifyBy]);
                        DeleteHistorySave(ltsDeletedHistoryDML);
                    }
                    cmdSave = new SqlCommand();
                    prmSave = new SqlParameter();
                    cmdSave.Connection = SqlCon;
                    cmdSave.CommandText = "USP_PaymentHdrSave";
                    cmdSave.CommandType = CommandType.StoredProcedure;
                    cmdSave.Transaction = sqlTran;
                    prmSave = cmdSave.Parameters.Add("@PaymentNo", Convert.ToInt64(drTable[Transaction.AccPaymentConstant.PaymentNo]));
                    prmSave = cmdSave.Parameters.Add("@PaymentDate", drTable[Transaction.AccPaymentConstant.PaymentDate].ToString());
                    prmSave = cmdSave.Parameters.Add("@PostingDate", drTable[Transaction.AccPaymentConstant.PostingDate].ToString());
                    prmSave = cmdSave.Parameters.Add("@PaymentTo", drTable[Transaction.AccPaymentConstant.PaymentTo].ToString());
                    // @BankId is sent as text while @TotalAmt is parsed to double; the header
                    // total is passed as given and is never compared with the detail amounts.
                    prmSave = cmdSave.Parameters.Add("@BankId", drTable[Transaction.AccPaymentConstant.BankId].ToString());
                    prmSave = cmdSave.Parameters.Add("@TotalAmt", Convert.ToDouble(drTable[Transaction.AccPaymentConstant.TotalAmt]));
                    prmSave = cmdSave.Parameters.Add("@Narration", drTable[Transaction.AccPaymentConstant.Narration].ToString());
                    prmSave = cmdSave.Parameters.Add("@CompanyId", Convert.ToInt64(drTable[Transaction.AccPaymentConstant.CompanyId]));
                    prmSave = cmdSave.Parameters.Add("@BranchId", Convert.ToInt64(drTable[Transaction.AccPaymentConstant.BranchId]));
                    prmSave = cmdSave.Parameters.Add("@CreatedBy", Convert.ToInt64(drTable[Transaction.AccPaymentConstant.CreatedBy]));
                    prmSave = cmdSave.Parameters.Add("@CreatedDate", drTable[Transaction.AccPaymentConstant.CreatedDate].ToString());
                    prmSave = cmdSave.Parameters.Add("@ModifyBy", Convert.ToInt64(drTable[Transaction.AccPaymentConstant.ModifyBy]));
                    prmSave = cmdSave.Parameters.Add("@ModifyDate", drTable[Transaction.AccPaymentConstant.ModifyDate].ToString());
                    prmSave = cmdSave.Parameters.Add("@Financialyear", drTable[Transaction.AccPaymentConstant.Financialyear].ToString());
                    prmSave = cmdSave.Parameters.Add("@OpType", drTable[Transaction.AccPaymentConstant.OPtype].ToString());
                    // @PaymentId must remain the last parameter added so prmSave is the one made
                    // input-output and read after execution.
                    prmSave = cmdSave.Parameters.Add("@PaymentId", Convert.ToInt64(drTable[Transaction.AccPaymentConstant.PaymentId]));
                    prmSave.Direction = ParameterDirection.InputOutput;
                    prmSave.DbType = DbType.Int64;
                    cmdSave.ExecuteNonQuery();
                    // "New" payments use the id the procedure writes back; otherwise the header's
                    // PaymentId column is reused for the rows.
                    if (drTable[Transaction.AccPaymentConstant.OPtype].ToString() == "New")
                    {
                        PaymentId = Convert.ToInt64(prmSave.Value);
                    }
                    else
                    {
                        PaymentId = Convert.ToInt64(drTable[Transaction.AccPaymentConstant.PaymentId]);
                    }
                    #endregion
                    #region Save Line Items
                    try
                    {
                        // A missing payment detail table throws NullReferenceException, which is
                        // absorbed below so a header-only payment still commits.
                        if (dsXML.Tables[Transaction.AccPaymentConstant.DtlTableName].Rows.Count != 0)
                        {
                            DataTable dtDetail = dsXML.Tables[Transaction.AccPaymentConstant.DtlTableName];
                            for (iRow = 0; iRow < dtDetail.Rows.Count; iRow++)
                            {
                                cmdSave = new SqlCommand();
                                prmSave = new SqlParameter();
                                cmdSave.Connection = SqlCon;
                                cmdSave.CommandText = "USP_PaymentDtlSave";
                                cmdSave.CommandType = CommandType.StoredProcedure;
                                cmdSave.Transaction = sqlTran;
                                prmSave = cmdSave.Parameters.Add("@PaymentId", PaymentId);
                                // @ReceiptFrom for every row is the header's PaymentTo value, not
                                // a detail column, so all rows of one payment share it.
                                prmSave = cmdSave.Parameters.Add("@ReceiptFrom", drTable[Transaction.AccPaymentConstant.PaymentTo].ToString());
                                prmSave = cmdSave.Parameters.Add("@BillRef", dtDetail.Rows[iRow][Transaction.AccPaymentConstant.BillRef].ToString());
                                prmSave = cmdSave.Parameters.Add("@Particulars", dtDetail.Rows[iRow][Transaction.AccPaymentConstant.Particulars].ToString());
                                prmSave = cmdSave.Parameters.Add("@LedgerID", Convert.ToInt64(dtDetail.Rows[iRow][Transaction.AccPaymentConstant.LedgerID]));
                                prmSave = cmdSave.Parameters.Add("@ShipperID", Convert.ToInt64(dtDetail.Rows[iRow][Transaction.AccPaymentConstant.ShipperID]));
                                // The row's own voucher id is sent as @VoucharID, separate from
                                // the payment id in @PaymentId.
                                prmSave = cmdSave.Parameters.Add("@VoucharID", Convert.ToInt64(dtDetail.Rows[iRow][Transaction.AccPaymentConstant.VoucherID]));
                                prmSave = cmdSave.Parameters.Add("@Amount", Convert.ToDouble(dtDetail.Rows[iRow][Transaction.AccPaymentConstant.Amount]));
                                // Each row supplies its own @PaymentDtlId along with its own
                                // OpType.
                                prmSave = cmdSave.Parameters.Add("@PaymentDtlId", Convert.ToInt64(dtDetail.Rows[iRow][Transaction.AccPaymentConstant.PaymentDtlId]));
                                prmSave = cmdSave.Parameters.Add("@OpType", dtDetail.Rows[iRow][Transaction.AccPaymentConstant.OPtype].ToString());
                                cmdSave.ExecuteNonQuery();
                            }
                        }
                    }
                    catch (NullReferenceException)
                    {
                    }
                    #endregion
                }
                // Commits the payment header and all rows together.
                sqlTran.Commit();
                return Convert.ToString(PaymentId);
            }
            catch (SqlException SqlEx)
            {
                if (sqlTran != null) sqlTran.Rollback();
                // Same outcome as in the other saves: after rollback, the caller receives the SQL
                // error text in place of an id.
                return SqlEx.Message;
            }
            finally
            {
                prmSave = null;
                sqlTran = null;
                cmdSave = null;
                // Releases the connection after the shared transaction reference has been cleared.
                DisposeConnect();
            }
        }

        /// <summary>
        /// Saves an account bill receipt in one transaction, with the header through
        /// USP_AccBillReceiptHdrSave and the rows through USP_AccBillReceiptDtlSave, using the
        /// AccBillReceipt column names. Returns the receipt id or the SQL error message.
        /// </summary>
        [WebMethod(Description = "Account Receipt Save")]
        public string AccountReceiptSave(XmlDocument xmlDoc)
        {
            SqlCommand cmdSave = null;
            SqlParameter prmSave = new SqlParameter();
            #region Conversion of XML Document into dataset
            DataSet dsXML = new DataSet();
            Int64 RecpId = 0;
            int iRow = 0;
            dsXML = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            #endregion Conversion of XML Document into dataset
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                if (dsXML.Tables.Count != 0)
                {
                    #region Save Header Table
                    // Only the first row of the receipt header table is read.
                    DataRow drTable = dsXML.Tables[AccBillReceipt.HdrTableName].Rows[0];
                    if (drTable["OpType"].ToString() == OpTypeConstants.Delete)
                    {
                        DeleteHistoryList ltsDeletedHistoryDML = new DeleteHistoryList();
                        ltsDeletedHistoryDML.TransactionId = Convert.ToInt64(drTable[AccBillReceipt.RecpId]);
                        // TypeId 6 marks receipt history entries.
                        ltsDeletedHistoryDML.TypeId = 6;
                        ltsDeletedHistoryDML.Deletedby = Convert.ToInt64(drTable[AccBillReceipt.ModifyBy]);
                        DeleteHistorySave(ltsDeletedHistoryDML);
                    }
                    cmdSave = new SqlCommand();
                    prmSave = new SqlParameter();
                    cmdSave.Connection = SqlCon;
                    cmdSave.CommandText = "USP_AccBillReceiptHdrSave";
                    cmdSave.CommandType = CommandType.StoredProcedure;
                    cmdSave.Transaction = sqlTran;
                    prmSave = cmdSave.Parameters.Add("@RecpNo", Convert.ToInt64(drTable[AccBillReceipt.RecpNo]));
                    prmSave = cmdSave.Parameters.Add("@RecpDate", drTable[AccBillReceipt.RecpDate].ToString());
                    prmSave = cmdSave.Parameters.Add("@PostingDate", drTable[AccBillReceipt.PostingDate].ToString());
                    prmSave = cmdSave.Parameters.Add("@ReceiptFrom", drTable[AccBillReceipt.ReceiptFrom].ToString());
                    // @PayMode is part of the receipt header only; the payment header sends no
                    // such parameter.
                    prmSave = cmdSave.Parameters.Add("@PayMode", drTable[AccBillReceipt.PayMode].ToString());
                    prmSave = cmdSave.Parameters.Add("@BankId", drTable[AccBillReceipt.BankId].ToString());
                    prmSave = cmdSave.Parameters.Add("@TotalAmount", Convert.ToDouble(drTable[AccBillReceipt.TotalAmount]));
                    prmSave = cmdSave.Parameters.Add("@Narration", drTable[AccBillReceipt.Narration].ToString());
                    prmSave = cmdSave.Parameters.Add("@CompanyId", Convert.ToInt64(drTable[AccBillReceipt.CompanyId]));
                    prmSave = cmdSave.Parameters.Add("@BranchId", Convert.ToInt64(drTable[AccBillReceipt.BranchId]));
                    prmSave = cmdSave.Parameters.Add("@CreatedBy", Convert.ToInt64(drTable[AccBillReceipt.CreatedBy]));
                    prmSave = cmdSave.Parameters.Add("@CreatedDate", drTable[AccBillReceipt.CreatedDate].ToString());
                    prmSave = cmdSave.Parameters.Add("@ModifyBy", Convert.ToInt64(drTable[AccBillReceipt.ModifyBy]));
                    prmSave = cmdSave.Parameters.Add("@ModifyDate", drTable[AccBillReceipt.ModifyDate].ToString());
                    prmSave = cmdSave.Parameters.Add("@Financialyear", drTable[AccBillReceipt.FinancialYear].ToString());
                    prmSave = cmdSave.Parameters.Add("@OpType", drTable[AccBillReceipt.OPtype].ToString());
                    // @RecpId is added last, so prmSave is this parameter when it is switched to
                    // Int64 input-output.
                    prmSave = cmdSave.Parameters.Add("@RecpId", Convert.ToInt64(drTable[AccBillReceipt.RecpId]));
                    prmSave.Direction = ParameterDirection.InputOutput;
                    prmSave.DbType = DbType.Int64;
                    cmdSave.ExecuteNonQuery();
                    // A "New" receipt takes its id from the procedure's output value; any other
                    // OpType keeps the header's RecpId column.
                    if (drTable[AccBillReceipt.OPtype].ToString() == "New")
                    {
                        RecpId = Convert.ToInt64(prmSave.Value);
                    }
                    else
                    {
                        RecpId = Convert.ToInt64(drTable[AccBillReceipt.RecpId]);
                    }
                    #endregion
                    #region Save Line Items
                    try
                    {
                        // If the receipt detail table is absent, the NullReferenceException from
                        // .Rows is absorbed below and only the header is saved.
                        if (dsXML.Tables[AccBillReceipt.DtlTableName].Rows.Count != 0)
                        {
                            DataTable dtDetail = dsXML.Tables[AccBillReceipt.DtlTableName];
                            for (iRow = 0; iRow < dtDetail.Rows.Count; iRow++)
                            {
                                cmdSave = new SqlCommand();
                                prmSave = new SqlParameter();
                                cmdSave.Connection = SqlCon;
                                cmdSave.CommandText = "USP_AccBillReceiptDtlSave";
                                cmdSave.CommandType = CommandType.StoredProcedure;
                                cmdSave.Transaction = sqlTran;
                                prmSave = cmdSave.Parameters.Add("@RecpId", RecpId);
                                // Every row repeats the header's ReceiptFrom, just as the payment
                                // rows repeat PaymentTo.
                                prmSave = cmdSave.Parameters.Add("@ReceiptFrom", drTable[AccBillReceipt.ReceiptFrom].ToString());
                                prmSave = cmdSave.Parameters.Add("@BillRefer", dtDetail.Rows[iRow][AccBillReceipt.BillRefer].ToString());
                                prmSave = cmdSave.Parameters.Add("@VoucherId", Convert.ToInt64(dtDetail.Rows[iRow][AccBillReceipt.VoucherId]));
                                prmSave = cmdSave.Parameters.Add("@LedgerId", Convert.ToInt64(dtDetail.Rows[iRow][AccBillReceipt.LedgerId]));
                                prmSave = cmdSave.Parameters.Add("@Particulars", dtDetail.Rows[iRow][AccBillReceipt.Particulars].ToString());
                                prmSave = cmdSave.Parameters.Add("@Amount", Convert.ToDouble(dtDetail.Rows[iRow][AccBillReceipt.Amount]));
                                prmSave = cmdSave.Parameters.Add("@BillType", dtDetail.Rows[iRow][AccBillReceipt.BillType].ToString());
                                // ShipperID must be numeric, since Convert.ToInt64 throws on other
                                // text and that exception is not turned into a returned message.
                                prmSave = cmdSave.Parameters.Add("@ShipperID", Convert.ToInt64(dtDetail.Rows[iRow][AccBillReceipt.ShipperID]));
                                prmSave = cmdSave.Parameters.Add("@OpType", dtDetail.Rows[iRow][AccBillReceipt.OPtype].ToString());
                                cmdSave.ExecuteNonQuery();
                            }
                        }
                    }
                    catch (NullReferenceException)
                    {
                    }
                    #endregion
                }
                // The receipt header and its rows commit as a single unit.
                sqlTran.Commit();
                return Convert.ToString(RecpId);
            }
            catch (SqlException SqlEx)
            {
                if (sqlTran != null) sqlTran.Rollback();
                // After rollback the SQL error text is returned where the receipt id would be.
                return SqlEx.Message;
            }
            finally
            {
                prmSave = null;
                sqlTran = null;
                cmdSave = null;
                // The connection is disposed on every path, after sqlTran has been set to null.
                DisposeConnect();
            }
        }
    }
}
