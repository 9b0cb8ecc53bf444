/*
 * Four SOAP web methods each take an XmlDocument, turn it into a DataSet with
 * XMLDeSerializer.ConvertToDataSet, and write it through stored procedures inside one transaction
 * on the shared SqlCon connection and sqlTran field. The three quote savers write a header row
 * first and get its QuoteId, then write every detail row under that id. PickupChargeSave deletes a
 * branch's pickup charges and re-inserts the rows it is given, and ParameterSave writes a single
 * parameters row. Every method follows the same order: MakeConnect, BeginTransaction, commands,
 * Commit, and DisposeConnect in finally. A SqlException rolls back and its message is returned as
 * the result string. Any other exception, such as a failed Convert, leaves the method after the
 * finally block has run.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using System.Data;
using System.Data.SqlClient;
using System.Web.Services;
using ASK.TIMMS.CONSTANTS;
using Master = ASK.TIMMS.CONSTANTS.Master;

namespace CALLAVEL.TARGET.BS.WebService
{
    /// <summary>
    /// Summary description for MasterService
    /// </summary>
    public partial class MasterService : System.Web.Services.WebService
    {
        /// <summary>
        /// Cargo Standard Save
        /// </summary>
        [WebMethod(Description = "CargoStd Save")]
        public string CargoCustomerPriceSave(XmlDocument xmlDoc)
        {
            // SqlCmd and SqlParam are reused for every command, and each is replaced before use.
            // After each Add, SqlParam holds the parameter that Add returned, and the header code
            // relies on this.
            SqlCommand SqlCmd = null;
            SqlParameter SqlParam = new SqlParameter();
            DataSet dsXmlData = new DataSet();
            long resultValue = 0;
            int iRow = 0;
            // The conversion happens outside the try, so any exception it throws reaches the
            // caller before a connection or transaction exists.
            dsXmlData = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                MakeConnect();
                // BeginTransaction needs an open connection, so it must follow MakeConnect. The
                // header and detail commands all enlist in this one transaction, so they commit or
                // roll back together.
                sqlTran = SqlCon.BeginTransaction();
                // When the DataSet has no tables, nothing is written, the empty transaction is
                // committed and the method returns "0".
                if (dsXmlData.Tables.Count != 0)
                {
                    SqlCmd = new SqlCommand();
                    SqlParam = new SqlParameter();
                    SqlCmd.Connection = SqlCon;
                    SqlCmd.CommandText = "USP_CargoCustomerPrinceList_Hdr_Save";
                    SqlCmd.CommandType = CommandType.StoredProcedure;
                    SqlCmd.Transaction = sqlTran;
                    // Only the first row of the header table is read, so each call saves exactly
                    // one quote header. If the table has no rows, indexing Rows[0] throws.
                    DataRow drRow = dsXmlData.Tables[Master.CargoStdPrice.TableName].Rows[0];
                    // Convert.ToInt64 throws InvalidCastException on DBNull and FormatException on
                    // non-numeric text. The ToString calls instead pass DBNull through as an empty
                    // string.
                    SqlParam = SqlCmd.Parameters.Add("@QuoteNo", Convert.ToInt64(drRow[Master.CargoStdPrice.QuoteNo]));
                    SqlParam = SqlCmd.Parameters.Add("@QuoteDate", drRow[Master.CargoStdPrice.QuoteDate].ToString());
                    SqlParam = SqlCmd.Parameters.Add("@CustomerId", Convert.ToInt64(drRow[Master.CargoStdPrice.CustomerId]));
                    SqlParam = SqlCmd.Parameters.Add("@AgentId", Convert.ToInt64(drRow[Master.CargoStdPrice.AgentId]));
                    SqlParam = SqlCmd.Parameters.Add("@ShipMode", drRow[Master.CargoStdPrice.ShipMode].ToString());
                    SqlParam = SqlCmd.Parameters.Add("@Remarks", drRow[Master.CargoStdPrice.Remarks].ToString());
                    // The audit pair depends on the operation type. Only "New" sends created-by
                    // and created-date, and every other Optype sends modified-by and
                    // modified-date. The procedure must therefore accept both pairs as optional.
                    if (drRow[Master.CargoStdPrice.Optype].ToString() == "New")
                    {
                        SqlParam = SqlCmd.Parameters.Add("@CreatedBy", Convert.ToInt64(drRow[Master.CargoStdPrice.CreatedBy]));
                        SqlParam = SqlCmd.Parameters.Add("@CreatedDate", drRow[Master.CargoStdPrice.CreatedDate].ToString());
                    }
                    else
                    {
                        SqlParam = SqlCmd.Parameters.Add("@ModifiedBy", Convert.ToInt64(drRow[Master.CargoStdPrice.ModifyBy]));
                        SqlParam = SqlCmd.Parameters.Add("@ModifiedDate", drRow[Master.CargoStdPrice.ModifyDate].ToString());
                    }                 
                    SqlParam = SqlCmd.Parameters.Add("@FinancialYear", drRow[Master.CargoStdPrice.FinancialYear].ToString());
                    SqlParam = SqlCmd.Parameters.Add("@Optype", drRow[Master.CargoStdPrice.Optype].ToString());
                    // @QuoteId is added last, so SqlParam still points to it when the next two
                    // lines change its direction and type. Moving another Add below this line
                    // would redirect those changes to the wrong parameter.
                    SqlParam = SqlCmd.Parameters.Add("@QuoteId", Convert.ToInt64(drRow[Master.CargoStdPrice.QuoteId]));
                    // InputOutput lets the procedure return a value through @QuoteId that is read
                    // after ExecuteNonQuery. Setting DbType to Int64 keeps it a 64-bit integer.
                    SqlParam.Direction = ParameterDirection.InputOutput;
                    SqlParam.DbType = DbType.Int64;
                    SqlCmd.ExecuteNonQuery();
                    // For a new quote, the id is the value the procedure wrote back into @QuoteId.
                    // For example, with QuoteId 0 going in and 57 coming back, the result is 57.
                    // For any other Optype, the id already in the row is used, so QuoteId 12 gives
                    // 12.
                    if (drRow[FuelChargeMasterConstants.Optype].ToString() == "New")
                    {
                        resultValue = Convert.ToInt64(SqlParam.Value);
                    }
                    else
                    {
                        resultValue = Convert.ToInt64(drRow[Master.CargoStdPrice.QuoteId]);
                    }
                    // DataSet.Tables[name] returns null when the named table is absent, so reading
                    // Rows then throws NullReferenceException. The empty catch below turns that
                    // into saving the header alone, and the transaction still commits.
                    try
                    {
                        if (dsXmlData.Tables[Master.CargoStandardPrice.TableName].Rows.Count != 0)
                        {
                            DataTable dtrow = dsXmlData.Tables[Master.CargoStandardPrice.TableName];
                            // Each detail row gets its own command on the same connection and
                            // transaction. Rows are sent in table order, and each carries its own
                            // OpType so the procedure can handle it row by row.
                            for (iRow = 0; iRow < dtrow.Rows.Count; iRow++)
                            {
                                SqlCmd = new SqlCommand();
                                SqlParam = new SqlParameter();
                                SqlCmd.Connection = SqlCon;
                                SqlCmd.CommandText = "USP_CargoCustomerPrinceList_Dtl_Save";
                                SqlCmd.CommandType = CommandType.StoredProcedure;
                                SqlCmd.Transaction = sqlTran;
                                // resultValue links every detail row to the header just saved,
                                // including the id generated for a new quote.
                                SqlParam = SqlCmd.Parameters.Add("@QuoteId", resultValue);
                                SqlParam = SqlCmd.Parameters.Add("@BoxTypeId", dtrow.Rows[iRow][Master.CargoStandardPrice.BoxTypeId].ToString());
                                SqlParam = SqlCmd.Parameters.Add("@BoxSizeId", dtrow.Rows[iRow][Master.CargoStandardPrice.BoxSizeId].ToString());
                                SqlParam = SqlCmd.Parameters.Add("@CountryId", dtrow.Rows[iRow][Master.CargoStandardPrice.CountryId].ToString());
                                SqlParam = SqlCmd.Parameters.Add("@SourceId", Convert.ToDouble(dtrow.Rows[iRow][Master.CargoStandardPrice.SourceId]));
                                SqlParam = SqlCmd.Parameters.Add("@ShipperPrice", Convert.ToDouble(dtrow.Rows[iRow][Master.CargoStandardPrice.ShipperPrice]));
                                SqlParam = SqlCmd.Parameters.Add("@Profit", Convert.ToDouble(dtrow.Rows[iRow][Master.CargoStandardPrice.Profit]));
                                SqlParam = SqlCmd.Parameters.Add("@NetRate", Convert.ToDouble(dtrow.Rows[iRow][Master.CargoStandardPrice.NetRate]));
                                SqlParam = SqlCmd.Parameters.Add("@OpType", dtrow.Rows[iRow][Master.CargoStandardPrice.Optype].ToString());
                                SqlCmd.ExecuteNonQuery();
                            }
                        }
                    }
                    catch (NullReferenceException)
                    {
                    }
                }
                // Commit is reached only if no exception occurred, and the committed quote id is
                // returned as a decimal string.
                sqlTran.Commit();
                return Convert.ToString(resultValue);
            }
            catch (SqlException sqlEx)
            {
                // sqlTran can be null here, for example when MakeConnect throws before
                // BeginTransaction runs. The field is cleared in every finally block, so the check
                // avoids a NullReferenceException that would hide the SQL error.
                if (sqlTran != null) sqlTran.Rollback();
                // On failure the caller receives the SQL error text in place of an id, so it has
                // to tell the two apart by content.
                return sqlEx.Message;
            }
            finally
            {
                SqlParam = null;
                // sqlTran is shared instance state, so it is cleared after each call. This stops a
                // later call from seeing a committed or rolled-back transaction.
                sqlTran = null;
                SqlCmd = null;
                // DisposeConnect runs on success, on SqlException and on any other exception, so
                // the connection is released on every path.
                DisposeConnect();
            }
        }
        /// <summary>
        /// Customer Price Save
        /// </summary>
        [WebMethod(Description = "Customer Price Save")]
        public string CustomerpriceSave(XmlDocument xmlDoc)
        {
            SqlCommand SqlCmd = null;
            SqlParameter SqlParam = new SqlParameter();
            DataSet dsXmlData = new DataSet();
            long resultValue = 0;
            int iRow = 0;
            // Same header-then-details flow as the cargo save, but it writes through the customer
            // price procedures and CustomerPriceMasterConstants column names.
            dsXmlData = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                if (dsXmlData.Tables.Count != 0)
                {
                    SqlCmd = new SqlCommand();
                    SqlParam = new SqlParameter();
                    SqlCmd.Connection = SqlCon;
                    SqlCmd.CommandText = "USP_CustomerPriceHeaderSave";
                    SqlCmd.CommandType = CommandType.StoredProcedure;
                    SqlCmd.Transaction = sqlTran;
                    // Header and detail tables are looked up by the TableNameHdr and TableNameDtl
                    // constants. A missing header table therefore throws NullReferenceException
                    // here, outside the inner catch, and it propagates.
                    DataRow drRow = dsXmlData.Tables[CustomerPriceMasterConstants.TableNameHdr].Rows[0];
                    SqlParam = SqlCmd.Parameters.Add("@QuoteNo", Convert.ToInt64(drRow[CustomerPriceMasterConstants.QuoteNo]));
                    SqlParam = SqlCmd.Parameters.Add("@QuoteDate", drRow[CustomerPriceMasterConstants.QuoteDate].ToString());
                    SqlParam = SqlCmd.Parameters.Add("@ShipperId", Convert.ToInt64(drRow[CustomerPriceMasterConstants.ShipperId]));
                    SqlParam = SqlCmd.Parameters.Add("@CustomerId", Convert.ToInt64(drRow[CustomerPriceMasterConstants.CustomerId]));
                    // Remarks and FinancialYear are passed as raw column objects without ToString,
                    // so a DBNull value reaches the procedure as SQL NULL rather than an empty
                    // string.
                    SqlParam = SqlCmd.Parameters.Add("@Remarks", drRow[CustomerPriceMasterConstants.Remarks]);
                    SqlParam = SqlCmd.Parameters.Add("@FinancialYear", drRow[CustomerPriceMasterConstants.FinancialYear]);

                    // As in the cargo save, only the exact string "New" selects the created-by
                    // fields. Any other value, including different casing, is treated as a
                    // modification.
                    if (drRow[CustomerPriceMasterConstants.Optype].ToString() == "New")
                    {
                        SqlParam = SqlCmd.Parameters.Add("@CreatedBy", Convert.ToInt64(drRow[CustomerPriceMasterConstants.CreatedBy]));
                        SqlParam = SqlCmd.Parameters.Add("@CreatedDate", drRow[ShipperPriceHeader.CreatedDate].ToString());
                    }
                    else
                    {
                        SqlParam = SqlCmd.Parameters.Add("@ModifiedBy", Convert.ToInt64(drRow[CustomerPriceMasterConstants.ModifiedBy]));
                        SqlParam = SqlCmd.Parameters.Add("@ModifiedDate", drRow[CustomerPriceMasterConstants.ModifiedDate].ToString());
                    }
                    SqlParam = SqlCmd.Parameters.Add("@Optype", drRow[CustomerPriceMasterConstants.Optype].ToString());
                    // @QuoteId again comes last, so the direction and type changes on the next two
                    // lines apply to it.
                    SqlParam = SqlCmd.Parameters.Add("@QuoteId", Convert.ToInt64(drRow[CustomerPriceMasterConstants.QuoteId]));
                    SqlParam.Direction = ParameterDirection.InputOutput;
                    SqlParam.DbType = DbType.Int64;
                    SqlCmd.ExecuteNonQuery();
                    // A new header returns the id produced by the procedure, and any other
                    // operation reuses the incoming QuoteId.
                    if (drRow[CustomerPriceMasterConstants.Optype].ToString() == "New")
                    {
                        resultValue = Convert.ToInt64(SqlParam.Value);
                    }
                    else
                    {
                        resultValue = Convert.ToInt64(drRow[CustomerPriceMasterConstants.QuoteId]);
                    }
                    // An absent detail table causes only the header to be saved, through the
                    // NullReferenceException caught below.
                    try
                    {
                        if (dsXmlData.Tables[CustomerPriceMasterConstants.TableNameDtl].Rows.Count != 0)
                        {
                            DataTable dtrow = dsXmlData.Tables[CustomerPriceMasterConstants.TableNameDtl];
                            for (iRow = 0; iRow < dtrow.Rows.Count; iRow++)
                            {
                                SqlCmd = new SqlCommand();
                                SqlParam = new SqlParameter();
                                SqlCmd.Connection = SqlCon;
                                SqlCmd.CommandText = "USP_CustomerPriceDetailSave";
                                SqlCmd.CommandType = CommandType.StoredProcedure;
                                SqlCmd.Transaction = sqlTran;
                                // Every detail row is saved under the resolved header id. Its own
                                // QuotedtlId is sent as text alongside it, presumably to identify
                                // an existing detail line.
                                SqlParam = SqlCmd.Parameters.Add("@QuoteId", resultValue);
                                SqlParam = SqlCmd.Parameters.Add("@ZoneId", Convert.ToInt64(dtrow.Rows[iRow][CustomerPriceMasterConstants.ZoneId]));
                                SqlParam = SqlCmd.Parameters.Add("@CountryId", Convert.ToInt64(dtrow.Rows[iRow][CustomerPriceMasterConstants.CountryId]));
                                SqlParam = SqlCmd.Parameters.Add("@Package", dtrow.Rows[iRow][CustomerPriceMasterConstants.Package].ToString());
                                SqlParam = SqlCmd.Parameters.Add("@Soucing", dtrow.Rows[iRow][CustomerPriceMasterConstants.Soucing].ToString());
                                SqlParam = SqlCmd.Parameters.Add("@Minweight", Convert.ToDouble(dtrow.Rows[iRow][CustomerPriceMasterConstants.Minweight].ToString()));
                                SqlParam = SqlCmd.Parameters.Add("@Maxweight", Convert.ToDouble(dtrow.Rows[iRow][CustomerPriceMasterConstants.Maxweight].ToString()));
                                SqlParam = SqlCmd.Parameters.Add("@Rate", Convert.ToDouble(dtrow.Rows[iRow][CustomerPriceMasterConstants.Rate].ToString()));
                                SqlParam = SqlCmd.Parameters.Add("@Profit", Convert.ToDouble(dtrow.Rows[iRow][CustomerPriceMasterConstants.Profit].ToString()));
                                SqlParam = SqlCmd.Parameters.Add("@CustomerPrice", Convert.ToDouble(dtrow.Rows[iRow][CustomerPriceMasterConstants.CustomerPrice].ToString()));
                                // QuotedtlId and IsNetRate are sent as their string form, so the
                                // procedure receives text for them.
                                SqlParam = SqlCmd.Parameters.Add("@QuotedtlId", dtrow.Rows[iRow][CustomerPriceMasterConstants.QuotedtlId].ToString());
                                SqlParam = SqlCmd.Parameters.Add("@IsNetRate", dtrow.Rows[iRow][CustomerPriceMasterConstants.IsNetRate].ToString());
                                SqlParam = SqlCmd.Parameters.Add("@OpType", dtrow.Rows[iRow][CustomerPriceMasterConstants.Optype].ToString());
                                SqlCmd.ExecuteNonQuery();
                            }
                        }
                    }
                    catch (NullReferenceException)
                    {
                    }
                }
                // The header and all detail rows become visible together at this commit, and the
                // returned string is the header id.
                sqlTran.Commit();
                return Convert.ToString(resultValue);
            }
            catch (SqlException sqlEx)
            {
                // A SqlException from the header or from any detail row rolls back everything
                // written in this call.
                if (sqlTran != null) sqlTran.Rollback();
                return sqlEx.Message;
            }
            finally
            {
                SqlParam = null;
                sqlTran = null;
                SqlCmd = null;
                DisposeConnect();
            }
        }

        /// <summary>
        /// CRM Price Save
        /// </summary>
        [WebMethod(Description = "CRM Price Save")]
        public string CRMpriceSave(XmlDocument xmlDoc)
        {
            SqlCommand SqlCmd = null;
            SqlParameter SqlParam = new SqlParameter();
            DataSet dsXmlData = new DataSet();
            long resultValue = 0;
            int iRow = 0;
            dsXmlData = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                if (dsXmlData.Tables.Count != 0)
                {
                    SqlCmd = new SqlCommand();
                    SqlParam = new SqlParameter();
                    SqlCmd.Connection = SqlCon;
                    // Reads the same header table layout as CustomerpriceSave but writes to the
                    // CBM price header procedure. Remarks is not sent, and ShipMode takes its
                    // value from the ShipperLiner column.
                    SqlCmd.CommandText = "USP_CBM_PriceHdr_MST_Hdr_Save";
                    SqlCmd.CommandType = CommandType.StoredProcedure;
                    SqlCmd.Transaction = sqlTran;
                    // The header must be the first row of the TableNameHdr table. Later rows are
                    // ignored.
                    DataRow drRow = dsXmlData.Tables[CustomerPriceMasterConstants.TableNameHdr].Rows[0];
                    SqlParam = SqlCmd.Parameters.Add("@QuoteNo", Convert.ToInt64(drRow[CustomerPriceMasterConstants.QuoteNo]));
                    SqlParam = SqlCmd.Parameters.Add("@QuoteDate", drRow[CustomerPriceMasterConstants.QuoteDate].ToString());
                    SqlParam = SqlCmd.Parameters.Add("@ShipperId", Convert.ToInt64(drRow[CustomerPriceMasterConstants.ShipperId]));
                    SqlParam = SqlCmd.Parameters.Add("@ShipMode", drRow[CustomerPriceMasterConstants.ShipperLiner].ToString());
                    // FinancialYear is passed as the raw column object, so DBNull becomes SQL
                    // NULL.
                    SqlParam = SqlCmd.Parameters.Add("@FinancialYear", drRow[CustomerPriceMasterConstants.FinancialYear]);


                    if (drRow[CustomerPriceMasterConstants.Optype].ToString() == "New")
                    {
                        SqlParam = SqlCmd.Parameters.Add("@CreatedBy", Convert.ToInt64(drRow[CustomerPriceMasterConstants.CreatedBy]));
                        SqlParam = SqlCmd.Parameters.Add("@CreatedDate", drRow[ShipperPriceHeader.CreatedDate].ToString());
                    }
                    else
                    {
                        SqlParam = SqlCmd.Parameters.Add("@ModifiedBy", Convert.ToInt64(drRow[CustomerPriceMasterConstants.ModifiedBy]));
                        SqlParam = SqlCmd.Parameters.Add("@ModifiedDate", drRow[CustomerPriceMasterConstants.ModifiedDate].ToString());
                    }
                    SqlParam = SqlCmd.Parameters.Add("@Optype", drRow[CustomerPriceMasterConstants.Optype].ToString());
                    // The last parameter added is @QuoteId, which makes it the InputOutput value
                    // read back after execution.
                    SqlParam = SqlCmd.Parameters.Add("@QuoteId", Convert.ToInt64(drRow[CustomerPriceMasterConstants.QuoteId]));
                    SqlParam.Direction = ParameterDirection.InputOutput;
                    SqlParam.DbType = DbType.Int64;
                    SqlCmd.ExecuteNonQuery();
                    // Picks the saved header id in the same way as the other quote saves: the
                    // value written back for "New", otherwise the row's own QuoteId.
                    if (drRow[CustomerPriceMasterConstants.Optype].ToString() == "New")
                    {
                        resultValue = Convert.ToInt64(SqlParam.Value);
                    }
                    else
                    {
                        resultValue = Convert.ToInt64(drRow[CustomerPriceMasterConstants.QuoteId]);
                    }
                    try
                    {
                        // Detail rows come from the TableNameDtl table. If that table is missing,
                        // the NullReferenceException caught below leaves the header saved by
                        // itself.
                        if (dsXmlData.Tables[CustomerPriceMasterConstants.TableNameDtl].Rows.Count != 0)
                        {
                            DataTable dtrow = dsXmlData.Tables[CustomerPriceMasterConstants.TableNameDtl];
                            for (iRow = 0; iRow < dtrow.Rows.Count; iRow++)
                            {
                                SqlCmd = new SqlCommand();
                                SqlParam = new SqlParameter();
                                SqlCmd.Connection = SqlCon;
                                // Each detail row runs USP_CRMPriceDetailSave in the shared
                                // transaction, tied to the header through resultValue.
                                SqlCmd.CommandText = "USP_CRMPriceDetailSave";
                                SqlCmd.CommandType = CommandType.StoredProcedure;
                                SqlCmd.Transaction = sqlTran;
                                SqlParam = SqlCmd.Parameters.Add("@QuoteId", resultValue);
                                SqlParam = SqlCmd.Parameters.Add("@CountryId", Convert.ToInt64(dtrow.Rows[iRow][CustomerPriceMasterConstants.ZoneId]));
                                SqlParam = SqlCmd.Parameters.Add("@SourceId", Convert.ToInt64(dtrow.Rows[iRow][CustomerPriceMasterConstants.Soucing]));
                                // CBM, shipper price, duty, profit and ClrRate are each parsed
                                // from their string form as doubles. Non-numeric or empty text
                                // throws FormatException and ends the call without a rollback in
                                // this method.
                                SqlParam = SqlCmd.Parameters.Add("@CBM", Convert.ToDouble(dtrow.Rows[iRow][CustomerPriceMasterConstants.CBM].ToString()));
                                SqlParam = SqlCmd.Parameters.Add("@ShipperPrice", Convert.ToDouble(dtrow.Rows[iRow][CustomerPriceMasterConstants.Rate].ToString()));//Shipper Price
                                SqlParam = SqlCmd.Parameters.Add("@Duty", Convert.ToDouble(dtrow.Rows[iRow][CustomerPriceMasterConstants.Duty].ToString()));
                                SqlParam = SqlCmd.Parameters.Add("@Profit", Convert.ToDouble(dtrow.Rows[iRow][CustomerPriceMasterConstants.Profit].ToString()));
                                // QuotedtlId and IsNetRate go to the procedure as text, matching
                                // the customer price detail save.
                                SqlParam = SqlCmd.Parameters.Add("@QuotedtlId", dtrow.Rows[iRow][CustomerPriceMasterConstants.QuotedtlId].ToString());
                                SqlParam = SqlCmd.Parameters.Add("@IsNetRate", dtrow.Rows[iRow][CustomerPriceMasterConstants.IsNetRate].ToString());
                                SqlParam = SqlCmd.Parameters.Add("@ClrRate", Convert.ToDouble(dtrow.Rows[iRow][CustomerPriceMasterConstants.ClrRate].ToString()));
                                SqlParam = SqlCmd.Parameters.Add("@OpType", dtrow.Rows[iRow][CustomerPriceMasterConstants.Optype].ToString());
                                SqlCmd.ExecuteNonQuery();
                            }
                        }
                    }
                    catch (NullReferenceException)
                    {
                    }
                }
                // Commits the header and detail writes as a unit and returns the header id as a
                // string.
                sqlTran.Commit();
                return Convert.ToString(resultValue);
            }
            catch (SqlException sqlEx)
            {
                if (sqlTran != null) sqlTran.Rollback();
                return sqlEx.Message;
            }
            finally
            {
                SqlParam = null;
                sqlTran = null;
                SqlCmd = null;
                DisposeConnect();
            }
        }

        /// <summary>
        /// RatePickupCharge Save
        /// </summary>
        [WebMethod(Description = "PickupCharge Save")]
        public string PickupChargeSave(XmlDocument xmlDoc)
        {
            // resultValue stays 0 unless at least one pickup row is saved, so the success result
            // is "1" or "0".
            long resultValue = 0;
            SqlCommand SqlCmd = null;
            SqlParameter SqlParam = new SqlParameter();
            DataSet dsXmlData = new DataSet();
            dsXmlData = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                if (dsXmlData.Tables.Count != 0)
                {
                    // The delete runs first, using the BranchId of the first row only. All rows
                    // that follow are inserted after that delete within the same transaction, so a
                    // rollback restores the branch's earlier rows.
                    try
                    {
                        SqlCmd = new SqlCommand();
                        SqlParam = new SqlParameter();
                        SqlCmd.Connection = SqlCon;
                        SqlCmd.CommandText = "USP_PickupChargeDelete";
                        SqlCmd.CommandType = CommandType.StoredProcedure;
                        SqlCmd.Transaction = sqlTran;
                        // The pickup table is looked up by the literal name "tblCargoPickup". If
                        // it is absent, Tables returns null and the NullReferenceException is
                        // swallowed by the catch below.
                        DataRow drRow = dsXmlData.Tables["tblCargoPickup"].Rows[0];
                        SqlParam = SqlCmd.Parameters.Add("@BranchId", Convert.ToInt64(drRow["BranchId"]));
                        SqlCmd.ExecuteNonQuery();
                    }
                    catch (NullReferenceException)
                    {

                    }
                    // Every row is saved with its own BranchId. The delete above cleared only the
                    // first row's branch, so rows for other branches are added without their old
                    // rows being removed here.
                    DataTable dtrow = dsXmlData.Tables["tblCargoPickup"];
                    for (int iRow = 0; iRow < dtrow.Rows.Count; iRow++)
                    {
                        SqlCmd = new SqlCommand();
                        SqlParam = new SqlParameter();
                        SqlCmd.Connection = SqlCon;
                        SqlCmd.CommandText = "USP_PickupChargeSave";
                        SqlCmd.CommandType = CommandType.StoredProcedure;
                        SqlCmd.Transaction = sqlTran;
                        // AddWithValue infers the SQL type from the CLR value: long maps to
                        // BigInt, double to Float and string to NVarChar.
                        SqlParam = SqlCmd.Parameters.AddWithValue("@BranchId", Convert.ToInt64(dtrow.Rows[iRow][PickupCharges.BranchId]));
                        SqlParam = SqlCmd.Parameters.AddWithValue("@MilesFrom", Convert.ToDouble(dtrow.Rows[iRow][PickupCharges.MilesFrom]));
                        SqlParam = SqlCmd.Parameters.AddWithValue("@MilesTo", Convert.ToDouble(dtrow.Rows[iRow][PickupCharges.MilesTo]));
                        SqlParam = SqlCmd.Parameters.AddWithValue("@NoOfBox", Convert.ToDouble(dtrow.Rows[iRow][PickupCharges.NoOfBox]));
                        SqlParam = SqlCmd.Parameters.AddWithValue("@Rate", Convert.ToDouble(dtrow.Rows[iRow][PickupCharges.Rate]));

                        // Both the created and modified audit pairs are sent for every row,
                        // whatever its OpType.
                        SqlParam = SqlCmd.Parameters.Add("@CreatedBy", Convert.ToInt64(dtrow.Rows[iRow][PickupCharges.CreatedBy]));
                        SqlParam = SqlCmd.Parameters.Add("@CreatedDate", dtrow.Rows[iRow][PickupCharges.CreatedDate].ToString());
                        SqlParam = SqlCmd.Parameters.Add("@ModifiedBy", Convert.ToInt64(dtrow.Rows[iRow][PickupCharges.ModifiedBy]));
                        SqlParam = SqlCmd.Parameters.Add("@ModifiedDate", dtrow.Rows[iRow][PickupCharges.ModifyDate].ToString());
                        SqlParam = SqlCmd.Parameters.AddWithValue("@Optype", dtrow.Rows[iRow][PickupCharges.OpType].ToString());
                        SqlParam = SqlCmd.Parameters.AddWithValue("@PickupId", Convert.ToInt64(dtrow.Rows[iRow][PickupCharges.PickupId]));
                        SqlCmd.ExecuteNonQuery();
                        // The value is set inside the loop, so it becomes 1 as soon as the first
                        // row is written and stays 1 after that.
                        resultValue = 1;
                    }
                }

                // The delete and all inserts are committed together, and then the finally block
                // releases the connection before the result is returned.
                sqlTran.Commit();
            }
            catch (SqlException sqlEx)
            {
                if (sqlTran != null) sqlTran.Rollback();
                return sqlEx.Message;
            }
            finally
            {
                SqlParam = null;
                sqlTran = null;
                SqlCmd = null;
                DisposeConnect();
            }
            // Reached only after a successful commit, because the SqlException path returns the
            // error message from inside its catch.
            return resultValue.ToString();
        }

        ///<summary>
        /// Parameter Save
        /// </summary>
        [WebMethod(Description = "Parameter Save")]
        public string ParameterSave(XmlDocument xmlDoc)
        {
            SqlCommand SqlCmd = null;
            SqlParameter SqlParam = new SqlParameter();
            DataSet dsXmlData = new DataSet();
            // Saves one parameters row through USP_PARAMETERS_SAVE in a transaction and returns an
            // empty string on success.
            dsXmlData = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                if (dsXmlData.Tables.Count != 0)
                {
                    SqlCmd = new SqlCommand();
                    SqlParam = new SqlParameter();
                    SqlCmd.Connection = SqlCon;
                    SqlCmd.CommandText = "USP_PARAMETERS_SAVE";
                    SqlCmd.CommandType = CommandType.StoredProcedure;
                    SqlCmd.Transaction = sqlTran;
                    // Only the first row of "TBS_PARAMETERS_MST" is read. Columns are addressed by
                    // literal names, so a missing column throws ArgumentException, which is not
                    // caught.
                    DataRow drRow = dsXmlData.Tables["TBS_PARAMETERS_MST"].Rows[0];
                    // Most settings are passed as strings from ToString, so DBNull becomes an
                    // empty string. Company_Id and the other Convert-based values throw on DBNull
                    // instead.
                    SqlParam = SqlCmd.Parameters.AddWithValue("@Company_Id", Convert.ToInt64(drRow["Company_Id"]));
                    SqlParam = SqlCmd.Parameters.AddWithValue("@With_DCRate", drRow["With_DCRate"].ToString());
                    SqlParam = SqlCmd.Parameters.AddWithValue("@Direct_Print", drRow["Direct_Print"].ToString());
                    SqlParam = SqlCmd.Parameters.AddWithValue("@With_Inventory", drRow["With_Inventory"].ToString());
                    SqlParam = SqlCmd.Parameters.AddWithValue("@Signature_Required", drRow["Signature_Required"].ToString());
                    SqlParam = SqlCmd.Parameters.AddWithValue("@Invoice_Signature_Required", drRow["Invoice_Signature_Required"].ToString());
                    SqlParam = SqlCmd.Parameters.AddWithValue("@Exceed_Days", drRow["Exceed_Days"].ToString());
                    SqlParam = SqlCmd.Parameters.AddWithValue("@Dc_No_Of_Copies", drRow["Dc_No_Of_Copies"].ToString());
                    SqlParam = SqlCmd.Parameters.AddWithValue("@Invoice_No_Of_Copies", drRow["Invoice_No_Of_Copies"].ToString());
                    SqlParam = SqlCmd.Parameters.AddWithValue("@Other_No_Of_Copies", drRow["Other_No_Of_Copies"].ToString());
                    SqlParam = SqlCmd.Parameters.AddWithValue("@Report_Left_Header", drRow["Report_Left_Header"].ToString());
                    SqlParam = SqlCmd.Parameters.AddWithValue("@Report_Center_Header", drRow["Report_Center_Header"].ToString());
                    SqlParam = SqlCmd.Parameters.AddWithValue("@Report_Right_Header", drRow["Report_Right_Header"].ToString());
                    SqlParam = SqlCmd.Parameters.AddWithValue("@Receipt_Allowance", drRow["Receipt_Allowance"].ToString());
                    SqlParam = SqlCmd.Parameters.AddWithValue("@Receipt_Allowance_Percentage", drRow["Receipt_Allowance_Percentage"].ToString());
                    SqlParam = SqlCmd.Parameters.AddWithValue("@FINANCIAL_YEAR", drRow["FINANCIAL_YEAR"].ToString());
                    SqlParam = SqlCmd.Parameters.AddWithValue("@SMR", drRow["SMR"].ToString());
                    SqlParam = SqlCmd.Parameters.AddWithValue("@RestricedMTN", drRow["RestricedMTN"].ToString());
                    SqlParam = SqlCmd.Parameters.AddWithValue("@Powerpwd", drRow["Powerpwd"].ToString());
                    SqlParam = SqlCmd.Parameters.AddWithValue("@MultiShipper", drRow["MultiShipper"].ToString());
                    // These five values are sent as doubles, and printFrmt and CountryOfOrigin_id
                    // as longs. AddWithValue types them as Float and BigInt.
                    SqlParam = SqlCmd.Parameters.AddWithValue("@PMCourier", Convert.ToDouble(drRow["PMCourier"]));
                    SqlParam = SqlCmd.Parameters.AddWithValue("@PMCargo", Convert.ToDouble(drRow["PMCargo"]));
                    SqlParam = SqlCmd.Parameters.AddWithValue("@PCMCourier", Convert.ToDouble(drRow["PCMCourier"]));
                    SqlParam = SqlCmd.Parameters.AddWithValue("@PCMCargo", Convert.ToDouble(drRow["PCMCargo"]));
                    SqlParam = SqlCmd.Parameters.AddWithValue("@MinComm", Convert.ToDouble(drRow["MinComm"]));
                    SqlParam = SqlCmd.Parameters.AddWithValue("@printFrmt", Convert.ToInt64(drRow["printFrmt"]));
                    SqlParam = SqlCmd.Parameters.AddWithValue("@Currency", drRow["Currency"].ToString());
                    SqlParam = SqlCmd.Parameters.AddWithValue("@CountryOfOrigin_id", Convert.ToInt64(drRow["CountryOfOrigin_id"]));
                    SqlParam = SqlCmd.Parameters.AddWithValue("@IsUOMHidden_Web", drRow["IsUOMHidden_Web"].ToString());
                    // The column is read as "OpType" and passed as @Optype, so the procedure
                    // chooses between insert and update from this value.
                    SqlParam = SqlCmd.Parameters.AddWithValue("@Optype", drRow["OpType"].ToString());
                    SqlCmd.ExecuteNonQuery();


                }
                // With no tables in the DataSet, the command is skipped and an empty transaction
                // is committed, giving the same "" result as a successful save.
                sqlTran.Commit();
            }
            catch (SqlException sqlEx)
            {
                if (sqlTran != null) sqlTran.Rollback();
                return sqlEx.Message;
            }
            finally
            {
                SqlParam = null;
                sqlTran = null;
                SqlCmd = null;
                DisposeConnect();
            }
            // An empty string means success. The SqlException path returns the error message
            // instead.
            return "";
        }
    }
}
