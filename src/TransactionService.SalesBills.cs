/*
 * Saves sales bills and bill receipts, each as a header row plus detail rows, from an XML
 * document. The document is first converted into a DataSet. Both methods open the shared
 * connection, begin the shared sqlTran transaction, and save the header through a stored
 * procedure. The procedure returns a new id, or the caller's id is reused, and every detail row is
 * then written under that id. A SqlException rolls the whole call back and returns its message,
 * while success commits and returns the id as text. The finally block always clears the
 * transaction and releases the connection.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Web;
using System.Web.Services;
using System.Xml;
using ASK.TIMMS.CONSTANTS;



namespace CALLAVEL.TARGET.BS.WebService
{
    #region SalesBill
    public partial class TransactionService : System.Web.Services.WebService
    {
        [WebMethod(Description = "Sales Bill Save")]
        public string SalesBillSave(XmlDocument xmlDoc)
        {

            // oocmd and oparam are reused; each Add reassigns oparam, so after the header block it
            // refers to the last parameter added.
            SqlCommand oocmd = null;
            SqlParameter oparam = new SqlParameter();
            DataSet ods = new DataSet();
            long _lSalesBillId = 0;
            int i = 0;
            int j = 0;
            // Conversion runs before the try, so a failure here occurs before any connection is
            // opened.
            ods = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {

                MakeConnect();
                // The connection must be open before BeginTransaction. sqlTran, the instance
                // member, is shared by the header, detail and delete-history steps of this call.
                sqlTran = SqlCon.BeginTransaction();

                if (ods.Tables.Count != 0)
                {
                    // Only the first header row is read. A missing header table throws
                    // NullReferenceException and an empty one throws IndexOutOfRangeException, and
                    // neither is caught by the SqlException handler.
                    DataRow odr = ods.Tables[SalesBillConstants.HdrTableName].Rows[0];

                    // A delete first records history with the fixed TypeId 1 (CargoQuotaionSave
                    // uses 8), taking the deleting user from modifyBy, and then runs the header
                    // procedure with OpType Delete.
                    if (odr["OpType"].ToString() == OpTypeConstants.Delete)
                    {
                        DeleteHistoryList DHList = new DeleteHistoryList();
                        DHList.TransactionId = Convert.ToInt64(odr[SalesBillConstants.SalesBillId]);
                        DHList.TypeId = 1;
                        DHList.Deletedby = Convert.ToInt64(odr[SalesBillConstants.modifyBy]);
                        DeleteHistorySave(DHList);
                    }

                    oocmd = new SqlCommand();
                    oparam = new SqlParameter();

                    //Header
                    oocmd.Connection = SqlCon;
                    oocmd.CommandText = "USP_SalesBillHdrSave";
                    oocmd.CommandType = CommandType.StoredProcedure;
                    oocmd.Transaction = sqlTran;


                    oparam = oocmd.Parameters.Add("@SalesBillNo", Convert.ToInt64(odr[SalesBillConstants.SalesBillNo]));
                    oparam = oocmd.Parameters.Add("@SalesBillDate", odr[SalesBillConstants.SalesBillDate].ToString());
                    oparam = oocmd.Parameters.Add("@CompanyId", Convert.ToInt64(odr[SalesBillConstants.CompanyId]));
                    oparam = oocmd.Parameters.Add("@CustomerId", Convert.ToInt64(odr[SalesBillConstants.CustomerId]));
                    // BillPeriod passes the raw cell, so DBNull becomes SQL NULL instead of
                    // throwing.
                    oparam = oocmd.Parameters.Add("@BillPeriod", odr[SalesBillConstants.BillPeriod]);
                    oparam = oocmd.Parameters.Add("@FromDate", odr[SalesBillConstants.FromDate].ToString());
                    oparam = oocmd.Parameters.Add("@ToDate", odr[SalesBillConstants.ToDate].ToString());
                    oparam = oocmd.Parameters.Add("@Remarks", odr[SalesBillConstants.Remarks].ToString());
                    oparam = oocmd.Parameters.Add("@Gross", Convert.ToDecimal(odr[SalesBillConstants.Gross]));
                    oparam = oocmd.Parameters.Add("@RemoteAreaCharge", Convert.ToDecimal(odr[SalesBillConstants.RemoteAreaCharge]));
                    oparam = oocmd.Parameters.Add("@CommercialCharge", Convert.ToDecimal(odr[SalesBillConstants.CommercialCharge]));
                    oparam = oocmd.Parameters.Add("@AddcorrectCharge", Convert.ToDecimal(odr[SalesBillConstants.AddcorrectCharge]));
                    oparam = oocmd.Parameters.Add("@FualAmt", Convert.ToDecimal(odr[SalesBillConstants.FualAmt]));
                    oparam = oocmd.Parameters.Add("@SecurityCharge", Convert.ToDecimal(odr[SalesBillConstants.SecurityCharge]));
                    oparam = oocmd.Parameters.Add("@discPer", Convert.ToDecimal(odr[SalesBillConstants.discPer]));
                    oparam = oocmd.Parameters.Add("@DiscAmt", Convert.ToDecimal(odr[SalesBillConstants.DiscAmt]));
                    oparam = oocmd.Parameters.Add("@STaxPer", Convert.ToDecimal(odr[SalesBillConstants.STaxPer]));
                    oparam = oocmd.Parameters.Add("@STaxAmt", Convert.ToDecimal(odr[SalesBillConstants.STaxAmt]));
                    oparam = oocmd.Parameters.Add("@DomesticPer", Convert.ToDecimal(odr[SalesBillConstants.DomesticPer]));
                    oparam = oocmd.Parameters.Add("@DomesticAmt", Convert.ToDecimal(odr[SalesBillConstants.DomesticAmt]));
                    oparam = oocmd.Parameters.Add("@ESSCharge", Convert.ToDecimal(odr[SalesBillConstants.ESSCharge]));
                    oparam = oocmd.Parameters.Add("@NonStandard", Convert.ToDecimal(odr[SalesBillConstants.NonStandard]));
                    oparam = oocmd.Parameters.Add("@netExtraCharges", Convert.ToDecimal(odr[SalesBillConstants.netExtraCharges]));
                    oparam = oocmd.Parameters.Add("@AddCorrectDetail", odr[SalesBillConstants.AddCorrectDetail].ToString());
                    oparam = oocmd.Parameters.Add("@NetAmt", Convert.ToDecimal(odr[SalesBillConstants.NetAmt]));
                    oparam = oocmd.Parameters.Add("@Financialyear", odr[SalesBillConstants.Financialyear]);
                    oparam = oocmd.Parameters.Add("@BranchId", Convert.ToInt64(odr[SalesBillConstants.BranchId]));
                    // The Created pair is sent only when OpType is exactly "New"; otherwise the
                    // modify pair is sent.
                    if (odr[SalesBillConstants.OPtype].ToString() == "New")
                    {
                        oparam = oocmd.Parameters.Add("@createdBy", Convert.ToInt64(odr[SalesBillConstants.createdBy]));
                        oparam = oocmd.Parameters.Add("@createdDate", odr[ShipperPriceHeader.CreatedDate].ToString());
                    }
                    else
                    {
                        oparam = oocmd.Parameters.Add("@modifyBy", Convert.ToInt64(odr[SalesBillConstants.modifyBy]));
                        oparam = oocmd.Parameters.Add("@modifyDate", odr[SalesBillConstants.modifyDate].ToString());
                    }
                    oparam = oocmd.Parameters.Add("@OverWeightAmt", Convert.ToDecimal(odr[SalesBillConstants.OverWeightAmt]));
                    oparam = oocmd.Parameters.Add("@Optype", odr[SalesBillConstants.OPtype].ToString());
                    // SalesBillId must remain the last Add, since the following lines make this
                    // parameter InputOutput Int64 to return the saved id.
                    oparam = oocmd.Parameters.Add("@SalesBillId", Convert.ToInt64(odr[SalesBillConstants.SalesBillId]));
                    oparam.Direction = ParameterDirection.InputOutput;
                    oparam.DbType = DbType.Int64;
                    oocmd.ExecuteNonQuery();

                    // Example: a new bill sent with SalesBillId 0 whose procedure writes 2301
                    // saves every detail under 2301 and returns "2301". An edit or delete keeps
                    // the row's SalesBillId.
                    if (odr[SalesBillConstants.OPtype].ToString() == "New")
                    {
                        _lSalesBillId = Convert.ToInt64(oparam.Value);
                    }
                    else
                    {
                        _lSalesBillId = Convert.ToInt64(odr[SalesBillConstants.SalesBillId]);
                    }

                    // A missing detail table makes Tables[name] null, and the
                    // NullReferenceException is absorbed by the empty catch below, so the header
                    // is committed alone. The same catch also keeps rows already written if such
                    // an exception occurs mid-loop.
                    try
                    {
                        //Detail
                        if (ods.Tables[SalesBillConstants.DtlTableName].Rows.Count != 0)
                        {
                            DataTable odt = ods.Tables[SalesBillConstants.DtlTableName];

                            // One USP_SalesBillDtlSave call per row, each on a new command bound
                            // to the same connection and transaction.
                            for (i = 0; i < odt.Rows.Count; i++)
                            {

                                oocmd = new SqlCommand();
                                oparam = new SqlParameter();
                                oocmd.Connection = SqlCon;
                                oocmd.CommandText = "USP_SalesBillDtlSave";
                                oocmd.CommandType = CommandType.StoredProcedure;
                                oocmd.Transaction = sqlTran;

                                // Every line is tied to the resolved header id rather than to a
                                // value in the detail row.
                                oparam = oocmd.Parameters.Add("@SalesBillId", _lSalesBillId);
                                oparam = oocmd.Parameters.Add("@ShipperId", Convert.ToInt64(odt.Rows[i][SalesBillConstants.ShipperId]));
                                oparam = oocmd.Parameters.Add("@BookOrderId", Convert.ToInt64(odt.Rows[i][SalesBillConstants.BookOrderId]));
                                oparam = oocmd.Parameters.Add("@DtlDate", odt.Rows[i][SalesBillConstants.DtlDate].ToString());
                                oparam = oocmd.Parameters.Add("@AwbNo", odt.Rows[i][SalesBillConstants.AwbNo].ToString());
                                // Several detail numbers are parsed from text, so an empty cell
                                // throws FormatException, which is not handled by the SqlException
                                // catch.
                                oparam = oocmd.Parameters.Add("@CountryId", Convert.ToInt64(odt.Rows[i][SalesBillConstants.CountryId].ToString()));
                                oparam = oocmd.Parameters.Add("@DocType", odt.Rows[i][SalesBillConstants.DocType]);
                                oparam = oocmd.Parameters.Add("@Weight", Convert.ToDouble(odt.Rows[i][SalesBillConstants.Weight].ToString()));
                                oparam = oocmd.Parameters.Add("@Fuelper", Convert.ToDouble(odt.Rows[i][SalesBillConstants.Fualper]));
                                oparam = oocmd.Parameters.Add("@Amount", Convert.ToDouble(odt.Rows[i][SalesBillConstants.Amount].ToString()));
                                oparam = oocmd.Parameters.Add("@ESSAmt", Convert.ToDouble(odt.Rows[i][SalesBillConstants.ESSAmt].ToString()));
                                oparam = oocmd.Parameters.Add("@Fper", Convert.ToDouble(odt.Rows[i][SalesBillConstants.Fper].ToString()));
                                oparam = oocmd.Parameters.Add("@OversizeCharge", Convert.ToDouble(odt.Rows[i][SalesBillConstants.OversizeCharge].ToString()));
                                oparam = oocmd.Parameters.Add("@RemoteCharge", Convert.ToDouble(odt.Rows[i][SalesBillConstants.RemoteCharge].ToString()));
                                oparam = oocmd.Parameters.Add("@Source", odt.Rows[i][SalesBillConstants.Source].ToString());
                                oparam = oocmd.Parameters.Add("@ExtraCharges", Convert.ToDouble(odt.Rows[i][SalesBillConstants.ExtraCharges].ToString()));
                                oparam = oocmd.Parameters.Add("@Noofpkg", Convert.ToInt64(odt.Rows[i][SalesBillConstants.Noofpkg].ToString()));
                                oparam = oocmd.Parameters.Add("@Commercial", Convert.ToDouble(odt.Rows[i][SalesBillConstants.Commercial].ToString()));
                                oparam = oocmd.Parameters.Add("@Security", Convert.ToDouble(odt.Rows[i][SalesBillConstants.Security].ToString()));
                                oparam = oocmd.Parameters.Add("@Correction", Convert.ToDouble(odt.Rows[i][SalesBillConstants.Correction].ToString()));
                                oparam = oocmd.Parameters.Add("@PickupCharges", Convert.ToDouble(odt.Rows[i][SalesBillConstants.PickupCharges].ToString()));
                                oparam = oocmd.Parameters.Add("@OverWeightCharge", Convert.ToDouble(odt.Rows[i][SalesBillConstants.OverWeightCharge].ToString()));
                                // SalesBillDtlId is sent as text without conversion, unlike the
                                // other ids, so the procedure receives a string parameter.
                                oparam = oocmd.Parameters.Add("@SalesBillDtlId", odt.Rows[i][SalesBillConstants.SalesBillDtlId].ToString());
                                // Each row's own OpType lets individual lines be handled
                                // independently of the header operation.
                                oparam = oocmd.Parameters.Add("@OpType", odt.Rows[i][SalesBillConstants.OPtype].ToString());
                                oocmd.ExecuteNonQuery();
                            }//For Loop End
                        }//if Loop End
                    }
                    catch (NullReferenceException)
                    {
                    }
                }
                // Commits the header and all detail rows together. An empty DataSet also reaches
                // here and returns "0".
                sqlTran.Commit();
                return Convert.ToString(_lSalesBillId);
            }

            catch (SqlException ex)
            {
                // Rolls back every write from this call, including the delete-history record, and
                // returns the database message instead of throwing.
                if (sqlTran != null) sqlTran.Rollback();
                return ex.Message;
            }
            finally
            {
                // Resetting sqlTran and calling DisposeConnect runs on every exit, including
                // uncaught exceptions.
                oparam = null;
                sqlTran = null;
                oocmd = null;
                DisposeConnect();
            }

        }
        #endregion :SalesBill


        #region BillReceipt
        [WebMethod(Description = "Bill Receipt Save")]
        public string BillReceiptSave(XmlDocument xmlDoc)
        {

            // Uses the same pattern as SalesBillSave without the delete-history step; a delete is
            // simply the header procedure run with that OpType.
            SqlCommand oocmd = null;
            SqlParameter oparam = new SqlParameter();
            DataSet ods = new DataSet();
            long _lBillReceiptId = 0;
            int i = 0;
            int j = 0;
            // Malformed XML fails here, before the try, so no transaction exists yet.
            ods = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {

                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();

                // No tables means no writes; the empty transaction commits and "0" is returned.
                if (ods.Tables.Count != 0)
                {

                    oocmd = new SqlCommand();
                    oparam = new SqlParameter();

                    //Header
                    oocmd.Connection = SqlCon;
                    oocmd.CommandText = "USP_BillReceiptHdrSave";
                    oocmd.CommandType = CommandType.StoredProcedure;
                    oocmd.Transaction = sqlTran;

                    // Only the first header row is saved. A missing or empty header table raises
                    // an exception the SqlException handler does not catch.
                    DataRow odr = ods.Tables[BillReceiptConstants.HdrTableName].Rows[0];

                    oparam = oocmd.Parameters.Add("@BillReceiptNo", Convert.ToInt64(odr[BillReceiptConstants.BillReceiptNo]));
                    oparam = oocmd.Parameters.Add("@BillReceiptDate", odr[BillReceiptConstants.BillReceiptDate].ToString());
                    oparam = oocmd.Parameters.Add("@CustomerId", Convert.ToInt64(odr[BillReceiptConstants.CustomerId]));
                    oparam = oocmd.Parameters.Add("@BankName", odr[BillReceiptConstants.BankName].ToString());
                    oparam = oocmd.Parameters.Add("@ChequeNo", odr[BillReceiptConstants.ChequeNo].ToString());
                    oparam = oocmd.Parameters.Add("@PayMode", odr[BillReceiptConstants.PayMode].ToString());
                    oparam = oocmd.Parameters.Add("@Amount", Convert.ToDouble(odr[BillReceiptConstants.Amount]));
                    // PDate is sent as text like the other dates, leaving parsing to the
                    // procedure.
                    oparam = oocmd.Parameters.Add("@PDate", odr[BillReceiptConstants.PDate].ToString());
                    oparam = oocmd.Parameters.Add("@PendingAmt", Convert.ToDouble(odr[BillReceiptConstants.PendingAmt]));
                    oparam = oocmd.Parameters.Add("@TotalAmt", Convert.ToDouble(odr[BillReceiptConstants.TotalAmt]));
                    oparam = oocmd.Parameters.Add("@Remarks", odr[BillReceiptConstants.Remarks]);
                    oparam = oocmd.Parameters.Add("@Financialyear", odr[BillReceiptConstants.Financialyear]);
                    // CompanyId and BranchId pass the raw cell, so their SQL type follows the
                    // DataSet column and DBNull becomes NULL.
                    oparam = oocmd.Parameters.Add("@CompanyId", odr[BillReceiptConstants.CompanyId]);
                    oparam = oocmd.Parameters.Add("@BranchId", odr[BillReceiptConstants.BranchId]);
                    // Exactly one audit pair is sent: Created for "New", otherwise
                    // ModifyBy/ModifyDate.
                    if (odr[BillReceiptConstants.OPtype].ToString() == "New")
                    {
                        oparam = oocmd.Parameters.Add("@CreatedBy", Convert.ToInt64(odr[BillReceiptConstants.CreatedBy]));
                        oparam = oocmd.Parameters.Add("@CreatedDate", odr[ShipperPriceHeader.CreatedDate].ToString());
                    }
                    else
                    {
                        oparam = oocmd.Parameters.Add("@ModifyBy", Convert.ToInt64(odr[BillReceiptConstants.ModifyBy]));
                        oparam = oocmd.Parameters.Add("@ModifyDate", odr[BillReceiptConstants.ModifyDate].ToString());
                    }
                    oparam = oocmd.Parameters.Add("@OpType", odr[BillReceiptConstants.OPtype].ToString());
                    // BillReceiptId must be the last parameter added, because the next lines turn
                    // it into the InputOutput Int64 that carries the saved id back.
                    oparam = oocmd.Parameters.Add("@BillReceiptId", Convert.ToInt64(odr[BillReceiptConstants.BillReceiptId]));
                    oparam.Direction = ParameterDirection.InputOutput;
                    oparam.DbType = DbType.Int64;
                    oocmd.ExecuteNonQuery();

                    // Example: a new receipt sent with BillReceiptId 0 whose procedure writes 640
                    // saves its lines under 640 and returns "640". An edit keeps the row's
                    // BillReceiptId.
                    if (odr[BillReceiptConstants.OPtype].ToString() == "New")
                    {
                        _lBillReceiptId = Convert.ToInt64(oparam.Value);
                    }
                    else
                    {
                        _lBillReceiptId = Convert.ToInt64(odr[BillReceiptConstants.BillReceiptId]);
                    }

                    // Without a detail table the NullReferenceException is absorbed below, and the
                    // header is committed with no lines.
                    try
                    {
                        //Detail
                        if (ods.Tables[BillReceiptConstants.DtlTableName].Rows.Count != 0)
                        {
                            DataTable odt = ods.Tables[BillReceiptConstants.DtlTableName];

                            for (i = 0; i < odt.Rows.Count; i++)
                            {

                                oocmd = new SqlCommand();
                                oparam = new SqlParameter();
                                oocmd.Connection = SqlCon;
                                oocmd.CommandText = "USP_BillReceiptDtlSave";
                                oocmd.CommandType = CommandType.StoredProcedure;
                                oocmd.Transaction = sqlTran;

                                // Each line is linked to the header id resolved above.
                                oparam = oocmd.Parameters.Add("@BillReceiptId", _lBillReceiptId);
                                oparam = oocmd.Parameters.Add("@BillNo", Convert.ToInt64(odt.Rows[i][BillReceiptConstants.BillNo]));
                                oparam = oocmd.Parameters.Add("@BillDate", odt.Rows[i][BillReceiptConstants.BillDate].ToString());
                                oparam = oocmd.Parameters.Add("@BillAmount", Convert.ToDouble(odt.Rows[i][BillReceiptConstants.BillAmount]));
                                oparam = oocmd.Parameters.Add("@PaidAmount", Convert.ToDouble(odt.Rows[i][BillReceiptConstants.PaidAmount]));
                                // PayNow is parsed from text, so an empty cell throws
                                // FormatException outside the SqlException handler.
                                oparam = oocmd.Parameters.Add("@PayNow", Convert.ToDouble(odt.Rows[i][BillReceiptConstants.PayNow].ToString()));
                                oparam = oocmd.Parameters.Add("@Balance", Convert.ToDouble(odt.Rows[i][BillReceiptConstants.Balance]));
                                oparam = oocmd.Parameters.Add("@SalesBillId", Convert.ToInt64(odt.Rows[i][BillReceiptConstants.SalesBillId]));
                                // BillReceiptDtlId identifies an existing line, and the row's
                                // OpType tells the procedure what to do with it.
                                oparam = oocmd.Parameters.Add("@BillReceiptDtlId", Convert.ToInt64(odt.Rows[i][BillReceiptConstants.BillReceiptDtlId]));
                                oparam = oocmd.Parameters.Add("@OpType", odt.Rows[i][BillReceiptConstants.OPtype].ToString());
                                oocmd.ExecuteNonQuery();
                            }//For Loop End
                        }//if Loop End
                    }
                    catch (NullReferenceException)
                    {
                    }
                }
                // The header and all lines commit as one unit.
                sqlTran.Commit();
                return Convert.ToString(_lBillReceiptId);
            }

            catch (SqlException ex)
            {
                // A database error in any step undoes the whole receipt and returns the message
                // text.
                if (sqlTran != null) sqlTran.Rollback();
                return ex.Message;
            }
            finally
            {
                // Clearing sqlTran and releasing the connection leaves the shared members ready
                // for the next request.
                oparam = null;
                sqlTran = null;
                oocmd = null;
                DisposeConnect();
            }

        }
        #endregion :BillReceipt
    }
}
