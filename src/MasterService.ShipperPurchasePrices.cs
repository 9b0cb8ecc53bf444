/*
 * Saves shipper and agent pricing: courier and cargo purchase-price quotes, courier overweight and
 * oversize charges, and shipper weight slabs. Each web method converts the XML argument into a
 * DataSet, opens SqlCon through MakeConnect and runs all of its stored procedures inside the
 * class-level sqlTran, so a header and its detail rows commit or roll back together. Header saves
 * make the quote id the last parameter, mark it InputOutput and use its output only when Optype is
 * "New"; each detail procedure then receives that id as @QuoteId. A SqlException rolls back the
 * transaction and returns its message in place of the id, and a missing detail table is skipped by
 * catching NullReferenceException.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Xml;
using System.Data;
using System.Data.SqlClient;
using ASK.TIMMS.CONSTANTS;
using ASK.TIMMS.CONSTANTS.Master;

namespace CALLAVEL.TARGET.BS.WebService
{
    /// <summary>
    /// Master Services Used In Target Business Solution
    /// </summary>
    public partial class MasterService : System.Web.Services.WebService
    {
        #region Quote Creation
        /// <summary>
        /// Saves a courier purchase-price quote header and then its rate lines per zone and weight
        /// band, returning the quote id or the SQL error text.
        /// </summary>
        [WebMethod(Description = "Courier Shipper Purchase Price Save")]
        public string CourierShipperPurchasePrice(XmlDocument xmlDoc)
        {
            SqlCommand Sqlcmd = null;
            SqlParameter SqlParam = new SqlParameter();
            DataSet DsCourierShipperPurchasePriceSave = new DataSet();
            Int64 iQuoteId = 0;
            int i = 0, j = 0;
            DsCourierShipperPurchasePriceSave = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                #region CourierShipperPriceHeaderSave
                if (DsCourierShipperPurchasePriceSave.Tables.Count != 0)
                {
                    Sqlcmd = new SqlCommand();
                    SqlParam = new SqlParameter();
                    Sqlcmd.Connection = SqlCon;
                    Sqlcmd.CommandText = "USP_CourierShpPurPriceHdr_Save";
                    Sqlcmd.CommandType = CommandType.StoredProcedure;
                    Sqlcmd.Transaction = sqlTran;
                    DataRow dr;
                    // Only the first header row is used; a missing or empty header table throws
                    // here, outside both the SqlException handler and the NullReferenceException
                    // catch used for the details.
                    dr = DsCourierShipperPurchasePriceSave.Tables[CourierShipperPurchasePriceHeader.TableName].Rows[0];
                    SqlParam = Sqlcmd.Parameters.Add("@QuoteNo", dr[CourierShipperPurchasePriceHeader.QuoteNo].ToString());
                    SqlParam = Sqlcmd.Parameters.Add("@QuoteDate", dr[CourierShipperPurchasePriceHeader.QuoteDate].ToString());
                    SqlParam = Sqlcmd.Parameters.Add("@ShipperId", Convert.ToInt64(dr[CourierShipperPurchasePriceHeader.ShipperId]));
                    // Package, Sourcing, Remarks and FinancialYear are passed as raw cell objects,
                    // so DBNull reaches the procedure as NULL rather than an empty string.
                    SqlParam = Sqlcmd.Parameters.Add("@Package", dr[CourierShipperPurchasePriceHeader.Package]);
                    SqlParam = Sqlcmd.Parameters.Add("@Sourcing", dr[CourierShipperPurchasePriceHeader.Sourcing]);
                    SqlParam = Sqlcmd.Parameters.Add("@Remarks", dr[CourierShipperPurchasePriceHeader.Remarks]);
                    SqlParam = Sqlcmd.Parameters.Add("@FinancialYear", dr[CourierShipperPurchasePriceHeader.FinancialYear]);                    
                    SqlParam = Sqlcmd.Parameters.Add("@ClrTaxPer", Convert.ToDouble(dr[CourierShipperPurchasePriceHeader.ClrTaxPer].ToString()));
                    SqlParam = Sqlcmd.Parameters.Add("@ScnTaxPer", Convert.ToDouble(dr[CourierShipperPurchasePriceHeader.ScnTaxPer].ToString()));
                    SqlParam = Sqlcmd.Parameters.Add("@AirTaxPer", Convert.ToDouble(dr[CourierShipperPurchasePriceHeader.AirTaxPer].ToString()));
                    SqlParam = Sqlcmd.Parameters.Add("@DelTaxPer", Convert.ToDouble(dr[CourierShipperPurchasePriceHeader.DelTaxPer].ToString()));
                    if (dr[ShipperPriceHeader.Optype].ToString() == "New")
                    {
                        SqlParam = Sqlcmd.Parameters.Add("@CreatedBy", Convert.ToInt64(dr[CourierShipperPurchasePriceHeader.CreatedBy]));                        
                        SqlParam = Sqlcmd.Parameters.Add("@CreatedDate", dr[CourierShipperPurchasePriceHeader.CreatedDate].ToString());
                    }
                    else
                    {
                        SqlParam = Sqlcmd.Parameters.Add("@ModifiedBy", Convert.ToInt64(dr[CourierShipperPurchasePriceHeader.ModifiedBy]));                       
                        SqlParam = Sqlcmd.Parameters.Add("@ModifiedDate", dr[CourierShipperPurchasePriceHeader.ModifiedDate].ToString());
                    }
                    SqlParam = Sqlcmd.Parameters.Add("@Optype", dr[CourierShipperPurchasePriceHeader.Optype].ToString());
                    // @QuoteId is added last so that SqlParam ends on it and becomes the
                    // InputOutput id.
                    SqlParam = Sqlcmd.Parameters.Add("@QuoteId", Convert.ToInt64(dr[CourierShipperPurchasePriceHeader.QuoteId]));
                    SqlParam.Direction = System.Data.ParameterDirection.InputOutput;
                    SqlParam.DbType = System.Data.DbType.Int64;
                    Sqlcmd.ExecuteNonQuery();
                    // Example: Optype "New" with QuoteId 0 and the procedure assigning 30 sets
                    // iQuoteId to 30; otherwise iQuoteId is the QuoteId from the row.
                    if (dr[CourierShipperPurchasePriceHeader.Optype].ToString() == "New")
                    {
                        iQuoteId = Convert.ToInt64(SqlParam.Value);
                    }
                    else
                    {
                        iQuoteId = Convert.ToInt64(dr[CourierShipperPurchasePriceHeader.QuoteId]);
                    }
                }
                #endregion

                #region CourierShpPurPriceDtlSave
                // If the DataSet has no detail table, the lookup yields null, the Rows access
                // throws NullReferenceException and the empty catch skips detail saving, so only
                // the header is committed.
                try
                {
                    if (DsCourierShipperPurchasePriceSave.Tables[CourierShipperPurchasePriceDetail.TableName].Rows.Count != 0)
                    {
                        DataTable dTable = DsCourierShipperPurchasePriceSave.Tables[CourierShipperPurchasePriceDetail.TableName];
                        for (j = 0; j < dTable.Rows.Count; j++)
                        {
                            Sqlcmd = new SqlCommand();
                            SqlParam = new SqlParameter();
                            Sqlcmd.Connection = SqlCon;
                            Sqlcmd.CommandText = "USP_CourierShpPurPriceDtl_Save";
                            Sqlcmd.CommandType = CommandType.StoredProcedure;
                            Sqlcmd.Transaction = sqlTran;
                            // Every rate line takes the header's iQuoteId, never an id of its own,
                            // so the lines attach to the header saved just above.
                            SqlParam = Sqlcmd.Parameters.Add("@QuoteId", iQuoteId);
                            SqlParam = Sqlcmd.Parameters.Add("@ZoneId", Convert.ToInt64(dTable.Rows[j][CourierShipperPurchasePriceDetail.ZoneId]));
                            SqlParam = Sqlcmd.Parameters.Add("@Package", dTable.Rows[j][CourierShipperPurchasePriceDetail.Package].ToString());
                            SqlParam = Sqlcmd.Parameters.Add("@Soucing", dTable.Rows[j][CourierShipperPurchasePriceDetail.Soucing].ToString());
                            // The weight limits and the four rates are parsed as doubles from
                            // their text, so each cell must hold a number.
                            SqlParam = Sqlcmd.Parameters.Add("@Minweight", Convert.ToDouble(dTable.Rows[j][CourierShipperPurchasePriceDetail.Minweight].ToString()));
                            SqlParam = Sqlcmd.Parameters.Add("@Maxweight", Convert.ToDouble(dTable.Rows[j][CourierShipperPurchasePriceDetail.Maxweight].ToString()));
                            SqlParam = Sqlcmd.Parameters.Add("@ClrRate", Convert.ToDouble(dTable.Rows[j][CourierShipperPurchasePriceDetail.ClrRate].ToString()));
                            SqlParam = Sqlcmd.Parameters.Add("@ScnRate", Convert.ToDouble(dTable.Rows[j][CourierShipperPurchasePriceDetail.ScnRate].ToString()));
                            SqlParam = Sqlcmd.Parameters.Add("@AirRate", Convert.ToDouble(dTable.Rows[j][CourierShipperPurchasePriceDetail.AirRate].ToString()));
                            SqlParam = Sqlcmd.Parameters.Add("@DelRate", Convert.ToDouble(dTable.Rows[j][CourierShipperPurchasePriceDetail.DelRate].ToString()));                            
                            // QuotedtlId is sent as text, and each line sends its own OpType,
                            // separate from the header's Optype.
                            SqlParam = Sqlcmd.Parameters.Add("@QuotedtlId", dTable.Rows[j][CourierShipperPurchasePriceDetail.QuotedtlId].ToString());
                            SqlParam = Sqlcmd.Parameters.Add("@OpType", dTable.Rows[j][CourierShipperPurchasePriceDetail.Optype].ToString());
                            Sqlcmd.ExecuteNonQuery();
                        }
                    }
                }
                catch (NullReferenceException) { }
                #endregion
                // The header and every rate line commit together; a SqlException on any line also
                // rolls back the header.
                sqlTran.Commit();
                return Convert.ToString(iQuoteId);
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
                Sqlcmd = null;
                DisposeConnect();
            }
        }

        /// <summary>
        /// Saves one courier over-charge record, holding the overweight and oversize limits with
        /// their extra charges for an agent, and returns its quote id or the SQL error text.
        /// </summary>
        [WebMethod(Description = "Courier Over Charge Save")]
        public string CourierOverChargeSave(XmlDocument xmlDoc)
        {
            SqlCommand Sqlcmd = null;
            SqlParameter SqlParam = new SqlParameter();
            Int64 iQuoteId = 0;
            DataSet DsMastershpSave = new DataSet();
            DsMastershpSave = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                #region CourierOverChargeSave
                if (DsMastershpSave.Tables.Count != 0)
                {
                    Sqlcmd = new SqlCommand();
                    SqlParam = new SqlParameter();
                    Sqlcmd.Connection = SqlCon;
                    Sqlcmd.CommandText = "USP_CourierOverCharge_Save";
                    Sqlcmd.CommandType = CommandType.StoredProcedure;
                    Sqlcmd.Transaction = sqlTran;

                    DataRow drcourieroverhead;
                    drcourieroverhead = DsMastershpSave.Tables[CourierOverChargeConstants.TableName].Rows[0];
                    // QuoteNo must be numeric here because it goes through Convert.ToInt64,
                    // whereas the courier purchase-price header sends it as text.
                    SqlParam = Sqlcmd.Parameters.Add("@QuoteNo", Convert.ToInt64(drcourieroverhead[CourierOverChargeConstants.QuoteNo]));
                    SqlParam = Sqlcmd.Parameters.Add("@QuoteDate", drcourieroverhead[CourierOverChargeConstants.QuoteDate].ToString());
                    SqlParam = Sqlcmd.Parameters.Add("@AgentId", Convert.ToInt64(drcourieroverhead[CourierOverChargeConstants.AgentId]));
                    // The type values go through SimulateVal.Val and the limits and charges
                    // through SimulateVal.Decimal2, rather than through Convert.
                    SqlParam = Sqlcmd.Parameters.Add("@OverWeightType", SimulateVal.Val(drcourieroverhead[CourierOverChargeConstants.OverWeightType]));
                    SqlParam = Sqlcmd.Parameters.Add("@OverWeightMaxWt", SimulateVal.Decimal2(drcourieroverhead[CourierOverChargeConstants.OverWeightMaxWt]));
                    SqlParam = Sqlcmd.Parameters.Add("@OverWeightAddCharge", SimulateVal.Decimal2(drcourieroverhead[CourierOverChargeConstants.OverWeightAddCharge]));
                    SqlParam = Sqlcmd.Parameters.Add("@OverSizeType", SimulateVal.Val(drcourieroverhead[CourierOverChargeConstants.OverSizeType]));
                    SqlParam = Sqlcmd.Parameters.Add("@OverSizeMaxSize", SimulateVal.Decimal2(drcourieroverhead[CourierOverChargeConstants.OverSizeMaxSize]));
                    SqlParam = Sqlcmd.Parameters.Add("@OverSizeAddCharge", SimulateVal.Decimal2(drcourieroverhead[CourierOverChargeConstants.OverSizeAddCharge]));
                    if (drcourieroverhead[CargoStdPrice.Optype].ToString() == "New")
                    {
                        SqlParam = Sqlcmd.Parameters.Add("@CreatedBy", Convert.ToInt64(drcourieroverhead[CourierOverChargeConstants.CreatedBy]));
                        SqlParam = Sqlcmd.Parameters.Add("@CreatedDate", drcourieroverhead[CourierOverChargeConstants.CreatedDate].ToString());
                    }
                    else
                    {
                        SqlParam = Sqlcmd.Parameters.Add("@ModifiedBy", Convert.ToInt64(drcourieroverhead[CourierOverChargeConstants.ModifiedBy]));
                        SqlParam = Sqlcmd.Parameters.Add("@ModifiedDate", drcourieroverhead[CourierOverChargeConstants.ModifiedDate].ToString());
                    }
                    SqlParam = Sqlcmd.Parameters.Add("@FinancialYear", drcourieroverhead[CourierOverChargeConstants.FinancialYear].ToString());
                    SqlParam = Sqlcmd.Parameters.Add("@Active", drcourieroverhead[CourierOverChargeConstants.Active].ToString());
                    SqlParam = Sqlcmd.Parameters.Add("@Optype", drcourieroverhead[CourierOverChargeConstants.Optype].ToString());
                    // @QuoteId is the final parameter, so SqlParam refers to it when Direction and
                    // DbType are set.
                    SqlParam = Sqlcmd.Parameters.Add("@QuoteId", Convert.ToInt64(drcourieroverhead[CourierOverChargeConstants.QuoteId]));
                    SqlParam.Direction = System.Data.ParameterDirection.InputOutput;
                    SqlParam.DbType = System.Data.DbType.Int64;
                    Sqlcmd.ExecuteNonQuery();
                    // Example: Optype "New" with QuoteId 0 and an assigned 7 returns "7"; an
                    // update returns the QuoteId that was sent.
                    if (drcourieroverhead[CourierOverChargeConstants.Optype].ToString() == "New")
                    {
                        iQuoteId = Convert.ToInt64(SqlParam.Value);
                    }
                    else
                    {
                        iQuoteId = Convert.ToInt64(drcourieroverhead[CourierOverChargeConstants.QuoteId]);
                    }
                }
                #endregion
                // There are no detail rows, so the single procedure call is all that is committed.
                sqlTran.Commit();
                return Convert.ToString(iQuoteId);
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
                Sqlcmd = null;
                DisposeConnect();
            }
        }

        /// <summary>
        /// Saves a cargo purchase-price quote with two detail sets, box rates by country and source
        /// and warehouse rates by container, all in one transaction; it returns the quote id or the
        /// SQL error text.
        /// </summary>
        [WebMethod(Description = "Cargo Shipper Purchase Price Save")]
        public string CargoShipperPurchasePrice(XmlDocument xmlDoc)
        {
            SqlCommand Sqlcmd = null;
            SqlParameter SqlParam = new SqlParameter();            
            DataSet DsCargoShipperPurchasePriceSave = new DataSet();
            Int64 iQuoteId = 0;
            int i = 0, j = 0;
            DsCargoShipperPurchasePriceSave = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                #region CargoShpPurPriceHdrSave
                if (DsCargoShipperPurchasePriceSave.Tables.Count != 0)
                {
                    Sqlcmd = new SqlCommand();
                    SqlParam = new SqlParameter();
                    Sqlcmd.Connection = SqlCon;
                    Sqlcmd.CommandText = "USP_CargoShpPurPriceHdr_Save";
                    Sqlcmd.CommandType = CommandType.StoredProcedure;
                    Sqlcmd.Transaction = sqlTran;
                    DataRow dr;                  
                    dr = DsCargoShipperPurchasePriceSave.Tables[CargoShipperPurchasePriceConstants.TableName].Rows[0];
                    // QuoteNo and AgentId must convert to Int64, or the conversion throws before
                    // the procedure runs.
                    SqlParam = Sqlcmd.Parameters.Add("@QuoteNo", Convert.ToInt64(dr[CargoShipperPurchasePriceConstants.QuoteNo]));
                    SqlParam = Sqlcmd.Parameters.Add("@QuoteDate", dr[CargoShipperPurchasePriceConstants.QuoteDate].ToString());
                    SqlParam = Sqlcmd.Parameters.Add("@AgentId", Convert.ToInt64(dr[CargoShipperPurchasePriceConstants.AgentId]));
                    SqlParam = Sqlcmd.Parameters.Add("@ShipMode", dr[CargoShipperPurchasePriceConstants.ShipMode].ToString());
                    SqlParam = Sqlcmd.Parameters.Add("@Remarks", dr[CargoShipperPurchasePriceConstants.Remarks].ToString());
                    SqlParam = Sqlcmd.Parameters.Add("@ClrTaxPer", Convert.ToDouble(dr[CargoShipperPurchasePriceConstants.ClrTaxPer]));
                    SqlParam = Sqlcmd.Parameters.Add("@WhTaxPer", Convert.ToDouble(dr[CargoShipperPurchasePriceConstants.WhTaxPer]));
                    SqlParam = Sqlcmd.Parameters.Add("@ShipTaxPer", Convert.ToDouble(dr[CargoShipperPurchasePriceConstants.ShipTaxPer]));
                    if (dr[CargoShipperPurchasePriceConstants.Optype].ToString() == "New")
                    {
                        SqlParam = Sqlcmd.Parameters.Add("@CreatedBy", Convert.ToInt64(dr[CargoShipperPurchasePriceConstants.CreatedBy]));
                        SqlParam = Sqlcmd.Parameters.Add("@CreatedDate", dr[CargoShipperPurchasePriceConstants.CreatedDate].ToString());
                    }
                    else
                    {
                        // The update branch reads the ModifyBy and ModifyDate columns but sends
                        // them as @ModifiedBy and @ModifiedDate.
                        SqlParam = Sqlcmd.Parameters.Add("@ModifiedBy", Convert.ToInt64(dr[CargoShipperPurchasePriceConstants.ModifyBy]));
                        SqlParam = Sqlcmd.Parameters.Add("@ModifiedDate", dr[CargoShipperPurchasePriceConstants.ModifyDate].ToString());
                    }
                    SqlParam = Sqlcmd.Parameters.Add("@FinancialYear", dr[CargoShipperPurchasePriceConstants.FinancialYear].ToString());
                    SqlParam = Sqlcmd.Parameters.Add("@Optype", dr[CargoShipperPurchasePriceConstants.Optype].ToString());
                    // @QuoteId is added last so that SqlParam holds it for the InputOutput setup.
                    SqlParam = Sqlcmd.Parameters.Add("@QuoteId", Convert.ToInt64(dr[CargoShipperPurchasePriceConstants.QuoteId]));
                    SqlParam.Direction = System.Data.ParameterDirection.InputOutput;
                    SqlParam.DbType = System.Data.DbType.Int64;
                    Sqlcmd.ExecuteNonQuery();
                    // Example: Optype "New" with QuoteId 0 and the procedure assigning 55 gives 55
                    // to both detail sets; otherwise the row's QuoteId is used.
                    if (dr[CargoShipperPurchasePriceConstants.Optype].ToString() == "New")
                    {
                        iQuoteId = Convert.ToInt64(SqlParam.Value);
                    }
                    else
                    {
                        iQuoteId = Convert.ToInt64(dr[CargoShipperPurchasePriceConstants.QuoteId]);
                    }                   
                }
                #endregion

                #region CargoShpPurPriceDtlSave
                // Each detail set has its own try block, so a missing box-rate table does not stop
                // the warehouse rates from being saved.
                try
                {
                    if (DsCargoShipperPurchasePriceSave.Tables[CargoShipperPurchasePriceConstants.TableNameDtl].Rows.Count != 0)
                    {
                        DataTable dTable = DsCargoShipperPurchasePriceSave.Tables[CargoShipperPurchasePriceConstants.TableNameDtl];                       
                        for (j = 0; j < dTable.Rows.Count; j++)
                        {
                            Sqlcmd = new SqlCommand();
                            SqlParam = new SqlParameter();
                            Sqlcmd.Connection = SqlCon;
                            Sqlcmd.CommandText = "USP_CargoShpPurPriceDtl_Save";
                            Sqlcmd.CommandType = CommandType.StoredProcedure;
                            Sqlcmd.Transaction = sqlTran;                           
                            // Box-rate lines are tied to the header through iQuoteId, not through
                            // a value from their own row.
                            SqlParam = Sqlcmd.Parameters.Add("@QuoteId", iQuoteId);
                            // BoxTypeId, BoxSizeId and CountryId are sent as text, while SourceId
                            // and ClrRate must parse as doubles.
                            SqlParam = Sqlcmd.Parameters.Add("@BoxTypeId", dTable.Rows[j][CargoShipperPurchasePriceConstants.BoxTypeId].ToString());
                            SqlParam = Sqlcmd.Parameters.Add("@BoxSizeId", dTable.Rows[j][CargoShipperPurchasePriceConstants.BoxSizeId].ToString());
                            SqlParam = Sqlcmd.Parameters.Add("@CountryId", dTable.Rows[j][CargoShipperPurchasePriceConstants.CountryId].ToString());
                            SqlParam = Sqlcmd.Parameters.Add("@SourceId", Convert.ToDouble(dTable.Rows[j][CargoShipperPurchasePriceConstants.SourceId]));
                            SqlParam = Sqlcmd.Parameters.Add("@ClrRate", Convert.ToDouble(dTable.Rows[j][CargoShipperPurchasePriceConstants.ClrRate]));
                            SqlParam = Sqlcmd.Parameters.Add("@OpType", dTable.Rows[j][CargoShipperPurchasePriceConstants.Optype].ToString());
                            Sqlcmd.ExecuteNonQuery();
                        }
                    }
                }
                catch (NullReferenceException) { }
                #endregion

                #region CargoShipperPurchasePriceDtlWhSave
                try
                {
                    // Warehouse rates come from their own table; if that table is absent, the
                    // NullReferenceException is caught and only this set is skipped.
                    if (DsCargoShipperPurchasePriceSave.Tables[CargoShipperPurchasePriceConstants.DtlTableName_Warehouse].Rows.Count != 0)
                    {
                        DataTable dTable = DsCargoShipperPurchasePriceSave.Tables[CargoShipperPurchasePriceConstants.DtlTableName_Warehouse];
                        for (j = 0; j < dTable.Rows.Count; j++)
                        {
                            Sqlcmd = new SqlCommand();
                            SqlParam = new SqlParameter();
                            Sqlcmd.Connection = SqlCon;
                            Sqlcmd.CommandText = "USP_CargoWhShpRateDtl_Save";
                            Sqlcmd.CommandType = CommandType.StoredProcedure;
                            Sqlcmd.Transaction = sqlTran;
                            // Warehouse lines share the same iQuoteId as the box-rate lines.
                            SqlParam = Sqlcmd.Parameters.Add("@QuoteId", iQuoteId);
                            SqlParam = Sqlcmd.Parameters.Add("@WhCountryId", dTable.Rows[j][CargoShipperPurchasePriceConstants.WhCountryId].ToString());
                            SqlParam = Sqlcmd.Parameters.Add("@WhSourceId", dTable.Rows[j][CargoShipperPurchasePriceConstants.WhSourceId].ToString());
                            SqlParam = Sqlcmd.Parameters.Add("@WhContainerId", dTable.Rows[j][CargoShipperPurchasePriceConstants.WhContainerId].ToString());
                            // WhRate and ShiplinerRate must convert to double; DBNull throws
                            // InvalidCastException outside the SqlException handler.
                            SqlParam = Sqlcmd.Parameters.Add("@WhRate", Convert.ToDouble(dTable.Rows[j][CargoShipperPurchasePriceConstants.WhRate]));
                            SqlParam = Sqlcmd.Parameters.Add("@ShiplinerRate", Convert.ToDouble(dTable.Rows[j][CargoShipperPurchasePriceConstants.ShiplinerRate]));
                            SqlParam = Sqlcmd.Parameters.Add("@OpType", dTable.Rows[j][CargoShipperPurchasePriceConstants.Optype].ToString());
                            Sqlcmd.ExecuteNonQuery();
                        }
                    }
                }
                catch (NullReferenceException) { }
                #endregion
                // The header, box rates and warehouse rates commit together; a SqlException in any
                // of them rolls back all three.
                sqlTran.Commit();
                return Convert.ToString(iQuoteId);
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
                Sqlcmd = null;
                DisposeConnect();
            }
        }
        #endregion

        #region Shipper Weight
        /// <summary>
        /// Replaces a shipper's weight slabs for one package by deleting the existing slabs and
        /// then saving every row sent, and returns the id of the last slab processed or the SQL
        /// error text.
        /// </summary>
        [WebMethod(Description = "Shipper Weight Save")]
        public string ShipperWeightSave(XmlDocument xmlDoc)
        {
            SqlCommand Sqlcmd = null;
            SqlParameter SqlParam = new SqlParameter();

            DataSet DsWeightSave = new DataSet();
            Int64 iWeightId = 0;          
            int i = 0;
            DsWeightSave = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();

                #region ShipperWeightDelete
                // The delete runs first and in the same transaction, so a failure in a later
                // insert restores the old slabs on rollback. ShipperId and Package for the delete
                // come only from the first row, so rows for any other shipper or package are saved
                // without their old slabs being cleared.
                if (DsWeightSave.Tables.Count != 0)
                {
                    Sqlcmd = new SqlCommand();
                    SqlParam = new SqlParameter();
                    Sqlcmd.Connection = SqlCon;
                    Sqlcmd.CommandText = "USP_ShipperWt_Delete";
                    Sqlcmd.CommandType = CommandType.StoredProcedure;
                    Sqlcmd.Transaction = sqlTran;
                    DataRow drsave;
                    drsave = DsWeightSave.Tables[ShipperWeight.TableName].Rows[0];
                    SqlParam = Sqlcmd.Parameters.Add("@ShipperId", drsave[ShipperWeight.ShipperId].ToString());
                    SqlParam = Sqlcmd.Parameters.Add("@Package", drsave[ShipperWeight.Package].ToString());
                    Sqlcmd.ExecuteNonQuery();
                }
                #endregion
                #region ShipperWeightSave
                // The save loop walks the same table whose first row drove the delete.
                if (DsWeightSave.Tables.Count != 0)
                {
                    if (DsWeightSave.Tables[ShipperWeight.TableName].Rows.Count != 0)
                    {
                        DataTable dTable = DsWeightSave.Tables[ShipperWeight.TableName];
                        for (i = 0; i < dTable.Rows.Count; i++)
                        {
                            // A new command is built for each slab so that parameters from the
                            // previous row are not reused.
                            Sqlcmd = new SqlCommand();
                            SqlParam = new SqlParameter();
                            Sqlcmd.Connection = SqlCon;
                            Sqlcmd.CommandText = "USP_ShipperWt_Save";
                            Sqlcmd.CommandType = CommandType.StoredProcedure;
                            Sqlcmd.Transaction = sqlTran;
                            SqlParam = Sqlcmd.Parameters.Add("@ShipperId", Convert.ToInt64(dTable.Rows[i][ShipperWeight.ShipperId]));
                            // Package is passed as the cell object, so DBNull is sent as NULL.
                            SqlParam = Sqlcmd.Parameters.Add("@Package", dTable.Rows[i][ShipperWeight.Package]);
                            SqlParam = Sqlcmd.Parameters.Add("@MinWt", Convert.ToDouble(dTable.Rows[i][ShipperWeight.MinWt].ToString()));
                            SqlParam = Sqlcmd.Parameters.Add("@MaxWt", Convert.ToDouble(dTable.Rows[i][ShipperWeight.MaxWt].ToString()));
                            // NetRate is sent as text, while MinWt and MaxWt are parsed as
                            // doubles.
                            SqlParam = Sqlcmd.Parameters.Add("@NetRate", dTable.Rows[i][ShipperWeight.NetRate].ToString());
                            // @ShipperwtId is added last so that SqlParam ends on it and becomes
                            // the InputOutput id.
                            SqlParam = Sqlcmd.Parameters.Add("@ShipperwtId", Convert.ToInt64(dTable.Rows[i][ShipperWeight.ShipperwtId]));
                            SqlParam.Direction = System.Data.ParameterDirection.InputOutput;
                            SqlParam.DbType = System.Data.DbType.Int64;
                            Sqlcmd.ExecuteNonQuery();
                            // This branch depends on the id rather than an OpType: a non-zero
                            // ShipperwtId is kept, and zero takes the procedure's output.
                            // iWeightId is overwritten on every row, so only the last row counts;
                            // for example, rows with ids 5 and 0, where the procedure assigns 31
                            // to the second, return "31".
                            if (Convert.ToInt64(dTable.Rows[i][ShipperWeight.ShipperwtId]) != 0)
                            {
                                iWeightId = Convert.ToInt64(dTable.Rows[i][ShipperWeight.ShipperwtId]);
                            }
                            else
                            {
                                iWeightId = Convert.ToInt64(SqlParam.Value);
                            }
                        }
                    }
                }
                #endregion
                // With no tables, no procedure runs and "0" is returned after an empty commit.
                sqlTran.Commit();
                return Convert.ToString(iWeightId);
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
                Sqlcmd = null;
                DisposeConnect();
            }
        }
        #endregion
    }
}
