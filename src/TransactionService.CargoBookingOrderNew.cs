/*
 * Saves one cargo booking, sent as XML, by turning it into a DataSet and running a chain of stored
 * procedures on one shared connection and transaction. The first row of the header table goes in
 * first, and its saved identifier links every later call. Each detail row is saved next, with a
 * tracking row for it unless the header operation is Delete. Then the optional goods rows are
 * saved and, except on delete, the booking number is updated before the transaction commits. The
 * booking identifier is returned as text, or a null-reference message after a rollback.
 */
using ASK.TIMMS.CONSTANTS;
using System;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Xml;

namespace CALLAVEL.TARGET.BS.WebService
{
    public partial class TransactionService : System.Web.Services.WebService
    {
        #region "Cargo Booking Order"
        /// <summary>
        /// Exposed as a SOAP web method. The caller gets a string back: the booking id on success,
        /// or the exception text when a NullReferenceException is caught.
        /// </summary>
        [WebMethod(Description = "Cargo Booking Order")]
        public string CargoBookingOrderSave_New(XmlDocument xmlDoc)
        {
            SqlCommand Cmd = null;
            SqlParameter Param = new SqlParameter();
            DataSet ds = new DataSet();


            // Stays 0 when the dataset has no tables, so that is the value returned in that case.
            long BookOrderId = 0;
            long BookDtlID = 0;
            // One counter shared by the detail loop and the goods loop; each loop resets it to 0
            // before it starts.
            int i = 0;
            // Runs before the try block, so an error while converting the XML leaves the method
            // before any connection is opened.
            ds = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                #region "Business Logic"

                #region "Master Table"
                // Opens the shared SqlCon and starts sqlTran before the dataset is checked. Both
                // are instance fields that every command below enlists in, so they must be set
                // before any command is built.
                MakeConnect();
                sqlTran = this.SqlCon.BeginTransaction();
                // Header processing needs at least one table. With none, the detail lookup further
                // down yields null, and the resulting NullReferenceException is caught by that
                // section's own handler.
                if (!(ds.Tables.Count == 0))
                {
                    // Only the first header row is used. A missing table or empty table throws
                    // here, and the outer catch rolls back.
                    DataRow drMasterTable = ds.Tables[Cargo_BookingOrderConstatnts.TableName].Rows[0];
                    // For a delete, a history entry is written first, and then the header
                    // procedure still runs below with OpType Delete passed through to it.
                    if (drMasterTable["OpType"].ToString() == OpTypeConstants.Delete)
                    {

                        DeleteHistoryList deleteHistory = new DeleteHistoryList();
                        deleteHistory.TransactionId = Convert.ToInt64(drMasterTable[Cargo_BookingOrderConstatnts.BookOrderId]);
                        deleteHistory.TypeId = 10;//Booking
                        deleteHistory.Deletedby = Convert.ToInt64(drMasterTable[Cargo_BookingOrderConstatnts.ModifiedBy]);

                        DeleteHistorySave(deleteHistory);



                    }
                    Cmd = new SqlCommand();
                    Param = new SqlParameter();

                    Cmd.Connection = this.SqlCon;
                    Cmd.CommandText = "USP_CargoBooking_Hdr_Save";
                    Cmd.CommandType = CommandType.StoredProcedure;
                    Cmd.Transaction = this.sqlTran;
                    Param = Cmd.Parameters.Add("@BookOrderNo", Convert.ToInt64(drMasterTable[Cargo_BookingOrderConstatnts.BookOrderNo]));
                    Param = Cmd.Parameters.Add("@PreBookOrderId", Convert.ToInt64(drMasterTable[Cargo_BookingOrderConstatnts.PreBookOrderId]));
                    // Dates and times are sent as strings, so any parsing happens on the database
                    // side.
                    Param = Cmd.Parameters.Add("@BookDate", drMasterTable[Cargo_BookingOrderConstatnts.BookDate].ToString());
                    Param = Cmd.Parameters.Add("@CompanyId", Convert.ToInt64(drMasterTable[Cargo_BookingOrderConstatnts.CompanyId]));
                    Param = Cmd.Parameters.Add("@BranchId", Convert.ToInt64(drMasterTable[Cargo_BookingOrderConstatnts.BranchId]));
                    Param = Cmd.Parameters.Add("@CustomerId", Convert.ToInt64(drMasterTable[Cargo_BookingOrderConstatnts.CustomerId]));
                    Param = Cmd.Parameters.Add("@ShipperLinerId", Convert.ToInt64(drMasterTable[Cargo_BookingOrderConstatnts.ShipperLinerId]));
                    Param = Cmd.Parameters.Add("@CountryId", Convert.ToInt64(drMasterTable[Cargo_BookingOrderConstatnts.CountryId]));
                    Param = Cmd.Parameters.Add("@SourceId", Convert.ToInt64(drMasterTable[Cargo_BookingOrderConstatnts.SourceId]));
                    Param = Cmd.Parameters.Add("@ShipMode", drMasterTable[Cargo_BookingOrderConstatnts.ShipMode].ToString());
                    Param = Cmd.Parameters.Add("@TotalCBM", Convert.ToDouble(drMasterTable[Cargo_BookingOrderConstatnts.TotalCBM]));
                    Param = Cmd.Parameters.Add("@TotalWeight", Convert.ToDouble(drMasterTable[Cargo_BookingOrderConstatnts.TotalWeight]));
                    Param = Cmd.Parameters.Add("@NoofBox", Convert.ToDouble(drMasterTable[Cargo_BookingOrderConstatnts.TotalNoofBox]));
                    Param = Cmd.Parameters.Add("@BasicAmount", Convert.ToDouble(drMasterTable[Cargo_BookingOrderConstatnts.BasicAmount]));
                    Param = Cmd.Parameters.Add("@PickupMiles", Convert.ToDouble(drMasterTable[Cargo_BookingOrderConstatnts.PickupMiles]));
                    Param = Cmd.Parameters.Add("@PickupCharges", Convert.ToDouble(drMasterTable[Cargo_BookingOrderConstatnts.PickupCharges]));
                    Param = Cmd.Parameters.Add("@PackingCharges", Convert.ToDouble(drMasterTable[Cargo_BookingOrderConstatnts.PackingCharges]));
                    Param = Cmd.Parameters.Add("@ProfitAmount", Convert.ToDouble(drMasterTable[Cargo_BookingOrderConstatnts.ProfitAmount]));
                    Param = Cmd.Parameters.Add("@PayableAmount", Convert.ToDouble(drMasterTable[Cargo_BookingOrderConstatnts.PayableAmount]));
                    Param = Cmd.Parameters.Add("@PickupReqd", drMasterTable[Cargo_BookingOrderConstatnts.PickupReqd].ToString());
                    Param = Cmd.Parameters.Add("@PickupBranchId", Convert.ToInt64(drMasterTable[Cargo_BookingOrderConstatnts.PickupBranchId]));
                    Param = Cmd.Parameters.Add("@PickupAddress", drMasterTable[Cargo_BookingOrderConstatnts.PickupAddress].ToString());
                    Param = Cmd.Parameters.Add("@PickupDate", drMasterTable[Cargo_BookingOrderConstatnts.PickupDate].ToString());
                    Param = Cmd.Parameters.Add("@PickupTime", drMasterTable[Cargo_BookingOrderConstatnts.PickupTime].ToString());
                    Param = Cmd.Parameters.Add("@ParcelCollected", drMasterTable[Cargo_BookingOrderConstatnts.ParcelCollected].ToString());
                    Param = Cmd.Parameters.Add("@SName", drMasterTable[Cargo_BookingOrderConstatnts.SName].ToString());
                    Param = Cmd.Parameters.Add("@SAdd1", drMasterTable[Cargo_BookingOrderConstatnts.SAdd1].ToString());
                    Param = Cmd.Parameters.Add("@SAdd2", drMasterTable[Cargo_BookingOrderConstatnts.SAdd2].ToString());
                    Param = Cmd.Parameters.Add("@SCity", drMasterTable[Cargo_BookingOrderConstatnts.SCity].ToString());
                    Param = Cmd.Parameters.Add("@SCountry", drMasterTable[Cargo_BookingOrderConstatnts.SCountry].ToString());
                    Param = Cmd.Parameters.Add("@SContactNo", drMasterTable[Cargo_BookingOrderConstatnts.SContactNo].ToString());
                    Param = Cmd.Parameters.Add("@SEmailId", drMasterTable[Cargo_BookingOrderConstatnts.SEmailId].ToString());
                    Param = Cmd.Parameters.Add("@RName", drMasterTable[Cargo_BookingOrderConstatnts.RName].ToString());
                    Param = Cmd.Parameters.Add("@RAdd1", drMasterTable[Cargo_BookingOrderConstatnts.RAdd1].ToString());
                    Param = Cmd.Parameters.Add("@RAdd2", drMasterTable[Cargo_BookingOrderConstatnts.RAdd2].ToString());
                    Param = Cmd.Parameters.Add("@RCity", drMasterTable[Cargo_BookingOrderConstatnts.RCity].ToString());
                    Param = Cmd.Parameters.Add("@RCountry", drMasterTable[Cargo_BookingOrderConstatnts.RCountry].ToString());
                    Param = Cmd.Parameters.Add("@RContactNo", drMasterTable[Cargo_BookingOrderConstatnts.RContactNo].ToString());
                    Param = Cmd.Parameters.Add("@REmailId", drMasterTable[Cargo_BookingOrderConstatnts.REmailId].ToString());
                    Param = Cmd.Parameters.Add("@CreatedBy", Convert.ToInt64(drMasterTable[Cargo_BookingOrderConstatnts.CreatedBy]));
                    Param = Cmd.Parameters.Add("@Createdon", drMasterTable[Cargo_BookingOrderConstatnts.Createdon].ToString());
                    Param = Cmd.Parameters.Add("@ModifiedBy", Convert.ToInt64(drMasterTable[Cargo_BookingOrderConstatnts.ModifiedBy]));
                    Param = Cmd.Parameters.Add("@ModifiedOn", drMasterTable[Cargo_BookingOrderConstatnts.ModifiedOn].ToString());
                    Param = Cmd.Parameters.Add("@FiscalYear", drMasterTable[Cargo_BookingOrderConstatnts.FiscalYear].ToString());
                    Param = Cmd.Parameters.Add("@PostalCode", drMasterTable[Cargo_BookingOrderConstatnts.PostalCode].ToString());
                    Param = Cmd.Parameters.Add("@SAdd3", drMasterTable[Cargo_BookingOrderConstatnts.SAdd3].ToString());
                    Param = Cmd.Parameters.Add("@SenStateId", Convert.ToInt64(drMasterTable[Cargo_BookingOrderConstatnts.SenStateId]));
                    Param = Cmd.Parameters.Add("@Senpincode", drMasterTable[Cargo_BookingOrderConstatnts.Senpincode].ToString());
                    Param = Cmd.Parameters.Add("@RAdd3", drMasterTable[Cargo_BookingOrderConstatnts.RAdd3].ToString());
                    Param = Cmd.Parameters.Add("@RecStateId", Convert.ToInt64(drMasterTable[Cargo_BookingOrderConstatnts.RecStateId]));
                    Param = Cmd.Parameters.Add("@RecPincode", drMasterTable[Cargo_BookingOrderConstatnts.RecPincode].ToString());
                    Param = Cmd.Parameters.Add("@SenCountryId", Convert.ToInt64(drMasterTable[Cargo_BookingOrderConstatnts.SenCountryId]));
                    Param = Cmd.Parameters.Add("@RecCountryId", Convert.ToInt64(drMasterTable[Cargo_BookingOrderConstatnts.RecCountryId]));
                    Param = Cmd.Parameters.Add("@Online_cargo_id", Convert.ToInt64(drMasterTable[Cargo_BookingOrderConstatnts.Online_cargo_id]));
                    Param = Cmd.Parameters.Add("@SalesExcutiveId", Convert.ToInt64(drMasterTable[Cargo_BookingOrderConstatnts.SalesExcutiveId]));
                    Param = Cmd.Parameters.Add("@AlterSenNo", drMasterTable[Cargo_BookingOrderConstatnts.AlterSenNo].ToString());
                    Param = Cmd.Parameters.Add("@AlterRecNo", drMasterTable[Cargo_BookingOrderConstatnts.AlterRecNo].ToString());
                    // The value is converted through its string form, so the column must hold
                    // integer text. The same holds for IdCardtypeBackImage two lines down.
                    Param = Cmd.Parameters.Add("@IDCardType", Convert.ToInt32(drMasterTable[Cargo_BookingOrderConstatnts.IDCardType].ToString()));
                    Param = Cmd.Parameters.Add("@IDCardNo", drMasterTable[Cargo_BookingOrderConstatnts.IDCardNo].ToString());
                    Param = Cmd.Parameters.Add("@IdCardtypeBackImage", Convert.ToInt32(drMasterTable[Cargo_BookingOrderConstatnts.IdCardtypeBackImage].ToString()));
                    Param = Cmd.Parameters.Add("@IdCardNoBackImage", drMasterTable[Cargo_BookingOrderConstatnts.IdCardNoBackImage].ToString());
                    Param = Cmd.Parameters.Add("@Nic_No", drMasterTable[Cargo_BookingOrderConstatnts.NICNo].ToString());
                    Param = Cmd.Parameters.Add("@OpType", drMasterTable[Cargo_BookingOrderConstatnts.OpType].ToString());
                    // This must stay the last parameter added. Param then refers to it, and the
                    // next two lines turn it into the in/out parameter that carries the saved id
                    // back.
                    Param = Cmd.Parameters.Add("@BookOrderId", Convert.ToInt64(drMasterTable[Cargo_BookingOrderConstatnts.BookOrderId]));

                    Param.Direction = ParameterDirection.InputOutput;
                    Param.DbType = DbType.Int64;
                    // Runs inside sqlTran, so the header write is undone if the transaction is
                    // rolled back.
                    Cmd.ExecuteNonQuery();
                    // Compares against the literal "New" rather than a constant. Only then is the
                    // id taken from the procedure's output. Example: a new booking sent with
                    // BookOrderId 0 that the procedure saves as 512 gives BookOrderId = 512, and
                    // every detail, tracking and goods row is linked to 512.
                    if (drMasterTable[Cargo_BookingOrderConstatnts.OpType].ToString() == "New")
                    {
                        BookOrderId = Convert.ToInt64(Param.Value);
                    }
                    else
                    {
                        // For edits and deletes, the id supplied by the caller is kept as the link
                        // for the child rows.
                        BookOrderId = Convert.ToInt64(drMasterTable[Cargo_BookingOrderConstatnts.BookOrderId]);
                    }
                }
                #endregion

                #region "Details Table"
                // Has its own handler: a NullReferenceException here, for example from a missing
                // detail table, ends only the detail section, and processing moves on to the
                // goods.
                try
                {
                    // The indexer returns null when the detail table is absent, so this line is
                    // where that case throws into the handler above.
                    if (!(ds.Tables[Cargo_BookingOrderConstatnts.TableNameDtl].Rows.Count == 0))
                    {
                        DataTable dtbl = ds.Tables[Cargo_BookingOrderConstatnts.TableNameDtl];
                        for (i = 0; i <= dtbl.Rows.Count - 1; i++)
                        {
                            // A new command is built for each row, so parameters from the previous
                            // row never carry over.
                            Cmd = new SqlCommand();
                            Param = new SqlParameter();

                            Cmd.Connection = this.SqlCon;
                            Cmd.CommandText = "USP_CargoBooking_Dtl_Save";
                            Cmd.CommandType = CommandType.StoredProcedure;
                            Cmd.Transaction = this.sqlTran;
                            // Each detail row is tied to the header id set above, whether that id
                            // was generated or supplied.
                            Param = Cmd.Parameters.Add("@BookOrderId", BookOrderId);
                            Param = Cmd.Parameters.Add("@BoxSelect", dtbl.Rows[i][Cargo_BookingOrderConstatnts.BoxSelect].ToString());
                            Param = Cmd.Parameters.Add("@CBoxTypeId", Convert.ToInt64(dtbl.Rows[i][Cargo_BookingOrderConstatnts.CBoxTypeId]));
                            Param = Cmd.Parameters.Add("@CBoxType", dtbl.Rows[i][Cargo_BookingOrderConstatnts.CBoxType].ToString());
                            Param = Cmd.Parameters.Add("@CBoxSizeId", Convert.ToInt64(dtbl.Rows[i][Cargo_BookingOrderConstatnts.CBoxSizeId]));
                            Param = Cmd.Parameters.Add("@CBoxSize", dtbl.Rows[i][Cargo_BookingOrderConstatnts.CBoxSize].ToString());
                            Param = Cmd.Parameters.Add("@CBoxLength", Convert.ToDouble(dtbl.Rows[i][Cargo_BookingOrderConstatnts.CBoxLength]));
                            Param = Cmd.Parameters.Add("@CBoxWidth", Convert.ToDouble(dtbl.Rows[i][Cargo_BookingOrderConstatnts.CBoxWidth]));
                            Param = Cmd.Parameters.Add("@CBoxHeight", Convert.ToDouble(dtbl.Rows[i][Cargo_BookingOrderConstatnts.CBoxHeight]));
                            // Dimension and GoodDescription are passed as the raw cell value
                            // without conversion, unlike the surrounding columns.
                            Param = Cmd.Parameters.Add("@Dimension", dtbl.Rows[i][Cargo_BookingOrderConstatnts.Dimension]);
                            Param = Cmd.Parameters.Add("@NoOfBox", Convert.ToInt64(dtbl.Rows[i][Cargo_BookingOrderConstatnts.NoOfBox]));
                            Param = Cmd.Parameters.Add("@Qty", Convert.ToDouble(dtbl.Rows[i][Cargo_BookingOrderConstatnts.Qty]));
                            Param = Cmd.Parameters.Add("@CBCm", Convert.ToDouble(dtbl.Rows[i][Cargo_BookingOrderConstatnts.CBCm]));
                            Param = Cmd.Parameters.Add("@CBM", Convert.ToDouble(dtbl.Rows[i][Cargo_BookingOrderConstatnts.CBM]));
                            Param = Cmd.Parameters.Add("@ActWeight", Convert.ToDouble(dtbl.Rows[i][Cargo_BookingOrderConstatnts.ActWeight]));
                            Param = Cmd.Parameters.Add("@BillWeight", Convert.ToDouble(dtbl.Rows[i][Cargo_BookingOrderConstatnts.BillWeight]));
                            Param = Cmd.Parameters.Add("@RatePer", dtbl.Rows[i][Cargo_BookingOrderConstatnts.RatePer].ToString());
                            Param = Cmd.Parameters.Add("@Rate", Convert.ToDouble(dtbl.Rows[i][Cargo_BookingOrderConstatnts.Rate]));
                            Param = Cmd.Parameters.Add("@Duty", Convert.ToDouble(dtbl.Rows[i][Cargo_BookingOrderConstatnts.Duty]));
                            Param = Cmd.Parameters.Add("@Profit", Convert.ToDouble(dtbl.Rows[i][Cargo_BookingOrderConstatnts.Profit]));
                            Param = Cmd.Parameters.Add("@Amount", Convert.ToDouble(dtbl.Rows[i][Cargo_BookingOrderConstatnts.Amount]));
                            Param = Cmd.Parameters.Add("@GoodDescription", dtbl.Rows[i][Cargo_BookingOrderConstatnts.GoodDescription]);
                            Param = Cmd.Parameters.Add("@SlNO", Convert.ToInt64(dtbl.Rows[i][Cargo_BookingOrderConstatnts.SlNO]));
                            Param = Cmd.Parameters.Add("@Ismanifested", dtbl.Rows[i][Cargo_BookingOrderConstatnts.Ismanifested].ToString());
                            Param = Cmd.Parameters.Add("@Online_cargo_Dtl_id", Convert.ToInt64(dtbl.Rows[i][Cargo_BookingOrderConstatnts.Online_cargo_Dtl_id]));
                            Param = Cmd.Parameters.Add("@BagDtlID", Convert.ToInt64(dtbl.Rows[i][Cargo_BookingOrderConstatnts.BagDtlID]));
                            Param = Cmd.Parameters.Add("@OpType", dtbl.Rows[i][Cargo_BookingOrderConstatnts.OpType].ToString());
                            // Again added last on purpose, so the next two lines make @BookDtlId
                            // the in/out parameter that returns the detail row's id.
                            Param = Cmd.Parameters.Add("@BookDtlId", Convert.ToInt64(dtbl.Rows[i][Cargo_BookingOrderConstatnts.BookDtlId]));
                            Param.Direction = ParameterDirection.InputOutput;
                            Param.DbType = DbType.Int64;
                            Cmd.ExecuteNonQuery();
                            // Read back for every row, because the tracking call for the same row
                            // needs this detail id.
                            BookDtlID = Convert.ToInt64(Param.Value);
                            // Rereads the first header row on each pass. Its OpType decides
                            // whether this detail row gets a tracking entry.
                            DataRow drMasterTable1 = ds.Tables[Cargo_BookingOrderConstatnts.TableName].Rows[0];
                            // The double negative means the empty branch runs when the header
                            // OpType is "Delete". In every other case one tracking row is written
                            // for each detail row.
                            if (!(drMasterTable1[Cargo_BookingOrderConstatnts.OpType].ToString() != "Delete"))
                            {

                            }
                            else
                            {
                                // Rechecks that the detail table has rows. This always holds
                                // inside the loop.
                                if (!(ds.Tables[Cargo_BookingOrderConstatnts.TableNameDtl].Rows.Count == 0))
                                {
                                    Cmd = new SqlCommand();
                                    Param = new SqlParameter();

                                    Cmd.Connection = this.SqlCon;
                                    Cmd.CommandText = "USP_CargoBookingTracking";
                                    Cmd.CommandType = CommandType.StoredProcedure;
                                    Cmd.Transaction = this.sqlTran;


                                    // The tracking date comes from the booking date in the header
                                    // row, while the time comes from the server clock at the
                                    // moment of the call.
                                    Param = Cmd.Parameters.Add("@BookTrackDate", drMasterTable1[Cargo_BookingOrderConstatnts.BookDate].ToString());
                                    // Declared with an explicit SqlDbType.Time so the TimeSpan
                                    // value is sent as a time of day.
                                    Param = Cmd.Parameters.Add("@BookTrackTime", SqlDbType.Time);
                                    Param.Value = DateTime.Now.TimeOfDay;
                                    Param = Cmd.Parameters.Add("@BookOrderId", BookOrderId);
                                    // Links the tracking entry to both the header id and the
                                    // detail id just returned for the current row.
                                    Param = Cmd.Parameters.Add("@Booking_Dtl_Id", BookDtlID);
                                    // The update stamp reuses the header's creation date and
                                    // creator, not its modified fields.
                                    Param = Cmd.Parameters.Add("@UpdatedOn", drMasterTable1[Cargo_BookingOrderConstatnts.Createdon].ToString());
                                    Param = Cmd.Parameters.Add("@UpdatedBy", Convert.ToInt64(drMasterTable1[Cargo_BookingOrderConstatnts.CreatedBy]));
                                    // Uses the detail row's own OpType, not the header's, so each
                                    // tracking entry follows its row's operation.
                                    Param = Cmd.Parameters.Add("@OpType", dtbl.Rows[i][Cargo_BookingOrderConstatnts.OpType].ToString());
                                    Cmd.ExecuteNonQuery();
                                }
                            }
                        }
                    }
                }
                catch (NullReferenceException NRefEx)
                {

                }
                #endregion
                #region "Reference TABLE"
                // As with the details, a NullReferenceException in the goods section is caught and
                // swallowed, and the method goes on to the booking-number update and commit.
                try
                {
                    // The goods table is optional. When it is absent, this section is skipped
                    // without error.
                    if (ds.Tables.Contains(BookOrderGoodConstant.TableName))
                    {
                        // Goods are saved only when both the goods table and the detail table have
                        // rows. A missing detail table makes the indexer return null here, which
                        // throws into the handler below.
                        if ((!(ds.Tables[BookOrderGoodConstant.TableName].Rows.Count == 0)) && (!(ds.Tables[Cargo_BookingOrderConstatnts.TableNameDtl].Rows.Count == 0)))
                        {
                            DataTable dtblingoods = ds.Tables[BookOrderGoodConstant.TableName];
                            for (i = 0; i <= dtblingoods.Rows.Count - 1; i++)
                            {

                                Cmd = new SqlCommand();
                                Param = new SqlParameter();

                                Cmd.Connection = this.SqlCon;
                                Cmd.CommandText = "USP_BOOKINGGOOD_DTL_SAVE";
                                Cmd.CommandType = CommandType.StoredProcedure;
                                Cmd.Transaction = this.sqlTran;
                                Param = Cmd.Parameters.Add("@BookOrderId", BookOrderId);
                                // The source column is the GoodId constant, while the procedure
                                // parameter is named @GoodsId.
                                Param = Cmd.Parameters.Add("@GoodsId", Convert.ToInt64(dtblingoods.Rows[i][BookOrderGoodConstant.GoodId]));
                                Param = Cmd.Parameters.Add("@Sel", dtblingoods.Rows[i][BookOrderGoodConstant.Sel].ToString());
                                Param = Cmd.Parameters.Add("@SlNo", Convert.ToInt64(dtblingoods.Rows[i][BookOrderGoodConstant.Slno]));
                                Param = Cmd.Parameters.Add("@Quantity", Convert.ToDouble(dtblingoods.Rows[i][BookOrderGoodConstant.Quantity]));
                                Param = Cmd.Parameters.Add("@Rate", Convert.ToDouble(dtblingoods.Rows[i][BookOrderGoodConstant.Rate]));
                                Param = Cmd.Parameters.Add("@OpType", dtblingoods.Rows[i][BookOrderGoodConstant.OpType].ToString());
                                Param = Cmd.Parameters.Add("@UOMId", Convert.ToInt64(dtblingoods.Rows[i][BookOrderGoodConstant.UOMId]));
                                // No output parameter is declared for goods rows, so nothing is
                                // read back after the call.
                                Param = Cmd.Parameters.Add("@Online_cargo_GoodsDtl_id", Convert.ToInt64(dtblingoods.Rows[i][BookOrderGoodConstant.Online_cargo_GoodsDtl_id]));

                                Cmd.ExecuteNonQuery();

                            }

                        }
                    }
                }
                catch (NullReferenceException Ex)
                {

                }
                #endregion
                #region "UpDate The Booking Number"

                // Runs after all children are saved and before the commit, and is skipped for
                // deletes. The header row is read again here because the earlier reference belongs
                // to the first block.
                if (!(ds.Tables.Count == 0))
                {
                    DataRow drMasterTable2 = ds.Tables[Cargo_BookingOrderConstatnts.TableName].Rows[0];
                    if (!(drMasterTable2["OpType"].ToString() == OpTypeConstants.Delete))
                    {
                        // Receives the header id, which is the generated one for new bookings.
                        UpdateBookingBNumberCargo(BookOrderId);
                    }
                }
                #endregion

                // Reached only when no exception left the sections above. Everything sent through
                // commands that enlisted in sqlTran is committed together here.
                this.sqlTran.Commit();
                #endregion
            }
            catch (NullReferenceException NRefEx)
            {
                // Guarded because sqlTran can still be null if the exception happened before the
                // transaction began.
                if (this.sqlTran != null) this.sqlTran.Rollback();
                // The caller gets the exception message instead of an id. It can be told apart
                // only because it is not a number.
                return NRefEx.Message;
            }
            finally
            {
                // Runs on success, on the caught exception, and when any other exception type
                // leaves the method.
                Param = null;
                // Clears the shared transaction field so that a later call on this instance starts
                // with no transaction left over from this one.
                this.sqlTran = null;
                Cmd = null;
                DisposeConnect();
            }
            // Returns the generated id for a new booking, the supplied id for an edit or delete,
            // or "0" when the dataset had no tables.
            return Convert.ToString(BookOrderId);

        }
        #endregion
    }
}
