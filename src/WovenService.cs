/*
 * Exposes a SQL Server database to remote callers as ASMX web methods. Some methods are generic
 * helpers that run caller-supplied SQL text or stored procedures; others are fixed fetch and save
 * methods for records such as companies, branches, customers, users and employees. Every database
 * method follows the same sequence: MakeConnect opens the connection held in SqlCon from the
 * ConnectionString app setting, the method builds and runs its command, and DisposeConnect closes
 * it, so no connection outlives one call. Save methods take an XmlDocument, turn it into a DataSet
 * through RetDataSet, read the first row of a named table, and call a procedure inside the
 * transaction held in sqlTran, committing on success and rolling back on a SqlException. Failures
 * usually come back in-band, as a returned message string, an Error table inside the result, or
 * null, rather than as a SOAP fault. A few methods also reach the host machine's network adapters,
 * registry, files and backup folder.
 */
using System;
using System.Web.Services;
using System.Diagnostics;
using System.Xml;
using System.Web;
using System.Configuration;
using System.IO;
using System.Drawing.Imaging;
using System.Security;
using System.Management;
using System.Net.Mime;
using System.Data;
using System.Data.SqlClient;
using System.Net;
using System.Web.Services.Protocols;
namespace CALLAVEL.TARGET.BS.WebService
{
    /// <summary>
    /// ASP.NET creates one instance of this class per web request, so the public fields below carry
    /// state only within a single method call. Methods set a field before reading it, except
    /// sqlTran in the few commands that attach it without beginning a transaction.
    /// </summary>
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [WebService(Namespace = "http://tempuri.org/")]

    public class WovenService : System.Web.Services.WebService
    {
        /// <summary>
        /// The connection shared by MakeConnect, DisposeConnect and every database method. It is
        /// non-null only between those two calls, and every command built in between points at it.
        /// </summary>
        public SqlConnection SqlCon;
        public SqlCommand SqlCmd;
        /// <summary>
        /// Result holder written by the query helpers. Methods that declare their own local DS,
        /// such as the procedure fillers and the save methods, hide this field and leave it
        /// untouched.
        /// </summary>
        public DataSet DS;
        /// <summary>
        /// Rebuilt on every fill, so no command or connection from an earlier call is carried into
        /// the next one.
        /// </summary>
        public SqlDataAdapter SqlDataAdap;
        /// <summary>
        /// Transaction begun by the save methods on SqlCon. Every command run while it is pending
        /// must have its Transaction set to it, because SqlClient refuses to execute a command on a
        /// connection with a pending local transaction unless the command carries that transaction.
        /// </summary>
        public SqlTransaction sqlTran;

        /// <summary>
        /// Builds a fresh connection from the ConnectionString entry in appSettings and opens it,
        /// replacing whatever SqlCon referenced before. There is no try block, so a missing setting
        /// or an unreachable server throws into the calling method. Where that caller runs
        /// MakeConnect outside its own try, the client receives a SOAP fault.
        /// </summary>
        public void MakeConnect()
        {
            SqlCon = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["ConnectionString"]);
            SqlCon.Open();
        }
        /// <summary>
        /// Closes SqlCon and forgets it, swallowing any exception. This is what lets methods call
        /// it twice on one path, once in a catch and once after. On the second call SqlCon is null,
        /// Close throws NullReferenceException inside the try, and the method returns quietly.
        /// </summary>
        public void DisposeConnect()
        {
            try
            {
                SqlCon.Close();
                SqlCon = null;
            }
            catch (Exception es)
            {
            }
        }
        /// <summary>
        /// Returns the hardware address of a local IP-enabled network adapter with the colons
        /// removed, or a fixed literal when the database server name matches strDBConnect. WMI
        /// lists every adapter whose IPEnabled is true. Each adapter whose Description lacks WAN
        /// overwrites strMACAddress, so the last qualifying adapter wins; for example
        /// 00:1A:2B:3C:4D:5E becomes 001A2B3C4D5E. If no adapter qualifies, the result is null.
        /// </summary>
        [WebMethod(Description = "MAC Address")]
        public object FindMACAddress()
        {
            try
            {
                string strMACAddress = null;
                string strCaption = "";
                string strDBConnect = "sys";
               
                string strQuery = "SELECT * FROM Win32_NetworkAdapterConfiguration WHERE IPEnabled = True";

                ManagementObjectSearcher ms = new ManagementObjectSearcher(strQuery);
                ManagementObjectCollection moc = ms.Get();

                foreach (ManagementObject mo in moc)
                {
                    // A null Description makes ToString throw, and the outer catch turns that into
                    // a returned message.
                    strCaption = mo["Description"].ToString();

                    // IndexOf returns -1 when WAN is absent, so adding 1 and comparing with 0
                    // tests for absence. ToUpper makes wan, Wan and WAN all count as present.
                    if (strCaption.ToUpper().IndexOf("WAN") + 1 == 0)        // Check That It Is Not Wan
                    {
                        strMACAddress = mo["MacAddress"].ToString().Replace(":", "");
                    }
                }
                // The connection is opened only to read DataSource, the server name taken from the
                // connection string. When it equals strDBConnect ignoring case, the literal
                // replaces whatever address was found.
                MakeConnect();
                if (strDBConnect.ToLower() == SqlCon.DataSource.ToLower()) { strMACAddress = "sys"; }
                DisposeConnect();
                return strMACAddress;
            }
            catch (Exception exp)
            {
                // Any failure, from WMI or from the database, returns the exception text in place
                // of an address, so a caller can tell the two apart only by content.
                // DisposeConnect copes with the case where the connection was never opened.
                DisposeConnect();
                return exp.Message;
            }
        }

        /// <summary>
        /// Runs a stored procedure for its side effects. The caller's own SqlParameter objects are
        /// attached as they are, so names, types and directions come from the caller. Success
        /// returns an empty string and failure returns the bare exception message, with no prefix,
        /// unlike ExecuteProcedure. The ref array is set to null on both paths, so any output
        /// values the procedure writes are not handed back through it.
        /// </summary>
        [WebMethod]
        public string EcecuteProcedure(string ProcedureName, ref SqlParameter[] Parameters)
        {

            SqlCommand SqlCmd = new SqlCommand();
            SqlParameter Param = new SqlParameter();
            try
            {
                MakeConnect();
                SqlCmd.Connection = SqlCon;
                SqlCmd.CommandText = ProcedureName;
                SqlCmd.CommandType = CommandType.StoredProcedure;

                // A null array calls the procedure with no parameters, and an empty array behaves
                // the same way.
                if (Parameters != null)
                {
                    foreach (SqlParameter Param_loopVariable in Parameters)
                    {
                        Param = Param_loopVariable;
                        SqlCmd.Parameters.Add(Param);
                    }

                }
                SqlCmd.Connection = SqlCon;
                SqlCmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Parameters = null;
                DisposeConnect();
                return ex.Message;
            }
            DisposeConnect();
            Parameters = null;
            return "";
        }
        /// <summary>
        /// Same flow as EcecuteProcedure, but a failure returns the message prefixed with Error:
        /// and success returns the value of the first parameter after execution. The caller's own
        /// SqlParameter objects are added to the command, so any output value the procedure writes
        /// lands in that same object. That is why Parameters[0] can be read afterwards, and why a
        /// caller wanting a result must put the output parameter first.
        /// </summary>
        [WebMethod]
        public string ExecuteProcedure(string ProcedureName, ref SqlParameter[] Parameters)
        {

            SqlCommand SqlCmd = new SqlCommand();
            SqlParameter Param = new SqlParameter();
            try
            {
                MakeConnect();
                SqlCmd.Connection = SqlCon;
                SqlCmd.CommandText = ProcedureName;
                SqlCmd.CommandType = CommandType.StoredProcedure;

                if (Parameters != null)
                {
                    foreach (SqlParameter Param_loopVariable in Parameters)
                    {
                        Param = Param_loopVariable;

                        SqlCmd.Parameters.Add(Param);
                    }

                }
                SqlCmd.Connection = SqlCon;
                SqlCmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Parameters = null;
                DisposeConnect();
                return "Error: " + ex.Message;
            }
            DisposeConnect();
            // The value is read before Parameters is nulled. Convert.ToString turns both null and
            // DBNull into an empty string, so a procedure that leaves its output unset returns the
            // same as a call with no parameters; an output of 42 returns 42.
            string RetValue = Parameters != null && Parameters.Length > 0 ? Convert.ToString(Parameters[0].Value) : ""; Parameters = null;
            return RetValue;
        }
        [WebMethod]
        public string SaveDeleteHistory(string DOc, Int64 TranNo)
        {

            SqlCommand SqlCmd = new SqlCommand();
            SqlParameter Param = new SqlParameter();
            try
            {
                MakeConnect();
                SqlCmd.Connection = SqlCon;
                SqlCmd.CommandText = "MsaveDelhistory";
                SqlCmd.CommandType = CommandType.StoredProcedure;
                Param = SqlCmd.Parameters.Add("@HeaderDoc", DOc);
                // Param is reassigned to the @TranNO parameter here, so the Direction and type
                // settings that follow apply to it and not to @HeaderDoc.
                Param = SqlCmd.Parameters.Add("@TranNO", TranNo);
                Param.Direction = ParameterDirection.InputOutput;
                Param.SqlDbType = SqlDbType.Int;

                SqlCmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                DisposeConnect();
                return "Error: " + ex.Message;
            }
            DisposeConnect();
            // After execution Param.Value holds the output, and a DBNull from the procedure
            // becomes an empty string.
            return Param.Value.ToString();
        }

        /// <summary>
        /// Runs caller-supplied SQL text, with optional parameters, for its side effects. Success
        /// returns an empty string and failure the bare exception message. Row counts and any
        /// output values are discarded, and the ref array comes back null.
        /// </summary>
        [WebMethod]
        public string EcecuteQuery(string Query, ref SqlParameter[] Parameters)
        {

            SqlCommand SqlCmd = new SqlCommand();
            SqlParameter Param = new SqlParameter();
            try
            {
                MakeConnect();
                SqlCmd.Connection = SqlCon;
                SqlCmd.CommandText = Query;
                SqlCmd.CommandType = CommandType.Text;

                if (Parameters != null)
                {
                    foreach (SqlParameter Param_loopVariable in Parameters)
                    {
                        Param = Param_loopVariable;
                        SqlCmd.Parameters.Add(Param);
                    }

                }
                SqlCmd.Connection = SqlCon;
                SqlCmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Parameters = null;
                DisposeConnect();
                return ex.Message;
            }
            DisposeConnect();
            Parameters = null;
            return "";
        }
        /// <summary>
        /// Runs SQL text and returns the first column of the first row as a string.
        /// Convert.ToString gives an empty string both when no row comes back, because
        /// ExecuteScalar then returns null, and when the value is DBNull, so callers cannot tell
        /// those cases apart. A count query returning 7 yields 7. Failures return the exception
        /// message, which a caller can distinguish only by its content.
        /// </summary>
        [WebMethod()]
        public string ExecuteScalar(string Query)
        {

            SqlCommand SqlCmd = new SqlCommand();
            SqlParameter Param = new SqlParameter();
            string RetValue = null;

            try
            {
                MakeConnect();
                SqlCmd.Connection = SqlCon;
                SqlCmd.CommandText = Query;
                SqlCmd.CommandType = CommandType.Text;

                SqlCmd.Connection = SqlCon;
                RetValue = Convert.ToString(SqlCmd.ExecuteScalar());
            }
            catch (Exception ex)
            {
                DisposeConnect();
                return ex.Message;
            }
            DisposeConnect();
            return RetValue;
        }

        /// <summary>
        /// Runs SQL text with optional parameters and returns every result set as XML. Results fill
        /// the DS field, one table per result set named Table, Table1 and so on, under the default
        /// NewDataSet root, and GetXMLDoc serializes them. On failure an Error table with a single
        /// Message row is appended to DS and that XML is returned, so callers detect errors by
        /// looking for an Error element. MakeConnect sits before the try, so a connection failure
        /// is not converted this way and reaches the client as a SOAP fault.
        /// </summary>
        [WebMethod()]
        public XmlDocument FillDatasetFromQuery(string Query, ref SqlParameter[] Parameters)
        {
            XmlDocument Xdoc = null;
            int i = 0;
            SqlCommand SqlCmd = null;
            SqlParameter Param = new SqlParameter();
            DS = new DataSet();
            MakeConnect();

            try
            {

                SqlCmd = new SqlCommand();
                Param = new SqlParameter();
                SqlCmd.Connection = SqlCon;
                SqlCmd.CommandText = Query;
                SqlCmd.CommandType = CommandType.Text;

                if (Parameters != null)
                {
                    foreach (SqlParameter Param_loopVariable in Parameters)
                    {
                        Param = Param_loopVariable;
                        SqlCmd.Parameters.Add(Param);

                    }

                }

                SqlDataAdap = new SqlDataAdapter(SqlCmd);
                // Fill leaves an already open connection open, so this explicit close is what
                // releases it on the success path.
                SqlDataAdap.Fill(DS);
                DisposeConnect();

                Xdoc = GetXMLDoc(DS);
                Parameters = null;

            }
            catch (Exception ex)
            {
                // If Fill failed partway, DS may already hold earlier result tables, and the Error
                // table is added alongside them.
                Parameters = null;
                DataTable dtblError = new DataTable("Error");
                DataRow dRow = null;

                try
                {
                    dtblError.Columns.Add("Message", System.Type.GetType("System.String"));

                    dRow = dtblError.NewRow();

                    dRow["Message"] = ex.Message;
                    dtblError.Rows.Add(dRow);

                    DS.Tables.Add(dtblError);

                    Xdoc = new XmlDocument();
                    Xdoc = GetXMLDoc(DS);
                }
                catch (Exception exp)
                {
                }
               
                // If building the error table throws, Xdoc is still null and null is returned. If
                // only the serialization throws, the empty XmlDocument created just before it is
                // returned instead.
                return Xdoc;


            }

            return Xdoc;
        }


        /// <summary>
        /// Same as FillDatasetFromQuery but without parameters: SQL text goes in, all result sets
        /// come out as XML, and a failure is reported as an Error table holding the exception
        /// message.
        /// </summary>
        [WebMethod()]
        public XmlDocument FillDatasetFromQuery_new(string Query)
        {
            XmlDocument Xdoc = null;
            int i = 0;
            SqlCommand SqlCmd = null;
            SqlParameter Param = new SqlParameter();
            DS = new DataSet();
            MakeConnect();

            try
            {

                SqlCmd = new SqlCommand();
                Param = new SqlParameter();
                SqlCmd.Connection = SqlCon;
                SqlCmd.CommandText = Query;
                SqlCmd.CommandType = CommandType.Text;

                SqlDataAdap = new SqlDataAdapter(SqlCmd);
                SqlDataAdap.Fill(DS);
                DisposeConnect();

                Xdoc = GetXMLDoc(DS);


            }
            catch (Exception ex)
            {
                DataTable dtblError = new DataTable("Error");
                DataRow dRow = null;

                try
                {
                    dtblError.Columns.Add("Message", System.Type.GetType("System.String"));

                    dRow = dtblError.NewRow();

                    dRow["Message"] = ex.Message;
                    dtblError.Rows.Add(dRow);

                    DS.Tables.Add(dtblError);

                    Xdoc = new XmlDocument();
                    Xdoc = GetXMLDoc(DS);
                }
                catch (Exception exp)
                {
                }
                return Xdoc;


            }

            return Xdoc;
        }

        /// <summary>
        /// Runs a stored procedure and returns its result sets as a DataSet rather than XML, so
        /// column types survive the trip. The local DS hides the field of the same name. Caller
        /// parameters are copied by name and value only, so the server infers their types and
        /// treats every one as an input. Direction, size and type set by the caller are dropped,
        /// and no output value is returned. A failure returns the DataSet with an added Error
        /// table.
        /// </summary>
        [WebMethod()]
        public DataSet ReturnDatasetFromProcedure(string ProcedureName, ref SqlParameter[] Parameters)
        {
            DataSet dsPROC = null;
            int i = 0;
            SqlCommand SqlCmd = null;
            SqlParameter Param = new SqlParameter();

            SqlDataAdapter Sqlda = null;
            DataSet DS = null;
            DS = new DataSet();

            MakeConnect();

            try
            {
                
                SqlCmd = new SqlCommand();
                Param = new SqlParameter();
                SqlCmd.Connection = SqlCon;
                SqlCmd.CommandText = ProcedureName;
                SqlCmd.CommandType = CommandType.StoredProcedure;

                if (Parameters != null)
                {
                    foreach (SqlParameter Param_loopVariable in Parameters)
                    {
                        Param = Param_loopVariable;
                        // AddWithValue creates a new parameter instead of attaching the caller's
                        // object, so the caller's SqlParameter instances are not bound to this
                        // command.
                        SqlCmd.Parameters.AddWithValue(Param.ParameterName, Param.Value);
                    }

                }

                Sqlda = new SqlDataAdapter(SqlCmd);
                Sqlda.Fill(DS);
                DisposeConnect();

                dsPROC = DS;
                Parameters = null;
            }
            catch (Exception ex)
            {
                Parameters = null;
                DataTable dtblError = new DataTable("Error");
                DataRow dRow = null;

                try
                {
                    dtblError.Columns.Add("Message", System.Type.GetType("System.String"));

                    dRow = dtblError.NewRow();

                    dRow["Message"] = ex.Message;
                    dtblError.Rows.Add(dRow);

                    DS.Tables.Add(dtblError);

                    dsPROC = DS;

                }
                catch (Exception exp)
                {
                }
                return dsPROC;
            }

            return dsPROC;
        }

        /// <summary>
        /// XML counterpart of ReturnDatasetFromProcedure, with the same name-and-value copy of
        /// parameters and the same Error table on failure. The DataSet passes through GetXMLDoc, so
        /// all values arrive as text and null columns are left out of each row element.
        /// </summary>
        [WebMethod()]
        public XmlDocument FillDatasetFromProcedure(string ProcedureName, ref SqlParameter[] Parameters)
        {
            XmlDocument Xdoc = null;
            int i = 0;
            SqlCommand SqlCmd = null;
            SqlParameter Param = new SqlParameter();

            SqlDataAdapter Sqlda = null;
            DataSet DS = null;
            DS = new DataSet();

            MakeConnect();

            try
            {
                SqlCmd = new SqlCommand();
                Param = new SqlParameter();
                SqlCmd.Connection = SqlCon;
                SqlCmd.CommandText = ProcedureName;
                SqlCmd.CommandType = CommandType.StoredProcedure;

                if (Parameters != null)
                {
                    foreach (SqlParameter Param_loopVariable in Parameters)
                    {
                        Param = Param_loopVariable;
                        SqlCmd.Parameters.AddWithValue(Param.ParameterName, Param.Value);
                    }

                }

                Sqlda = new SqlDataAdapter(SqlCmd);
                Sqlda.Fill(DS);
                DisposeConnect();

                Xdoc = GetXMLDoc(DS);
                Parameters = null;
            }
            catch (Exception ex)
            {
                Parameters = null;
                DataTable dtblError = new DataTable("Error");
                DataRow dRow = null;

                try
                {
                    dtblError.Columns.Add("Message", System.Type.GetType("System.String"));

                    dRow = dtblError.NewRow();

                    dRow["Message"] = ex.Message;
                    dtblError.Rows.Add(dRow);

                    DS.Tables.Add(dtblError);

                    Xdoc = new XmlDocument();
                    Xdoc = GetXMLDoc(DS);
                }
                catch (Exception exp)
                {
                }
                return Xdoc;
            }

            return Xdoc;
        }
        

        /// <summary>
        /// Reports whether a SQL text query returns at least one row in its first result set.
        /// Nothing is caught, so a failing query surfaces as an exception to the caller instead of
        /// false. So does a query that returns no result set at all, because Tables[0] then does
        /// not exist.
        /// </summary>
        [WebMethod()]
        public bool ChkRecords(string StrQry)
        {

            DS = new DataSet();
            DS.Clear();
            MakeConnect();
            SqlDataAdap = new SqlDataAdapter(StrQry, SqlCon);
            SqlDataAdap.Fill(DS);
            DisposeConnect();
            if (DS.Tables[0].Rows.Count != 0)
            {
                return true;
            }
            else
                return false;

        }

        /// <summary>
        /// Returns the ConnectionString app setting that MakeConnect opens, or null when the entry
        /// is absent.
        /// </summary>
        [WebMethod()]
        public string ReturnConString()
        {

            return System.Configuration.ConfigurationSettings.AppSettings["ConnectionString"];


        }

        /// <summary>
        /// Runs SQL text and returns its result sets as XML. On failure it returns the empty
        /// XmlDocument created up front, with no document element and no error text. DisposeConnect
        /// runs in the catch and again after it, and its own catch absorbs the second call.
        /// </summary>
        [WebMethod()]
        public XmlDocument ExecuteQuery(string StrQry)
        {

            DS = new DataSet();
            System.Xml.XmlDocument Xdoc = new System.Xml.XmlDocument();
            try
            {
                MakeConnect();
                SqlDataAdap = new SqlDataAdapter(StrQry, SqlCon);
                SqlDataAdap.Fill(DS);
                // Parses DS.GetXml directly, which gives the same document GetXMLDoc would
                // produce.
                Xdoc.LoadXml(DS.GetXml());


            }
            catch (Exception exp)
            {
                DisposeConnect();
                StrQry = "";

            }
            DisposeConnect();
            StrQry = "";
            return Xdoc;
        }


        /// <summary>
        /// Serializes a DataSet to XML without schema and parses it into an XmlDocument. The root
        /// element takes the DataSet's name, and each row becomes an element named after its table
        /// with one child per non-null column. DBNull columns are omitted and every value becomes
        /// text, so the receiver must already know the column types. An empty DataSet still yields
        /// a bare root element.
        /// </summary>
        public XmlDocument GetXMLDoc(DataSet AdoDs)
        {
            System.Xml.XmlDocument Xdoc = null;
            Xdoc = new System.Xml.XmlDocument();

            Xdoc.LoadXml(AdoDs.GetXml());
            return Xdoc;
        }


        /// <summary>
        /// DataSet form of ExecuteQuery: SQL text goes in and the filled DataSet comes out. On
        /// failure the DataSet is returned as it stands, empty or partly filled, with no error
        /// marker. EnableSession lets this call use ASP.NET session state.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public DataSet ReturnDatasetFromQuery(string StrQry)
        {

            DS = new DataSet();
            try
            {
                MakeConnect();
                SqlDataAdap = new SqlDataAdapter(StrQry, SqlCon);
                SqlDataAdap.Fill(DS);


            }
            catch (Exception exp)
            {
                DisposeConnect();
                StrQry = "";

            }
            DisposeConnect();
            StrQry = "";
            return DS;
        }

        /// <summary>
        /// The one place where incoming XML becomes a DataSet. The save methods read named tables
        /// and their first row from the result, so the XML must produce those table and column
        /// names.
        /// </summary>
        public DataSet RetDataSet(XmlDocument XDOC)
        {
            return modCommon.cnvtToDs(XDOC);
        }

        /// <summary>
        /// Runs GetLogin with no parameters and returns its result sets as XML. MakeConnect sits
        /// outside the try. Any error inside the try returns null, because Xdoc is assigned only on
        /// the success path.
        /// </summary>
        [WebMethod(Description = "Login Details To Get")]


        public XmlDocument LoginRet()
        {

            XmlDocument Xdoc = null;
            int i = 0;
            SqlCommand SqlCmd = null;
            SqlParameter Param = new SqlParameter();
            DS = new DataSet();
            MakeConnect();
            try
            {
                SqlCmd = new SqlCommand();
                Param = new SqlParameter();

                SqlCmd.Connection = SqlCon;
                SqlCmd.CommandText = "GetLogin";
                SqlCmd.CommandType = CommandType.StoredProcedure;

                SqlDataAdap = new SqlDataAdapter(SqlCmd);
                SqlDataAdap.Fill(DS);
                DisposeConnect();

                Xdoc = new XmlDocument();
                return GetXMLDoc(DS);
            }
            catch (Exception exp)
            {
                return Xdoc;
            }
        }

        /// <summary>
        /// Returns the sGetUserRights rows for one user and product as XML rooted at Default, the
        /// name given to the DataSet. Unlike most methods here, errors are rethrown and reach the
        /// client as a SOAP fault, while finally still closes the connection.
        /// </summary>
        [WebMethod()]

        public XmlDocument sGetUserRights(int UserID, string Product)
        {
            XmlDocument Xdoc = null;
            DataSet DataSet = new DataSet("Default");
            SqlDataAdapter adapter = new SqlDataAdapter();
            SqlParameter param = new SqlParameter();
            SqlCommand command = new SqlCommand();
            try
            {
                MakeConnect();
                command.CommandType = System.Data.CommandType.StoredProcedure;
                command.CommandText = "sGetUserRights";

                command.Connection = SqlCon;
                param = command.Parameters.Add("@UserID", UserID);
                param = command.Parameters.Add("@Product", Product);
                adapter.SelectCommand = command;
                // The connection is already open, so Fill uses it and leaves it open for finally
                // to close.
                adapter.Fill(DataSet);
                Xdoc = GetXMLDoc(DataSet);

            }

            catch (Exception exp)
            {
                throw exp;
            }
            finally
            {
                DisposeConnect();
            }
            return Xdoc;
        }

        /// <summary>
        /// Replaces a user's rights for one product in a single transaction. First
        /// sDeleteUserRights clears them using the UserId and Product of the first row, then
        /// sSaveUserRights inserts every row of the first table. Both steps share sqlTran, so a
        /// failure on any row rolls back the delete too and the previous rights stay intact.
        /// Returns null on success and the exception message on failure.
        /// </summary>
        [WebMethod(Description = "Save User Rights")]
        public object sSaveUserRights(XmlDocument xmlDOC)
        {
            DataSet ds = new DataSet();
            try
            {
                MakeConnect();
                ds = modCommon.cnvtToDs(xmlDOC);
                sqlTran = SqlCon.BeginTransaction();

                SqlCommand command = new SqlCommand();
                SqlParameter param = new SqlParameter();

                //Delete Procedure

                command.Connection = SqlCon;
                command.Transaction = sqlTran;
                command.CommandText = "sDeleteUserRights";
                command.CommandType = CommandType.StoredProcedure;

                // Only row 0 drives the delete, so every row is expected to carry the same user
                // and product. An empty table throws here and rolls back before anything is
                // written.
                DataRow row = ds.Tables[0].Rows[0];
                command.Parameters.Add("@UserId", row["UserId"].ToString());
                command.Parameters.Add("@Product", row["Product"].ToString());
                command.ExecuteNonQuery();
                DataTable Dt = ds.Tables[0];

                //Save Procedure

                for (int i = 0; i < Dt.Rows.Count; i++)
                {
                    // Each row gets a fresh command so parameters from the previous row do not
                    // pile up. Every command must carry sqlTran to run on the transactional
                    // connection.
                    command = new SqlCommand();
                    param = new SqlParameter();
                    command.Connection = SqlCon;
                    command.Transaction = sqlTran;
                    command.CommandText = "sSaveUserRights";
                    command.CommandType = CommandType.StoredProcedure;
                    DataRow row1 = Dt.Rows[i];
                    command.Parameters.Add("@UserId", row1["UserId"].ToString());
                    command.Parameters.Add("@MenuName", row1["MenuName"].ToString());
                    command.Parameters.Add("@Enable", row1["Enable"].ToString());
                    command.Parameters.Add("@Visible", row1["Visible"].ToString());
                    command.Parameters.Add("@New", row1["New"].ToString());
                    command.Parameters.Add("@Edit", row1["Edit"].ToString());
                    command.Parameters.Add("@Del", row1["Del"].ToString());
                    command.Parameters.Add("@Search", row1["Search"].ToString());
                    command.Parameters.Add("@Cancel", row1["Cancel"].ToString());
                    command.Parameters.Add("@SlNo", row1["SlNo"].ToString());
                    command.Parameters.Add("@Print", row1["Print"].ToString());
                    command.Parameters.Add("@Save", row1["Save"].ToString());
                    command.Parameters.Add("@Product", row1["Product"].ToString());
                    command.Parameters.Add("@DisplayName", row1["DisplayName"].ToString());                    
                    // ModifyId is converted to a 16-bit integer, so a value outside -32768 to
                    // 32767, or non-numeric text, throws and rolls back the whole save. The other
                    // columns are sent as text and left to the procedure's parameter types to
                    // convert.
                    command.Parameters.Add("@ModifyId", Convert.ToInt16(row1["ModifyId"]));


                    command.ExecuteNonQuery();
                }

                sqlTran.Commit();
                DisposeConnect();
            }
            catch (Exception exp)
            {
                // sqlTran is checked because the failure may come from cnvtToDs or
                // BeginTransaction itself, before any transaction exists on this instance.
                if (sqlTran != null) sqlTran.Rollback();
                DisposeConnect();
                return exp.Message;
            }
            return null;
        }

        /// <summary>
        /// Saves one company's settings row from TBS_PARAMETERS_MST through USP_PARAMETERS_SAVE
        /// inside a transaction. Returns null on success and the SqlException message on a database
        /// error. Only SqlException is caught. A missing table or column, or a non-numeric
        /// Company_Id, propagates as a fault after finally closes the connection, and closing a
        /// connection with a pending transaction rolls that transaction back.
        /// </summary>
        [WebMethod(Description = "Parameter Save")]

        //Function To Save The Parameter

        public string ParameterSave(XmlDocument xmlDoc)
        {
            SqlCommand SqlCmd = null;
            SqlParameter Param = new SqlParameter();
            DataSet DS = new DataSet();
            // Conversion runs before the try, so malformed XML faults out before any connection is
            // opened.
            DS = RetDataSet(xmlDoc);
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                // With no tables, the empty transaction is committed and null is returned, so
                // success and having nothing to save look the same.
                if (DS.Tables.Count != 0)
                {
                    SqlCmd = new SqlCommand();
                    Param = new SqlParameter();

                    SqlCmd.Connection = SqlCon;
                    SqlCmd.CommandText = "USP_PARAMETERS_SAVE";
                    SqlCmd.CommandType = CommandType.StoredProcedure;
                    SqlCmd.Transaction = sqlTran;

                    DataRow Parameters_Head_Row = DS.Tables["TBS_PARAMETERS_MST"].Rows[0];

                    // Company_Id must parse to a 16-bit integer. Every other column is sent as
                    // text, and a DBNull value becomes an empty string through ToString.
                    Param = SqlCmd.Parameters.AddWithValue("@Company_Id", Convert.ToInt16(Parameters_Head_Row["Company_Id"]));
                    Param = SqlCmd.Parameters.AddWithValue("@With_DCRate", Parameters_Head_Row["With_DCRate"].ToString());
                    Param = SqlCmd.Parameters.AddWithValue("@Direct_Print", Parameters_Head_Row["Direct_Print"].ToString());
                    Param = SqlCmd.Parameters.AddWithValue("@With_Inventory", Parameters_Head_Row["With_Inventory"].ToString());
                    Param = SqlCmd.Parameters.AddWithValue("@Signature_Required", Parameters_Head_Row["Signature_Required"].ToString());
                    Param = SqlCmd.Parameters.AddWithValue("@Invoice_Signature_Required", Parameters_Head_Row["Invoice_Signature_Required"].ToString());
                    Param = SqlCmd.Parameters.AddWithValue("@Exceed_Days", Parameters_Head_Row["Exceed_Days"].ToString());
                    Param = SqlCmd.Parameters.AddWithValue("@Dc_No_Of_Copies", Parameters_Head_Row["Dc_No_Of_Copies"].ToString());
                    Param = SqlCmd.Parameters.AddWithValue("@Invoice_No_Of_Copies", Parameters_Head_Row["Invoice_No_Of_Copies"].ToString());
                    Param = SqlCmd.Parameters.AddWithValue("@Other_No_Of_Copies", Parameters_Head_Row["Other_No_Of_Copies"].ToString());
                    Param = SqlCmd.Parameters.AddWithValue("@Report_Left_Header", Parameters_Head_Row["Report_Left_Header"].ToString());
                    Param = SqlCmd.Parameters.AddWithValue("@Report_Center_Header", Parameters_Head_Row["Report_Center_Header"].ToString());
                    Param = SqlCmd.Parameters.AddWithValue("@Report_Right_Header", Parameters_Head_Row["Report_Right_Header"].ToString());
                    Param = SqlCmd.Parameters.AddWithValue("@Receipt_Allowance", Parameters_Head_Row["Receipt_Allowance"].ToString());
                    Param = SqlCmd.Parameters.AddWithValue("@Receipt_Allowance_Percentage", Parameters_Head_Row["Receipt_Allowance_Percentage"].ToString());
                    Param = SqlCmd.Parameters.AddWithValue("@FINANCIAL_YEAR", Parameters_Head_Row["FINANCIAL_YEAR"].ToString());
                    Param = SqlCmd.Parameters.AddWithValue("@SMR", Parameters_Head_Row["SMR"].ToString());
                    Param = SqlCmd.Parameters.AddWithValue("@RestricedMTN", Parameters_Head_Row["RestricedMTN"].ToString());
                    Param = SqlCmd.Parameters.AddWithValue("@Optype", Parameters_Head_Row["OpType"].ToString());

                    SqlCmd.ExecuteNonQuery();
                }

                sqlTran.Commit();

            }
            catch (SqlException Sqlexp)
            {
                if (sqlTran != null) sqlTran.Rollback();
                return Sqlexp.Message;
            }
            finally
            {
                // Runs on every exit. Clearing sqlTran keeps a later command on this instance from
                // picking up a finished transaction.
                Param = null;
                sqlTran = null;
                SqlCmd = null;
                DisposeConnect();
            }
            return null;
        }
        /// <summary>
        /// Returns the Usp_Return_Parameters result for one company as XML rooted at Parameters. A
        /// SqlException is written only to the debug listener and null is returned. Debug.Write is
        /// compiled out of release builds, so there the error leaves no trace. Other exceptions
        /// propagate after finally closes the connection.
        /// </summary>
        [WebMethod(Description = "Return Company parameters")]

        public XmlDocument RetParameters(Int64 Company_ID)
        {
            XmlDocument Xdoc = null;
            DataSet DataSet = new DataSet("Parameters");
            SqlDataAdapter adapter = new SqlDataAdapter();
            SqlCommand command = new SqlCommand();
            SqlParameter Param = new SqlParameter();
            try
            {
                MakeConnect();

                command.Connection = SqlCon;
                command.CommandText = "Usp_Return_Parameters";
                command.CommandType = CommandType.StoredProcedure;
                Param = command.Parameters.AddWithValue("@Company_ID", Company_ID);
                adapter.SelectCommand = command;
                adapter.Fill(DataSet);
                Xdoc = GetXMLDoc(DataSet);

            }

            catch (SqlException exp)
            {
                Debug.Write(exp.Message);
            }

            finally
            {
                DisposeConnect();
            }
            return Xdoc;
        }

        /// <summary>
        /// Asks SQL Server to back up the connected database to a file in the folder named by the
        /// Default_DB_Packup_Path setting. The BACKUP statement runs on the database server, so the
        /// path is resolved on that machine and not on the web server; the failure message prefixes
        /// the path with SqlCon.DataSource. MakeConnect sits outside the try, so a connection
        /// failure faults instead of returning that message.
        /// </summary>
        [WebMethod]

        public string DB_BackUp()
        {

            SqlCommand SqlCmd = new SqlCommand();
            string BackupPath = "";
            string Query = null;
            MakeConnect();

            try
            {
                BackupPath = System.Configuration.ConfigurationSettings.AppSettings["Default_DB_Packup_Path"];
                // The file name is TBS, then the date as ddMMyyyy, an underscore, then the hour
                // and minute without zero padding, so 9:05 gives 95. The C# literal \\\\ yields
                // two backslash characters between the configured folder and the file name.
                Query = " Backup Database " + SqlCon.Database + " To Disk = '" + BackupPath + "\\\\TBS" + DateTime.Now.Date.ToString("ddMMyyyy") + "_" + DateTime.Now.Hour.ToString() + DateTime.Now.Minute.ToString() + ".bak'";

                SqlCmd.Connection = SqlCon;
                SqlCmd.CommandText = Query;
                SqlCmd.CommandType = CommandType.Text;

                SqlCmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                string FailedMessage = "Back Up Process Failed, Please Check Configured Backup File Path :  " + SqlCon.DataSource + "\\\\" + BackupPath;
                DisposeConnect();
                return FailedMessage;
            }
            DisposeConnect();
            // On success the whole BACKUP statement is echoed back, so the caller can see the file
            // path that was used.
            return " Back Up Completed Sucessfully  (Path:-  " + Query;
        }

        /// <summary>
        /// Returns the last write time of an update executable in the TargetUpdate folder.
        /// Server.MapPath resolves the relative path against the current request's virtual
        /// directory. FileInfo does not throw for a missing file but reports its own default
        /// timestamp, so the catch does not fire in that case. For exceptions such as an invalid
        /// path, it returns DateTime.MinValue.
        /// </summary>
        [WebMethod(Description = "Get Updated Exe Date")]

        public DateTime GetUpdatedExeDate()
        {
            DateTime DtUpdatedExeDate;

            try
            {
                FileInfo fInfo = new FileInfo(Server.MapPath("TargetUpdate/TCMS.V.1.exe"));
                DtUpdatedExeDate = fInfo.LastWriteTime;
            }
            catch (Exception exp)
            {
                DtUpdatedExeDate = default(DateTime);
            }


            return DtUpdatedExeDate;

        }


        /// <summary>
        /// Writes the uploaded bytes under the ComplaintMailogFolder setting, in a subfolder named
        /// by uploadfolder, and returns the full path written. Path.GetFileName keeps only the last
        /// segment of both names, so an uploadfolder of a\b\c becomes c and a fileName of ..\x.txt
        /// becomes x.txt. FileMode.Create overwrites any existing file of the same name. A null
        /// array, a missing setting or an I/O failure returns Error: plus the message.
        /// </summary>
        [WebMethod(Description = "Upload File")]
        public string UploadFile(byte[] f, string fileName, string uploadfolder)
        {

            try
            {
                MemoryStream bStrm = new MemoryStream(f);
                string filePath = System.Configuration.ConfigurationManager.AppSettings["ComplaintMailogFolder"];
                filePath = Path.Combine(filePath, Path.GetFileName(uploadfolder));
                // CreateDirectory also builds any missing parent folders; the Exists check only
                // skips the call when the folder is already there.
                if (!Directory.Exists(filePath)) Directory.CreateDirectory(filePath);
                string path = Path.Combine(filePath, Path.GetFileName(fileName));
                using (FileStream fs = new FileStream(path, FileMode.Create)) { bStrm.WriteTo(fs); }
                bStrm.Close();
                return path;
            }
            catch (Exception ex)
            {
                return "Error: " + ex.Message;
            }

        }

        /// <summary>
        /// Sends a user id and a new password to aUserPasswordUpdate. Returns null on success and
        /// the exception message on failure, and finally closes the connection either way.
        /// </summary>
        [WebMethod(Description = "Password to Update ")]

        public string UserPasswordUpdate(Int64 lngUserId, string StrPassword)
        {
            SqlCommand SqlCmd = new SqlCommand();
            SqlParameter Param = new SqlParameter();
            SqlCmd = new SqlCommand();
            Param = new SqlParameter();

            try
            {
                MakeConnect();

                SqlCmd.Connection = SqlCon;
                SqlCmd.CommandText = "aUserPasswordUpdate";
                SqlCmd.CommandType = CommandType.StoredProcedure;
                // No transaction is begun in this method, so sqlTran is null unless an earlier
                // call on the same instance left one, and the update commits on its own.
                SqlCmd.Transaction = sqlTran;

                Param = SqlCmd.Parameters.Add("@UserId", lngUserId);
                Param = SqlCmd.Parameters.Add("@UPassword", StrPassword.ToString());
                SqlCmd.ExecuteNonQuery();
                SqlCmd = null;
                Param = null;
            }
            catch (Exception exp)
            {
                return exp.Message;
            }
            finally
            {
                DisposeConnect();
            }
            return null;
        }
        [WebMethod(Description = "Company Save")]
        public string CompanySave(XmlDocument xmlDoc, Byte[] Photo)
        {
            SqlCommand SqlCmd = null;
            SqlParameter Param = new SqlParameter();
            DataSet DS = new DataSet();
            Int64 returnvalue = 0;
            DS = RetDataSet(xmlDoc);
            
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                if (DS.Tables.Count != 0)
                {
                    SqlCmd = new SqlCommand();
                    Param = new SqlParameter();

                    SqlCmd.Connection = SqlCon;
                    SqlCmd.CommandText = "USP_COMPANY_SAVE";
                    SqlCmd.CommandType = CommandType.StoredProcedure;
                    SqlCmd.Transaction = sqlTran;
                    DataRow COMPANY_Head_Row = DS.Tables["TBS_COMPANY_MST"].Rows[0];
                    Param = SqlCmd.Parameters.Add("@Company_Name", COMPANY_Head_Row["Company_Name"].ToString());
                    Param = SqlCmd.Parameters.Add("@Company_Code", Convert.ToInt16(COMPANY_Head_Row["Company_Code"]));
                    Param = SqlCmd.Parameters.Add("@Contact_Person", COMPANY_Head_Row["Contact_Person"].ToString());
                    Param = SqlCmd.Parameters.Add("@Address1", COMPANY_Head_Row["Address1"].ToString());
                    Param = SqlCmd.Parameters.Add("@Address2", COMPANY_Head_Row["Address2"].ToString());
                    Param = SqlCmd.Parameters.Add("@Area_Code", COMPANY_Head_Row["Area_Code"].ToString());
                    Param = SqlCmd.Parameters.Add("@City", COMPANY_Head_Row["City"].ToString());
                    Param = SqlCmd.Parameters.Add("@Zip_Code", COMPANY_Head_Row["Zip_Code"].ToString());
                    Param = SqlCmd.Parameters.Add("@State", COMPANY_Head_Row["State"].ToString());
                    Param = SqlCmd.Parameters.Add("@Country", COMPANY_Head_Row["Country"].ToString());
                    Param = SqlCmd.Parameters.Add("@Phone", COMPANY_Head_Row["Phone"].ToString());
                    Param = SqlCmd.Parameters.Add("@Fax", COMPANY_Head_Row["Fax"].ToString());
                    Param = SqlCmd.Parameters.Add("@EmailId", COMPANY_Head_Row["EmailId"].ToString());
                    Param = SqlCmd.Parameters.Add("@TNGST", COMPANY_Head_Row["TNGST"].ToString());
                    Param = SqlCmd.Parameters.Add("@CST", COMPANY_Head_Row["CST"].ToString());
                    Param = SqlCmd.Parameters.Add("@TIN_No", COMPANY_Head_Row["TIN_No"].ToString());
                    Param = SqlCmd.Parameters.Add("@WebSit", COMPANY_Head_Row["WebSit"].ToString());
                    Param = SqlCmd.Parameters.Add("@Remarks", COMPANY_Head_Row["Remarks"].ToString());
                    Param = SqlCmd.Parameters.Add("@Active", COMPANY_Head_Row["Active"].ToString());
                    Param = SqlCmd.Parameters.Add("@CompanyLogo", Photo);
                    // OpType is compared exactly and case-sensitively with New, so new or NEW
                    // takes the update branch.
                    if (COMPANY_Head_Row["OpType"].ToString() == "New")
                    {
                        Param = SqlCmd.Parameters.Add("@Created_By", Convert.ToInt16(COMPANY_Head_Row["Created_By"]));
                        Param = SqlCmd.Parameters.Add("@Created_Date", COMPANY_Head_Row["Created_Date"].ToString());
                    }
                    else
                    {
                        Param = SqlCmd.Parameters.Add("@Modify_By", Convert.ToInt16(COMPANY_Head_Row["Modify_By"]));
                        Param = SqlCmd.Parameters.Add("@Modify_Date", COMPANY_Head_Row["Modify_Date"].ToString());
                    }

                    Param = SqlCmd.Parameters.Add("@Optype", COMPANY_Head_Row["OpType"].ToString());

                    // @Company_Id is added last so that Param points at it when Direction and
                    // DbType are set below. Adding another parameter after it would make those
                    // settings apply to the wrong one. A new company sent with Company_Id 0 comes
                    // back with the id the procedure writes into this parameter.
                    Param = SqlCmd.Parameters.Add("@Company_Id", Convert.ToInt16(COMPANY_Head_Row["Company_Id"]));

                    Param.Direction = ParameterDirection.InputOutput;
                    Param.DbType = DbType.Int32;
                    SqlCmd.ExecuteNonQuery();

                    if (COMPANY_Head_Row["OpType"].ToString() == "New")
                    {
                        returnvalue = System.Convert.ToInt64(Param.Value);
                    }
                    else
                    {
                        // An update returns the id as sent, converted through Int16 like the input
                        // parameter, so it must lie within -32768 to 32767.
                        returnvalue = Convert.ToInt16(COMPANY_Head_Row["Company_Id"]);
                    }

                }
                sqlTran.Commit();
                // The return value is computed before finally runs, so nulling Param there does
                // not change it.
                return Convert.ToString(returnvalue);
            }
            catch (SqlException Sqlexp)
            {
                if (sqlTran != null) sqlTran.Rollback();
                return Sqlexp.Message;
            }
            finally
            {
                Param = null;
                sqlTran = null;
                SqlCmd = null;
                DisposeConnect();
            }
        }
        /// <summary>
        /// Returns the USP_CompanyLogo_Retrieve result for one company as a DataSet, which keeps
        /// the logo column binary; the XML helpers would turn it into base64 text. Any exception
        /// returns null.
        /// </summary>
        [WebMethod(Description = "Company Logo Retrieve")]
        public DataSet CompanyLogoRetrieve(Int64 Company_Id)
        {
            int i = 0;
            SqlCommand SqlCmd = null;
            SqlParameter Param = new SqlParameter();
            DS = new DataSet();
            MakeConnect();

            try
            {
                SqlCmd = new SqlCommand();
                Param = new SqlParameter();
                SqlCmd.Connection = SqlCon;
                SqlCmd.CommandText = "USP_CompanyLogo_Retrieve";
                SqlCmd.CommandType = CommandType.StoredProcedure;
                SqlCmd.Transaction = sqlTran;


                Param = SqlCmd.Parameters.Add("@Company_Id", Company_Id);

                SqlDataAdap = new SqlDataAdapter(SqlCmd);
                SqlDataAdap.Fill(DS);
                // The filled DataSet does not depend on the connection, so it stays usable after
                // the close.
                DisposeConnect();
                return DS;

            }
            catch (Exception exp)
            {

                return null;
            }


        }

        /// <summary>
        /// Inserts or updates one customer from TBS_CUSTOMER_MST through USP_CUSTOMER_SAVE inside a
        /// transaction. Returns the customer id as text, or the SqlException message. Unlike
        /// CompanySave, it always sends both the creation and the modification audit fields, so
        /// both must be present and numeric where converted, whatever the OpType.
        /// </summary>
        [WebMethod(Description = "Customer Save")]
        public string CustomerSave(XmlDocument xmlDoc)
        {
            SqlCommand SqlCmd = null;
            SqlParameter Param = new SqlParameter();
            DataSet DS = new DataSet();
            Int64 returnvalue = 0;
            DS = RetDataSet(xmlDoc);
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                if (DS.Tables.Count != 0)
                {
                    SqlCmd = new SqlCommand();
                    Param = new SqlParameter();

                    SqlCmd.Connection = SqlCon;
                    SqlCmd.CommandText = "USP_CUSTOMER_SAVE";
                    SqlCmd.CommandType = CommandType.StoredProcedure;
                    SqlCmd.Transaction = sqlTran;
                    DataRow Customer_Head_Row = DS.Tables["TBS_CUSTOMER_MST"].Rows[0];


                    Param = SqlCmd.Parameters.Add("@Customer_Name", Customer_Head_Row["Customer_Name"].ToString());
                    Param = SqlCmd.Parameters.Add("@Customer_Code", Convert.ToInt16(Customer_Head_Row["Customer_Code"]));
                    Param = SqlCmd.Parameters.Add("@Contact_Person", Customer_Head_Row["Contact_Person"].ToString());
                    Param = SqlCmd.Parameters.Add("@Type", Customer_Head_Row["Type"].ToString());
                    Param = SqlCmd.Parameters.Add("@Address1", Customer_Head_Row["Address1"].ToString());
                    Param = SqlCmd.Parameters.Add("@Address2", Customer_Head_Row["Address2"].ToString());
                    Param = SqlCmd.Parameters.Add("@Area_Code", Customer_Head_Row["Area_Code"].ToString());
                    Param = SqlCmd.Parameters.Add("@City", Customer_Head_Row["City"].ToString());
                    Param = SqlCmd.Parameters.Add("@Zip_Code", Customer_Head_Row["Zip_Code"].ToString());
                    Param = SqlCmd.Parameters.Add("@State", Customer_Head_Row["State"].ToString());
                    Param = SqlCmd.Parameters.Add("@Country", Customer_Head_Row["Country"].ToString());
                    Param = SqlCmd.Parameters.Add("@Phone", Customer_Head_Row["Phone"].ToString());
                    Param = SqlCmd.Parameters.Add("@Fax", Customer_Head_Row["Fax"].ToString());
                    Param = SqlCmd.Parameters.Add("@EmailId", Customer_Head_Row["EmailId"].ToString());
                    Param = SqlCmd.Parameters.Add("@TIN_No", Customer_Head_Row["TIN_No"].ToString());
                    Param = SqlCmd.Parameters.Add("@Active", Customer_Head_Row["Active"].ToString());
                    // @Fyear is fed from the Finacial_Year column. A DataRow lookup by name throws
                    // ArgumentException when the column is missing, and that exception escapes the
                    // SqlException catch.
                    Param = SqlCmd.Parameters.Add("@Fyear", Customer_Head_Row["Finacial_Year"].ToString());
                    Param = SqlCmd.Parameters.Add("@Created_By", Convert.ToInt16(Customer_Head_Row["Created_By"]));
                    Param = SqlCmd.Parameters.Add("@Created_Date", Customer_Head_Row["Created_Date"].ToString());

                    Param = SqlCmd.Parameters.Add("@Modify_By", Convert.ToInt16(Customer_Head_Row["Modify_By"]));
                    Param = SqlCmd.Parameters.Add("@Modify_Date", Customer_Head_Row["Modify_Date"].ToString());

                    Param = SqlCmd.Parameters.Add("@Optype", Customer_Head_Row["OpType"].ToString());

                    // @Customer_Id is added last so the InputOutput setting below applies to it.
                    // For OpType New the procedure's value is returned, otherwise the id as sent.
                    Param = SqlCmd.Parameters.Add("@Customer_Id", Convert.ToInt16(Customer_Head_Row["Customer_Id"]));
                    Param.Direction = ParameterDirection.InputOutput;
                    Param.DbType = DbType.Int32;


                    SqlCmd.ExecuteNonQuery();
                    if (Customer_Head_Row["OpType"].ToString() == "New")
                    {
                        returnvalue = System.Convert.ToInt64(Param.Value);
                    }
                    else
                    {
                        returnvalue = Convert.ToInt16(Customer_Head_Row["Customer_Id"]);
                    }



                }

                sqlTran.Commit();
                return Convert.ToString(returnvalue);

            }
            catch (SqlException Sqlexp)
            {
                if (sqlTran != null) sqlTran.Rollback();
                return Sqlexp.Message;
            }
            finally
            {
                Param = null;
                sqlTran = null;
                SqlCmd = null;
                DisposeConnect();
            }


        }

        [WebMethod(Description = "Depatment Save")]
        public string DepartmentSave(XmlDocument xmlDoc)
        {
            SqlCommand SqlCmd = null;
            SqlParameter Param = new SqlParameter();
            DataSet DS = new DataSet();
            Int64 returnvalue = 0;
            DS = RetDataSet(xmlDoc);
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                if (DS.Tables.Count != 0)
                {
                    SqlCmd = new SqlCommand();
                    Param = new SqlParameter();

                    SqlCmd.Connection = SqlCon;
                    SqlCmd.CommandText = "usp_Department_save";
                    SqlCmd.CommandType = CommandType.StoredProcedure;
                    SqlCmd.Transaction = sqlTran;
                    DataRow Dep_Head_Row = DS.Tables["TBS_DEPARTMENT_MST"].Rows[0];


                    Param = SqlCmd.Parameters.Add("@Dep_Name", Dep_Head_Row["Dep_Name"].ToString());
                    Param = SqlCmd.Parameters.Add("@Dep_Code", Dep_Head_Row["Dep_Code"].ToString());
                    Param = SqlCmd.Parameters.Add("@Active", Dep_Head_Row["Active"].ToString());
                    Param = SqlCmd.Parameters.Add("@Created_By", Convert.ToInt16(Dep_Head_Row["Created_By"]));
                    Param = SqlCmd.Parameters.Add("@Created_Date", Dep_Head_Row["Created_Date"].ToString());

                    Param = SqlCmd.Parameters.Add("@Modify_By", Convert.ToInt16(Dep_Head_Row["Modify_By"]));
                    Param = SqlCmd.Parameters.Add("@Modify_Date", Dep_Head_Row["Modify_Date"].ToString());
                    Param = SqlCmd.Parameters.Add("@Fiscal_Year", Dep_Head_Row["Fiscal_Year"].ToString());

                    Param = SqlCmd.Parameters.Add("@Optype", Dep_Head_Row["OpType"].ToString());

                    Param = SqlCmd.Parameters.Add("@Dep_Id", Convert.ToInt16(Dep_Head_Row["Dep_Id"]));
                    Param.Direction = ParameterDirection.InputOutput;
                    Param.DbType = DbType.Int32;

                    SqlCmd.ExecuteNonQuery();

                    if (Dep_Head_Row["OpType"].ToString() == "New")
                    {
                        returnvalue = System.Convert.ToInt64(Param.Value);
                    }
                    else
                    {
                        returnvalue = Convert.ToInt16(Dep_Head_Row["Dep_Id"]);
                    }


                }

                sqlTran.Commit();
                return Convert.ToString(returnvalue);




            }
            catch (SqlException Sqlexp)
            {
                if (sqlTran != null) sqlTran.Rollback();
                return Sqlexp.Message;

            }
            finally
            {
                Param = null;
                sqlTran = null;
                SqlCmd = null;
                DisposeConnect();


            }

        }

        /// <summary>
        /// Saves one TBS_BRANCH_MST row through USP_BRANCH_SAVE, with Customer_Id linking the
        /// branch to a customer. As in CompanySave, only the audit pair matching OpType is read, so
        /// an update row may omit Created_By and a new row may omit Modify_By.
        /// </summary>
        [WebMethod(Description = " Branch Save")]
        public string BranchSave(XmlDocument xmlDoc)
        {
            SqlCommand SqlCmd = null;
            SqlParameter Param = new SqlParameter();
            DataSet DS = new DataSet();
            Int64 returnvalue = 0;
            DS = RetDataSet(xmlDoc);
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                if (DS.Tables.Count != 0)
                {
                    SqlCmd = new SqlCommand();
                    Param = new SqlParameter();

                    SqlCmd.Connection = SqlCon;
                    SqlCmd.CommandText = "USP_BRANCH_SAVE";
                    SqlCmd.CommandType = CommandType.StoredProcedure;
                    SqlCmd.Transaction = sqlTran;
                    DataRow Branch_Head_Row = DS.Tables["TBS_BRANCH_MST"].Rows[0];


                    Param = SqlCmd.Parameters.Add("@Branch_Name", Branch_Head_Row["Branch_Name"].ToString());
                    Param = SqlCmd.Parameters.Add("@Branch_Code", Convert.ToInt16(Branch_Head_Row["Branch_Code"]));
                    Param = SqlCmd.Parameters.Add("@Customer_Id", Convert.ToInt16(Branch_Head_Row["Customer_Id"]));
                    Param = SqlCmd.Parameters.Add("@Contact_Person", Branch_Head_Row["Contact_Person"].ToString());
                    Param = SqlCmd.Parameters.Add("@Address1", Branch_Head_Row["Address1"].ToString());
                    Param = SqlCmd.Parameters.Add("@Address2", Branch_Head_Row["Address2"].ToString());
                    Param = SqlCmd.Parameters.Add("@Area_Code", Branch_Head_Row["Area_Code"].ToString());
                    Param = SqlCmd.Parameters.Add("@City", Branch_Head_Row["City"].ToString());
                    Param = SqlCmd.Parameters.Add("@Zip_Code", Branch_Head_Row["Zip_Code"].ToString());
                    Param = SqlCmd.Parameters.Add("@State", Branch_Head_Row["State"].ToString());
                    Param = SqlCmd.Parameters.Add("@Country", Branch_Head_Row["Country"].ToString());
                    Param = SqlCmd.Parameters.Add("@Phone", Branch_Head_Row["Phone"].ToString());
                    Param = SqlCmd.Parameters.Add("@Fax", Branch_Head_Row["Fax"].ToString());
                    Param = SqlCmd.Parameters.Add("@EmailId", Branch_Head_Row["EmailId"].ToString());
                    Param = SqlCmd.Parameters.Add("@TIN_No", Branch_Head_Row["TIN_No"].ToString());
                    Param = SqlCmd.Parameters.Add("@Active", Branch_Head_Row["Active"].ToString());

                    if (Branch_Head_Row["OpType"].ToString() == "New")
                    {
                        Param = SqlCmd.Parameters.Add("@Created_By", Convert.ToInt16(Branch_Head_Row["Created_By"]));
                        Param = SqlCmd.Parameters.Add("@Created_Date", Branch_Head_Row["Created_Date"].ToString());
                    }
                    else
                    {
                        Param = SqlCmd.Parameters.Add("@Modify_By", Convert.ToInt16(Branch_Head_Row["Modify_By"]));
                        Param = SqlCmd.Parameters.Add("@Modify_Date", Branch_Head_Row["Modify_Date"].ToString());
                    }

                    Param = SqlCmd.Parameters.Add("@Optype", Branch_Head_Row["OpType"].ToString());

                    // @Branch_Id must stay the last parameter added so that Param refers to it for
                    // the output settings.
                    Param = SqlCmd.Parameters.Add("@Branch_Id", Convert.ToInt16(Branch_Head_Row["Branch_Id"]));
                    Param.Direction = ParameterDirection.InputOutput;
                    Param.DbType = DbType.Int32;

                    SqlCmd.ExecuteNonQuery();

                    if (Branch_Head_Row["OpType"].ToString() == "New")
                    {
                        returnvalue = System.Convert.ToInt64(Param.Value);
                    }
                    else
                    {
                        returnvalue = Convert.ToInt16(Branch_Head_Row["Branch_Id"]);
                    }


                }

                sqlTran.Commit();
                return Convert.ToString(returnvalue);




            }
            catch (SqlException Sqlexp)
            {
                if (sqlTran != null) sqlTran.Rollback();
                return Sqlexp.Message;

            }
            finally
            {
                Param = null;
                sqlTran = null;
                SqlCmd = null;
                DisposeConnect();


            }

        }

        [WebMethod(Description = "Company Branch Save")]
        public string CompanyBranchSave(XmlDocument xmlDoc)
        {
            SqlCommand SqlCmd = null;
            SqlParameter Param = new SqlParameter();
            DataSet DS = new DataSet();
            Int64 returnvalue = 0;
            DS = RetDataSet(xmlDoc);
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                if (DS.Tables.Count != 0)
                {
                    SqlCmd = new SqlCommand();
                    Param = new SqlParameter();

                    SqlCmd.Connection = SqlCon;
                    SqlCmd.CommandText = "USP_COMPANYBRANCH_SAVE";
                    SqlCmd.CommandType = CommandType.StoredProcedure;
                    SqlCmd.Transaction = sqlTran;
                    DataRow Branch_Head_Row = DS.Tables["TBS_COMPANYBRANCH_MST"].Rows[0];


                    Param = SqlCmd.Parameters.Add("@Branch_Name", Branch_Head_Row["Branch_Name"].ToString());
                    Param = SqlCmd.Parameters.Add("@Prefix", Branch_Head_Row["Prefix"].ToString());
                    Param = SqlCmd.Parameters.Add("@Branch_Code", Convert.ToInt16(Branch_Head_Row["Branch_Code"]));
                    Param = SqlCmd.Parameters.Add("@Company_Id", Convert.ToInt16(Branch_Head_Row["Company_Id"]));
                    Param = SqlCmd.Parameters.Add("@Contact_Person", Branch_Head_Row["Contact_Person"].ToString());
                    Param = SqlCmd.Parameters.Add("@Address1", Branch_Head_Row["Address1"].ToString());
                    Param = SqlCmd.Parameters.Add("@Address2", Branch_Head_Row["Address2"].ToString());
                    Param = SqlCmd.Parameters.Add("@Area_Code", Branch_Head_Row["Area_Code"].ToString());
                    Param = SqlCmd.Parameters.Add("@City", Branch_Head_Row["City"].ToString());
                    Param = SqlCmd.Parameters.Add("@Zip_Code", Branch_Head_Row["Zip_Code"].ToString());
                    Param = SqlCmd.Parameters.Add("@State", Branch_Head_Row["State"].ToString());
                    Param = SqlCmd.Parameters.Add("@Country", Branch_Head_Row["Country"].ToString());
                    Param = SqlCmd.Parameters.Add("@Phone", Branch_Head_Row["Phone"].ToString());
                    Param = SqlCmd.Parameters.Add("@Fax", Branch_Head_Row["Fax"].ToString());
                    Param = SqlCmd.Parameters.Add("@EmailId", Branch_Head_Row["EmailId"].ToString());
                    Param = SqlCmd.Parameters.Add("@TIN_No", Branch_Head_Row["TIN_No"].ToString());
                    Param = SqlCmd.Parameters.Add("@IsHeadOffice", Branch_Head_Row["IsHeadOffice"].ToString());
                    Param = SqlCmd.Parameters.Add("@IsCentralStore", Branch_Head_Row["IsCentralStore"].ToString());
                    Param = SqlCmd.Parameters.Add("@Active", Branch_Head_Row["Active"].ToString());
                    Param = SqlCmd.Parameters.Add("@Created_By", Convert.ToInt16(Branch_Head_Row["Created_By"]));
                    Param = SqlCmd.Parameters.Add("@Created_Date", Branch_Head_Row["Created_Date"].ToString());

                    Param = SqlCmd.Parameters.Add("@Modify_By", Convert.ToInt16(Branch_Head_Row["Modify_By"]));
                    Param = SqlCmd.Parameters.Add("@Modify_Date", Branch_Head_Row["Modify_Date"].ToString());

                    // Convert.ToDecimal parses text with the server's current culture, so a value
                    // such as 1500.50 depends on the decimal separator in effect. A DBNull here
                    // throws InvalidCastException, which the SqlException catch does not handle.
                    Param = SqlCmd.Parameters.Add("@PurchaseLimit", Convert.ToDecimal(Branch_Head_Row["PurchaseLimit"]));
                    Param = SqlCmd.Parameters.Add("@CST", Branch_Head_Row["CST"].ToString());
                    Param = SqlCmd.Parameters.Add("@Fyear", Branch_Head_Row["Finacial_Year"].ToString());
                    Param = SqlCmd.Parameters.Add("@Optype", Branch_Head_Row["OpType"].ToString());

                    Param = SqlCmd.Parameters.Add("@Branch_Id", Convert.ToInt16(Branch_Head_Row["Branch_Id"]));
                    Param.Direction = ParameterDirection.InputOutput;
                    Param.DbType = DbType.Int32;


                    SqlCmd.ExecuteNonQuery();
                    if (Branch_Head_Row["OpType"].ToString() == "New")
                    {
                        returnvalue = System.Convert.ToInt64(Param.Value);
                    }
                    else
                    {
                        returnvalue = Convert.ToInt16(Branch_Head_Row["Branch_Id"]);
                    }

                }

                sqlTran.Commit();
                return Convert.ToString(returnvalue);
            }

            catch (SqlException Sqlexp)
            {
                if (sqlTran != null) sqlTran.Rollback();
                return Sqlexp.Message;

            }
            finally
            {
                Param = null;
                sqlTran = null;
                SqlCmd = null;
                DisposeConnect();


            }

        }


        /// <summary>
        /// Saves one TBS_USER_MST row through USP_USER_SAVE, including password, department,
        /// branch, category and authorization fields. Returns the resulting User_Id as text, or the
        /// SqlException message.
        /// </summary>
        [WebMethod(Description = "User Save")]
        public string UserSave(XmlDocument xmlDoc)
        {
            SqlCommand SqlCmd = null;
            SqlParameter Param = new SqlParameter();
            DataSet DS = new DataSet();
            Int64 returnvalue = 0;
            DS = RetDataSet(xmlDoc);
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                if (DS.Tables.Count != 0)
                {
                    SqlCmd = new SqlCommand();
                    Param = new SqlParameter();

                    SqlCmd.Connection = SqlCon;
                    SqlCmd.CommandText = "USP_USER_SAVE";
                    SqlCmd.CommandType = CommandType.StoredProcedure;
                    SqlCmd.Transaction = sqlTran;
                    DataRow userhead = DS.Tables["TBS_USER_MST"].Rows[0];
                    Param = SqlCmd.Parameters.Add("@User_Code", userhead["User_Code"].ToString());
                    Param = SqlCmd.Parameters.Add("@User_Name", userhead["User_Name"].ToString());
                    Param = SqlCmd.Parameters.Add("@Password", userhead["Password"].ToString());
                    Param = SqlCmd.Parameters.Add("@Department", userhead["Department"].ToString());
                    Param = SqlCmd.Parameters.Add("@Designation", userhead["Designation"].ToString());
                    Param = SqlCmd.Parameters.Add("@EmailId", userhead["EmailId"].ToString());
                    Param = SqlCmd.Parameters.Add("@User_Active", userhead["User_Active"].ToString());
                    Param = SqlCmd.Parameters.Add("@Created_By", Convert.ToInt16(userhead["Created_By"]));
                    Param = SqlCmd.Parameters.Add("@Created_Date", userhead["Created_Date"].ToString());

                    Param = SqlCmd.Parameters.Add("@Modify_By", Convert.ToInt16(userhead["Modify_By"]));
                    Param = SqlCmd.Parameters.Add("@Modify_Date", userhead["Modify_Date"].ToString());

                    Param = SqlCmd.Parameters.Add("@Optype", userhead["OpType"].ToString());

                    Param = SqlCmd.Parameters.Add("@Branch_Log", userhead["Branch_Log"].ToString());
                    Param = SqlCmd.Parameters.Add("@Category_Log", userhead["Category_Log"].ToString());
                    Param = SqlCmd.Parameters.Add("@Authorization", userhead["Authorization"].ToString());
                    // @User_Id is added last for the same reason as in the other save methods:
                    // Param must reference it when it is marked InputOutput.
                    Param = SqlCmd.Parameters.Add("@User_Id", Convert.ToInt16(userhead["User_Id"]));
                    Param.Direction = ParameterDirection.InputOutput;
                    Param.DbType = DbType.Int32;

                    SqlCmd.ExecuteNonQuery();
                    if (userhead["OpType"].ToString() == "New")
                    {
                        returnvalue = System.Convert.ToInt64(Param.Value);
                    }
                    else
                    {
                        returnvalue = Convert.ToInt16(userhead["User_Id"]);
                    }



                }
                sqlTran.Commit();
                return Convert.ToString(returnvalue);
            }
            catch (SqlException Sqlexp)
            {
                if (sqlTran != null) sqlTran.Rollback();
                return Sqlexp.Message;
            }
            finally
            {
                Param = null;
                sqlTran = null;
                SqlCmd = null;
                DisposeConnect();
            }
        }

        /// <summary>
        /// Returns the bUserDet rows for one user id as XML. A failure inside the try returns null,
        /// because Xdoc is assigned only on the success path.
        /// </summary>
        [WebMethod(Description = "User Details To Get")]

        public XmlDocument UserRet(Int64 lngUserid)
        {
            XmlDocument Xdoc = null;
            int i = 0;
            SqlCommand SqlCmd = null;
            SqlParameter Param = new SqlParameter();
            DS = new DataSet();
            MakeConnect();
            try
            {
                SqlCmd = new SqlCommand();
                Param = new SqlParameter();

                SqlCmd.Connection = SqlCon;
                SqlCmd.CommandText = "bUserDet";
                SqlCmd.CommandType = CommandType.StoredProcedure;
                Param = SqlCmd.Parameters.Add("@Userid", lngUserid);

                SqlDataAdap = new SqlDataAdapter(SqlCmd);
                SqlDataAdap.Fill(DS);
                DisposeConnect();

                Xdoc = new XmlDocument();
                return GetXMLDoc(DS);
            }
            catch (Exception exp)
            {
                return Xdoc;
            }
        }

        /// <summary>
        /// Saves one TBS_Employee_Mst row through USP_EMPLOYEE_SAVE and returns the employee id as
        /// text, or the SqlException message. For an update the id is read from Emp_Id with ToInt64
        /// rather than through Int16.
        /// </summary>
        [WebMethod(Description = "Employee Save")]
        public string EmployeeSave(XmlDocument xmlDoc)
        {
            SqlCommand SqlCmd = null;
            SqlParameter Param = new SqlParameter();
            DataSet DS = new DataSet();
            Int64 returnvalue = 0;
            Int64 id = 0;
            DS = RetDataSet(xmlDoc);
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                if (DS.Tables.Count != 0)
                {
                    SqlCmd = new SqlCommand();
                    Param = new SqlParameter();

                    SqlCmd.Connection = SqlCon;
                    SqlCmd.CommandText = "USP_EMPLOYEE_SAVE";
                    SqlCmd.CommandType = CommandType.StoredProcedure;
                    SqlCmd.Transaction = sqlTran;
                    DataRow EMPHeadRow = DS.Tables["TBS_Employee_Mst"].Rows[0];
                    Param = SqlCmd.Parameters.Add("@Emp_Name", EMPHeadRow["Emp_Name"].ToString());
                    Param = SqlCmd.Parameters.Add("@Dep_Id", Convert.ToInt16(EMPHeadRow["Dep_Id"]));
                    Param = SqlCmd.Parameters.Add("@Active", EMPHeadRow["Active"].ToString());
                    Param = SqlCmd.Parameters.Add("@BRANCH_ID", Convert.ToInt16(EMPHeadRow["BRANCH_ID"]));

                    Param = SqlCmd.Parameters.Add("@Created_By", Convert.ToInt16(EMPHeadRow["Created_By"]));
                    Param = SqlCmd.Parameters.Add("@Created_Date", EMPHeadRow["Created_Date"].ToString());

                    Param = SqlCmd.Parameters.Add("@Modify_By", Convert.ToInt16(EMPHeadRow["Modify_By"]));
                    Param = SqlCmd.Parameters.Add("@Modify_Date", EMPHeadRow["Modify_Date"].ToString());

                    String TEMP = string.Empty;

                    Param = SqlCmd.Parameters.Add("@Fyear", EMPHeadRow["Finacial_Year"].ToString());
                    Param = SqlCmd.Parameters.Add("@Optype", EMPHeadRow["OpType"].ToString());

                    // Emp_Code is added before Emp_Id so that Param ends on @Emp_Id. Only that
                    // parameter becomes InputOutput, and Emp_Code stays a plain Int16 input.
                    Param = SqlCmd.Parameters.Add("@Emp_Code", Convert.ToInt16(EMPHeadRow["Emp_Code"]));
                    Param = SqlCmd.Parameters.Add("@Emp_Id", Convert.ToInt16(EMPHeadRow["Emp_Id"]));

                    Param.Direction = ParameterDirection.InputOutput;
                    Param.DbType = DbType.Int32;

                    SqlCmd.ExecuteNonQuery();
                    if (EMPHeadRow["OpType"].ToString() == "New")
                        id = System.Convert.ToInt64(Param.Value);
                    else
                        id = System.Convert.ToInt64(EMPHeadRow["Emp_Id"]);

                }

                sqlTran.Commit();
                return Convert.ToString(id);
            }
            catch (SqlException Sqlexp)
            {
                if (sqlTran != null) sqlTran.Rollback();
                return Sqlexp.Message;
            }
            finally
            {
                Param = null;
                sqlTran = null;
                SqlCmd = null;
                DisposeConnect();
            }
        }

        /// <summary>
        /// Reads one named value from a fixed key under HKEY_CURRENT_USER and returns it as text.
        /// The hive belongs to the account the web process runs under, not to the calling client. A
        /// missing value gives an empty string through Convert.ToString(null). A missing key makes
        /// OpenSubKey return null, the GetValue call then throws, and null is returned.
        /// </summary>
        [WebMethod]
        public string GetMachineDtls(string ValueName)
        {
            string strreturnvalue = "";
            try
            {
                Microsoft.Win32.RegistryKey RegKey = null;
                RegKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\SyreNia");

                if (RegKey.GetValue(ValueName) == null)
                {
                    strreturnvalue = Convert.ToString(RegKey.GetValue(ValueName));
                }
                else
                {
                    strreturnvalue = Convert.ToString(RegKey.GetValue(ValueName));
                }
                return strreturnvalue;
            }
            catch (Exception exp)
            {
                strreturnvalue = null;
                return strreturnvalue;
            }


        }

        /// <summary>
        /// Stores five registration fields from the first row of the first table under the same
        /// HKEY_CURRENT_USER key that GetMachineDtls reads. CreateSubKey opens the key or creates
        /// it. Values are written only when the table has exactly one row; zero or several rows
        /// write nothing but still return true. Any exception, including a missing column, returns
        /// false.
        /// </summary>
        [WebMethod]
        public Boolean RegisterDtls(XmlDocument xmlDoc)
        {
            try
            {
                DS = RetDataSet(xmlDoc);
                Microsoft.Win32.RegistryKey RegKey = null;
                RegKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\SyreNia");
                if (DS.Tables[0].Rows.Count == 1)
                {
                    RegKey.SetValue("Productname", DS.Tables[0].Rows[0]["Productname"], Microsoft.Win32.RegistryValueKind.String);
                    RegKey.SetValue("SerialKey", DS.Tables[0].Rows[0]["SerialKey"], Microsoft.Win32.RegistryValueKind.String);
                    RegKey.SetValue("RegistredDate", DS.Tables[0].Rows[0]["RegistredDate"], Microsoft.Win32.RegistryValueKind.String);
                    RegKey.SetValue("ValidUpto", DS.Tables[0].Rows[0]["ValidUpto"], Microsoft.Win32.RegistryValueKind.String);
                    RegKey.SetValue("Owner", DS.Tables[0].Rows[0]["Owner"], Microsoft.Win32.RegistryValueKind.String);

                }

                return true;
            }
            catch (Exception exp)
            {
                return false;
            }

        }

        /// <summary>
        /// Returns the web server's local time, not the database server's clock and not UTC.
        /// </summary>
        [WebMethod]
        public DateTime ServiceDate()
        {
            DateTime ServerDate;
            try
            {
                ServerDate = DateTime.Now;
            }
            catch (Exception e)
            {
                ServerDate = System.DateTime.Now;
            }

            return ServerDate;
        }
    }
}
