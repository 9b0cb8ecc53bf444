/*
 * Saves four kinds of master record sent as XML: shipper liners with their weight-range prices and
 * sources, zones with their countries, branch logs with their branches, and shipper price quotes
 * with their rate lines. Every method follows the same path. The XML is turned into a DataSet, the
 * class-level SqlCon is opened through MakeConnect, and a transaction is stored in the shared
 * sqlTran field. The first header row is saved by a stored procedure that hands back the record
 * id, and each detail row is then saved against that id. The transaction is committed and the id
 * returned as text, or on a SqlException it is rolled back and the error message returned. The
 * finally block always clears sqlTran and calls DisposeConnect.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Services;
using System.Xml;
using ASK.TIMMS.CONSTANTS;
using System.Data.OleDb;
using TABLE = ASK.TIMMS.CONSTANTS;
using COL = ASK.TIMMS.CONSTANTS;
namespace CALLAVEL.TARGET.BS.WebService
{
    public partial class MasterService : System.Web.Services.WebService
    {
        #region ShipperLinerSave
        /// <summary>
        /// Saves one shipper liner header plus optional detail and source rows in a single
        /// transaction. It returns the header id as a string, or the SqlException message if the
        /// database rejects any statement. The XML must yield a ShipperLinerMaster table, and only
        /// its first row is read, so any extra header rows are ignored.
        /// </summary>
        [WebMethod(Description = "Shipper Liner" )]
        public string ShipperLinerSave(XmlDocument xmlDoc)
        {
            SqlCommand sqlcmd = null;
            SqlParameter sqlParam = new SqlParameter();
            DataSet dsXmlData = new DataSet();
            long shipperLinerId = 0;
            int index = 0;
            int shipperLinerIndex = 0;
            // Conversion runs before the try block, so XML that fails to convert throws straight
            // to the caller before any connection is opened or transaction started.
            dsXmlData = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                MakeConnect();
                // The transaction lives in the shared sqlTran field, and every command below is
                // given it. ADO.NET refuses to run a command on a connection with a pending local
                // transaction unless that command's Transaction is set.
                sqlTran = SqlCon.BeginTransaction();
                // With no tables at all, nothing is written, the empty transaction is committed
                // and "0" is returned.
                if (dsXmlData.Tables.Count > 0)
                {
                    #region ShipperHeader
                    sqlcmd = new SqlCommand();
                    sqlParam = new SqlParameter();
                    sqlcmd.Connection = SqlCon;
                    sqlcmd.CommandText = "USP_ShipperLinerSave";
                    sqlcmd.CommandType = CommandType.StoredProcedure;
                    sqlcmd.Transaction = sqlTran;
                    // If the header table is absent or has no rows, the resulting exception is not
                    // a SqlException. It leaves through the finally block without passing through
                    // the catch.
                    DataRow row = dsXmlData.Tables[TABLE.ShipperLinerMaster.TableName].Rows[0];
                    
                    sqlParam = sqlcmd.Parameters.Add("@ShipperLinerName", row[COL.ShipperLinerMaster.ShipperLinerName].ToString());
                    sqlParam = sqlcmd.Parameters.Add("@ShipperLinerCode", row[COL.ShipperLinerMaster.ShipperLinerCode].ToString());
                    sqlParam = sqlcmd.Parameters.Add("@ContactPerson", row[COL.ShipperLinerMaster.ContactPerson].ToString());
                    sqlParam = sqlcmd.Parameters.Add("@Address1", row[COL.ShipperLinerMaster.Address1].ToString());
                    sqlParam = sqlcmd.Parameters.Add("@Address2", row[COL.ShipperLinerMaster.Address2].ToString());
                    sqlParam = sqlcmd.Parameters.Add("@AreaCode", row[COL.ShipperLinerMaster.AreaCode].ToString());
                    sqlParam = sqlcmd.Parameters.Add("@City", row[COL.ShipperLinerMaster.City].ToString());
                    sqlParam = sqlcmd.Parameters.Add("@ZipCode", row[COL.ShipperLinerMaster.ZipCode].ToString());
                    sqlParam = sqlcmd.Parameters.Add("@State", row[COL.ShipperLinerMaster.State].ToString());
                    sqlParam = sqlcmd.Parameters.Add("@Country", row[COL.ShipperLinerMaster.Country].ToString());
                    sqlParam = sqlcmd.Parameters.Add("@Phone", row[COL.ShipperLinerMaster.Phone].ToString());
                    sqlParam = sqlcmd.Parameters.Add("@Fax", row[COL.ShipperLinerMaster.Fax].ToString());
                    sqlParam = sqlcmd.Parameters.Add("@EmailId", row[COL.ShipperLinerMaster.EmailId].ToString());
                    sqlParam = sqlcmd.Parameters.Add("@AccountNo", row[COL.ShipperLinerMaster.AccountNo].ToString());
                    sqlParam = sqlcmd.Parameters.Add("@CST", row[COL.ShipperLinerMaster.CST].ToString());
                    sqlParam = sqlcmd.Parameters.Add("@TINNo", row[COL.ShipperLinerMaster.TINNo].ToString());
                    sqlParam = sqlcmd.Parameters.Add("@Website", row[COL.ShipperLinerMaster.WebSite].ToString());
                    sqlParam = sqlcmd.Parameters.Add("@FirstKgs", Convert.ToDouble(row[COL.ShipperLinerMaster.FirstKgs].ToString()));
                    sqlParam = sqlcmd.Parameters.Add("@UptoKgs", Convert.ToDouble(row[COL.ShipperLinerMaster.UptoKgs].ToString()));
                    sqlParam = sqlcmd.Parameters.Add("@Apxamt", Convert.ToDouble(row[COL.ShipperLinerMaster.Apxamt].ToString()));
                    sqlParam = sqlcmd.Parameters.Add("@SpeciallPrice", row[COL.ShipperLinerMaster.SpeciallPrice].ToString());
                    sqlParam = sqlcmd.Parameters.Add("@ShipperType", row[COL.ShipperLinerMaster.ShipperType].ToString());
                    sqlParam = sqlcmd.Parameters.Add("@DividedBy", Convert.ToDouble(row[COL.ShipperLinerMaster.DividedBy].ToString()));
                    sqlParam = sqlcmd.Parameters.Add("@Active", row[COL.ShipperLinerMaster.Active].ToString());
                    // Only the exact, case-sensitive string "New" counts as an insert. Any other
                    // Optype, including "new", takes the else branch and sends the modifier fields
                    // instead of the creator fields.
                    if (row[COL.ShipperLinerMaster.Optype].ToString() == "New")
                    {
                        sqlParam = sqlcmd.Parameters.Add("@CreatedBy", Convert.ToInt64(row[COL.ShipperLinerMaster.CreatedBy]));
                        sqlParam = sqlcmd.Parameters.Add("@CreatedDate", row[COL.ShipperLinerMaster.CreatedDate].ToString());
                    }
                    else
                    {
                        sqlParam = sqlcmd.Parameters.Add("@ModifyBy", Convert.ToInt64(row[COL.ShipperLinerMaster.ModifyBy]));
                        sqlParam = sqlcmd.Parameters.Add("@ModifyDate", row[COL.ShipperLinerMaster.ModifyDate].ToString());
                    }
                  
                    sqlParam = sqlcmd.Parameters.Add("@BulkUpload", row[COL.ShipperLinerMaster.BulkUpload].ToString());
                    sqlParam = sqlcmd.Parameters.Add("@AustraliaBOM", row[COL.ShipperLinerMaster.AustraliaBOM].ToString());
                    sqlParam = sqlcmd.Parameters.Add("@UpsUpload", row[COL.ShipperLinerMaster.UpsUpload].ToString());
                    sqlParam = sqlcmd.Parameters.Add("@ShipperCountryId", Convert.ToInt64(row[COL.ShipperLinerMaster.ShipperCountryId]));
                    sqlParam = sqlcmd.Parameters.Add("@ShipStateId", Convert.ToInt64(row[COL.ShipperLinerMaster.ShipperStateId]));
                    sqlParam = sqlcmd.Parameters.Add("@ShipAddress3", row[COL.ShipperLinerMaster.ShipperAddress3].ToString());
                    sqlParam = sqlcmd.Parameters.Add("@Optype", row[COL.ShipperLinerMaster.Optype].ToString());
                    sqlParam = sqlcmd.Parameters.Add("@WebShipperName", row[COL.ShipperLinerMaster.WebShipperName].ToString());
                    sqlParam = sqlcmd.Parameters.Add("@WebRate", row[COL.ShipperLinerMaster.WebRate].ToString());
                    sqlParam = sqlcmd.Parameters.Add("@First_Rank", row[COL.ShipperLinerMaster.First_Rank].ToString());
                    sqlParam = sqlcmd.Parameters.Add("@BNumberUptoCourier", row[COL.ShipperLinerMaster.BNumberUptoCourier].ToString());
                    sqlParam = sqlcmd.Parameters.Add("@BNumberUptoCargo", row[COL.ShipperLinerMaster.BNumberUptoCargo].ToString());
                    sqlParam = sqlcmd.Parameters.Add("@TermsAndCondition", row[COL.ShipperLinerMaster.TermsAndCondition].ToString());
                    // This must stay the last Add before the next two lines, because Direction and
                    // DbType are applied to whatever parameter sqlParam holds. The parameter
                    // carries the row's id in and, for an insert, the id the procedure assigns
                    // back out.
                    sqlParam = sqlcmd.Parameters.Add("@ShipperLinerId", Convert.ToInt64(row[COL.ShipperLinerMaster.ShipperLinerId]));
                    sqlParam.Direction = ParameterDirection.InputOutput;
                    sqlParam.DbType = DbType.Int64;
                    sqlcmd.ExecuteNonQuery();                
                    if (row[COL.ShipperLinerMaster.Optype].ToString() == "New")
                    {

                        // sqlParam still refers to the @ShipperLinerId parameter here, so its
                        // Value is what the procedure wrote back. Example: a new liner sent with
                        // id 0 that the procedure stores as 57 gives shipperLinerId 57. Every
                        // detail and source row below is then linked to 57, and "57" is returned.
                        shipperLinerId = Convert.ToInt64(sqlParam.Value);
                    }
                    else
                    {
                        // For an update the id comes from the input row rather than the parameter.
                        // A row with Optype "Edit" and id 12 therefore returns "12", whatever the
                        // procedure writes back.
                        shipperLinerId = Convert.ToInt64(row[COL.ShipperLinerMaster.ShipperLinerId]);
                    }
                    #endregion

                    #region ShipperDetail
                    // A NullReferenceException raised in this block is swallowed and processing
                    // moves on to the source rows. The Contains check already skips the block when
                    // the detail table is absent from the XML.
                    try
                    {
                        if (dsXmlData.Tables.Contains(TABLE.ShipperLinerDetail.TableName))
                        {
                            if (dsXmlData.Tables[TABLE.ShipperLinerDetail.TableName].Rows.Count > 0)
                            {
                                DataTable dt = dsXmlData.Tables[TABLE.ShipperLinerDetail.TableName];
                                for (shipperLinerIndex = 0; shipperLinerIndex < dt.Rows.Count; shipperLinerIndex++)
                                {
                                    // A fresh command is built per row, bound to the same
                                    // connection and transaction. Each detail write therefore
                                    // rolls back together with the header if a later statement
                                    // fails.
                                    sqlcmd = new SqlCommand();
                                    sqlParam = new SqlParameter();
                                    sqlcmd.Connection = SqlCon;
                                    sqlcmd.CommandText = "USPShipperLinerDetailSave";
                                    sqlcmd.CommandType = CommandType.StoredProcedure;
                                    sqlcmd.Transaction = sqlTran;
                                    // Every detail row is tied to the header id resolved above,
                                    // not to any header id the row itself might carry.
                                    sqlParam = sqlcmd.Parameters.Add("@ShipperLinerId", shipperLinerId);
                                    sqlParam = sqlcmd.Parameters.Add("@Minweight", Convert.ToDouble(dt.Rows[shipperLinerIndex][COL.ShipperLinerDetail.Minweight].ToString()));
                                    sqlParam = sqlcmd.Parameters.Add("@Maxweight", Convert.ToDouble(dt.Rows[shipperLinerIndex][COL.ShipperLinerDetail.Maxweight].ToString()));
                                    sqlParam = sqlcmd.Parameters.Add("@Price", Convert.ToDouble(dt.Rows[shipperLinerIndex][COL.ShipperLinerDetail.Price].ToString()));
                                    // The detail id and its OpType are passed as text without
                                    // numeric conversion, so interpreting them is left to the
                                    // stored procedure.
                                    sqlParam = sqlcmd.Parameters.Add("@ShipperLinerDtlId", dt.Rows[shipperLinerIndex][COL.ShipperLinerDetail.ShipperLinerDtlId].ToString());
                                    sqlParam = sqlcmd.Parameters.Add("@IsNetRate", dt.Rows[shipperLinerIndex][COL.ShipperLinerDetail.IsNetRate].ToString());
                                    sqlParam = sqlcmd.Parameters.Add("@OpType", dt.Rows[shipperLinerIndex][COL.ShipperLinerDetail.Optype].ToString());
                                    sqlcmd.ExecuteNonQuery();
                                }
                            }
                        }

                    }
                    catch (NullReferenceException sqlexp)
                    { }
                    #endregion

                    #region  shipper Source
                    try
                    {
                        // Same shape as the detail block: the block is skipped when the source
                        // table is absent or empty, and each row becomes one procedure call linked
                        // to shipperLinerId.
                        if (dsXmlData.Tables.Contains(TABLE.ShipperLinerSource.TableName))
                        {
                            if (dsXmlData.Tables[TABLE.ShipperLinerSource.TableName].Rows.Count > 0)
                            {
                                DataTable dt = dsXmlData.Tables[TABLE.ShipperLinerSource.TableName];
                                // shipperLinerIndex is reused from the detail loop, and the for
                                // initializer resets it to 0.
                                for (shipperLinerIndex = 0; shipperLinerIndex < dt.Rows.Count; shipperLinerIndex++)
                                {
                                    sqlcmd = new SqlCommand();
                                    sqlParam = new SqlParameter();
                                    sqlcmd.Connection = SqlCon;
                                    sqlcmd.CommandText = "USPShipperLinerSourceSave";
                                    sqlcmd.CommandType = CommandType.StoredProcedure;
                                    sqlcmd.Transaction = sqlTran;
                                    sqlParam = sqlcmd.Parameters.Add("@ShipperLinerId", shipperLinerId);
                                    // Convert.ToInt64 throws InvalidCastException on a DBNull
                                    // field and FormatException on non-numeric text. Neither this
                                    // block's catch nor the outer SqlException catch handles them.
                                    sqlParam = sqlcmd.Parameters.Add("@SourceId", Convert.ToInt64(dt.Rows[shipperLinerIndex][COL.ShipperLinerSource.SourceId]));                                    
                                    sqlParam = sqlcmd.Parameters.Add("@OpType", dt.Rows[shipperLinerIndex][COL.ShipperLinerDetail.Optype].ToString());
                                    sqlcmd.ExecuteNonQuery();
                                }
                            }
                        }

                    }
                    catch (NullReferenceException sqlexp)
                    { }
                    #endregion
                }
                // Commit happens only after the header, details and sources have all run, so a
                // SqlException at any step leaves none of them saved.
                sqlTran.Commit();
                return Convert.ToString(shipperLinerId);
            }
            catch (SqlException sqlexp)
            {
                // The null check covers a SqlException thrown by MakeConnect or BeginTransaction
                // before this call assigns sqlTran. The finally blocks in this class leave sqlTran
                // null between calls.
                if (sqlTran != null) sqlTran.Rollback();
                // The error text is returned through the same string as a successful id, so a
                // caller receives either the digits of the id or the database message.
                return sqlexp.Message;
            }
            finally
            {
                sqlParam = null;
                sqlTran = null;
                sqlcmd = null;
                // Runs on success, on the SqlException path and on any other exception, so the
                // shared connection is released in every case. Clearing sqlTran first keeps a
                // finished transaction from being seen by the next call.
                DisposeConnect();
            }
        }
        #endregion
        #region ZoneSave
        /// <summary>
        /// Saves one zone header and its country rows in one transaction, returning the zone id as
        /// text or the SqlException message. It follows the same header-then-detail steps as
        /// ShipperLinerSave.
        /// </summary>
        [WebMethod(Description = "Zone")]
        public string ZoneSave(XmlDocument xmlDoc)
        {
            SqlCommand sqlcmd = null;
            SqlParameter sqlParam = new SqlParameter();
            DataSet dsXmlData = new DataSet();
            long zoneId = 0;
            int index = 0;
            dsXmlData = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                if (dsXmlData.Tables.Count > 0)
                {                      
                    #region ZoneHeader
                    sqlcmd = new SqlCommand();
                    sqlParam = new SqlParameter();
                    sqlcmd.Connection = SqlCon;
                    sqlcmd.CommandText = "Usp_ZoneHeaderSave";  
                    sqlcmd.CommandType = CommandType.StoredProcedure;
                    sqlcmd.Transaction = sqlTran;
                    // Only the first row of the zone header table is saved.
                    DataRow row = dsXmlData.Tables[TABLE.ZoneMasterHeader.TableName].Rows[0];
                    
                    sqlParam = sqlcmd.Parameters.Add("@ZoneCode", row[COL.ZoneMasterHeader.ZoneCode].ToString());
                    sqlParam = sqlcmd.Parameters.Add("@ZoneName", row[COL.ZoneMasterHeader.ZoneName].ToString());
                    // An empty or null ShipperId throws during conversion instead of reaching the
                    // procedure, and that exception is not caught here.
                    sqlParam = sqlcmd.Parameters.Add("@ShipperId", Convert.ToInt64(row[COL.ZoneMasterHeader.ShipperId]));                  
                    sqlParam = sqlcmd.Parameters.Add("@Active", row[COL.ZoneMasterHeader.Active].ToString());
                    if (row[COL.ZoneMasterHeader.Optype].ToString() == "New")
                    {
                        sqlParam = sqlcmd.Parameters.Add("@CreatedBy", Convert.ToInt64(row[COL.ZoneMasterHeader.CreatedBy]));
                        sqlParam = sqlcmd.Parameters.Add("@CreatedDate", row[COL.ZoneMasterHeader.CreatedDate].ToString());
                    }
                    else
                    {
                        // The update branch sends @ModifiedBy and @ModifiedDate, unlike the
                        // @ModifyBy names used by the shipper liner save. Each set must match its
                        // own stored procedure's parameter list.
                        sqlParam = sqlcmd.Parameters.Add("@ModifiedBy", Convert.ToInt64(row[COL.ZoneMasterHeader.ModifyBy]));
                        sqlParam = sqlcmd.Parameters.Add("@ModifiedDate", row[COL.ZoneMasterHeader.ModifyDate].ToString());
                    }
                    sqlParam = sqlcmd.Parameters.Add("@Optype", row[COL.ZoneMasterHeader.Optype].ToString());
                    // This must remain the last parameter added, so the next two lines make the
                    // zone id InputOutput and Int64.
                    sqlParam = sqlcmd.Parameters.Add("@ZoneId", Convert.ToInt64(row[COL.ZoneMasterHeader.ZoneId]));
                    sqlParam.Direction = ParameterDirection.InputOutput;
                    sqlParam.DbType = DbType.Int64;
                    sqlcmd.ExecuteNonQuery();
                    if (row[COL.ShipperLinerMaster.Optype].ToString() == "New")
                    {
                        // A new zone's id comes back through the output parameter. For any other
                        // Optype the row's own ZoneId is used instead.
                        zoneId = Convert.ToInt64(sqlParam.Value);
                    }
                    else
                    {
                        zoneId = Convert.ToInt64(row[COL.ZoneMasterHeader.ZoneId]);
                    }
                    #endregion

                    #region ZoneDetails
                    // There is no Contains check here. If the detail table is absent, the table
                    // lookup yields null and the NullReferenceException is caught, so the header
                    // is committed without any country rows.
                    try
                    {
                        if (dsXmlData.Tables[TABLE.ZoneMasterDetail.TableName].Rows.Count > 0)
                        {
                            DataTable dt = dsXmlData.Tables[TABLE.ZoneMasterDetail.TableName];
                            for (index = 0; index < dt.Rows.Count; index++)
                            {
                                sqlcmd = new SqlCommand();
                                sqlParam = new SqlParameter();
                                sqlcmd.Connection = SqlCon;
                                sqlcmd.CommandText = "Usp_ZoneDetailSave"; 
                                sqlcmd.CommandType = CommandType.StoredProcedure;
                                sqlcmd.Transaction = sqlTran;
                                // Each country row is linked to the zone id resolved above.
                                sqlParam = sqlcmd.Parameters.Add("@ZoneId", zoneId);
                                sqlParam = sqlcmd.Parameters.Add("@CountryId", Convert.ToInt64(dt.Rows[index][COL.ZoneMasterDetail.CountryId]));
                                sqlParam = sqlcmd.Parameters.Add("@ZoneDtlId", dt.Rows[index][COL.ZoneMasterDetail.ZoneDtlId].ToString());
                                sqlParam = sqlcmd.Parameters.Add("@OpType", dt.Rows[index][COL.ZoneMasterDetail.Optype].ToString());
                                sqlcmd.ExecuteNonQuery();
                            }
                        }
                    }
                    catch (NullReferenceException sqlexp)
                    { }
                    #endregion
                }
                // Header and country rows become durable together only at this commit.
                sqlTran.Commit();
                return Convert.ToString(zoneId);
            }
            catch (SqlException sqlexp)
            {
                if (sqlTran != null) sqlTran.Rollback();
                return sqlexp.Message;
            }
            finally
            {
                sqlParam = null;
                sqlTran = null;
                sqlcmd = null;
                DisposeConnect();
            }
        }
        #endregion
        #region BranchLog
        /// <summary>
        /// Saves one branch log header and its branch rows in one transaction, returning the branch
        /// log id as text or the SqlException message.
        /// </summary>
        [WebMethod(Description = "BranchLogSave")]
        public string BranchLogSave(XmlDocument xmlDoc)
        {
            SqlCommand sqlcmd = null;
            SqlParameter sqlParam = new SqlParameter();
            DataSet dsXmlData = new DataSet();
            long branchLogId = 0;
            int index = 0;
            dsXmlData = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                if (dsXmlData.Tables.Count > 0)
                {
                    #region BranchLogHeader
                    sqlcmd = new SqlCommand();
                    sqlParam = new SqlParameter();
                    sqlcmd.Connection = SqlCon;
                    sqlcmd.CommandText = "USP_BranchLogHdrSave";            
                    sqlcmd.CommandType = CommandType.StoredProcedure;
                    sqlcmd.Transaction = sqlTran;
                    // Only the first row of the branch log header table is read.
                    DataRow row = dsXmlData.Tables[TABLE.Master.BranchLog.BranchLogTableHdr].Rows[0];
                    sqlParam = sqlcmd.Parameters.Add("@UserId", Convert.ToInt64(row[COL.Master.BranchLog.UserId]));
                    sqlParam = sqlcmd.Parameters.Add("@CompanyId", Convert.ToInt64(row[COL.Master.BranchLog.CompanyId]));
                    // Unlike the other saves, both the creator and the modifier fields are sent on
                    // every call with no Optype branch. Both user ids must therefore be numeric in
                    // the header row.
                    sqlParam = sqlcmd.Parameters.Add("@CreatedBy", Convert.ToInt64(row[COL.Master.BranchLog.CreatedBy]));
                    sqlParam = sqlcmd.Parameters.Add("@CreatedDate", row[COL.Master.BranchLog.CreatedDate].ToString());
                    sqlParam = sqlcmd.Parameters.Add("@ModifyBy", Convert.ToInt64(row[COL.Master.BranchLog.ModifyBy]));
                    sqlParam = sqlcmd.Parameters.Add("@ModifyDate", row[COL.Master.BranchLog.ModifyDate].ToString());
                    sqlParam = sqlcmd.Parameters.Add("@Optype", row[COL.Master.BranchLog.Optype].ToString());
                    // This must remain the last parameter added, so the next two lines make the
                    // branch log id InputOutput and Int64.
                    sqlParam = sqlcmd.Parameters.Add("@BranchLogId", Convert.ToInt64(row[COL.Master.BranchLog.BranchLogId]));
                    sqlParam.Direction = ParameterDirection.InputOutput;
                    sqlParam.DbType = DbType.Int64;
                    sqlcmd.ExecuteNonQuery();
                    // For "New" the id assigned by the procedure is read back from the parameter.
                    // Otherwise the id sent in the row is kept.
                    if (row[COL.Master.BranchLog.Optype].ToString() == "New")
                    {
                        branchLogId = Convert.ToInt64(sqlParam.Value);
                    }
                    else
                    {
                        branchLogId = Convert.ToInt64(row[COL.Master.BranchLog.BranchLogId]);
                    }
                    #endregion

                    #region BranchLogdetails
                    try
                    {
                        // If the detail table is absent, the lookup yields null and the
                        // NullReferenceException is swallowed. The header is still committed on
                        // its own.
                        if (dsXmlData.Tables[TABLE.Master.BranchLog.BranchLogTableDtyl].Rows.Count > 0)
                        {
                            DataTable dt = dsXmlData.Tables[TABLE.Master.BranchLog.BranchLogTableDtyl];
                            for (index = 0; index < dt.Rows.Count; index++)
                            {
                                sqlcmd = new SqlCommand();
                                sqlParam = new SqlParameter();
                                sqlcmd.Connection = SqlCon;
                                sqlcmd.CommandText = "USP_BranchLogDtlSave";           
                                sqlcmd.CommandType = CommandType.StoredProcedure;
                                sqlcmd.Transaction = sqlTran;
                                sqlParam = sqlcmd.Parameters.Add("@BranchLogId", branchLogId);
                                // Each branch row needs a numeric BranchId. The row's OpType is
                                // read from the detail table using the same column constant as the
                                // header.
                                sqlParam = sqlcmd.Parameters.Add("@BranchId", Convert.ToInt64(dt.Rows[index][COL.Master.BranchLog.BranchId]));
                                sqlParam = sqlcmd.Parameters.Add("@OpType", dt.Rows[index][COL.Master.BranchLog.Optype].ToString());
                                sqlcmd.ExecuteNonQuery();
                            }
                        }
                    }
                    catch (NullReferenceException sqlexp)
                    { }
                    #endregion
                }
                // The header and all branch rows are committed together.
                sqlTran.Commit();
                return Convert.ToString(branchLogId);
            }
            catch (SqlException sqlexp)
            {
                if (sqlTran != null) sqlTran.Rollback();
                return sqlexp.Message;
            }
            finally
            {
                sqlParam = null;
                sqlTran = null;
                sqlcmd = null;
                DisposeConnect();
            }
        }
        #endregion

        #region "ShipperPriceSave"
        /// <summary>
        /// Saves one shipper price quote header and its rate rows in one transaction, returning the
        /// quote id as text or the SqlException message.
        /// </summary>
        [WebMethod(Description = "Shipper Price Save")]
        public string ShipperPriceSave(XmlDocument xmlDoc)
        {
            SqlCommand sqlcmd = null;
            SqlParameter sqlParam = new SqlParameter();
            DataSet dsXmlData = new DataSet();
            long quoteId = 0;
            int index = 0;
            dsXmlData = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                if (dsXmlData.Tables.Count > 0)
                {
                    #region ShipperPriceHeader
                    sqlcmd = new SqlCommand();
                    sqlParam = new SqlParameter();
                    sqlcmd.Connection = SqlCon;
                    sqlcmd.CommandText = "USPShipperPriceHeaderSave";  
                    sqlcmd.CommandType = CommandType.StoredProcedure;
                    sqlcmd.Transaction = sqlTran;
                    // Only the first quote header row is used.
                    DataRow row = dsXmlData.Tables[TABLE.ShipperPriceHeader.TableName].Rows[0];
                    sqlParam = sqlcmd.Parameters.Add("@QuoteNo", row[COL.ShipperPriceHeader.QuoteNo].ToString());
                    sqlParam = sqlcmd.Parameters.Add("@QuoteDate", row[COL.ShipperPriceHeader.QuoteDate].ToString());
                    sqlParam = sqlcmd.Parameters.Add("@ShipperId", Convert.ToInt64(row[COL.ShipperPriceHeader.ShipperId]));
                    // Package, Sourcing, Remarks and FinancialYear are passed as the raw field
                    // objects rather than strings. A DBNull field reaches the procedure as a
                    // database NULL, and the parameter type is inferred from the value's runtime
                    // type.
                    sqlParam = sqlcmd.Parameters.Add("@Package", row[COL.ShipperPriceHeader.Package]);
                    sqlParam = sqlcmd.Parameters.Add("@Sourcing", row[COL.ShipperPriceHeader.Sourcing]);
                    sqlParam = sqlcmd.Parameters.Add("@Remarks", row[COL.ShipperPriceHeader.Remarks]);
                    sqlParam = sqlcmd.Parameters.Add("@FinancialYear", row[COL.ShipperPriceHeader.FinancialYear]);
                     if (row[COL.ShipperPriceHeader.Optype].ToString() == "New")
                    {
                        sqlParam = sqlcmd.Parameters.Add("@CreatedBy", Convert.ToInt64(row[COL.ShipperPriceHeader.CreatedBy]));
                        sqlParam = sqlcmd.Parameters.Add("@CreatedDate", row[COL.ShipperPriceHeader.CreatedDate].ToString());
                    }
                    else
                    {
                        sqlParam = sqlcmd.Parameters.Add("@ModifiedBy", Convert.ToInt64(row[COL.ShipperPriceHeader.ModifiedBy]));
                        sqlParam = sqlcmd.Parameters.Add("@ModifiedDate", row[COL.ShipperPriceHeader.ModifiedDate].ToString());
                    }              
                    sqlParam = sqlcmd.Parameters.Add("@Optype", row[COL.ShipperPriceHeader.Optype].ToString());
                    // This must remain the last parameter added, so the next two lines make the
                    // quote id InputOutput and Int64.
                    sqlParam = sqlcmd.Parameters.Add("@QuoteId", Convert.ToInt64(row[COL.ShipperPriceHeader.QuoteId]));
                    sqlParam.Direction = ParameterDirection.InputOutput;
                    sqlParam.DbType = DbType.Int64;
                    sqlcmd.ExecuteNonQuery();
                    if (row[COL.ShipperLinerMaster.Optype].ToString() == "New")
                    {
                        // A new quote's id comes back through the output parameter. For any other
                        // Optype the QuoteId sent in the row is used.
                        quoteId = Convert.ToInt64(sqlParam.Value);
                    }
                    else
                    {
                        quoteId = Convert.ToInt64(row[COL.ShipperPriceHeader.QuoteId]);
                    }
                    #endregion

                    #region ShipperPriceDetails
                    try
                    {
                        // If the rate table is absent, the lookup yields null and the
                        // NullReferenceException is swallowed, so the header is committed with no
                        // rate lines.
                        if (dsXmlData.Tables[TABLE.ShipperPriceDetail.TableName].Rows.Count > 0)
                        {
                            DataTable dt = dsXmlData.Tables[TABLE.ShipperPriceDetail.TableName];
                            for (index = 0; index < dt.Rows.Count; index++)
                            {
                                sqlcmd = new SqlCommand();
                                sqlParam = new SqlParameter();
                                sqlcmd.Connection = SqlCon;
                                sqlcmd.CommandText = "USPShipperPriceDetailSave";  
                                sqlcmd.CommandType = CommandType.StoredProcedure;
                                sqlcmd.Transaction = sqlTran;
                                // Every rate line is linked to the quote id resolved above.
                                sqlParam = sqlcmd.Parameters.Add("@QuoteId", quoteId);
                                sqlParam = sqlcmd.Parameters.Add("@ZoneId", Convert.ToInt64(dt.Rows[index][COL.ShipperPriceDetail.ZoneId]));
                                sqlParam = sqlcmd.Parameters.Add("@CountryId", Convert.ToInt64(dt.Rows[index][COL.ShipperPriceDetail.CountryId]));
                                sqlParam = sqlcmd.Parameters.Add("@Package", dt.Rows[index][COL.ShipperPriceDetail.Package].ToString());
                                sqlParam = sqlcmd.Parameters.Add("@Soucing", dt.Rows[index][COL.ShipperPriceDetail.Soucing].ToString());
                                // The weight bounds and rate are parsed with the server's current
                                // culture. An empty field throws FormatException, which passes
                                // through the finally block to the caller.
                                sqlParam = sqlcmd.Parameters.Add("@Minweight", Convert.ToDouble(dt.Rows[index][COL.ShipperPriceDetail.Minweight].ToString()));
                                sqlParam = sqlcmd.Parameters.Add("@Maxweight", Convert.ToDouble(dt.Rows[index][COL.ShipperPriceDetail.Maxweight].ToString()));
                                sqlParam = sqlcmd.Parameters.Add("@Rate", Convert.ToDouble(dt.Rows[index][COL.ShipperPriceDetail.Rate].ToString()));
                                sqlParam = sqlcmd.Parameters.Add("@IsNetRate", dt.Rows[index][COL.ShipperPriceDetail.IsNetRate].ToString());
                                // The detail id is sent as text, leaving its interpretation to the
                                // stored procedure.
                                sqlParam = sqlcmd.Parameters.Add("@QuotedtlId", dt.Rows[index][COL.ShipperPriceDetail.QuotedtlId].ToString());
                                sqlParam = sqlcmd.Parameters.Add("@OpType", dt.Rows[index][COL.ShipperPriceDetail.Optype].ToString());
                                sqlcmd.ExecuteNonQuery();
                            }
                        }
                    }
                    catch (NullReferenceException sqlexp)
                    { }
                    #endregion
                }
                // The quote header and its rate lines become durable together only here.
                sqlTran.Commit();
                return Convert.ToString(quoteId);
            }
            catch (SqlException sqlexp)
            {
                if (sqlTran != null) sqlTran.Rollback();
                // As in the other saves, the database error text is returned in place of an id.
                return sqlexp.Message;
            }
            finally
            {
                sqlParam = null;
                sqlTran = null;
                sqlcmd = null;
                // Releases the shared connection whether the save committed, rolled back or threw.
                DisposeConnect();
            }
        }
        #endregion
    }
}
