/*
 * Two web methods each turn an incoming XML document into a DataSet and save one header row and
 * then its detail rows through stored procedures, all inside one transaction on the class's shared
 * SqlCon and sqlTran. MakeConnect must run before the transaction is begun, and the finally block
 * always clears sqlTran and calls DisposeConnect, so each call owns the connection only for its
 * own length. The header procedure either creates an id, returned through an InputOutput
 * parameter, or reuses the id in the row. Every detail row is then written under that id. The
 * caller gets a string: the saved id on success, or the SqlException message after a rollback.
 */
using System;
using System.ComponentModel.Design;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using ASK.TIMMS.CONSTANTS;

namespace CALLAVEL.TARGET.BS.WebService
{
    public partial class TransactionService : System.Web.Services.WebService
    {
        /// <summary>
        /// Expects the header table to have at least one row and uses only Rows[0], so several
        /// headers in one document are never saved. If the DataSet has no tables, nothing runs, the
        /// empty transaction commits and the method returns "0".
        /// </summary>
        [WebMethod(Description = "Cargo PurchaseBill Save")]
        public string CargoPurchaseBillSave(XmlDocument xmlDoc)
        {
            SqlCommand sqlComd = null;
            SqlParameter sqlParam = new SqlParameter();
            DataSet dSet = new DataSet();

            // Holds the header id that links detail rows to their header, and is the value
            // returned on success.
            long PnPurchaseId = 0;
            int CountDtl = 0;

            // Deserialization runs outside the try, so a failure here propagates before any
            // connection is opened.
            dSet = XMLDeSerializer.ConvertToDataSet(xmlDoc);

            try
            {
                MakeConnect();
                // sqlTran is a class field shared with the connection helpers; commands below must
                // be given it explicitly or SqlClient rejects them on a connection with a pending
                // transaction.
                sqlTran = SqlCon.BeginTransaction();

                if (dSet.Tables.Count != 0)
                {
                    DataRow drow = dSet.Tables[PurchaseBillConstants_Cargo.HdrTableName].Rows[0];

                    // For a delete, a DeleteHistoryList record is saved before the header
                    // procedure runs; the header procedure still runs afterwards, with OpType
                    // passed so that it can act on the delete.
                    if (drow["OpType"].ToString() == OpTypeConstants.Delete)
                    {
                        DeleteHistoryList dellist = new DeleteHistoryList();
                        dellist.TransactionId = Convert.ToInt64(drow[PurchaseBillConstants_Cargo.PurchaseId]);
                        dellist.TypeId = 12;
                        dellist.Deletedby = Convert.ToInt64(drow[PurchaseBillConstants_Cargo.modifyBy]);
                        DeleteHistorySave(dellist);
                    }


                    sqlComd = new SqlCommand();
                    sqlParam = new SqlParameter();

                    sqlComd.Connection = SqlCon;
                    sqlComd.CommandText = "USPTblCargoPurchaseHdrSave";
                    sqlComd.CommandType = CommandType.StoredProcedure;
                    sqlComd.Transaction = sqlTran;

                    // Date columns are sent as their ToString text, and amount columns go through
                    // SimulateVal.Val, so the procedure receives whatever text or value those
                    // produce rather than typed DateTime values.
                    sqlParam = sqlComd.Parameters.Add("@PONo", drow[PurchaseBillConstants_Cargo.PONo]);
                    sqlParam = sqlComd.Parameters.Add("@PODate", drow[PurchaseBillConstants_Cargo.PODate].ToString());
                    sqlParam = sqlComd.Parameters.Add("@PurchaseInvNo", drow[PurchaseBillConstants_Cargo.PurchaseInvNo]);
                    sqlParam = sqlComd.Parameters.Add("@PurchaseInvDate", drow[PurchaseBillConstants_Cargo.PurchaseInvDate].ToString());
                    sqlParam = sqlComd.Parameters.Add("@CompanyId", Convert.ToInt32(drow[PurchaseBillConstants_Cargo.CompanyId]));
                    sqlParam = sqlComd.Parameters.Add("@BranchId", Convert.ToInt32(drow[PurchaseBillConstants_Cargo.BranchId]));
                    sqlParam = sqlComd.Parameters.Add("@ShipperId", Convert.ToInt32(drow[PurchaseBillConstants_Cargo.ShipperId]));
                    sqlParam = sqlComd.Parameters.Add("@ShipMode", drow[PurchaseBillConstants_Cargo.ShipMode].ToString());
                    sqlParam = sqlComd.Parameters.Add("@CountryId", Convert.ToInt32(drow[PurchaseBillConstants_Cargo.CountryId]));
                    sqlParam = sqlComd.Parameters.Add("@ShipmentDate", drow[PurchaseBillConstants_Cargo.ShipmentDate].ToString());
                    sqlParam = sqlComd.Parameters.Add("@EstimatedDate", drow[PurchaseBillConstants_Cargo.EstimatedDate].ToString());
                    sqlParam = sqlComd.Parameters.Add("@TotalAmount", SimulateVal.Val(drow[PurchaseBillConstants_Cargo.TotalAmount]));
                    sqlParam = sqlComd.Parameters.Add("@TotalDisc", SimulateVal.Val(drow[PurchaseBillConstants_Cargo.TotalDisc]));
                    sqlParam = sqlComd.Parameters.Add("@TotalDuty", SimulateVal.Val(drow[PurchaseBillConstants_Cargo.TotalDuty]));
                    sqlParam = sqlComd.Parameters.Add("@TotalOtherChrg", SimulateVal.Val(drow[PurchaseBillConstants_Cargo.TotalOtherChrg]));
                    sqlParam = sqlComd.Parameters.Add("@TotalPayable", SimulateVal.Val(drow[PurchaseBillConstants_Cargo.TotalPayable]));
                    sqlParam = sqlComd.Parameters.Add("@DiscPer", SimulateVal.Val(drow[PurchaseBillConstants_Cargo.DiscPer]));
                    sqlParam = sqlComd.Parameters.Add("@DiscAmt", SimulateVal.Val(drow[PurchaseBillConstants_Cargo.DiscAmt]));
                    sqlParam = sqlComd.Parameters.Add("@VATPer", SimulateVal.Val(drow[PurchaseBillConstants_Cargo.VATPer]));
                    sqlParam = sqlComd.Parameters.Add("@VATAmt", SimulateVal.Val(drow[PurchaseBillConstants_Cargo.VATAmt]));
                    sqlParam = sqlComd.Parameters.Add("@OtherChrg", SimulateVal.Val(drow[PurchaseBillConstants_Cargo.OtherChrg]));
                    sqlParam = sqlComd.Parameters.Add("@NetAmt", SimulateVal.Val(drow[PurchaseBillConstants_Cargo.NetAmt]));
                    sqlParam = sqlComd.Parameters.Add("@Remarks", drow[PurchaseBillConstants_Cargo.Remarks].ToString());
                    sqlParam = sqlComd.Parameters.Add("@Financialyear", drow[PurchaseBillConstants_Cargo.Financialyear]);
                    sqlParam = sqlComd.Parameters.Add("@createdBy", Convert.ToInt64(drow[PurchaseBillConstants_Cargo.createdBy]));
                    sqlParam = sqlComd.Parameters.Add("@createdDate", drow[PurchaseBillConstants_Cargo.createdDate].ToString());
                    sqlParam = sqlComd.Parameters.Add("@modifyBy", Convert.ToInt64(drow[PurchaseBillConstants_Cargo.modifyBy]));
                    sqlParam = sqlComd.Parameters.Add("@modifyDate", drow[PurchaseBillConstants_Cargo.modifyDate].ToString());

                    // These Convert calls throw InvalidCastException on DBNull and FormatException
                    // on non-numeric text, so every one of these columns must be present and
                    // filled. Those exceptions are not SqlException, so they pass out of the
                    // method after the finally block runs.
                    sqlParam = sqlComd.Parameters.Add("@ManifestId", Convert.ToInt64(drow[PurchaseBillConstants_Cargo.ManifestId]));
                    sqlParam = sqlComd.Parameters.Add("@ContainerId", Convert.ToInt64(drow[PurchaseBillConstants_Cargo.ContainerId]));
                    sqlParam = sqlComd.Parameters.Add("@ClrRate", Convert.ToDecimal(drow[PurchaseBillConstants_Cargo.ClrRate]));
                    sqlParam = sqlComd.Parameters.Add("@WhRate", Convert.ToDecimal(drow[PurchaseBillConstants_Cargo.WhRate]));
                    sqlParam = sqlComd.Parameters.Add("@SLRate", Convert.ToDecimal(drow[PurchaseBillConstants_Cargo.SLRate]));
                    sqlParam = sqlComd.Parameters.Add("@ClrOthChg", Convert.ToDecimal(drow[PurchaseBillConstants_Cargo.ClrOthChg]));
                    sqlParam = sqlComd.Parameters.Add("@WhOthChg", Convert.ToDecimal(drow[PurchaseBillConstants_Cargo.WhOthChg]));
                    sqlParam = sqlComd.Parameters.Add("@SLOthChg", Convert.ToDecimal(drow[PurchaseBillConstants_Cargo.SLOthChg]));
                    sqlParam = sqlComd.Parameters.Add("@ClrTaxPer", Convert.ToDecimal(drow[PurchaseBillConstants_Cargo.ClrTaxPer]));
                    sqlParam = sqlComd.Parameters.Add("@WhTaxPer", Convert.ToDecimal(drow[PurchaseBillConstants_Cargo.WhTaxPer]));
                    sqlParam = sqlComd.Parameters.Add("@SLTaxPer", Convert.ToDecimal(drow[PurchaseBillConstants_Cargo.SLTaxPer]));
                    sqlParam = sqlComd.Parameters.Add("@ClrTaxAmt", Convert.ToDecimal(drow[PurchaseBillConstants_Cargo.ClrTaxAmt]));
                    sqlParam = sqlComd.Parameters.Add("@WhTaxAmt", Convert.ToDecimal(drow[PurchaseBillConstants_Cargo.WhTaxAmt]));
                    sqlParam = sqlComd.Parameters.Add("@SLTaxAmt", Convert.ToDecimal(drow[PurchaseBillConstants_Cargo.SLTaxAmt]));
                    sqlParam = sqlComd.Parameters.Add("@ClrSplitAmt", Convert.ToDecimal(drow[PurchaseBillConstants_Cargo.ClrSplitAmt]));
                    sqlParam = sqlComd.Parameters.Add("@WhSplitAmt", Convert.ToDecimal(drow[PurchaseBillConstants_Cargo.WhSplitAmt]));
                    sqlParam = sqlComd.Parameters.Add("@SLSplitAmt", Convert.ToDecimal(drow[PurchaseBillConstants_Cargo.SLSplitAmt]));
                    
                    sqlParam = sqlComd.Parameters.Add("@OpType", drow[PurchaseBillConstants_Cargo.OpType].ToString());
                    // Parameters.Add returns the parameter it adds, so sqlParam now refers to
                    // @PurchaseId, and the next two lines make it InputOutput so the procedure can
                    // write back the id it generates.
                    sqlParam = sqlComd.Parameters.Add("@PurchaseId", Convert.ToInt64(drow[PurchaseBillConstants_Cargo.PurchaseId]));
                    sqlParam.Direction = ParameterDirection.InputOutput;
                    sqlParam.DbType = DbType.Int32;

                    sqlComd.ExecuteNonQuery();

                    // Only the literal "New" reads the id back from the procedure. For any other
                    // OpType the row's own PurchaseId is kept. For example, a new bill sent with
                    // PurchaseId 0 for which the procedure assigns 57 returns "57", and an edit of
                    // bill 42 returns "42".
                    if (drow[PurchaseBillConstants_Cargo.OpType].ToString() == "New")
                    {
                        PnPurchaseId = Convert.ToInt64(sqlParam.Value);
                    }
                    else
                    {
                        PnPurchaseId = Convert.ToInt64(drow[PurchaseBillConstants_Cargo.PurchaseId]);
                    }

                    // If the document has no detail table, the Tables lookup by name gives null
                    // and .Rows throws NullReferenceException. The empty catch then lets the
                    // header save still commit. Any rows written before such an exception also
                    // stay in the transaction.
                    try
                    {
                        if (dSet.Tables[PurchaseBillConstants_Cargo.DtlTableName].Rows.Count != 0)
                        {
                            DataTable dTable = dSet.Tables[PurchaseBillConstants_Cargo.DtlTableName];
                            // CountDtl indexes the detail rows in table order, and each row gets a
                            // new command so that parameters do not carry over between rows.
                            for (CountDtl = 0; CountDtl < dTable.Rows.Count; CountDtl++)
                            {
                                sqlComd = new SqlCommand();
                                sqlParam = new SqlParameter();

                                sqlComd.Connection = SqlCon;
                                sqlComd.CommandText = "USPTblCargoPurchaseDtlSave";
                                sqlComd.CommandType = CommandType.StoredProcedure;
                                sqlComd.Transaction = sqlTran;

                                // The header id is narrowed to Int32 here, so Convert throws
                                // OverflowException for ids above 2,147,483,647.
                                sqlParam = sqlComd.Parameters.Add("@PurchaseId", Convert.ToInt32(PnPurchaseId));
                                sqlParam = sqlComd.Parameters.Add("@ShipperId", Convert.ToInt32(dTable.Rows[CountDtl][PurchaseBillConstants_Cargo.ShipperId]));
                                sqlParam = sqlComd.Parameters.Add("@BookOrderId", Convert.ToInt32(dTable.Rows[CountDtl][PurchaseBillConstants_Cargo.BookOrderId]));
                                sqlParam = sqlComd.Parameters.Add("@TotalAmount", SimulateVal.Val(dTable.Rows[CountDtl][PurchaseBillConstants_Cargo.TotalAmount]));
                                sqlParam = sqlComd.Parameters.Add("@Disc", SimulateVal.Val(dTable.Rows[CountDtl][PurchaseBillConstants_Cargo.Disc]));
                                sqlParam = sqlComd.Parameters.Add("@Duty", SimulateVal.Val(dTable.Rows[CountDtl][PurchaseBillConstants_Cargo.Duty]));
                                sqlParam = sqlComd.Parameters.Add("@OtherChrg", SimulateVal.Val(dTable.Rows[CountDtl][PurchaseBillConstants_Cargo.OtherChrg]));
                                sqlParam = sqlComd.Parameters.Add("@PayableAmt", SimulateVal.Val(dTable.Rows[CountDtl][PurchaseBillConstants_Cargo.PayableAmt]));
                                // Each detail row carries its own OpType, independent of the
                                // header's, so within one bill a row can be treated differently
                                // from the header.
                                sqlParam = sqlComd.Parameters.Add("@OpType", dTable.Rows[CountDtl][PurchaseBillConstants_Cargo.OpType].ToString());


                                sqlComd.ExecuteNonQuery();
                            }
                        }
                    }
                    catch (NullReferenceException)
                    {
                    }
                }
                // Commit is reached only when every command succeeded or a NullReferenceException
                // was absorbed above.
                sqlTran.Commit();
                return Convert.ToString(PnPurchaseId);
            }
            catch (SqlException sqlExp)
            {
                // sqlTran is null when the failure happened before BeginTransaction (for example
                // inside MakeConnect), so the rollback is skipped in that case.
                if (sqlTran != null) sqlTran.Rollback();
                // The error text is returned in the same string channel as a successful id, so
                // callers tell the two apart by content.
                return sqlExp.Message;
            }
            finally
            {
                // Resetting the shared sqlTran field lets the next call start with no transaction,
                // which the null check in the catch relies on.
                sqlParam = null;
                sqlTran = null;
                sqlComd = null;
                DisposeConnect();
            }
        }
        /// <summary>
        /// Follows the same header-then-details shape as the purchase bill save, using the bag
        /// number constants and procedures. Only the first header row is saved, and no delete
        /// history is written.
        /// </summary>
        [WebMethod(Description = "Bag Number Save")]
        public string BagNumberSave(XmlDocument xmlDoc)
        {
            SqlCommand sqlComd = null;
            SqlParameter sqlParam = new SqlParameter();
            DataSet dSet = new DataSet();

            // Holds the bag header id passed to each detail row and returned on success; it stays
            // 0 if the DataSet has no tables.
            long PnBagNoID = 0;
            int CountDtl = 0;

            dSet = XMLDeSerializer.ConvertToDataSet(xmlDoc);

            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();

                if (dSet.Tables.Count != 0)
                {
                    sqlComd = new SqlCommand();
                    sqlParam = new SqlParameter();

                    sqlComd.Connection = SqlCon;
                    sqlComd.CommandText = "USP_BagNumberHdrSave";
                    sqlComd.CommandType = CommandType.StoredProcedure;
                    sqlComd.Transaction = sqlTran;

                    // The header row is read after the command is built, so a missing header table
                    // fails here with NullReferenceException. That exception falls outside the
                    // inner catch and leaves the method after the finally block.
                    DataRow drow = dSet.Tables[GenerateBNumberConstants.HdrTableName].Rows[0];

                    sqlParam = sqlComd.Parameters.Add("@BagNo", Convert.ToInt64(drow[GenerateBNumberConstants.BagNo]));
                    sqlParam = sqlComd.Parameters.Add("@BagDate", drow[GenerateBNumberConstants.BagDate].ToString());
                    sqlParam = sqlComd.Parameters.Add("@CompanyID", Convert.ToInt64(drow[GenerateBNumberConstants.CompanyID]));
                    sqlParam = sqlComd.Parameters.Add("@BranchID", Convert.ToInt64(drow[GenerateBNumberConstants.BranchID]));
                    sqlParam = sqlComd.Parameters.Add("@ShipperID", Convert.ToInt64(drow[GenerateBNumberConstants.ShipperID]));
                    sqlParam = sqlComd.Parameters.Add("@ShipType", drow[GenerateBNumberConstants.ShipType].ToString());
                    // Only one audit pair is sent: created-by and created-on for "New",
                    // modified-by and modified-on for every other OpType, so the procedure
                    // receives different parameter sets depending on the operation.
                    if (drow[GenerateBNumberConstants.Optype].ToString() == "New")
                    {
                        sqlParam = sqlComd.Parameters.Add("@CreatedBy", Convert.ToInt64(drow[GenerateBNumberConstants.CreatedBy]));
                        sqlParam = sqlComd.Parameters.Add("@CreatedOn", drow[GenerateBNumberConstants.CreatedOn].ToString());
                    }
                    else
                    {
                        sqlParam = sqlComd.Parameters.Add("@ModifiedBy", Convert.ToInt64(drow[GenerateBNumberConstants.ModifiedBy]));
                        sqlParam = sqlComd.Parameters.Add("@ModifiedOn", drow[GenerateBNumberConstants.ModifiedOn].ToString());
                    }
                    // Financial year is sent as text here, unlike the purchase save, which passes
                    // the raw column value.
                    sqlParam = sqlComd.Parameters.Add("@FinancialYear", drow[GenerateBNumberConstants.FinancialYear].ToString());
                    sqlParam = sqlComd.Parameters.Add("@OpType", drow[GenerateBNumberConstants.Optype].ToString());
                    // This is the last parameter added, so the direction and type set below apply
                    // to @BagNoID, letting the procedure return a new id as a 64-bit value.
                    sqlParam = sqlComd.Parameters.Add("@BagNoID", Convert.ToInt64(drow[GenerateBNumberConstants.BagNoID]));
                    sqlParam.Direction = ParameterDirection.InputOutput;
                    sqlParam.DbType = DbType.Int64;

                    sqlComd.ExecuteNonQuery();

                    // As in the purchase save, the returned value is used only when OpType is
                    // exactly "New". Otherwise the row's BagNoID is trusted, so an edit must send
                    // the existing id.
                    if (drow[GenerateBNumberConstants.Optype].ToString() == "New")
                    {
                        PnBagNoID = Convert.ToInt64(sqlParam.Value);
                    }
                    else
                    {
                        PnBagNoID = Convert.ToInt64(drow[GenerateBNumberConstants.BagNoID]);
                    }

                    // A missing detail table gives null from the Tables lookup; the empty catch
                    // absorbs the resulting NullReferenceException so that a header-only save
                    // still commits.
                    try
                    {
                        if (dSet.Tables[GenerateBNumberConstants.DtlTableName].Rows.Count != 0)
                        {
                            DataTable dTable = dSet.Tables[GenerateBNumberConstants.DtlTableName];
                            for (CountDtl = 0; CountDtl < dTable.Rows.Count; CountDtl++)
                            {
                                sqlComd = new SqlCommand();
                                sqlParam = new SqlParameter();

                                sqlComd.Connection = SqlCon;
                                sqlComd.CommandText = "USP_BagNumberDtlSave";
                                sqlComd.CommandType = CommandType.StoredProcedure;
                                sqlComd.Transaction = sqlTran;

                                // Unlike the purchase save, the id is passed as a long without
                                // narrowing, so bag ids beyond the Int32 range reach the procedure
                                // unchanged.
                                sqlParam = sqlComd.Parameters.Add("@BagNoID", PnBagNoID);
                                sqlParam = sqlComd.Parameters.Add("@BookOrderId", Convert.ToInt64(dTable.Rows[CountDtl][GenerateBNumberConstants.BookOrderId]));
                                sqlParam = sqlComd.Parameters.Add("@BookDtlID", Convert.ToInt64(dTable.Rows[CountDtl][GenerateBNumberConstants.BookDtlID]));
                                // BagDtlID is passed as text rather than a number, so an empty or
                                // DBNull column reaches the procedure as an empty string instead
                                // of throwing here.
                                sqlParam = sqlComd.Parameters.Add("@BagDtlID", dTable.Rows[CountDtl][GenerateBNumberConstants.BagDtlID].ToString());
                                sqlParam = sqlComd.Parameters.Add("@OpType", dTable.Rows[CountDtl][GenerateBNumberConstants.Optype].ToString());
                                sqlComd.ExecuteNonQuery();
                            }
                        }
                    }
                    catch (NullReferenceException)
                    {
                    }
                }
                // All header and detail writes become visible together at this point; until then
                // none of them commit.
                sqlTran.Commit();
                return Convert.ToString(PnBagNoID);
            }
            catch (SqlException sqlExp)
            {
                // Only SqlException is caught here. Conversion errors from the Convert calls leave
                // through the finally block without this rollback and without a returned message.
                if (sqlTran != null) sqlTran.Rollback();
                return sqlExp.Message;
            }
            finally
            {
                // The same cleanup as in the purchase save: the shared transaction field is
                // cleared and the connection is released through DisposeConnect, whether the save
                // succeeded or failed.
                sqlParam = null;
                sqlTran = null;
                sqlComd = null;
                DisposeConnect();
            }
        }

    }
}
