/*
 * Saves a cargo quotation, a bill payment or a credit note from an XML document, each as one
 * header row plus any number of detail rows written through stored procedures. Each web method
 * turns the XML into a DataSet and opens the shared connection. It then runs every write inside
 * one transaction held in the instance members SqlCon and sqlTran. The header procedure runs
 * first, because its saved id is what each detail row is linked to. A SqlException rolls
 * everything back and returns the database message. Success commits and returns the header id as
 * text, so callers get either an id or an error string from the same return value.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Xml.Serialization;
using System.Web.Services;
using System.Xml;
using ASK.TIMMS.CONSTANTS;
using ASK.TIMMS.CONSTANTS.Transaction;
namespace CALLAVEL.TARGET.BS.WebService
{
    public partial class TransactionService : System.Web.Services.WebService
    {
        #region Cargo Quotaion Web Services
        /// <summary>
        /// To Save Header & Detail  Cargo Quotaion Parameters  
        /// </summary>
        [WebMethod(Description = "Cargo Quotation Save ")]
        public string CargoQuotaionSave(XmlDocument xmlDoc)
        {

            // sqlCmd and sqlParam are reused throughout; every Parameters.Add reassigns sqlParam,
            // so after each block it refers to the last parameter added, which the output handling
            // below depends on.
            SqlCommand sqlCmd = null;
            SqlParameter sqlParam = new SqlParameter();
            DataSet dsTransaction = new DataSet();
            Int64 transactionId = 0;
            int intRow = 0;
            // The conversion runs before the try, so an exception here reaches the caller before
            // any connection or transaction exists; tables are then looked up by the names held in
            // CargoQuotationConstant.
            dsTransaction = XMLDeSerializer.ConvertToDataSet(xmlDoc);

            try
            {
                // MakeConnect has to leave SqlCon open before BeginTransaction is called. sqlTran
                // is an instance member, so the header, detail and delete-history steps of one
                // call all share it.
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                // A DataSet with no tables skips every write, commits an empty transaction and
                // returns "0".
                if (dsTransaction.Tables.Count != 0)
                {
                    // Only the first header row is used. A missing header table yields null and
                    // throws NullReferenceException, and an empty one throws
                    // IndexOutOfRangeException. Neither is a SqlException, so both leave through
                    // finally without the Rollback call.
                    DataRow drowTransaction = dsTransaction.Tables[CargoQuotationConstant.HdrTableName].Rows[0];
                    //Cargo Quotation Header
                    if (drowTransaction["OpType"].ToString() == OpTypeConstants.Delete)
                    {
                        DeleteHistoryList dhList = new DeleteHistoryList();

                        dhList.TransactionId = Convert.ToInt64(drowTransaction[CargoQuotationConstant.QuotationId]);
                        // The fixed TypeId here is 8; SalesBillSave passes 1 for its records.
                        dhList.TypeId = 8;
                        // The person deleting is taken from the ModifiedBy column, because a
                        // delete arrives as a modification of an existing quotation.
                        dhList.Deletedby = Convert.ToInt64(drowTransaction[CargoQuotationConstant.ModifiedBy]);

                        DeleteHistorySave(dhList);
                    }
                    sqlCmd = new SqlCommand();
                    sqlParam = new SqlParameter();
                    sqlCmd.Connection = SqlCon;
                    sqlCmd.CommandText = "USP_CargoQuotationHeaderSave";
                    sqlCmd.CommandType = CommandType.StoredProcedure;
                    sqlCmd.Transaction = sqlTran;
                    // Add(name, value) takes the SQL type from the .NET value. Convert.ToInt64
                    // throws on DBNull or non-numeric text, and that FormatException or
                    // InvalidCastException is not handled by the SqlException catch.
                    sqlParam = sqlCmd.Parameters.Add("@QuotationNo", Convert.ToInt64(drowTransaction[CargoQuotationConstant.QuotationNo]));
                    // Dates go to the procedure as text produced by ToString, so the server does
                    // the date parsing.
                    sqlParam = sqlCmd.Parameters.Add("@QuotationDate", drowTransaction[CargoQuotationConstant.QuotationDate].ToString());
                    sqlParam = sqlCmd.Parameters.Add("@CompanyId", Convert.ToInt64(drowTransaction[CargoQuotationConstant.CompanyId]));
                    sqlParam = sqlCmd.Parameters.Add("@BranchId", Convert.ToInt64(drowTransaction[CargoQuotationConstant.BranchId]));
                    sqlParam = sqlCmd.Parameters.Add("@CountryId", Convert.ToInt64(drowTransaction[CargoQuotationConstant.CountryId]));
                    sqlParam = sqlCmd.Parameters.Add("@ShipMode", drowTransaction[CargoQuotationConstant.ShipMode].ToString());
                    // PickupMile is turned into text before parsing, so an empty cell gives
                    // FormatException rather than zero.
                    sqlParam = sqlCmd.Parameters.Add("@Pickup_Miles", Convert.ToDouble(drowTransaction[CargoQuotationConstant.PickupMile].ToString()));
                    sqlParam = sqlCmd.Parameters.Add("@SourceId", Convert.ToInt64(drowTransaction[CargoQuotationConstant.SourceId]));
                    sqlParam = sqlCmd.Parameters.Add("@CustomerId", Convert.ToInt64(drowTransaction[CargoQuotationConstant.CustomerId].ToString()));
                    // Customer and contact fields pass the raw cell object, so a DBNull cell
                    // reaches the procedure as SQL NULL instead of throwing.
                    sqlParam = sqlCmd.Parameters.Add("@CustomerName", drowTransaction[CargoQuotationConstant.CustomerName]);
                    sqlParam = sqlCmd.Parameters.Add("@Exist", drowTransaction[CargoQuotationConstant.Exist]);
                    sqlParam = sqlCmd.Parameters.Add("@Address", drowTransaction[CargoQuotationConstant.Address]);
                    sqlParam = sqlCmd.Parameters.Add("@City", drowTransaction[CargoQuotationConstant.City]);
                    sqlParam = sqlCmd.Parameters.Add("@Email", drowTransaction[CargoQuotationConstant.EMail]);
                    sqlParam = sqlCmd.Parameters.Add("@PhoneNo", drowTransaction[CargoQuotationConstant.PhoneNo]);
                    sqlParam = sqlCmd.Parameters.Add("@TotalBoxes", Convert.ToInt64(drowTransaction[CargoQuotationConstant.TotalBoxes]));
                    sqlParam = sqlCmd.Parameters.Add("@TotalCBM", Convert.ToDouble(drowTransaction[CargoQuotationConstant.TotalCBM]));
                    sqlParam = sqlCmd.Parameters.Add("@Packing_Charges", Convert.ToDouble(drowTransaction[CargoQuotationConstant.Packing_Charge]));
                    sqlParam = sqlCmd.Parameters.Add("@Pickup_BranchId", Convert.ToInt64(drowTransaction[CargoQuotationConstant.Pickup_BranchId]));
                    sqlParam = sqlCmd.Parameters.Add("@TotalWeight", Convert.ToDouble(drowTransaction[CargoQuotationConstant.TotalWeight]));
                    sqlParam = sqlCmd.Parameters.Add("@PickUpCharges", Convert.ToDouble(drowTransaction[CargoQuotationConstant.PickUpCharges]));
                    sqlParam = sqlCmd.Parameters.Add("@TotalAmount", Convert.ToDouble(drowTransaction[CargoQuotationConstant.TotalAmount]));
                    sqlParam = sqlCmd.Parameters.Add("@OtherCharges", Convert.ToDouble(drowTransaction[CargoQuotationConstant.OtherCharges]));
                    sqlParam = sqlCmd.Parameters.Add("@NetAmount", Convert.ToDouble(drowTransaction[CargoQuotationConstant.NetAmount]));

                    // The procedure receives exactly one audit pair: CreatedBy/CreatedDate when
                    // OpType is exactly "New" (case-sensitive), otherwise ModifiedBy/ModifiedDate.
                    if (drowTransaction[CargoQuotationConstant.Optype].ToString() == "New")
                    {
                        sqlParam = sqlCmd.Parameters.Add("@CreatedBy", Convert.ToInt64(drowTransaction[CargoQuotationConstant.CreatedBy]));
                        sqlParam = sqlCmd.Parameters.Add("@CreatedDate", drowTransaction[CargoQuotationConstant.CreatedDate].ToString());
                    }
                    else
                    {
                        sqlParam = sqlCmd.Parameters.Add("@ModifiedBy", Convert.ToInt64(drowTransaction[CargoQuotationConstant.ModifiedBy]));
                        sqlParam = sqlCmd.Parameters.Add("@ModifiedDate", drowTransaction[CargoQuotationConstant.ModifiedDate].ToString());
                    }
                    sqlParam = sqlCmd.Parameters.Add("@FinancialYear", drowTransaction[CargoQuotationConstant.FinancialYear].ToString());
                    sqlParam = sqlCmd.Parameters.Add("@OpType", drowTransaction[CargoQuotationConstant.Optype].ToString());
                    sqlParam = sqlCmd.Parameters.Add("@ShipperId", Convert.ToInt64(drowTransaction[CargoQuotationConstant.ShipperId]));
                    // QuotationId must stay the last parameter added, because the next two lines
                    // change whichever parameter sqlParam refers to.
                    sqlParam = sqlCmd.Parameters.Add("@QuotationId", Convert.ToInt64(drowTransaction[CargoQuotationConstant.QuotationId]));
                    // As InputOutput, the existing id is sent in, and the procedure can write the
                    // id it saved back into the same parameter after ExecuteNonQuery.
                    sqlParam.Direction = ParameterDirection.InputOutput;
                    sqlParam.DbType = DbType.Int64;
                    // A SqlException thrown here jumps to the catch, which rolls back the
                    // delete-history write made earlier in this transaction as well.
                    sqlCmd.ExecuteNonQuery();
                    // For a new quotation the id comes from the output parameter; for edits and
                    // deletes the row's own id is kept. Example: a new row sent with QuotationId 0
                    // whose procedure writes 1045 gives transactionId 1045, every detail is saved
                    // under 1045, and "1045" is returned. An edit of quotation 37 keeps 37.
                    if (drowTransaction[CargoQuotationConstant.Optype].ToString() == "New")
                    {
                        transactionId = Convert.ToInt64(sqlParam.Value);
                    }
                    else
                    {
                        transactionId = Convert.ToInt64(drowTransaction[CargoQuotationConstant.QuotationId]);
                    }
                    //Cargo Quotaion Detail
                    try
                    {
                        // When the XML has no detail table, Tables[name] returns null, and reading
                        // Rows throws NullReferenceException. The empty catch below absorbs it, so
                        // the header is committed with no detail rows. A NullReferenceException
                        // partway through the loop is absorbed the same way, keeping the rows
                        // already written.
                        if (dsTransaction.Tables[CargoQuotationConstant.DtlTableName].Rows.Count != 0)
                        {
                            DataTable dtbl = dsTransaction.Tables[CargoQuotationConstant.DtlTableName];
                            // Each detail row gets its own command on the same connection and
                            // transaction, so all rows commit or roll back together with the
                            // header.
                            for (intRow = 0; intRow < dtbl.Rows.Count; intRow++)
                            {
                                sqlCmd = new SqlCommand();
                                sqlParam = new SqlParameter();
                                sqlCmd.Connection = SqlCon;
                                sqlCmd.CommandText = "USP_CargoQuotationDetailSave";
                                sqlCmd.CommandType = CommandType.StoredProcedure;
                                sqlCmd.Transaction = sqlTran;
                                // Every detail is tied to transactionId, the id resolved above,
                                // not to any id in the detail row, so a new header and its details
                                // are linked in one call.
                                sqlParam = sqlCmd.Parameters.Add("@QuotationId", transactionId);
                                sqlParam = sqlCmd.Parameters.Add("@BoxSelect", dtbl.Rows[intRow][CargoQuotationConstant.BoxSelect].ToString());
                                sqlParam = sqlCmd.Parameters.Add("@CBoxTypeId", Convert.ToInt64(dtbl.Rows[intRow][CargoQuotationConstant.CBoxTypeId]));
                                sqlParam = sqlCmd.Parameters.Add("@CBoxType", dtbl.Rows[intRow][CargoQuotationConstant.CBoxType].ToString());
                                sqlParam = sqlCmd.Parameters.Add("@CBoxSizeId", Convert.ToInt64(dtbl.Rows[intRow][CargoQuotationConstant.CBoxSizeId]));
                                sqlParam = sqlCmd.Parameters.Add("@CBoxSize", dtbl.Rows[intRow][CargoQuotationConstant.CBoxSize].ToString());
                                sqlParam = sqlCmd.Parameters.Add("@CBoxLength", Convert.ToDouble(dtbl.Rows[intRow][CargoQuotationConstant.CBoxLength]));
                                sqlParam = sqlCmd.Parameters.Add("@CBoxWidth", Convert.ToDouble(dtbl.Rows[intRow][CargoQuotationConstant.CBoxWidth]));
                                sqlParam = sqlCmd.Parameters.Add("@CBoxHeight", Convert.ToDouble(dtbl.Rows[intRow][CargoQuotationConstant.CBoxHeight]));
                                // Dimension and GoodDescription pass the raw cell, so DBNull
                                // reaches the procedure as NULL; the numeric fields around them
                                // throw on DBNull instead.
                                sqlParam = sqlCmd.Parameters.Add("@Dimension", dtbl.Rows[intRow][CargoQuotationConstant.Dimension]);
                                sqlParam = sqlCmd.Parameters.Add("@NoOfBox", Convert.ToInt64(dtbl.Rows[intRow][CargoQuotationConstant.NoOfBox]));
                                sqlParam = sqlCmd.Parameters.Add("@CBCm", Convert.ToDouble(dtbl.Rows[intRow][CargoQuotationConstant.CBCm]));
                                sqlParam = sqlCmd.Parameters.Add("@CBM", Convert.ToDouble(dtbl.Rows[intRow][CargoQuotationConstant.CBM]));
                                sqlParam = sqlCmd.Parameters.Add("@ActWeight", Convert.ToDouble(dtbl.Rows[intRow][CargoQuotationConstant.ActWeight]));
                                sqlParam = sqlCmd.Parameters.Add("@BillWeight", Convert.ToDouble(dtbl.Rows[intRow][CargoQuotationConstant.BillWeight]));
                                sqlParam = sqlCmd.Parameters.Add("@RatePer", dtbl.Rows[intRow][CargoQuotationConstant.RatePer].ToString());
                                sqlParam = sqlCmd.Parameters.Add("@Rate", Convert.ToDouble(dtbl.Rows[intRow][CargoQuotationConstant.Rate]));
                                sqlParam = sqlCmd.Parameters.Add("@Amount", Convert.ToDouble(dtbl.Rows[intRow][CargoQuotationConstant.Amount]));
                                sqlParam = sqlCmd.Parameters.Add("@GoodDescription", dtbl.Rows[intRow][CargoQuotationConstant.GoodDescription]);
                                sqlParam = sqlCmd.Parameters.Add("@ShipperRate", Convert.ToDouble(dtbl.Rows[intRow][CargoQuotationConstant.ShipperRate]));
                                sqlParam = sqlCmd.Parameters.Add("@ProfitRate", Convert.ToDouble(dtbl.Rows[intRow][CargoQuotationConstant.ProfitRate]));
                                // Each detail row carries its own OpType, so the procedure can
                                // treat individual lines differently from the header's operation.
                                sqlParam = sqlCmd.Parameters.Add("@OpType", dtbl.Rows[intRow][CargoQuotationConstant.Optype].ToString());
                                sqlCmd.ExecuteNonQuery();
                            }
                        }
                    }
                    catch (NullReferenceException)
                    {

                    }
                }
                // The commit is reached after a full save, after an empty DataSet, and after a
                // missing detail table alike.
                sqlTran.Commit();
                // On success the caller receives the numeric id as text; on a database error it
                // receives the message text, so callers have to tell the two apart themselves.
                return Convert.ToString(transactionId);
            }
            catch (SqlException SqlEx)
            {
                // The null check guards against a failure before the transaction was started. The
                // database message is returned rather than rethrown.
                if (sqlTran != null) sqlTran.Rollback();
                return SqlEx.Message;
            }
            finally
            {
                // sqlTran is reset so a later call on this instance never sees a finished
                // transaction. DisposeConnect runs on every exit path, including exceptions that
                // are not caught.
                sqlParam = null;
                sqlTran = null;
                sqlCmd = null;
                DisposeConnect();
            }
        }
        #endregion Cargo Quotaion Web Services 
        #region Bill PayMent Webservice Method
        /// <summary>
        /// To Save Header & Details From Bill PayMentTable.
        /// </summary>
        /// <param name="xmlDoc">BillPayMents Collection. </param>
        /// <returns>Payment Id, or the database error message.</returns>
        [WebMethod(Description = "Bill PayMent Save")]
        public string BillPayMentSave(XmlDocument xmlDoc)
        {
            // Uses the same transaction pattern as CargoQuotaionSave but has no delete-history
            // step; a delete is just the header procedure run with that OpType.
            SqlCommand sqlCmd = null;
            SqlParameter sqlParam = new SqlParameter();
            DataSet dsTransaction = new DataSet();
            Int64 transactionId = 0;
            int intRow = 0;
            // Conversion happens outside the try, so malformed XML fails before any connection is
            // opened.
            dsTransaction = XMLDeSerializer.ConvertToDataSet(xmlDoc);

            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                // No tables means nothing is written and "0" is returned after an empty commit.
                if (dsTransaction.Tables.Count != 0)
                {
                    //Bill Payment Header.
                    sqlCmd = new SqlCommand();
                    sqlParam = new SqlParameter();
                    sqlCmd.Connection = SqlCon;
                    sqlCmd.CommandText = "USP_BillPaymentHdrSave";
                    sqlCmd.CommandType = CommandType.StoredProcedure;
                    sqlCmd.Transaction = sqlTran;

                    // The header row is read after the command is built. As above, a missing or
                    // empty header table throws an exception that bypasses the SqlException
                    // handler.
                    DataRow drowTransaction = dsTransaction.Tables[BillPayMentConstant.HdrTableName].Rows[0];
                    // PaymentNo and the amount fields are converted strictly, so DBNull or
                    // non-numeric text throws before the procedure runs.
                    sqlParam = sqlCmd.Parameters.Add("@PaymentNo", Convert.ToInt64(drowTransaction[BillPayMentConstant.PaymentNo]));
                    sqlParam = sqlCmd.Parameters.Add("@PaymentDate", drowTransaction[BillPayMentConstant.PaymentDate].ToString());
                    sqlParam = sqlCmd.Parameters.Add("@ShipperId", Convert.ToInt64(drowTransaction[BillPayMentConstant.ShipperId]));
                    sqlParam = sqlCmd.Parameters.Add("@BankName", drowTransaction[BillPayMentConstant.BankName].ToString());
                    sqlParam = sqlCmd.Parameters.Add("@ChequeNo", drowTransaction[BillPayMentConstant.ChequeNo].ToString());
                    sqlParam = sqlCmd.Parameters.Add("@PayMode", drowTransaction[BillPayMentConstant.PayMode].ToString());
                    sqlParam = sqlCmd.Parameters.Add("@TotalAmount", Convert.ToDouble(drowTransaction[BillPayMentConstant.TotalAmount]));
                    sqlParam = sqlCmd.Parameters.Add("@BalanceAmount", Convert.ToDouble(drowTransaction[BillPayMentConstant.BalanceAmount]));
                    // Remarks is passed as the raw cell, so DBNull becomes SQL NULL.
                    sqlParam = sqlCmd.Parameters.Add("@Remarks", drowTransaction[BillPayMentConstant.Remarks]);
                    // Only one audit pair is sent: the Created pair for "New", otherwise the
                    // Modify pair filled from the UpdatedBy and UpdatedDate columns.
                    if (drowTransaction[BillReceiptConstants.OPtype].ToString() == "New")
                    {
                        sqlParam = sqlCmd.Parameters.Add("@CreatedBy", Convert.ToInt64(drowTransaction[BillPayMentConstant.CreatedBy]));
                        sqlParam = sqlCmd.Parameters.Add("@CreatedDate", drowTransaction[BillPayMentConstant.CreatedDate].ToString());
                    }
                    else
                    {
                        sqlParam = sqlCmd.Parameters.Add("@ModifyBy", Convert.ToInt64(drowTransaction[BillPayMentConstant.UpdatedBy]));
                        sqlParam = sqlCmd.Parameters.Add("@ModifyDate", drowTransaction[BillPayMentConstant.UpdatedDate].ToString());
                    }
                    sqlParam = sqlCmd.Parameters.Add("@CompanyId", Convert.ToInt64(drowTransaction[BillPayMentConstant.CompanyId]));
                    sqlParam = sqlCmd.Parameters.Add("@BranchId", Convert.ToInt64(drowTransaction[BillPayMentConstant.BranchId]));
                    sqlParam = sqlCmd.Parameters.Add("@OpType", drowTransaction[BillPayMentConstant.OPtype].ToString());
                    // PaymentID must be the last parameter added, since the following lines make
                    // sqlParam InputOutput Int64 to carry the saved id back.
                    sqlParam = sqlCmd.Parameters.Add("@PaymentID", Convert.ToInt64(drowTransaction[BillPayMentConstant.PaymentID]));
                    sqlParam.Direction = ParameterDirection.InputOutput;
                    sqlParam.DbType = DbType.Int64;
                    sqlCmd.ExecuteNonQuery();
                    // Example: a new payment sent with PaymentID 0 whose procedure writes 512
                    // makes every detail row reference 512, and "512" is returned. An edit keeps
                    // the row's PaymentID.
                    if (drowTransaction[BillPayMentConstant.OPtype].ToString() == "New")
                    {
                        transactionId = Convert.ToInt64(sqlParam.Value);
                    }
                    else
                    {
                        transactionId = Convert.ToInt64(drowTransaction[BillPayMentConstant.PaymentID]);
                    }
                    //Bill Payment  Detail.
                    try
                    {
                        // A missing detail table produces NullReferenceException, which the empty
                        // catch absorbs; the header alone is then committed.
                        if (dsTransaction.Tables[BillPayMentConstant.DtlTableName].Rows.Count != 0)
                        {
                            DataTable dtbl = dsTransaction.Tables[BillPayMentConstant.DtlTableName];
                            // One USP_BillPaymentDtlSave call per detail row, all inside the same
                            // transaction as the header.
                            for (intRow = 0; intRow < dtbl.Rows.Count; intRow++)
                            {
                                sqlCmd = new SqlCommand();
                                sqlParam = new SqlParameter();
                                sqlCmd.Connection = SqlCon;
                                sqlCmd.CommandText = "USP_BillPaymentDtlSave";
                                sqlCmd.CommandType = CommandType.StoredProcedure;
                                sqlCmd.Transaction = sqlTran;
                                // Each row sends its own PaymentDtlID alongside the header's
                                // PaymentID, so the procedure can identify an existing line for
                                // the row's OpType.
                                sqlParam = sqlCmd.Parameters.Add("@PaymentDtlID", Convert.ToInt64(dtbl.Rows[intRow][BillPayMentConstant.PaymentDtlID]));
                                // The header id resolved above links each line to the payment,
                                // whether it was just created or already existed.
                                sqlParam = sqlCmd.Parameters.Add("@PaymentID", transactionId);
                                sqlParam = sqlCmd.Parameters.Add("@PurchaseID", Convert.ToInt64(dtbl.Rows[intRow][BillPayMentConstant.PurchaseID]));
                                sqlParam = sqlCmd.Parameters.Add("@PayAmount", Convert.ToDouble(dtbl.Rows[intRow][BillPayMentConstant.PayAmount]));
                                sqlParam = sqlCmd.Parameters.Add("@PaidAmount", Convert.ToDouble(dtbl.Rows[intRow][BillPayMentConstant.PaidAmount]));
                                sqlParam = sqlCmd.Parameters.Add("@OpType", dtbl.Rows[intRow][BillPayMentConstant.OPtype].ToString());
                                sqlCmd.ExecuteNonQuery();
                            }
                        }
                    }
                    catch (NullReferenceException)
                    {

                    }
                }
                // Commits the header together with all detail rows as one unit.
                sqlTran.Commit();
                return Convert.ToString(transactionId);
            }
            catch (SqlException SqlEx)
            {
                // Any database failure in the header or in any detail row undoes every write from
                // this call.
                if (sqlTran != null) sqlTran.Rollback();
                return SqlEx.Message;
            }
            finally
            {
                // Clearing sqlTran and calling DisposeConnect leaves the shared members ready for
                // the next request.
                sqlParam = null;
                sqlTran = null;
                sqlCmd = null;
                DisposeConnect();
            }
        }
        #endregion Bill PayMent Webservice Method
        #region Credit Note Webservice Method
        /// <summary>
        /// To Save Header & Details From Credit Note Table.
        /// </summary>
        /// <param name="xmlDoc">Credit Note Collection. </param>
        /// <returns>Credit Id, or the database error message.</returns>
        [WebMethod(Description = "Credit Note Save")]
        public string CreditNoteSave(XmlDocument xmlDoc)
        {
            // Uses the same header-then-detail transaction pattern for credit notes. There is no
            // delete-history step.
            SqlCommand sqlCmd = null;
            SqlParameter sqlParam = new SqlParameter();
            DataSet dsTransaction = new DataSet();
            Int64 transactionId = 0;
            int intRow = 0;
            dsTransaction = XMLDeSerializer.ConvertToDataSet(xmlDoc);

            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                // An empty DataSet writes nothing and returns "0".
                if (dsTransaction.Tables.Count != 0)
                {
                    //Credit Note Header.
                    sqlCmd = new SqlCommand();
                    sqlParam = new SqlParameter();
                    sqlCmd.Connection = SqlCon;
                    sqlCmd.CommandText = "USP_CreditNoteHdrSave";
                    sqlCmd.CommandType = CommandType.StoredProcedure;
                    sqlCmd.Transaction = sqlTran;
                    // Only the first header row is read. Its CreditFrom value is reused for every
                    // detail row below.
                    DataRow drowTransaction = dsTransaction.Tables[CreditNoteConstants.HdrTableName].Rows[0];
                    sqlParam = sqlCmd.Parameters.Add("@CreditNo", Convert.ToInt64(drowTransaction[CreditNoteConstants.CreditNo]));
                    sqlParam = sqlCmd.Parameters.Add("@CreditDate", drowTransaction[CreditNoteConstants.CreditDate].ToString());
                    sqlParam = sqlCmd.Parameters.Add("@CustomerId", Convert.ToInt64(drowTransaction[CreditNoteConstants.CustomerId]));
                    sqlParam = sqlCmd.Parameters.Add("@Remarks", drowTransaction[CreditNoteConstants.Remarks].ToString());
                    // Financialyear, CompanyId and BranchId pass the raw cell object without
                    // conversion, so their SQL type follows the DataSet column type, and DBNull
                    // becomes NULL.
                    sqlParam = sqlCmd.Parameters.Add("@Financialyear", drowTransaction[CreditNoteConstants.Financialyear]);
                    sqlParam = sqlCmd.Parameters.Add("@CompanyId", drowTransaction[CreditNoteConstants.CompanyId]);
                    sqlParam = sqlCmd.Parameters.Add("@BranchId", drowTransaction[CreditNoteConstants.BranchId]);
                    // "New" sends the createdBy/createdDate pair, and every other OpType sends
                    // modifyBy/modifyDate.
                    if (drowTransaction[CreditNoteConstants.Optype].ToString() == "New")
                    {
                        sqlParam = sqlCmd.Parameters.Add("@createdBy", Convert.ToInt64(drowTransaction[CreditNoteConstants.createdBy]));
                        sqlParam = sqlCmd.Parameters.Add("@createdDate", drowTransaction[ShipperPriceHeader.CreatedDate].ToString());
                    }
                    else
                    {
                        sqlParam = sqlCmd.Parameters.Add("@modifyBy", Convert.ToInt64(drowTransaction[CreditNoteConstants.modifyBy]));
                        sqlParam = sqlCmd.Parameters.Add("@modifyDate", drowTransaction[CreditNoteConstants.modifyDate].ToString());
                    }
                    sqlParam = sqlCmd.Parameters.Add("@CreditFrom", drowTransaction[CreditNoteConstants.CreditFrom].ToString());
                    sqlParam = sqlCmd.Parameters.Add("@TotalAmount", Convert.ToDouble(drowTransaction[CreditNoteConstants.TotalAmount]));
                    sqlParam = sqlCmd.Parameters.Add("@OpType", drowTransaction[CreditNoteConstants.Optype].ToString());
                    // CreditId is added last on purpose, because the next lines make this
                    // parameter InputOutput so the procedure can return the saved id.
                    sqlParam = sqlCmd.Parameters.Add("@CreditId", Convert.ToInt64(drowTransaction[CreditNoteConstants.CreditId]));
                    sqlParam.Direction = ParameterDirection.InputOutput;
                    sqlParam.DbType = DbType.Int64;
                    sqlCmd.ExecuteNonQuery();
                    // Example: a new credit note sent with CreditId 0 whose procedure writes 88
                    // saves its details under 88 and returns "88". An edit keeps the row's
                    // CreditId.
                    if (drowTransaction[CreditNoteConstants.Optype].ToString() == "New")
                    {
                        transactionId = Convert.ToInt64(sqlParam.Value);
                    }
                    else
                    {
                        transactionId = Convert.ToInt64(drowTransaction[CreditNoteConstants.CreditId]);
                    }
                    //Credit Note Detail.
                    try
                    {
                        // When no detail table is present, the resulting NullReferenceException is
                        // absorbed below and the header alone is committed.
                        if (dsTransaction.Tables[CreditNoteConstants.DtlTableName].Rows.Count != 0)
                        {
                            DataTable dtbl = dsTransaction.Tables[CreditNoteConstants.DtlTableName];
                            for (intRow = 0; intRow < dtbl.Rows.Count; intRow++)
                            {
                                sqlCmd = new SqlCommand();
                                sqlParam = new SqlParameter();
                                sqlCmd.Connection = SqlCon;
                                sqlCmd.CommandText = "USP_CreditDtlSave";
                                sqlCmd.CommandType = CommandType.StoredProcedure;
                                sqlCmd.Transaction = sqlTran;
                                // Details are linked to the resolved header id, not to a value in
                                // the detail row.
                                sqlParam = sqlCmd.Parameters.Add("@CreditId", transactionId);
                                sqlParam = sqlCmd.Parameters.Add("@BillNo", Convert.ToInt64(dtbl.Rows[intRow][CreditNoteConstants.BillNo]));
                                sqlParam = sqlCmd.Parameters.Add("@BillDate", dtbl.Rows[intRow][CreditNoteConstants.BillDate].ToString());
                                sqlParam = sqlCmd.Parameters.Add("@BillAmt", Convert.ToDouble(dtbl.Rows[intRow][CreditNoteConstants.BillAmt]));
                                sqlParam = sqlCmd.Parameters.Add("@PaidAmt", Convert.ToDouble(dtbl.Rows[intRow][CreditNoteConstants.PaidAmt]));
                                // CreditAmt is parsed from text, so an empty cell throws
                                // FormatException, which is not handled here and skips the
                                // Rollback call.
                                sqlParam = sqlCmd.Parameters.Add("@CreditAmt", Convert.ToDouble(dtbl.Rows[intRow][CreditNoteConstants.CreditAmt].ToString()));
                                sqlParam = sqlCmd.Parameters.Add("@SalesBillId", Convert.ToInt64(dtbl.Rows[intRow][CreditNoteConstants.SalesBillId]));
                                sqlParam = sqlCmd.Parameters.Add("@Reason", dtbl.Rows[intRow][CreditNoteConstants.Reason].ToString());
                                // CreditFrom comes from the header row, not the detail row, so all
                                // lines of one credit note carry the same value.
                                sqlParam = sqlCmd.Parameters.Add("@CreditFrom", drowTransaction[CreditNoteConstants.CreditFrom].ToString());
                                // CreditDtlId identifies an existing line; together with the row's
                                // OpType it tells the procedure which line the operation applies
                                // to.
                                sqlParam = sqlCmd.Parameters.Add("@CreditDtlId", Convert.ToInt64(dtbl.Rows[intRow][CreditNoteConstants.CreditDtlId]));
                                sqlParam = sqlCmd.Parameters.Add("@OpType", dtbl.Rows[intRow][CreditNoteConstants.Optype].ToString());
                                sqlCmd.ExecuteNonQuery();
                            }
                        }
                    }
                    catch (NullReferenceException)
                    {

                    }
                }
                // Header and details commit together. Reaching here with no detail table still
                // commits the header.
                sqlTran.Commit();
                return Convert.ToString(transactionId);
            }
            catch (SqlException SqlEx)
            {
                // Database errors are returned as the message text and leave nothing written.
                if (sqlTran != null) sqlTran.Rollback();
                return SqlEx.Message;
            }
            finally
            {
                sqlParam = null;
                sqlTran = null;
                sqlCmd = null;
                DisposeConnect();
            }
        }
        #endregion Credit Note Webservice Method
    }
}
