/*
 * Web service operations that save courier manifests, cargo packing lists, booking tracking rows
 * and cargo purchase bills. Each method turns the posted XML into a DataSet with XMLDeSerializer,
 * opens the shared connection with MakeConnect, starts a transaction in the shared sqlTran member
 * and runs stored procedures on SqlCon inside it. The usual pattern is one header call whose id
 * parameter is InputOutput, then one call per detail row that carries the resolved header id. The
 * transaction is committed at the end and rolled back on SqlException. A finally block always
 * clears sqlTran and calls DisposeConnect, so MakeConnect must run before BeginTransaction on
 * every call.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.Services;
using System.Xml;
using System.Data;
using System.Data.SqlClient;
using ASK.TIMMS.CONSTANTS;
using Transaction = ASK.TIMMS.CONSTANTS.Transaction;
namespace CALLAVEL.TARGET.BS.WebService
{
    public partial class TransactionService : System.Web.Services.WebService
    {
        /// <summary>
        /// Saves one manifest header, its detail rows and, unless the header is a delete, one
        /// tracking row per detail. It returns the manifest id as a string, or the SqlException
        /// message when a stored procedure fails. When the posted DataSet has no tables, no
        /// procedure runs, an empty transaction is committed and "0" is returned.
        /// </summary>
        [WebMethod(Description = "Courier Manifest Save")]
        public string CourierManifestSave(XmlDocument xmlDoc)
        {
            SqlCommand cmd = null;
            SqlParameter Parameter = new SqlParameter();
            DataSet XMLDataSet = new DataSet();
            long UniqueNo = 0;
            // The conversion runs before the try block, so a failure here leaves the method
            // without opening a connection and without running the finally block.
            XMLDataSet = XMLDeSerializer.ConvertToDataSet(xmlDoc);//Deserializing XMLdoc to dataset
            try
            {
                MakeConnect();
                // Every command below is tied to this transaction, so the header, detail and
                // tracking writes are committed or rolled back together.
                sqlTran = SqlCon.BeginTransaction();
                if (XMLDataSet.Tables.Count > 0)
                {
                    // Only the first header row is read; further header rows are ignored. A
                    // missing header table makes the indexer return null, and that
                    // NullReferenceException is not caught at this level, so it reaches the caller
                    // after the finally block runs.
                    DataRow dRow = XMLDataSet.Tables[Transaction.Couriermanifest.HdrTableName].Rows[0];
                    // For a delete, DeleteHistorySave records the manifest id and the modifying
                    // user with TypeId 4 before the header procedure is called with the same
                    // OpType.
                    if (dRow["OpType"].ToString() == OpTypeConstants.Delete)
                    {
                        DeleteHistoryList objDel = new DeleteHistoryList(); 
                        objDel.TransactionId = Convert.ToInt64(dRow[Transaction.Couriermanifest.Manifestid]); 
                        objDel.TypeId = 4;
                        objDel.Deletedby = Convert.ToInt64(dRow[Transaction.Couriermanifest.ModifiedBy]);
                        DeleteHistorySave(objDel);
                    }

                    cmd = new SqlCommand();
                    Parameter = new SqlParameter();
                    cmd.Connection = SqlCon;
                    cmd.CommandText = "USP_CourierManifest_Hdr_Save";
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Transaction = sqlTran;

                    // Numeric columns go through Convert.ToInt64 or Convert.ToDecimal, which throw
                    // on DBNull or non-numeric text, and those exceptions are not caught here;
                    // date and text columns travel as their string form.
                    Parameter = cmd.Parameters.Add("@Manifestno", Convert.ToInt64(dRow[Transaction.Couriermanifest.Manifestno]));
                    Parameter = cmd.Parameters.Add("@Manifestdate", dRow[Transaction.Couriermanifest.Manifestdate].ToString());
                    Parameter = cmd.Parameters.Add("@Vesselno", dRow[Transaction.Couriermanifest.Vesselno].ToString());
                    Parameter = cmd.Parameters.Add("@vesseldate", dRow[Transaction.Couriermanifest.vesseldate].ToString());
                    Parameter = cmd.Parameters.Add("@AgentId", Convert.ToInt64(dRow[Transaction.Couriermanifest.Agentid]));
                    Parameter = cmd.Parameters.Add("@ShipMode", dRow[Transaction.Couriermanifest.ShipMode].ToString());
                    Parameter = cmd.Parameters.Add("@Shipmentdate", dRow[Transaction.Couriermanifest.Shipmentdate].ToString());
                    Parameter = cmd.Parameters.Add("@DestCountryid", Convert.ToInt64(dRow[Transaction.Couriermanifest.DestCountryid]));
                    Parameter = cmd.Parameters.Add("@EstArrivaldate", dRow[Transaction.Couriermanifest.EstArrivaldate].ToString());
                    Parameter = cmd.Parameters.Add("@Company_id", Convert.ToInt64(dRow[Transaction.Couriermanifest.Company_id]));
                    Parameter = cmd.Parameters.Add("@Branch_id", Convert.ToInt64(dRow[Transaction.Couriermanifest.Branch_id]));
                    Parameter = cmd.Parameters.Add("@Remarks", dRow[Transaction.Couriermanifest.Remarks].ToString());
                    Parameter = cmd.Parameters.Add("@CreatedBy", Convert.ToInt64(dRow[Transaction.Couriermanifest.CreatedBy]));
                    Parameter = cmd.Parameters.Add("@CreatedDate", dRow[Transaction.Couriermanifest.CreatedDate].ToString());
                    Parameter = cmd.Parameters.Add("@ModifiedBy", Convert.ToInt64(dRow[Transaction.Couriermanifest.ModifiedBy]));
                    Parameter = cmd.Parameters.Add("@ModifiedDate", dRow[Transaction.Couriermanifest.ModifiedDate].ToString());
                    Parameter = cmd.Parameters.Add("@FinancialYear", dRow[Transaction.Couriermanifest.FinancialYear].ToString());
                    Parameter = cmd.Parameters.Add("@Optype", dRow[Transaction.Couriermanifest.OpType].ToString());
                    // Closed is read by its literal column name rather than through the constants
                    // class.
                    Parameter = cmd.Parameters.Add("@Closed", dRow["Closed"].ToString());
                    Parameter = cmd.Parameters.Add("@isfinalised", dRow[Transaction.Couriermanifest.isfinalised].ToString());

                    // The total actual weight is sent as decimal, while each detail row's ActWt is
                    // also converted to decimal further down.
                    Parameter = cmd.Parameters.Add("@TotActWt", Convert.ToDecimal(dRow[Transaction.Couriermanifest.TotActWt]));

                    // The id parameter is added last so that Parameter still refers to it after
                    // execution; adding another parameter below it would make the New branch read
                    // the wrong value.
                    Parameter = cmd.Parameters.Add("@Manifestid", Convert.ToInt64(dRow[Transaction.Couriermanifest.Manifestid]));
                    // InputOutput sends the posted manifest id in and lets the procedure write a
                    // value back; DbType Int64 matches the long that is read from it.
                    Parameter.Direction = ParameterDirection.InputOutput;
                    Parameter.DbType = DbType.Int64;
                    cmd.ExecuteNonQuery();
                    // For OpType New the id is taken from the written-back parameter, so if the
                    // procedure returns 1052 then UniqueNo becomes 1052; for any other OpType the
                    // manifest id from the posted row is kept.
                    if (dRow[Transaction.Couriermanifest.OpType].ToString() == "New")
                    {
                        UniqueNo = Convert.ToInt64(Parameter.Value);
                    }
                    else
                    {
                        UniqueNo = Convert.ToInt64(dRow[Transaction.Couriermanifest.Manifestid]);
                    }

                    // A missing detail table makes the indexer return null; the resulting
                    // NullReferenceException is caught by the empty handler below, so the header
                    // is still committed without details.
                    try
                    {
                        if (XMLDataSet.Tables[Transaction.Couriermanifest.DtlTableName].Rows.Count > 0)
                        {
                            // Collects the BookingDtl_ID of every detail row first, so the full
                            // set can be sent with each detail call in the loop that follows.
                            List<Int64> lstBookingDtl = new List<Int64>();

                            DataTable dTable = XMLDataSet.Tables[Transaction.Couriermanifest.DtlTableName];
                            for (int K = 0; K < dTable.Rows.Count; K++)
                            {
                                Int64 BookingDtlIDRow = Convert.ToInt64(dTable.Rows[K][Transaction.Couriermanifest.BookingDtl_ID]);
                                lstBookingDtl.Add(BookingDtlIDRow);
                            }
                            StringBuilder sbBk = new StringBuilder();
                            for (int l = 0; l < lstBookingDtl.Count; l++)
                            {
                                if (l > 0)
                                { sbBk.Append(","); }
                                // Each id is wrapped in single quotes and joined by commas, so
                                // detail ids 15, 22 and 40 become '15','22','40'; a single id
                                // gives '15' with no comma.
                                sbBk.Append("'" + lstBookingDtl[l].ToString() + "'");
                            }
                            String strBK = sbBk.ToString();

                            // Same table as dTable; each row produces one detail save and, when
                            // the header is not a delete, one tracking row.
                            DataTable dTableShow = XMLDataSet.Tables[Transaction.Couriermanifest.DtlTableName];
                            for (int i1 = 0; i1 < dTableShow.Rows.Count; i1++)
                            {
                                cmd = new SqlCommand();
                                Parameter = new SqlParameter();
                                cmd.Connection = SqlCon;
                                cmd.CommandText = "USP_CourierManifest_Dtl_Save";
                                cmd.CommandType = CommandType.StoredProcedure;
                                cmd.Transaction = sqlTran;

                                // UniqueNo ties every detail row to the header, so it must be
                                // resolved before this loop, including the generated id for a new
                                // manifest.
                                Parameter = cmd.Parameters.Add("@Manifestid", UniqueNo);
                                Parameter = cmd.Parameters.Add("@Bookingid", Convert.ToInt64(dTableShow.Rows[i1][Transaction.Couriermanifest.Bookingid]));
                                Parameter = cmd.Parameters.Add("@OpType", dTableShow.Rows[i1][Transaction.Couriermanifest.OpType].ToString());
                                Parameter = cmd.Parameters.Add("@BookingDtl_ID", Convert.ToInt64(dTableShow.Rows[i1][Transaction.Couriermanifest.BookingDtl_ID]));
                                Parameter = cmd.Parameters.Add("@ActWt", Convert.ToDecimal(dTableShow.Rows[i1][Transaction.Couriermanifest.ActWt]));
                                // Every detail call receives the same list of all posted detail
                                // ids, not only the current row's id.
                                Parameter = cmd.Parameters.Add("@BKDtl_ID", strBK);
                                cmd.ExecuteNonQuery();

                                // The condition tests the header row's OpType, not the detail
                                // row's, so a header delete writes no tracking rows for any
                                // detail.
                                if (dRow[Transaction.Couriermanifest.OpType].ToString() != "Delete")
                                {
                                    if (XMLDataSet.Tables[Transaction.Couriermanifest.DtlTableName].Rows.Count > 0)
                                    {   
                                        cmd = new SqlCommand();
                                        Parameter = new SqlParameter();
                                        cmd.Connection = SqlCon;
                                        cmd.CommandText = "USP_CourierManifestTracking";
                                        cmd.CommandType = CommandType.StoredProcedure;
                                        cmd.Transaction = sqlTran;
                                        
                                        // The tracking date is the manifest date, while the time
                                        // is the server's current time of day sent as a SQL time
                                        // value.
                                        Parameter = cmd.Parameters.Add("@BookTrackDate", dRow[Transaction.Couriermanifest.Manifestdate].ToString());
                                        Parameter = cmd.Parameters.Add("@BookTrackTime", SqlDbType.Time);                               
                                        Parameter.Value = DateTime.Now.TimeOfDay;

                                        Parameter = cmd.Parameters.Add("@BookOrderId", Convert.ToInt64(dTableShow.Rows[i1][Transaction.Couriermanifest.Bookingid]));
                                        // The created date and creator from the header are used as
                                        // the tracking row's update stamp.
                                        Parameter = cmd.Parameters.Add("@UpdatedOn", dRow[Transaction.Couriermanifest.CreatedDate].ToString());
                                        Parameter = cmd.Parameters.Add("@UpdatedBy", Convert.ToInt64(dRow[Transaction.Couriermanifest.CreatedBy]));
                                        // The tracking row carries the resolved manifest id and
                                        // the detail row's own OpType, matching the detail save
                                        // just made for the same row.
                                        Parameter = cmd.Parameters.Add("@manifistId", UniqueNo);
                                        Parameter = cmd.Parameters.Add("@Booking_Dtl_Id", Convert.ToInt64(dTableShow.Rows[i1][Transaction.Couriermanifest.BookingDtl_ID]));
                                        Parameter = cmd.Parameters.Add("@OpType", dTableShow.Rows[i1][Transaction.Couriermanifest.OpType].ToString());
                                        cmd.ExecuteNonQuery();
                                    }
                                }
                            }
                        }
                    }
                    catch (NullReferenceException nullex)
                    {
                    }
                }
                // Also reached when the detail stage stopped on a NullReferenceException, so any
                // detail and tracking rows already executed in the transaction are committed with
                // the header.
                sqlTran.Commit();
                // Success returns the id as decimal digits; the SqlException path returns message
                // text through the same string return type.
                return Convert.ToString(UniqueNo);
            }
            catch (SqlException SqlMSG)
            {
                // sqlTran is still null if the exception came before BeginTransaction completed,
                // so the rollback is guarded.
                if (sqlTran != null) sqlTran.Rollback();
                return SqlMSG.Message;
            }
            finally
            {
                Parameter = null;
                // Clearing the shared sqlTran and calling DisposeConnect run on every exit path,
                // after commit, after rollback and when an uncaught exception leaves the method.
                sqlTran = null;
                cmd = null;
                DisposeConnect();
            }
        }


        /// <summary>
        /// Saves a packing list header with USP_CargoPackingList_SAVE and each detail row with
        /// USP_CargoPackingListDtl_SAVE, following the header-then-details pattern of the manifest
        /// save but with no delete history and no tracking rows. Returns the packing list id as a
        /// string or the SqlException message.
        /// </summary>
        [WebMethod(Description = "Cargo Packing List Save")]
        public string CargoPackingListSave(XmlDocument xmlDoc)
        {
            SqlCommand cmd = null;
            SqlParameter Parameter = new SqlParameter();
            DataSet XMLDataSet = new DataSet();
            long UniqueNo = 0;
            XMLDataSet = XMLDeSerializer.ConvertToDataSet(xmlDoc);//Deserializing XMLdoc to dataset
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                if (XMLDataSet.Tables.Count > 0)
                {
                    cmd = new SqlCommand();
                    Parameter = new SqlParameter();
                    cmd.Connection = SqlCon;
                    cmd.CommandText = "USP_CargoPackingList_SAVE";
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Transaction = sqlTran;
                    
                    // Only the first row of the header table is used; it is read after the command
                    // is built but before any parameter is added.
                    DataRow dRow = XMLDataSet.Tables[CargoPackingListConstants.HdrTableName].Rows[0];
                    Parameter = cmd.Parameters.Add("@PackingListNo", Convert.ToInt64(dRow[CargoPackingListConstants.PackingListNo]));
                    Parameter = cmd.Parameters.Add("@PackingListDate", dRow[CargoPackingListConstants.PackingListDate].ToString());
                    Parameter = cmd.Parameters.Add("@CompanyId", Convert.ToInt64(dRow[CargoPackingListConstants.CompanyId]));
                    Parameter = cmd.Parameters.Add("@BranchId", Convert.ToInt64(dRow[CargoPackingListConstants.BranchId]));
                    Parameter = cmd.Parameters.Add("@AgentId", Convert.ToInt64(dRow[CargoPackingListConstants.AgentID]));
                    Parameter = cmd.Parameters.Add("@InvoiceId", Convert.ToInt64(dRow[CargoPackingListConstants.InvoiceId]));
                    Parameter = cmd.Parameters.Add("@Remark", dRow[CargoPackingListConstants.Remarks].ToString());
                    // TotalQty is sent as decimal, while each detail Quantity is sent as double.
                    Parameter = cmd.Parameters.Add("@TotalQty", Convert.ToDecimal(dRow[CargoPackingListConstants.TotalQty]));
                    Parameter = cmd.Parameters.Add("@FinnancialYear", dRow[CargoPackingListConstants.FinnancialYear].ToString());
                    Parameter = cmd.Parameters.Add("@CreatedBy", Convert.ToInt64(dRow[CargoPackingListConstants.CreatedBy]));
                    Parameter = cmd.Parameters.Add("@CreatedDate", dRow[ShipperPriceHeader.CreatedDate].ToString());
                    Parameter = cmd.Parameters.Add("@ModifiedBy", Convert.ToInt64(dRow[CargoPackingListConstants.ModifyBy]));
                    Parameter = cmd.Parameters.Add("@ModifiedDate", dRow[CargoPackingListConstants.ModifyDate].ToString());
                    Parameter = cmd.Parameters.Add("@Optype", dRow[CargoPackingListConstants.OpType].ToString());
                    
                    // Added last so that Parameter holds the InputOutput id when it is read after
                    // execution.
                    Parameter = cmd.Parameters.Add("@PackingListId", Convert.ToInt64(dRow[CargoPackingListConstants.PackingListId]));
                    Parameter.Direction = ParameterDirection.InputOutput;
                    Parameter.DbType = DbType.Int64;
                    cmd.ExecuteNonQuery();
                    // New takes the id written back by the procedure; any other OpType reuses the
                    // posted PackingListId.
                    if (dRow[CargoPackingListConstants.OpType].ToString() == "New")
                    {
                        UniqueNo = Convert.ToInt64(Parameter.Value);
                    }
                    else
                    {
                        UniqueNo = Convert.ToInt64(dRow[CargoPackingListConstants.PackingListId]);
                    }

                    try
                    {
                        // A missing detail table is tolerated: the null indexer result throws a
                        // NullReferenceException that the empty handler catches, and the header
                        // still commits.
                        if (XMLDataSet.Tables[CargoPackingListConstants.DtlTableName].Rows.Count > 0)
                        {                           
                            DataTable dTable = XMLDataSet.Tables[CargoPackingListConstants.DtlTableName];
                            for (int i1 = 0; i1 < dTable.Rows.Count; i1++)
                            {
                                cmd = new SqlCommand();
                                Parameter = new SqlParameter();
                                cmd.Connection = SqlCon;
                                cmd.CommandText = "USP_CargoPackingListDtl_SAVE";
                                cmd.CommandType = CommandType.StoredProcedure;
                                cmd.Transaction = sqlTran;

                                // Every detail row is linked to the resolved header id, which for
                                // a new packing list is the one just generated.
                                Parameter = cmd.Parameters.Add("@PackingListId", UniqueNo);
                                Parameter = cmd.Parameters.Add("@BookingId", Convert.ToInt64(dTable.Rows[i1][CargoPackingListConstants.BookingId]));
                                Parameter = cmd.Parameters.Add("@BoxNo", Convert.ToInt64(dTable.Rows[i1][CargoPackingListConstants.BoxNo]));                            
                                Parameter = cmd.Parameters.Add("@BookingBox", dTable.Rows[i1][CargoPackingListConstants.BookingBox].ToString());
                                Parameter = cmd.Parameters.Add("@GoodsID", Convert.ToInt64(dTable.Rows[i1][CargoPackingListConstants.GoodsId]));
                                // Unit is passed as the raw column object, so its SQL type follows
                                // the runtime type of the value, including DBNull.
                                Parameter = cmd.Parameters.Add("@Unit", dTable.Rows[i1][CargoPackingListConstants.Unit]);
                                // Quantity is converted through its string form, so the text must
                                // parse as a number in the current culture.
                                Parameter = cmd.Parameters.Add("@Quantity", Convert.ToDouble(dTable.Rows[i1][CargoPackingListConstants.Quantity].ToString()));
                                Parameter = cmd.Parameters.Add("@SlNo", Convert.ToInt64(dTable.Rows[i1][CargoPackingListConstants.Slno]));
                                Parameter = cmd.Parameters.Add("@OpType", dTable.Rows[i1][CargoPackingListConstants.OpType].ToString());
                                cmd.ExecuteNonQuery();
                            }
                        }
                    }
                    catch (NullReferenceException nullex)
                    {
                    }
                }
                sqlTran.Commit();
                return Convert.ToString(UniqueNo);
            }
            catch (SqlException SqlMSG)
            {
                if (sqlTran != null) sqlTran.Rollback();
                return SqlMSG.Message;
            }
            finally
            {
                Parameter = null;
                sqlTran = null;
                cmd = null;
                DisposeConnect();
            }
        }

        /// <summary>
        /// Writes one booking tracking row per row of the tracking table and returns the ids
        /// generated for rows posted with BookTrackId 0. Unlike the other saves, a SqlException is
        /// rolled back and rethrown instead of being returned as text.
        /// </summary>
        [WebMethod(Description = "Booking Manifest Save")]
        public List<Int64> BookingManifestSave(XmlDocument xmlDoc)
        {
            SqlCommand cmd = null;
            SqlParameter Parameter = new SqlParameter();
            DataSet XMLDataSet = new DataSet();
            List<Int64> UniqueNo = new List<Int64>();
            XMLDataSet = XMLDeSerializer.ConvertToDataSet(xmlDoc);//Deserializing XMLdoc to dataset
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                try
                {
                    // There is no table-count check here; a missing table gives a null indexer
                    // result, the NullReferenceException is caught below, and an empty transaction
                    // is committed with an empty list returned.
                    if (XMLDataSet.Tables[Transaction.bookingTrackingmanifest.HdrTableName].Rows.Count > 0)
                    {
                        DataTable dTable = XMLDataSet.Tables[Transaction.bookingTrackingmanifest.HdrTableName];
                        for (int i1 = 0; i1 < dTable.Rows.Count; i1++)
                        {
                            cmd = new SqlCommand();
                            Parameter = new SqlParameter();
                            cmd.Connection = SqlCon;
                            cmd.CommandText = "USP_BOOKING_TRACKING_HDR";
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.Transaction = sqlTran;
                            Parameter = cmd.Parameters.Add("@BookTrackDate", dTable.Rows[i1][Transaction.bookingTrackingmanifest.BookTrackDate].ToString());
                            // BookTrackTime is passed as the posted string, unlike the courier
                            // manifest save, which sends the server's time of day.
                            Parameter = cmd.Parameters.Add("@BookTrackTime", dTable.Rows[i1][Transaction.bookingTrackingmanifest.BookTrackTime].ToString());
                            Parameter = cmd.Parameters.Add("@Manifestid", Convert.ToInt64(dTable.Rows[i1][Transaction.bookingTrackingmanifest.ManifistId]));
                            Parameter = cmd.Parameters.Add("@Remarks", dTable.Rows[i1][Transaction.bookingTrackingmanifest.Remarks].ToString());
                            Parameter = cmd.Parameters.Add("@TrackId", Convert.ToInt64(dTable.Rows[i1][Transaction.bookingTrackingmanifest.TrackId]));
                            Parameter = cmd.Parameters.Add("@BookOrderId", Convert.ToInt64(dTable.Rows[i1][Transaction.bookingTrackingmanifest.BookOrderId]));
                            Parameter = cmd.Parameters.Add("@UpdatedOn", dTable.Rows[i1][Transaction.bookingTrackingmanifest.UpdatedOn].ToString());
                            Parameter = cmd.Parameters.Add("@UpdatedBy", Convert.ToInt64(dTable.Rows[i1][Transaction.bookingTrackingmanifest.UpdatedBy]));
                            // Type is read by its literal column name rather than through the
                            // constants class.
                            Parameter = cmd.Parameters.Add("@Type", dTable.Rows[i1]["Type"].ToString());
                            Parameter = cmd.Parameters.Add("@Booking_Dtl_Id", Convert.ToInt64(dTable.Rows[i1][Transaction.bookingTrackingmanifest.Booking_Dtl_Id]));
                            Parameter = cmd.Parameters.Add("@OpType", dTable.Rows[i1][Transaction.bookingTrackingmanifest.OpType].ToString());

                            // Added last so that Parameter refers to this InputOutput id when a
                            // new row's generated value is read.
                            Parameter = cmd.Parameters.Add("@BookTrackId", Convert.ToInt64(dTable.Rows[i1][Transaction.bookingTrackingmanifest.BookTrackId]));
                            Parameter.Direction = ParameterDirection.InputOutput;
                            Parameter.DbType = DbType.Int64;
                            cmd.ExecuteNonQuery();

                            // The posted id, not the written-back one, decides whether a row was
                            // new: rows posted with 0, 57 and 0 add two generated ids to the list,
                            // in row order, and nothing for the row with 57.
                            Int64 currentBookTrackId = Convert.ToInt64(dTable.Rows[i1][Transaction.bookingTrackingmanifest.BookTrackId]);
                            if (currentBookTrackId == 0)
                            {
                                UniqueNo.Add(Convert.ToInt64(Parameter.Value));
                            }

                        }



                    }
                }
                catch (NullReferenceException nullex)
                {
                }
                // A NullReferenceException part way through the loop still reaches this commit,
                // keeping the rows already written and returning the ids collected so far.
                sqlTran.Commit();
                return UniqueNo;
            }

            catch (SqlException SqlMSG)
            {
                if (sqlTran != null) sqlTran.Rollback();
                // The bare throw keeps the original stack trace; the finally block still clears
                // sqlTran and disposes the connection.
                throw;
            }
            finally
            {
                Parameter = null;
                sqlTran = null;
                cmd = null;
                DisposeConnect();
            }
        }

        /// <summary>
        /// Saves a cargo purchase header with USPTblCargoPurchaseHdrSave and one detail row per
        /// posted line with USPTblCargoPurchaseDtlSave, using the same transaction, InputOutput id
        /// and return conventions as the courier manifest save. Returns the Poid as a string or the
        /// SqlException message.
        /// </summary>
        [WebMethod(Description = "Cargo Purchase Bill Save")]
        public string CargoPurchaseBillSave_Old(XmlDocument xmlDoc)
        {
            SqlCommand cmd = null;
            SqlParameter Parameter = new SqlParameter();
            DataSet XMLDataSet = new DataSet();
            long UniqueNo = 0;
            XMLDataSet = XMLDeSerializer.ConvertToDataSet(xmlDoc);//Deserializing XMLdoc to dataset
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                if (XMLDataSet.Tables.Count > 0)
                {

                    cmd = new SqlCommand();
                    Parameter = new SqlParameter();
                    cmd.Connection = SqlCon;
                    cmd.CommandText = "USPTblCargoPurchaseHdrSave";
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Transaction = sqlTran;
                    
                    
                    // Only the first row of the header table is read.
                    DataRow dRow = XMLDataSet.Tables[PurchaseBillConstants.HdrTableName].Rows[0];
                    // Pono and PurchaseInvNo are passed as raw column objects, so their SQL types
                    // follow the runtime types of the values.
                    Parameter = cmd.Parameters.Add("@Pono", dRow[PurchaseBillConstants.PONo]);
                    Parameter = cmd.Parameters.Add("@PoDate", dRow[PurchaseBillConstants.PODate].ToString());
                    Parameter = cmd.Parameters.Add("@PurchaseInvNo", dRow[PurchaseBillConstants.PurchaseInvNo]);
                    Parameter = cmd.Parameters.Add("@PurchaseInvDate", dRow[PurchaseBillConstants.PurchaseInvDate].ToString());
                    Parameter = cmd.Parameters.Add("@CompanyID", Convert.ToInt64(dRow[PurchaseBillConstants.CompanyId]));
                    Parameter = cmd.Parameters.Add("@BranchID", Convert.ToInt64(dRow[PurchaseBillConstants.BranchId]));
                    Parameter = cmd.Parameters.Add("@ForwarderID", Convert.ToInt64(dRow[PurchaseBillConstants.ShipperId]));
                    Parameter = cmd.Parameters.Add("@Remarks", dRow[PurchaseBillConstants.Remarks].ToString());
                    // Charge columns are converted to decimal; Convert.ToDecimal throws on DBNull,
                    // so every charge column must hold a value.
                    Parameter = cmd.Parameters.Add("@GrossAmount", Convert.ToDecimal(dRow[PurchaseBillConstants.Gross]));
                    Parameter = cmd.Parameters.Add("@Clearing", Convert.ToDecimal(dRow[PurchaseBillConstants.Clearing]));
                    Parameter = cmd.Parameters.Add("@Transport", Convert.ToDecimal(dRow[PurchaseBillConstants.Transport]));
                    Parameter = cmd.Parameters.Add("@Documentation", Convert.ToDecimal(dRow[PurchaseBillConstants.Documentation]));
                    Parameter = cmd.Parameters.Add("@OtherCharges", Convert.ToDecimal(dRow[PurchaseBillConstants.OtherCharges]));
                    Parameter = cmd.Parameters.Add("@NetAmount", Convert.ToDecimal(dRow[PurchaseBillConstants.NetAmt]));
                    Parameter = cmd.Parameters.Add("@Financialyear", dRow[PurchaseBillConstants.Financialyear]);
                    Parameter = cmd.Parameters.Add("@createdBy", Convert.ToInt64(dRow[PurchaseBillConstants.createdBy]));
                    Parameter = cmd.Parameters.Add("@createdDate", dRow[PurchaseBillConstants.createdDate].ToString());
                    Parameter = cmd.Parameters.Add("@modifyBy", Convert.ToInt64(dRow[PurchaseBillConstants.modifyBy]));
                    Parameter = cmd.Parameters.Add("@modifyDate", dRow[PurchaseBillConstants.modifyDate].ToString());
                    Parameter = cmd.Parameters.Add("@Optype", dRow[PurchaseBillConstants.OPtype].ToString());
                    // Added last so Parameter still refers to this InputOutput id when the New
                    // branch reads it.
                    Parameter = cmd.Parameters.Add("@Poid", Convert.ToInt64(dRow[PurchaseBillConstants.Poid]));
                    Parameter.Direction = ParameterDirection.InputOutput;
                    Parameter.DbType = DbType.Int64;
                    cmd.ExecuteNonQuery();
                    // New takes the Poid written back by the procedure; other OpTypes reuse the
                    // posted Poid.
                    if (dRow[PurchaseBillConstants.OPtype].ToString() == "New")
                    {
                        UniqueNo = Convert.ToInt64(Parameter.Value);
                    }
                    else
                    {
                        UniqueNo = Convert.ToInt64(dRow[PurchaseBillConstants.Poid]);
                    }

                    try
                    {
                        // A missing detail table gives a null indexer result whose
                        // NullReferenceException the empty handler catches, so the header commits
                        // alone.
                        if (XMLDataSet.Tables[PurchaseBillConstants.DtlTableName].Rows.Count > 0)
                        {
                         
                            DataTable dTable = XMLDataSet.Tables[PurchaseBillConstants.DtlTableName];
                            for (int i1 = 0; i1 < dTable.Rows.Count; i1++)
                            {
                                cmd = new SqlCommand();
                                Parameter = new SqlParameter();
                                cmd.Connection = SqlCon;
                                cmd.CommandText = "USPTblCargoPurchaseDtlSave";
                                cmd.CommandType = CommandType.StoredProcedure;
                                cmd.Transaction = sqlTran;

                                // Every detail row is linked to the resolved Poid, which for a new
                                // bill is the id just generated by the header call.
                                Parameter = cmd.Parameters.Add("@Poid", UniqueNo);
                                Parameter = cmd.Parameters.Add("@InvoiceID", Convert.ToInt64(dTable.Rows[i1][PurchaseBillConstants.InvoiceID]));
                                // Weight and Amount are converted through their string form and
                                // Rate from the object; all three become double, unlike the
                                // decimal header totals.
                                Parameter = cmd.Parameters.Add("@Weight", Convert.ToDouble(dTable.Rows[i1][PurchaseBillConstants.Weight].ToString()));
                                Parameter = cmd.Parameters.Add("@Rate", Convert.ToDouble(dTable.Rows[i1][PurchaseBillConstants.Rate]));
                                Parameter = cmd.Parameters.Add("@Amount", Convert.ToDouble(dTable.Rows[i1][PurchaseBillConstants.Amount].ToString()));
                                Parameter = cmd.Parameters.Add("@Remarks", dTable.Rows[i1][PurchaseBillConstants.Remarks].ToString());
                                Parameter = cmd.Parameters.Add("@OpType", dTable.Rows[i1][PurchaseBillConstants.OPtype].ToString());
                                cmd.ExecuteNonQuery();

                            }
                        }
                    }
                    catch (NullReferenceException nullex)
                    {
                    }
                }
                // Any detail rows already executed before a NullReferenceException are committed
                // together with the header.
                sqlTran.Commit();
                return Convert.ToString(UniqueNo);
            }
            catch (SqlException SqlMSG)
            {
                if (sqlTran != null) sqlTran.Rollback();
                // The error text goes back through the same string return as a successful id.
                return SqlMSG.Message;
            }
            finally
            {
                Parameter = null;
                sqlTran = null;
                cmd = null;
                DisposeConnect();
            }
        }
    }
}
