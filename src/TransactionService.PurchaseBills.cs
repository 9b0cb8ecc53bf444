/*
 * Saves courier and cargo debit notes and purchase bills that arrive at the web service as XML.
 * Each one is written as one header row plus optional detail rows inside a single SQL transaction.
 * Each web method turns the XmlDocument into a DataSet, opens the shared connection through
 * MakeConnect, starts a transaction held in the shared sqlTran field, runs a header stored
 * procedure, then calls a detail procedure once per detail row, and commits. For new records the
 * header call returns the generated id through an InputOutput parameter, and that id is passed to
 * every detail row so they attach to the header. On a SQL error the transaction is rolled back and
 * the error text is returned in place of the id; the finally block always clears sqlTran and calls
 * DisposeConnect.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.Services;
using System.Data.SqlClient;
using System.Management;
using System.Xml;
using System.Xml.Serialization;

using ASK.TIMMS.CONSTANTS;
namespace CALLAVEL.TARGET.BS.WebService
{
    public partial class TransactionService : System.Web.Services.WebService
    {
        #region CourierCargoDebitNote
        /// <summary>
        /// Web method that saves one debit note. On success it returns the debit id as a string; on
        /// a database failure it returns the SqlException message, so callers must tell the two
        /// apart by content. For example, a new note whose procedure hands back id 17 returns "17".
        /// </summary>
        [WebMethod(Description = "Courier and Cargo Debit Note Save")]
        public string CourierCargoDebitNoteSave(XmlDocument xmlDoc)
        {
            SqlCommand sqlCmd = null;
            SqlParameter sqlPar = new SqlParameter();
            DataSet ds = new DataSet();
            long DebitId = 0;
            int i = 0;
            int j = 0;
            // Deserialisation runs before the try block, so malformed XML fails here before any
            // connection or transaction is opened, and its exception is not turned into a returned
            // message.
            ds = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                // MakeConnect must leave SqlCon open, because BeginTransaction needs an open
                // connection; the transaction is stored in the shared sqlTran field so every
                // command below can enlist in it.
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();

                // An empty DataSet skips every procedure call, commits an empty transaction and
                // returns "0".
                if (ds.Tables.Count != 0)
                {
                    sqlCmd = new SqlCommand();
                    sqlPar = new SqlParameter();

                    sqlCmd.Connection = SqlCon;
                    sqlCmd.CommandText = "USP_DebitNoteHdrSave";
                    sqlCmd.CommandType = CommandType.StoredProcedure;
                    sqlCmd.Transaction = sqlTran;

                    // Only the first header row is used and any further header rows are ignored.
                    // If the header table is absent, the DataSet indexer yields null, and the
                    // resulting NullReferenceException is not caught by this method.
                    DataRow dr = ds.Tables[CourierCargoDebitNoteConstants.HdrTableName].Rows[0];

                    // Parameters.Add(name, value) infers each parameter type from the converted
                    // .NET value. Convert.ToInt64 throws on a DBNull or non-numeric cell, and
                    // because that exception is not a SqlException it propagates out of the
                    // method.
                    sqlPar = sqlCmd.Parameters.Add("@DebitNo", Convert.ToInt64(dr[CourierCargoDebitNoteConstants.DebitNo]));
                    sqlPar = sqlCmd.Parameters.Add("@DebitDate", dr[CourierCargoDebitNoteConstants.DebitDate].ToString());
                    sqlPar = sqlCmd.Parameters.Add("@LedgerId", Convert.ToInt64(dr[CourierCargoDebitNoteConstants.LedgerId]));
                    sqlPar = sqlCmd.Parameters.Add("@Remarks", dr[CourierCargoDebitNoteConstants.Remarks].ToString());
                    sqlPar = sqlCmd.Parameters.Add("@Financialyear", dr[CourierCargoDebitNoteConstants.Financialyear]);
                    sqlPar = sqlCmd.Parameters.Add("@CompanyId", dr[CourierCargoDebitNoteConstants.CompanyId]);
                    sqlPar = sqlCmd.Parameters.Add("@BranchId", dr[CourierCargoDebitNoteConstants.BranchId]);

                    // Which audit pair is sent depends on the operation: "New" sends created-by
                    // and created-date, and any other Optype sends modify-by and modify-date, so
                    // the procedure receives exactly one pair per call.
                    if (dr[CourierCargoDebitNoteConstants.Optype].ToString() == "New")
                    {
                        sqlPar = sqlCmd.Parameters.Add("@createdBy", Convert.ToInt64(dr[CourierCargoDebitNoteConstants.createdBy]));
                        sqlPar = sqlCmd.Parameters.Add("@createdDate", dr[CourierCargoDebitNoteConstants.createdDate].ToString());
                    }
                    else
                    {
                        sqlPar = sqlCmd.Parameters.Add("@modifyBy", Convert.ToInt64(dr[CourierCargoDebitNoteConstants.modifyBy]));
                        sqlPar = sqlCmd.Parameters.Add("@modifyDate", dr[CourierCargoDebitNoteConstants.modifyDate].ToString());
                    }
                    sqlPar = sqlCmd.Parameters.Add("@DebitFrom", dr[CourierCargoDebitNoteConstants.DebitFrom].ToString());
                    sqlPar = sqlCmd.Parameters.Add("@TotalAmount", Convert.ToDouble(dr[CourierCargoDebitNoteConstants.TotalAmount]));
                    sqlPar = sqlCmd.Parameters.Add("@OpType", dr[CourierCargoDebitNoteConstants.Optype].ToString());
                    // @DebitId must stay the last parameter added. sqlPar still refers to it after
                    // this line, and the InputOutput direction, the Int64 type set below and the
                    // read of sqlPar.Value after execution all depend on that.
                    sqlPar = sqlCmd.Parameters.Add("@DebitId", Convert.ToInt64(dr[CourierCargoDebitNoteConstants.DebitId]));
                    sqlPar.Direction = ParameterDirection.InputOutput;
                    sqlPar.DbType = DbType.Int64;

                    sqlCmd.ExecuteNonQuery();

                    // For "New" the id comes from the procedure's output, for example an input of
                    // 0 coming back as 17. For any other operation the id already in the header
                    // row is reused and the output value is not consulted.
                    if (dr[CourierCargoDebitNoteConstants.Optype].ToString() == "New")
                    {
                        DebitId = Convert.ToInt64(sqlPar.Value);
                    }
                    else
                    {
                        DebitId = Convert.ToInt64(dr[CourierCargoDebitNoteConstants.DebitId]);
                    }
                    // The inner try catches only NullReferenceException, which is what a DataSet
                    // with no detail table produces at the Rows lookup; in that case just the
                    // header is saved and committed.
                    try
                    {
                        if (ds.Tables[CourierCargoDebitNoteConstants.DtlTableName].Rows.Count != 0)
                        {
                            DataTable dt = ds.Tables[CourierCargoDebitNoteConstants.DtlTableName];
                            // Each detail row gets a fresh command on the same connection and
                            // transaction, so a SQL failure on any row rolls back the header and
                            // all earlier rows together.
                            for (j = 0; j < dt.Rows.Count; j++)
                            {
                                sqlCmd = new SqlCommand();
                                sqlPar = new SqlParameter();

                                sqlCmd.Connection = SqlCon;
                                sqlCmd.CommandText = "USP_DebitDtlSave";
                                sqlCmd.CommandType = CommandType.StoredProcedure;
                                sqlCmd.Transaction = sqlTran;

                                // Every detail row is linked to the header through the DebitId
                                // resolved above, not through any id carried in the detail row
                                // itself.
                                sqlPar = sqlCmd.Parameters.Add("@DebitId", DebitId);
                                sqlPar = sqlCmd.Parameters.Add("@BillNo", Convert.ToInt64(dt.Rows[j][CourierCargoDebitNoteConstants.BillNo]));
                                sqlPar = sqlCmd.Parameters.Add("@BillDate",dt.Rows[j][CourierCargoDebitNoteConstants.BillDate].ToString());
                                sqlPar = sqlCmd.Parameters.Add("@BillAmt", Convert.ToDouble(dt.Rows[j][CourierCargoDebitNoteConstants.BillAmt]));
                                sqlPar = sqlCmd.Parameters.Add("@PaidAmt", Convert.ToDouble(dt.Rows[j][CourierCargoDebitNoteConstants.PaidAmt]));
                                sqlPar = sqlCmd.Parameters.Add("@DebitAmt", Convert.ToDouble(dt.Rows[j][CourierCargoDebitNoteConstants.DebitAmt].ToString()));
                                sqlPar = sqlCmd.Parameters.Add("@PurchaseBillId", Convert.ToInt64(dt.Rows[j][CourierCargoDebitNoteConstants.PurchaseBillId]));
                                sqlPar = sqlCmd.Parameters.Add("@Reason", dt.Rows[j][CourierCargoDebitNoteConstants.Reason].ToString());
                                // DebitFrom is read from the header row dr, so every detail row
                                // carries the header's value.
                                sqlPar = sqlCmd.Parameters.Add("@DebitFrom", dr[CourierCargoDebitNoteConstants.DebitFrom].ToString());
                                sqlPar = sqlCmd.Parameters.Add("@DebitDtlId", Convert.ToInt64(dt.Rows[j][CourierCargoDebitNoteConstants.DebitDtlId]));
                                // The procedure receives a per-row OpType taken from the detail
                                // row, independent of the header's Optype.
                                sqlPar = sqlCmd.Parameters.Add("@OpType", dt.Rows[j][CourierCargoDebitNoteConstants.Optype].ToString());
                                sqlCmd.ExecuteNonQuery();

                            }
                        }
                    }
                    catch (NullReferenceException) { }
                }
                // Commit is reached only after the header call and every detail call have
                // succeeded; the id is then returned as its decimal string.
                sqlTran.Commit();
                return Convert.ToString(DebitId);
            }
            catch (SqlException ex)
            {
                // Only SqlException reaches this handler. It undoes everything written in this
                // call and returns the message text instead of an id.
                if (sqlTran != null) sqlTran.Rollback();
                return ex.Message;
            }
            finally
            {
                // Runs on success and failure alike. Clearing the shared sqlTran field keeps a
                // later call from finding this finished transaction, and DisposeConnect is then
                // called on the shared connection.
                sqlPar = null;
                sqlTran = null;
                sqlCmd = null;
                DisposeConnect();

            }
        }
        #endregion

        #region PurchaseBill
         /// <summary>
         /// Web method that saves one purchase bill using the same header-then-details flow as the
         /// debit note save. It returns the purchase id as a string, or the SqlException message on
         /// a database failure. A Delete operation also records a delete-history entry before the
         /// header procedure runs.
         /// </summary>
         [WebMethod(Description = "Purchase Bill Save")]
        public string PurchaseBillSave(XmlDocument xmlDoc)
        {
            SqlCommand sqlCmd = null;
            SqlParameter sqlPar = new SqlParameter();
            DataSet ds = new DataSet();
            long PurchaseId = 0;
            int i = 0;
            int j = 0;
            // As in the debit note save, deserialisation happens outside the try block, so its
            // failures propagate unchanged and no connection is opened.
            ds = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                
                MakeConnect();
                // The transaction goes into the shared sqlTran field so the header and detail
                // commands below all enlist in it.
                sqlTran = SqlCon.BeginTransaction();

                if (ds.Tables.Count != 0)
                {
               

                    // Only the first header row is read; a missing header table gives a
                    // NullReferenceException that this method does not catch.
                    DataRow dr = ds.Tables[PurchaseBillConstants.HdrTableName].Rows[0];
                    // When the header's OpType equals OpTypeConstants.Delete, a DeleteHistoryList
                    // entry is built from the bill's PurchaseId and the modifyBy user and passed
                    // to DeleteHistorySave. The header procedure is still called afterwards with
                    // the same OpType.
                    if (dr["OpType"].ToString() == OpTypeConstants.Delete)
                    {
                        DeleteHistoryList delete = new DeleteHistoryList();
                        delete.TransactionId = Convert.ToInt64(dr[PurchaseBillConstants.PurchaseId]);
                        // TypeId is the fixed value 5 in every delete-history entry this method
                        // writes.
                        delete.TypeId = 5;
                        delete.Deletedby = Convert.ToInt64(dr[PurchaseBillConstants.modifyBy]);
                        DeleteHistorySave(delete);                        
                    }
                    sqlCmd = new SqlCommand();
                    sqlPar = new SqlParameter();

                    sqlCmd.Connection = SqlCon;
                    sqlCmd.CommandText = "USP_PurchaseBillHdrSave";
                    sqlCmd.CommandType = CommandType.StoredProcedure;
                    sqlCmd.Transaction = sqlTran;
                                  

                    // PurchaseInvNo is passed without conversion, so its parameter type is
                    // inferred from whatever the DataSet column holds. The money, rate and
                    // percentage fields below are converted to decimal, which throws on DBNull or
                    // non-numeric text.
                    sqlPar = sqlCmd.Parameters.Add("@PurchaseInvNo", dr[PurchaseBillConstants.PurchaseInvNo]);
                    sqlPar = sqlCmd.Parameters.Add("@PurchaseInvDate", dr[PurchaseBillConstants.PurchaseInvDate].ToString());
                    sqlPar = sqlCmd.Parameters.Add("@PONo", Convert.ToInt64(dr[PurchaseBillConstants.PONo]));
                    sqlPar = sqlCmd.Parameters.Add("@PODate", dr[PurchaseBillConstants.PODate].ToString());
                    sqlPar = sqlCmd.Parameters.Add("@CompanyId", Convert.ToInt64(dr[PurchaseBillConstants.CompanyId]));
                    sqlPar = sqlCmd.Parameters.Add("@ShipperId", Convert.ToInt64(dr[PurchaseBillConstants.ShipperId]));
                    sqlPar = sqlCmd.Parameters.Add("@BillPeriod", dr[PurchaseBillConstants.BillPeriod]);
                    sqlPar = sqlCmd.Parameters.Add("@FromDate", dr[PurchaseBillConstants.FromDate].ToString());
                    sqlPar = sqlCmd.Parameters.Add("@ToDate", dr[PurchaseBillConstants.ToDate].ToString());
                    sqlPar = sqlCmd.Parameters.Add("@Remarks", dr[PurchaseBillConstants.Remarks].ToString());
                    sqlPar = sqlCmd.Parameters.Add("@Gross", Convert.ToDecimal(dr[PurchaseBillConstants.Gross]));
                    sqlPar = sqlCmd.Parameters.Add("@RemoteAreaCharge", Convert.ToDecimal(dr[PurchaseBillConstants.RemoteAreaCharge]));
                    sqlPar = sqlCmd.Parameters.Add("@CommercialCharge", Convert.ToDecimal(dr[PurchaseBillConstants.CommercialCharge]));
                    sqlPar = sqlCmd.Parameters.Add("@AddcorrectCharge", Convert.ToDecimal(dr[PurchaseBillConstants.AddcorrectCharge]));
                    sqlPar = sqlCmd.Parameters.Add("@FualAmt", Convert.ToDecimal(dr[PurchaseBillConstants.FualAmt]));
                    sqlPar = sqlCmd.Parameters.Add("@SecurityCharge", Convert.ToDecimal(dr[PurchaseBillConstants.SecurityCharge]));
                    sqlPar = sqlCmd.Parameters.Add("@discPer", Convert.ToDecimal(dr[PurchaseBillConstants.discPer]));
                    sqlPar = sqlCmd.Parameters.Add("@DiscAmt", Convert.ToDecimal(dr[PurchaseBillConstants.DiscAmt]));
                    sqlPar = sqlCmd.Parameters.Add("@STaxPer", Convert.ToDecimal(dr[PurchaseBillConstants.STaxPer]));
                    sqlPar = sqlCmd.Parameters.Add("@STaxAmt", Convert.ToDecimal(dr[PurchaseBillConstants.STaxAmt]));
                    sqlPar = sqlCmd.Parameters.Add("@DomesticPer", Convert.ToDecimal(dr[PurchaseBillConstants.DomesticPer]));
                    sqlPar = sqlCmd.Parameters.Add("@DomesticAmt", Convert.ToDecimal(dr[PurchaseBillConstants.DomesticAmt]));
                    sqlPar = sqlCmd.Parameters.Add("@ESSCharge", Convert.ToDecimal(dr[PurchaseBillConstants.ESSCharge]));
                    sqlPar = sqlCmd.Parameters.Add("@NonStandard", Convert.ToDecimal(dr[PurchaseBillConstants.NonStandard]));
                    sqlPar = sqlCmd.Parameters.Add("@netExtraCharges", Convert.ToDecimal(dr[PurchaseBillConstants.netExtraCharges]));
                    sqlPar = sqlCmd.Parameters.Add("@BranchId", Convert.ToInt64(dr[PurchaseBillConstants.BranchId]));
                    sqlPar = sqlCmd.Parameters.Add("@AddCorrectDetail", dr[PurchaseBillConstants.AddCorrectDetail].ToString());
                    sqlPar = sqlCmd.Parameters.Add("@NetAmt", Convert.ToDecimal(dr[PurchaseBillConstants.NetAmt]));
                    sqlPar = sqlCmd.Parameters.Add("@Financialyear", dr[PurchaseBillConstants.Financialyear]);
                    // New records send the creator fields; every other operation, including
                    // Delete, sends the modifier fields.
                    if (dr[SalesBillConstants.OPtype].ToString() == "New")
                    {
                        sqlPar = sqlCmd.Parameters.Add("@createdBy", Convert.ToInt64(dr[PurchaseBillConstants.createdBy]));
                        sqlPar = sqlCmd.Parameters.Add("@createdDate", dr[PurchaseBillConstants.createdDate].ToString());
                    }
                    else
                    {
                        sqlPar = sqlCmd.Parameters.Add("@modifyBy", Convert.ToInt64(dr[PurchaseBillConstants.modifyBy]));
                        sqlPar = sqlCmd.Parameters.Add("@modifyDate", dr[PurchaseBillConstants.modifyDate].ToString());
                    }
                    sqlPar = sqlCmd.Parameters.Add("@ManifestId", Convert.ToInt64(dr[PurchaseBillConstants.ManifestId]));
                    sqlPar = sqlCmd.Parameters.Add("@ZoneId", Convert.ToInt64(dr[PurchaseBillConstants.ZoneId]));
                    sqlPar = sqlCmd.Parameters.Add("@TotActWt",Convert.ToDecimal(dr[PurchaseBillConstants.TotActWt]));
                    sqlPar = sqlCmd.Parameters.Add("@ClrRate", Convert.ToDecimal(dr[PurchaseBillConstants.ClrRate]));
                    sqlPar = sqlCmd.Parameters.Add("@ScnRate", Convert.ToDecimal(dr[PurchaseBillConstants.ScnRate]));
                    sqlPar = sqlCmd.Parameters.Add("@AirRate", Convert.ToDecimal(dr[PurchaseBillConstants.AirRate]));
                    sqlPar = sqlCmd.Parameters.Add("@DelRate", Convert.ToDecimal(dr[PurchaseBillConstants.DelRate]));
                    sqlPar = sqlCmd.Parameters.Add("@ClrOthChg", Convert.ToDecimal(dr[PurchaseBillConstants.ClrOthChg]));
                    sqlPar = sqlCmd.Parameters.Add("@ScnOthChg", Convert.ToDecimal(dr[PurchaseBillConstants.ScnOthChg]));
                    sqlPar = sqlCmd.Parameters.Add("@AirOthChg", Convert.ToDecimal(dr[PurchaseBillConstants.AirOthChg]));
                    sqlPar = sqlCmd.Parameters.Add("@DelOthChg", Convert.ToDecimal(dr[PurchaseBillConstants.DelOthChg]));
                    sqlPar = sqlCmd.Parameters.Add("@ClrTaxPer", Convert.ToDecimal(dr[PurchaseBillConstants.ClrTaxPer]));
                    sqlPar = sqlCmd.Parameters.Add("@ScnTaxPer", Convert.ToDecimal(dr[PurchaseBillConstants.ScnTaxPer]));
                    sqlPar = sqlCmd.Parameters.Add("@AirTaxPer", Convert.ToDecimal(dr[PurchaseBillConstants.AirTaxPer]));
                    sqlPar = sqlCmd.Parameters.Add("@DelTaxPer", Convert.ToDecimal(dr[PurchaseBillConstants.DelTaxPer]));
                    sqlPar = sqlCmd.Parameters.Add("@ClrTaxAmt", Convert.ToDecimal(dr[PurchaseBillConstants.ClrTaxAmt]));
                    sqlPar = sqlCmd.Parameters.Add("@ScnTaxAmt", Convert.ToDecimal(dr[PurchaseBillConstants.ScnTaxAmt]));
                    sqlPar = sqlCmd.Parameters.Add("@AirTaxAmt", Convert.ToDecimal(dr[PurchaseBillConstants.AirTaxAmt]));
                    sqlPar = sqlCmd.Parameters.Add("@DelTaxAmt",Convert.ToDecimal(dr[PurchaseBillConstants.DelTaxAmt]));
                    sqlPar = sqlCmd.Parameters.Add("@ClrSplitAmt", Convert.ToDecimal(dr[PurchaseBillConstants.ClrSplitAmt]));
                    sqlPar = sqlCmd.Parameters.Add("@ScnSplitAmt", Convert.ToDecimal(dr[PurchaseBillConstants.ScnSplitAmt]));
                    sqlPar = sqlCmd.Parameters.Add("@AirSplitAmt", Convert.ToDecimal(dr[PurchaseBillConstants.AirSplitAmt]));
                    sqlPar = sqlCmd.Parameters.Add("@DelSplitAmt", Convert.ToDecimal(dr[PurchaseBillConstants.DelSplitAmt]));
                    sqlPar = sqlCmd.Parameters.Add("@TotOverWtAmt", Convert.ToDecimal(dr[PurchaseBillConstants.TotOverWtAmt]));
                    sqlPar = sqlCmd.Parameters.Add("@Optype", dr[PurchaseBillConstants.OPtype].ToString());
                    // @PurchaseId is added last so sqlPar refers to it for the InputOutput setup
                    // below and for reading the generated id after execution.
                    sqlPar = sqlCmd.Parameters.Add("@PurchaseId", Convert.ToInt64(dr[PurchaseBillConstants.PurchaseId]));
                    sqlPar.Direction = ParameterDirection.InputOutput;
                    sqlPar.DbType = DbType.Int64;

                    sqlCmd.ExecuteNonQuery();
                    // A new bill takes the id produced by the procedure; an edit or delete reuses
                    // the PurchaseId from the header row. For example, a new bill sent with
                    // PurchaseId 0 that comes back as 42 makes every detail row below carry 42.
                    if (dr[PurchaseBillConstants.OPtype].ToString() == "New")
                    {
                        PurchaseId = Convert.ToInt64(sqlPar.Value);
                    }
                    else
                    {
                        PurchaseId = Convert.ToInt64(dr[PurchaseBillConstants.PurchaseId]);
                    }
                    // A missing detail table surfaces as a NullReferenceException on the Rows
                    // lookup and is swallowed here, leaving only the header call in the
                    // transaction.
                    try
                    {
                        if (ds.Tables[PurchaseBillConstants.DtlTableName].Rows.Count != 0)
                        {
                            DataTable dt = ds.Tables[PurchaseBillConstants.DtlTableName];
                            // Calls USP_PurchaseBillDtlSave once per detail row; all calls share
                            // the transaction and are linked to the header through PurchaseId.
                            for (j = 0; j < dt.Rows.Count; j++)
                            {
                                sqlCmd = new SqlCommand();
                                sqlPar = new SqlParameter();

                                sqlCmd.Connection = SqlCon;
                                sqlCmd.CommandText = "USP_PurchaseBillDtlSave";
                                sqlCmd.CommandType = CommandType.StoredProcedure;
                                sqlCmd.Transaction = sqlTran;

                                sqlPar = sqlCmd.Parameters.Add("@PurchaseId", PurchaseId);
                                // ShipperId is read from each detail row, so a detail row may
                                // carry a different shipper than the header.
                                sqlPar = sqlCmd.Parameters.Add("@ShipperId", Convert.ToInt64(dt.Rows[j][PurchaseBillConstants.ShipperId]));
                                sqlPar = sqlCmd.Parameters.Add("@BookOrderId", Convert.ToInt64(dt.Rows[j][PurchaseBillConstants.BookOrderId]));
                                sqlPar = sqlCmd.Parameters.Add("@DtlDate", dt.Rows[j][PurchaseBillConstants.DtlDate].ToString());
                                sqlPar = sqlCmd.Parameters.Add("@AwbNo", dt.Rows[j][PurchaseBillConstants.AwbNo].ToString());
                                // Most numeric detail fields are converted from their string form,
                                // so Convert parses them with the current culture, and an empty
                                // cell throws FormatException rather than a SqlException.
                                sqlPar = sqlCmd.Parameters.Add("@CountryId", Convert.ToInt64(dt.Rows[j][PurchaseBillConstants.CountryId].ToString()));
                                sqlPar = sqlCmd.Parameters.Add("@DocType", dt.Rows[j][PurchaseBillConstants.DocType]);
                                sqlPar = sqlCmd.Parameters.Add("@Weight", Convert.ToDouble(dt.Rows[j][PurchaseBillConstants.Weight].ToString()));
                                // The @Fuelper parameter is filled from the Fualper column.
                                sqlPar = sqlCmd.Parameters.Add("@Fuelper", Convert.ToDouble(dt.Rows[j][PurchaseBillConstants.Fualper]));
                                sqlPar = sqlCmd.Parameters.Add("@Amount", Convert.ToDouble(dt.Rows[j][PurchaseBillConstants.Amount].ToString()));
                                sqlPar = sqlCmd.Parameters.Add("@ESSAmt", Convert.ToDouble(dt.Rows[j][PurchaseBillConstants.ESSAmt].ToString()));
                                sqlPar = sqlCmd.Parameters.Add("@Fper", Convert.ToDouble(dt.Rows[j][PurchaseBillConstants.Fper].ToString()));
                                sqlPar = sqlCmd.Parameters.Add("@OversizeCharge", Convert.ToDouble(dt.Rows[j][PurchaseBillConstants.OversizeCharge].ToString()));
                                sqlPar = sqlCmd.Parameters.Add("@RemoteCharge", Convert.ToDouble(dt.Rows[j][PurchaseBillConstants.RemoteCharge].ToString()));
                                sqlPar = sqlCmd.Parameters.Add("@Source", dt.Rows[j][PurchaseBillConstants.Source].ToString());
                                sqlPar = sqlCmd.Parameters.Add("@ExtraCharges", Convert.ToDouble(dt.Rows[j][PurchaseBillConstants.ExtraCharges].ToString()));
                                sqlPar = sqlCmd.Parameters.Add("@Noofpkg", Convert.ToInt64(dt.Rows[j][PurchaseBillConstants.Noofpkg].ToString()));
                                sqlPar = sqlCmd.Parameters.Add("@Commercial", Convert.ToDouble(dt.Rows[j][PurchaseBillConstants.CommercialChrg].ToString()));
                                sqlPar = sqlCmd.Parameters.Add("@Security", Convert.ToDouble(dt.Rows[j][PurchaseBillConstants.SecurityChrg].ToString()));
                                sqlPar = sqlCmd.Parameters.Add("@Correction", Convert.ToDouble(dt.Rows[j][PurchaseBillConstants.CorrectionChrg].ToString()));
                                sqlPar = sqlCmd.Parameters.Add("@DisAmt", Convert.ToDouble(dt.Rows[j][PurchaseBillConstants.DisAmt].ToString()));
                                sqlPar = sqlCmd.Parameters.Add("@OverWtChg", Convert.ToDouble(dt.Rows[j][PurchaseBillConstants.OverWtChg].ToString()));                                
                                // PurchaseDtlId is sent as text, leaving its conversion to SQL
                                // Server.
                                sqlPar = sqlCmd.Parameters.Add("@PurchaseDtlId", dt.Rows[j][PurchaseBillConstants.PurchaseDtlId].ToString());                                
                                // Each detail row supplies its own OPtype, independent of the
                                // header's.
                                sqlPar = sqlCmd.Parameters.Add("@OpType", dt.Rows[j][PurchaseBillConstants.OPtype].ToString());
                                sqlCmd.ExecuteNonQuery();

                            }
                        }
                    }
                    catch (NullReferenceException) { }
                }
                // Commit is reached only after the optional delete-history call, the header call
                // and every detail call have completed without a SqlException.
                sqlTran.Commit();
                return Convert.ToString(PurchaseId);
            }
            catch (SqlException ex)
            {
                // Rolls back the header and any detail rows written in this call, then returns the
                // SQL error text in place of an id.
                if (sqlTran != null) sqlTran.Rollback();
                return ex.Message;
            }
            finally
            {
                // Runs on success and failure alike, clearing the shared sqlTran field before
                // DisposeConnect is called on the shared connection.
                sqlPar = null;
                sqlTran = null;
                sqlCmd = null;
                DisposeConnect();

            }
        }
        #endregion
    }
}
