/*
 * Saves one box type record or one driver record through two SOAP web methods. Each method turns
 * the incoming XML into a DataSet, reads the first row of a named table and passes its fields to a
 * save stored procedure inside a transaction. Both rely on members shared across the partial
 * class: MakeConnect and DisposeConnect bracket the work, and the SqlCon connection and sqlTran
 * transaction fields are set and cleared on each call. The row's OpType decides whether creation
 * or modification audit fields are sent, and whether the returned id comes from the procedure or
 * from the row. Callers get the id as a string, or the SQL error text on failure.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Services;
using System.Xml;
using System.Xml.Serialization;
using ASK.TIMMS.CONSTANTS;
using ASK.TIMMS.CONSTANTS.Master;

namespace CALLAVEL.TARGET.BS.WebService
{
    public partial class MasterService : System.Web.Services.WebService
    {
        #region BoxMaster

        //***************************************************
        // Function to Save BoxType Details
        //***************************************************

        [WebMethod(Description = "BoxType Save")]
        public string BoxTypeSave(XmlDocument xmlDoc)
        {
            SqlCommand sqlCmd = null;
            var sqlPrm = new SqlParameter();

            DataSet masterDs = new DataSet();
            long lngBoxTypeId = 0;

            // Deserialization runs before the try, so an exception here escapes before any
            // connection or transaction exists.
            masterDs = XMLDeSerializer.ConvertToDataSet(xmlDoc);

            try
            {
                MakeConnect();
                // BeginTransaction needs an open SqlCon, so MakeConnect must run first; the
                // transaction is held in the shared sqlTran field rather than in a local.
                sqlTran = SqlCon.BeginTransaction();

                DataRow row;

                // With no tables the command is skipped, the empty transaction is still committed
                // and "0" is returned.
                if ((masterDs.Tables.Count > 0))
                {
                    sqlCmd = new SqlCommand();
                    sqlPrm = new SqlParameter();

                    sqlCmd.Connection = SqlCon;
                    sqlCmd.CommandText = "USP_BOXTYPE_SAVE";
                    sqlCmd.CommandType = CommandType.StoredProcedure;
                    sqlCmd.Transaction = sqlTran;

                    // Only the first row of the box type table is read and any further rows are
                    // ignored; an empty table throws IndexOutOfRangeException, which the
                    // SqlException catch below does not handle.
                    row = masterDs.Tables[BoxTypeMasterConstats.TableName].Rows[0];
                    sqlPrm = sqlCmd.Parameters.Add("@BoxType", row[BoxTypeMasterConstats.BoxType].ToString());
                    sqlPrm = sqlCmd.Parameters.Add("@Active", row[BoxTypeMasterConstats.Active].ToString());
                    // Only an OpType of exactly "New" (case-sensitive) sends CreatedBy and
                    // CreatedDate; every other value is treated as an edit and sends ModifyBy and
                    // ModifyDate instead. Convert.ToInt64 throws on a DBNull user id.
                    if ((row[BoxTypeMasterConstats.OpType].ToString() == "New"))
                    {
                        sqlPrm = sqlCmd.Parameters.Add("@CreatedBy", Convert.ToInt64(row[BoxTypeMasterConstats.CreatedBy]));
                        sqlPrm = sqlCmd.Parameters.Add("@CreatedDate", row[BoxTypeMasterConstats.CreatedDate].ToString());
                    }
                    else
                    {
                        sqlPrm = sqlCmd.Parameters.Add("@ModifyBy", Convert.ToInt64(row[BoxTypeMasterConstats.ModifyBy]));
                        sqlPrm = sqlCmd.Parameters.Add("@ModifyDate", row[BoxTypeMasterConstats.ModifyDate].ToString());
                    }

                    sqlPrm = sqlCmd.Parameters.Add("@Optype", row[BoxTypeMasterConstats.OpType].ToString());
                    // This parameter has to be added last, because sqlPrm holds the most recent
                    // Add and the Direction and DbType lines below configure whatever it refers
                    // to.
                    sqlPrm = sqlCmd.Parameters.Add("@BoxTypeId", Convert.ToInt64(row[BoxTypeMasterConstats.BoxTypeId]));
                    sqlPrm.Direction = ParameterDirection.InputOutput;
                    // Add(name, value) infers the parameter type from the value; DbType pins the
                    // in/out value to Int64 so the procedure's output can be read back as a long.
                    sqlPrm.DbType = DbType.Int64;

                    sqlCmd.ExecuteNonQuery();

                    // For a new record the id comes from the output value the procedure wrote
                    // back; otherwise the caller's own id is echoed, so an edited row with
                    // BoxTypeId 7 returns "7".
                    if ((row[BoxTypeMasterConstats.OpType].ToString() == "New"))
                        lngBoxTypeId = Convert.ToInt64(sqlPrm.Value);
                    else
                        lngBoxTypeId = Convert.ToInt64(row[BoxTypeMasterConstats.BoxTypeId]);
                }

                sqlTran.Commit();
                // The result is a plain string, so a caller has to tell an id such as "42" apart
                // from an error message returned by the catch below.
                return Convert.ToString(lngBoxTypeId);
            }
            catch (SqlException ex)
            {
                // Only SqlException is caught here; conversion errors and missing tables propagate
                // to the caller, while finally still runs DisposeConnect.
                if (sqlTran != null) sqlTran.Rollback();
                return ex.Message;
            }
            finally
            {
                sqlPrm = null;
                // Clearing the shared sqlTran field stops this finished transaction from being
                // picked up by the next method that reads it.
                sqlTran = null;
                sqlCmd = null;

                DisposeConnect();
            }
        }

        #endregion

        #region DriverMasterService

        //***************************************************
        // Function to Save Driver Details
        //***************************************************

        [WebMethod(Description = "Driver Save")]
        public string DriverSave(XmlDocument xmlDoc)
        {
            SqlCommand sqlCmd = null;
            var sqlPrm = new SqlParameter();

            DataSet masterDs = new DataSet();
            long lngDriverId = 0;

            // Follows the same connect, transact, execute and commit order as BoxTypeSave, against
            // the driver table and USP_DRIVER_SAVE.
            masterDs = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();

                DataRow row;

                if ((masterDs.Tables.Count > 0))
                {
                    sqlCmd = new SqlCommand();
                    sqlPrm = new SqlParameter();

                    sqlCmd.Connection = SqlCon;
                    sqlCmd.CommandText = "USP_DRIVER_SAVE";
                    sqlCmd.CommandType = CommandType.StoredProcedure;
                    sqlCmd.Transaction = sqlTran;

                    row = masterDs.Tables[DriverMasterConstats.TableName].Rows[0];
                    sqlPrm = sqlCmd.Parameters.Add("@BranchId", row[DriverMasterConstats.BranchId].ToString());
                    // Unlike the other fields, @Driver gets the raw column value rather than a
                    // string, so a DBNull in the row reaches the procedure as a database null
                    // instead of an empty string.
                    sqlPrm = sqlCmd.Parameters.Add("@Driver", row[DriverMasterConstats.Driver]);
                    sqlPrm = sqlCmd.Parameters.Add("@LicenseNo", row[DriverMasterConstats.LicenseNo].ToString());
                    sqlPrm = sqlCmd.Parameters.Add("@ExpiryDate", row[DriverMasterConstats.ExpiryDate].ToString());
                    sqlPrm = sqlCmd.Parameters.Add("@Active", row[DriverMasterConstats.Active].ToString());
                    if ((row[DriverMasterConstats.OpType].ToString() == "New"))
                    {
                        sqlPrm = sqlCmd.Parameters.Add("@CreatedBy", Convert.ToInt64(row[DriverMasterConstats.CreatedBy]));
                        sqlPrm = sqlCmd.Parameters.Add("@CreatedDate", row[DriverMasterConstats.CreatedDate].ToString());
                    }
                    else
                    {
                        sqlPrm = sqlCmd.Parameters.Add("@ModifyBy", Convert.ToInt64(row[DriverMasterConstats.ModifyBy]));
                        sqlPrm = sqlCmd.Parameters.Add("@ModifyDate", row[DriverMasterConstats.ModifyDate].ToString());
                    }

                    sqlPrm = sqlCmd.Parameters.Add("@Optype", row[DriverMasterConstats.OpType].ToString());
                    // @DriverId is added after every other parameter, which is why the direction
                    // and Int64 type set on sqlPrm below land on it.
                    sqlPrm = sqlCmd.Parameters.Add("@DriverId", Convert.ToInt64(row[DriverMasterConstats.DriverId]));
                    sqlPrm.Direction = ParameterDirection.InputOutput;
                    sqlPrm.DbType = DbType.Int64;

                    sqlCmd.ExecuteNonQuery();

                    // A "New" driver returns the id produced by USP_DRIVER_SAVE; any other OpType
                    // returns the DriverId already in the row.
                    if ((row[DriverMasterConstats.OpType].ToString() == "New"))
                        lngDriverId = Convert.ToInt64(sqlPrm.Value);
                    else
                        lngDriverId = Convert.ToInt64(row[DriverMasterConstats.DriverId]);
                }

                sqlTran.Commit();
                return Convert.ToString(lngDriverId);
            }
            catch (SqlException ex)
            {
                if (sqlTran != null) sqlTran.Rollback();
                return ex.Message;
            }
            finally
            {
                sqlPrm = null;
                sqlTran = null;
                sqlCmd = null;

                DisposeConnect();
            }
        }

        #endregion
    }
}
