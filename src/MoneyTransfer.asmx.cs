/*
 * Exposes web methods that each take an XML document, convert it to a DataSet, and hand the first
 * row of one named table to a single stored procedure inside a database transaction. Every save
 * method follows the same sequence: open the shared connection, begin a transaction, optionally
 * log a deletion through DeleteHistorySave, bind the row's columns as parameters, execute, commit,
 * then close the connection in a finally block. The connection and transaction live in instance
 * fields so that DeleteHistorySave can enlist in the caller's transaction, which means that helper
 * only works while a save method has both open. Each method returns the affected record's id as a
 * string, or, after a rollback, the SqlException message text.
 */
using System;
using System.Web;
using System.Web.Services;

using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using CALLAVEL.TARGET.BS.WebService;
using ASK.TIMMS.CONSTANTS;





namespace CALLAVEL.TARGET.BS.WebService
{
    /// <summary>
    /// Web service whose public fields carry the connection and transaction for the call in
    /// progress; they are meaningful only between MakeConnect and DisposeConnect within one web
    /// method, and DeleteHistorySave depends on them being set.
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class MoneyTransfer : System.Web.Services.WebService
    {

        /// <summary>
        /// Created by MakeConnect and set back to null by DisposeConnect; every command in this
        /// class, including the delete-history insert, runs on this one connection.
        /// </summary>
        public SqlConnection SqlCon;
        public SqlCommand SqlCmd;
        public DataSet DS;
        public SqlDataAdapter SqlDataAdap;
        /// <summary>
        /// Begun right after MakeConnect in each save method and assigned to every command, so the
        /// record save and any delete-history row commit or roll back together; each finally block
        /// resets it to null.
        /// </summary>
        public SqlTransaction sqlTran;

        /// <summary>
        /// Returns a constant string without opening a connection or reading any input.
        /// </summary>
        [WebMethod]
        public string HelloWorld()
        {
            return "Hello World";
        }

        /// <summary>
        /// Builds the connection from the ConnectionString app setting and opens it at once, so a
        /// bad setting or an unreachable server fails here. Each save method calls this before
        /// BeginTransaction, and DeleteHistorySave relies on it having run.
        /// </summary>
        public void MakeConnect()//Making SQL Connection
        {
            SqlCon = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["ConnectionString"]);
            SqlCon.Open();
        }
        /// <summary>
        /// Closes the shared connection and drops the reference; any exception, such as the
        /// NullReferenceException raised when SqlCon is null because MakeConnect failed, is caught
        /// and ignored, so the finally blocks that call this do not throw from here.
        /// </summary>
        public void DisposeConnect()//Disposing SQL Connection
        {
            try
            {
                SqlCon.Close();
                SqlCon = null;
            }
            catch (Exception ex)
            {
            }
        }


        #region MoneyTransferBankMaster
        /// <summary>Save Bank Master</summary>
        /// <param name="xmlDoc" >XML</param>
        /// <returns>String</returns>
        [WebMethod(Description = "MoneyTransferBankMaster")]
        public string MoneyTransferBankMasterSave(System.Xml.XmlDocument xmlDoc)
        {
            System.Data.SqlClient.SqlCommand SqlCmdTmp = null;  //Declare sqlcommand
            SqlParameter prm = new SqlParameter();              //Declare SQL Parameter
            DataSet dsInfo = new DataSet();
            // Stays 0 unless the table is present, so an XML document that yields no tables
            // returns the string "0".
            long lngBankID = 0;

            // Runs before the try block, so a failure in the conversion reaches the caller
            // directly, before any connection is opened.
            dsInfo = CALLAVEL.TARGET.BS.WebService.XMLDeSerializer.ConvertToDataSet(xmlDoc);

            try
            {
                // The transaction must exist before DeleteHistorySave runs, because that helper
                // reads SqlCon and sqlTran from the fields rather than taking them as arguments.
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();//adding
                // With no tables, no command runs; the empty transaction is committed and "0" is
                // returned.
                if (dsInfo.Tables.Count != 0)
                {
                    // Only the first row of the named table is used and any further rows are
                    // ignored. A missing table makes Tables[...] return null, and an empty one
                    // makes Rows[0] throw; neither is a SqlException, so it propagates out after
                    // finally closes the connection.
                    DataRow RowHead = dsInfo.Tables[MoneyTransferBankMaster.TableName].Rows[0];
                    // Deletes are logged before the save procedure runs and inside the same
                    // transaction, so an error in the procedure also rolls back the history row.
                    if (RowHead["OpType"].ToString() == OpTypeConstants.Delete)
                    {
                        DeleteHistoryList delHis = new DeleteHistoryList();
                        // BankID and ModifiedBy must convert to Int64; DBNull or non-numeric text
                        // throws before any history is written.
                        delHis.TransactionId = Convert.ToInt64(RowHead[MoneyTransferBankMaster.BankID]);
                        delHis.TypeId = 25;  // Money transfer Bank master type id in DeleteHistoryDetail table
                        delHis.Deletedby = Convert.ToInt64(RowHead[MoneyTransferBankMaster.ModifiedBy]);
                        DeleteHistorySave(delHis);
                    }
                    SqlCmdTmp = new System.Data.SqlClient.SqlCommand();  //Initialize sqlcommand
                    prm = new System.Data.SqlClient.SqlParameter();  //Initialize parameter

                    SqlCmdTmp.Connection = SqlCon;
                    SqlCmdTmp.CommandText = "MoneyTransferBankMaster_SAVE";//Stored Procedure Name
                    SqlCmdTmp.CommandType = CommandType.StoredProcedure;
                    // SqlClient requires a command on a connection with a pending local
                    // transaction to carry that transaction, otherwise ExecuteNonQuery throws
                    // InvalidOperationException.
                    SqlCmdTmp.Transaction = sqlTran;//adding

                    // Parameters.Add(name, value) infers the SQL type from the value, so text
                    // columns go as strings and numeric ones are converted first; a DBNull cell
                    // becomes an empty string through ToString.
                    prm = SqlCmdTmp.Parameters.Add("@BankCode", RowHead[MoneyTransferBankMaster.BankCode].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@BankName", RowHead[MoneyTransferBankMaster.BankName].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@Branch", RowHead[MoneyTransferBankMaster.Branch].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@IFSCCode", RowHead[MoneyTransferBankMaster.IFSCCode].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@Address", RowHead[MoneyTransferBankMaster.Address].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@City", RowHead[MoneyTransferBankMaster.City].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@ContactNo", RowHead[MoneyTransferBankMaster.ContactNo].ToString());
                    // Active must hold numeric text because it is converted to Int64 before
                    // binding; for example "1" binds as 1.
                    prm = SqlCmdTmp.Parameters.Add("@Active", Convert.ToInt64(RowHead[MoneyTransferBankMaster.Active]));


                    // Only the exact text "New" selects the creation audit pair. Every other
                    // OpType, delete included, sends the modification pair, so the procedure
                    // receives one pair or the other and never both.
                    if (RowHead[MoneyTransferBankMaster.OpType].ToString() == "New")
                    {
                        prm = SqlCmdTmp.Parameters.Add("@CreatedBy", RowHead[MoneyTransferBankMaster.CreatedBy].ToString());
                        prm = SqlCmdTmp.Parameters.Add("@CreatedDate", RowHead[MoneyTransferBankMaster.CreatedDate].ToString());
                    }
                    else
                    {
                        prm = SqlCmdTmp.Parameters.Add("@ModifiedBy", RowHead[MoneyTransferBankMaster.ModifiedBy].ToString());
                        prm = SqlCmdTmp.Parameters.Add("@ModifiedDate", RowHead[MoneyTransferBankMaster.ModifiedDate].ToString());
                    }

                    prm = SqlCmdTmp.Parameters.Add("@Financialyear", RowHead[MoneyTransferBankMaster.Financialyear].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@Optype", RowHead[MoneyTransferBankMaster.OpType].ToString());
                    // Because the id parameter is added last, prm refers to it, and the Direction
                    // and DbType set on the next two lines apply to this parameter alone.
                    prm = SqlCmdTmp.Parameters.Add("@BankID", Convert.ToInt64(RowHead[MoneyTransferBankMaster.BankID]));
                    // InputOutput lets the procedure receive the existing id for edits and deletes
                    // and also write back the id it assigns for a new row.
                    prm.Direction = ParameterDirection.InputOutput;
                    prm.DbType = DbType.Int64;
                    // Any SQL error here jumps to the catch, which rolls back both the save and
                    // any delete-history row written above.
                    SqlCmdTmp.ExecuteNonQuery();

                    // For "New" the value the procedure wrote into @BankID is read back, so an
                    // input of 0 with an assigned id of 57 returns "57". Otherwise the id sent in
                    // is echoed, so editing bank 12 returns "12" whatever the procedure did.
                    if (RowHead[MoneyTransferBankMaster.OpType].ToString() == "New")
                    {
                        lngBankID = Convert.ToInt64(prm.Value);
                    }
                    else
                    {
                        lngBankID = Convert.ToInt64(RowHead[MoneyTransferBankMaster.BankID]);
                    }
                }
                // The commit happens only after the procedure has succeeded, and the id string is
                // built after it.
                sqlTran.Commit();//adding
                //returning Bank ID
                return Convert.ToString(lngBankID);
            }
            catch (SqlException ex)
            {
                // sqlTran is null when MakeConnect itself raised the SqlException, because the
                // previous call's finally cleared the field. The error message is returned in
                // place of an id, so callers get either the id's digits or the message text.
                if (sqlTran != null) sqlTran.Rollback();
                return ex.Message;
            }
            finally
            {
                prm = null;//Making Parameter to Null
                // Clearing the field keeps a later call's catch from rolling back a transaction
                // that has already finished.
                sqlTran = null;
                SqlCmdTmp = null;//Making sqlCommand to Null

                // Runs on every path, success or failure, so no call leaves the connection open.
                DisposeConnect();

            }
        }
        #endregion

        #region MoneyTransferSourceCompanyMaster
        /// <summary>Save Company Master</summary>
        /// <param name="xmlDoc" >XML</param>
        /// <returns>String</returns>
        [WebMethod(Description = "MoneyTransferSourceCompanyMaster")]
        public string MoneyTransferSourceCompanyMasterSave(System.Xml.XmlDocument xmlDoc)
        {
            System.Data.SqlClient.SqlCommand SqlCmdTmp = null;  //Declare sqlcommand
            SqlParameter prm = new SqlParameter();              //Declare SQL Parameter
            DataSet dsInfo = new DataSet();
            // Remains 0 when the DataSet has no tables, and that 0 is what gets returned.
            long lngCompanyID = 0;

            dsInfo = CALLAVEL.TARGET.BS.WebService.XMLDeSerializer.ConvertToDataSet(xmlDoc);

            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();//adding
                if (dsInfo.Tables.Count != 0)
                {
                    // Reads the first row of the source company table; the delete check below
                    // looks the column up by the literal name OpType.
                    DataRow RowHead = dsInfo.Tables[MoneyTransferSourceCompanyMaster.TableName].Rows[0];
                    if (RowHead["OpType"].ToString() == OpTypeConstants.Delete)
                    {
                        DeleteHistoryList delHis = new DeleteHistoryList();
                        // A delete first records CompanyID and ModifiedBy in the delete history
                        // within the open transaction; both must be numeric or the conversion
                        // throws.
                        delHis.TransactionId = Convert.ToInt64(RowHead[MoneyTransferSourceCompanyMaster.CompanyID]);
                        delHis.TypeId = 26;  // Money transfer source company master type id in DeleteHistoryDetail table
                        delHis.Deletedby = Convert.ToInt64(RowHead[MoneyTransferSourceCompanyMaster.ModifiedBy]);
                        DeleteHistorySave(delHis);
                    }
                    SqlCmdTmp = new System.Data.SqlClient.SqlCommand();  //Initialize sqlcommand
                    prm = new System.Data.SqlClient.SqlParameter();  //Initialize parameter

                    SqlCmdTmp.Connection = SqlCon;
                    SqlCmdTmp.CommandText = "MoneyTransferSourceCompanyMaster_SAVE";//Stored Procedure Name
                    SqlCmdTmp.CommandType = CommandType.StoredProcedure;
                    // Binding the open transaction is required here, just as in the bank master
                    // save.
                    SqlCmdTmp.Transaction = sqlTran;//adding

                    prm = SqlCmdTmp.Parameters.Add("@CompanyCode", RowHead[MoneyTransferSourceCompanyMaster.CompanyCode].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@CompanyName", RowHead[MoneyTransferSourceCompanyMaster.CompanyName].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@Address", RowHead[MoneyTransferSourceCompanyMaster.Address].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@City", RowHead[MoneyTransferSourceCompanyMaster.City].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@ContactNo", RowHead[MoneyTransferSourceCompanyMaster.ContactNo].ToString());
                    // Active is converted to Int64 before binding, so it must arrive as numeric
                    // text.
                    prm = SqlCmdTmp.Parameters.Add("@Active", Convert.ToInt64(RowHead[MoneyTransferSourceCompanyMaster.Active]));

                    // "New" binds CreatedBy and CreatedDate; any other OpType binds ModifiedBy and
                    // ModifiedDate instead.
                    if (RowHead[MoneyTransferSourceCompanyMaster.OpType].ToString() == "New")
                    {
                        prm = SqlCmdTmp.Parameters.Add("@CreatedBy", RowHead[MoneyTransferSourceCompanyMaster.CreatedBy].ToString());
                        prm = SqlCmdTmp.Parameters.Add("@CreatedDate", RowHead[MoneyTransferSourceCompanyMaster.CreatedDate].ToString());
                    }
                    else
                    {
                        prm = SqlCmdTmp.Parameters.Add("@ModifiedBy", RowHead[MoneyTransferSourceCompanyMaster.ModifiedBy].ToString());
                        prm = SqlCmdTmp.Parameters.Add("@ModifiedDate", RowHead[MoneyTransferSourceCompanyMaster.ModifiedDate].ToString());
                    }

                    prm = SqlCmdTmp.Parameters.Add("@Financialyear", RowHead[MoneyTransferSourceCompanyMaster.Financialyear].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@Optype", RowHead[MoneyTransferSourceCompanyMaster.OpType].ToString());
                    // @CompanyID is added last, so prm points at it when its direction is set to
                    // InputOutput and its type to Int64.
                    prm = SqlCmdTmp.Parameters.Add("@CompanyID", Convert.ToInt64(RowHead[MoneyTransferSourceCompanyMaster.CompanyID]));
                    prm.Direction = ParameterDirection.InputOutput;
                    prm.DbType = DbType.Int64;
                    SqlCmdTmp.ExecuteNonQuery();

                    // "New" returns the id produced by the procedure and other operations return
                    // the CompanyID from the row; for example an edit of company 8 returns "8".
                    if (RowHead[MoneyTransferSourceCompanyMaster.OpType].ToString() == "New")
                    {
                        lngCompanyID = Convert.ToInt64(prm.Value);
                    }
                    else
                    {
                        lngCompanyID = Convert.ToInt64(RowHead[MoneyTransferSourceCompanyMaster.CompanyID]);
                    }
                }
                sqlTran.Commit();//adding
                //returning Company ID
                return Convert.ToString(lngCompanyID);
            }
            catch (SqlException ex)
            {
                // Undoes the company save and any delete-history row; the SqlException message
                // becomes the return value.
                if (sqlTran != null) sqlTran.Rollback();
                return ex.Message;
            }
            finally
            {
                prm = null;//Making Parameter to Null
                sqlTran = null;
                SqlCmdTmp = null;//Making sqlCommand to Null

                // The connection is closed whether the commit or the rollback ran.
                DisposeConnect();

            }
        }
        #endregion

        #region MoneyTransferCustomerPaymentTransaction
        /// <summary>Save Customer Payment Transaction</summary>
        /// <param name="xmlDoc" >XML</param>
        /// <returns>String</returns>
        [WebMethod(Description = "MoneyTransferCustomerPaymentTransaction")]
        public string MoneyTransferCustomerPaymentTransactionSave(System.Xml.XmlDocument xmlDoc)
        {
            System.Data.SqlClient.SqlCommand SqlCmdTmp = null;  //Declare sqlcommand
            SqlParameter prm = new SqlParameter();              //Declare SQL Parameter
            DataSet dsInfo = new DataSet();
            long lngCustomerPayID = 0;

            dsInfo = CALLAVEL.TARGET.BS.WebService.XMLDeSerializer.ConvertToDataSet(xmlDoc);

            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();//adding
                if (dsInfo.Tables.Count != 0)
                {
                    // Only the first customer payment row is read, and its OpType decides both the
                    // delete logging and the audit pair.
                    DataRow RowHead = dsInfo.Tables[MoneyTransferCustomerPayment.TableName].Rows[0];
                    if (RowHead["OpType"].ToString() == OpTypeConstants.Delete)
                    {
                        DeleteHistoryList delHis = new DeleteHistoryList();
                        // The delete-history row is written before the payment procedure runs,
                        // using PaymentID and ModifiedBy, both of which must be numeric.
                        delHis.TransactionId = Convert.ToInt64(RowHead[MoneyTransferCustomerPayment.PaymentID]);
                        delHis.TypeId = 23;  // Money transfer Customerpayment type id in DeleteHistoryDetail table
                        delHis.Deletedby = Convert.ToInt64(RowHead[MoneyTransferCustomerPayment.ModifiedBy]);
                        DeleteHistorySave(delHis);
                    }
                    SqlCmdTmp = new System.Data.SqlClient.SqlCommand();  //Initialize sqlcommand
                    prm = new System.Data.SqlClient.SqlParameter();  //Initialize parameter

                    SqlCmdTmp.Connection = SqlCon;
                    SqlCmdTmp.CommandText = "MoneyTransferCustomerPayment_Transaction_SAVE";//Stored Procedure Name
                    SqlCmdTmp.CommandType = CommandType.StoredProcedure;
                    SqlCmdTmp.Transaction = sqlTran;//adding

                    prm = SqlCmdTmp.Parameters.Add("@PaymentNo", RowHead[MoneyTransferCustomerPayment.PaymentNo].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@PaymentDate", RowHead[MoneyTransferCustomerPayment.PaymentDate].ToString());
                    // SourceCompanyID, IDCardType, BranchID and CompanyID pass through ToString
                    // and then Convert.ToInt64, so an empty cell throws FormatException rather
                    // than a SqlException and leaves the method after finally closes the
                    // connection.
                    prm = SqlCmdTmp.Parameters.Add("@SourceCompanyID", Convert.ToInt64(RowHead[MoneyTransferCustomerPayment.SourceCompanyID].ToString()));
                    prm = SqlCmdTmp.Parameters.Add("@CustomerName", RowHead[MoneyTransferCustomerPayment.CustomerName].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@CustomerId", RowHead[MoneyTransferCustomerPayment.CustomerId].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@Address", RowHead[MoneyTransferCustomerPayment.Address].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@City", RowHead[MoneyTransferCustomerPayment.City].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@ContactNo", RowHead[MoneyTransferCustomerPayment.ContactNo].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@IDCardType", Convert.ToInt64(RowHead[MoneyTransferCustomerPayment.IDCardType].ToString()));
                    prm = SqlCmdTmp.Parameters.Add("@IDCardNo", RowHead[MoneyTransferCustomerPayment.IDCardNo].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@SecretCode", RowHead[MoneyTransferCustomerPayment.SecretCode].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@AmountPaid", Convert.ToDouble(RowHead[MoneyTransferCustomerPayment.AmountPaid].ToString()));
                    // AmttobePaid is bound through SimulateVal.Val, the only parameter in this
                    // method not handled by a Convert call or ToString.
                    prm = SqlCmdTmp.Parameters.Add("@AmttobePaid", SimulateVal.Val(RowHead[MoneyTransferCustomerPayment.AmttobePaid]));
                    prm = SqlCmdTmp.Parameters.Add("@OtherInfo", RowHead[MoneyTransferCustomerPayment.OtherInfo].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@Bank", RowHead[MoneyTransferCustomerPayment.Bank].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@PayMode", RowHead[MoneyTransferCustomerPayment.PayMode].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@BranchID", Convert.ToInt64(RowHead[MoneyTransferCustomerPayment.BranchID].ToString()));
                    prm = SqlCmdTmp.Parameters.Add("@CompanyID", Convert.ToInt64(RowHead[MoneyTransferCustomerPayment.CompanyID].ToString()));

                    // The exact text "New" selects CreatedBy and CreatedDate; anything else
                    // selects ModifiedBy and ModifiedDate.
                    if (RowHead[MoneyTransferCustomerPayment.OpType].ToString() == "New")
                    {
                        prm = SqlCmdTmp.Parameters.Add("@CreatedBy", RowHead[MoneyTransferCustomerPayment.CreatedBy].ToString());
                        prm = SqlCmdTmp.Parameters.Add("@CreatedDate", RowHead[MoneyTransferCustomerPayment.CreatedDate].ToString());
                    }
                    else
                    {
                        prm = SqlCmdTmp.Parameters.Add("@ModifiedBy", RowHead[MoneyTransferCustomerPayment.ModifiedBy].ToString());
                        prm = SqlCmdTmp.Parameters.Add("@ModifiedDate", RowHead[MoneyTransferCustomerPayment.ModifiedDate].ToString());
                    }

                    prm = SqlCmdTmp.Parameters.Add("@Financialyear", RowHead[MoneyTransferCustomerPayment.Financialyear].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@Optype", RowHead[MoneyTransferCustomerPayment.OpType].ToString());
                    // @PaymentID must stay the last parameter added so that the InputOutput
                    // direction and Int64 type land on it.
                    prm = SqlCmdTmp.Parameters.Add("@PaymentID", Convert.ToInt64(RowHead[MoneyTransferCustomerPayment.PaymentID]));
                    prm.Direction = ParameterDirection.InputOutput;
                    prm.DbType = DbType.Int64;
                    SqlCmdTmp.ExecuteNonQuery();

                    // For "New" the PaymentID assigned by the procedure comes back through the
                    // parameter; otherwise the incoming PaymentID is returned unchanged.
                    if (RowHead[MoneyTransferCustomerPayment.OpType].ToString() == "New")
                    {
                        lngCustomerPayID = Convert.ToInt64(prm.Value);
                    }
                    else
                    {
                        lngCustomerPayID = Convert.ToInt64(RowHead[MoneyTransferCustomerPayment.PaymentID]);
                    }
                }
                sqlTran.Commit();//adding
                //returning CustomerPayID ID
                return Convert.ToString(lngCustomerPayID);
            }
            catch (SqlException ex)
            {
                // Rolls back the payment together with any history row written for a delete, then
                // returns the message text.
                if (sqlTran != null) sqlTran.Rollback();
                return ex.Message;
            }
            finally
            {
                prm = null;//Making Parameter to Null
                sqlTran = null;
                SqlCmdTmp = null;//Making sqlCommand to Null

                DisposeConnect();

            }
        }
        #endregion

        #region MoneyTransferSenderBooking
        /// <summary>Save Sender Booking</summary>
        /// <param name="xmlDoc" >XML</param>
        /// <returns>String</returns>
        [WebMethod(Description = "MoneyTransferSenderBookingSave")]
        public string MoneyTransferSenderBookingSave(System.Xml.XmlDocument xmlDoc)
        {
            System.Data.SqlClient.SqlCommand SqlCmdTmp = null;  //Declare sqlcommand
            SqlParameter prm = new SqlParameter();              //Declare SQL Parameter
            DataSet dsInfo = new DataSet();
            long lngTransferID = 0;

            dsInfo = CALLAVEL.TARGET.BS.WebService.XMLDeSerializer.ConvertToDataSet(xmlDoc);

            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();//adding
                if (dsInfo.Tables.Count != 0)
                {
                    // Reads the first sender booking row; the delete check uses the literal column
                    // name OpType, while the later checks use the Optype constant.
                    DataRow RowHead = dsInfo.Tables[MoneyTransferSenderBooking.TableName].Rows[0];
                    if (RowHead["OpType"].ToString() == OpTypeConstants.Delete)
                    {
                        DeleteHistoryList delHis = new DeleteHistoryList();
                        // TransferId and ModifiedBy are logged to delete history before the
                        // booking procedure runs, in the same transaction.
                        delHis.TransactionId = Convert.ToInt64(RowHead[MoneyTransferSenderBooking.TransferId]);
                        delHis.TypeId = 24;  // Money transfer Sender type id in DeleteHistoryDetail table
                        delHis.Deletedby = Convert.ToInt64(RowHead[MoneyTransferSenderBooking.ModifiedBy]);
                        DeleteHistorySave(delHis);
                    }
                    SqlCmdTmp = new System.Data.SqlClient.SqlCommand();  //Initialize sqlcommand
                    prm = new System.Data.SqlClient.SqlParameter();  //Initialize parameter

                    SqlCmdTmp.Connection = SqlCon;
                    SqlCmdTmp.CommandText = "MoneyTransferSenderBookingSave";//Stored Procedure Name
                    SqlCmdTmp.CommandType = CommandType.StoredProcedure;
                    SqlCmdTmp.Transaction = sqlTran;//adding

                    // TransferNo, AgentId and CustomerId are converted to Int64 before binding,
                    // while CompanyId and BranchId further down go as strings, leaving their
                    // conversion to the procedure.
                    prm = SqlCmdTmp.Parameters.Add("@TransferNo", Convert.ToInt64(RowHead[MoneyTransferSenderBooking.TransferNo].ToString()));
                    prm = SqlCmdTmp.Parameters.Add("@TransferDate", RowHead[MoneyTransferSenderBooking.TransferDate].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@AgentId", Convert.ToInt64(RowHead[MoneyTransferSenderBooking.AgentId].ToString()));
                    prm = SqlCmdTmp.Parameters.Add("@CustomerId", Convert.ToInt64(RowHead[MoneyTransferSenderBooking.CustomerId].ToString()));
                    prm = SqlCmdTmp.Parameters.Add("@SecretCode", RowHead[MoneyTransferSenderBooking.SecretCode].ToString());
                    // BookedAmt, ServiceAmt and TotalAmt are each parsed on their own; TotalAmt is
                    // sent as it arrives, not computed from the other two.
                    prm = SqlCmdTmp.Parameters.Add("@BookedAmt", Convert.ToDouble(RowHead[MoneyTransferSenderBooking.BookedAmt].ToString()));
                    prm = SqlCmdTmp.Parameters.Add("@ServiceAmt", Convert.ToDouble(RowHead[MoneyTransferSenderBooking.ServiceAmt].ToString()));
                    prm = SqlCmdTmp.Parameters.Add("@TotalAmt", Convert.ToDouble(RowHead[MoneyTransferSenderBooking.TotalAmt].ToString()));
                    prm = SqlCmdTmp.Parameters.Add("@BName", RowHead[MoneyTransferSenderBooking.BName].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@BContactNo", RowHead[MoneyTransferSenderBooking.BContactNo].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@BAddress", RowHead[MoneyTransferSenderBooking.BAddress].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@BCity", RowHead[MoneyTransferSenderBooking.BCity].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@CompanyId", RowHead[MoneyTransferSenderBooking.CompanyId].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@BranchId", RowHead[MoneyTransferSenderBooking.BranchId].ToString());
                    // BCountryId is converted straight from the cell without ToString, so a DBNull
                    // value raises InvalidCastException instead of FormatException.
                    prm = SqlCmdTmp.Parameters.Add("@BCountryId", Convert.ToInt64(RowHead[MoneyTransferSenderBooking.BCountryId]));
                    prm = SqlCmdTmp.Parameters.Add("@BIDProofType", RowHead[MoneyTransferSenderBooking.BIDProofType].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@BIDProofNo", RowHead[MoneyTransferSenderBooking.BIDProofNo].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@BAccBranch", RowHead[MoneyTransferSenderBooking.BAccBranch].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@BAccNo", RowHead[MoneyTransferSenderBooking.BAccNo].ToString());

                    // The choice between the creation and modification audit pairs depends on the
                    // exact text "New".
                    if (RowHead[MoneyTransferSenderBooking.Optype].ToString() == "New")
                    {
                        prm = SqlCmdTmp.Parameters.Add("@CreatedBy", RowHead[MoneyTransferSenderBooking.CreatedBy].ToString());
                        prm = SqlCmdTmp.Parameters.Add("@CreatedDate", RowHead[MoneyTransferSenderBooking.CreatedDate].ToString());
                    }
                    else
                    {
                        prm = SqlCmdTmp.Parameters.Add("@ModifiedBy", RowHead[MoneyTransferSenderBooking.ModifiedBy].ToString());
                        prm = SqlCmdTmp.Parameters.Add("@ModifiedDate", RowHead[MoneyTransferSenderBooking.ModifiedDate].ToString());
                    }

                    prm = SqlCmdTmp.Parameters.Add("@Financialyear", RowHead[MoneyTransferSenderBooking.Financialyear].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@Optype", RowHead[MoneyTransferSenderBooking.Optype].ToString());
                    // @TransferId is the final parameter, so prm refers to it when it is made
                    // InputOutput and Int64.
                    prm = SqlCmdTmp.Parameters.Add("@TransferId", Convert.ToInt64(RowHead[MoneyTransferSenderBooking.TransferId]));
                    prm.Direction = ParameterDirection.InputOutput;
                    prm.DbType = DbType.Int64;
                    SqlCmdTmp.ExecuteNonQuery();

                    // For "New" the procedure's assigned TransferId is returned; for other
                    // operations the TransferId from the row is returned.
                    if (RowHead[MoneyTransferSenderBooking.Optype].ToString() == "New")
                    {
                        lngTransferID = Convert.ToInt64(prm.Value);
                    }
                    else
                    {
                        lngTransferID = Convert.ToInt64(RowHead[MoneyTransferSenderBooking.TransferId]);
                    }
                }
                sqlTran.Commit();//adding
                //returning Transfer ID
                return Convert.ToString(lngTransferID);
            }
            catch (SqlException ex)
            {
                // Undoes the booking and any history row, then returns the SqlException message in
                // place of an id.
                if (sqlTran != null) sqlTran.Rollback();
                return ex.Message;
            }
            finally
            {
                prm = null;//Making Parameter to Null
                sqlTran = null;
                SqlCmdTmp = null;//Making sqlCommand to Null

                DisposeConnect();

            }
        }
        #endregion

        #region MoneyTransferBankReceiptHeader
        /// <summary>Save Bank Receipt Header</summary>
        /// <param name="xmlDoc" >XML</param>
        /// <returns>String</returns>
        [WebMethod(Description = "MoneyTransferBankReceiptHeader")]
        public string MoneyTransferBankReceiptHeaderSave(System.Xml.XmlDocument xmlDoc)
        {
            System.Data.SqlClient.SqlCommand SqlCmdTmp = null;  //Declare sqlcommand
            SqlParameter prm = new SqlParameter();              //Declare SQL Parameter
            DataSet dsInfo = new DataSet();
            long lngReceiptID = 0;

            dsInfo = CALLAVEL.TARGET.BS.WebService.XMLDeSerializer.ConvertToDataSet(xmlDoc);

            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();//adding
                // Unlike the master saves, this method writes no delete history; the row's OpType
                // is only passed on to the procedure.
                if (dsInfo.Tables.Count != 0)
                {

                    SqlCmdTmp = new System.Data.SqlClient.SqlCommand();  //Initialize sqlcommand
                    prm = new System.Data.SqlClient.SqlParameter();  //Initialize parameter

                    SqlCmdTmp.Connection = SqlCon;
                    SqlCmdTmp.CommandText = "MoneyTransferBankReceipt_Transaction_SAVE";//Stored Procedure Name
                    SqlCmdTmp.CommandType = CommandType.StoredProcedure;
                    SqlCmdTmp.Transaction = sqlTran;//adding

                    // The row is fetched after the command is set up but before any parameter is
                    // bound, so a missing table fails before the procedure runs.
                    DataRow RowHead = dsInfo.Tables[MoneyTransferBankReceipt.TableName].Rows[0];

                    // Every header field, ids and amounts included, is sent as a string, so any
                    // numeric conversion happens inside the procedure.
                    prm = SqlCmdTmp.Parameters.Add("@ReceiptNo", RowHead[MoneyTransferBankReceipt.ReceiptNo].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@ReceiptDate", RowHead[MoneyTransferBankReceipt.ReceiptDate].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@CompanyID", RowHead[MoneyTransferBankReceipt.CompanyID].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@BranchID", RowHead[MoneyTransferBankReceipt.BranchID].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@CCompanyID", RowHead[MoneyTransferBankReceipt.CCompanyID].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@TransactionRefNo", RowHead[MoneyTransferBankReceipt.TransactionRefNo].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@TransactionRefDate", RowHead[MoneyTransferBankReceipt.TransactionRefDate].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@BankID", RowHead[MoneyTransferBankReceipt.BankID].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@AmountReceived", RowHead[MoneyTransferBankReceipt.AmountReceived].ToString());


                    // "New" binds CreatedBy and CreatedDate; any other OpType binds ModifiedBy and
                    // ModifiedDate.
                    if (RowHead[MoneyTransferBankReceipt.OpType].ToString() == "New")
                    {
                        prm = SqlCmdTmp.Parameters.Add("@CreatedBy", RowHead[MoneyTransferBankReceipt.CreatedBy].ToString());
                        prm = SqlCmdTmp.Parameters.Add("@CreatedDate", RowHead[MoneyTransferBankReceipt.CreatedDate].ToString());
                    }
                    else
                    {
                        prm = SqlCmdTmp.Parameters.Add("@ModifiedBy", RowHead[MoneyTransferBankReceipt.ModifiedBy].ToString());
                        prm = SqlCmdTmp.Parameters.Add("@ModifiedDate", RowHead[MoneyTransferBankReceipt.ModifiedDate].ToString());
                    }

                    // AlreadyReceived and Balance are passed through as the caller sent them;
                    // nothing here recomputes them from AmountReceived.
                    prm = SqlCmdTmp.Parameters.Add("@AlreadyReceived", RowHead[MoneyTransferBankReceipt.AlreadyReceived].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@Balance", RowHead[MoneyTransferBankReceipt.Balance].ToString());                    

                    prm = SqlCmdTmp.Parameters.Add("@Optype", RowHead[MoneyTransferBankReceipt.OpType].ToString());
                    // @ReceiptId is added last so the following direction and type settings apply
                    // to it.
                    prm = SqlCmdTmp.Parameters.Add("@ReceiptId", Convert.ToInt64(RowHead[MoneyTransferBankReceipt.ReceiptId]));
                    prm.Direction = ParameterDirection.InputOutput;
                    prm.DbType = DbType.Int64;
                    SqlCmdTmp.ExecuteNonQuery();

                    // For "New" the id the procedure assigned is read from @ReceiptId; otherwise
                    // the ReceiptId sent in is returned.
                    if (RowHead[MoneyTransferBankReceipt.OpType].ToString() == "New")
                    {
                        lngReceiptID = Convert.ToInt64(prm.Value);
                    }
                    else
                    {
                        lngReceiptID = Convert.ToInt64(RowHead[MoneyTransferBankReceipt.ReceiptId]);
                    }
                }
                sqlTran.Commit();//adding
                //returning Receipt ID
                return Convert.ToString(lngReceiptID);
            }
            catch (SqlException ex)
            {
                // Rolls back the header save and returns the error message text.
                if (sqlTran != null) sqlTran.Rollback();
                return ex.Message;
            }
            finally
            {
                prm = null;//Making Parameter to Null
                sqlTran = null;
                SqlCmdTmp = null;//Making sqlCommand to Null

                DisposeConnect();

            }
        }
        #endregion

        #region MoneyTransferBankReceiptDetail
        /// <summary>Save Bank Receipt Detail</summary>
        /// <param name="xmlDoc" >XML</param>
        /// <returns>String</returns>
        [WebMethod(Description = "MoneyTransferBankReceiptDetail")]
        public string MoneyTransferBankReceiptDetailSave(System.Xml.XmlDocument xmlDoc)
        {
            System.Data.SqlClient.SqlCommand SqlCmdTmp = null;  //Declare sqlcommand
            SqlParameter prm = new SqlParameter();              //Declare SQL Parameter
            DataSet dsInfo = new DataSet();
            long lngReceiptDetailID = 0;

            dsInfo = CALLAVEL.TARGET.BS.WebService.XMLDeSerializer.ConvertToDataSet(xmlDoc);

            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();//adding
                // No delete history is written for receipt details; only the procedure call runs
                // in the transaction.
                if (dsInfo.Tables.Count != 0)
                {

                    SqlCmdTmp = new System.Data.SqlClient.SqlCommand();  //Initialize sqlcommand
                    prm = new System.Data.SqlClient.SqlParameter();  //Initialize parameter

                    SqlCmdTmp.Connection = SqlCon;
                    SqlCmdTmp.CommandText = "MoneyTransferBankReceiptDetail_Transaction_SAVE";//Stored Procedure Name
                    SqlCmdTmp.CommandType = CommandType.StoredProcedure;
                    SqlCmdTmp.Transaction = sqlTran;//adding

                    // Uses the TableNames constant of MoneyTransferBankReceipt, a different table
                    // from the header's TableName, and reads only its first row.
                    DataRow RowHead = dsInfo.Tables[MoneyTransferBankReceipt.TableNames].Rows[0];

                    // ReceiptIds and PaymentId are parsed to Int64 before binding, so both must
                    // hold numeric text.
                    prm = SqlCmdTmp.Parameters.Add("@ReceiptIds", Convert.ToInt64(RowHead[MoneyTransferBankReceipt.ReceiptIds].ToString()));
                    prm = SqlCmdTmp.Parameters.Add("@PaymentId", Convert.ToInt64(RowHead[MoneyTransferBankReceipt.PaymentId].ToString()));                    
                    prm = SqlCmdTmp.Parameters.Add("@Optype", RowHead[MoneyTransferBankReceipt.OpType].ToString());
                    // @ReceiptDetailId is added last, so the direction set on the next line
                    // applies to it.
                    prm = SqlCmdTmp.Parameters.Add("@ReceiptDetailId", Convert.ToInt64(RowHead[MoneyTransferBankReceipt.ReceiptDetailId]));
                    prm.Direction = ParameterDirection.InputOutput;
                    prm.DbType = DbType.Int32;
                    SqlCmdTmp.ExecuteNonQuery();

                    // For "New" the detail id assigned by the procedure is returned; otherwise the
                    // ReceiptDetailId sent in is returned.
                    if (RowHead[MoneyTransferBankReceipt.OpType].ToString() == "New")
                    {
                        lngReceiptDetailID = Convert.ToInt64(prm.Value);
                    }
                    else
                    {
                        lngReceiptDetailID = Convert.ToInt64(RowHead[MoneyTransferBankReceipt.ReceiptDetailId]);
                    }
                }
                sqlTran.Commit();//adding
                //returning Receipt Detail ID
                return Convert.ToString(lngReceiptDetailID);
            }
            catch (SqlException ex)
            {
                // Rolls back the detail save and returns the SqlException message.
                if (sqlTran != null) sqlTran.Rollback();
                return ex.Message;
            }
            finally
            {
                prm = null;//Making Parameter to Null
                sqlTran = null;
                SqlCmdTmp = null;//Making sqlCommand to Null

                DisposeConnect();

            }
        }
        #endregion

        #region MoneyTransferCustomerPaymentReceivedUpdate
        /// <summary>Save Customer Payment Received</summary>
        /// <param name="xmlDoc" >XML</param>
        /// <returns>String</returns>
        [WebMethod(Description = "MoneyTransferCustomerPaymentReceivedUpdate")]
        public string MoneyTransferCustomerPaymentReceivedUpdate(System.Xml.XmlDocument xmlDoc)
        {
            System.Data.SqlClient.SqlCommand SqlCmdTmp = null;  //Declare sqlcommand
            SqlParameter prm = new SqlParameter();              //Declare SQL Parameter
            DataSet dsInfo = new DataSet();
            long lngPaymentID = 0;

            dsInfo = CALLAVEL.TARGET.BS.WebService.XMLDeSerializer.ConvertToDataSet(xmlDoc);

            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();//adding
                // No delete history or OpType branching here; a single update procedure runs when
                // the table is present.
                if (dsInfo.Tables.Count != 0)
                {

                    SqlCmdTmp = new System.Data.SqlClient.SqlCommand();  //Initialize sqlcommand
                    prm = new System.Data.SqlClient.SqlParameter();  //Initialize parameter

                    SqlCmdTmp.Connection = SqlCon;
                    SqlCmdTmp.CommandText = "MoneyTransferCustomerPaymentReceived_Transaction_Update";//Stored Procedure Name
                    SqlCmdTmp.CommandType = CommandType.StoredProcedure;
                    SqlCmdTmp.Transaction = sqlTran;//adding

                    // Only the Received and PaymentID columns of the first customer payment row
                    // are used.
                    DataRow RowHead = dsInfo.Tables[MoneyTransferCustomerPayment.TableName].Rows[0];

                    // Received is sent as text, and PaymentID, converted to Int64, identifies the
                    // payment to update.
                    prm = SqlCmdTmp.Parameters.Add("@Received", RowHead[MoneyTransferCustomerPayment.Received].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@PaymentID", Convert.ToInt64(RowHead[MoneyTransferCustomerPayment.PaymentID]));
                    // The id parameter stays input-only because nothing is read back from the
                    // procedure.
                    prm.Direction = ParameterDirection.Input;
                    prm.DbType = DbType.Int64;
                    SqlCmdTmp.ExecuteNonQuery();
                }
                sqlTran.Commit();//adding
                return Convert.ToString(lngPaymentID);
            }
            catch (SqlException ex)
            {
                // Rolls back the update and returns the error message text.
                if (sqlTran != null) sqlTran.Rollback();
                return ex.Message;
            }
            finally
            {
                prm = null;//Making Parameter to Null
                sqlTran = null;
                SqlCmdTmp = null;//Making sqlCommand to Null

                DisposeConnect();

            }
        }
        #endregion

        #region MoneyTransferCustomerPaymentTotalReceivedUpdate
        /// <summary>Save Customer Payment Total Received</summary>
        /// <param name="xmlDoc" >XML</param>
        /// <returns>String</returns>
        [WebMethod(Description = "MoneyTransferCustomerPaymentTotalReceivedUpdate")]
        public string MoneyTransferCustomerPaymentTotalReceivedUpdate(System.Xml.XmlDocument xmlDoc)
        {
            System.Data.SqlClient.SqlCommand SqlCmdTmp = null;  //Declare sqlcommand
            SqlParameter prm = new SqlParameter();              //Declare SQL Parameter
            DataSet dsInfo = new DataSet();
            long lngPaymentID = 0;

            dsInfo = CALLAVEL.TARGET.BS.WebService.XMLDeSerializer.ConvertToDataSet(xmlDoc);

            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();//adding
                // Runs one update procedure when the table is present and skips straight to the
                // commit otherwise.
                if (dsInfo.Tables.Count != 0)
                {

                    SqlCmdTmp = new System.Data.SqlClient.SqlCommand();  //Initialize sqlcommand
                    prm = new System.Data.SqlClient.SqlParameter();  //Initialize parameter

                    SqlCmdTmp.Connection = SqlCon;
                    SqlCmdTmp.CommandText = "MoneyTransferCustomerPaymentTotalReceived_Transaction_Update";//Stored Procedure Name
                    SqlCmdTmp.CommandType = CommandType.StoredProcedure;
                    SqlCmdTmp.Transaction = sqlTran;//adding

                    // Only TotalReceived and PaymentID are read from the first customer payment
                    // row.
                    DataRow RowHead = dsInfo.Tables[MoneyTransferCustomerPayment.TableName].Rows[0];

                    // TotalReceived is passed as the row's string, with PaymentID identifying the
                    // payment to update.
                    prm = SqlCmdTmp.Parameters.Add("@TotalReceived", RowHead[MoneyTransferCustomerPayment.TotalReceived].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@PaymentID", Convert.ToInt64(RowHead[MoneyTransferCustomerPayment.PaymentID]));
                    prm.Direction = ParameterDirection.Input;
                    prm.DbType = DbType.Int32;
                    SqlCmdTmp.ExecuteNonQuery();
                }
                sqlTran.Commit();//adding
                return Convert.ToString(lngPaymentID);
            }
            catch (SqlException ex)
            {
                // Rolls back the update and returns the SqlException message in place of a result.
                if (sqlTran != null) sqlTran.Rollback();
                return ex.Message;
            }
            finally
            {
                prm = null;//Making Parameter to Null
                sqlTran = null;
                SqlCmdTmp = null;//Making sqlCommand to Null

                DisposeConnect();

            }
        }
        #endregion

        #region ForexAgentMaster
        /// <summary>Save Agent Master</summary>
        /// <param name="xmlDoc" >XML</param>
        /// <returns>String</returns>
        [WebMethod(Description = "ForexAgentMaster")]
        public string AgentMasterSave(System.Xml.XmlDocument xmlDoc)
        {
            System.Data.SqlClient.SqlCommand SqlCmdTmp = null;  //Declare sqlcommand
            SqlParameter prm = new SqlParameter();              //Declare SQL Parameter
            DataSet dsInfo = new DataSet();
            long lngAgentID = 0;

            dsInfo = CALLAVEL.TARGET.BS.WebService.XMLDeSerializer.ConvertToDataSet(xmlDoc);

            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();//adding
                if (dsInfo.Tables.Count != 0)
                {
                    // Reads the first agent row; the delete check below uses the literal column
                    // name OpType.
                    DataRow RowHead = dsInfo.Tables[ForexAgentClass.TableName].Rows[0];
                    if (RowHead["OpType"].ToString() == OpTypeConstants.Delete)
                    {
                        DeleteHistoryList delHis = new DeleteHistoryList();
                        // AgentID and ModifiedBy are logged to delete history inside the
                        // transaction before the agent procedure runs.
                        delHis.TransactionId = Convert.ToInt64(RowHead[ForexAgentClass.AgentID]);
                        delHis.TypeId = 19;  // Money transfer Agent type id in DeleteHistoryDetail table
                        delHis.Deletedby = Convert.ToInt64(RowHead[ForexAgentClass.ModifiedBy]);
                        DeleteHistorySave(delHis);
                    }
                    SqlCmdTmp = new System.Data.SqlClient.SqlCommand();  //Initialize sqlcommand
                    prm = new System.Data.SqlClient.SqlParameter();  //Initialize parameter

                    SqlCmdTmp.Connection = SqlCon;
                    SqlCmdTmp.CommandText = "ForexAgentMaster_SAVE";//Stored Procedure Name
                    SqlCmdTmp.CommandType = CommandType.StoredProcedure;
                    SqlCmdTmp.Transaction = sqlTran;//adding

                    prm = SqlCmdTmp.Parameters.Add("@AgentCode", RowHead[ForexAgentClass.AgentCode].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@AgentName", RowHead[ForexAgentClass.AgentName].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@Address", RowHead[ForexAgentClass.Address].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@City", RowHead[ForexAgentClass.City].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@State", RowHead[ForexAgentClass.State].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@ContactNo", RowHead[ForexAgentClass.ContactNo].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@PinCode", RowHead[ForexAgentClass.PinCode].ToString());
                    // Active is converted to Int64 and must be numeric text.
                    prm = SqlCmdTmp.Parameters.Add("@Active", Convert.ToInt64(RowHead[ForexAgentClass.Active]));
                    prm = SqlCmdTmp.Parameters.Add("@AgentType", RowHead[ForexAgentClass.AgentType].ToString());
                    // Both the creation and the modification audit pairs are always bound here,
                    // whatever the OpType, unlike the other master saves, which bind only one
                    // pair.
                    prm = SqlCmdTmp.Parameters.Add("@CreatedBy", RowHead[ForexAgentClass.CreatedBy].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@CreatedDate", RowHead[ForexAgentClass.CreatedDate].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@ModifiedBy", RowHead[ForexAgentClass.ModifiedBy].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@ModifiedDate", RowHead[ForexAgentClass.ModifiedDate].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@Financialyear", RowHead[ForexAgentClass.Financialyear].ToString());
                    prm = SqlCmdTmp.Parameters.Add("@Optype", RowHead[ForexAgentClass.OpType].ToString());
                    // @AgentId is the last parameter, so the InputOutput and Int64 settings below
                    // apply to it.
                    prm = SqlCmdTmp.Parameters.Add("@AgentId", Convert.ToInt64(RowHead[ForexAgentClass.AgentID]));
                    prm.Direction = ParameterDirection.InputOutput;
                    prm.DbType = DbType.Int64;
                    SqlCmdTmp.ExecuteNonQuery();

                    // For "New" the procedure's assigned agent id is returned; otherwise the
                    // AgentID from the row is echoed, so editing agent 5 returns "5".
                    if (RowHead[ForexAgentClass.OpType].ToString() == "New")
                    {
                        lngAgentID = Convert.ToInt64(prm.Value);
                    }
                    else
                    {
                        lngAgentID = Convert.ToInt64(RowHead[ForexAgentClass.AgentID]);
                    }
                }
                sqlTran.Commit();//adding
                //returning Agent ID
                return Convert.ToString(lngAgentID);
            }
            catch (SqlException ex)
            {
                // Rolls back the agent save and any delete-history row, then returns the message.
                if (sqlTran != null) sqlTran.Rollback();
                return ex.Message;
            }
            finally
            {
                prm = null;//Making Parameter to Null
                sqlTran = null;
                SqlCmdTmp = null;//Making sqlCommand to Null

                DisposeConnect();

            }
        }
        #endregion

        /// <summary>
        /// Inserts one delete-history row through USPSaveDeleteHistory on the caller's open
        /// connection and transaction, so it must run after MakeConnect and BeginTransaction, and
        /// the row commits or rolls back with the caller's save. It always returns null; a
        /// SqlException from the procedure propagates to the calling save method's catch, which
        /// rolls back the whole transaction.
        /// </summary>
        private string DeleteHistorySave(DeleteHistoryList deleteHistoryList)
        {
            System.Data.SqlClient.SqlCommand SqlCmdTmp1 = null;
            SqlParameter prm = new SqlParameter();
            int Val = 0;
            try
            {
                SqlCmdTmp1 = new System.Data.SqlClient.SqlCommand();  //Initialize sqlcommand
                prm = new System.Data.SqlClient.SqlParameter();  //Initialize parameter

                SqlCmdTmp1.Connection = SqlCon;
                SqlCmdTmp1.CommandText = "USPSaveDeleteHistory";//Stored Procedure Name
                SqlCmdTmp1.CommandType = CommandType.StoredProcedure;
                // The connection already has a pending local transaction, so the command must
                // carry it or SqlClient refuses to execute it.
                SqlCmdTmp1.Transaction = sqlTran;//adding
                // The three values are bound with SQL types inferred from the DeleteHistoryList
                // property values.
                prm = SqlCmdTmp1.Parameters.Add("@TransactionId", deleteHistoryList.TransactionId);
                prm = SqlCmdTmp1.Parameters.Add("@TypeId", deleteHistoryList.TypeId);
                prm = SqlCmdTmp1.Parameters.Add("@Deletedby", deleteHistoryList.Deletedby);
                // The adapter is only constructed around the command; the insert itself runs
                // through ExecuteNonQuery on the next line.
                SqlDataAdap = new System.Data.SqlClient.SqlDataAdapter(SqlCmdTmp1);
                // Only NullReferenceException is caught and ignored after this call; any other
                // exception goes back to the calling save method.
                SqlCmdTmp1.ExecuteNonQuery();

            }
            catch (NullReferenceException ex)
            {
            }
            return null;
        }
    }
}
