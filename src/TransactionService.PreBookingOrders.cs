/*
 * Web service operations that save a pre-booking order header for the courier and cargo flows.
 * Each method deserializes the posted XML into a DataSet, opens the shared connection, starts a
 * transaction in the shared sqlTran member, records delete history when the OpType is Delete, then
 * calls a header stored procedure whose PreBookOrderId parameter is InputOutput. The order id,
 * generated for New and taken from the posted row otherwise, is returned as a string after commit.
 * The two methods differ in the procedure called and in the courier variant sending country codes,
 * payment mode, document type and zone id as extra parameters.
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
  public partial class TransactionService : System.Web.Services.WebService
  {
    /// <summary>
    /// Saves one courier pre-booking order header and returns its id; no detail rows are written.
    /// Only a NullReferenceException is caught, rolled back and returned as its message; a
    /// SqlException or a conversion error leaves the method after the finally block runs.
    /// </summary>
    [WebMethod(Description = "Courier PreBooking Order")]
    public string CourierPreBookingOrderSave(XmlDocument xmlDoc)
    {
      SqlCommand objSqlCmd = null;
      SqlParameter objSqlParam = new SqlParameter();
      DataSet dsMaster = new DataSet();

      // Stays 0 when the DataSet has no tables, so an empty post commits nothing and returns "0".
      long PreBookOrderId = 0;

      int rslt = 0;

      // Deserialization happens outside the try block, so its failures skip both the connection
      // setup and the finally block.
      dsMaster = XMLDeSerializer.ConvertToDataSet(xmlDoc);

      try
      {
        MakeConnect();
        // The delete-history call and the header procedure both run while this transaction is
        // open; it is committed only after the id has been resolved.
        sqlTran = SqlCon.BeginTransaction();

        //Master dataset process
        if (dsMaster.Tables.Count > 0)
        {
          //Delete Process
          DataRow drMaster;

          // Only the first row is used. A missing table gives a null indexer result whose
          // NullReferenceException is caught below and returned as text; an empty table throws
          // IndexOutOfRangeException, which is not caught.
          drMaster = dsMaster.Tables[Cargo_PreBookingOrderConstants.TableName].Rows[0];

          // For a delete, history is saved with TypeId 9, the order id and the modifying user
          // before the header procedure runs with the same Delete OpType.
          if (drMaster["OpType"].ToString() == OpTypeConstants.Delete)
          {
            DeleteHistoryList objDelete = new DeleteHistoryList();
            objDelete.TransactionId = Convert.ToInt64(drMaster[Cargo_PreBookingOrderConstants.PreBookOrderId]);
            objDelete.TypeId = 9;
            objDelete.Deletedby = Convert.ToInt64(drMaster[Cargo_PreBookingOrderConstants.ModifiedBy]);
            DeleteHistorySave(objDelete);
          }
          //Delete Proccess - End 

          objSqlCmd = new SqlCommand();
          objSqlParam = new SqlParameter();

          objSqlCmd.Connection = SqlCon;
          objSqlCmd.CommandText = "USP_CourierPreBooking_Hdr_Save";
          objSqlCmd.CommandType = CommandType.StoredProcedure;

          objSqlCmd.Transaction = sqlTran;

          objSqlParam = objSqlCmd.Parameters.Add("@PreBookOrderNo", System.Convert.ToInt64(drMaster[Cargo_PreBookingOrderConstants.PreBookOrderNo]));
          objSqlParam = objSqlCmd.Parameters.Add("@PreBookDate", drMaster[Cargo_PreBookingOrderConstants.PreBookDate].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@CompanyId", Convert.ToInt64(drMaster[Cargo_PreBookingOrderConstants.CompanyId]));
          objSqlParam = objSqlCmd.Parameters.Add("@BranchId", Convert.ToInt64(drMaster[Cargo_PreBookingOrderConstants.BranchId]));
          objSqlParam = objSqlCmd.Parameters.Add("@CustomerId", Convert.ToInt64(drMaster[Cargo_PreBookingOrderConstants.CustomerId]));
          objSqlParam = objSqlCmd.Parameters.Add("@ShipperLinerId", Convert.ToInt64(drMaster[Cargo_PreBookingOrderConstants.ShipperLinerId]));
          objSqlParam = objSqlCmd.Parameters.Add("@CountryId", System.Convert.ToInt64(drMaster[Cargo_PreBookingOrderConstants.CountryId]));

          objSqlParam = objSqlCmd.Parameters.Add("@SourceId", Convert.ToInt64(drMaster[Cargo_PreBookingOrderConstants.SourceId]));
          objSqlParam = objSqlCmd.Parameters.Add("@ShipMode", drMaster[Cargo_PreBookingOrderConstants.ShipMode].ToString());

          // Pickup miles and charges are sent as double values.
          objSqlParam = objSqlCmd.Parameters.Add("@PickupMiles", Convert.ToDouble(drMaster[Cargo_PreBookingOrderConstants.PickupMiles]));
          objSqlParam = objSqlCmd.Parameters.Add("@PickupCharges", Convert.ToDouble(drMaster[Cargo_PreBookingOrderConstants.PickupCharges]));
          objSqlParam = objSqlCmd.Parameters.Add("@PickupReqd", drMaster[Cargo_PreBookingOrderConstants.PickupReqd].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@PickupBranchId", Convert.ToInt64(drMaster[Cargo_PreBookingOrderConstants.PickupBranchId]));
          objSqlParam = objSqlCmd.Parameters.Add("@PickupAddress", drMaster[Cargo_PreBookingOrderConstants.PickupAddress].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@PickupDate", drMaster[Cargo_PreBookingOrderConstants.PickupDate].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@PickupTime", drMaster[Cargo_PreBookingOrderConstants.PickupTime].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@ParcelCollected", drMaster[Cargo_PreBookingOrderConstants.ParcelCollected].ToString());

          objSqlParam = objSqlCmd.Parameters.Add("@SName", drMaster[Cargo_PreBookingOrderConstants.SName].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@SAdd1", drMaster[Cargo_PreBookingOrderConstants.SAdd1].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@SAdd2", drMaster[Cargo_PreBookingOrderConstants.SAdd2].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@SCity", drMaster[Cargo_PreBookingOrderConstants.SCity].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@SCountry", drMaster[Cargo_PreBookingOrderConstants.SCountry].ToString());
          // Parameters of a stored procedure command bind by name, so the sender country id can
          // sit among the address fields; only the final id parameter's position matters, because
          // objSqlParam must end up pointing at it.
          objSqlParam = objSqlCmd.Parameters.Add("@SenCountryId", System.Convert.ToInt64(drMaster[Cargo_PreBookingOrderConstants.SenCountryId]));
          objSqlParam = objSqlCmd.Parameters.Add("@SContactNo", drMaster[Cargo_PreBookingOrderConstants.SContactNo].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@SEmailId", drMaster[Cargo_PreBookingOrderConstants.SEmailId].ToString());

          objSqlParam = objSqlCmd.Parameters.Add("@RName", drMaster[Cargo_PreBookingOrderConstants.RName].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@RAdd1", drMaster[Cargo_PreBookingOrderConstants.RAdd1].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@RAdd2", drMaster[Cargo_PreBookingOrderConstants.RAdd2].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@RCity", drMaster[Cargo_PreBookingOrderConstants.RCity].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@RCountry", drMaster[Cargo_PreBookingOrderConstants.RCountry].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@RecCountryId", System.Convert.ToInt64(drMaster[Cargo_PreBookingOrderConstants.RecCountryId]));
          objSqlParam = objSqlCmd.Parameters.Add("@RContactNo", drMaster[Cargo_PreBookingOrderConstants.RContactNo].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@REmailId", drMaster[Cargo_PreBookingOrderConstants.REmailId].ToString());

          objSqlParam = objSqlCmd.Parameters.Add("@CreatedBy", Convert.ToInt64(drMaster[Cargo_PreBookingOrderConstants.CreatedBy]));
          objSqlParam = objSqlCmd.Parameters.Add("@Createdon", drMaster[Cargo_PreBookingOrderConstants.Createdon].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@ModifiedBy", Convert.ToInt64(drMaster[Cargo_PreBookingOrderConstants.ModifiedBy]));
          objSqlParam = objSqlCmd.Parameters.Add("@ModifiedOn", drMaster[Cargo_PreBookingOrderConstants.ModifiedOn].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@FiscalYear", drMaster[Cargo_PreBookingOrderConstants.FiscalYear].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@PostalCode", drMaster[Cargo_PreBookingOrderConstants.PostalCode].ToString());

          objSqlParam = objSqlCmd.Parameters.Add("@SatlNo", drMaster[Cargo_PreBookingOrderConstants.Satlno].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@RatlNo", drMaster[Cargo_PreBookingOrderConstants.Ratlno].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@Remark", drMaster[Cargo_PreBookingOrderConstants.Remark].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@SAdd3", drMaster[Cargo_PreBookingOrderConstants.SAdd3].ToString());
          // Country codes, payment mode, document type and zone id are sent only by this courier
          // variant, not by the cargo save.
          objSqlParam = objSqlCmd.Parameters.Add("@SenCntryCode", drMaster[Cargo_PreBookingOrderConstants.SenCntryCode].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@SenStateId", System.Convert.ToInt64(drMaster[Cargo_PreBookingOrderConstants.SenStateId]));
          objSqlParam = objSqlCmd.Parameters.Add("@Senpincode", drMaster[Cargo_PreBookingOrderConstants.Senpincode].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@RAdd3", drMaster[Cargo_PreBookingOrderConstants.RAdd3].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@RecCntryCode", drMaster[Cargo_PreBookingOrderConstants.RecCntryCode].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@RecStateId", System.Convert.ToInt64(drMaster[Cargo_PreBookingOrderConstants.RecStateId]));
          objSqlParam = objSqlCmd.Parameters.Add("@RecPincode", drMaster[Cargo_PreBookingOrderConstants.RecPincode].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@PrePayMode", drMaster[Cargo_PreBookingOrderConstants.PrePayMode].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@PreDocType", drMaster[Cargo_PreBookingOrderConstants.PreDocType].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@PreZoneId", System.Convert.ToInt64(drMaster[Cargo_PreBookingOrderConstants.PreZoneId]));

          
          objSqlParam = objSqlCmd.Parameters.Add("@OpType", drMaster[Cargo_PreBookingOrderConstants.OpType].ToString());
          // Added last so objSqlParam refers to this InputOutput parameter after execution, when
          // the procedure may have written a value back into it.
          objSqlParam = objSqlCmd.Parameters.Add("@PreBookOrderId", Convert.ToInt64(drMaster[Cargo_PreBookingOrderConstants.PreBookOrderId]));
          objSqlParam.Direction = ParameterDirection.InputOutput;
          objSqlParam.DbType = DbType.Int64;
          objSqlCmd.ExecuteNonQuery();

          // For New the written-back value becomes the order id, so a posted 0 that comes back as
          // 3107 returns "3107"; other OpTypes, Delete included, return the posted id unchanged.
          if (drMaster[Cargo_PreBookingOrderConstants.OpType].ToString() == "New")
          {
            PreBookOrderId = System.Convert.ToInt64(objSqlParam.Value);
          }
          else
          {
            PreBookOrderId = Convert.ToInt64(drMaster[Cargo_PreBookingOrderConstants.PreBookOrderId]);
          }
        }

        // Commit runs even when the DataSet had no tables, ending an empty transaction.
        sqlTran.Commit();
      }
      catch (NullReferenceException e)
      {
        // The rollback is guarded because sqlTran is still null when the exception happened before
        // BeginTransaction, for example when SqlCon is null.
        if (sqlTran != null) sqlTran.Rollback();
        return e.Message;
      }
      finally
      {
        objSqlParam = null;
        // Clearing the shared sqlTran and disposing the connection run on every exit path,
        // including the early return of the error message.
        sqlTran = null;
        objSqlCmd = null;
        DisposeConnect();
      }
      // Reached only after a successful commit, since the catch returns early and other exceptions
      // leave the method.
      return Convert.ToString(PreBookOrderId);
    }

    /// <summary>
    /// Saves a cargo pre-booking order header through USP_CargoPreBooking_Hdr_Save with the same
    /// flow, delete-history TypeId and error handling as the courier variant, but without the
    /// country code, payment mode, document type and zone parameters. Returns the order id as a
    /// string, or a NullReferenceException message after rollback.
    /// </summary>
    [WebMethod(Description = "Cargo PreBooking Order")]
    public string CargoPreBookingOrderSave(XmlDocument xmlDoc)
    {
      SqlCommand objSqlCmd = null;
      SqlParameter objSqlParam = new SqlParameter();
      DataSet dsMaster = new DataSet();

      // Stays 0 when the DataSet has no tables, so the method then commits an empty transaction
      // and returns "0".
      long PreBookOrderId = 0;

      int rslt = 0;

      // Converted before the try block, so a deserialization failure never opens a connection.
      dsMaster = XMLDeSerializer.ConvertToDataSet(xmlDoc);

      try
      {
        MakeConnect();
        sqlTran = SqlCon.BeginTransaction();

        //Master dataset process
        if (dsMaster.Tables.Count > 0)
        {
          //Delete Process
          DataRow drMaster;

          // Only the first row is read; a missing table throws a NullReferenceException that is
          // rolled back and returned as text, while an empty table throws an exception that is not
          // caught.
          drMaster = dsMaster.Tables[Cargo_PreBookingOrderConstants.TableName].Rows[0];

          // Delete history uses the same TypeId 9 as the courier save and is recorded before the
          // header procedure is called.
          if (drMaster["OpType"].ToString() == OpTypeConstants.Delete)
          {
            DeleteHistoryList objDelete = new DeleteHistoryList();
            objDelete.TransactionId = Convert.ToInt64(drMaster[Cargo_PreBookingOrderConstants.PreBookOrderId]);
            objDelete.TypeId = 9;
            objDelete.Deletedby = Convert.ToInt64(drMaster[Cargo_PreBookingOrderConstants.ModifiedBy]);
            DeleteHistorySave(objDelete);
          }
          //Delete Proccess - End 

          objSqlCmd = new SqlCommand();
          objSqlParam = new SqlParameter();

          objSqlCmd.Connection = SqlCon;
          objSqlCmd.CommandText = "USP_CargoPreBooking_Hdr_Save";
          objSqlCmd.CommandType = CommandType.StoredProcedure;

          objSqlCmd.Transaction = sqlTran;

          objSqlParam = objSqlCmd.Parameters.Add("@PreBookOrderNo", System.Convert.ToInt64(drMaster[Cargo_PreBookingOrderConstants.PreBookOrderNo]));
          objSqlParam = objSqlCmd.Parameters.Add("@PreBookDate", drMaster[Cargo_PreBookingOrderConstants.PreBookDate].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@CompanyId", Convert.ToInt64(drMaster[Cargo_PreBookingOrderConstants.CompanyId]));
          objSqlParam = objSqlCmd.Parameters.Add("@BranchId", Convert.ToInt64(drMaster[Cargo_PreBookingOrderConstants.BranchId]));
          objSqlParam = objSqlCmd.Parameters.Add("@CustomerId", Convert.ToInt64(drMaster[Cargo_PreBookingOrderConstants.CustomerId]));
          objSqlParam = objSqlCmd.Parameters.Add("@ShipperLinerId", Convert.ToInt64(drMaster[Cargo_PreBookingOrderConstants.ShipperLinerId]));
          objSqlParam = objSqlCmd.Parameters.Add("@CountryId", System.Convert.ToInt64(drMaster[Cargo_PreBookingOrderConstants.CountryId]));

          objSqlParam = objSqlCmd.Parameters.Add("@SourceId", Convert.ToInt64(drMaster[Cargo_PreBookingOrderConstants.SourceId]));
          objSqlParam = objSqlCmd.Parameters.Add("@ShipMode", drMaster[Cargo_PreBookingOrderConstants.ShipMode].ToString());

          // Pickup miles and charges are converted to double and throw on DBNull or non-numeric
          // text.
          objSqlParam = objSqlCmd.Parameters.Add("@PickupMiles", Convert.ToDouble(drMaster[Cargo_PreBookingOrderConstants.PickupMiles]));
          objSqlParam = objSqlCmd.Parameters.Add("@PickupCharges", Convert.ToDouble(drMaster[Cargo_PreBookingOrderConstants.PickupCharges]));
          objSqlParam = objSqlCmd.Parameters.Add("@PickupReqd", drMaster[Cargo_PreBookingOrderConstants.PickupReqd].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@PickupBranchId", Convert.ToInt64(drMaster[Cargo_PreBookingOrderConstants.PickupBranchId]));
          objSqlParam = objSqlCmd.Parameters.Add("@PickupAddress", drMaster[Cargo_PreBookingOrderConstants.PickupAddress].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@PickupDate", drMaster[Cargo_PreBookingOrderConstants.PickupDate].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@PickupTime", drMaster[Cargo_PreBookingOrderConstants.PickupTime].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@ParcelCollected", drMaster[Cargo_PreBookingOrderConstants.ParcelCollected].ToString());

          objSqlParam = objSqlCmd.Parameters.Add("@SName", drMaster[Cargo_PreBookingOrderConstants.SName].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@SAdd1", drMaster[Cargo_PreBookingOrderConstants.SAdd1].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@SAdd2", drMaster[Cargo_PreBookingOrderConstants.SAdd2].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@SCity", drMaster[Cargo_PreBookingOrderConstants.SCity].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@SCountry", drMaster[Cargo_PreBookingOrderConstants.SCountry].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@SContactNo", drMaster[Cargo_PreBookingOrderConstants.SContactNo].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@SEmailId", drMaster[Cargo_PreBookingOrderConstants.SEmailId].ToString());

          objSqlParam = objSqlCmd.Parameters.Add("@RName", drMaster[Cargo_PreBookingOrderConstants.RName].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@RAdd1", drMaster[Cargo_PreBookingOrderConstants.RAdd1].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@RAdd2", drMaster[Cargo_PreBookingOrderConstants.RAdd2].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@RCity", drMaster[Cargo_PreBookingOrderConstants.RCity].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@RCountry", drMaster[Cargo_PreBookingOrderConstants.RCountry].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@RContactNo", drMaster[Cargo_PreBookingOrderConstants.RContactNo].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@REmailId", drMaster[Cargo_PreBookingOrderConstants.REmailId].ToString());

          objSqlParam = objSqlCmd.Parameters.Add("@CreatedBy", Convert.ToInt64(drMaster[Cargo_PreBookingOrderConstants.CreatedBy]));
          objSqlParam = objSqlCmd.Parameters.Add("@Createdon", drMaster[Cargo_PreBookingOrderConstants.Createdon].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@ModifiedBy", Convert.ToInt64(drMaster[Cargo_PreBookingOrderConstants.ModifiedBy]));
          objSqlParam = objSqlCmd.Parameters.Add("@ModifiedOn", drMaster[Cargo_PreBookingOrderConstants.ModifiedOn].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@FiscalYear", drMaster[Cargo_PreBookingOrderConstants.FiscalYear].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@PostalCode", drMaster[Cargo_PreBookingOrderConstants.PostalCode].ToString());

          objSqlParam = objSqlCmd.Parameters.Add("@SatlNo", drMaster[Cargo_PreBookingOrderConstants.Satlno].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@RatlNo", drMaster[Cargo_PreBookingOrderConstants.Ratlno].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@Remark", drMaster[Cargo_PreBookingOrderConstants.Remark].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@SAdd3", drMaster[Cargo_PreBookingOrderConstants.SAdd3].ToString());

          // Sender and receiver country ids come at the end of the address block; since stored
          // procedure parameters bind by name, their position does not change the call.
          objSqlParam = objSqlCmd.Parameters.Add("@SenStateId", System.Convert.ToInt64(drMaster[Cargo_PreBookingOrderConstants.SenStateId]));
          objSqlParam = objSqlCmd.Parameters.Add("@Senpincode", drMaster[Cargo_PreBookingOrderConstants.Senpincode].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@RAdd3", drMaster[Cargo_PreBookingOrderConstants.RAdd3].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@RecStateId", System.Convert.ToInt64(drMaster[Cargo_PreBookingOrderConstants.RecStateId]));
          objSqlParam = objSqlCmd.Parameters.Add("@RecPincode", drMaster[Cargo_PreBookingOrderConstants.RecPincode].ToString());
          objSqlParam = objSqlCmd.Parameters.Add("@SenCountryId", System.Convert.ToInt64(drMaster[Cargo_PreBookingOrderConstants.SenCountryId]));
          objSqlParam = objSqlCmd.Parameters.Add("@RecCountryId", System.Convert.ToInt64(drMaster[Cargo_PreBookingOrderConstants.RecCountryId]));

          objSqlParam = objSqlCmd.Parameters.Add("@OpType", drMaster[Cargo_PreBookingOrderConstants.OpType].ToString());
          // Must stay the last Add so that objSqlParam points at the InputOutput id when the New
          // branch reads its value.
          objSqlParam = objSqlCmd.Parameters.Add("@PreBookOrderId", Convert.ToInt64(drMaster[Cargo_PreBookingOrderConstants.PreBookOrderId]));
          objSqlParam.Direction = ParameterDirection.InputOutput;
          objSqlParam.DbType = DbType.Int64;
          objSqlCmd.ExecuteNonQuery();

          // New returns the id the procedure wrote back; any other OpType returns the posted
          // PreBookOrderId unchanged.
          if (drMaster[Cargo_PreBookingOrderConstants.OpType].ToString() == "New")
          {
            PreBookOrderId = System.Convert.ToInt64(objSqlParam.Value);
          }
          else
          {
            PreBookOrderId = Convert.ToInt64(drMaster[Cargo_PreBookingOrderConstants.PreBookOrderId]);
          }
        }

        sqlTran.Commit();
      }
      catch (NullReferenceException e)
      {
        // Only a NullReferenceException is rolled back and returned here; other exceptions leave
        // through the finally block.
        if (sqlTran != null) sqlTran.Rollback();
        return e.Message;
      }
      finally
      {
        objSqlParam = null;
        // Clearing sqlTran and disposing the connection run after commit, after the caught error
        // and when an uncaught exception passes through.
        sqlTran = null;
        objSqlCmd = null;
        DisposeConnect();
      }
      // Reached only after a successful commit, because the catch returns early and uncaught
      // exceptions leave the method.
      return Convert.ToString(PreBookOrderId);
    }
  }
}
