/*
 * Web methods that save master records (taxes, follow-ups, referral sources, containers) and
 * header-with-detail quotes (fuel charges, cargo standard prices) to SQL Server through stored
 * procedures. Each method turns the posted XML into a DataSet, opens the shared connection with
 * MakeConnect and starts a transaction held in the shared sqlTran field. It then runs one
 * procedure call per row inside that transaction and commits, and DisposeConnect always runs in
 * finally. The first row of the named table drives the call. An OpType of "New" sends the creator
 * fields and makes the procedure's output id the result. Any other value sends the modifier fields
 * and returns the id that was sent in, and the result always comes back as a string: the saved id,
 * or the SqlException text after a rollback.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Data.SqlClient;
using System.Data;
using System.Xml;
using ASK.TIMMS.CONSTANTS;

namespace CALLAVEL.TARGET.BS.WebService
{
    public partial class MasterService : System.Web.Services.WebService
    {
        #region "Tax Save and Delete"

        /// <summary>
        /// To Save/Update Tax Master information.
        /// </summary>
        /// <param name="xmlDoc">Tax Master info as xml document</param>
        /// <returns></returns>
        [WebMethod(Description = "Tax Save")]
        public string TaxSave(System.Xml.XmlDocument xmlDoc)
        {
            // Declared before the try so the finally block can clear it; it stays null if the
            // method fails before the tables check.
            SqlCommand SqlCom = null;
            // Param ends up referring to whichever parameter was added last, and the id handling
            // below depends on that.
            SqlParameter Param = new SqlParameter();
            DataSet ds = new DataSet();
            long tempId = 0;
            // Deserialization runs outside the try, so anything it throws reaches the caller
            // before a connection or transaction exists.
            ds = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                // To open connection
                MakeConnect();
                // To start a transaction
                sqlTran = SqlCon.BeginTransaction();
                // With no tables in the DataSet nothing is executed; the empty transaction is
                // still committed and the method returns "0", the initial tempId.
                if (ds.Tables.Count > 0)
                {
                    SqlCom = new SqlCommand();
                    Param = new SqlParameter();
                    SqlCom.Connection = SqlCon;
                    SqlCom.CommandText = "USP_TaxSave";
                    SqlCom.CommandType = CommandType.StoredProcedure;
                    SqlCom.Transaction = sqlTran;

                    // Only the first row of the tax table is saved and any further rows are
                    // ignored. A missing table or an empty one makes this line throw, and because
                    // that is not a SqlException it leaves the method once finally has run.
                    DataRow dataRow = ds.Tables[TaxMasterConstants.TableName].Rows[0];
                    Param = SqlCom.Parameters.Add("@TaxName", dataRow[TaxMasterConstants.TaxName].ToString());
                    // The code is passed as the raw cell object, not a string, so the provider
                    // infers the SQL type from whatever type the DataSet holds for that column.
                    Param = SqlCom.Parameters.Add("@TaxCode", dataRow[TaxMasterConstants.TaxCode]);
                    Param = SqlCom.Parameters.Add("@TaxPercent", Convert.ToDouble(dataRow[TaxMasterConstants.TaxPercent]));
                    Param = SqlCom.Parameters.Add("@Remark", dataRow[TaxMasterConstants.Remark].ToString());
                    Param = SqlCom.Parameters.Add("@Active", dataRow[TaxMasterConstants.Active].ToString());
                    // The comparison is exact and case-sensitive: "New" sends the creator pair,
                    // and every other value sends the modifier pair, so the procedure never
                    // receives both.
                    if (dataRow[TaxMasterConstants.OpType].ToString() == "New")
                    {
                        Param = SqlCom.Parameters.Add("@CreatedBy", Convert.ToInt64(dataRow[TaxMasterConstants.CreatedBy]));
                        Param = SqlCom.Parameters.Add("@CreatedDate", dataRow[TaxMasterConstants.CreatedDate].ToString());
                    }
                    else
                    {
                        Param = SqlCom.Parameters.Add("@ModifyBy", Convert.ToInt64(dataRow[TaxMasterConstants.ModifyBy]));
                        Param = SqlCom.Parameters.Add("@ModifyDate", dataRow[TaxMasterConstants.ModifyDate].ToString());
                    }
                    Param = SqlCom.Parameters.Add("@OpType", dataRow[TaxMasterConstants.OpType].ToString());
                    // The id must be added last. Parameters.Add returns the new parameter, so
                    // Param now refers to @TaxId, and the next two lines turn it into an Int64
                    // in/out parameter the procedure can overwrite.
                    Param = SqlCom.Parameters.Add("@TaxId", Convert.ToInt64(dataRow[TaxMasterConstants.TaxId]));
                    Param.Direction = ParameterDirection.InputOutput;
                    Param.DbType = DbType.Int64;
                    // To execute stored procedure
                    SqlCom.ExecuteNonQuery();
                    // For a new record the id is read back from Param.Value. For example, a row
                    // sent with TaxId 0 that the procedure stores as 15 returns "15". For any
                    // other OpType the incoming id is returned, so 42 gives "42" whatever the
                    // procedure wrote back.
                    if (dataRow[TaxMasterConstants.OpType].ToString() == "New")
                    {
                        //To insert new details.
                        tempId = Convert.ToInt64(Param.Value);
                    }
                    else
                    {
                        tempId = Convert.ToInt64(dataRow[TaxMasterConstants.TaxId]);
                    }
                }
                // To commit the transaction
                sqlTran.Commit();
                // The commit has already happened when the id string is built, so a numeric result
                // always means the write was committed.
                return (Convert.ToString(tempId));
            }
            catch (SqlException sqlException)
            {
                // To rollback the transaction
                if (sqlTran != null) sqlTran.Rollback();
                // The error text comes back in the same string a success id would, and the
                // exception is not rethrown, so callers tell the two apart by content.
                return sqlException.Message;
            }
            finally
            {
                // To garbage collect the sqlparameter object
                Param = null;
                // sqlTran is a shared field. Clearing it stops a later call that fails before
                // BeginTransaction from rolling back a transaction that has already finished.
                sqlTran = null;
                SqlCom = null;
                // Runs on every exit path, including exceptions that are not SqlException.
                DisposeConnect();
            }
        }
        #endregion
        #region "Followup Save and Delete"

        /// <summary>
        /// To Save/Update Follow Ups details.
        /// </summary>
        /// <param name="xmlDoc">Follow Ups Master info in xml format</param>
        /// <returns></returns>
        [WebMethod(Description = "Follow Ups Save")]
        public string FollowUpsSave(System.Xml.XmlDocument xmlDoc)
        {
            SqlCommand SqlCom = null;
            SqlParameter Param = new SqlParameter();
            DataSet ds = new DataSet();
            long tempId = 0;
            // Same flow as TaxSave, with the follow-up table and columns and USP_FollowUpSave.
            ds = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                // To open connection
                MakeConnect();
                // To start a transaction
                sqlTran = SqlCon.BeginTransaction();
                // An empty DataSet runs nothing, commits and returns "0".
                if (ds.Tables.Count > 0)
                {
                    SqlCom = new SqlCommand();
                    Param = new SqlParameter();
                    SqlCom.Connection = SqlCon;
                    SqlCom.CommandText = "USP_FollowUpSave";
                    SqlCom.CommandType = CommandType.StoredProcedure;
                    SqlCom.Transaction = sqlTran;

                    // Only row 0 is used; a missing table or one with no rows throws an exception
                    // this method does not catch.
                    DataRow dataRow = ds.Tables[FollowUpsMasterConstants.TableName].Rows[0];
                    Param = SqlCom.Parameters.Add("@FollowUpName", dataRow[FollowUpsMasterConstants.FollowUpName].ToString());
                    // The code goes in as the raw cell value, so its SQL type follows the DataSet
                    // column type.
                    Param = SqlCom.Parameters.Add("@FollowUpCode", dataRow[FollowUpsMasterConstants.FollowUpCode]);
                    Param = SqlCom.Parameters.Add("@Active", dataRow[FollowUpsMasterConstants.Active].ToString());
                    if (dataRow[FollowUpsMasterConstants.OpType].ToString() == "New")
                    {
                        Param = SqlCom.Parameters.Add("@CreatedBy", Convert.ToInt64(dataRow[FollowUpsMasterConstants.CreatedBy]));
                        Param = SqlCom.Parameters.Add("@CreatedDate", dataRow[FollowUpsMasterConstants.CreatedDate].ToString());
                    }
                    else
                    {
                        Param = SqlCom.Parameters.Add("@ModifyBy", Convert.ToInt64(dataRow[FollowUpsMasterConstants.ModifyBy]));
                        Param = SqlCom.Parameters.Add("@ModifyDate", dataRow[FollowUpsMasterConstants.ModifyDate].ToString());
                    }
                    Param = SqlCom.Parameters.Add("@OpType", dataRow[FollowUpsMasterConstants.OpType].ToString());
                    // Added last so that Param refers to @FollowUpId when its direction and type
                    // are set.
                    Param = SqlCom.Parameters.Add("@FollowUpId", Convert.ToInt64(dataRow[FollowUpsMasterConstants.FollowUpId]));
                    Param.Direction = ParameterDirection.InputOutput;
                    Param.DbType = DbType.Int64;
                    // To execute stored procedure
                    SqlCom.ExecuteNonQuery();
                    // A new follow-up returns the id the procedure wrote to @FollowUpId; any other
                    // OpType returns the id that came in.
                    if (dataRow[FollowUpsMasterConstants.OpType].ToString() == "New")
                    {
                        //To insert new details.
                        tempId = Convert.ToInt64(Param.Value);
                    }
                    else
                    {
                        tempId = Convert.ToInt64(dataRow[FollowUpsMasterConstants.FollowUpId]);
                    }
                }
                // To commit the transaction
                sqlTran.Commit();
                return (Convert.ToString(tempId));
            }
            catch (SqlException sqlException)
            {
                // To rollback the transaction
                if (sqlTran != null) sqlTran.Rollback();
                // Returned in place of an id, so the caller has to check which one it received.
                return sqlException.Message;
            }
            finally
            {
                // To garbage collect the sqlparameter object
                Param = null;
                // Cleared so the shared field does not carry this transaction into the next call's
                // rollback check.
                sqlTran = null;
                SqlCom = null;
                DisposeConnect();
            }
        }
        #endregion
        #region"Referral Source save"
        /// <summary>
        /// To Save/Update Referral Source Master information.
        /// </summary>
        /// <param name="xmlDoc">Referral Source Master info as xml document</param>
        /// <returns></returns>
        [WebMethod(Description = "Referral Source Save")]
        public string ReferralSourceSave(System.Xml.XmlDocument xmlDoc)
        {
            SqlCommand SqlCom = null;
            SqlParameter Param = new SqlParameter();
            DataSet ds = new DataSet();
            long tempId = 0;
            // Deserialized before the try; a failure here never opens the connection.
            ds = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                // To open connection
                MakeConnect();
                // To start a transaction
                sqlTran = SqlCon.BeginTransaction();
                // With no tables, the commit still runs and "0" is returned.
                if (ds.Tables.Count > 0)
                {
                    SqlCom = new SqlCommand();
                    Param = new SqlParameter();
                    SqlCom.Connection = SqlCon;
                    SqlCom.CommandText = "USP_ReferralSourceSave";
                    SqlCom.CommandType = CommandType.StoredProcedure;
                    SqlCom.Transaction = sqlTran;

                    // Only the first referral source row is read.
                    DataRow dataRow = ds.Tables[ReferralSourceMasterConstants.TableName].Rows[0];
                    Param = SqlCom.Parameters.Add("@ReferralSourceName", dataRow[ReferralSourceMasterConstants.ReferralSourceName].ToString());
                    // Passed as the raw cell object, so the parameter type follows the column's
                    // .NET type.
                    Param = SqlCom.Parameters.Add("@ReferralSourceCode", dataRow[ReferralSourceMasterConstants.ReferralSourceCode]);
                    Param = SqlCom.Parameters.Add("@Active", dataRow[ReferralSourceMasterConstants.Active].ToString());
                    if (dataRow[ReferralSourceMasterConstants.OpType].ToString() == "New")
                    {
                        Param = SqlCom.Parameters.Add("@CreatedBy", Convert.ToInt64(dataRow[ReferralSourceMasterConstants.CreatedBy]));
                        Param = SqlCom.Parameters.Add("@CreatedDate", dataRow[ReferralSourceMasterConstants.CreatedDate].ToString());
                    }
                    else
                    {
                        Param = SqlCom.Parameters.Add("@ModifyBy", Convert.ToInt64(dataRow[ReferralSourceMasterConstants.ModifyBy]));
                        Param = SqlCom.Parameters.Add("@ModifyDate", dataRow[ReferralSourceMasterConstants.ModifyDate].ToString());
                    }
                    Param = SqlCom.Parameters.Add("@OpType", dataRow[ReferralSourceMasterConstants.OpType].ToString());
                    // Must remain the last parameter added, because the following two lines act on
                    // Param.
                    Param = SqlCom.Parameters.Add("@ReferralSourceId", Convert.ToInt64(dataRow[ReferralSourceMasterConstants.ReferralSourceId]));
                    Param.Direction = ParameterDirection.InputOutput;
                    Param.DbType = DbType.Int64;
                    // To execute stored procedure
                    SqlCom.ExecuteNonQuery();
                    // Output id for "New", incoming id otherwise; both are returned as a string
                    // after the commit.
                    if (dataRow[ReferralSourceMasterConstants.OpType].ToString() == "New")
                    {
                        //To insert new details.
                        tempId = Convert.ToInt64(Param.Value);
                    }
                    else
                    {
                        tempId = Convert.ToInt64(dataRow[ReferralSourceMasterConstants.ReferralSourceId]);
                    }
                }
                // To commit the transaction
                sqlTran.Commit();
                return (Convert.ToString(tempId));
            }
            catch (SqlException sqlException)
            {
                // To rollback the transaction
                if (sqlTran != null) sqlTran.Rollback();
                // Any SqlException from the procedure, the commit or opening the connection ends
                // up here as message text.
                return sqlException.Message;
            }
            finally
            {
                // To garbage collect the sqlparameter object
                Param = null;
                sqlTran = null;
                SqlCom = null;
                // The connection is released even when a non-SQL exception escapes.
                DisposeConnect();
            }
        }
        #endregion

        #region Container Master
        /// <summary>
        /// To Save/Update Container Master information.
        /// </summary>
        /// <param name="xmlDoc">Container Master info as xml document</param>
        /// <returns></returns>
        [WebMethod(Description = "Container Save")]
        public string ContainerSave(System.Xml.XmlDocument xmlDoc)
        {
            SqlCommand SqlCom = null;
            SqlParameter Param = new SqlParameter();
            DataSet ds = new DataSet();
            long tempId = 0;
            ds = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                MakeConnect();
                // To start a transaction
                sqlTran = SqlCon.BeginTransaction();
                // An empty DataSet commits nothing and returns "0".
                if (ds.Tables.Count > 0)
                {
                    SqlCom = new SqlCommand();
                    Param = new SqlParameter();
                    SqlCom.Connection = SqlCon;
                    SqlCom.CommandText = "USP_Container_Save";
                    SqlCom.CommandType = CommandType.StoredProcedure;
                    SqlCom.Transaction = sqlTran;

                    // Row 0 of the container table drives the call; a missing table throws outside
                    // the SqlException handler.
                    DataRow dataRow = ds.Tables[ContainerMasterConstants.TableName].Rows[0];
                    Param = SqlCom.Parameters.Add("@ContainerName", dataRow[ContainerMasterConstants.ContainerName].ToString());
                    Param = SqlCom.Parameters.Add("@ContainerCode", dataRow[ContainerMasterConstants.ContainerCode]);
                    Param = SqlCom.Parameters.Add("@Active", dataRow[ContainerMasterConstants.Active].ToString());

                    if (dataRow[ContainerMasterConstants.OpType].ToString() == "New")
                    {
                        // Container audit parameters use the Created_by/Created_on and
                        // Modified_by/Modified_on names, not the CreatedBy/CreatedDate pattern of
                        // the other master savers.
                        Param = SqlCom.Parameters.Add("@Created_by", Convert.ToInt64(dataRow[ContainerMasterConstants.Created_by]));
                        Param = SqlCom.Parameters.Add("@Created_on", dataRow[ContainerMasterConstants.Created_on].ToString());
                    }
                    else
                    {
                        Param = SqlCom.Parameters.Add("@Modified_by", Convert.ToInt64(dataRow[ContainerMasterConstants.Modified_by]));
                        Param = SqlCom.Parameters.Add("@Modified_on", dataRow[ContainerMasterConstants.Modified_on].ToString());
                    }
                    Param = SqlCom.Parameters.Add("@OpType", dataRow[ContainerMasterConstants.OpType].ToString());
                    // Added last so Param refers to @ContainerId when it becomes an Int64 in/out
                    // parameter.
                    Param = SqlCom.Parameters.Add("@ContainerId", Convert.ToInt64(dataRow[ContainerMasterConstants.ContainerId]));

                    Param.Direction = ParameterDirection.InputOutput;
                    Param.DbType = DbType.Int64;
                    // To execute stored procedure
                    SqlCom.ExecuteNonQuery();
                    // A new container returns the procedure's output id; an update returns the
                    // ContainerId from the row.
                    if (dataRow[ContainerMasterConstants.OpType].ToString() == "New")
                    {
                        //To insert new details.
                        tempId = Convert.ToInt64(Param.Value);
                    }
                    else
                    {
                        tempId = Convert.ToInt64(dataRow[ContainerMasterConstants.ContainerId]);
                    }

                }
                // To commit the transaction
                sqlTran.Commit();

                return (Convert.ToString(tempId));
            }
            catch (SqlException sqlException)
            {
                // To rollback the transaction
                if (sqlTran != null) sqlTran.Rollback();
                // SQL error number 547 comes back as the bare string "547" instead of its message,
                // so callers can test for that one case; every other SqlException returns its
                // message text.
                if (sqlException.Number == 547)
                {
                    return "547";
                }
                else
                {
                    return sqlException.Message;
                }
            }
            finally
            {
                // To garbage collect the sqlparameter object
                Param = null;
                sqlTran = null;
                SqlCom = null;
                // Runs after either return in the catch block as well as after success.
                DisposeConnect();
            }
        }

        #endregion

        #region "Fual Charge"

        /// <summary>
        /// To Save/Delete Fual Charge header and detail information.
        /// </summary>
        /// <param name="xmlDoc">Fual Charge header and detail info as xml document</param>
        /// <returns></returns>
        [WebMethod(Description = "Fuel charge Save")]
        public string FualChargeSave(System.Xml.XmlDocument xmlDoc)
        {
            SqlCommand SqlCom = null;
            SqlParameter Param = new SqlParameter();
            DataSet ds = new DataSet();
            // Holds the header id, which every detail row is saved under, so the header procedure
            // must run before the detail loop.
            Int64 QuoteId = 0;
            Int32 I = 0;
            Int32 count = 0;
            ds = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                // To open connection
                MakeConnect();
                // To start a transaction
                sqlTran = SqlCon.BeginTransaction();
                // With no tables, neither header nor details are saved and "0" is returned after
                // an empty commit.
                if (ds.Tables.Count > 0)
                {
                    /// Header information save
                    SqlCom = new SqlCommand();
                    Param = new SqlParameter();
                    SqlCom.Connection = SqlCon;
                    SqlCom.CommandText = "USP_FuelChargeHeaderSave";
                    SqlCom.CommandType = CommandType.StoredProcedure;
                    SqlCom.Transaction = sqlTran;

                    // Header values come from the first row of the header table. Its
                    // ShipperLinerId is also copied into every detail call.
                    DataRow dataRow = ds.Tables[FuelChargeMasterConstants.HdrTableName].Rows[0];
                    Param = SqlCom.Parameters.Add("@QuoteNo", Convert.ToInt64(dataRow[FuelChargeMasterConstants.QuoteNo]));
                    Param = SqlCom.Parameters.Add("@QuoteDate", dataRow[FuelChargeMasterConstants.QuoteDate].ToString());
                    Param = SqlCom.Parameters.Add("@ShipperLinerId", Convert.ToInt64(dataRow[FuelChargeMasterConstants.ShipperLinerId]));
                    Param = SqlCom.Parameters.Add("@Remarks", dataRow[FuelChargeMasterConstants.Remarks].ToString());
                    if (dataRow[FuelChargeMasterConstants.Optype].ToString() == "New")
                    {
                        Param = SqlCom.Parameters.Add("@CreatedBy", Convert.ToInt64(dataRow[FuelChargeMasterConstants.CreatedBy]));
                        Param = SqlCom.Parameters.Add("@Createdon", dataRow[FuelChargeMasterConstants.Createdon].ToString());
                    }
                    else
                    {
                        Param = SqlCom.Parameters.Add("@ModifiedBy", Convert.ToInt64(dataRow[FuelChargeMasterConstants.ModifiedBy]));
                        Param = SqlCom.Parameters.Add("@ModifiedOn", dataRow[FuelChargeMasterConstants.ModifiedOn].ToString());
                    }
                    Param = SqlCom.Parameters.Add("@OpType", dataRow[FuelChargeMasterConstants.Optype].ToString());
                    // Added last so Param refers to @QuoteId when it is made an Int64 in/out
                    // parameter.
                    Param = SqlCom.Parameters.Add("@QuoteId", Convert.ToInt64(dataRow[FuelChargeMasterConstants.QuoteId]));
                    Param.Direction = ParameterDirection.InputOutput;
                    Param.DbType = DbType.Int64;
                    // To execute stored procedure
                    SqlCom.ExecuteNonQuery();
                    // For "New" the header id comes from the procedure's output, otherwise from
                    // the row, and it is then used for the details and the result.
                    if (dataRow[FuelChargeMasterConstants.Optype].ToString() == "New")
                    {
                        //To insert new details.
                        QuoteId = Convert.ToInt64(Param.Value);
                    }
                    else
                    {
                        //To update details
                        QuoteId = Convert.ToInt64(dataRow[FuelChargeMasterConstants.QuoteId]);
                    }
                    //Save Multiple Details
                    try
                    {
                        // If the detail table is absent, the indexer yields null and .Rows throws
                        // NullReferenceException. The catch below swallows it, so the header alone
                        // is committed; an empty detail table skips the loop the same way.
                        if (ds.Tables[FuelChargeMasterConstants.DtlTableName].Rows.Count != 0)
                        {
                            DataTable dt = ds.Tables[FuelChargeMasterConstants.DtlTableName];
                            // Each detail row gets a fresh command in the same transaction. A
                            // SqlException on any row therefore rolls back the header and all
                            // earlier rows together.
                            for (count = 0; count < dt.Rows.Count; count++)
                            {
                                SqlCom = new SqlCommand();
                                Param = new SqlParameter();
                                SqlCom.Connection = SqlCon;
                                SqlCom.CommandText = "USP_FuelChargeDetailSave";
                                SqlCom.CommandType = CommandType.StoredProcedure;
                                SqlCom.Transaction = sqlTran;
                                // Every detail row is tied to the header id resolved above,
                                // whether the header was new or updated.
                                Param = SqlCom.Parameters.Add("@QuoteId", QuoteId);
                                // Read from the header row, not the detail row, so all details
                                // share the header's ShipperLinerId.
                                Param = SqlCom.Parameters.Add("@ShipperLinerId", Convert.ToInt64(dataRow[FuelChargeMasterConstants.ShipperLinerId]));
                                Param = SqlCom.Parameters.Add("@FromDate", dt.Rows[count][FuelChargeMasterConstants.FromDate].ToString());
                                Param = SqlCom.Parameters.Add("@ToDate", dt.Rows[count][FuelChargeMasterConstants.ToDate].ToString());
                                Param = SqlCom.Parameters.Add("@FuelCharge", Convert.ToDouble(dt.Rows[count][FuelChargeMasterConstants.FualCharge]));
                                // QuoteDetailId and OpType are read from each detail row, so every
                                // row carries its own operation, separate from the header's
                                // OpType.
                                Param = SqlCom.Parameters.Add("@QuoteDetailId", dt.Rows[count][FuelChargeMasterConstants.QuoteDetailId].ToString());
                                Param = SqlCom.Parameters.Add("@OpType", dt.Rows[count][FuelChargeMasterConstants.Optype].ToString());
                                SqlCom.ExecuteNonQuery();
                            }
                        }
                    }
                    catch (System.NullReferenceException)
                    {
                        //Not handle exceptions
                    }
                }
                // To commit the transaction
                sqlTran.Commit();
                // Returns the header id as a string; the detail rows add nothing to the result.
                return (Convert.ToString(QuoteId));
            }
            catch (SqlException sqlException)
            {
                // To rollback the transaction
                if (sqlTran != null) sqlTran.Rollback();
                // Returned after the whole header-and-detail transaction is rolled back.
                return sqlException.Message;
            }
            finally
            {
                // To garbage collect the sqlparameter object
                Param = null;
                sqlTran = null;
                SqlCom = null;
                DisposeConnect();
            }
        }
        #endregion

        #region "Cargo Standard Price"

        /// <summary>
        /// To Save/Delete Cargo Standard Price header and detail information.
        /// </summary>
        /// <param name="xmlDoc">Cargo Standard Price header and detail info as xml document</param>
        /// <returns></returns>
        [WebMethod(Description = "CargoStd Save")]
        public string CargoStdPriceSave(System.Xml.XmlDocument xmlDoc)
        {
            SqlCommand SqlCom = null;
            SqlParameter Param = new SqlParameter();
            DataSet ds = new DataSet();
            // Header id passed to each detail row; set only after the header procedure has run.
            Int64 QuoteId = 0;
            Int32 I = 0;
            Int32 count = 0;
            ds = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                // To open connection
                MakeConnect();
                // To start a transaction
                sqlTran = SqlCon.BeginTransaction();
                // An empty DataSet commits nothing and returns "0".
                if (ds.Tables.Count > 0)
                {
                    /// Header information save
                    SqlCom = new SqlCommand();
                    Param = new SqlParameter();
                    SqlCom.Connection = SqlCon;
                    SqlCom.CommandText = "USP_CargoStdPrinceList_Hdr_Save";
                    SqlCom.CommandType = CommandType.StoredProcedure;
                    SqlCom.Transaction = sqlTran;

                    // The header and detail tables are named by two different constant classes,
                    // CargoStdPrice for the header and CargoStandardPrice for the details.
                    DataRow dataRow = ds.Tables[ASK.TIMMS.CONSTANTS.Master.CargoStdPrice.TableName].Rows[0];
                    Param = SqlCom.Parameters.Add("@QuoteNo", Convert.ToInt64(dataRow[ASK.TIMMS.CONSTANTS.Master.CargoStdPrice.QuoteNo]));
                    Param = SqlCom.Parameters.Add("@QuoteDate", dataRow[ASK.TIMMS.CONSTANTS.Master.CargoStdPrice.QuoteDate].ToString());
                    // AgentId must convert to Int64; a non-numeric or DBNull cell throws outside
                    // the SqlException handler.
                    Param = SqlCom.Parameters.Add("@AgentId", Convert.ToInt64(dataRow[ASK.TIMMS.CONSTANTS.Master.CargoStdPrice.AgentId]));
                    Param = SqlCom.Parameters.Add("@ShipMode", dataRow[ASK.TIMMS.CONSTANTS.Master.CargoStdPrice.ShipMode].ToString());
                    Param = SqlCom.Parameters.Add("@Remarks", dataRow[ASK.TIMMS.CONSTANTS.Master.CargoStdPrice.Remarks].ToString());
                    if (dataRow[ASK.TIMMS.CONSTANTS.Master.CargoStdPrice.Optype].ToString() == "New")
                    {
                        Param = SqlCom.Parameters.Add("@CreatedBy", Convert.ToInt64(dataRow[ASK.TIMMS.CONSTANTS.Master.CargoStdPrice.CreatedBy]));
                        Param = SqlCom.Parameters.Add("@CreatedDate", dataRow[ASK.TIMMS.CONSTANTS.Master.CargoStdPrice.CreatedDate].ToString());
                    }
                    else
                    {
                        Param = SqlCom.Parameters.Add("@ModifiedBy", Convert.ToInt64(dataRow[ASK.TIMMS.CONSTANTS.Master.CargoStdPrice.ModifyBy]));
                        Param = SqlCom.Parameters.Add("@ModifiedDate", dataRow[ASK.TIMMS.CONSTANTS.Master.CargoStdPrice.ModifyDate].ToString());
                    }
                    // FinancialYear is sent only with this header, as a string.
                    Param = SqlCom.Parameters.Add("@FinancialYear", dataRow[ASK.TIMMS.CONSTANTS.Master.CargoStdPrice.FinancialYear].ToString());
                    Param = SqlCom.Parameters.Add("@Optype", dataRow[ASK.TIMMS.CONSTANTS.Master.CargoStdPrice.Optype].ToString());
                    // Added last so Param refers to @QuoteId when its direction and type are set.
                    Param = SqlCom.Parameters.Add("@QuoteId", Convert.ToInt64(dataRow[ASK.TIMMS.CONSTANTS.Master.CargoStdPrice.QuoteId]));
                    Param.Direction = ParameterDirection.InputOutput;
                    Param.DbType = DbType.Int64;
                    // To execute stored procedure
                    SqlCom.ExecuteNonQuery();
                    if (dataRow[FuelChargeMasterConstants.Optype].ToString() == "New")
                    {
                        //To insert new details.
                        QuoteId = Convert.ToInt64(Param.Value);
                    }
                    else
                    {
                        //To update details
                        QuoteId = Convert.ToInt64(dataRow[ASK.TIMMS.CONSTANTS.Master.CargoStdPrice.QuoteId]);
                    }
                    //Save Multiple Details
                    try
                    {
                        // A missing detail table triggers the NullReferenceException swallowed
                        // below, leaving a header-only save that is still committed.
                        if (ds.Tables[ASK.TIMMS.CONSTANTS.Master.CargoStandardPrice.TableName].Rows.Count != 0)
                        {
                            DataTable dt = ds.Tables[ASK.TIMMS.CONSTANTS.Master.CargoStandardPrice.TableName];
                            // One detail procedure call per row, all inside the header's
                            // transaction.
                            for (count = 0; count < dt.Rows.Count; count++)
                            {
                                SqlCom = new SqlCommand();
                                Param = new SqlParameter();
                                SqlCom.Connection = SqlCon;
                                SqlCom.CommandText = "USP_CargoStdPrinceList_Dtl_Save";
                                SqlCom.CommandType = CommandType.StoredProcedure;
                                SqlCom.Transaction = sqlTran;
                                // Every detail row is saved under the header id resolved above.
                                Param = SqlCom.Parameters.Add("@QuoteId", QuoteId);
                                // Box type, box size and country ids are sent as strings, while
                                // the source id and the three amounts are converted to doubles.
                                Param = SqlCom.Parameters.Add("@BoxTypeId", dt.Rows[count][ASK.TIMMS.CONSTANTS.Master.CargoStandardPrice.BoxTypeId].ToString());
                                Param = SqlCom.Parameters.Add("@BoxSizeId", dt.Rows[count][ASK.TIMMS.CONSTANTS.Master.CargoStandardPrice.BoxSizeId].ToString());
                                Param = SqlCom.Parameters.Add("@CountryId", dt.Rows[count][ASK.TIMMS.CONSTANTS.Master.CargoStandardPrice.CountryId].ToString());
                                Param = SqlCom.Parameters.Add("@SourceId", Convert.ToDouble(dt.Rows[count][ASK.TIMMS.CONSTANTS.Master.CargoStandardPrice.SourceId]));
                                Param = SqlCom.Parameters.Add("@ShipperPrice", Convert.ToDouble(dt.Rows[count][ASK.TIMMS.CONSTANTS.Master.CargoStandardPrice.ShipperPrice]));
                                Param = SqlCom.Parameters.Add("@Profit", Convert.ToDouble(dt.Rows[count][ASK.TIMMS.CONSTANTS.Master.CargoStandardPrice.Profit]));
                                Param = SqlCom.Parameters.Add("@NetRate", Convert.ToDouble(dt.Rows[count][ASK.TIMMS.CONSTANTS.Master.CargoStandardPrice.NetRate]));
                                // Each detail row supplies its own OpType, independent of the
                                // header's.
                                Param = SqlCom.Parameters.Add("@OpType", dt.Rows[count][ASK.TIMMS.CONSTANTS.Master.CargoStandardPrice.Optype].ToString());



                                // A SqlException here rolls back the header and any details
                                // already saved in this call.
                                SqlCom.ExecuteNonQuery();
                            }
                        }
                    }
                    catch (System.NullReferenceException)
                    {
                        //Not handle exceptions
                    }
                }
                // To commit the transaction
                sqlTran.Commit();
                // Only the header id is returned, after the commit.
                return (Convert.ToString(QuoteId));
            }
            catch (SqlException sqlException)
            {
                // To rollback the transaction
                if (sqlTran != null) sqlTran.Rollback();
                // Error text takes the place of the id; the caller must tell them apart.
                return sqlException.Message;
            }
            finally
            {
                // To garbage collect the sqlparameter object
                Param = null;
                sqlTran = null;
                SqlCom = null;
                // Releases the shared connection on every exit path.
                DisposeConnect();
            }
        }
        #endregion
    }
}
