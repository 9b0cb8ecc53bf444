/*
 * Saves a cargo invoice and a cargo manifest. Each arrives as an XML document, which
 * XMLDeSerializer turns into a DataSet with a header table and a detail table. Each web method
 * calls MakeConnect, starts a transaction in the shared sqlTran field and runs a header stored
 * procedure whose last parameter carries or returns the record id. It then runs one detail
 * procedure per detail row with that id and commits. On success the id comes back as a string; on
 * a SqlException the work is rolled back and the message is returned instead, so callers must tell
 * the two apart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Services;

using System.Data;
using System.Data.SqlTypes;
using System.Data.SqlClient;

using ASK.TIMMS.CONSTANTS;
using Transaction = ASK.TIMMS.CONSTANTS.Transaction;

namespace CALLAVEL.TARGET.BS.WebService
{
    public partial class TransactionService : System.Web.Services.WebService
    {
        /// <summary>
        /// Saves one invoice header and its detail rows in a single transaction. Returns the
        /// invoice id as a string, or the SQL error message on failure. If the DataSet has no
        /// tables, nothing is written, the empty transaction commits and the result is "0".
        /// </summary>
        [WebMethod(Description = "Cargo Invoice Save")]
        public string CargoInvoiceSave(System.Xml.XmlDocument xmlDoc)
        {
            SqlCommand SqlCmd = null;
            SqlParameter sParam = new SqlParameter();
            DataSet ds = new DataSet();
            Int64 _invoiceId = 0;
            Int32 _count = 0;
            // The DataSet is built before the try block. A document that fails to convert
            // therefore throws before any connection or transaction is opened, and no finally
            // cleanup is needed for it.
            ds = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                MakeConnect();
                // sqlTran is a class field, not a local, so it is shared with other members of
                // this partial class. Every command below is given it explicitly, because ADO.NET
                // refuses to run a command on a connection with a pending local transaction unless
                // the command is enlisted in it.
                sqlTran = SqlCon.BeginTransaction();

                // Only the table count is tested. A DataSet that has tables but none with the
                // header name gives a null table here, and the resulting NullReferenceException is
                // not a SqlException. It propagates past the catch to the caller after finally has
                // run.
                if (ds.Tables.Count > 0)
                {

                    SqlCmd = new SqlCommand();
                    sParam = new SqlParameter();
                    SqlCmd.Connection = SqlCon;
                    SqlCmd.CommandText = "USPCargoInvoiceHdrSave";
                    SqlCmd.CommandType = CommandType.StoredProcedure;
                    SqlCmd.Transaction = sqlTran;

                    // Only the first header row is read; any further header rows are ignored.
                    // Convert.ToInt32 and Convert.ToInt16 throw InvalidCastException on a DBNull
                    // cell, so the numeric header columns must carry values.
                    DataRow HDrRows = ds.Tables[CargoInvoiceConstants.HdrTableName].Rows[0];

                    // Parameters.Add(name, value) returns the parameter it creates, so sParam
                    // always refers to the last one added. That is why @InvoiceId has to remain
                    // the final Add before its Direction is changed below.
                    sParam = SqlCmd.Parameters.Add("@InvoiceNo", Convert.ToInt32(HDrRows[CargoInvoiceConstants.InvoiceNo]));
                    sParam = SqlCmd.Parameters.Add("@InvoiceDate", HDrRows[CargoInvoiceConstants.InvoiceDate].ToString());
                    sParam = SqlCmd.Parameters.Add("@CompanyId", Convert.ToInt32(HDrRows[CargoInvoiceConstants.CompanyId]));                   
                    sParam = SqlCmd.Parameters.Add("@BranchId", Convert.ToInt32(HDrRows[CargoInvoiceConstants.BranchId]));
                    sParam = SqlCmd.Parameters.Add("@AgentID", Convert.ToInt32(HDrRows[CargoInvoiceConstants.AgentID]));
                    sParam = SqlCmd.Parameters.Add("@MAWBNo", HDrRows[CargoInvoiceConstants.MAWBNo].ToString());
                    sParam = SqlCmd.Parameters.Add("@MAWBDate", HDrRows[CargoInvoiceConstants.MAWBDate].ToString());
                    sParam = SqlCmd.Parameters.Add("@CurrencyId", Convert.ToInt32(HDrRows[CargoInvoiceConstants.CurrencyId]));
                    sParam = SqlCmd.Parameters.Add("@Remarks", HDrRows[CargoInvoiceConstants.Remarks].ToString());
                    sParam = SqlCmd.Parameters.Add("@NetAmt", Convert.ToDecimal(HDrRows[CargoInvoiceConstants.NetAmt]));
                    sParam = SqlCmd.Parameters.Add("@CountryOfOrigin", Convert.ToInt32(HDrRows[CargoInvoiceConstants.CountryOfOrigin]));
                    sParam = SqlCmd.Parameters.Add("@CountryofDestination", Convert.ToInt32(HDrRows[CargoInvoiceConstants.CountryofDestination]));
                    sParam = SqlCmd.Parameters.Add("@PreCarriageBy", HDrRows[CargoInvoiceConstants.PreCarriageBy].ToString());
                    sParam = SqlCmd.Parameters.Add("@TermsOfDelivery", HDrRows[CargoInvoiceConstants.TermsOfDelivery].ToString());
                    sParam = SqlCmd.Parameters.Add("@MarksandContainerNo", HDrRows[CargoInvoiceConstants.MarksandContainerNo].ToString());
                    sParam = SqlCmd.Parameters.Add("@NoandKindofPackages", HDrRows[CargoInvoiceConstants.NoandKindofPackages].ToString());
                    sParam = SqlCmd.Parameters.Add("@PortofLoading", HDrRows[CargoInvoiceConstants.PortofLoading].ToString());
                    sParam = SqlCmd.Parameters.Add("@PortofDischarge", HDrRows[CargoInvoiceConstants.PortofDischarge].ToString());
                    sParam = SqlCmd.Parameters.Add("@FinalDestination", HDrRows[CargoInvoiceConstants.FinalDestination].ToString());
                    sParam = SqlCmd.Parameters.Add("@VesselNo", HDrRows[CargoInvoiceConstants.VesselNo].ToString());
                    sParam = SqlCmd.Parameters.Add("@PlaceofReceipt", HDrRows[CargoInvoiceConstants.PlaceofReceipt].ToString());
                    sParam = SqlCmd.Parameters.Add("@FinancialYear", HDrRows[CargoInvoiceConstants.FinancialYear].ToString());
                    sParam = SqlCmd.Parameters.Add("@CreatedBy", Convert.ToInt16(HDrRows[CargoInvoiceConstants.CreatedBy]));
                    sParam = SqlCmd.Parameters.Add("@CreatedDate", HDrRows[ShipperPriceHeader.CreatedDate].ToString());
                    sParam = SqlCmd.Parameters.Add("@ModifyBy", Convert.ToInt16(HDrRows[CargoInvoiceConstants.ModifyBy]));
                    sParam = SqlCmd.Parameters.Add("@ModifyDate", HDrRows[CargoInvoiceConstants.ModifyDate].ToString());
                    sParam = SqlCmd.Parameters.Add("@Optype", HDrRows[CargoInvoiceConstants.OpType].ToString());
                    sParam = SqlCmd.Parameters.Add("@SName", HDrRows[CargoInvoiceConstants.SName].ToString());
                    sParam = SqlCmd.Parameters.Add("@Add1", HDrRows[CargoInvoiceConstants.Add1].ToString());
                    sParam = SqlCmd.Parameters.Add("@Add2", HDrRows[CargoInvoiceConstants.Add2].ToString());
                    sParam = SqlCmd.Parameters.Add("@City", HDrRows[CargoInvoiceConstants.City].ToString());
                    sParam = SqlCmd.Parameters.Add("@ZipCode", HDrRows[CargoInvoiceConstants.ZipCode].ToString());
                    sParam = SqlCmd.Parameters.Add("@IECode", HDrRows[CargoInvoiceConstants.IECode].ToString());
                    sParam = SqlCmd.Parameters.Add("@MobileNo", HDrRows[CargoInvoiceConstants.MobileNo].ToString());
                    sParam = SqlCmd.Parameters.Add("@InvoiceId", Convert.ToInt32(HDrRows[CargoInvoiceConstants.InvoiceId]));
                    // InputOutput lets the procedure write back the id it assigns to a new
                    // invoice, while an edit passes the existing id in the same slot. DbType is
                    // set after the value, so the parameter goes out as Int32.
                    sParam.Direction = ParameterDirection.InputOutput;
                    sParam.DbType = DbType.Int32;
                    SqlCmd.ExecuteNonQuery();

                    // For a "New" invoice the id is read back from the output parameter; for
                    // example, a header sent with InvoiceId 0 and given 1045 by the procedure
                    // yields 1045. Any other OpType keeps the id already in the header row. The
                    // comparison is exact and case-sensitive.
                    if (HDrRows[CargoInvoiceConstants.OpType].ToString() == "New")
                    {
                        _invoiceId = Convert.ToInt64(sParam.Value);
                    }
                    else
                    {
                        _invoiceId = Convert.ToInt32(HDrRows[CargoInvoiceConstants.InvoiceId]);
                    }

                    // A NullReferenceException in this block is swallowed, for example when the
                    // DataSet has no detail table and the lookup returns null. The header is then
                    // committed with no detail rows. A SqlException from a detail save is not
                    // caught here; it reaches the outer handler and rolls back the header as well.
                    try
                    {
                        if (ds.Tables[CargoInvoiceConstants.DtlTableName].Rows.Count > 0)
                        {
                            DataTable dt = ds.Tables[CargoInvoiceConstants.DtlTableName];
                            for (_count = 0; _count < dt.Rows.Count; _count++)
                            {
                                // Each row gets a fresh command on the same connection and
                                // transaction, so every detail row commits or rolls back together
                                // with the header.
                                SqlCmd = new SqlCommand();
                                sParam = new SqlParameter();
                                SqlCmd.Connection = SqlCon;
                                SqlCmd.CommandText = "USPCargoInvoiceDtlSave";
                                SqlCmd.CommandType = CommandType.StoredProcedure;
                                SqlCmd.Transaction = sqlTran;

                               
                                // Every row is tied to the header id resolved above, not to any id
                                // carried in the detail row. The Int64 is narrowed back to Int32,
                                // and Convert.ToInt32 throws OverflowException for values above
                                // Int32.MaxValue.
                                sParam = SqlCmd.Parameters.Add("@InvoiceId", Convert.ToInt32(_invoiceId));
                                sParam = SqlCmd.Parameters.Add("@BookingID", Convert.ToInt32(dt.Rows[_count][CargoInvoiceConstants.BookingID]));
                                sParam = SqlCmd.Parameters.Add("@Slno", Convert.ToInt32(dt.Rows[_count][CargoInvoiceConstants.Slno]));
                                sParam = SqlCmd.Parameters.Add("@Boxes", dt.Rows[_count][CargoInvoiceConstants.Boxes].ToString());
                                sParam = SqlCmd.Parameters.Add("@GoodsId", Convert.ToInt32(dt.Rows[_count][CargoInvoiceConstants.GoodsId]));
                                // @Unit is passed as the raw cell object rather than a string, so
                                // its SQL type follows the .NET type of the cell.
                                sParam = SqlCmd.Parameters.Add("@Unit", dt.Rows[_count][CargoInvoiceConstants.Unit]);
                                // Rate is formatted to text and parsed back as a double under the
                                // current culture, so its text form must parse in that culture's
                                // number format.
                                sParam = SqlCmd.Parameters.Add("@Rate", Convert.ToDouble(dt.Rows[_count][CargoInvoiceConstants.Rate].ToString()));
                                sParam = SqlCmd.Parameters.Add("@Amount", Convert.ToDouble(dt.Rows[_count][CargoInvoiceConstants.Amount]));
                                // Each detail row carries its own OpType, which is passed as is
                                // and independently of the header's OpType.
                                sParam = SqlCmd.Parameters.Add("@OpType", dt.Rows[_count][CargoInvoiceConstants.OpType].ToString());
                                SqlCmd.ExecuteNonQuery();
                            }
                        }
                    }
                    catch (NullReferenceException) { }
                }               

                // Commit is reached only after the header and every detail row have run without a
                // SqlException.
                sqlTran.Commit();
                return Convert.ToString(_invoiceId);
            }
            catch (SqlException exp)
            {
                // The null check covers a SqlException raised inside MakeConnect or
                // BeginTransaction, before sqlTran has been assigned in this call.
                if (sqlTran != null) sqlTran.Rollback();
                return exp.Message;
            }
            finally
            {
                sParam = null;
                // Clearing the shared sqlTran field means a later call never sees this call's
                // finished transaction. DisposeConnect runs on success, after a SqlException and
                // when any other exception leaves the method.
                sqlTran = null;
                SqlCmd = null;
                DisposeConnect();
            }

        }

        /// <summary>
        /// Saves a cargo manifest header, its detail rows and a tracking entry per detail row, all
        /// in one transaction. Tracking entries are skipped when the header is being deleted.
        /// Returns the manifest id as a string, or the SQL error message after rollback.
        /// </summary>
        [WebMethod(Description = "Cargo Manifest Save")]
        public string CargoManifestSave(System.Xml.XmlDocument xmlDoc)
        {
            SqlCommand SqlCmd = null;
            SqlParameter sParam = new SqlParameter();
            DataSet ds = new DataSet();

            Int64 _manifestId = 0;
            Int32 _count = 0;
            Int32 _count1 = 0;
            ds = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();


                if (ds.Tables.Count > 0)
                {
                    DataRow HdrRow = ds.Tables[Transaction.Cargomanifest.HdrTableName].Rows[0];
                    // A delete first records a history entry through DeleteHistorySave, using the
                    // manifest id, the header's ModifiedBy as the deleting user and the fixed type
                    // code 13. The header procedure still runs afterwards, with the same OpType.
                    if (HdrRow["OpType"].ToString() == OpTypeConstants.Delete)
                    {
                        DeleteHistoryList _delReq = new DeleteHistoryList();
                        _delReq.TransactionId = Convert.ToInt64(HdrRow[Transaction.Cargomanifest.Manifestid]);
                        _delReq.TypeId = 13;
                        _delReq.Deletedby = Convert.ToInt64(HdrRow[Transaction.Cargomanifest.ModifiedBy]);
                        DeleteHistorySave(_delReq);
                    }
                    SqlCmd = new SqlCommand();
                    sParam = new SqlParameter();
                    SqlCmd.Connection = SqlCon;
                    SqlCmd.CommandText = "USP_CargoManifest_Hdr_Save";
                    SqlCmd.CommandType = CommandType.StoredProcedure;
                    SqlCmd.Transaction = sqlTran;                   

                    // Ids and user numbers here go out as Int64, unlike the invoice save, so a
                    // value above Int32 range is accepted.
                    sParam = SqlCmd.Parameters.Add("@Manifestno", Convert.ToInt64(HdrRow[Transaction.Cargomanifest.Manifestno]));
                    sParam = SqlCmd.Parameters.Add("@Manifestdate", HdrRow[Transaction.Cargomanifest.Manifestdate].ToString());
                    sParam = SqlCmd.Parameters.Add("@Vesselno", HdrRow[Transaction.Cargomanifest.Vesselno].ToString());
                    sParam = SqlCmd.Parameters.Add("@vesseldate", HdrRow[Transaction.Cargomanifest.vesseldate].ToString());
                    sParam = SqlCmd.Parameters.Add("@AgentId", Convert.ToInt64(HdrRow[Transaction.Cargomanifest.Agentid]));
                    sParam = SqlCmd.Parameters.Add("@ShipMode", HdrRow[Transaction.Cargomanifest.ShipMode].ToString());                    
                    sParam = SqlCmd.Parameters.Add("@Shipmentdate", HdrRow[Transaction.Cargomanifest.Shipmentdate].ToString());
                    sParam = SqlCmd.Parameters.Add("@DestCountryid", Convert.ToInt64(HdrRow[Transaction.Cargomanifest.DestCountryid]));
                    sParam = SqlCmd.Parameters.Add("@EstArrivaldate", HdrRow[Transaction.Cargomanifest.EstArrivaldate].ToString());                    
                    sParam = SqlCmd.Parameters.Add("@Company_id", Convert.ToInt64(HdrRow[Transaction.Cargomanifest.Company_id]));
                    sParam = SqlCmd.Parameters.Add("@Branch_id", Convert.ToInt64(HdrRow[Transaction.Cargomanifest.Branch_id]));
                    sParam = SqlCmd.Parameters.Add("@Remarks",HdrRow[Transaction.Cargomanifest.Remarks].ToString());                   
                    sParam = SqlCmd.Parameters.Add("@CreatedBy", Convert.ToInt64(HdrRow[Transaction.Cargomanifest.CreatedBy]));
                    sParam = SqlCmd.Parameters.Add("@CreatedDate", HdrRow[Transaction.Cargomanifest.CreatedDate].ToString());
                    sParam = SqlCmd.Parameters.Add("@ModifiedBy", Convert.ToInt64(HdrRow[Transaction.Cargomanifest.ModifiedBy]));
                    sParam = SqlCmd.Parameters.Add("@ModifiedDate", HdrRow[Transaction.Cargomanifest.ModifiedDate].ToString());
                    sParam = SqlCmd.Parameters.Add("@FinancialYear", HdrRow[Transaction.Cargomanifest.FinancialYear].ToString());
                    sParam = SqlCmd.Parameters.Add("@Optype", HdrRow[Transaction.Cargomanifest.OpType].ToString());
                    // Closed is read by its literal column name and sent as text, whatever its
                    // type in the DataSet.
                    sParam = SqlCmd.Parameters.Add("@Closed", HdrRow["Closed"].ToString());
                    sParam = SqlCmd.Parameters.Add("@isfinalised", HdrRow[Transaction.Couriermanifest.isfinalised].ToString());
                    sParam = SqlCmd.Parameters.Add("@TotClrRate", Convert.ToDecimal(HdrRow[Transaction.Cargomanifest.TotClrRate]));
                    sParam = SqlCmd.Parameters.Add("@ContainerId", Convert.ToInt64(HdrRow[Transaction.Cargomanifest.ContainerId]));
                    sParam = SqlCmd.Parameters.Add("@WhRate", Convert.ToDecimal(HdrRow[Transaction.Cargomanifest.WhRate]));
                    sParam = SqlCmd.Parameters.Add("@SLRate", Convert.ToDecimal(HdrRow[Transaction.Cargomanifest.SLRate]));             
                    sParam = SqlCmd.Parameters.Add("@Manifestid", Convert.ToInt64(HdrRow[Transaction.Cargomanifest.Manifestid]));
                   
                    // As in the invoice save, @Manifestid is the last Add, so sParam refers to it.
                    // It is made InputOutput and Int64 so that a new manifest's id can be read
                    // back.
                    sParam.Direction = ParameterDirection.InputOutput;
                    sParam.DbType = DbType.Int64;
                    SqlCmd.ExecuteNonQuery();

                    // A "New" manifest takes the id written back by the procedure, while an edit
                    // or a delete reuses the header's Manifestid.
                    if (HdrRow[Transaction.Cargomanifest.OpType].ToString() == "New")
                    {
                        _manifestId = Convert.ToInt64(sParam.Value);
                    }
                    else
                    {
                        _manifestId = Convert.ToInt64(HdrRow[Transaction.Cargomanifest.Manifestid]);
                    }

                    // A missing detail table raises a NullReferenceException that is swallowed
                    // here, leaving only the header and any delete history to commit. A
                    // SqlException from any detail or tracking call still reaches the outer catch
                    // and rolls everything back.
                    try
                    {
                        if (ds.Tables[Transaction.Cargomanifest.DtlTableName].Rows.Count > 0)
                        {
                            // The first pass collects the BookingDtl_ID of every detail row, so
                            // the full set can be sent with each row in the second pass.
                            List<Int64> _bookingDtlId = new List<long>();
                            DataTable dt = ds.Tables[Transaction.Cargomanifest.DtlTableName];
                            for (_count = 0; _count < dt.Rows.Count; _count++)
                            {
                                Int64 BookingDtlIDRow = Convert.ToInt64(dt.Rows[_count][Transaction.Cargomanifest.BookingDtl_ID]);
                                _bookingDtlId.Add(BookingDtlIDRow);


                            }
                            // Builds a comma-separated list of quoted ids. For ids 501 and 502,
                            // i=0 appends '501' and i=1 appends a comma and then '502', giving
                            // '501','502'. The list is never empty here, because the row count was
                            // checked above.
                            StringBuilder SB = new StringBuilder();
                            for (int i = 0; i < _bookingDtlId.Count; i++)
                            {
                                if (i > 0)
                                {
                                    SB.Append(",");
                                }
                                SB.Append("'" + _bookingDtlId[i].ToString() + "'");
                            }
                            string BookingDtlId = SB.ToString();
                            // DT is the same table as dt. This second pass sends one detail save
                            // per row and, for those rows, one tracking call.
                            DataTable DT = ds.Tables[Transaction.Cargomanifest.DtlTableName];
                            for (_count1 = 0; _count1 < DT.Rows.Count; _count1++)
                            {
                                SqlCmd = new SqlCommand();
                                sParam = new SqlParameter();
                                SqlCmd.Connection = SqlCon;
                                SqlCmd.CommandText = "USP_CargoManifest_Dtl_Save";
                                SqlCmd.CommandType = CommandType.StoredProcedure;
                                SqlCmd.Transaction = sqlTran;
                                sParam = SqlCmd.Parameters.Add("@Manifestid", _manifestId);                                
                                sParam = SqlCmd.Parameters.Add("@Bookingid", Convert.ToInt64(DT.Rows[_count1][Transaction.Cargomanifest.Bookingid]));
                                sParam = SqlCmd.Parameters.Add("@OpType", DT.Rows[_count1][Transaction.Cargomanifest.OpType].ToString());
                                sParam = SqlCmd.Parameters.Add("@BookingDtl_ID", Convert.ToInt64(DT.Rows[_count1][Transaction.Cargomanifest.BookingDtl_ID]));                                 
                                sParam = SqlCmd.Parameters.Add("@ClrRate", Convert.ToDecimal(DT.Rows[_count1][Transaction.Cargomanifest.ClrRate]));
                                // Every row receives the whole quoted list, not just its own id,
                                // so each call to the detail procedure sees all detail ids in this
                                // save.
                                sParam = SqlCmd.Parameters.Add("@BKDtl_ID", BookingDtlId);
                                SqlCmd.ExecuteNonQuery();


                                // The tracking entry for a row is written right after that row's
                                // detail save, unless the header OpType is the literal "Delete".
                                if (HdrRow[Transaction.Cargomanifest.OpType].ToString() != "Delete")
                                {
                                    if (ds.Tables[Transaction.Cargomanifest.DtlTableName].Rows.Count > 0)
                                    {
                                        SqlCmd = new SqlCommand();
                                        sParam = new SqlParameter();
                                        SqlCmd.Connection = SqlCon;
                                        SqlCmd.CommandText = "USP_CargoManifestTracking";
                                        SqlCmd.CommandType = CommandType.StoredProcedure;
                                        SqlCmd.Transaction = sqlTran;
                                         sParam = SqlCmd.Parameters.Add("@BookTrackDate", HdrRow[Transaction.Cargomanifest.Manifestdate].ToString());
                                         // The tracking time is the web server's local time of day
                                         // when this row is processed, sent as a SQL time value.
                                         // The tracking date is the manifest date taken from the
                                         // header.
                                         sParam = SqlCmd.Parameters.Add("@BookTrackTime",SqlDbType.Time); sParam.Value = DateTime.Now.TimeOfDay;
                                         sParam = SqlCmd.Parameters.Add("@BookOrderId",Convert.ToInt64(DT.Rows[_count1][Transaction.Cargomanifest.Bookingid]));
                                         // UpdatedOn and UpdatedBy are taken from the header's
                                         // Created columns, not from its Modified columns.
                                         sParam = SqlCmd.Parameters.Add("@UpdatedOn", HdrRow[Transaction.Cargomanifest.CreatedDate].ToString());
                                         sParam = SqlCmd.Parameters.Add("@UpdatedBy", Convert.ToInt64(HdrRow[Transaction.Cargomanifest.CreatedBy]));
                                         // The tracking entry links this row's booking and detail
                                         // line to the manifest id resolved above, so a new
                                         // manifest's generated id reaches the tracking rows too.
                                         sParam = SqlCmd.Parameters.Add("@manifistId", _manifestId);
                                       sParam = SqlCmd.Parameters.Add("@Booking_Dtl_Id", Convert.ToInt64(DT.Rows[_count1][Transaction.Cargomanifest.BookingDtl_ID]));
                                       sParam = SqlCmd.Parameters.Add("@OpType", DT.Rows[_count1][Transaction.Cargomanifest.OpType].ToString());                                       
                                        
                                        SqlCmd.ExecuteNonQuery();

                                    } 
                                }

                                   
                               
                            }
                        }
                    }
                    catch (NullReferenceException) { }
                }


                // One commit covers the delete history call's work on this transaction, if any,
                // together with the header, detail rows and tracking entries.
                sqlTran.Commit();
                return Convert.ToString(_manifestId);
                
            }
            catch (SqlException exp)
            {
                // The null check covers a SqlException raised while connecting or beginning the
                // transaction, before sqlTran has been assigned.
                if (sqlTran != null) sqlTran.Rollback();
                return exp.Message;
            }
            finally
            {
                sParam = null;
                // The shared transaction field is cleared and the connection released on every
                // exit path, including exceptions that are not SqlException.
                sqlTran = null;
                SqlCmd = null;
                DisposeConnect();
            }
        }
    }
}
