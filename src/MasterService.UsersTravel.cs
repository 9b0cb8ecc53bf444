/*
 * Exposes ASMX web methods for three jobs: reading master and user data from SQL Server, sending
 * an SMS notice, and saving travel locations, flights and bookings. Readers open the shared
 * connection with MakeConnect, fill a DataSet through a SqlDataAdapter, release it with
 * DisposeConnect, and turn the result into XML with XMLSerializer.GetXMLDoc. Save methods run the
 * other way. XMLDeSerializer.ConvertToDataSet turns the incoming XmlDocument into tables, and the
 * first header row feeds a stored procedure inside a transaction kept in the shared sqlTran field.
 * DeleteHistorySave reads that same SqlCon and sqlTran, so its audit row commits or rolls back
 * with the save. Each save returns the new or existing key as a string, or a SqlException message.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Xml;
using ASK.TIMMS.CONSTANTS;

namespace CALLAVEL.TARGET.BS.WebService
{
    public partial class MasterService : System.Web.Services.WebService
    {
        #region Return Parameters
        /// <summary>
        /// Runs Usp_Return_Parameters for one company and returns every result set as XML. On a
        /// SqlException the result is null, because xmlDoc is assigned only after the fill and
        /// serialization succeed.
        /// </summary>
        [WebMethod]
        public XmlDocument RetParameters(long Company_ID)
        {
            XmlDocument xmlDoc = null;
            DataSet ds = new DataSet("Parameters");
            SqlDataAdapter SqlDataAdap = new SqlDataAdapter();
            SqlCommand SqlComm = new SqlCommand();
            SqlParameter Sparam = new SqlParameter();
            try
            {
                MakeConnect();
                SqlComm.Connection = SqlCon;
                SqlComm.CommandText = "Usp_Return_Parameters";
                SqlComm.CommandType = CommandType.StoredProcedure;
                Sparam = SqlComm.Parameters.AddWithValue("@Company_ID", Company_ID);
                SqlDataAdap.SelectCommand = SqlComm;
                SqlDataAdap.Fill(ds);
                xmlDoc = XMLSerializer.GetXMLDoc(ds);
            }
            catch (SqlException ex)
            {
                // No transaction is begun in this method, so this only rolls back whatever
                // transaction the shared sqlTran field still holds.
                if (sqlTran != null) sqlTran.Rollback();
            }
            finally
            {
                // Runs whether or not the fill failed, so the shared connection is released on
                // both paths.
                DisposeConnect();
            }
            return xmlDoc;
        }
        #endregion
        #region Return User Information
        /// <summary>
        /// Fetches one user's details through bUserDet into the shared DS field and returns them as
        /// XML. Any exception inside the try yields null, since xmlDoc is still null there.
        /// MakeConnect is called before the try, so a connection failure reaches the caller as an
        /// exception.
        /// </summary>
        [WebMethod()]
        public XmlDocument UserRet(long lngUserid)
        {
            XmlDocument xmlDoc = null;
            int intRow = 0;
            SqlCommand SqlComm = null;
            SqlParameter Sparam = new SqlParameter();
            this.DS = new DataSet();
            this.MakeConnect();
            try
            {
                SqlComm = new SqlCommand();
                Sparam = new SqlParameter();
                SqlComm.Connection = SqlCon;
                SqlComm.CommandText = "bUserDet";
                SqlComm.CommandType = CommandType.StoredProcedure;
                // The Add(name, value) overload sets the value directly, and SQL Server receives
                // it typed from the long argument.
                Sparam = SqlComm.Parameters.Add("@Userid", lngUserid);
                this.SqlDataAdap = new SqlDataAdapter(SqlComm);
                this.SqlDataAdap.Fill(this.DS);
                // The connection is released before serializing, because the filled DataSet no
                // longer needs it.
                this.DisposeConnect();
                xmlDoc = new XmlDocument();
                return XMLSerializer.GetXMLDoc(this.DS);
            }
            catch (System.Exception )
            {
                return xmlDoc;
            }
        }
        #endregion

        #region user Passsword update
        /// <summary>
        /// Updates a user's password through aUserPasswordUpdate. Returns null on success or the
        /// exception message on failure, so callers must treat any non-null string as an error.
        /// </summary>
        [WebMethod()]
        public string UserPasswordUpdate(long lngUserId, string StrPassword)
        {
            SqlCommand SqlComm = new SqlCommand();
            SqlParameter Sparam = new SqlParameter();

            SqlComm = new SqlCommand();
            Sparam = new SqlParameter();
            try
            {
                this.MakeConnect();
                SqlComm.Connection = SqlCon;
                SqlComm.CommandText = "aUserPasswordUpdate";
                SqlComm.CommandType = CommandType.StoredProcedure;
                // No transaction is begun here, so the command joins whatever the shared sqlTran
                // field holds at that moment.
                SqlComm.Transaction = sqlTran;
                Sparam = SqlComm.Parameters.Add("@UserId", lngUserId);
                // A null StrPassword throws here, and its message is returned through the catch
                // below.
                Sparam = SqlComm.Parameters.Add("@UPassword", StrPassword.ToString());
                SqlComm.ExecuteNonQuery();
                SqlComm = null;
                Sparam = null;                
            }
            catch (System.Exception ex)
            {
                return ex.Message;
            }
            finally
            {
                this.DisposeConnect();
            }
            return null;
        }
        #endregion
        #region Fill Dataset From Procedure
        /// <summary>
        /// General reader: runs any stored procedure by name with the caller's parameters and
        /// returns all result sets as XML. Only each parameter's name and value are copied, so
        /// direction, type and size are dropped and output values never flow back. The ref array is
        /// set to null on success and on failure alike, so the caller's variable is always cleared.
        /// </summary>
        [WebMethod()]
        public XmlDocument FillDatasetFromProcedure(string ProcedureName, ref SqlParameter[] Parameters)
        {
            XmlDocument xmlDoc = null;
            int intRow = 0;
            SqlCommand SqlComm = null;
            SqlParameter Sparam = new SqlParameter();
            SqlDataAdapter MySqlDataAdap = null;
            DataSet ds = null;
            ds = new DataSet();
            this.MakeConnect();
            try
            {
                SqlComm = new SqlCommand();
                Sparam = new SqlParameter();
                SqlComm.Connection = SqlCon;
                SqlComm.CommandText = ProcedureName;
                SqlComm.CommandType = CommandType.StoredProcedure;
                if (Parameters != null)
                {
                    foreach (SqlParameter param in Parameters)
                    {
                        // A fresh input parameter is built for each entry because a SqlParameter
                        // can belong to only one collection. Its type is inferred from the value.
                        SqlComm.Parameters.AddWithValue(param.ParameterName, param.Value); 
                    }
                }                
                MySqlDataAdap = new SqlDataAdapter(SqlComm);
                MySqlDataAdap.Fill(ds);
                this.DisposeConnect();
                xmlDoc = new XmlDocument();
                xmlDoc = XMLSerializer.GetXMLDoc(ds);
                Parameters = null;
            }
            catch (System.Exception ex)
            {
                // On failure the error is returned as data. A table named Error, with one Message
                // column and one row, is added to the same DataSet and serialized. That DataSet
                // may already hold tables that were partly filled.
                Parameters = null;
                DataTable Table = new DataTable("Error");
                DataRow row = null;
                try
                {

                    Table.Columns.Add("Message", System.Type.GetType("System.String"));
                    row = Table.NewRow();
                    row["Message"] = ex.Message;
                    Table.Rows.Add(row);
                    ds.Tables.Add(Table);
                    xmlDoc = new XmlDocument();
                    xmlDoc = XMLSerializer.GetXMLDoc(ds);
                }
                catch (Exception ex1)
                {
                }
                // If building the error table itself fails, xmlDoc is returned as it stood at that
                // point, which can be null.
                return xmlDoc;
            }
            return xmlDoc;
        }
        #endregion
        #region Send SMS to supplier
        /// <summary>
        /// Sends an invoice notice to a mobile number with an HTTP GET to an SMS gateway. The ship
        /// code, liner name and due amount are spliced into a message whose fixed text is already
        /// percent-encoded. Returns true once a response arrives and is closed, and false on any
        /// exception. The body of the gateway's reply is never read.
        /// </summary>
        [WebMethod(Description = "SendSMS")]
        public bool sendSMS(string SupplierMobile, string SMSText, string ShipCode,string shipperLinerName)
        {
            try
            {
                bool bStatus = false; 
               System.Text.StringBuilder sb = new System.Text.StringBuilder();
                // Adding web URL with the required parameters
               
                sb.Append("http://bhashsms.com/api/sendmsg.php?user=SMS_USER&pass=SMS_PASSWORD&sender=SMS_SENDER&phone=");
                sb.Append(SupplierMobile);
                // Only the fixed wording is encoded; the caller's values are appended as they are,
                // so they must already be URL-safe. Example: ShipCode 12, shipperLinerName AB and
                // SMSText 500 give text=DEAR%20CUSTOMER,%20INVOICE%20NO-%20DESK/12-AB%20SENT...
                // followed by the due amount 500.
                sb.Append("&text=DEAR%20CUSTOMER,%20INVOICE%20NO-%20DESK/" + ShipCode + "-" + shipperLinerName + "%20SENT%20TO%20YOUR%20MAIL%20ID." +"DUE%20AMOUNT%20RS. " + SMSText + "&priority=ndnd&stype=normal");
                string adms = sb.ToString();
                System.Net.WebRequest req = System.Net.WebRequest.Create(sb.ToString());
                // GetResponse throws on HTTP error statuses, which leads to the catch and a false
                // result. Closing the response frees the underlying connection.
                req.GetResponse().Close();
                return true; 
            }
            catch (Exception)
            {
                return false; 
            }
        }
        #endregion
        #region Dataset From Query
        /// <summary>
        /// Runs the caller's SQL text on the shared connection and returns the DataSet itself
        /// rather than XML. Any exception is absorbed, and the shared DS is returned empty or
        /// partly filled.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public DataSet ReturnDatasetFromQuery(string StrQry)
        {
            this.DS = new DataSet();
            try
            {                                                
                this.MakeConnect();
                // This adapter overload takes the command text and the already opened SqlCon, so
                // Fill uses the open connection as it is.
                this.SqlDataAdap = new SqlDataAdapter(StrQry, SqlCon);
                this.SqlDataAdap.Fill(DS);
            }
            catch (System.Exception )
            {
                this.DisposeConnect();
                StrQry = "";
            }
            this.DisposeConnect();
            StrQry = "";
            return this.DS;
        }
        #endregion
        #region TravelSourceSave
        /// <summary>
        /// Saves one travel destination from the first row of the header table in the incoming XML.
        /// Inside one transaction it first writes a delete-history row when OpType is the delete
        /// constant. It then calls Travel_DestinationMaster_SAVE, with OpType deciding whether the
        /// created or the modified audit pair is sent. Returns the generated LocationID for New and
        /// the incoming ID otherwise. On a SqlException it rolls back and returns the message,
        /// which callers can tell apart from an ID only because it is not numeric.
        /// </summary>
        [WebMethod(Description = "TravelSource Saves")]
        public string TravelSourceSaves(XmlDocument xmlDoc)
        {
            SqlCommand SqlComm = null;
            SqlParameter Sparam = new SqlParameter();
            DataSet DS = new DataSet();
            Int64 LocationId = 0;
            // Deserialization runs before the try, so malformed input throws out of the method
            // before any connection opens.
            DS = XMLDeSerializer.ConvertToDataSet(xmlDoc);

            try
            {
                this.MakeConnect();
                // The transaction is stored in the shared field because DeleteHistorySave reads
                // sqlTran rather than taking it as an argument.
                sqlTran = SqlCon.BeginTransaction();
                if (DS.Tables.Count != 0)
                {
                    // Only row 0 is used, and extra rows are ignored. If the named table is absent
                    // or empty, the exception is not a SqlException and passes to the caller,
                    // while finally still releases the connection.
                    DataRow dr = DS.Tables[TravelDestinationMasters.TableName].Rows[0];
                    // A delete still continues to the save procedure below, which receives OpType.
                    // The history row is written first, in the same transaction.
                    if (dr["OpType"].ToString() == OpTypeConstants.Delete)
                    {
                        DeleteHistoryList deleteHistoryList = new DeleteHistoryList();
                        deleteHistoryList.TransactionId = System.Convert.ToInt64(dr[TravelDestinationMasters.LocationID]);
                        deleteHistoryList.TypeId = Convert.ToInt64(InformationSetType.TravelLocation);
                        deleteHistoryList.Deletedby = System.Convert.ToInt64(dr[TravelDestinationMasters.ModifiedBy]);
                        DeleteHistorySave(deleteHistoryList);
                    }
                    SqlComm = new SqlCommand();
                    Sparam = new SqlParameter();
                    SqlComm.Connection = SqlCon;
                    SqlComm.CommandText = "Travel_DestinationMaster_SAVE";
                    SqlComm.CommandType = CommandType.StoredProcedure;
                    SqlComm.Transaction = sqlTran;
                    // LocationCode must parse as an integer: "105" becomes 105, while an empty
                    // string throws FormatException.
                    Sparam = SqlComm.Parameters.Add("@LocationCode", System.Convert.ToInt64(dr[TravelDestinationMasters.LocationCode].ToString()));
                    Sparam = SqlComm.Parameters.Add("@LocationName", dr[TravelDestinationMasters.LocationName].ToString());
                    Sparam = SqlComm.Parameters.Add("@Active", System.Convert.ToInt64(dr[TravelDestinationMasters.Active]));
                    // Any OpType other than New, including the delete constant, sends ModifiedBy
                    // and ModifiedDate instead of the created pair.
                    if (dr[TravelDestinationMasters.OpType].ToString() == "New")
                    {
                        Sparam = SqlComm.Parameters.Add("@CreatedBy", dr[TravelDestinationMasters.CreatedBy].ToString());
                        Sparam = SqlComm.Parameters.Add("@CreatedDate", dr[TravelDestinationMasters.CreatedDate].ToString());
                    }
                    else
                    {
                        Sparam = SqlComm.Parameters.Add("@ModifiedBy", dr[TravelDestinationMasters.ModifiedBy].ToString());
                        Sparam = SqlComm.Parameters.Add("@ModifiedDate", dr[TravelDestinationMasters.ModifiedDate].ToString());
                    }
                    Sparam = SqlComm.Parameters.Add("@Financialyear", dr[TravelDestinationMasters.Financialyear].ToString());
                    Sparam = SqlComm.Parameters.Add("@CountryID", dr[TravelDestinationMasters.CountryID].ToString());
                    Sparam = SqlComm.Parameters.Add("@Optype", dr[TravelDestinationMasters.OpType].ToString());
                    // LocationID goes both ways: InputOutput lets the procedure hand back the
                    // generated key for a new row. The DbType is set after Add to keep the
                    // parameter a 64-bit integer.
                    Sparam = SqlComm.Parameters.Add("@LocationID", System.Convert.ToInt64(dr[TravelDestinationMasters.LocationID]));
                    Sparam.Direction = ParameterDirection.InputOutput;
                    Sparam.DbType = DbType.Int64;
                    SqlComm.ExecuteNonQuery();

                    // For New the output value is used: an incoming 0 that the procedure replaces
                    // with 57 returns "57". Edits and deletes return the incoming ID unchanged.
                    if (dr[TravelDestinationMasters.OpType].ToString() == "New")
                    {
                        LocationId = System.Convert.ToInt64(Sparam.Value);
                    }
                    else
                    {
                        LocationId = System.Convert.ToInt64(dr[TravelDestinationMasters.LocationID]);
                    }
                }
                // Also reached when the DataSet has no tables; nothing is saved and the method
                // returns "0".
                sqlTran.Commit();
                return System.Convert.ToString(LocationId);
            }
            catch (SqlException ex)
            {
                if (sqlTran != null) sqlTran.Rollback();
                return ex.Message;
            }
            finally
            {
                // sqlTran is cleared because the field is shared. Other methods here attach
                // commands to it or roll it back, so a finished transaction must not stay there.
                Sparam = null; sqlTran = null;
                SqlComm = null;
                this.DisposeConnect();
            }
        }
        /// <summary>
        /// Writes an audit row through USPSaveDeleteHistory on the caller's open connection and
        /// transaction. It must therefore run after MakeConnect and BeginTransaction. Always
        /// returns null. A NullReferenceException is absorbed, but SQL errors reach the caller's
        /// catch and roll back the whole save.
        /// </summary>
        private string DeleteHistorySave(DeleteHistoryList deleteHistoryList)
        {
            SqlCommand SqlComm = null;
            SqlParameter Sparam = new SqlParameter();
            int intRow = 0;
            try
            {
                SqlComm = new SqlCommand();
                Sparam = new SqlParameter();
                SqlComm.Connection = SqlCon;
                SqlComm.CommandText = "USPSaveDeleteHistory";
                SqlComm.CommandType = CommandType.StoredProcedure;
                SqlComm.Transaction = sqlTran;
                Sparam = SqlComm.Parameters.Add("@TransactionId", deleteHistoryList.TransactionId);
                Sparam = SqlComm.Parameters.Add("@TypeId", deleteHistoryList.TypeId);
                Sparam = SqlComm.Parameters.Add("@Deletedby", deleteHistoryList.Deletedby);
                SqlDataAdap = new SqlDataAdapter(SqlComm);
                SqlComm.ExecuteNonQuery();
            }
            catch (NullReferenceException ex)
            {
            }
            return null;
        }
        #endregion
        #region TravelFlightSave
        /// <summary>
        /// Follows the same pattern as the location save for flight masters: a delete-history step,
        /// the choice of audit columns and an InputOutput key, here through
        /// Travel_FlightMaster_SAVE and FlightID. Returns the flight ID or a SqlException message.
        /// </summary>
        [WebMethod(Description = "TravelFlightMasterSave")]
        public string TravelFlightMasterSave(XmlDocument xmlDoc)
        {
            SqlCommand SqlComm = null;
            SqlParameter Sparam = new SqlParameter();
            DataSet DS = new DataSet();
            Int64 FlightId = 0;
            // As with locations, deserialization runs outside the try, so bad XML throws before
            // any connection opens.
            DS = XMLDeSerializer.ConvertToDataSet(xmlDoc);

            try
            {
                this.MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                if (DS.Tables.Count != 0)
                {
                    DataRow dr = DS.Tables[TravelFlightMasters.TableName].Rows[0];
                    if (dr["OpType"].ToString() == OpTypeConstants.Delete)
                    {
                        DeleteHistoryList deleteHistoryList = new DeleteHistoryList();
                        deleteHistoryList.TransactionId = System.Convert.ToInt64(dr[TravelFlightMasters.FlightID]);
                        deleteHistoryList.TypeId = Convert.ToInt64(InformationSetType.TravelFlight);
                        deleteHistoryList.Deletedby = System.Convert.ToInt64(dr[TravelFlightMasters.ModifiedBy]);
                        DeleteHistorySave(deleteHistoryList);
                    }
                    SqlComm = new SqlCommand();
                    Sparam = new SqlParameter();
                    SqlComm.Connection = SqlCon;
                    SqlComm.CommandText = "Travel_FlightMaster_SAVE";
                    SqlComm.CommandType = CommandType.StoredProcedure;
                    SqlComm.Transaction = sqlTran;
                    // Unlike LocationCode, FlightCode and FlightNo are passed as strings without
                    // numeric parsing.
                    Sparam = SqlComm.Parameters.Add("@FlightCode", dr[TravelFlightMasters.FlightCode].ToString());
                    Sparam = SqlComm.Parameters.Add("@FlightNo", dr[TravelFlightMasters.FlightNo].ToString());
                    Sparam = SqlComm.Parameters.Add("@Airliner", dr[TravelFlightMasters.Airliner].ToString());
                    Sparam = SqlComm.Parameters.Add("@Active", System.Convert.ToInt64(dr[TravelFlightMasters.Active]));
                    if (dr[TravelFlightMasters.OpType].ToString() == "New")
                    {
                        Sparam = SqlComm.Parameters.Add("@CreatedBy", dr[TravelFlightMasters.CreatedBy].ToString());
                        Sparam = SqlComm.Parameters.Add("@CreatedDate", dr[TravelFlightMasters.CreatedDate].ToString());
                    }
                    else
                    {
                        Sparam = SqlComm.Parameters.Add("@ModifiedBy", dr[TravelFlightMasters.ModifiedBy].ToString());
                        Sparam = SqlComm.Parameters.Add("@ModifiedDate", dr[TravelFlightMasters.ModifiedDate].ToString());
                    }
                    Sparam = SqlComm.Parameters.Add("@Financialyear", dr[TravelFlightMasters.Financialyear].ToString());                    
                    Sparam = SqlComm.Parameters.Add("@Optype", dr[TravelFlightMasters.OpType].ToString());
                    // For New the procedure's output replaces the incoming value. For other
                    // operations the incoming FlightID is returned as it stands.
                    Sparam = SqlComm.Parameters.Add("@FlightID", System.Convert.ToInt64(dr[TravelFlightMasters.FlightID]));
                    Sparam.Direction = ParameterDirection.InputOutput;
                    Sparam.DbType = DbType.Int64;
                    SqlComm.ExecuteNonQuery();

                    if (dr[TravelFlightMasters.OpType].ToString() == "New")
                    {
                        FlightId = System.Convert.ToInt64(Sparam.Value);
                    }
                    else
                    {
                        FlightId = System.Convert.ToInt64(dr[TravelFlightMasters.FlightID]);
                    }
                }
                // Reached even with no tables, in which case "0" is returned and nothing is
                // written.
                sqlTran.Commit();
                return System.Convert.ToString(FlightId);
            }
            catch (SqlException ex)
            {
                if (sqlTran != null) sqlTran.Rollback();
                return ex.Message;
            }
            finally
            {
                // The shared transaction field is reset so later calls in this class cannot pick
                // up a completed transaction.
                Sparam = null; sqlTran = null;
                SqlComm = null;
                this.DisposeConnect();
            }           
        }
        #endregion

        #region TravelBooking
        /// <summary>
        /// Saves a booking header and its passenger lines in one transaction. The header row goes
        /// through Travel_Booking_SAVE, which yields BookingID. Each row of the detail table is
        /// then saved with USP_TravelBookDetailSave against that ID, so a SQL failure on any
        /// passenger line rolls back the header as well.
        /// </summary>
        [WebMethod(Description = "TravelBookingSave")]
        public string TravelBookingSave(XmlDocument xmlDoc)
        {
            SqlCommand SqlComm = null;
            SqlParameter Sparam = new SqlParameter();
            DataSet DS = new DataSet();
            int j = 0;
            Int64 BookingId = 0;
            DS = XMLDeSerializer.ConvertToDataSet(xmlDoc);

            try
            {
                this.MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                if (DS.Tables.Count != 0)
                {
                    // The header table must exist and hold at least one row; only row 0 is read.
                    DataRow dr = DS.Tables[TravelBookings.TableName].Rows[0];
                    if (dr["OpType"].ToString() == OpTypeConstants.Delete)
                    {
                        DeleteHistoryList deleteHistoryList = new DeleteHistoryList();
                        deleteHistoryList.TransactionId = System.Convert.ToInt64(dr[TravelBookings.BookingID]);
                        deleteHistoryList.TypeId = Convert.ToInt64(InformationSetType.TravelBooking);
                        deleteHistoryList.Deletedby = System.Convert.ToInt64(dr[TravelBookings.ModifiedBy]);
                        DeleteHistorySave(deleteHistoryList);
                    }
                    SqlComm = new SqlCommand();
                    Sparam = new SqlParameter();
                    SqlComm.Connection = SqlCon;
                    SqlComm.CommandText = "Travel_Booking_SAVE";
                    SqlComm.CommandType = CommandType.StoredProcedure;
                    SqlComm.Transaction = sqlTran;
                    Sparam = SqlComm.Parameters.Add("@BookingNo", dr[TravelBookings.BookingNo].ToString());
                    Sparam = SqlComm.Parameters.Add("@BookingDate", dr[TravelBookings.BookingDate].ToString());
                    // Every numeric header column must hold a value that converts to a number.
                    // DBNull and empty text both throw, and because these are not SqlExceptions
                    // they leave the method without the rollback in the catch.
                    Sparam = SqlComm.Parameters.Add("@TravelType", System.Convert.ToInt64(dr[TravelBookings.TravelType].ToString()));
                    Sparam = SqlComm.Parameters.Add("@SourceID", System.Convert.ToInt64(dr[TravelBookings.SourceID]));
                    Sparam = SqlComm.Parameters.Add("@DestinationID", System.Convert.ToInt64(dr[TravelBookings.DestinationID].ToString()));
                    Sparam = SqlComm.Parameters.Add("@PNRNo", dr[TravelBookings.PNRNo].ToString());
                    Sparam = SqlComm.Parameters.Add("@DateofJourney", dr[TravelBookings.DateofJourney].ToString());
                    Sparam = SqlComm.Parameters.Add("@FlightID", System.Convert.ToInt64(dr[TravelBookings.FlightID]));
                    Sparam = SqlComm.Parameters.Add("@Class", System.Convert.ToInt64(dr[TravelBookings.Class].ToString()));
                    Sparam = SqlComm.Parameters.Add("@Remarks", dr[TravelBookings.Remarks].ToString());
                    Sparam = SqlComm.Parameters.Add("@BookedBy", dr[TravelBookings.BookedBy].ToString());
                    // The customer key is read from the CustomerName column, so that column must
                    // carry a numeric ID: "42" becomes 42.
                    Sparam = SqlComm.Parameters.Add("@CustomerId", System.Convert.ToInt64(dr[TravelBookings.CustomerName].ToString()));
                    Sparam = SqlComm.Parameters.Add("@Address", dr[TravelBookings.Address].ToString());
                    Sparam = SqlComm.Parameters.Add("@City", dr[TravelBookings.City].ToString());
                    Sparam = SqlComm.Parameters.Add("@ContactNo", dr[TravelBookings.ContactNO].ToString());
                    Sparam = SqlComm.Parameters.Add("@PaymentType", System.Convert.ToInt64(dr[TravelBookings.PaymentType]));
                    Sparam = SqlComm.Parameters.Add("@PaymentMode", System.Convert.ToInt64(dr[TravelBookings.PaymentMode]));
                    Sparam = SqlComm.Parameters.Add("@AirlineFare", System.Convert.ToDouble(dr[TravelBookings.AirlineFare]));
                    if (dr[TravelBookings.OpType].ToString() == "New")
                    {
                        Sparam = SqlComm.Parameters.Add("@CreatedBy", dr[TravelBookings.CreatedBy].ToString());
                        Sparam = SqlComm.Parameters.Add("@CreatedDate", dr[TravelBookings.CreatedDate].ToString());
                    }
                    else
                    {
                        Sparam = SqlComm.Parameters.Add("@ModifiedBy", dr[TravelBookings.ModifiedBy].ToString());
                        Sparam = SqlComm.Parameters.Add("@ModifiedDate", dr[TravelBookings.ModifiedDate].ToString());
                    }
                    Sparam = SqlComm.Parameters.Add("@FinancialYear", dr[TravelBookings.FinancialYear].ToString());
                    Sparam = SqlComm.Parameters.Add("@SenderEmail", dr[TravelBookings.SenderEmail].ToString());
                    Sparam = SqlComm.Parameters.Add("@Optype", dr[TravelBookings.OpType].ToString());                    
                    Sparam = SqlComm.Parameters.Add("@TotalAmount", System.Convert.ToDouble(dr[TravelBookings.TotalAmount].ToString()));
                    Sparam = SqlComm.Parameters.Add("@Bank", dr[TravelBookings.Bank].ToString());

                    Sparam = SqlComm.Parameters.Add("@CompanyId", System.Convert.ToInt64(dr[TravelBookings.CompanyId]));
                    Sparam = SqlComm.Parameters.Add("@BranchId", System.Convert.ToInt64(dr[TravelBookings.BranchId]));

                    Sparam = SqlComm.Parameters.Add("@AgentId", System.Convert.ToInt64(dr[TravelBookings.AgentId]));
                    Sparam = SqlComm.Parameters.Add("@RetSourceId", System.Convert.ToInt64(dr[TravelBookings.RetSourceId]));
                    Sparam = SqlComm.Parameters.Add("@RetDestinationId", System.Convert.ToInt64(dr[TravelBookings.RetDestinationId]));
                    Sparam = SqlComm.Parameters.Add("@RetDate", System.Convert.ToString(dr[TravelBookings.RetDate]));
                    Sparam = SqlComm.Parameters.Add("@ReturnJourney", System.Convert.ToString(dr[TravelBookings.ReturnJourney]));
                    // The Close column feeds @OutStadingClose as a string.
                    Sparam = SqlComm.Parameters.Add("@OutStadingClose", System.Convert.ToString(dr[TravelBookings.Close]));

                    Sparam = SqlComm.Parameters.Add("@TBAddress2", dr[TravelBookings.Address2].ToString());
                    Sparam = SqlComm.Parameters.Add("@TBAddress3", dr[TravelBookings.Address3].ToString());
                    Sparam = SqlComm.Parameters.Add("@TBstateId", System.Convert.ToInt64(dr[TravelBookings.StateId]));
                    Sparam = SqlComm.Parameters.Add("@TBCountryId", System.Convert.ToInt64(dr[TravelBookings.CountryId]));
                    // The Pincode column is sent as @TBAreacode.
                    Sparam = SqlComm.Parameters.Add("@TBAreacode", dr[TravelBookings.Pincode].ToString());

                    Sparam = SqlComm.Parameters.Add("@RetFlightID", System.Convert.ToInt64(dr[TravelBookings.RetFlightID]));

                    // BookingID is InputOutput so a New booking receives its generated key, which
                    // the detail rows below depend on.
                    Sparam = SqlComm.Parameters.Add("@BookingID", System.Convert.ToInt64(dr[TravelBookings.BookingID]));
                    Sparam.Direction = ParameterDirection.InputOutput;
                    Sparam.DbType = DbType.Int64;
                    SqlComm.ExecuteNonQuery();

                    if (dr[TravelBookings.OpType].ToString() == "New")
                    {
                        BookingId = System.Convert.ToInt64(Sparam.Value);
                    }
                    else
                    {
                        BookingId = System.Convert.ToInt64(dr[TravelBookings.BookingID]);
                    }

                    // The detail table is optional. If it is absent, DS.Tables returns null and
                    // the resulting NullReferenceException is absorbed, so a booking with only a
                    // header still commits.
                    try
                    {
                        if (DS.Tables[TravelBookings.DtlTableName].Rows.Count != 0)
                        {
                            DataTable dtGrd_Details = DS.Tables[TravelBookings.DtlTableName];
                            // Each passenger gets its own command on the same connection and
                            // transaction, and every row uses the BookingId resolved above. For
                            // example, a New booking returned as 310 gives each line @BookingId
                            // 310.
                            for (j = 0; j < dtGrd_Details.Rows.Count; j++)
                            {
                                SqlComm = new SqlCommand();
                                Sparam = new SqlParameter();
                                SqlComm.Connection = SqlCon;
                                SqlComm.CommandText = "USP_TravelBookDetailSave";
                                SqlComm.CommandType = CommandType.StoredProcedure;
                                SqlComm.Transaction = sqlTran;

                                Sparam = SqlComm.Parameters.Add("@PassengerName", dtGrd_Details.Rows[j][TravelBookings.PassengerName].ToString());
                                // These values are passed without conversion, so their SQL type
                                // follows whatever object the cell holds.
                                Sparam = SqlComm.Parameters.Add("@PNRNO", dtGrd_Details.Rows[j][TravelBookings.PNRNodtl]);
                                Sparam = SqlComm.Parameters.Add("@idcardproof", dtGrd_Details.Rows[j][TravelBookings.idcardproof]);
                                Sparam = SqlComm.Parameters.Add("@IDCardNo", dtGrd_Details.Rows[j][TravelBookings.IdCardNo]);
                                Sparam = SqlComm.Parameters.Add("@AirlineFare", System.Convert.ToDouble(dtGrd_Details.Rows[j][TravelBookings.AirlineFare1]));
                                Sparam = SqlComm.Parameters.Add("@TCommision", System.Convert.ToDouble(dtGrd_Details.Rows[j][TravelBookings.Commission1]));
                                Sparam = SqlComm.Parameters.Add("@TotalAmount", System.Convert.ToDouble(dtGrd_Details.Rows[j][TravelBookings.TotalAmount1]));
                                Sparam = SqlComm.Parameters.Add("@Gender", dtGrd_Details.Rows[j][TravelBookings.Gender]);
                                // Each line carries its own OpType, separate from the header's.
                                Sparam = SqlComm.Parameters.Add("@OpType", dtGrd_Details.Rows[j][TravelBookings.OpType1].ToString());
                                Sparam = SqlComm.Parameters.Add("@BookingId", BookingId);
                                SqlComm.ExecuteNonQuery();
                            }
                        }
                    }
                    catch (NullReferenceException ex)
                    {

                    }
                }
                // Commits the header and all passenger lines together; the booking ID is returned
                // only after this succeeds.
                sqlTran.Commit();
                return System.Convert.ToString(BookingId);
            }
            catch (SqlException ex)
            {
                if (sqlTran != null) sqlTran.Rollback();
                return ex.Message;
            }
            finally
            {
                // Resetting the shared sqlTran keeps this finished transaction from being attached
                // to, or rolled back by, later calls.
                Sparam = null; sqlTran = null;
                SqlComm = null;
                this.DisposeConnect();
            }
        }
        #endregion
    }
}
