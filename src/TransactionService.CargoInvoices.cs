/*
 * Saves a currency transfer, a cargo custom invoice and a cargo sales bill, each from an XML
 * document that XMLDeSerializer turns into a DataSet. All three follow one path: MakeConnect, a
 * transaction kept in the class's sqlTran field and a header stored procedure whose final
 * InputOutput parameter yields the record id. Detail procedures keyed by that id follow, then a
 * commit. Transfers and sales bills first write a delete-history entry when the header OpType
 * equals OpTypeConstants.Delete. Each method returns the id as a string, or the SqlException
 * message after rollback; finally always clears sqlTran and calls DisposeConnect.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.Services;
using System.Data.SqlClient;
using System.Xml;

using ASK.TIMMS.CONSTANTS;

namespace CALLAVEL.TARGET.BS.WebService
{
    public partial class TransactionService : System.Web.Services.WebService
    {
        #region Currency Transfer
        //============Currency Transfer Save==============//
        [WebMethod(Description = "Currency Transfer Save")]
        public string CurrencyTransferSave(XmlDocument xmlDoc)
        {
            // Saves a transfer header and its currency lines in one transaction, returning the
            // transfer id or the SQL error message. If the DataSet has no tables, nothing runs and
            // "0" is returned after an empty commit.
            SqlCommand sqlCommand = null;
            SqlParameter pm = new SqlParameter();
            DataSet ds = new DataSet();
            Int64 retTransferId = 0;
            int loop = 0;
            int i = 0;

            // Conversion happens before the try block, so a document that cannot be converted
            // fails without opening a connection.
            ds = XMLDeSerializer.ConvertToDataSet(xmlDoc);

            try
            {
                MakeConnect();
                // Every command in this method must be given sqlTran, because the connection now
                // holds an open local transaction.
                sqlTran = SqlCon.BeginTransaction();

                if (ds.Tables.Count > 0)
                {
                    // Only the first header row is used. A missing header table ends in a
                    // NullReferenceException that is not caught by the SqlException handler.
                    DataRow dr = ds.Tables[CurrencyTransferConstants.HdrTableName].Rows[0];

                    // A delete first records history with the transfer id, ModifyBy as the
                    // deleting user and the fixed type code 22. The header procedure still runs
                    // afterwards with the same OpType.
                    if (dr["OpType"].ToString() == OpTypeConstants.Delete)
                    {
                        DeleteHistoryList deleteHistory = new DeleteHistoryList();
                        deleteHistory.TransactionId = Convert.ToInt64(dr[CurrencyTransferConstants.TransferID]);
                        deleteHistory.TypeId = 22;
                        deleteHistory.Deletedby = Convert.ToInt64(dr[CurrencyTransferConstants.ModifyBy]);

                        DeleteHistorySave(deleteHistory);
                    }

                    sqlCommand = new SqlCommand();

                    pm = new SqlParameter();
                    sqlCommand.Connection = this.SqlCon;
                    sqlCommand.CommandText = "USPCurrencyTransferHdrSave";
                    sqlCommand.CommandType = CommandType.StoredProcedure;
                    sqlCommand.Transaction = sqlTran;

                    pm = sqlCommand.Parameters.Add("@TransferNO", Convert.ToInt64(dr[CurrencyTransferConstants.TransferNO]));
                    pm = sqlCommand.Parameters.Add("@TransferDate", dr[CurrencyTransferConstants.TransferDate].ToString());
                    pm = sqlCommand.Parameters.Add("@CompanyId", Convert.ToInt64(dr[CurrencyTransferConstants.CompanyId]));
                    pm = sqlCommand.Parameters.Add("@FromBranchID", Convert.ToInt64(dr[CurrencyTransferConstants.FromBranchID]));
                    pm = sqlCommand.Parameters.Add("@ToBranchID", Convert.ToInt64(dr[CurrencyTransferConstants.ToBranchID]));
                    // @Remarks is passed as the raw cell object, unlike most text fields here,
                    // which are sent through ToString.
                    pm = sqlCommand.Parameters.Add("@Remarks", dr[CurrencyTransferConstants.Remarks]);
                    pm = sqlCommand.Parameters.Add("@FinancialYear", dr[CurrencyTransferConstants.FinancialYear].ToString());
                    pm = sqlCommand.Parameters.Add("@CreatedBy", Convert.ToInt64(dr[CurrencyTransferConstants.CreatedBy]));
                    pm = sqlCommand.Parameters.Add("@CreatedDate", dr[CurrencyTransferConstants.CreatedDate].ToString());
                    pm = sqlCommand.Parameters.Add("@ModifyBy", Convert.ToInt64(dr[CurrencyTransferConstants.ModifyBy]));
                    pm = sqlCommand.Parameters.Add("@ModifyDate", dr[CurrencyTransferConstants.ModifyDate].ToString());
                    pm = sqlCommand.Parameters.Add("@Optype", dr[CurrencyTransferConstants.OpType].ToString());
                    // NetAmt is converted by SimulateVal.Val instead of Convert, so its handling
                    // of blank or non-numeric cells is whatever that helper does.
                    pm = sqlCommand.Parameters.Add("@NetAmt", SimulateVal.Val (dr[CurrencyTransferConstants.NetAmt]));
                    pm = sqlCommand.Parameters.Add("@TransferID", Convert.ToInt64(dr[CurrencyTransferConstants.TransferID]));
                    // @TransferID is the last Add, so pm refers to it here. Making it InputOutput
                    // lets a new transfer's id be read back from pm.Value after the procedure
                    // runs.
                    pm.Direction = System.Data.ParameterDirection.InputOutput;
                    pm.DbType = DbType.Int64;

                    sqlCommand.ExecuteNonQuery();
                    // A "New" transfer sent with TransferID 0 returns the id the procedure stores
                    // in the output parameter. Any other OpType returns the TransferID from the
                    // header row unchanged.
                    if (dr[CurrencyTransferConstants.OpType].ToString() == "New")
                    {
                        retTransferId = Convert.ToInt64(pm.Value);
                    }
                    else
                    {
                        retTransferId = Convert.ToInt64(dr[CurrencyTransferConstants.TransferID]);
                    }
                    // A missing detail table causes a NullReferenceException that is swallowed, so
                    // the header commits alone. A SqlException from a line still reaches the outer
                    // catch and undoes the header as well.
                    try
                    {
                        if (ds.Tables[CurrencyTransferConstants.DtlTableName].Rows.Count > 0)
                        {
                            DataTable dtl = ds.Tables[CurrencyTransferConstants.DtlTableName];
                            for (i = 0; i < dtl.Rows.Count; i++)
                            {
                                sqlCommand = new SqlCommand();

                                pm = new SqlParameter();
                                sqlCommand.Connection = this.SqlCon;
                                sqlCommand.CommandText = "USPCurrencyTransferDtlSave";
                                sqlCommand.CommandType = CommandType.StoredProcedure;
                                sqlCommand.Transaction = sqlTran;

                                // The resolved header id is used for every line. Quantity, rate
                                // and total are sent as doubles exactly as received; nothing is
                                // recomputed here, so a total need not equal quantity times rate.
                                pm = sqlCommand.Parameters.Add("@TransferId", retTransferId);
                                pm = sqlCommand.Parameters.Add("@CurrencyID", Convert.ToInt64(dtl.Rows[i][CurrencyTransferConstants.CurrencyID]));
                                pm = sqlCommand.Parameters.Add("@TransferQty", Convert.ToDouble(dtl.Rows[i][CurrencyTransferConstants.TransferQty]));
                                pm = sqlCommand.Parameters.Add("@Rate", Convert.ToDouble(dtl.Rows[i][CurrencyTransferConstants.Rate]));
                                pm = sqlCommand.Parameters.Add("@TotalAmt", Convert.ToDouble(dtl.Rows[i][CurrencyTransferConstants.TotalAmt]));
                                pm = sqlCommand.Parameters.Add("@Remarks", dtl.Rows[i][CurrencyTransferConstants.Remarks].ToString());
                                pm = sqlCommand.Parameters.Add("@OpType", dtl.Rows[i][CurrencyTransferConstants.OpType].ToString());

                                sqlCommand.ExecuteNonQuery();
                            }
                        }
                    }
                    catch (NullReferenceException) { }
                }
                // Commit runs only after the header and every line have succeeded, so the transfer
                // is saved as a whole or not at all.
                sqlTran.Commit();

                return Convert.ToString(retTransferId);
            }
            catch (SqlException ex)
            {
                // The null check covers a SqlException from connecting or from BeginTransaction,
                // raised before sqlTran is set.
                if (sqlTran != null) sqlTran.Rollback();
                return ex.Message;
            }
            finally
            {
                // The shared transaction field is cleared and the connection released on every
                // exit, successful or not.
                pm = null;
                sqlTran = null;
                sqlCommand = null;
                DisposeConnect();
            }
        }
        #endregion

        #region Cargo Custom Invoice
        //============Cargo Custom Invoice Save==============//
        [WebMethod(Description = "Cargo Custom Invoice Save")]
        public string CargoCustomInvoiceSave(XmlDocument xmlDoc)
        {
            // Saves a custom invoice header, one shipping-details row, goods lines and carton
            // lines in one transaction, returning the invoice id or the SQL error message. Unlike
            // the transfer and sales bill saves, this method writes no delete history.
            SqlCommand sqlCommand = null;
            SqlParameter pm = new SqlParameter();
            DataSet ds = new DataSet();
            Int64 retInvoiceId = 0;
            int loop = 0;
            int i = 0;

            ds = XMLDeSerializer.ConvertToDataSet(xmlDoc);

            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();

                if (ds.Tables.Count > 0)
                {
                    // Only the first header row is read.
                    DataRow dr = ds.Tables[CargoCustomInvoiceConstants.HdrTableName].Rows[0];

                    sqlCommand = new SqlCommand();

                    pm = new SqlParameter();
                    sqlCommand.Connection = SqlCon;
                    sqlCommand.CommandText = "USP_Cargo_CustomInvoice_Hdr_Save";
                    sqlCommand.CommandType = CommandType.StoredProcedure;
                    sqlCommand.Transaction = sqlTran;

                    pm = sqlCommand.Parameters.Add("@InvoiceNo", Convert.ToInt64(dr[CargoCustomInvoiceConstants.InvoiceNo]));
                    pm = sqlCommand.Parameters.Add("@InvoiceDate", dr[CargoCustomInvoiceConstants.InvoiceDate].ToString());
                    pm = sqlCommand.Parameters.Add("@CompanyId", Convert.ToInt64(dr[CargoCustomInvoiceConstants.CompanyId]));
                    pm = sqlCommand.Parameters.Add("@BranchId", Convert.ToInt64(dr[CargoCustomInvoiceConstants.BranchId]));
                    pm = sqlCommand.Parameters.Add("@BookingId", Convert.ToInt64(dr[CargoCustomInvoiceConstants.BookingId]));
                    pm = sqlCommand.Parameters.Add("@CurrencyId", Convert.ToInt64(dr[CargoCustomInvoiceConstants.CurrencyId]));
                    pm = sqlCommand.Parameters.Add("@Remarks", dr[CargoCustomInvoiceConstants.Remarks].ToString());
                    pm = sqlCommand.Parameters.Add("@NetAmt", Convert.ToDouble(dr[CargoCustomInvoiceConstants.NetAmt]));
                    pm = sqlCommand.Parameters.Add("@CreatedBy", Convert.ToInt64(dr[CargoCustomInvoiceConstants.CreatedBy]));
                    pm = sqlCommand.Parameters.Add("@CreatedDate", dr[CargoCustomInvoiceConstants.CreatedDate].ToString());
                    pm = sqlCommand.Parameters.Add("@ModifyBy", Convert.ToInt64(dr[CargoCustomInvoiceConstants.ModifyBy]));
                    pm = sqlCommand.Parameters.Add("@ModifyDate", dr[CargoCustomInvoiceConstants.ModifyDate].ToString());
                    pm = sqlCommand.Parameters.Add("@CustomVal", Convert.ToDouble(dr[CargoCustomInvoiceConstants.CustomVal]));
                    pm = sqlCommand.Parameters.Add("@Amount", Convert.ToDouble(dr[CargoCustomInvoiceConstants.TotAmt]));
                    // isRegen is false when the header table has no ReGenerateSignature column,
                    // because && stops before the cell is read. When the column exists,
                    // Convert.ToBoolean reads the cell and throws InvalidCastException on DBNull.
                    Boolean isRegen = ds.Tables[CargoCustomInvoiceConstants.HdrTableName].Columns.Contains("ReGenerateSignature") && Convert.ToBoolean(dr["ReGenerateSignature"]);
                    pm = sqlCommand.Parameters.Add("@ReGenerateSignature", isRegen);
                    pm = sqlCommand.Parameters.Add("@OpType", dr[CargoCustomInvoiceConstants.OpType].ToString());
                    pm = sqlCommand.Parameters.Add("@InvoiceId", Convert.ToInt64(dr[CargoCustomInvoiceConstants.InvoiceId]));
                    // @InvoiceId is the last Add, so pm refers to it. It is made InputOutput Int64
                    // so a new invoice's id can be read back after execution.
                    pm.Direction = System.Data.ParameterDirection.InputOutput;
                    pm.DbType = DbType.Int64;

                    sqlCommand.ExecuteNonQuery();
                    // A "New" invoice takes the id written back by the procedure; any other OpType
                    // reuses the InvoiceId from the header row.
                    if (dr[CargoCustomInvoiceConstants.OpType].ToString() == "New")
                    {
                        retInvoiceId = Convert.ToInt64(pm.Value);
                    }
                    else
                    {
                        retInvoiceId = Convert.ToInt64(dr[CargoCustomInvoiceConstants.InvoiceId]);
                    }

                    // Each of the three detail sections has its own try block. A missing shipping,
                    // goods or carton table skips only that section, and the others still run with
                    // the same invoice id.
                    try
                    {
                        // Only the first row of the shipping-details table is sent, so this
                        // section is treated as a single record per invoice.
                        if (ds.Tables[CargoCustomInvoiceConstants.DtlTableName_Ship].Rows.Count > 0)
                        {
                             sqlCommand = new SqlCommand();

                             pm = new SqlParameter();
                             sqlCommand.Connection = SqlCon;
                             sqlCommand.CommandText = "USP_Cargo_CustomInvoice_ShipDtl_Save";
                             sqlCommand.CommandType = CommandType.StoredProcedure;
                             sqlCommand.Transaction = sqlTran;

                            DataRow dtl = ds.Tables[CargoCustomInvoiceConstants.DtlTableName_Ship].Rows[0];

                            // The shipping row is keyed to the resolved invoice id and carries its
                            // own OpType, independent of the header's.
                            pm = sqlCommand.Parameters.Add("@InvoiceId", retInvoiceId);
                            pm = sqlCommand.Parameters.Add("@OriginId", Convert.ToInt64(dtl[CargoCustomInvoiceConstants.OriginId]));
                            pm = sqlCommand.Parameters.Add("@DestId", Convert.ToInt64(dtl[CargoCustomInvoiceConstants.DestId]));
                            pm = sqlCommand.Parameters.Add("@PreCarriage", dtl[CargoCustomInvoiceConstants.PreCarriage].ToString());
                            pm = sqlCommand.Parameters.Add("@Terms", dtl[CargoCustomInvoiceConstants.Terms].ToString());
                            pm = sqlCommand.Parameters.Add("@Marks", dtl[CargoCustomInvoiceConstants.Marks].ToString());
                            pm = sqlCommand.Parameters.Add("@PLoad", dtl[CargoCustomInvoiceConstants.PLoad].ToString());
                            pm = sqlCommand.Parameters.Add("@PDischarge", dtl[CargoCustomInvoiceConstants.PDischarge].ToString());
                            pm = sqlCommand.Parameters.Add("@FinalDest", dtl[CargoCustomInvoiceConstants.FinalDest].ToString());
                            pm = sqlCommand.Parameters.Add("@Vessel", dtl[CargoCustomInvoiceConstants.Vessel].ToString());
                            pm = sqlCommand.Parameters.Add("@NoOfPkgs", dtl[CargoCustomInvoiceConstants.NoOfPkgs].ToString());
                            pm = sqlCommand.Parameters.Add("@OpType", dtl[CargoCustomInvoiceConstants.OpType].ToString());

                            sqlCommand.ExecuteNonQuery();
                        }
                    }
                    catch (NullReferenceException) { }

                    try
                    {
                        if (ds.Tables[CargoCustomInvoiceConstants.DtlTableName].Rows.Count > 0)
                        {
                            DataTable dtl = ds.Tables[CargoCustomInvoiceConstants.DtlTableName];
                            // Goods lines are saved one command per row, all inside the shared
                            // transaction.
                            for (i = 0; i < dtl.Rows.Count; i++)
                            {
                                sqlCommand = new SqlCommand();

                                pm = new SqlParameter();
                                sqlCommand.Connection = SqlCon;
                                sqlCommand.CommandText = "USP_Cargo_CustomInvoice_Dtl_Save";
                                sqlCommand.CommandType = CommandType.StoredProcedure;
                                sqlCommand.Transaction = sqlTran;

                                pm = sqlCommand.Parameters.Add("@InvoiceId", retInvoiceId);
                                pm = sqlCommand.Parameters.Add("@GoodsDesc", dtl.Rows[i][CargoCustomInvoiceConstants.GoodsDesc].ToString());
                                pm = sqlCommand.Parameters.Add("@HSCode", dtl.Rows[i][CargoCustomInvoiceConstants.HSCode].ToString());
                                // @Box is passed as the raw cell object, while the carton section
                                // below sends the same BoxNo column as a string.
                                pm = sqlCommand.Parameters.Add("@Box", dtl.Rows[i][CargoCustomInvoiceConstants.BoxNo]);
                                pm = sqlCommand.Parameters.Add("@Qty", Convert.ToDouble(dtl.Rows[i][CargoCustomInvoiceConstants.Qty]));
                                pm = sqlCommand.Parameters.Add("@Unit", dtl.Rows[i][CargoCustomInvoiceConstants.Unit].ToString());
                                pm = sqlCommand.Parameters.Add("@Rate", Convert.ToDouble(dtl.Rows[i][CargoCustomInvoiceConstants.Rate]));
                                pm = sqlCommand.Parameters.Add("@Amount", Convert.ToDouble(dtl.Rows[i][CargoCustomInvoiceConstants.Amount]));
                                pm = sqlCommand.Parameters.Add("@OpType", dtl.Rows[i][CargoCustomInvoiceConstants.OpType].ToString());

                                sqlCommand.ExecuteNonQuery();
                            }
                        }
                    }
                    catch (NullReferenceException) { }

                    try
                    {
                        if (ds.Tables[CargoCustomInvoiceConstants.DtlTableName_Carton].Rows.Count > 0)
                        {
                            DataTable dtl = ds.Tables[CargoCustomInvoiceConstants.DtlTableName_Carton];
                            for (i = 0; i < dtl.Rows.Count; i++)
                            {
                                sqlCommand = new SqlCommand();

                                pm = new SqlParameter();
                                sqlCommand.Connection = SqlCon;
                                sqlCommand.CommandText = "USP_Cargo_CustomInvoice_DtlCarton_Save";
                                sqlCommand.CommandType = CommandType.StoredProcedure;
                                sqlCommand.Transaction = sqlTran;

                                pm = sqlCommand.Parameters.Add("@InvoiceId", retInvoiceId);
                                pm = sqlCommand.Parameters.Add("@BoxNo", dtl.Rows[i][CargoCustomInvoiceConstants.BoxNo].ToString());
                                // Carton dimensions, weight and cubic weight are sent as received;
                                // no cubic weight is derived from the dimensions here.
                                pm = sqlCommand.Parameters.Add("@CLength", Convert.ToDouble(dtl.Rows[i][CargoCustomInvoiceConstants.CLength]));
                                pm = sqlCommand.Parameters.Add("@CWidth", Convert.ToDouble(dtl.Rows[i][CargoCustomInvoiceConstants.CWidth]));
                                pm = sqlCommand.Parameters.Add("@CHeight", Convert.ToDouble(dtl.Rows[i][CargoCustomInvoiceConstants.CHeight]));
                                pm = sqlCommand.Parameters.Add("@CWeight", Convert.ToDouble(dtl.Rows[i][CargoCustomInvoiceConstants.CWeight]));
                                pm = sqlCommand.Parameters.Add("@CubicWeight", Convert.ToDouble(dtl.Rows[i][CargoCustomInvoiceConstants.CubicWeight]));
                                pm = sqlCommand.Parameters.Add("@OpType", dtl.Rows[i][CargoCustomInvoiceConstants.OpType].ToString());

                                sqlCommand.ExecuteNonQuery();
                            }
                        }
                    }
                    catch (NullReferenceException) { }


                }
                // The commit covers the header and whichever of the three detail sections were
                // present.
                sqlTran.Commit();

                return Convert.ToString(retInvoiceId);
            }
            catch (SqlException ex)
            {
                // The null check covers a SqlException raised before sqlTran is assigned in this
                // call.
                if (sqlTran != null) sqlTran.Rollback();
                return ex.Message;
            }
            finally
            {
                pm = null;
                sqlTran = null;
                sqlCommand = null;
                DisposeConnect();
            }
        }
        #endregion

        #region Cargo Sales Bill
        //============Cargo Sales Bill Save==============//
        [WebMethod(Description = "Cargo Sales Bill Save")]
        public string CargoSalesBillSave(XmlDocument xmlDoc)
        {
            // Saves a sales bill header and its booking lines in one transaction, returning the
            // sales bill id or the SQL error message.
            SqlCommand sqlCommand = null;
            SqlParameter pm = new SqlParameter();
            DataSet ds = new DataSet();
            Int64 retSalesBillId = 0;
            int loop = 0;
            int i = 0;

            ds = XMLDeSerializer.ConvertToDataSet(xmlDoc);

            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();

                if (ds.Tables.Count > 0)
                {
                    DataRow dr = ds.Tables[SalesBillConstants.HdrTableName].Rows[0];

                    // A delete first records history with the sales bill id, modifyBy as the
                    // deleting user and the fixed type code 11. The header procedure then still
                    // runs.
                    if (dr["OpType"].ToString() == OpTypeConstants.Delete)
                    {
                        DeleteHistoryList deleteHistory = new DeleteHistoryList();
                        deleteHistory.TransactionId = Convert.ToInt64(dr[SalesBillConstants.SalesBillId]);
                        deleteHistory.TypeId = 11;
                        deleteHistory.Deletedby = Convert.ToInt64(dr[SalesBillConstants.modifyBy]);

                        DeleteHistorySave(deleteHistory);
                    }

                    sqlCommand = new SqlCommand();

                    pm = new SqlParameter();
                    sqlCommand.Connection = SqlCon;
                    sqlCommand.CommandText = "USP_CargoSalesBillHdrSave";
                    sqlCommand.CommandType = CommandType.StoredProcedure;
                    sqlCommand.Transaction = sqlTran;

                    pm = sqlCommand.Parameters.Add("@SalesBillNo", Convert.ToInt64(dr[SalesBillConstants.SalesBillNo]));
                    pm = sqlCommand.Parameters.Add("@SalesBillDate", dr[SalesBillConstants.SalesBillDate].ToString());
                    pm = sqlCommand.Parameters.Add("@CompanyId", Convert.ToInt64(dr[SalesBillConstants.CompanyId]));
                    pm = sqlCommand.Parameters.Add("@CustomerId", Convert.ToInt64(dr[SalesBillConstants.CustomerId]));
                    // @BillPeriod and @Financialyear pass the raw cell objects rather than
                    // strings, so their SQL types follow the cell types.
                    pm = sqlCommand.Parameters.Add("@BillPeriod", dr[SalesBillConstants.BillPeriod]);
                    pm = sqlCommand.Parameters.Add("@FromDate", dr[SalesBillConstants.FromDate].ToString());
                    pm = sqlCommand.Parameters.Add("@ToDate", dr[SalesBillConstants.ToDate].ToString());
                    pm = sqlCommand.Parameters.Add("@Remarks", dr[SalesBillConstants.Remarks].ToString());
                    // Every charge, discount and tax figure is sent as a decimal exactly as
                    // received. The net amount is not recomputed from them here; the client's
                    // NetAmt is sent as is.
                    pm = sqlCommand.Parameters.Add("@Gross", Convert.ToDecimal(dr[SalesBillConstants.Gross]));
                    pm = sqlCommand.Parameters.Add("@RemoteAreaCharge", Convert.ToDecimal(dr[SalesBillConstants.RemoteAreaCharge]));
                    pm = sqlCommand.Parameters.Add("@CommercialCharge", Convert.ToDecimal(dr[SalesBillConstants.CommercialCharge]));
                    pm = sqlCommand.Parameters.Add("@AddcorrectCharge", Convert.ToDecimal(dr[SalesBillConstants.AddcorrectCharge]));
                    pm = sqlCommand.Parameters.Add("@FualAmt", Convert.ToDecimal(dr[SalesBillConstants.FualAmt]));
                    pm = sqlCommand.Parameters.Add("@SecurityCharge", Convert.ToDecimal(dr[SalesBillConstants.SecurityCharge]));
                    pm = sqlCommand.Parameters.Add("@discPer", Convert.ToDecimal(dr[SalesBillConstants.discPer]));
                    pm = sqlCommand.Parameters.Add("@DiscAmt", Convert.ToDecimal(dr[SalesBillConstants.DiscAmt]));
                    pm = sqlCommand.Parameters.Add("@STaxPer", Convert.ToDecimal(dr[SalesBillConstants.STaxPer]));
                    pm = sqlCommand.Parameters.Add("@STaxAmt", Convert.ToDecimal(dr[SalesBillConstants.STaxAmt]));
                    pm = sqlCommand.Parameters.Add("@DomesticPer", Convert.ToDecimal(dr[SalesBillConstants.DomesticPer]));
                    pm = sqlCommand.Parameters.Add("@DomesticAmt", Convert.ToDecimal(dr[SalesBillConstants.DomesticAmt]));
                    pm = sqlCommand.Parameters.Add("@ESSCharge", Convert.ToDecimal(dr[SalesBillConstants.ESSCharge]));
                    pm = sqlCommand.Parameters.Add("@NonStandard", Convert.ToDecimal(dr[SalesBillConstants.NonStandard]));
                    pm = sqlCommand.Parameters.Add("@netExtraCharges", Convert.ToDecimal(dr[SalesBillConstants.netExtraCharges]));
                    pm = sqlCommand.Parameters.Add("@AddCorrectDetail",dr[SalesBillConstants.AddCorrectDetail].ToString());
                    pm = sqlCommand.Parameters.Add("@NetAmt", Convert.ToDecimal(dr[SalesBillConstants.NetAmt]));
                    pm = sqlCommand.Parameters.Add("@Financialyear", dr[SalesBillConstants.Financialyear]);
                    pm = sqlCommand.Parameters.Add("@BranchId", Convert.ToInt64(dr[SalesBillConstants.BranchId]));
                    pm = sqlCommand.Parameters.Add("@CurrencyID", Convert.ToInt64(dr[SalesBillConstants.CurrencyID]));
                    // Only one audit pair is sent. A "New" bill passes @createdBy and
                    // @createdDate, and any other OpType passes @modifyBy and @modifyDate, never
                    // both. The created date is read from the column named by
                    // ShipperPriceHeader.CreatedDate.
                    if (dr[SalesBillConstants.OPtype].ToString() == "New")
                    {
                        pm = sqlCommand.Parameters.Add("@createdBy", Convert.ToInt64(dr[SalesBillConstants.createdBy]));
                        pm = sqlCommand.Parameters.Add("@createdDate", dr[ShipperPriceHeader.CreatedDate].ToString());
                    }
                    else
                    {
                        pm = sqlCommand.Parameters.Add("@modifyBy", Convert.ToInt64(dr[SalesBillConstants.modifyBy]));
                        pm = sqlCommand.Parameters.Add("@modifyDate", dr[SalesBillConstants.modifyDate].ToString());
                    }
                    pm = sqlCommand.Parameters.Add("@Optype", dr[SalesBillConstants.OPtype].ToString());
                    pm = sqlCommand.Parameters.Add("@SalesBillId", Convert.ToInt64(dr[SalesBillConstants.SalesBillId]));
                    // @SalesBillId is the last Add, so pm refers to it. As InputOutput Int64 it
                    // returns the id the procedure assigns to a new bill.
                    pm.Direction = System.Data.ParameterDirection.InputOutput;
                    pm.DbType = DbType.Int64;

                    sqlCommand.ExecuteNonQuery();
                    // A "New" bill takes the id read back from pm.Value; an edit or a delete keeps
                    // the header's SalesBillId.
                    if (dr[SalesBillConstants.OPtype].ToString() == "New")
                    {
                        retSalesBillId = Convert.ToInt64(pm.Value);
                    }
                    else
                    {
                        retSalesBillId = Convert.ToInt64(dr[SalesBillConstants.SalesBillId]);
                    }

                    //insert Dtl
                    try
                    {
                        // A missing detail table raises a NullReferenceException that is
                        // swallowed, so the header commits without lines.
                        if (ds.Tables[SalesBillConstants.DtlTableName].Rows.Count > 0)
                        {
                            DataTable dtl = ds.Tables[SalesBillConstants.DtlTableName];
                            for (i = 0; i < dtl.Rows.Count; i++)
                            {
                                sqlCommand = new SqlCommand();

                                pm = new SqlParameter();
                                sqlCommand.Connection = SqlCon;
                                sqlCommand.CommandText = "USP_CargoSalesBillDtlSave";
                                sqlCommand.CommandType = CommandType.StoredProcedure;
                                sqlCommand.Transaction = sqlTran;

                                // Each booking line is keyed to the resolved bill id.
                                // @SalesBillDtlId is sent as text, so an empty DBNull cell arrives
                                // as an empty string.
                                pm = sqlCommand.Parameters.Add("@SalesBillId", retSalesBillId);
                                pm = sqlCommand.Parameters.Add("@ShipperId", Convert.ToInt64(dtl.Rows[i][SalesBillConstants.ShipperId]));
                                pm = sqlCommand.Parameters.Add("@BookOrderId", Convert.ToInt64(dtl.Rows[i][SalesBillConstants.BookOrderId]));
                                pm = sqlCommand.Parameters.Add("@SalesBillDtlId", dtl.Rows[i][SalesBillConstants.SalesBillDtlId].ToString());
                                pm = sqlCommand.Parameters.Add("@OpType", dtl.Rows[i][SalesBillConstants.OPtype].ToString());

                                sqlCommand.ExecuteNonQuery();
                            }
                        }
                    }
                    catch (NullReferenceException) { }

                }
                // Commit runs only after the header and every booking line have succeeded.
                sqlTran.Commit();

                return Convert.ToString(retSalesBillId);
            }
            catch (SqlException ex)
            {
                // The null check covers a SqlException from MakeConnect or BeginTransaction,
                // raised before sqlTran is assigned.
                if (sqlTran != null) sqlTran.Rollback();
                return ex.Message;
            }
            finally
            {
                // The shared transaction field is cleared and the connection released whether the
                // method returns normally or throws.
                pm = null;
                sqlTran = null;
                sqlCommand = null;
                DisposeConnect();
            }
        }
        #endregion
    }
}
