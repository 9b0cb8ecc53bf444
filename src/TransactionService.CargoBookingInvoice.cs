/*
 * Two web methods save a cargo booking order and an invoice from XML posted by a client. Each one
 * turns the XmlDocument into a DataSet through XMLDeSerializer, calls MakeConnect, and begins a
 * transaction kept in the shared sqlTran field, so that every stored procedure call for one
 * document runs inside it. The header row is saved first. Its id comes back through an InputOutput
 * parameter for new records and is taken from the row otherwise, and it is passed to every detail
 * row saved after it. On success each method commits and returns that id as text; on a caught
 * error it rolls back and returns the exception message, so a caller can only tell the two apart
 * by their content.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Data;
using System.Data.SqlClient;
using System.Xml;
using ASK.TIMMS.CONSTANTS;

namespace CALLAVEL.TARGET.BS.WebService
{
    public partial class TransactionService : System.Web.Services.WebService
    {
        /// <summary>
        /// Saves one booking order header, its box-dimension rows and optional goods rows in one
        /// transaction. It returns the booking order id, or an exception message when a handled
        /// failure occurs. The header is the first row of the table named by
        /// BookingOrderConstatnts.TableName, and that row's Optype decides which audit fields are
        /// sent and where the id is read from.
        /// </summary>
        [WebMethod(Description = "Cargo Booking Order")]
        public string CargoBookingOrderSave(System.Xml.XmlDocument xmlDoc)
        {
            SqlCommand Cmd = null;

            SqlParameter Param = new SqlParameter();

            System.Data.DataSet myDS = new System.Data.DataSet();
            Int64 BookOrderId = 0;
            int iRow = 0;
            // Conversion happens before any try block, so a document the deserializer cannot
            // handle fails before a connection or transaction is opened.
            myDS = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                // MakeConnect must run first because the transaction is begun on the shared SqlCon
                // and kept in the class-level sqlTran field, which the later try blocks reuse for
                // their commands and for commit or rollback.
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                // When the DataSet has no tables the header call is skipped and BookOrderId keeps
                // its initial value of 0.
                if (myDS.Tables.Count > 0)
                {
                    Cmd = new SqlCommand();
                    Param = new SqlParameter();
                    Cmd.Connection = SqlCon;
                    Cmd.CommandText = "USP_CargoBookingOrder_SAVE";
                    Cmd.CommandType = CommandType.StoredProcedure;
                    // The command must carry sqlTran, because ADO.NET refuses to run a command
                    // without it on a connection with a pending local transaction; it also lets a
                    // later rollback undo this header save.
                    Cmd.Transaction = sqlTran;

                    // Only the first row of the header table is read; any further rows are
                    // ignored.
                    DataRow drMain = myDS.Tables[BookingOrderConstatnts.TableName].Rows[0];
                    Param = Cmd.Parameters.Add("@BookOrderNo", Convert.ToInt64(drMain[BookingOrderConstatnts.BookOrderNo]));
                    Param = Cmd.Parameters.Add("@BookDate", drMain[BookingOrderConstatnts.BookDate].ToString());
                    Param = Cmd.Parameters.Add("@CompanyId", Convert.ToInt64(drMain[BookingOrderConstatnts.CompanyId]));
                    Param = Cmd.Parameters.Add("@BranchId", Convert.ToInt64(drMain[BookingOrderConstatnts.BranchId]));
                    Param = Cmd.Parameters.Add("@CustomerId", Convert.ToInt64(drMain[BookingOrderConstatnts.CustomerId]));
                    Param = Cmd.Parameters.Add("@AWBNo", drMain[BookingOrderConstatnts.AWBNo].ToString());
                    Param = Cmd.Parameters.Add("@AWBDate", drMain[BookingOrderConstatnts.AWBDate].ToString());
                    Param = Cmd.Parameters.Add("@ChangedAWBNo", drMain[BookingOrderConstatnts.ChangedAWBNo].ToString());
                    Param = Cmd.Parameters.Add("@ChangedAWBDate", drMain[BookingOrderConstatnts.ChangedAWBDate].ToString());
                    Param = Cmd.Parameters.Add("@ShipperLinerId", Convert.ToInt64(drMain[BookingOrderConstatnts.ShipperLinerId]));
                    Param = Cmd.Parameters.Add("@ZoneId", Convert.ToInt64(drMain[BookingOrderConstatnts.ZoneId]));
                    Param = Cmd.Parameters.Add("@CountryId", Convert.ToInt64(drMain[BookingOrderConstatnts.CountryId]));
                    Param = Cmd.Parameters.Add("@DocType", drMain[BookingOrderConstatnts.DocType].ToString());
                    Param = Cmd.Parameters.Add("@ShipMode", drMain[BookingOrderConstatnts.ShipMode].ToString());
                    Param = Cmd.Parameters.Add("@ACWeight", Convert.ToDouble(drMain[BookingOrderConstatnts.ACWeight]));
                    Param = Cmd.Parameters.Add("@AcAmount", Convert.ToDouble(drMain[BookingOrderConstatnts.AcAmount]));
                    Param = Cmd.Parameters.Add("@BillWeight", Convert.ToDouble(drMain[BookingOrderConstatnts.BillWeight]));
                    Param = Cmd.Parameters.Add("@BillAmount", Convert.ToDouble(drMain[BookingOrderConstatnts.BillAmount]));
                    Param = Cmd.Parameters.Add("@PayMode", drMain[BookingOrderConstatnts.PayMode].ToString());
                    Param = Cmd.Parameters.Add("@Approved", drMain[BookingOrderConstatnts.Approved].ToString());
                    Param = Cmd.Parameters.Add("@ApprovedDate", drMain[BookingOrderConstatnts.ApprovedDate].ToString());
                    Param = Cmd.Parameters.Add("@ApprovedBy", Convert.ToInt64(drMain[BookingOrderConstatnts.ApprovedBy]));
                    Param = Cmd.Parameters.Add("@ConsigneeName", drMain[BookingOrderConstatnts.ConsigneeName].ToString());
                    Param = Cmd.Parameters.Add("@Address", drMain[BookingOrderConstatnts.Address].ToString());
                    Param = Cmd.Parameters.Add("@Add2", drMain[BookingOrderConstatnts.Add2].ToString());
                    Param = Cmd.Parameters.Add("@ContactNo", drMain[BookingOrderConstatnts.ContactNo].ToString());
                    Param = Cmd.Parameters.Add("@City", drMain[BookingOrderConstatnts.City].ToString());
                    Param = Cmd.Parameters.Add("@SenderName", drMain[BookingOrderConstatnts.SenderName].ToString());
                    Param = Cmd.Parameters.Add("@SenderAdd1", drMain[BookingOrderConstatnts.SenderAdd1].ToString());
                    Param = Cmd.Parameters.Add("@SenderAdd2", drMain[BookingOrderConstatnts.SenderAdd2].ToString());
                    Param = Cmd.Parameters.Add("@SenderContactNo", drMain[BookingOrderConstatnts.SenderContactNo].ToString());
                    Param = Cmd.Parameters.Add("@SenderCity", drMain[BookingOrderConstatnts.SenderCity].ToString());
                    Param = Cmd.Parameters.Add("@ExtraCharges", Convert.ToDouble(drMain[BookingOrderConstatnts.ExtraCharges]));
                    Param = Cmd.Parameters.Add("@ProfitMargin", Convert.ToDouble(drMain[BookingOrderConstatnts.ProfitMargin]));
                    Param = Cmd.Parameters.Add("@Noofpkg", Convert.ToDouble(drMain[BookingOrderConstatnts.Noofpkg]));
                    Param = Cmd.Parameters.Add("@CurrencyId", Convert.ToDouble(drMain[BookingOrderConstatnts.CurrencyId]));
                    Param = Cmd.Parameters.Add("@Remark", Convert.ToString(drMain[BookingOrderConstatnts.Remark]));
                    Param = Cmd.Parameters.Add("@Source", drMain[BookingOrderConstatnts.Source].ToString());
                    Param = Cmd.Parameters.Add("@FinnancialYear", drMain[BookingOrderConstatnts.FinnancialYear].ToString());
                    Param = Cmd.Parameters.Add("@SenderAdd3", drMain[BookingOrderConstatnts.SenderAdd3].ToString());
                    Param = Cmd.Parameters.Add("@SenderCountry", drMain[BookingOrderConstatnts.SenderCountry].ToString());
                    Param = Cmd.Parameters.Add("@SenderEmail", drMain[BookingOrderConstatnts.SenderEmail].ToString());
                    Param = Cmd.Parameters.Add("@ReceiverAdd3", drMain[BookingOrderConstatnts.ReceiverAdd3].ToString());
                    Param = Cmd.Parameters.Add("@ReceiverCountry", drMain[BookingOrderConstatnts.ReceiverCountry].ToString());
                    Param = Cmd.Parameters.Add("@ReceiverEmail", drMain[BookingOrderConstatnts.ReceiverEmail].ToString());
                    // Optype is compared with the literal New. A new order sends the creator pair
                    // and any other value sends the modifier pair, so the procedure receives one
                    // pair or the other and never both.
                    if (drMain[BookingOrderConstatnts.Optype].ToString() == "New")
                    {
                        Param = Cmd.Parameters.Add("@CreatedBy", Convert.ToInt64(drMain[BookingOrderConstatnts.CreatedBy]));
                        Param = Cmd.Parameters.Add("@Createdon", drMain[BookingOrderConstatnts.Createdon].ToString());
                    }
                    else
                    {
                        Param = Cmd.Parameters.Add("@ModifyBy", Convert.ToInt64(drMain[BookingOrderConstatnts.ModifiedBy]));
                        Param = Cmd.Parameters.Add("@ModifyOn", drMain[BookingOrderConstatnts.ModifiedOn].ToString());
                    }

                    Param = Cmd.Parameters.Add("@OpType", drMain[BookingOrderConstatnts.Optype].ToString());
                    Param = Cmd.Parameters.Add("@SalesExcutiveId", Convert.ToInt64(drMain[BookingOrderConstatnts.SalesExcutiveId]));
                    // BookOrderId is added last because Param always refers to the most recently
                    // added parameter, so the next two lines turn this one into the InputOutput
                    // parameter the procedure can write the generated id into.
                    Param = Cmd.Parameters.Add("@BookOrderId", Convert.ToInt64(drMain[BookingOrderConstatnts.BookOrderId]));
                    Param.Direction = ParameterDirection.InputOutput;
                    Param.DbType = DbType.Int32;
                    // The output value in Param.Value can only be read after ExecuteNonQuery has
                    // returned.
                    Cmd.ExecuteNonQuery();
                    // For a New order the id is the value the procedure wrote back. For any other
                    // Optype it is the row's own id: a row whose BookOrderId is 57 keeps 57 for
                    // the detail rows below.
                    if (drMain[BookingOrderConstatnts.Optype].ToString() == "New")
                    {
                        BookOrderId = Convert.ToInt64(Param.Value);
                    }
                    else
                    {
                        BookOrderId = Convert.ToInt64(drMain[BookingOrderConstatnts.BookOrderId]);
                    }
                }
            }
            catch (SqlException e)
            {
                // A SqlException from the header call rolls back, releases the connection and
                // returns the message before any detail row is attempted.
                if (sqlTran != null) sqlTran.Rollback();
                DisposeConnect();
                string err = e.Message;
                return err;
            }

            // The detail rows run in a separate try block but still use the transaction begun
            // above, so the header stays uncommitted until the goods block commits.
            try
            {
                //Save booking dtl Data
                if (myDS.Tables[BookingOrderConstatnts.TableNameDtl].Rows.Count > 0)
                {
                    DataTable dtCode;
                    dtCode = myDS.Tables[BookingOrderConstatnts.TableNameDtl];
                    // Each detail row gets a new command bound to the same connection and
                    // transaction. It carries the header id so the row attaches to the order saved
                    // above, and it passes the row's own Optype through.
                    for (iRow = 0; iRow < dtCode.Rows.Count; iRow++)
                    {
                        Cmd = new SqlCommand();
                        Param = new SqlParameter();

                        // set the command properties
                        Cmd.Connection = SqlCon;
                        Cmd.CommandText = "USP_BOOKING_DTL_SAVE";
                        Cmd.CommandType = CommandType.StoredProcedure;
                        Cmd.Transaction = sqlTran;

                        // The 64-bit id is narrowed here, so a value above Int32.MaxValue makes
                        // Convert.ToInt32 throw an OverflowException, which the catch below turns
                        // into a rollback.
                        Param = Cmd.Parameters.Add("@BookOrderId", Convert.ToInt32(BookOrderId));
                        Param = Cmd.Parameters.Add("@Boxes", dtCode.Rows[iRow][BookingOrderConstatnts.Boxes].ToString());
                        // QtyInPcs is converted through its string form, so a DBNull value becomes
                        // an empty string and fails as a FormatException rather than as a cast.
                        Param = Cmd.Parameters.Add("@QtyInPcs", Convert.ToDouble(dtCode.Rows[iRow][BookingOrderConstatnts.QtyInPcs].ToString()));
                        Param = Cmd.Parameters.Add("@CartonL", Convert.ToDouble(dtCode.Rows[iRow][BookingOrderConstatnts.CartonL]));
                        Param = Cmd.Parameters.Add("@CartonW", Convert.ToDouble(dtCode.Rows[iRow][BookingOrderConstatnts.CartonW]));
                        Param = Cmd.Parameters.Add("@CartonH", Convert.ToDouble(dtCode.Rows[iRow][BookingOrderConstatnts.CartonH]));
                        Param = Cmd.Parameters.Add("@Cubic", Convert.ToDouble(dtCode.Rows[iRow][BookingOrderConstatnts.Cubic]));
                        Param = Cmd.Parameters.Add("@GrWt", Convert.ToDouble(dtCode.Rows[iRow][BookingOrderConstatnts.GrWt]));
                        Param = Cmd.Parameters.Add("@Particulars", Convert.ToString(dtCode.Rows[iRow][BookingOrderConstatnts.Particulars]));
                        Param = Cmd.Parameters.Add("@SlNo", Convert.ToInt32(dtCode.Rows[iRow][BookingOrderConstatnts.SlNO]));
                        Param = Cmd.Parameters.Add("@OpType", dtCode.Rows[iRow][BookingOrderConstatnts.Optype].ToString());
                        Cmd.ExecuteNonQuery();
                    }

                }
            }
            catch (Exception NER)
            {
                // Any exception in the detail loop, including conversion errors, rolls back the
                // header along with the rows already sent, so a partly saved order is never
                // committed.
                if (sqlTran != null) sqlTran.Rollback();
                DisposeConnect();
                string ExceptionMessage = NER.Message;
                return ExceptionMessage;
            }
            // Goods rows are optional: the Contains check lets a document without that table go
            // straight to the commit.
            try
            {
                //Save Booking Good Dtl Data
                if (myDS.Tables.Contains(BookOrderGoodConstant.TableName) == true)
                {
                    if (myDS.Tables[BookOrderGoodConstant.TableName].Rows.Count > 0)
                    {
                        DataTable dtCode;
                        dtCode = myDS.Tables[BookOrderGoodConstant.TableName];
                        for (iRow = 0; iRow < dtCode.Rows.Count; iRow++)
                        {
                            Cmd = new SqlCommand();
                            Param = new SqlParameter();

                            // set the command properties
                            Cmd.Connection = SqlCon;
                            Cmd.CommandText = "USP_BOOKINGGOOD_DTL_SAVE";
                            Cmd.CommandType = CommandType.StoredProcedure;
                            Cmd.Transaction = sqlTran;

                            // As in the detail loop, the header id is narrowed to Int32 and
                            // attached to every goods row so that all of them link to the same
                            // order.
                            Param = Cmd.Parameters.Add("@BookOrderId", Convert.ToInt32(BookOrderId));
                            Param = Cmd.Parameters.Add("@GoodsId", Convert.ToInt32(dtCode.Rows[iRow][BookOrderGoodConstant.GoodId]));
                            Param = Cmd.Parameters.Add("@Sel", dtCode.Rows[iRow][BookOrderGoodConstant.Sel].ToString());
                            Param = Cmd.Parameters.Add("@SlNo", Convert.ToInt32(dtCode.Rows[iRow][BookOrderGoodConstant.Slno]));
                            Param = Cmd.Parameters.Add("@Quantity", Convert.ToDouble(dtCode.Rows[iRow][BookOrderGoodConstant.Quantity]));
                            Param = Cmd.Parameters.Add("@OpType", dtCode.Rows[iRow][BookOrderGoodConstant.OpType].ToString());
                            Cmd.ExecuteNonQuery();
                        }

                    }
                }
                // This is the only commit, reached after the header, detail and goods calls have
                // all succeeded; until this point every call can still be undone.
                sqlTran.Commit();

            }
            catch (NullReferenceException NER)
            {
                // This catch handles only NullReferenceException by rolling back and returning its
                // message. Other exception types still run the finally block and then leave the
                // method.
                if (sqlTran != null) sqlTran.Rollback();
                string ExceptionMessage = NER.Message;
                return ExceptionMessage;
            }
            finally
            {
                Param = null;
                // Clearing the shared sqlTran field means it no longer refers to the finished
                // transaction once this call ends.
                sqlTran = null;
                Cmd = null;
                // DisposeConnect in finally releases the connection on success and on the
                // NullReferenceException return alike.
                DisposeConnect();
            }
            // The id goes back as a string, the same type used for error messages.
            return Convert.ToString(BookOrderId);
        }

        #region Invoice
        /// <summary>
        /// Saves an invoice header and up to three kinds of detail rows (shipping, goods lines and
        /// cartons) in one transaction. It returns the invoice id, or the message of a SqlException
        /// after rolling back. The header is the first row of the table named by
        /// InvoiceConstants.HdrTableName.
        /// </summary>
        [WebMethod(Description = "Invoice Save")]
        public string InvoiceSave(System.Xml.XmlDocument xmlDoc)
        {
            SqlCommand Cmd = null;

            SqlParameter Param = new SqlParameter();

            System.Data.DataSet myDS = new System.Data.DataSet();
            Int64 RecordId = 0;
            int iRow = 0;
            int iCartonSlno = 0;
            // As with booking orders, the XML is converted before the connection opens, so a
            // conversion failure leaves no transaction behind.
            myDS = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                if (myDS.Tables.Count > 0)
                {
                    DataRow dr = myDS.Tables[InvoiceConstants.HdrTableName].Rows[0];
                    // For a delete, a DeleteHistoryList entry with TypeId 3, the invoice id, and
                    // the modifier as the deleter is passed to DeleteHistorySave. This runs before
                    // the header procedure, which is then called with the same OpType.
                    if (dr["OpType"].ToString() == OpTypeConstants.Delete)
                    {
                        DeleteHistoryList deleteHistory = new DeleteHistoryList();
                        deleteHistory.TransactionId = Convert.ToInt64(dr[InvoiceConstants.InvoiceId]);
                        deleteHistory.TypeId = 3;
                        deleteHistory.Deletedby = Convert.ToInt64(dr[InvoiceConstants.ModifyBy]);
                        DeleteHistorySave(deleteHistory);
                    }
                    Cmd = new SqlCommand();
                    Param = new SqlParameter();
                    Cmd.Connection = SqlCon;
                    Cmd.CommandText = "USP_InvoiceHdr_Save";
                    Cmd.CommandType = CommandType.StoredProcedure;
                    Cmd.Transaction = sqlTran;
                    // Unlike the booking order, both the creator and the modifier fields are
                    // always sent, whatever the OpType.
                    Param = Cmd.Parameters.Add("@InvoiceNo", Convert.ToInt64(dr[InvoiceConstants.InvoiceNo]));
                    Param = Cmd.Parameters.Add("@InvoiceDate", dr[InvoiceConstants.InvoiceDate].ToString());
                    Param = Cmd.Parameters.Add("@CompanyId", Convert.ToInt64(dr[InvoiceConstants.CompanyId]));
                    Param = Cmd.Parameters.Add("@BranchId", Convert.ToInt64(dr[InvoiceConstants.BranchId]));
                    Param = Cmd.Parameters.Add("@BookingId", Convert.ToInt64(dr[InvoiceConstants.BookingId]));
                    Param = Cmd.Parameters.Add("@CurrencyId", Convert.ToInt64(dr[InvoiceConstants.CurrencyId]));
                    Param = Cmd.Parameters.Add("@Remarks", dr[InvoiceConstants.Remarks].ToString());
                    Param = Cmd.Parameters.Add("@NetAmt", Convert.ToDouble(dr[InvoiceConstants.NetAmt]));
                    Param = Cmd.Parameters.Add("@CreatedBy", Convert.ToInt64(dr[InvoiceConstants.CreatedBy]));
                    Param = Cmd.Parameters.Add("@CreatedDate", dr[InvoiceConstants.CreatedDate].ToString());
                    Param = Cmd.Parameters.Add("@ModifyBy", Convert.ToInt64(dr[InvoiceConstants.ModifyBy]));
                    Param = Cmd.Parameters.Add("@ModifyDate", dr[InvoiceConstants.ModifyDate].ToString());
                    Param = Cmd.Parameters.Add("@CustomVal", Convert.ToDouble(dr[InvoiceConstants.CustomVal]));
                    Param = Cmd.Parameters.Add("@Amount", Convert.ToDouble(dr[InvoiceConstants.Amount1]));
                    Param = Cmd.Parameters.Add("@OpType", dr[InvoiceConstants.OpType].ToString());
                    // InvoiceId is added last so that Param refers to it and can be made an
                    // InputOutput Int64 parameter, through which the procedure returns the new id.
                    Param = Cmd.Parameters.Add("@InvoiceId", Convert.ToInt64(dr[InvoiceConstants.InvoiceId]));
                    Param.Direction = ParameterDirection.InputOutput;
                    Param.DbType = DbType.Int64;
                    Cmd.ExecuteNonQuery();
                    // A New invoice takes the id written back by the procedure, and any other
                    // OpType reuses the row's own InvoiceId. For example, a row whose OpType is
                    // not New and whose InvoiceId is 12 gives RecordId 12 for every detail
                    // section.
                    if (dr[InvoiceConstants.OpType].ToString() == "New")
                    {
                        RecordId = Convert.ToInt64(Param.Value);
                    }
                    else
                    {
                        RecordId = Convert.ToInt64(dr[InvoiceConstants.InvoiceId]);
                    }
                    // Each detail section has its own try block with an empty
                    // NullReferenceException catch. The string indexer of DataTableCollection
                    // returns null for a missing table, so reading Rows throws and that section is
                    // skipped while the transaction carries on to the next one.
                    try
                    {
                        if (myDS.Tables[InvoiceConstants.DtlTableName_Ship].Rows.Count > 0)
                        {
                            Cmd = new SqlCommand();
                            Param = new SqlParameter();
                            Cmd.Connection = SqlCon;
                            Cmd.CommandText = "USP_InvoiceDtlShip_Save";
                            Cmd.CommandType = CommandType.StoredProcedure;
                            Cmd.Transaction = sqlTran;
                            // Only the first shipping row is saved, as a single record linked to
                            // the invoice; it holds origin, destination and port details.
                            DataRow ShipDR = myDS.Tables[InvoiceConstants.DtlTableName_Ship].Rows[0];
                            Param = Cmd.Parameters.Add("@InvoiceId", RecordId);
                            Param = Cmd.Parameters.Add("@OriginId", Convert.ToInt64(ShipDR[InvoiceConstants.OriginId]));
                            Param = Cmd.Parameters.Add("@DestId", Convert.ToInt64(ShipDR[InvoiceConstants.DestId]));
                            Param = Cmd.Parameters.Add("@PreCarriage", ShipDR[InvoiceConstants.PreCarriage].ToString());
                            Param = Cmd.Parameters.Add("@Terms", ShipDR[InvoiceConstants.Terms].ToString());
                            Param = Cmd.Parameters.Add("@Marks", ShipDR[InvoiceConstants.Marks].ToString());
                            Param = Cmd.Parameters.Add("@PLoad", ShipDR[InvoiceConstants.PLoad].ToString());
                            Param = Cmd.Parameters.Add("@PDischarge", ShipDR[InvoiceConstants.PDischarge].ToString());
                            Param = Cmd.Parameters.Add("@FinalDest", ShipDR[InvoiceConstants.FinalDest].ToString());
                            Param = Cmd.Parameters.Add("@Vessel", ShipDR[InvoiceConstants.Vessel].ToString());
                            Param = Cmd.Parameters.Add("@NoOfPkgs", ShipDR[InvoiceConstants.NoOfPkgs].ToString());
                            Param = Cmd.Parameters.Add("@OpType", ShipDR[InvoiceConstants.OpType].ToString());
                            Cmd.ExecuteNonQuery();
                        }
                    }
                    catch (NullReferenceException NER)
                    {
                    }
                    try
                    {
                        // Every goods line becomes its own procedure call carrying RecordId, so
                        // all lines attach to the header saved above within the same transaction.
                        if (myDS.Tables[InvoiceConstants.DtlTableName].Rows.Count > 0)
                        {
                            DataTable dt = myDS.Tables[InvoiceConstants.DtlTableName];
                            for (iRow = 0; iRow < dt.Rows.Count; iRow++)
                            {
                                Cmd = new SqlCommand();
                                Param = new SqlParameter();
                                Cmd.Connection = SqlCon;
                                Cmd.CommandText = "USP_InvoiceDtlSave";
                                Cmd.CommandType = CommandType.StoredProcedure;
                                Cmd.Transaction = sqlTran;
                                Param = Cmd.Parameters.Add("@InvoiceId", RecordId);
                                Param = Cmd.Parameters.Add("@GoodsDesc", dt.Rows[iRow][InvoiceConstants.GoodsDesc].ToString());
                                Param = Cmd.Parameters.Add("@HSCode", dt.Rows[iRow][InvoiceConstants.HSCode].ToString());
                                // @Box is passed as the raw column object, so its SQL type is
                                // taken from the value's runtime type instead of being converted
                                // like the columns next to it.
                                Param = Cmd.Parameters.Add("@Box", dt.Rows[iRow][InvoiceConstants.BoxNo]);
                                Param = Cmd.Parameters.Add("@Qty", Convert.ToDouble(dt.Rows[iRow][InvoiceConstants.Qty]));
                                Param = Cmd.Parameters.Add("@Unit", dt.Rows[iRow][InvoiceConstants.Unit].ToString());
                                Param = Cmd.Parameters.Add("@Rate", Convert.ToDouble(dt.Rows[iRow][InvoiceConstants.Rate]));
                                Param = Cmd.Parameters.Add("@Amount", Convert.ToDouble(dt.Rows[iRow][InvoiceConstants.Amount]));
                                Param = Cmd.Parameters.Add("@OpType", dt.Rows[iRow][InvoiceConstants.OpType].ToString());

                                Cmd.ExecuteNonQuery();
                            }
                        }
                    }
                    catch (NullReferenceException NER)
                    {
                    }
                    try
                    {
                        // Carton rows repeat the same pattern, sending the box number as text
                        // along with the dimensions and weights, converted to double.
                        if (myDS.Tables[InvoiceConstants.DtlTableName_Carton].Rows.Count > 0)
                        {
                            DataTable dt = myDS.Tables[InvoiceConstants.DtlTableName_Carton];
                            for (iRow = 0; iRow < dt.Rows.Count; iRow++)
                            {
                                Cmd = new SqlCommand();
                                Param = new SqlParameter();
                                Cmd.Connection = SqlCon;
                                Cmd.CommandText = "USP_InvoiceDtlCarton_Save";
                                Cmd.CommandType = CommandType.StoredProcedure;
                                Cmd.Transaction = sqlTran;
                                Param = Cmd.Parameters.Add("@InvoiceId", RecordId);
                                Param = Cmd.Parameters.Add("@BoxNo", dt.Rows[iRow][InvoiceConstants.BoxNo].ToString());
                                Param = Cmd.Parameters.Add("@CLength", Convert.ToDouble(dt.Rows[iRow][InvoiceConstants.CLength]));
                                Param = Cmd.Parameters.Add("@CWidth", Convert.ToDouble(dt.Rows[iRow][InvoiceConstants.CWidth]));
                                Param = Cmd.Parameters.Add("@CHeight", Convert.ToDouble(dt.Rows[iRow][InvoiceConstants.CHeight]));
                                Param = Cmd.Parameters.Add("@CWeight", Convert.ToDouble(dt.Rows[iRow][InvoiceConstants.CWeight]));
                                Param = Cmd.Parameters.Add("@CubicWeight", Convert.ToDouble(dt.Rows[iRow][InvoiceConstants.CubicWeight]));
                                Param = Cmd.Parameters.Add("@OpType", dt.Rows[iRow][InvoiceConstants.OpType].ToString());
                                Cmd.ExecuteNonQuery();
                            }
                        }
                    }
                    catch (NullReferenceException NER)
                    {
                    }
                }
                // Commit runs after every present section has been saved. If the DataSet has no
                // tables, an empty transaction is committed and RecordId stays 0.
                sqlTran.Commit();
            }
            catch (SqlException e)
            {
                // Only SqlException is caught here. Its rollback covers a failure in any procedure
                // call above, including the delete history path, and the message is returned in
                // place of an id.
                if (sqlTran != null) sqlTran.Rollback();
                string err = e.Message;
                return err;
            }
            finally
            {
                Param = null;
                sqlTran = null;
                Cmd = null;
                // The finally block always releases the connection and clears sqlTran, whether the
                // method commits, returns an error message or throws.
                DisposeConnect();
            }
            // The invoice id is returned as text on success, in the same string form the booking
            // order method uses.
            return Convert.ToString(RecordId);
        }
        #endregion
    }
}
