/*
 * Saves a courier booking order and everything attached to it inside one database transaction on
 * the shared SqlCon and sqlTran. BookingOrderSave writes the header through USP_BookingOrder_SAVE.
 * It then saves each box line, reads back that line's id and records a tracking entry for it.
 * After that it saves the goods lines and calls UpdateBookingBNumberCourier for the order, and a
 * delete is first logged through DeleteHistorySave. The private helpers never open, commit or
 * close anything, so they are only valid between BeginTransaction and the commit.
 */
namespace CALLAVEL.TARGET.BS.WebService
{
    using System;
    using System.Linq;
    using System.Web;
    using System.Web.Services;
    using System.Xml;
    using ASK.TIMMS.CONSTANTS;
    using System.Data.SqlClient;
    using System.Data;

    public partial class TransactionService : System.Web.Services.WebService
    {
        #region Booking Customer Order - save
        /// <summary>
        /// Returns the booking order id as a string, or the message of a SqlException after rolling
        /// back. The work done depends on ds.Tables.Count: the header needs one table, box lines
        /// and the B-number update need more than one, and goods lines need more than two. A
        /// header-only dataset therefore never reaches UpdateBookingBNumberCourier.
        /// </summary>
        [WebMethod(Description = "Booking Order")]
        public string BookingOrderSave(XmlDocument xmlDoc)
        {
            SqlCommand sqlComm = null;
            SqlParameter param = new SqlParameter();
            DataSet ds = new DataSet();
            long RecordId = 0;
            long RecordDtlId = 0;
            int j = 0;
            ds = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                if (ds.Tables.Count != 0)
                {
                    // The header is the first row of BookingOrderConstatnts.TableName, and its
                    // OpType column is read here by its literal name.
                    DataRow row = ds.Tables[BookingOrderConstatnts.TableName].Rows[0];
                    // A delete is logged before the header procedure runs, inside the same
                    // transaction, so a later SqlException also rolls back the history entry. The
                    // logged user is the row's ModifiedBy value, and the type code 2 is passed
                    // through as is.
                    if (row["OpType"].ToString() == OpTypeConstants.Delete)
                    {
                        DeleteHistoryList deleteHistoryList = new DeleteHistoryList();
                        deleteHistoryList.TransactionId = Convert.ToInt64(row[BookingOrderConstatnts.BookOrderId]);
                        deleteHistoryList.TypeId = 2;
                        deleteHistoryList.Deletedby = Convert.ToInt64(row[BookingOrderConstatnts.ModifiedBy]);
                        DeleteHistorySave(deleteHistoryList);
                    }
                    sqlComm = new SqlCommand();
                    param = new SqlParameter();
                    sqlComm.Connection = SqlCon;
                    sqlComm.CommandText = "USP_BookingOrder_SAVE";
                    sqlComm.CommandType = CommandType.StoredProcedure;
                    sqlComm.Transaction = sqlTran;
                    param = sqlComm.Parameters.Add("@BookOrderNo", Convert.ToInt64(row[BookingOrderConstatnts.BookOrderNo]));
                    param = sqlComm.Parameters.Add("@BookDate", row[BookingOrderConstatnts.BookDate].ToString());
                    param = sqlComm.Parameters.Add("@CompanyId", Convert.ToInt64(row[BookingOrderConstatnts.CompanyId]));
                    param = sqlComm.Parameters.Add("@BranchId", Convert.ToInt64(row[BookingOrderConstatnts.BranchId]));
                    param = sqlComm.Parameters.Add("@CustomerId", Convert.ToInt64(row[BookingOrderConstatnts.CustomerId]));
                    param = sqlComm.Parameters.Add("@AWBNo", row[BookingOrderConstatnts.AWBNo].ToString());
                    param = sqlComm.Parameters.Add("@AWBDate", row[BookingOrderConstatnts.AWBDate].ToString());
                    param = sqlComm.Parameters.Add("@ChangedAWBNo", row[BookingOrderConstatnts.ChangedAWBNo].ToString());
                    param = sqlComm.Parameters.Add("@ChangedAWBDate", row[BookingOrderConstatnts.ChangedAWBDate].ToString());
                    param = sqlComm.Parameters.Add("@ShipperLinerId", Convert.ToInt64(row[BookingOrderConstatnts.ShipperLinerId]));
                    param = sqlComm.Parameters.Add("@ZoneId", Convert.ToInt64(row[BookingOrderConstatnts.ZoneId]));
                    param = sqlComm.Parameters.Add("@CountryId", Convert.ToInt64(row[BookingOrderConstatnts.CountryId]));
                    param = sqlComm.Parameters.Add("@DocType", row[BookingOrderConstatnts.DocType].ToString());
                    param = sqlComm.Parameters.Add("@ShipMode", row[BookingOrderConstatnts.ShipMode].ToString());
                    param = sqlComm.Parameters.Add("@ACWeight", Convert.ToDouble(row[BookingOrderConstatnts.ACWeight]));
                    param = sqlComm.Parameters.Add("@AcAmount", Convert.ToDouble(row[BookingOrderConstatnts.AcAmount]));
                    param = sqlComm.Parameters.Add("@BillWeight", Convert.ToDouble(row[BookingOrderConstatnts.BillWeight]));
                    param = sqlComm.Parameters.Add("@BillAmount", Convert.ToDouble(row[BookingOrderConstatnts.BillAmount]));
                    param = sqlComm.Parameters.Add("@BaseAmount", Convert.ToDouble(row[BookingOrderConstatnts.BaseAmount]));
                    param = sqlComm.Parameters.Add("@PayMode", row[BookingOrderConstatnts.PayMode].ToString());
                    param = sqlComm.Parameters.Add("@Approved", row[BookingOrderConstatnts.Approved].ToString());
                    param = sqlComm.Parameters.Add("@ApprovedDate", row[BookingOrderConstatnts.ApprovedDate].ToString());
                    param = sqlComm.Parameters.Add("@ApprovedBy", Convert.ToInt64(row[BookingOrderConstatnts.ApprovedBy]));
                    param = sqlComm.Parameters.Add("@MAWBNo", row[BookingOrderConstatnts.MAWBNo].ToString());
                    param = sqlComm.Parameters.Add("@MAWBDate", row[BookingOrderConstatnts.MAWBDate].ToString());
                    param = sqlComm.Parameters.Add("@CusCntryCode", row[BookingOrderConstatnts.CCode].ToString());
                    param = sqlComm.Parameters.Add("@ConCntryCode", row[BookingOrderConstatnts.RCode].ToString());
                    param = sqlComm.Parameters.Add("@AlterSenderNo", row[BookingOrderConstatnts.AlterSenderNo].ToString());
                    param = sqlComm.Parameters.Add("@AlterReceNo", row[BookingOrderConstatnts.AlterReceNo].ToString());
                    param = sqlComm.Parameters.Add("@ConsigneeName", row[BookingOrderConstatnts.ConsigneeName].ToString());
                    param = sqlComm.Parameters.Add("@Address", row[BookingOrderConstatnts.Address].ToString());
                    param = sqlComm.Parameters.Add("@Add2", row[BookingOrderConstatnts.Add2].ToString());
                    param = sqlComm.Parameters.Add("@ContactNo", row[BookingOrderConstatnts.ContactNo].ToString());
                    param = sqlComm.Parameters.Add("@City", row[BookingOrderConstatnts.City].ToString());
                    param = sqlComm.Parameters.Add("@SenderName", row[BookingOrderConstatnts.SenderName].ToString());
                    param = sqlComm.Parameters.Add("@SenderAdd1", row[BookingOrderConstatnts.SenderAdd1].ToString());
                    param = sqlComm.Parameters.Add("@SenderAdd2", row[BookingOrderConstatnts.SenderAdd2].ToString());
                    param = sqlComm.Parameters.Add("@SenderAdd3", row[BookingOrderConstatnts.SenderAdd3].ToString());
                    param = sqlComm.Parameters.Add("@SenderCountry", row[BookingOrderConstatnts.SenderCountry].ToString());
                    param = sqlComm.Parameters.Add("@SenderCountryId", Convert.ToInt64(row[BookingOrderConstatnts.SenderCountryId]));
                    param = sqlComm.Parameters.Add("@ReceiverAdd3", row[BookingOrderConstatnts.ReceiverAdd3].ToString());
                    param = sqlComm.Parameters.Add("@ReceiverCountry", row[BookingOrderConstatnts.ReceiverCountry].ToString());
                    param = sqlComm.Parameters.Add("@ReceiverCountryId", Convert.ToInt64(row[BookingOrderConstatnts.ReceiverCountryId]));
                    param = sqlComm.Parameters.Add("@SenderContactNo", row[BookingOrderConstatnts.SenderContactNo].ToString());
                    param = sqlComm.Parameters.Add("@SenderCity", row[BookingOrderConstatnts.SenderCity].ToString());
                    param = sqlComm.Parameters.Add("@ExtraCharges", Convert.ToDouble(row[BookingOrderConstatnts.ExtraCharges]));
                    param = sqlComm.Parameters.Add("@ProfitMargin", Convert.ToDouble(row[BookingOrderConstatnts.ProfitMargin]));
                    param = sqlComm.Parameters.Add("@Noofpkg", Convert.ToDouble(row[BookingOrderConstatnts.Noofpkg]));
                    param = sqlComm.Parameters.Add("@Source", row[BookingOrderConstatnts.Source].ToString());
                    param = sqlComm.Parameters.Add("@FinnancialYear", row[BookingOrderConstatnts.FinnancialYear].ToString());
                    param = sqlComm.Parameters.Add("@SenderEmail", row[BookingOrderConstatnts.SenderEmail].ToString());
                    param = sqlComm.Parameters.Add("@ReceiverEmail", row[BookingOrderConstatnts.ReceiverEmail].ToString());
                    param = sqlComm.Parameters.Add("@ReceiverPincode", row[BookingOrderConstatnts.Pincode].ToString());
                    param = sqlComm.Parameters.Add("@Senderpincode", row[BookingOrderConstatnts.SenderPincode].ToString());
                    // Only "New" sends @CreatedBy and @Createdon. Any other op type, including a
                    // delete, sends @ModifyBy and @ModifyOn instead.
                    if (row[BookingOrderConstatnts.Optype].ToString() == "New")
                    {
                        param = sqlComm.Parameters.Add("@CreatedBy", Convert.ToInt64(row[BookingOrderConstatnts.CreatedBy]));
                        param = sqlComm.Parameters.Add("@Createdon", row[BookingOrderConstatnts.Createdon].ToString());
                    }
                    else
                    {
                        param = sqlComm.Parameters.Add("@ModifyBy", Convert.ToInt64(row[BookingOrderConstatnts.ModifiedBy]));
                        param = sqlComm.Parameters.Add("@ModifyOn", row[BookingOrderConstatnts.ModifiedOn].ToString());
                    }
                    // IDCardType is converted through its string form to a 32-bit int, so a blank
                    // value throws FormatException.
                    param = sqlComm.Parameters.Add("@IDCardType", Convert.ToInt32(row[BookingOrderConstatnts.IDCardType].ToString()));
                    param = sqlComm.Parameters.Add("@IDCardNo", row[BookingOrderConstatnts.IDCardNo].ToString());
                    param = sqlComm.Parameters.Add("@Expirydate", row[BookingOrderConstatnts.ExpiryDate].ToString());
                    param = sqlComm.Parameters.Add("@Valid", row[BookingOrderConstatnts.Valid].ToString());
                    param = sqlComm.Parameters.Add("@RecieverStateId", Convert.ToInt64(row[BookingOrderConstatnts.RecieverStateId]));
                    param = sqlComm.Parameters.Add("@SenderStateId", Convert.ToInt64(row[BookingOrderConstatnts.SenderStateId]));
                    param = sqlComm.Parameters.Add("@OpType", row[BookingOrderConstatnts.Optype].ToString());
                    param = sqlComm.Parameters.Add("@SalesExcutiveId", Convert.ToInt64(row[BookingOrderConstatnts.SalesExcutiveId]));
                    param = sqlComm.Parameters.Add("@Dimension_in", row[BookingOrderConstatnts.Dimension_in].ToString());
                    param = sqlComm.Parameters.Add("@PostalCode", row[BookingOrderConstatnts.PostalCode].ToString());
                    param = sqlComm.Parameters.Add("@PickupReqd", row[BookingOrderConstatnts.PickupReqd].ToString());
                    param = sqlComm.Parameters.Add("@PickupBranchId", Convert.ToInt64(row[BookingOrderConstatnts.PickupBranchId]));
                    param = sqlComm.Parameters.Add("@PickupAddress", row[BookingOrderConstatnts.PickupAddress].ToString());
                    param = sqlComm.Parameters.Add("@PickupDate", row[BookingOrderConstatnts.PickupDate].ToString());
                    param = sqlComm.Parameters.Add("@PickupTime", row[BookingOrderConstatnts.PickupTime].ToString());
                    param = sqlComm.Parameters.Add("@PickupMiles", Convert.ToDouble(row[BookingOrderConstatnts.PickupMiles]));
                    param = sqlComm.Parameters.Add("@PickupCharges", Convert.ToDouble(row[BookingOrderConstatnts.PickupCharges]));
                    param = sqlComm.Parameters.Add("@PreBookOrderId", Convert.ToInt64(row[BookingOrderConstatnts.PreBookOrderId]));
                    param = sqlComm.Parameters.Add("@Online_courier_id", Convert.ToInt64(row[BookingOrderConstatnts.Online_courier_id]));
                    param = sqlComm.Parameters.Add("@IdCardtypeBackImage", Convert.ToInt32(row[BookingOrderConstatnts.IdCardtypeBackImage].ToString()));
                    param = sqlComm.Parameters.Add("@IdCardNoBackImage", row[BookingOrderConstatnts.IdCardNoBackImage].ToString());
                    param = sqlComm.Parameters.Add("@OverWeightAmt", Convert.ToDouble(row[BookingOrderConstatnts.OverWeightAmt]));
                    param = sqlComm.Parameters.Add("@OverSizeAmt", Convert.ToDouble(row[BookingOrderConstatnts.OverSizeAmt]));
                    // @BookOrderId is the in-out key, added last so that param still points at it
                    // after ExecuteNonQuery.
                    param = sqlComm.Parameters.Add("@BookOrderId", Convert.ToInt64(row[BookingOrderConstatnts.BookOrderId]));
                    param.Direction = ParameterDirection.InputOutput;
                    param.DbType = DbType.Int32;
                    sqlComm.ExecuteNonQuery();
                    // For "New", the generated id is read from the output: 0 in and 4521 out gives
                    // RecordId 4521. Any other op type keeps the incoming BookOrderId.
                    if (row[BookingOrderConstatnts.Optype].ToString() == "New")
                    {
                        RecordId = Convert.ToInt64(param.Value);
                    }
                    else
                    {
                        RecordId = Convert.ToInt64(row[BookingOrderConstatnts.BookOrderId]);
                    }
                }
                if (ds.Tables.Count > 1)
                {
                    // A missing box-line table makes the lookup return null and Rows throw
                    // NullReferenceException. The catch discards it, and the method goes on to the
                    // goods lines and the commit.
                    try
                    {
                        if (ds.Tables[BookingOrderConstatnts.TableNameDtl].Rows.Count != 0)
                        {
                            DataTable dt = ds.Tables[BookingOrderConstatnts.TableNameDtl];
                            for (j = 0; j < dt.Rows.Count; j++)
                            {
                                // Each box line gets its own command. The @BookOrderId sent is
                                // RecordId narrowed with Convert.ToInt32, which throws
                                // OverflowException above 2,147,483,647.
                                sqlComm = new SqlCommand();
                                param = new SqlParameter();
                                sqlComm.Connection = SqlCon;
                                sqlComm.CommandText = "USP_CourierBookingOrderSave";
                                sqlComm.CommandType = CommandType.StoredProcedure;
                                sqlComm.Transaction = sqlTran;
                                param = sqlComm.Parameters.Add("@BookOrderId", Convert.ToInt32(RecordId));
                                param = sqlComm.Parameters.Add("@Boxes", dt.Rows[j][BookingOrderConstatnts.Boxes].ToString());
                                param = sqlComm.Parameters.Add("@QtyInPcs", Convert.ToDouble(dt.Rows[j][BookingOrderConstatnts.QtyInPcs].ToString()));
                                param = sqlComm.Parameters.Add("@CartonL", Convert.ToDouble(dt.Rows[j][BookingOrderConstatnts.CartonL]));
                                param = sqlComm.Parameters.Add("@CartonW", Convert.ToDouble(dt.Rows[j][BookingOrderConstatnts.CartonW]));
                                param = sqlComm.Parameters.Add("@CartonH", Convert.ToDouble(dt.Rows[j][BookingOrderConstatnts.CartonH]));
                                param = sqlComm.Parameters.Add("@Cubic", Convert.ToDouble(dt.Rows[j][BookingOrderConstatnts.Cubic]));
                                param = sqlComm.Parameters.Add("@GrWt", Convert.ToDouble(dt.Rows[j][BookingOrderConstatnts.GrWt]));
                                param = sqlComm.Parameters.Add("@Particulars", Convert.ToString(dt.Rows[j][BookingOrderConstatnts.Particulars]));
                                param = sqlComm.Parameters.Add("@SlNo", Convert.ToInt32(dt.Rows[j][BookingOrderConstatnts.SlNO]));
                                param = sqlComm.Parameters.Add("@NOofitems", Convert.ToInt32(dt.Rows[j][BookingOrderConstatnts.NoofItem]));
                                param = sqlComm.Parameters.Add("@OpType", dt.Rows[j][BookingOrderConstatnts.Optype].ToString());
                                param = sqlComm.Parameters.Add("@Ismanifested", dt.Rows[j][BookingOrderConstatnts.Ismanifested].ToString());
                                param = sqlComm.Parameters.Add("@Online_courier_Dtl_id", dt.Rows[j][BookingOrderConstatnts.Online_courier_Dtl_id].ToString());
                                param = sqlComm.Parameters.Add("@BagDtlID", dt.Rows[j][BookingOrderConstatnts.BagDtlID].ToString());
                                // @BookDtl is the line's in-out id. Its value after the call
                                // becomes RecordDtlId, which ties the tracking entry below to this
                                // exact line.
                                param = sqlComm.Parameters.Add("@BookDtl", Convert.ToInt64(dt.Rows[j][BookingOrderConstatnts.BookDtl]));
                                param.Direction = ParameterDirection.InputOutput;
                                param.DbType = DbType.Int32;
                                sqlComm.ExecuteNonQuery();
                                RecordDtlId = Convert.ToInt64(param.Value);

                                // The header row is read again inside the loop, and a header op
                                // type of exactly "Delete" skips tracking for every line.
                                DataRow row = ds.Tables[BookingOrderConstatnts.TableName].Rows[0];
                                if (row[BookingOrderConstatnts.Optype].ToString() != "Delete")
                                {
                                    // Save Tracking
                                    if (ds.Tables[BookingOrderConstatnts.TableNameDtl].Rows.Count != 0)
                                    {
                                        // The tracking row takes the booking date from the header,
                                        // the server's current time of day, and the creator fields
                                        // as UpdatedOn and UpdatedBy, even when the order is being
                                        // edited. Its op type is the line's own.
                                        sqlComm = new SqlCommand();
                                        param = new SqlParameter();
                                        sqlComm.Connection = SqlCon;
                                        sqlComm.CommandText = "USP_BookingTracking";
                                        sqlComm.CommandType = CommandType.StoredProcedure;
                                        sqlComm.Transaction = sqlTran;
                                        param = sqlComm.Parameters.Add("@BookTrackDate", row[BookingOrderConstatnts.BookDate].ToString());
                                        // Adding with SqlDbType.Time creates a typed parameter
                                        // with no value. The next line fills it with
                                        // DateTime.Now.TimeOfDay, a TimeSpan.
                                        param = sqlComm.Parameters.Add("@BookTrackTime", SqlDbType.Time);
                                        param.Value = DateTime.Now.TimeOfDay;
                                        param = sqlComm.Parameters.Add("@BookOrderId", Convert.ToInt32(RecordId));
                                        param = sqlComm.Parameters.Add("@Booking_Dtl_Id", Convert.ToInt32(RecordDtlId));
                                        param = sqlComm.Parameters.Add("@UpdatedOn", row[BookingOrderConstatnts.Createdon].ToString());
                                        param = sqlComm.Parameters.Add("@UpdatedBy", Convert.ToInt64(row[BookingOrderConstatnts.CreatedBy]));
                                        param = sqlComm.Parameters.Add("@OpType", dt.Rows[j][BookingOrderConstatnts.Optype].ToString());
                                        sqlComm.ExecuteNonQuery();
                                    }
                                }
                            }
                        }
                    }
                    catch (NullReferenceException ex)
                    {
                        ex = null;
                    }
                    // Goods lines are only looked for when a third table exists. Contains guards
                    // the name lookup, so a missing goods table is simply skipped.
                    if (ds.Tables.Count > 2)
                    {
                        try
                        {
                            if (ds.Tables.Contains(BookOrderGoodConstant.TableName) == true)
                            {
                                if (ds.Tables[BookOrderGoodConstant.TableName].Rows.Count != 0)
                                {
                                    DataTable dt = ds.Tables[BookOrderGoodConstant.TableName];
                                    for (j = 0; j < dt.Rows.Count; j++)
                                    {
                                        sqlComm = new SqlCommand();
                                        param = new SqlParameter();
                                        sqlComm.Connection = SqlCon;
                                        sqlComm.CommandText = "USP_CourierBookingGoodsSave";
                                        sqlComm.CommandType = CommandType.StoredProcedure;
                                        sqlComm.Transaction = sqlTran;
                                        // Goods lines reference the order by RecordId, so the
                                        // header save must already have produced it. Each line
                                        // also carries its own op type and online goods detail id.
                                        param = sqlComm.Parameters.Add("@BookOrderId", Convert.ToInt32(RecordId));
                                        param = sqlComm.Parameters.Add("@GoodsId", Convert.ToInt32(dt.Rows[j][BookOrderGoodConstant.GoodId]));
                                        param = sqlComm.Parameters.Add("@Sel", dt.Rows[j][BookOrderGoodConstant.Sel].ToString());
                                        param = sqlComm.Parameters.Add("@SlNo", Convert.ToInt32(dt.Rows[j][BookOrderGoodConstant.Slno]));
                                        param = sqlComm.Parameters.Add("@UOMID", Convert.ToInt32(dt.Rows[j][BookOrderGoodConstant.UOMId]));
                                        param = sqlComm.Parameters.Add("@Quantity", Convert.ToDouble(dt.Rows[j][BookOrderGoodConstant.Quantity]));
                                        param = sqlComm.Parameters.Add("@Rate", Convert.ToDouble(dt.Rows[j][BookOrderGoodConstant.Rate]));
                                        param = sqlComm.Parameters.Add("@OpType", dt.Rows[j][BookOrderGoodConstant.OpType].ToString());
                                        param = sqlComm.Parameters.Add("@Online_courier_GoodsDtl_id", Convert.ToInt64(dt.Rows[j][BookOrderGoodConstant.Online_courier_GoodsDtl_id]));
                                        sqlComm.ExecuteNonQuery();
                                    }
                                }
                            }
                        }
                        catch (NullReferenceException nullexception)
                        {
                            // Unlike the box-line block, a NullReferenceException here rolls back
                            // and returns its message, so the caller gets a non-numeric result and
                            // nothing is saved.
                            if (sqlTran != null) sqlTran.Rollback();
                            return nullexception.Message;
                        }
                    }
                    // The B-number update runs for every op type except OpTypeConstants.Delete. It
                    // runs after all lines are written and before the commit, within the same
                    // transaction.
                    if (ds.Tables.Count != 0)
                    {
                        DataRow row = ds.Tables[BookingOrderConstatnts.TableName].Rows[0];
                        if (row["OpType"].ToString() != OpTypeConstants.Delete)
                        {
                            UpdateBookingBNumberCourier(RecordId);
                        }
                    }
                }
                // With no tables in the dataset, RecordId is still 0 here, so the empty
                // transaction is committed and "0" is returned.
                sqlTran.Commit();
                return Convert.ToString(RecordId);
            }
            catch (SqlException sqlexp)
            {
                // A SqlException from the header, lines, tracking, goods, delete history or
                // B-number update all lands here, so the whole booking is undone together.
                if (sqlTran != null) sqlTran.Rollback();
                return sqlexp.Message;
            }
            finally
            {
                // sqlTran is cleared and DisposeConnect is called on every exit, including the
                // early return from the goods catch.
                param = null;
                sqlTran = null;
                sqlComm = null;
                DisposeConnect();
            }
        }
        #endregion
        #region Delete History save
        /// <summary>
        /// Inserts a delete-history entry through USPSaveDeleteHistory on the caller's connection
        /// and transaction. It always returns null, and a SqlException is not caught here but
        /// reaches the caller's handler.
        /// </summary>
        private string DeleteHistorySave(DeleteHistoryList deleteHistoryList)
        {
            SqlCommand sqlComm = null;
            SqlParameter param = new SqlParameter();
            int j = 0;
            try
            {
                sqlComm = new SqlCommand();
                param = new SqlParameter();
                sqlComm.Connection = SqlCon;
                sqlComm.CommandText = "USPSaveDeleteHistory";
                sqlComm.CommandType = CommandType.StoredProcedure;
                // Once the connection has an open local transaction, the command must be given
                // that transaction, or ExecuteNonQuery throws InvalidOperationException; this is
                // why the method must run after BeginTransaction.
                sqlComm.Transaction = sqlTran;
                param = sqlComm.Parameters.Add("@TransactionId", deleteHistoryList.TransactionId);
                param = sqlComm.Parameters.Add("@TypeId", deleteHistoryList.TypeId);
                param = sqlComm.Parameters.Add("@Deletedby", deleteHistoryList.Deletedby);
                SqlDataAdap = new SqlDataAdapter(sqlComm);
                sqlComm.ExecuteNonQuery();
            }
            catch (NullReferenceException nullexception)
            {
                // A NullReferenceException, for example from a null deleteHistoryList, is
                // discarded, and the caller carries on without a history entry.
                nullexception = null;
            }
            return null;
        }
        #endregion
        #region update b no courier
        /// <summary>
        /// Runs USP_Courier_BNumberUpdate for one booking order id inside the caller's transaction,
        /// so its changes commit or roll back with the booking. Like DeleteHistorySave, it always
        /// returns null and lets a SqlException through.
        /// </summary>
        private string UpdateBookingBNumberCourier(Int64 BOId)
        {
            SqlCommand sqlComm = null;
            SqlParameter param = new SqlParameter();
            int j = 0;
            try
            {
                sqlComm = new SqlCommand();
                param = new SqlParameter();
                sqlComm.Connection = SqlCon;
                sqlComm.CommandText = "USP_Courier_BNumberUpdate";
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Transaction = sqlTran;
                param = sqlComm.Parameters.Add("@BookOrderId", BOId);
                SqlDataAdap = new SqlDataAdapter(sqlComm);
                sqlComm.ExecuteNonQuery();
            }
            catch (NullReferenceException nullexception)
            {
                nullexception=null;
            }
            return null;
        }
        #endregion
        #region update b no cargo
        private string UpdateBookingBNumberCargo(Int64 BOId)
        {
            SqlCommand sqlComm = null;
            SqlParameter param = new SqlParameter();
            int j = 0;
            try
            {
                sqlComm = new SqlCommand();
                param = new SqlParameter();
                sqlComm.Connection = SqlCon;
                sqlComm.CommandText = "USP_Cargo_BNumberUpdate";
                sqlComm.CommandType = CommandType.StoredProcedure;
                // sqlTran must be the transaction opened on SqlCon. If the connection has a
                // transaction while sqlTran is null, ExecuteNonQuery throws.
                sqlComm.Transaction = sqlTran;
                param = sqlComm.Parameters.Add("@BookOrderId", BOId);
                SqlDataAdap = new SqlDataAdapter(sqlComm);
                sqlComm.ExecuteNonQuery();
            }
            catch (NullReferenceException nullexception)
            {
                nullexception = null;
            }
            return null;
        }
        #endregion
    }
}
