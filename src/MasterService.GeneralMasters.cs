/*
 * Saves single records of the general masters (country, state, unit of measure, source, track,
 * sales executive, complaint mail log, and terms and conditions with detail lines) through stored
 * procedures. Each web method turns the incoming XML into a DataSet and opens SqlCon with
 * MakeConnect. It then starts a transaction in the class-level sqlTran, binds the first row of the
 * expected table as procedure parameters and runs the procedure. The record id is always the last
 * parameter and is marked InputOutput, so a procedure can hand back a newly assigned id when
 * OpType is "New"; otherwise the id already in the row is returned. On a SqlException the
 * transaction is rolled back, and the finally block always clears sqlTran and calls
 * DisposeConnect.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Serialization;  
using System.Xml;
using System.Web.Services;
using ASK.TIMMS.CONSTANTS;
using System.Management;


namespace CALLAVEL.TARGET.BS.WebService
{
    /// <summary>
    /// Summary description for MasterService
    /// </summary>
    public partial class MasterService : System.Web.Services.WebService
    {
        /// <summary>
        /// Saves one country through USP_COUNTRY_SAVE and returns the country id as a string, or
        /// the SQL error text if the procedure fails.
        /// </summary>
        [WebMethod(Description = "Country Save")]
        public string CountrySave(XmlDocument xmlDoc)
        {
            // cmd and sPrm are declared outside the try block so the finally block can clear them
            // whichever path is taken.
            SqlCommand cmd = null;
            SqlParameter sPrm = new SqlParameter();
            DataSet ds = new DataSet();
            Int64 countryId = 0;
            // The conversion runs before the try block, so a failure here happens before any
            // connection or transaction exists and never reaches the SqlException handler.
            ds = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                // BeginTransaction needs an open connection, so MakeConnect has to run before the
                // transaction is started on SqlCon.
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                // If the DataSet has no tables, no procedure runs and the empty transaction is
                // committed, so the method returns "0".
                if (ds.Tables.Count != 0)
                {
                    cmd = new SqlCommand();
                    sPrm = new SqlParameter();
                    cmd.Connection = SqlCon;
                    cmd.CommandText = "USP_COUNTRY_SAVE";
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Every command on SqlCon must be enlisted in sqlTran; SqlClient refuses to
                    // execute a command on a connection with a pending local transaction when the
                    // command's Transaction property is unset.
                    cmd.Transaction = sqlTran;
                    DataRow dRow;
                    // Only the first row of the country table is saved. A missing or empty table
                    // makes this line throw, and because that is not a SqlException it is not
                    // handled by the catch below.
                    dRow = ds.Tables[CountryMasterConstats.TableName].Rows[0];
                    
                    sPrm = cmd.Parameters.Add("@CountryName", dRow[CountryMasterConstats.CountryName].ToString());
                    // CountryCode is passed as the raw cell object rather than through ToString,
                    // so a DBNull cell reaches the procedure as a database NULL, while the other
                    // columns turn DBNull into an empty string.
                    sPrm = cmd.Parameters.Add(("@CountryCode"), dRow[CountryMasterConstats.CountryCode]);
                    sPrm = cmd.Parameters.Add("@Remarks", dRow[CountryMasterConstats.Remarks].ToString());
                    sPrm = cmd.Parameters.Add("@Active", dRow[CountryMasterConstats.Active].ToString());
                    // Only the exact, case-sensitive text "New" selects the create branch; any
                    // other OpType is treated as an update and sends the modify audit values
                    // instead of the created ones.
                    if (dRow[CountryMasterConstats.OpType].ToString() == "New")
                    {
                        // CreatedBy must convert to Int64; a DBNull cell or non-numeric text makes
                        // Convert.ToInt64 throw outside the SqlException handler.
                        sPrm = cmd.Parameters.Add("@CreatedBy", Convert.ToInt64(dRow[CountryMasterConstats.CreatedBy]));
                        sPrm = cmd.Parameters.Add("@CreatedDate", dRow[CountryMasterConstats.CreatedDate].ToString());
                    }
                    else
                    {
                        sPrm = cmd.Parameters.Add("@ModifyBy", Convert.ToInt64(dRow[CountryMasterConstats.ModifyBy]));
                        sPrm = cmd.Parameters.Add("@ModifyDate", dRow[CountryMasterConstats.ModifyDate].ToString());
                    }
                    sPrm = cmd.Parameters.Add("@CshortCode", dRow[CountryMasterConstats.CShortCode].ToString());
                    sPrm = cmd.Parameters.Add("@Web_Access", dRow[CountryMasterConstats.Web_Access].ToString());
                    sPrm = cmd.Parameters.Add("@Optype", dRow[CountryMasterConstats.OpType].ToString());
                    // The id is added last because sPrm always holds the most recently added
                    // parameter, so after this Add it refers to @CountryId, which the next two
                    // lines turn into an InputOutput BIGINT.
                    sPrm = cmd.Parameters.Add("@CountryId", Convert.ToInt64(dRow[CountryMasterConstats.CountryId]));
                    sPrm.Direction = System.Data.ParameterDirection.InputOutput;
                    sPrm.DbType = DbType.Int64;
                    // After execution, sPrm.Value holds whatever the procedure assigned to
                    // @CountryId.
                    cmd.ExecuteNonQuery();

                    // Example: OpType "New" with CountryId 0 sent and the procedure assigning 42
                    // returns "42"; any other OpType with CountryId 17 returns "17" straight from
                    // the row, ignoring the output value.
                    if (dRow[CountryMasterConstats.OpType].ToString() == "New")
                    {
                        countryId = Convert.ToInt64(sPrm.Value);
                    }
                    else
                    {
                        countryId = Convert.ToInt64(dRow[CountryMasterConstats.CountryId]);
                    }
                }


                // The commit is reached only if the procedure did not raise a SqlException, so the
                // returned id always belongs to a committed save.
                sqlTran.Commit();
                return Convert.ToString(countryId);


            }

            catch (SqlException ex)
            {
                if (sqlTran != null) sqlTran.Rollback();
                // The caller receives the SQL error text in place of an id, so a non-numeric
                // result means the save was rolled back.
                return ex.Message;
            }
            finally
            {
                sPrm = null;
                // sqlTran is a class-level field, so it is reset here to leave no finished
                // transaction for the next call; DisposeConnect then releases SqlCon.
                sqlTran = null;
                cmd = null;
                DisposeConnect();
            }
        }
        [WebMethod(Description = "State Save")]
        public string StateSave(XmlDocument xmlDoc)
        {
            SqlCommand cmd = null;
            SqlParameter sPrm = new SqlParameter();
            DataSet ds = new DataSet();
            Int64 stateId = 0;
            ds = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                if (ds.Tables.Count != 0)
                {
                    cmd = new SqlCommand();
                    sPrm = new SqlParameter();
                    cmd.Connection = SqlCon;
                    cmd.CommandText = "USP_STATE_SAVE";
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Transaction = sqlTran;
                    DataRow dRow;
                    dRow = ds.Tables[StateMasterConstats.TableName].Rows[0];

                    sPrm = cmd.Parameters.Add("@StateName", dRow[StateMasterConstats.StateName].ToString());
                    // StateCode keeps the cell's own type, so DBNull is sent as NULL rather than
                    // an empty string.
                    sPrm = cmd.Parameters.Add(("@StateCode"), dRow[StateMasterConstats.StateCode]);
                    sPrm = cmd.Parameters.Add("@Code", dRow[StateMasterConstats.Remarks].ToString());
                    sPrm = cmd.Parameters.Add("@Active", dRow[StateMasterConstats.Active].ToString());
                    if (dRow[CountryMasterConstats.OpType].ToString() == "New")
                    {
                        sPrm = cmd.Parameters.Add("@CreatedBy", Convert.ToInt64(dRow[StateMasterConstats.CreatedBy]));
                        sPrm = cmd.Parameters.Add("@CreatedDate", dRow[StateMasterConstats.CreatedDate].ToString());
                    }
                    else
                    {
                        sPrm = cmd.Parameters.Add("@ModifyBy", Convert.ToInt64(dRow[StateMasterConstats.ModifyBy]));
                        sPrm = cmd.Parameters.Add("@ModifyDate", dRow[StateMasterConstats.ModifyDate].ToString());
                    }

               
                    // CountryId ties the state to its country and must convert to Int64; text or
                    // DBNull makes Convert.ToInt64 throw before the procedure runs.
                    sPrm = cmd.Parameters.Add("@CountryId", Convert.ToInt64(dRow[StateMasterConstats.CountryId]));
                    sPrm = cmd.Parameters.Add("@Optype", dRow[StateMasterConstats.OpType].ToString());
                    // @StateId is added last so that sPrm ends on it; it is the only InputOutput
                    // parameter and carries back the new id on insert.
                    sPrm = cmd.Parameters.Add("@StateId", Convert.ToInt64(dRow[StateMasterConstats.StateId]));
                    sPrm.Direction = System.Data.ParameterDirection.InputOutput;
                    sPrm.DbType = DbType.Int64;
                    cmd.ExecuteNonQuery();

                    // New rows report the id assigned by the procedure, and other rows report the
                    // StateId they were sent with; for example, StateId 0 sent and 9 assigned
                    // gives "9".
                    if (dRow[StateMasterConstats.OpType].ToString() == "New")
                    {
                        stateId = Convert.ToInt64(sPrm.Value);
                    }
                    else
                    {
                        stateId = Convert.ToInt64(dRow[StateMasterConstats.StateId]);
                    }
                }


                sqlTran.Commit();
                return Convert.ToString(stateId);


            }

            catch (SqlException ex)
            {
                // The rollback undoes whatever the procedure did before failing, and the message
                // text is then returned as the result.
                if (sqlTran != null) sqlTran.Rollback();
                return ex.Message;
            }
            finally
            {
                sPrm = null;
                sqlTran = null;
                cmd = null;
                DisposeConnect();
            }
        }
        /// <summary>
        /// Saves one unit of measure through USP_UOM_SAVE_NEW. Unlike the country and state saves,
        /// it sends no Active flag, only the description, the code and DefaultUOM.
        /// </summary>
        [WebMethod(Description = "Uom Save")]
        public string UomSave(XmlDocument xmlDoc)
        {
            SqlCommand cmd = null;
            SqlParameter sPrm = new SqlParameter();
            DataSet ds = new DataSet();
            Int64 uomId = 0;
            ds = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                if (ds.Tables.Count != 0)
                {
                    cmd = new SqlCommand();
                    sPrm = new SqlParameter();
                    cmd.Connection = SqlCon;
                    cmd.CommandText = "USP_UOM_SAVE_NEW";
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Transaction = sqlTran;
                    DataRow dRow;
                    dRow = ds.Tables[UomMasterConstats.TableName].Rows[0];

                    sPrm = cmd.Parameters.Add("@UomDescription", dRow[UomMasterConstats.UOM_Description].ToString());
                    // UomCode is passed as the cell object, so DBNull reaches the procedure as
                    // NULL.
                    sPrm = cmd.Parameters.Add(("@UomCode"), dRow[UomMasterConstats.UOM_Code]);
                    sPrm = cmd.Parameters.Add("@DefaultUOM", dRow[UomMasterConstats.DefaultUOM].ToString());
                    if (dRow[UomMasterConstats.OpType].ToString() == "New")
                    {
                        sPrm = cmd.Parameters.Add("@CreatedBy", Convert.ToInt64(dRow[UomMasterConstats.Created_By]));
                        sPrm = cmd.Parameters.Add("@CreatedDate", dRow[UomMasterConstats.Created_Date].ToString());
                    }
                    else
                    {
                        sPrm = cmd.Parameters.Add("@ModifyBy", Convert.ToInt64(dRow[UomMasterConstats.Modify_By]));
                        sPrm = cmd.Parameters.Add("@ModifyDate", dRow[UomMasterConstats.Modify_Date].ToString());
                    }
                    sPrm = cmd.Parameters.Add("@OpType", dRow[UomMasterConstats.OpType].ToString());
                    // @UomId is the last parameter added and so becomes the InputOutput id that is
                    // read back below.
                    sPrm = cmd.Parameters.Add("@UomId", Convert.ToInt64(dRow[UomMasterConstats.UOM_Id]));
                    sPrm.Direction = System.Data.ParameterDirection.InputOutput;
                    sPrm.DbType = DbType.Int64;
                    cmd.ExecuteNonQuery();

                    // Example: OpType "New" with UomId 0 and the procedure setting 3 returns "3";
                    // an update with UomId 8 returns "8" whatever the procedure wrote into the
                    // parameter.
                    if (dRow[UomMasterConstats.OpType].ToString() == "New")
                    {
                        uomId = Convert.ToInt64(sPrm.Value);
                    }
                    else
                    {
                        uomId = Convert.ToInt64(dRow[UomMasterConstats.UOM_Id]);
                    }
                }


                sqlTran.Commit();
                return Convert.ToString(uomId);


            }

            catch (SqlException ex)
            {
                if (sqlTran != null) sqlTran.Rollback();
                return ex.Message;
            }
            finally
            {
                sPrm = null;
                sqlTran = null;
                cmd = null;
                DisposeConnect();
            }
        }
        /// <summary>
        /// Saves one source through USPSourceSAVE and returns the source id or the SQL error text.
        /// </summary>
        [WebMethod(Description = "Source Save")]
        public string SourceSave(XmlDocument xmlDoc)
        {
            SqlCommand cmd = null;
            SqlParameter sPrm = new SqlParameter();
            DataSet ds = new DataSet();
            Int64 sourceId = 0;
            ds = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                if (ds.Tables.Count != 0)
                {
                    cmd = new SqlCommand();
                    sPrm = new SqlParameter();
                    cmd.Connection = SqlCon;
                    cmd.CommandText = "USPSourceSAVE";
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Transaction = sqlTran;
                    DataRow dRow;
                    dRow = ds.Tables[SourceMaster.TableName].Rows[0];

                    sPrm = cmd.Parameters.Add("@SourceName", dRow[SourceMaster.SourceName].ToString());
                    // Active is converted to Int64 here rather than sent as text, so the cell must
                    // convert to a whole number; text such as "True" makes Convert.ToInt64 throw a
                    // FormatException that the SqlException handler does not catch.
                    sPrm = cmd.Parameters.Add("@Active", Convert.ToInt64(dRow[SourceMaster.Active]));
                    if (dRow[SourceMaster.OpType].ToString() == "New")
                    {
                        sPrm = cmd.Parameters.Add("@CreatedBy", Convert.ToInt64(dRow[SourceMaster.CreatedBy]));
                        sPrm = cmd.Parameters.Add("@CreatedDate", dRow[SourceMaster.CreatedDate].ToString());
                    }
                    else
                    {
                        // The update parameters here are named @ModifiedBy and @ModifiedDate, not
                        // the @ModifyBy form used by CountrySave, so they must match
                        // USPSourceSAVE's parameter names.
                        sPrm = cmd.Parameters.Add("@ModifiedBy", Convert.ToInt64(dRow[SourceMaster.ModifiedBy]));
                        sPrm = cmd.Parameters.Add("@ModifiedDate", dRow[SourceMaster.ModifiedDate].ToString());
                    }
                    sPrm = cmd.Parameters.Add("@Optype", dRow[SourceMaster.OpType].ToString());
                    // @SourceId is added last so that sPrm refers to it when it is made
                    // InputOutput.
                    sPrm = cmd.Parameters.Add("@SourceId", Convert.ToInt64(dRow[SourceMaster.SourceId]));
                    sPrm.Direction = System.Data.ParameterDirection.InputOutput;
                    sPrm.DbType = DbType.Int64;
                    cmd.ExecuteNonQuery();

                    // Example: OpType "New" with SourceId 0 and an assigned 12 returns "12";
                    // otherwise the SourceId from the row is returned.
                    if (dRow[SourceMaster.OpType].ToString() == "New")
                    {
                        sourceId = Convert.ToInt64(sPrm.Value);
                    }
                    else
                    {
                        sourceId = Convert.ToInt64(dRow[SourceMaster.SourceId]);
                    }
                }


                sqlTran.Commit();
                return Convert.ToString(sourceId);


            }

            catch (SqlException ex)
            {
                if (sqlTran != null) sqlTran.Rollback();
                return ex.Message;
            }
            finally
            {
                sPrm = null;
                sqlTran = null;
                cmd = null;
                DisposeConnect();
            }
        }
        /// <summary>
        /// Writes one complaint mail record through USP_ComplaintRegisterMailLog_Save and returns
        /// the log id; a SQL failure is raised as an exception instead of being returned as text.
        /// </summary>
        [WebMethod(Description = "ComplaintMaillog Save")]
        public string ComplaintMaillogSave(XmlDocument xmlDoc)
        {
            SqlCommand cmd = null;
            SqlParameter sPrm = new SqlParameter();
            DataSet ds = new DataSet();
            Int64 LogId = 0;

            ds = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                if (ds.Tables.Count != 0)
                {
                    cmd = new SqlCommand();
                    sPrm = new SqlParameter();
                    cmd.Connection = SqlCon;
                    cmd.CommandText = "USP_ComplaintRegisterMailLog_Save";
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Transaction = sqlTran;

                    DataRow dRow;
                    dRow = ds.Tables[ComplaintMaillog.TableName].Rows[0];
                    // CustomerId, CompanyId, BranchId and BookingId go through SimulateVal.Val
                    // instead of Convert.ToInt64, which is used only for LogId below.
                    sPrm = cmd.Parameters.Add("@CustomerId", SimulateVal.Val(dRow[ComplaintMaillog.CustomerId]));
                    sPrm = cmd.Parameters.Add("@CompanyId", SimulateVal.Val(dRow[ComplaintMaillog.CompanyId]));
                    sPrm = cmd.Parameters.Add("@BranchId", SimulateVal.Val(dRow[ComplaintMaillog.BranchId]));
                    sPrm = cmd.Parameters.Add("@BookingId", SimulateVal.Val(dRow[ComplaintMaillog.BookingId]));
                    // All mail fields are sent as text, and ToString turns a DBNull cell into an
                    // empty string rather than NULL.
                    sPrm = cmd.Parameters.Add("@ShipmentType", dRow[ComplaintMaillog.ShipmentType].ToString());
                    sPrm = cmd.Parameters.Add("@FromMail", dRow[ComplaintMaillog.FromMail].ToString());
                    sPrm = cmd.Parameters.Add("@ToMail", dRow[ComplaintMaillog.ToMail].ToString());
                    sPrm = cmd.Parameters.Add("@CC", dRow[ComplaintMaillog.CC].ToString());
                    sPrm = cmd.Parameters.Add("@BCC", dRow[ComplaintMaillog.BCC].ToString());
                    sPrm = cmd.Parameters.Add("@Subject", dRow[ComplaintMaillog.Subject].ToString());
                    sPrm = cmd.Parameters.Add("@Body", dRow[ComplaintMaillog.Body].ToString());
                    sPrm = cmd.Parameters.Add("@Sentdate", dRow[ComplaintMaillog.Sentdate].ToString());
                    sPrm = cmd.Parameters.Add("@Sentby", dRow[ComplaintMaillog.Sentby].ToString());
                    sPrm = cmd.Parameters.Add("@Status", dRow[ComplaintMaillog.Status].ToString());
                    sPrm = cmd.Parameters.Add("@ActionStatus", dRow[ComplaintMaillog.ActionStatus].ToString());
                    sPrm = cmd.Parameters.Add("@Attachment", dRow[ComplaintMaillog.Attachment].ToString());
                    // @LogId is the last parameter added, so sPrm keeps it and it becomes the
                    // InputOutput id.
                    sPrm = cmd.Parameters.Add("@LogId", Convert.ToInt64(dRow[ComplaintMaillog.LogId]));
                    sPrm.Direction = System.Data.ParameterDirection.InputOutput;
                    sPrm.DbType = DbType.Int64;
                    cmd.ExecuteNonQuery();
                    // There is no OpType check here: the value left in @LogId after execution is
                    // always returned, for new and existing logs alike.
                    LogId = Convert.ToInt64(sPrm.Value);

                   
                    
                }


                sqlTran.Commit();
                return Convert.ToString(LogId);


            }

            catch (SqlException ex)
            {
                if (sqlTran != null) sqlTran.Rollback();
                // Unlike the other saves, the SqlException is rolled back and then rethrown
                // wrapped in an Exception that carries it as InnerException, so callers get a
                // fault rather than a message string.
                throw new Exception("ComplaintMaillogSave failed", ex);
            }
            finally
            {
                sPrm = null;
                sqlTran = null;
                cmd = null;
                DisposeConnect();
            }
        }
        /// <summary>
        /// Saves one track through USPTrackSAVE with its courier and cargo serial numbers; it sends
        /// no created or modified audit values.
        /// </summary>
        [WebMethod(Description = "Track Save")]
        public string TrackSave(XmlDocument xmlDoc)
        {
            SqlCommand cmd = null;
            SqlParameter sPrm = new SqlParameter();
            DataSet ds = new DataSet();
            Int64 trackId = 0;
            ds = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                if (ds.Tables.Count != 0)
                {
                    cmd = new SqlCommand();
                    sPrm = new SqlParameter();
                    cmd.Connection = SqlCon;
                    cmd.CommandText = "USPTrackSAVE";
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Transaction = sqlTran;
                    DataRow dRow;
                    dRow = ds.Tables[TrackMaster.TableName].Rows[0];

                    sPrm = cmd.Parameters.Add("@TrackName", dRow[TrackMaster.TrackName].ToString());
                  
                    sPrm = cmd.Parameters.Add("@Bookwise", dRow[TrackMaster.Active].ToString());

                    // Both serial numbers must convert to Int64; empty text or DBNull makes
                    // Convert.ToInt64 throw outside the SqlException handler.
                    sPrm = cmd.Parameters.Add("@CourierTrackSno", Convert.ToInt64(dRow[TrackMaster.CourierTrackSno]));
                    sPrm = cmd.Parameters.Add("@CargoTrackSno", Convert.ToInt64(dRow[TrackMaster.CargoTrackSno]));
                    sPrm = cmd.Parameters.Add("@Optype", dRow[TrackMaster.OpType].ToString());
                    // @TrackId is added last so that sPrm ends on it for the InputOutput setup.
                    sPrm = cmd.Parameters.Add("@TrackId", Convert.ToInt64(dRow[TrackMaster.TrackId]));
                    sPrm.Direction = System.Data.ParameterDirection.InputOutput;
                    sPrm.DbType = DbType.Int64;
                    cmd.ExecuteNonQuery();

                    // Example: OpType "New" with TrackId 0 and the procedure assigning 5 returns
                    // "5"; other operations return the TrackId that was sent.
                    if (dRow[TrackMaster.OpType].ToString() == "New")
                    {
                        trackId = Convert.ToInt64(sPrm.Value);
                    }
                    else
                    {
                        trackId = Convert.ToInt64(dRow[TrackMaster.TrackId]);
                    }
                }


                sqlTran.Commit();
                return Convert.ToString(trackId);


            }

            catch (SqlException ex)
            {
                if (sqlTran != null) sqlTran.Rollback();
                return ex.Message;
            }
            finally
            {
                sPrm = null;
                sqlTran = null;
                cmd = null;
                DisposeConnect();
            }
        }
        /// <summary>
        /// Saves one sales executive through USP_SalesExecutivesave and returns the executive id or
        /// the SQL error text.
        /// </summary>
        [WebMethod(Description = "Sales Executive Save")]
        public string SalesExecutiveSave(XmlDocument xmlDoc)
        {
            SqlCommand cmd = null;
            SqlParameter sPrm = new SqlParameter();
            DataSet ds = new DataSet();
            Int64 execId = 0;
            ds = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                if (ds.Tables.Count != 0)
                {
                    cmd = new SqlCommand();
                    sPrm = new SqlParameter();
                    cmd.Connection = SqlCon;
                    cmd.CommandText = "USP_SalesExecutivesave";
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Transaction = sqlTran;
                    DataRow dRow;
                    dRow = ds.Tables[SalesExecutiveConstants.TableName].Rows[0];

                  

                    sPrm = cmd.Parameters.Add("@SalesExcutiveName", dRow[SalesExecutiveConstants.SalesExcutiveName].ToString());
                    // The code is passed as the raw cell object, so DBNull reaches the procedure
                    // as NULL.
                    sPrm = cmd.Parameters.Add(("@SalesExcutiveCode"), dRow[SalesExecutiveConstants.SalesExcutiveCode]);
                    sPrm = cmd.Parameters.Add("@ContactNo", dRow[SalesExecutiveConstants.ContactNo].ToString());
                    sPrm = cmd.Parameters.Add("@Active", dRow[SalesExecutiveConstants.Active].ToString());
                    if (dRow[SalesExecutiveConstants.OpType].ToString() == "New")
                    {
                        sPrm = cmd.Parameters.Add("@CreatedBy", Convert.ToInt64(dRow[SalesExecutiveConstants.CreatedBy]));
                        sPrm = cmd.Parameters.Add("@CreatedDate", dRow[SalesExecutiveConstants.CreatedDate].ToString());
                    }
                    else
                    {
                        sPrm = cmd.Parameters.Add("@ModifyBy", Convert.ToInt64(dRow[SalesExecutiveConstants.ModifyBy]));
                        sPrm = cmd.Parameters.Add("@ModifyDate", dRow[SalesExecutiveConstants.ModifyDate].ToString());
                    }
                    sPrm = cmd.Parameters.Add("@Optype", dRow[SalesExecutiveConstants.OpType].ToString());
                    // The parameter name keeps the spelling SalesExcutive, which must match the
                    // procedure. It is added last, so sPrm refers to it as the InputOutput id.
                    sPrm = cmd.Parameters.Add("@SalesExcutiveId", Convert.ToInt64(dRow[SalesExecutiveConstants.SalesExcutiveId]));
                    sPrm.Direction = System.Data.ParameterDirection.InputOutput;
                    sPrm.DbType = DbType.Int64;
                    cmd.ExecuteNonQuery();

                    // Example: OpType "New" with id 0 and the procedure assigning 14 returns "14";
                    // any other OpType returns the id sent in the row.
                    if (dRow[SalesExecutiveConstants.OpType].ToString() == "New")
                    {
                        execId = Convert.ToInt64(sPrm.Value);
                    }
                    else
                    {
                        execId = Convert.ToInt64(dRow[SalesExecutiveConstants.SalesExcutiveId]);
                    }
                }


                sqlTran.Commit();
                return Convert.ToString(execId);


            }

            catch (SqlException ex)
            {
                if (sqlTran != null) sqlTran.Rollback();
                return ex.Message;
            }
            finally
            {
                sPrm = null;
                sqlTran = null;
                cmd = null;
                DisposeConnect();
            }
        }

        /// <summary>
        /// Saves a terms-and-conditions header and then its numbered detail lines in one
        /// transaction, and returns the header id or the SQL error text.
        /// </summary>
        [WebMethod(Description = "TermsandConditionSave")]
        public string TermsandConditionSave(XmlDocument xmlDoc)
        {
            SqlCommand cmd = null;
            SqlParameter sPrm = new SqlParameter();
            DataSet ds = new DataSet();
            Int64 TermsId = 0;
            int ret = 0;
            int i = 0;
            ds = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                if (ds.Tables.Count != 0)
                {
                    // Insert or Update Header
                    cmd = new SqlCommand();
                    sPrm = new SqlParameter();
                    cmd.Connection = SqlCon;
                    cmd.CommandText = "USP_TermsandconditionHeaderSave";
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Transaction = sqlTran;
                    DataRow dRow;
                    // The header comes from the first row of HdrTableName, and its id has to be
                    // known before any detail line can be written.
                    dRow = ds.Tables[TermsAndConditionsMasterConstants.HdrTableName].Rows[0];

                    sPrm = cmd.Parameters.Add("@CompanyId", Convert.ToInt64(dRow[TermsAndConditionsMasterConstants.CompanyId]));
                    if (dRow[TermsAndConditionsMasterConstants.Optype].ToString() == "New")
                    {
                        sPrm = cmd.Parameters.Add("@CreatedBy", Convert.ToInt64(dRow[TermsAndConditionsMasterConstants.CreatedBy]));
                        sPrm = cmd.Parameters.Add("@CreatedDate", dRow[TermsAndConditionsMasterConstants.CreatedDate].ToString());
                    }
                    else
                    {
                        sPrm = cmd.Parameters.Add("@ModifyBy", Convert.ToInt64(dRow[TermsAndConditionsMasterConstants.ModifyBy]));
                        sPrm = cmd.Parameters.Add("@ModifyDate", dRow[TermsAndConditionsMasterConstants.ModifyDate].ToString());
                    }
                    sPrm = cmd.Parameters.Add("@OpType", dRow[TermsAndConditionsMasterConstants.Optype].ToString());
                    // The header id is added last so that sPrm refers to it when it is made
                    // InputOutput.
                    sPrm = cmd.Parameters.Add("@TermsAndConditionId", Convert.ToInt64(dRow[TermsAndConditionsMasterConstants.TermsAndConditionId]));
                    sPrm.Direction = System.Data.ParameterDirection.InputOutput;
                    sPrm.DbType = DbType.Int64;
                    cmd.ExecuteNonQuery();

                    // TermsId is settled here because every detail row below is tied to it; for a
                    // new header it is the procedure's output, so for example 0 sent and 21
                    // assigned attaches all detail lines to 21.
                    if (dRow[TermsAndConditionsMasterConstants.Optype].ToString() == "New")
                    {
                        TermsId = Convert.ToInt64(sPrm.Value);
                    }
                    else
                    {
                        TermsId = Convert.ToInt64(dRow[TermsAndConditionsMasterConstants.TermsAndConditionId]);
                    }

                    // Details Insertion
                    try
                    {
                        // When the DataSet has no detail table, the lookup yields null, the Rows
                        // access throws NullReferenceException and the empty catch below skips the
                        // details, so only the header is committed.
                        if (ds.Tables[TermsAndConditionsMasterConstants.DtlTableName].Rows.Count != 0)
                        {
                            DataTable dt = ds.Tables[TermsAndConditionsMasterConstants.DtlTableName];

                            for (i = 0; i < dt.Rows.Count; i++)
                            {
                                // A new command is built for each row so that no parameters from
                                // the previous row are carried over.
                                cmd = new SqlCommand();
                                sPrm = new SqlParameter();
                                cmd.Connection = SqlCon;
                                cmd.CommandText = "USP_TermsAndConditionDetailSave";
                                cmd.CommandType = CommandType.StoredProcedure;
                                cmd.Transaction = sqlTran;

                                // Detail rows take the header id from TermsId, not from their own
                                // data, so they always attach to the header just saved.
                                sPrm = cmd.Parameters.Add("@TermsAndConditionId", TermsId);
                                sPrm = cmd.Parameters.Add("@Slno", Convert.ToInt64(dt.Rows[i][TermsAndConditionsMasterConstants.Slno]));
                                sPrm = cmd.Parameters.Add("@TermsAndConditions", dt.Rows[i][TermsAndConditionsMasterConstants.TermsAndConditions].ToString());
                                // Each detail line sends its own OpType, independent of the
                                // header's.
                                sPrm = cmd.Parameters.Add("@OpType", dt.Rows[i][TermsAndConditionsMasterConstants.Optype].ToString());
                                cmd.ExecuteNonQuery();
                            }
                        }
                    }
                    catch (NullReferenceException ex)
                    { }
                }
                // The header and all detail lines commit together; a SqlException on any detail
                // line rolls back the header as well.
                sqlTran.Commit();
                return Convert.ToString(TermsId);
            }

            catch (SqlException ex)
            {
                if (sqlTran != null) sqlTran.Rollback();
                return ex.Message;
            }
            finally
            {
                sPrm = null;
                sqlTran = null;
                cmd = null;
                DisposeConnect();
            }
        }
    }
}
