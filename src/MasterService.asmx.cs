/*
 * Exposes SQL Server access, file storage, mail sending, registry values, machine details and
 * database backup as SOAP web methods. Most database methods share one pattern: MakeConnect opens
 * the shared SqlCon field, the method builds a command on it, and DisposeConnect closes it before
 * or after the result is returned. Errors are mostly caught and turned into a message string, an
 * empty document or null rather than thrown. UploadFile, SendEmailAttachment and DeleteFile all
 * work on the same transient storage folder, so a file is uploaded first, then attached by name,
 * then removed. Rights and user saves run their commands inside the shared sqlTran transaction.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Hosting;
using System.Net.Mail;
using System.Net;
using ASK.TIMMS.CONSTANTS;
using System.Security.Cryptography;
using System.Web.Services;
using System.Web.UI;
using System.Xml;
using System.Data;
using System.Data.SqlClient;
using System.Management;
using Microsoft.Win32;
using System.Configuration;


namespace CALLAVEL.TARGET.BS.WebService
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public partial class MasterService : System.Web.Services.WebService
    {
        /// <summary>
        /// Instance fields shared by the web methods; MakeConnect sets SqlCon and DisposeConnect
        /// clears it, so any method using SqlCon or sqlTran must call MakeConnect first.
        /// </summary>
        public SqlConnection SqlCon;
        public SqlCommand SqlCmd;
        public DataSet DS;
        public SqlDataAdapter SqlDataAdap;
        public SqlTransaction sqlTran;

        #region Public Methods

        /// <summary>
        /// Opens a new connection from the "ConnectionString" app setting and stores it in SqlCon;
        /// any earlier connection held in the field is replaced without being closed.
        /// </summary>
        public void MakeConnect()
        {
            SqlCon = new SqlConnection(ConfigurationSettings.AppSettings["ConnectionString"]);
            SqlCon.Open();
        }

        /// <summary>
        /// Closes and nulls SqlCon; every exception is swallowed, so calling it twice or with a
        /// null SqlCon does nothing.
        /// </summary>
        public void DisposeConnect()
        {
            try { SqlCon.Close(); SqlCon = null; }
            catch (Exception) { }
        }

        #endregion

        #region * Web method(XML)

        /// <summary>
        /// Runs the parameterless "GetLogin" stored procedure and returns its result set as XML
        /// built by Common.GetXMLDoc.
        /// </summary>
        [WebMethod(Description = "Login Details To Get")]
        public XmlDocument LoginRet()
        {
            XmlDocument retval = null;
            int RowEffect = 0;
            SqlCommand cmd = null;
            SqlParameter param1 = new SqlParameter();
            DS = new DataSet();
            MakeConnect();
            try
            {

                cmd = new SqlCommand();
                param1 = new SqlParameter();
                cmd.Connection = SqlCon;
                cmd.CommandText = "GetLogin";
                cmd.CommandType = CommandType.StoredProcedure;
                SqlDataAdap = new SqlDataAdapter(cmd);
                SqlDataAdap.Fill(DS);
                DisposeConnect();
                retval = new XmlDocument();

                return Common.GetXMLDoc(DS);
            }
            catch (Exception ex) { return retval; }
        }
        #endregion 

        #region * Web method(Transport)

        #region Random

        /// <summary>
        /// Runs the given SQL text through a data adapter and returns the filled DataSet as XML; on
        /// any failure the empty XmlDocument created below is returned.
        /// </summary>
        [WebMethod(Description = "Get using QUERY")]
        public XmlDocument ExecuteQuery(string StrQry)
        {
            DS = new DataSet();
            XmlDocument xmlDoc = new XmlDocument();

            try
            {
                MakeConnect();
                SqlDataAdap = new SqlDataAdapter(StrQry, SqlCon); //Fill Dataset
                SqlDataAdap.Fill(DS);
                xmlDoc.LoadXml(DS.GetXml());
            }
            catch (Exception ex) { DisposeConnect(); StrQry = ""; }
            // Also runs after the catch has already closed the connection; the second call is
            // harmless because DisposeConnect ignores a null SqlCon.
            DisposeConnect();
            StrQry = "";
            return xmlDoc;

        }

        /// <summary>
        /// Returns the first column of the first row of the query as a string; on failure the
        /// exception message is returned in the same string, so a caller cannot tell an error from
        /// a value by type alone.
        /// </summary>
        [WebMethod()]
        public string ExecuteScalar(string Query)
        {
            SqlCommand Cmd = new SqlCommand();

            SqlParameter Param1 = new SqlParameter();
            String strout = null;
            try
            {

                MakeConnect();
                //----Execute Scalar----//
                Cmd.Connection = SqlCon;
                Cmd.CommandText = Query;
                Cmd.CommandType = CommandType.Text;
                Cmd.Connection = SqlCon;
                // Convert.ToString turns a null result or DBNull into an empty string, so "no
                // rows" and an empty value look the same.
                strout = Convert.ToString(Cmd.ExecuteScalar());
            }
            catch (Exception ex)
            { DisposeConnect(); return ex.Message; }
            DisposeConnect();
            return strout;

        }


       /// <summary>
       /// Runs a SQL statement without reading results; it returns an empty string on success and
       /// the exception message on failure.
       /// </summary>
       [WebMethod()]
        public string ExecuteNonQuery(string Query)
        {
            SqlCommand Cmd = new SqlCommand();
            SqlParameter Param1 = new SqlParameter();
            SqlCommand DICmd = new SqlCommand();
            string strout = "";
            try
            {
                MakeConnect();
                //----Execute Non Query----//
                Cmd.Connection = SqlCon;
                Cmd.CommandText = Query;
                DICmd = new SqlCommand(Query, SqlCon);
                // Only DICmd is executed; Cmd gets the same text and connection but is never run.
                DICmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            { DisposeConnect(); return ex.Message; }
            DisposeConnect();
            return strout;

        }

        /// <summary>
        /// Runs a stored procedure with the caller's parameters and returns the value of the first
        /// parameter after execution, so an output parameter meant as the result must come first in
        /// the array.
        /// </summary>
        [WebMethod(Description = "Get using Procedure")]
        public string ExecuteProcedure(string ProcedureName, ref SqlParameter[] Parameters)
        {
            SqlCommand cmd = new SqlCommand();

            SqlParameter param = new SqlParameter();
            try
            {
                MakeConnect();
                cmd.Connection = SqlCon;
                cmd.CommandText = ProcedureName;
                cmd.CommandType = CommandType.StoredProcedure;
                if (Parameters != null)
                {
                    foreach (SqlParameter param1 in Parameters)
                    {
                        cmd.Parameters.Add(param1);
                    }
                }
                cmd.Connection = SqlCon;
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            { DisposeConnect(); Parameters = null; return "Error: " + ex.Message; }
            DisposeConnect();
            // For example, if Parameters[0] is an output parameter that the procedure sets to 42,
            // the method returns "42"; the ref array is then set to null, so callers holding that
            // reference lose their parameters.
            string strout = Parameters != null && Parameters.Length > 0 ? Convert.ToString(Parameters[0].Value) : ""; Parameters = null;
            return strout;

        }

        /// <summary>
        /// Reads a named value from a fixed subkey of the current user's registry and returns it as
        /// text; any exception, including a missing subkey, makes it return null.
        /// </summary>
        [WebMethod()]
        public string GetMachineDtls(string ValueName)
        {
            string value = "";
            try
            {
                Microsoft.Win32.RegistryKey key = null;
                // OpenSubKey returns null when the subkey is absent, and the resulting
                // NullReferenceException falls to the catch below.
                key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\SyreNia");

                if (key.GetValue(ValueName) == null)
                {
                    value = Convert.ToString(key.GetValue(ValueName));
                }
                else
                {
                    
                    value = Convert.ToString(key.GetValue(ValueName));
                    
                }

                return value;
            }
            catch (Exception ex)
            {
                value = null; 
                return value;
                
            }

        }

        /// <summary>
        /// Converts the XML to a DataSet and writes product, serial key, registration date,
        /// validity and owner as string values under the current user's registry subkey, creating
        /// it if needed.
        /// </summary>
        [WebMethod()]
        public bool RegisterDtls(XmlDocument xmlDoc)
        {


            try
            {
                DS = XMLDeSerializer.ConvertToDataSet(xmlDoc);
                RegistryKey key = null;
                key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\SyreNia");

                // Values are written only when the first table has exactly one row; with zero or
                // several rows nothing is written but the method still returns true.
                if (DS.Tables[0].Rows.Count == 1)
                {
                    key.SetValue("Productname", DS.Tables[0].Rows[0]["Productname"], Microsoft.Win32.RegistryValueKind.String);
                    key.SetValue("SerialKey", DS.Tables[0].Rows[0]["SerialKey"], Microsoft.Win32.RegistryValueKind.String);
                    key.SetValue("RegistredDate", DS.Tables[0].Rows[0]["RegistredDate"], Microsoft.Win32.RegistryValueKind.String);
                    key.SetValue("ValidUpto", DS.Tables[0].Rows[0]["ValidUpto"], Microsoft.Win32.RegistryValueKind.String);
                    key.SetValue("Owner", DS.Tables[0].Rows[0]["Owner"], Microsoft.Win32.RegistryValueKind.String);
                }

                // A false result comes only from an exception, such as a missing table or column
                // or a registry access failure.
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }

        }

        /// <summary>
        /// Returns the web server's local date and time, letting clients use the server clock
        /// instead of their own.
        /// </summary>
        [WebMethod()]
        public DateTime ServiceDate()
        {
            DateTime MyDateTime;
            try
            {
                MyDateTime = DateTime.Now;
            }
            catch (Exception ex)
            {
                MyDateTime = DateTime.Now;
            }
            return MyDateTime;
        }

        /// <summary>
        /// Saves the uploaded bytes into the transient storage folder and returns the full physical
        /// path of the saved file, or the exception message on failure.
        /// </summary>
        [WebMethod()]
        public string UploadFile(byte[] f, string fileName)
        {
            try
            {
                MemoryStream ms = new MemoryStream(f);

                if (!Directory.Exists(HostingEnvironment.MapPath(TBS.Common.EmailFolder.ServerTransientStorage)))
                {
                    Directory.CreateDirectory(HostingEnvironment.MapPath(TBS.Common.EmailFolder.ServerTransientStorage));
                }

                // Path.GetFileName drops any directory part of the client's name, so the file
                // always lands in the storage folder; FileMode.Create overwrites an existing file
                // of the same name.
                FileStream fs = new FileStream(HostingEnvironment.MapPath(TBS.Common.EmailFolder.ServerTransientStorage) + Path.GetFileName(fileName), FileMode.Create);

                ms.WriteTo(fs);
                ms.Close();
                fs.Close();
                fs.Dispose();



                return HostingEnvironment.MapPath(TBS.Common.EmailFolder.ServerTransientStorage) + Path.GetFileName(fileName);
            }
            catch (Exception ex)
            {
                return ex.Message;

            }
        }

        /// <summary>
        /// Builds a path string by prefixing the server's machine name to the physical path of the
        /// FileUpload/Files folder and appending the given name; it does not check that the file
        /// exists.
        /// </summary>
        [WebMethod()]
        public string GETURL(string Fname)
        {
            string file = "";
            string s = "";
            // For a machine named WEB1 the prefix is two backslashes, WEB1 and one backslash,
            // followed directly by the physical folder path and Fname.
            s = @"\\" + Server.MachineName + @"\";

            file = s + HostingEnvironment.MapPath(@"~/FileUpload/Files/") + Fname ;
            return file;

        }
        /// <summary>
        /// Deletes a file from the transient storage folder and reports success as true, including
        /// when the folder or the file does not exist.
        /// </summary>
        [WebMethod()]
        public bool DeleteFile(string filePath)
        {
            try
            {
                if (Directory.Exists(HostingEnvironment.MapPath(TBS.Common.EmailFolder.ServerTransientStorage)))
                {
                    if (File.Exists(filePath))
                    {
                        // The full path must begin with the storage folder's physical path,
                        // compared case-sensitively; any other path returns false without
                        // deleting.
                        if (!Path.GetFullPath(filePath).StartsWith(HostingEnvironment.MapPath(TBS.Common.EmailFolder.ServerTransientStorage), StringComparison.Ordinal)) return false;
                        // delete
                        File.Delete(filePath);
                    }
                }
                // True here covers both a real deletion and the cases where there was nothing to
                // delete.
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }

        }

        #endregion

        #region COMMUNICATION
        /// <summary>
        /// Sends an HTML mail through the given SMTP server, authenticating with the sender address
        /// and password, and returns a success text or the exception message.
        /// </summary>
        [WebMethod(Description = "Send Mail Attachment")]
        public string SendEmailAttachment(string FromMail, string Password, string SMTPServer, int SMTPPort, string Subject, string MailBody, string[] toAddress, string[] CCAddress, bool SSLRequired, bool AttachmentAvailable, string ServiceAttachmentPath)
        {
            Attachment myAttachment = null;
            try
            {
                SmtpClient MailSmtpClient = new SmtpClient();
                MailSmtpClient.Host = SMTPServer;
                MailSmtpClient.Port = SMTPPort;

                MailSmtpClient.EnableSsl = SSLRequired;
                MailSmtpClient.Credentials = new System.Net.NetworkCredential(FromMail, Password);
                MailMessage Mailmessage = new MailMessage();
                // The attachment branch runs only when the flag is set and the path is non-empty;
                // a null path with the flag set throws and returns the exception message.
                if (AttachmentAvailable && ServiceAttachmentPath.Length > 0)
                {
                    // Only the file name part of ServiceAttachmentPath is used, so the file must
                    // already be in the transient storage folder, as UploadFile places it.
                    myAttachment = new Attachment(HostingEnvironment.MapPath(TBS.Common.EmailFolder.ServerTransientStorage) + Path.GetFileName(ServiceAttachmentPath));
                    // With an attachment, the HTML body goes into an alternate view and Body is
                    // left empty; without one, the body is set directly.
                    AlternateView htmlView = AlternateView.CreateAlternateViewFromString(MailBody, null, "text/html");
                    Mailmessage.From = new MailAddress(FromMail);
                    for (int i = 0; i < toAddress.Length; i++)
                    {
                        // Empty recipient strings are skipped, so clients can send fixed-size
                        // arrays padded with blanks; a null entry or a null array throws instead.
                        if (toAddress[i].Length > 0)
                        {
                            Mailmessage.To.Add(new MailAddress(toAddress[i]));
                        }
                    }
                    for (int i = 0; i < CCAddress.Length; i++)
                    {
                        if (CCAddress[i].Length > 0)
                        {
                            Mailmessage.CC.Add(new MailAddress(CCAddress[i]));
                        }
                    }
                    Mailmessage.Subject = Subject;
                    Mailmessage.IsBodyHtml = true;
                    Mailmessage.Body = "";
                    Mailmessage.Attachments.Add(myAttachment);
                    Mailmessage.AlternateViews.Add(htmlView);
                }
                else
                {
                    Mailmessage.From = new MailAddress(FromMail);
                    for (int i = 0; i < toAddress.Length; i++)
                    {
                        if (toAddress[i].Length > 0)
                        {
                            Mailmessage.To.Add(new MailAddress(toAddress[i]));
                        }
                    }
                    for (int i = 0; i < CCAddress.Length; i++)
                    {
                        if (CCAddress[i].Length > 0)
                        {
                            Mailmessage.CC.Add(new MailAddress(CCAddress[i]));
                        }
                    }
                    Mailmessage.Subject = Subject;
                    Mailmessage.Body = MailBody;
                    Mailmessage.IsBodyHtml = true;
                }
                // The attachment is disposed after sending, and also in the catch, so its file
                // handle is released and DeleteFile can remove the file afterwards.
                MailSmtpClient.Send(Mailmessage);
                if (myAttachment != null) myAttachment.Dispose();
                return ("Mail Sent Sucessfully");
            }
            catch (Exception ex)
            {
                if (myAttachment != null) myAttachment.Dispose();
                return ex.Message;
            }
        }
        #endregion

        #region MAC

        // To get system mac address
        [WebMethod(Description = "MAC Address")]
        public object FindMACAddress()
        {
            // Queries WMI for IP-enabled network adapters and returns the MAC address, without
            // colons, of the last one whose description does not contain "WAN".
            try
            {
                string returnValue = null;
                string temp = "";
                string server = "sys";
                string querystring = "SELECT * FROM Win32_NetworkAdapterConfiguration WHERE IPEnabled = True";
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(querystring);
                ManagementObjectCollection collection = searcher.Get();
                foreach (ManagementObject wmi in collection)
                {
                    temp = wmi["Description"].ToString();
                    // IndexOf returns -1 when "WAN" is absent, so adding 1 and comparing to 0
                    // selects adapters without it in their upper-cased description.
                    if (temp.ToUpper().IndexOf("WAN") + 1 == 0)
                    {
                        returnValue = wmi["MacAddress"].ToString().Replace(":", "");
                    }
                }

                MakeConnect();
                // If the database connection's data source is named "sys", ignoring case, the
                // method returns "sys" instead of the MAC address.
                if (server.ToLower() == SqlCon.DataSource.ToLower())
                {
                    returnValue = "sys";
                }
                DisposeConnect();
                return returnValue;
            }
            catch (Exception ex)
            {
                DisposeConnect();
                return (ex.Message);
            }

        }
        #endregion
        #region * User Rights

        /// <summary>
        /// Runs "sGetUserRights" for a user and product and returns the rows as XML via
        /// XMLSerializer.GetXMLDoc; unlike most methods here, errors are rethrown to the caller.
        /// </summary>
        [WebMethod()]
        public XmlDocument sGetUserRights(Int64 UserID, string Product)
        {
            XmlDocument retval = null;

            // This local DS hides the DS field; the name "Default" becomes the root element of the
            // DataSet's XML.
            DataSet DS = new DataSet("Default");
            SqlDataAdapter da = new SqlDataAdapter();
            SqlParameter param1 = new SqlParameter();
            SqlCommand cmd = new SqlCommand();
            try
            {
                MakeConnect();

                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "sGetUserRights";
                cmd.Connection = SqlCon;
                param1 = cmd.Parameters.Add("@UserID", UserID);
                param1 = cmd.Parameters.Add("@Product", Product);

                da.SelectCommand = cmd;
                da.Fill(DS);
                retval = XMLSerializer.GetXMLDoc(DS);
            }
            catch (Exception ex)
            {
                // Rethrowing keeps the exception but resets its stack trace to this line; the
                // finally block still closes the connection.
                throw ex;
            }
            finally
            {
                DisposeConnect();
            }
            return retval;

        }

        /// <summary>
        /// Replaces a user's rights for one product inside one transaction: it deletes the existing
        /// rights, then inserts one row per table row; it returns null on success or the error
        /// message after a rollback.
        /// </summary>
        [WebMethod(Description = "Save User Rights")]
        public object sSaveUserRights(XmlDocument xmlDOC)
        {
            DataSet DS = new System.Data.DataSet();
            try
            {
                MakeConnect();
                // The conversion runs after MakeConnect, so a malformed document fails with the
                // connection open and the transaction not yet started.
                DS = modCommon.cnvtToDs(xmlDOC);
                sqlTran = SqlCon.BeginTransaction();
                SqlCommand cmd = new SqlCommand();
                SqlParameter param1 = new SqlParameter();
                cmd.Connection = SqlCon;
                cmd.Transaction = sqlTran;
                // The user and product for the delete come from the first row only, so every row
                // is expected to share them; an empty table throws here and the catch handles it.
                cmd.CommandText = "sDeleteUserRights";
                cmd.CommandType = CommandType.StoredProcedure;
                DataRow drow1 = DS.Tables[0].Rows[0];
                cmd.Parameters.Add("@UserId", drow1["UserId"].ToString());
                cmd.Parameters.Add("@Product", drow1["Product"].ToString());
                cmd.ExecuteNonQuery();
                DataTable dt = DS.Tables[0];
                // Every insert uses the same transaction, so a failure on any row undoes the
                // delete and all earlier inserts.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    cmd = new SqlCommand();
                    param1 = new SqlParameter();
                    cmd.Connection = SqlCon;
                    cmd.Transaction = sqlTran;
                    cmd.CommandText = "sSaveUserRights";
                    cmd.CommandType = CommandType.StoredProcedure;
                    DataRow drow = dt.Rows[i];
                    cmd.Parameters.Add("@UserId", drow["UserId"].ToString());
                    cmd.Parameters.Add("@MenuName", drow["MenuName"].ToString());
                    cmd.Parameters.Add("@Enable", drow["Enable"].ToString());
                    cmd.Parameters.Add("@Visible", drow["Visible"].ToString());
                    cmd.Parameters.Add("@New", drow["New"].ToString());
                    cmd.Parameters.Add("@Edit", drow["Edit"].ToString());
                    cmd.Parameters.Add("@Del", drow["Del"].ToString());
                    cmd.Parameters.Add("@Search", drow["Search"].ToString());
                    cmd.Parameters.Add("@Cancel", drow["Cancel"].ToString());
                    cmd.Parameters.Add("@SlNo", drow["SlNo"].ToString());
                    cmd.Parameters.Add("@Print", drow["Print"].ToString());
                    cmd.Parameters.Add("@Save", drow["Save"].ToString());
                    cmd.Parameters.Add("@Product", drow["Product"].ToString());
                    cmd.Parameters.Add("@DisplayName", drow["DisplayName"].ToString());
                    cmd.Parameters.Add("@ModifyId", Convert.ToInt64(drow["ModifyId"]));
                    cmd.ExecuteNonQuery();
                }
                // DisposeConnect is reached only on this success path or in the catch.
                sqlTran.Commit();
                DisposeConnect();
            }
            catch (Exception ex)
            {
                // sqlTran is null when the failure happens before BeginTransaction.
                if (sqlTran != null) sqlTran.Rollback();
                DisposeConnect();
                return ex.Message;
            }
            return null;
        }


        #endregion

        #region *Backup

        /// <summary>
        /// Backs up the connected database to a file in the "Server_DefaultPath" folder and returns
        /// a message containing the backup statement, or a failure message that names the data
        /// source and path.
        /// </summary>
        [WebMethod()]
        public string DataBackUp()
        {
            SqlCommand SqlCmd1 = new System.Data.SqlClient.SqlCommand();
            string BackUpPath = "";
            string Queryst = null;
            MakeConnect();
            try
            {

                BackUpPath = ConfigurationSettings.AppSettings["Server_DefaultPath"];
                // The file name is "TCMS", the date as ddMMyyyy, an underscore, then hour and
                // minute without zero padding and a ".dll" extension; at 9:05 the time part is
                // "95".
                Queryst = " Backup Database " + SqlCon.Database + " To Disk = '" + BackUpPath + "\\TCMS" + System.DateTime.Now.Date.ToString("ddMMyyyy") + "_" + System.DateTime.Now.Hour.ToString() + System.DateTime.Now.Minute.ToString() + ".dll'";
                SqlCmd1.Connection = SqlCon;
                SqlCmd1.CommandText = Queryst;
                SqlCmd1.CommandType = CommandType.Text;
                SqlCmd1.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // The catch only builds a message; the real exception text is not returned.
                string failMessage = "Back Up Process Failed, Please Check Configured Backup File Path :  " + SqlCon.DataSource + "\\" + BackUpPath;
                DisposeConnect();
                return (failMessage);

            }
            DisposeConnect();

            return (" Back Up Completed Sucessfully  (Path:-  " + Queryst);
        }

        /// <summary>
        /// Same backup as DataBackUp but to the "Alter_Server_DefaultPath" folder, returning only
        /// the generated file name instead of the full statement.
        /// </summary>
        [WebMethod()]
        public string DataBackUp1()
        {

            SqlCommand SqlCmd1 = new System.Data.SqlClient.SqlCommand();
            string BackUpPath = "";
            string Queryst = null;
            string fileName = "";
            MakeConnect();
            BackUpPath = ConfigurationSettings.AppSettings["Alter_Server_DefaultPath"];
            // An empty setting skips the backup and returns an empty fileName; a missing setting
            // is null, not "", and so still enters the backup branch.
            if (BackUpPath != "")
            {
                try
                {
                    BackUpPath = ConfigurationSettings.AppSettings["Alter_Server_DefaultPath"];
                    Queryst = " Backup Database " + SqlCon.Database + " To Disk = '" + BackUpPath + "\\TCMS" + System.DateTime.Now.Date.ToString("ddMMyyyy") + "_" + System.DateTime.Now.Hour.ToString() + System.DateTime.Now.Minute.ToString() + ".dll'";
                    // The name must match the one built inside the statement, because callers
                    // receive only this name to find the backup file.
                    fileName = "TCMS" + System.DateTime.Now.Date.ToString("ddMMyyyy") + "_" + System.DateTime.Now.Hour.ToString() +System.DateTime.Now.Minute.ToString() + ".dll";
                    SqlCmd1.Connection = SqlCon;
                    SqlCmd1.CommandText = Queryst;
                    SqlCmd1.CommandType = CommandType.Text;
                    SqlCmd1.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    string failMessage = "Back Up Process Failed, Please Check Configured Backup File Path :  " + SqlCon.DataSource + "\\" + BackUpPath;
                    DisposeConnect();
                    return (failMessage);
                }
                DisposeConnect();
            }
            // Returns the file name on success, empty when no backup was attempted, or the failure
            // message from the catch.
            return fileName;
        }

        #endregion

        #region Add User

        /// <summary>
        /// Inserts or updates a user through "USP_USER_SAVE" with the signature image as a
        /// parameter, in one transaction, and returns the user's id as text.
        /// </summary>
        [WebMethod(Description = "User Save")]  //CONFIGURATION
        public string UserSave(XmlDocument xmlDoc, byte[] Photo)
        {

            SqlCommand SqlCmd1 = null;
            SqlParameter SqlPara = new SqlParameter();


            DataSet DS = new DataSet();

            Int64 UserId = 0;

            // The XML is converted before the try, so conversion errors propagate to the caller
            // without a connection being opened.
            DS = XMLDeSerializer.ConvertToDataSet(xmlDoc);

            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
               
                if (DS.Tables.Count != 0)
                {
                    #region INSERT TblUserMaster

                    SqlCmd1 = new SqlCommand();
                    SqlPara = new SqlParameter();
                    SqlCmd1.Connection = SqlCon;
                    SqlCmd1.CommandText = "USP_USER_SAVE";
                    SqlCmd1.CommandType = CommandType.StoredProcedure;
                    SqlCmd1.Transaction = sqlTran;

                    // Only the first row of the user table, looked up by
                    // UserMasterConstants.TableName, is saved.
                    DataRow drow = DS.Tables[UserMasterConstants.TableName].Rows[0];


                    SqlPara = SqlCmd1.Parameters.Add("@User_Code", drow[UserMasterConstants.UserCode].ToString());
   

                   
                    SqlPara = SqlCmd1.Parameters.Add("@User_Name", drow[UserMasterConstants.UserName].ToString());

                    SqlPara = SqlCmd1.Parameters.Add("@Password", drow[UserMasterConstants.Password].ToString());


                    SqlPara = SqlCmd1.Parameters.Add("@Department", drow[UserMasterConstants.Department].ToString());


                    SqlPara = SqlCmd1.Parameters.Add("@Designation", drow[UserMasterConstants.Designation].ToString());

                    SqlPara = SqlCmd1.Parameters.Add("@EmailId", drow[UserMasterConstants.EmailId].ToString());


                    SqlPara = SqlCmd1.Parameters.Add("@User_Active", drow[UserMasterConstants.UserActive].ToString());

                    SqlPara = SqlCmd1.Parameters.Add("@Created_By", Convert.ToInt64(drow[UserMasterConstants.CreatedBy]));

                    SqlPara = SqlCmd1.Parameters.Add("@Created_Date", drow[UserMasterConstants.CreatedDate].ToString());

                    SqlPara = SqlCmd1.Parameters.Add("@Modify_By", Convert.ToInt64(drow[UserMasterConstants.ModifiedBy]));

                    SqlPara = SqlCmd1.Parameters.Add("@Modify_Date", drow[UserMasterConstants.ModifiedDate].ToString());
                    
                    SqlPara = SqlCmd1.Parameters.Add("@Optype", drow[UserMasterConstants.OpType].ToString());
                    
                    SqlPara = SqlCmd1.Parameters.Add("@Signature", Photo);
                    
                    SqlPara = SqlCmd1.Parameters.Add("@Branch_Log", drow[UserMasterConstants.BranchLog].ToString());
                    
                    SqlPara = SqlCmd1.Parameters.Add("@Category_Log", drow[UserMasterConstants.CategoryLog].ToString());
                    
                    SqlPara = SqlCmd1.Parameters.Add("@Authorization", drow[UserMasterConstants.Authorization].ToString());
                    
                    SqlPara = SqlCmd1.Parameters.Add("@SplUser", drow[UserMasterConstants.SplUser].ToString());
                    
                    SqlPara = SqlCmd1.Parameters.Add("@WebAccess", drow[UserMasterConstants.WebAccess].ToString());

                    SqlPara = SqlCmd1.Parameters.Add("@salesExecutiveLog", drow[UserMasterConstants.salesExecutiveLog].ToString());
                    SqlPara = SqlCmd1.Parameters.Add("@complaintsmail", drow[UserMasterConstants.complaintsmail].ToString());

                    SqlPara = SqlCmd1.Parameters.Add("@CourierDiscPer", Convert.ToDecimal(drow[UserMasterConstants.courierdiscper]));
                    SqlPara = SqlCmd1.Parameters.Add("@CargoDiscPer", Convert.ToDecimal(drow[UserMasterConstants.cargodiscper]));


                    // User_Id is input-output: the caller's id goes in, and for a new user the
                    // procedure is expected to return the generated id in the same parameter.
                    SqlPara = SqlCmd1.Parameters.Add("@User_Id", Convert.ToInt64(drow[UserMasterConstants.userId]));
                    SqlPara.Direction = ParameterDirection.InputOutput;
                    SqlPara.DbType = DbType.Int64;

                    SqlCmd1.ExecuteNonQuery();
                    // For a new user the id is read back from the parameter after execution;
                    // otherwise the id supplied in the row is returned unchanged.
                    if (drow[UserMasterConstants.OpType].ToString() == OpTypeConstants.New)
                    {
                        UserId =  Convert.ToInt64(SqlPara.Value);
                    }
                    else
                    {
                        UserId = Convert.ToInt64(drow[UserMasterConstants.userId]);
                    }
                    #endregion INSERT TblUserMaster

                }
                // With no tables in the DataSet, the transaction commits without doing anything
                // and the method returns "0".
                sqlTran.Commit();
                return UserId.ToString();
            }

            catch (SqlException mEx)
            {
                // Only SqlException is caught; other exceptions, such as a failed Convert.ToInt64,
                // still pass through the finally block and reach the caller.
                if (sqlTran != null) sqlTran.Rollback();
                return (mEx.Message);
            }
            finally
            {
                // Clearing sqlTran here keeps a finished transaction from being attached to later
                // commands that read the field.
                SqlPara = null;
                sqlTran = null;
                SqlCmd1 = null;
                DisposeConnect();
            }
        }
        #endregion

        /// <summary>
        /// Runs "USP_UserSignature_Retrieve" for a user id and returns the raw DataSet; any
        /// exception makes it return null.
        /// </summary>
        [WebMethod(Description = "USP_UserSignature_Retrieve")]
        public DataSet USP_UserSignature_Retrieve(Int64 Userid)
        {
            int RowEffect = 0;
            SqlCommand cmd = null;
            SqlParameter param1 = new SqlParameter();
            DS = new DataSet();
            MakeConnect();
            try
            {

                cmd = new SqlCommand();
                param1 = new SqlParameter();
                cmd.Connection = SqlCon;
                cmd.CommandText = "USP_UserSignature_Retrieve";
                cmd.CommandType = CommandType.StoredProcedure;
                // The command joins whatever transaction is currently stored in sqlTran, which is
                // null unless one is in progress on this instance.
                cmd.Transaction = sqlTran;

                param1 = cmd.Parameters.Add("@Userid", Userid);
                SqlDataAdap = new SqlDataAdapter(cmd);
                SqlDataAdap.Fill(DS);
                // The connection is closed before returning on success; the catch returns null
                // without calling DisposeConnect.
                DisposeConnect();

                return DS;
            }
            catch (Exception ex) { return null; }
        }

        #endregion
    }
}
