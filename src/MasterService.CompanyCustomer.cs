/*
 * Saves company, company branch and customer master records, and fetches a company logo, as SOAP
 * web methods that share the partial class's connection helpers and fields. Each save turns the
 * XML into a DataSet, maps the first row of a named table onto a stored procedure's parameters and
 * runs it inside the shared sqlTran transaction. It then returns the record id as a string, or the
 * SQL error message after a rollback. The id comes back through an in/out parameter for new
 * records and is taken from the row itself otherwise. CustomerSave can also write a sales
 * executive log row in the same transaction, using the customer id it has just obtained.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml;
using ASK.TIMMS.CONSTANTS;

namespace CALLAVEL.TARGET.BS.WebService
{
    public partial class MasterService : System.Web.Services.WebService
    {
        [WebMethod(Description = "Company Save")]
        public string CompanySave(XmlDocument xmlDoc, Byte[] Photo)
        {
            SqlCommand Cmd = null;
            SqlParameter Para = new SqlParameter();
            DataSet dst = new DataSet();
            long ReturnId = 0;
            // Deserialized outside the try, so a malformed document fails before any connection is
            // made.
            dst = XMLDeSerializer.ConvertToDataSet(xmlDoc);

            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();


                // Zero tables skips the procedure but still commits, and "0" is returned.
                if (dst.Tables.Count != 0)
                {

                    Cmd = new SqlCommand();
                    Para = new SqlParameter();
                    Cmd.Connection = SqlCon;
                    Cmd.CommandText = "USP_COMPANY_SAVE";
                    Cmd.CommandType = CommandType.StoredProcedure;
                    Cmd.Transaction = sqlTran;

                    DataRow drtmp;
                    // Only row 0 of the company table is used; an empty table throws
                    // IndexOutOfRangeException, which is not a SqlException and so escapes the
                    // catch below.
                    drtmp = dst.Tables[CompanyMasterConstants.TableName].Rows[0];

                    Para = Cmd.Parameters.Add("@Company_Name", drtmp[CompanyMasterConstants.CompanyName].ToString());
                    // The company code is converted to a number, so a blank or DBNull value throws
                    // before the procedure runs.
                    Para = Cmd.Parameters.Add("@Company_Code", Convert.ToInt64(drtmp[CompanyMasterConstants.CompanyCode]));
                    Para = Cmd.Parameters.Add("@Contact_Person", drtmp[CompanyMasterConstants.ContactPerson].ToString());
                    Para = Cmd.Parameters.Add("@Address1", drtmp[CompanyMasterConstants.Address1].ToString());
                    Para = Cmd.Parameters.Add("@Address2", drtmp[CompanyMasterConstants.Address2].ToString());
                    Para = Cmd.Parameters.Add("@Area_Code", drtmp[CompanyMasterConstants.AreaCode].ToString());
                    Para = Cmd.Parameters.Add("@City", drtmp[CompanyMasterConstants.City].ToString());
                    Para = Cmd.Parameters.Add("@Zip_Code", drtmp[CompanyMasterConstants.ZipCode].ToString());
                    Para = Cmd.Parameters.Add("@State", drtmp[CompanyMasterConstants.State].ToString());
                    Para = Cmd.Parameters.Add("@Country", drtmp[CompanyMasterConstants.Country].ToString());
                    Para = Cmd.Parameters.Add("@Phone", drtmp[CompanyMasterConstants.Phone].ToString());
                    Para = Cmd.Parameters.Add("@Fax", drtmp[CompanyMasterConstants.Fax].ToString());
                    Para = Cmd.Parameters.Add("@EmailId", drtmp[CompanyMasterConstants.EmailId].ToString());
                    Para = Cmd.Parameters.Add("@TNGST", drtmp[CompanyMasterConstants.TNGST].ToString());
                    Para = Cmd.Parameters.Add("@CST", drtmp[CompanyMasterConstants.CST].ToString());

                    Para = Cmd.Parameters.Add("@TIN_No", drtmp[CompanyMasterConstants.TINNO].ToString());
                    Para = Cmd.Parameters.Add("@WebSit", drtmp[CompanyMasterConstants.Website].ToString());
                    Para = Cmd.Parameters.Add("@Remarks", drtmp[CompanyMasterConstants.Remarks].ToString());
                    Para = Cmd.Parameters.Add("@Active", drtmp[CompanyMasterConstants.Active].ToString());
                    Para = Cmd.Parameters.Add("@Company_EmailId", drtmp[CompanyMasterConstants.Company_MailId].ToString());
                    Para = Cmd.Parameters.Add("@mailpassword", drtmp[CompanyMasterConstants.Mailpassword].ToString());
                    Para = Cmd.Parameters.Add("@smtpserver", drtmp[CompanyMasterConstants.Smtpserver].ToString());
                    Para = Cmd.Parameters.Add("@smtpport", drtmp[CompanyMasterConstants.Smtpport].ToString());
                    // The mail settings travel as strings except this flag, which
                    // Convert.ToBoolean parses from values such as "true" or "False"; text like
                    // "1" throws FormatException.
                    Para = Cmd.Parameters.Add("@sslrequired", Convert.ToBoolean(drtmp[CompanyMasterConstants.Sslrequired]));
                    // Passed as-is, and the parameter type is inferred from the byte array.
                    Para = Cmd.Parameters.Add("@CompanyLogo", Photo);

                    // Only an exact, case-sensitive "New" selects the creation audit pair;
                    // anything else counts as an edit and sends the modification pair.
                    if (drtmp[CompanyMasterConstants.Optype].ToString() == "New")
                    {
                        Para = Cmd.Parameters.Add("@Created_By", Convert.ToInt64(drtmp[CompanyMasterConstants.CreatedBy]));
                        Para = Cmd.Parameters.Add("@Created_Date", drtmp[CompanyMasterConstants.CreatedDate].ToString());

                    }
                    else
                    {
                        Para = Cmd.Parameters.Add("@Modify_By", Convert.ToInt64(drtmp[CompanyMasterConstants.ModifyBy]));
                        Para = Cmd.Parameters.Add("@Modify_Date", drtmp[CompanyMasterConstants.ModifyDate].ToString());
                    }

                    Para = Cmd.Parameters.Add("@PortOfLoad", drtmp[CompanyMasterConstants.PortOfLoad].ToString());
                    Para = Cmd.Parameters.Add("@Optype", drtmp[CompanyMasterConstants.Optype].ToString());
                    // @Company_Id is added last because Para references the latest Add, so the
                    // InputOutput direction and Int64 type below apply to it.
                    Para = Cmd.Parameters.Add("@Company_Id", Convert.ToInt64(drtmp[CompanyMasterConstants.CompanyId]));

                    Para.Direction = ParameterDirection.InputOutput;
                    Para.DbType = DbType.Int64;
                    Cmd.ExecuteNonQuery();

                    // A new company's id is the value USP_COMPANY_SAVE wrote back into Para; an
                    // edit returns the CompanyId from the row, so 15 gives "15".
                    if (drtmp[CompanyMasterConstants.Optype].ToString() == "New")
                    {
                        ReturnId = Convert.ToInt64(Para.Value);
                    }
                    else
                    {
                        ReturnId = Convert.ToInt64(drtmp[CompanyMasterConstants.CompanyId]);
                    }

                }
                sqlTran.Commit();

                return Convert.ToString(ReturnId);
            }
            catch (SqlException sqlError)
            {
                if (sqlTran != null) sqlTran.Rollback();
                // The error text is returned in place of an id, so a caller must check whether the
                // string parses as a number.
                return sqlError.Message;
            }
            finally
            {
                Para = null;
                // Resets the shared transaction field so a later call starts from null.
                sqlTran = null;
                Cmd = null;
                DisposeConnect();
            }
        }

        /// <summary>
        /// Returns whatever result sets USP_CompanyLogo_Retrieve yields for the company, loaded
        /// into the shared DS field, or null if anything throws.
        /// </summary>
        [WebMethod(Description = "Company Logo Retrieve")]
        public DataSet CompanyLogoRetrieve(Int64 Company_Id)
        {
            int ByteRetrieved = 0;
            SqlCommand Cmd = null;
            SqlParameter Para = new SqlParameter();
            DS = new DataSet();
            // MakeConnect runs before the try, so a connection failure here propagates instead of
            // producing null.
            MakeConnect();

            try
            {
                Cmd = new SqlCommand();
                Para = new SqlParameter();
                Cmd.Connection = SqlCon;
                Cmd.CommandText = "USP_CompanyLogo_Retrieve";
                Cmd.CommandType = CommandType.StoredProcedure;
                // The command takes the shared sqlTran field, which the save methods set to null
                // when they finish.
                Cmd.Transaction = sqlTran;
                Para = Cmd.Parameters.Add("@Company_Id", Company_Id);
                // SqlDataAdap is also a shared field; Fill runs the command and loads each
                // returned result set into DS as a table.
                SqlDataAdap = new SqlDataAdapter(Cmd);
                SqlDataAdap.Fill(DS);
                // With no finally block, DisposeConnect is called separately on the success path
                // and in the catch.
                DisposeConnect();
                return DS;
            }
            catch (Exception)
            {
                DisposeConnect();
                // Any exception, not only SqlException, yields null, so a null result says nothing
                // about the cause.
                return null;
            }

        }

        /// <summary>
        /// Saves one branch row through USP_COMPANYBRANCH_SAVE, in the same connect, transact,
        /// execute and commit order as CompanySave.
        /// </summary>
        [WebMethod(Description = "Company Branch Save")]
        public string CompanyBranchSave(XmlDocument xmlDoc)
        {
            SqlCommand Cmd = null;
            SqlParameter Para = new SqlParameter();
            DataSet dst = new DataSet();
            long ReturnId = 0;
            dst = XMLDeSerializer.ConvertToDataSet(xmlDoc);

            try
            {
                MakeConnect();

                sqlTran = SqlCon.BeginTransaction();


                if (dst.Tables.Count != 0)
                {

                    Cmd = new SqlCommand();
                    Para = new SqlParameter();
                    Cmd.Connection = SqlCon;
                    Cmd.CommandText = "USP_COMPANYBRANCH_SAVE";
                    Cmd.CommandType = CommandType.StoredProcedure;
                    Cmd.Transaction = sqlTran;

                    DataRow drtmp;
                    // As in the other saves, only the first row of the branch table is read.
                    drtmp = dst.Tables[BranchMasterConstants.TableName].Rows[0];

                    Para = Cmd.Parameters.Add("@Branch_Name", drtmp[BranchMasterConstants.BranchName].ToString());
                    Para = Cmd.Parameters.Add("@Prefix", drtmp[BranchMasterConstants.Prefix].ToString());
                    Para = Cmd.Parameters.Add("@Branch_Code", Convert.ToInt64(drtmp[BranchMasterConstants.BranchCode]));
                    Para = Cmd.Parameters.Add("@Company_Id", Convert.ToInt64(drtmp[BranchMasterConstants.CompanyId]));
                    Para = Cmd.Parameters.Add("@Contact_Person", drtmp[BranchMasterConstants.ContactPerson].ToString());
                    Para = Cmd.Parameters.Add("@Address1", drtmp[BranchMasterConstants.Address1].ToString());
                    Para = Cmd.Parameters.Add("@Address2", drtmp[BranchMasterConstants.Address2].ToString());
                    Para = Cmd.Parameters.Add("@Area_Code", drtmp[BranchMasterConstants.AreaCode].ToString());
                    Para = Cmd.Parameters.Add("@City", drtmp[BranchMasterConstants.City].ToString());
                    Para = Cmd.Parameters.Add("@Zip_Code", drtmp[BranchMasterConstants.ZipCode].ToString());
                    Para = Cmd.Parameters.Add("@State", drtmp[BranchMasterConstants.State].ToString());
                    Para = Cmd.Parameters.Add("@Country", drtmp[BranchMasterConstants.Country].ToString());
                    Para = Cmd.Parameters.Add("@Phone", drtmp[BranchMasterConstants.Phone].ToString());
                    Para = Cmd.Parameters.Add("@Fax", drtmp[BranchMasterConstants.Fax].ToString());
                    Para = Cmd.Parameters.Add("@EmailId", drtmp[BranchMasterConstants.EmailId].ToString());
                    Para = Cmd.Parameters.Add("@TIN_No", drtmp[BranchMasterConstants.TINNO].ToString());
                    Para = Cmd.Parameters.Add("@IsHeadOffice", drtmp[BranchMasterConstants.IsHeadOffice].ToString());
                    Para = Cmd.Parameters.Add("@IsCentralStore", drtmp[BranchMasterConstants.IsCentralStore].ToString());
                    Para = Cmd.Parameters.Add("@Active", drtmp[BranchMasterConstants.Active].ToString());
                    // Unlike CompanySave, both the creation and the modification audit values are
                    // always sent, so both user ids must convert to Int64 even for a new branch.
                    Para = Cmd.Parameters.Add("@Created_By", Convert.ToInt64(drtmp[BranchMasterConstants.CreatedBy]));
                    Para = Cmd.Parameters.Add("@Created_Date", drtmp[BranchMasterConstants.CreatedDate].ToString());
                    Para = Cmd.Parameters.Add("@Modify_By", Convert.ToInt64(drtmp[BranchMasterConstants.ModifyBy]));
                    Para = Cmd.Parameters.Add("@Modify_Date", drtmp[BranchMasterConstants.ModifyDate].ToString());
                    // The purchase limit is parsed as a decimal; DBNull or non-numeric text throws
                    // before the call.
                    Para = Cmd.Parameters.Add("@PurchaseLimit", Convert.ToDecimal(drtmp[BranchMasterConstants.PurchaseLimit]));
                    Para = Cmd.Parameters.Add("@CST", drtmp[BranchMasterConstants.CST].ToString());
                    Para = Cmd.Parameters.Add("@Fyear", drtmp[BranchMasterConstants.Finacial_Year].ToString());
                    Para = Cmd.Parameters.Add("@Optype", drtmp[BranchMasterConstants.Optype].ToString());
                    Para = Cmd.Parameters.Add("@STNo", drtmp[BranchMasterConstants.STNo].ToString());
                    Para = Cmd.Parameters.Add("@BankId", drtmp[BranchMasterConstants.BankId].ToString());
                    Para = Cmd.Parameters.Add("@webBranch", drtmp[BranchMasterConstants.webBranch].ToString());

                    // @Branch_Id is the last parameter added, which lets the next two lines
                    // configure it as the Int64 in/out id.
                    Para = Cmd.Parameters.Add("@Branch_Id", Convert.ToInt64(drtmp[BranchMasterConstants.BranchId]));

                    Para.Direction = ParameterDirection.InputOutput;
                    Para.DbType = DbType.Int64;

                    Cmd.ExecuteNonQuery();

                    // The check compares against OpTypeConstants.New rather than a literal; a new
                    // branch takes its id from the procedure, and an edited branch returns its own
                    // BranchId.
                    if (drtmp[BranchMasterConstants.Optype].ToString() == OpTypeConstants.New)
                    {
                        ReturnId = Convert.ToInt64(Para.Value);
                    }
                    else
                    {
                        ReturnId = Convert.ToInt64(drtmp[BranchMasterConstants.BranchId]);
                    }

                }

                sqlTran.Commit();

                return Convert.ToString(ReturnId);
            }
            catch (SqlException sqlError)
            {
                if (sqlTran != null) sqlTran.Rollback();

                return sqlError.Message;
            }
            finally
            {
                Para = null;
                sqlTran = null;
                Cmd = null;
                DisposeConnect();
            }
        }

        /// <summary>
        /// Saves a customer through USP_CUSTOMERSAVE and, when the DataSet holds exactly two
        /// tables, a sales executive log entry through USP_SalesExecutiveLog_Save; both are
        /// committed together or rolled back together on a SqlException.
        /// </summary>
        [WebMethod(Description = "Customer Save")]
        public string CustomerSave(XmlDocument xmlDoc)
        {
            SqlCommand Cmd = null;
            SqlParameter Para = new SqlParameter();
            DataSet dst = new DataSet();
            long ReturnId = 0;
            dst = XMLDeSerializer.ConvertToDataSet(xmlDoc);

            try
            {
                MakeConnect();

                sqlTran = SqlCon.BeginTransaction();


                if (dst.Tables.Count != 0)
                {
                    // here for Customer table
                    Cmd = new SqlCommand();
                    Para = new SqlParameter();
                    Cmd.Connection = SqlCon;
                    Cmd.CommandText = "USP_CUSTOMERSAVE";
                    Cmd.CommandType = CommandType.StoredProcedure;
                    Cmd.Transaction = sqlTran;

                    DataRow drtmp;
                    // Only the first customer row is saved.
                    drtmp = dst.Tables[CustomerMasterConstants.TableName].Rows[0];
                    Para = Cmd.Parameters.Add("@CustomerName", drtmp[CustomerMasterConstants.CustomerName].ToString());
                    Para = Cmd.Parameters.Add("@CustomerCode", drtmp[CustomerMasterConstants.CustomerCode].ToString());
                    Para = Cmd.Parameters.Add("@ContactPerson", drtmp[CustomerMasterConstants.ContactPerson].ToString());
                    Para = Cmd.Parameters.Add("@CompanyId", Convert.ToInt64(drtmp[CustomerMasterConstants.CompanyId]));
                    Para = Cmd.Parameters.Add("@BrnachID", Convert.ToInt64(drtmp[CustomerMasterConstants.BranchID]));
                    Para = Cmd.Parameters.Add("@Address1", drtmp[CustomerMasterConstants.Address1].ToString());
                    Para = Cmd.Parameters.Add("@Address2", drtmp[CustomerMasterConstants.Address2].ToString());
                    Para = Cmd.Parameters.Add("@Address3", drtmp[CustomerMasterConstants.Address3].ToString());
                    Para = Cmd.Parameters.Add("@AreaCode", drtmp[CustomerMasterConstants.AreaCode].ToString());
                    Para = Cmd.Parameters.Add("@City", drtmp[CustomerMasterConstants.City].ToString());
                    Para = Cmd.Parameters.Add("@ZipCode", drtmp[CustomerMasterConstants.ZipCode].ToString());
                    Para = Cmd.Parameters.Add("@State", drtmp[CustomerMasterConstants.State].ToString());
                    // State and country are sent both as names and as numeric ids, and the ids
                    // must convert to Int64.
                    Para = Cmd.Parameters.Add("@CusStateId", Convert.ToInt64(drtmp[CustomerMasterConstants.StateId]));
                    Para = Cmd.Parameters.Add("@Country", drtmp[CustomerMasterConstants.Country].ToString());
                    Para = Cmd.Parameters.Add("@CusCountryId", Convert.ToInt64(drtmp[CustomerMasterConstants.CountryId]));
                    Para = Cmd.Parameters.Add("@Phone", drtmp[CustomerMasterConstants.Phone].ToString());
                    Para = Cmd.Parameters.Add("@Fax", drtmp[CustomerMasterConstants.Fax].ToString());
                    Para = Cmd.Parameters.Add("@EmailId", drtmp[CustomerMasterConstants.EmailId].ToString());
                    Para = Cmd.Parameters.Add("@TINNo", drtmp[CustomerMasterConstants.TINNO].ToString());
                    Para = Cmd.Parameters.Add("@CST", drtmp[CustomerMasterConstants.CST].ToString());
                    Para = Cmd.Parameters.Add("@Website", drtmp[CustomerMasterConstants.Website].ToString());
                    Para = Cmd.Parameters.Add("@Active", drtmp[CustomerMasterConstants.Active].ToString());
                    Para = Cmd.Parameters.Add("@Fyear", drtmp[CustomerMasterConstants.Finacial_Year].ToString());
                    Para = Cmd.Parameters.Add("@CreditDays", drtmp[CustomerMasterConstants.CreditDays].ToString());
                    Para = Cmd.Parameters.Add("@Walkin", drtmp[CustomerMasterConstants.Walkin].ToString());
                    Para = Cmd.Parameters.Add("@SalesExcutiveId", Convert.ToInt64(drtmp[CustomerMasterConstants.SalesExcutiveId]));
                    // Both audit pairs are always sent, as in CompanyBranchSave, so every user id
                    // column must hold a number.
                    Para = Cmd.Parameters.Add("@CreatedBy", Convert.ToInt64(drtmp[CustomerMasterConstants.CreatedBy]));
                    Para = Cmd.Parameters.Add("@CreatedDate", drtmp[CustomerMasterConstants.CreatedDate].ToString());
                    Para = Cmd.Parameters.Add("@ModifyBy", Convert.ToInt64(drtmp[CustomerMasterConstants.ModifyBy]));
                    Para = Cmd.Parameters.Add("@ModifyDate", drtmp[CustomerMasterConstants.ModifyDate].ToString());
                    Para = Cmd.Parameters.Add("@Optype", drtmp[CustomerMasterConstants.Optype].ToString());
                    Para = Cmd.Parameters.Add("@PayMode", drtmp[CustomerMasterConstants.PayMode].ToString());
                    Para = Cmd.Parameters.Add("@Inv_Value", drtmp[CustomerMasterConstants.Inv_Value].ToString());
                    Para = Cmd.Parameters.Add("@STNo", drtmp[CustomerMasterConstants.STNo].ToString());
                    Para = Cmd.Parameters.Add("@GSTNo", drtmp[CustomerMasterConstants.GSTNo].ToString());
                    Para = Cmd.Parameters.Add("@PANNo", drtmp[CustomerMasterConstants.PANNo].ToString());
                    Para = Cmd.Parameters.Add("@Group_Id", Convert.ToInt64(drtmp[CustomerMasterConstants.Group_Id]));
                    // The opening balance becomes a double; a DBNull value throws
                    // InvalidCastException.
                    Para = Cmd.Parameters.Add("@OpeningBal", Convert.ToDouble(drtmp[CustomerMasterConstants.OpeningBal]));
                    Para = Cmd.Parameters.Add("@OpeningDate", drtmp[CustomerMasterConstants.OpeningDate].ToString());
                    Para = Cmd.Parameters.Add("@AccBranch", drtmp[CustomerMasterConstants.AccBranch].ToString());
                    Para = Cmd.Parameters.Add("@AccNo", drtmp[CustomerMasterConstants.AccNo].ToString());
                    Para = Cmd.Parameters.Add("@IFSCCode", drtmp[CustomerMasterConstants.IFSCCode].ToString());
                    Para = Cmd.Parameters.Add("@SwiftCode", drtmp[CustomerMasterConstants.SwiftCode].ToString());
                    Para = Cmd.Parameters.Add("@MICRCode", drtmp[CustomerMasterConstants.MICRCode].ToString());
                    Para = Cmd.Parameters.Add("@PartyType", drtmp[CustomerMasterConstants.PartyType].ToString());
                    // The ID card type is turned into a string before parsing, so a DBNull becomes
                    // an empty string and Convert.ToInt64 throws FormatException.
                    Para = Cmd.Parameters.Add("@IDCardType", Convert.ToInt64(drtmp[CustomerMasterConstants.IDCardType].ToString()));
                    Para = Cmd.Parameters.Add("@IDCardNo", drtmp[CustomerMasterConstants.IDCardNo].ToString());
                    Para = Cmd.Parameters.Add("@Valid", drtmp[CustomerMasterConstants.Valid].ToString());
                    Para = Cmd.Parameters.Add("@IssueDate", drtmp[CustomerMasterConstants.IssueDate].ToString());
                    Para = Cmd.Parameters.Add("@Expirydate", drtmp[CustomerMasterConstants.ExpiryDate].ToString());
                    // This column is looked up by a literal name rather than a constant, so the
                    // input table must contain a column called OpenBalType.
                    Para = Cmd.Parameters.Add("@OpenBalType", drtmp["OpenBalType"].ToString());
                    // This must stay the last parameter added, because Direction and DbType below
                    // reach it through Para.
                    Para = Cmd.Parameters.Add("@CustomerId", Convert.ToInt64(drtmp[CustomerMasterConstants.CustomerId]));
                    Para.Direction = ParameterDirection.InputOutput;
                    Para.DbType = DbType.Int64;
                    Cmd.ExecuteNonQuery();


                    // ReturnId has to be settled here, before the log block below, which writes it
                    // as the customer id.
                    if (drtmp[CustomerMasterConstants.Optype].ToString() == "New")
                    {
                        ReturnId = Convert.ToInt64(Para.Value);
                    }
                    else
                    {
                        ReturnId = Convert.ToInt64(drtmp[CustomerMasterConstants.CustomerId]);
                    }

                    //End of Customer table


                    //here for Sales Executive Log table.
                    if (dst.Tables.Count == 2)
                    {
                        // The new command reuses the open connection and the same transaction, so
                        // a failure here rolls back the customer save as well.
                        Cmd = new SqlCommand();
                        Para = new SqlParameter();
                        Cmd.Connection = SqlCon;
                        Cmd.CommandText = "USP_SalesExecutiveLog_Save";
                        Cmd.CommandType = CommandType.StoredProcedure;
                        Cmd.Transaction = sqlTran;

                        // Row 0 of the sales executive table supplies the person id and its own
                        // Optype column, which is read independently of the customer row's Optype.
                        drtmp = dst.Tables[CustomerMasterConstants.TableNameWebSE].Rows[0];


                        // For a new customer this is the id the first procedure just returned, so
                        // with 101 the log entry points at the row created moments earlier in this
                        // transaction.
                        Para = Cmd.Parameters.Add("@CustomerId", ReturnId);
                        Para = Cmd.Parameters.Add("@SalesPersonId", Convert.ToInt64(drtmp[CustomerMasterConstants.SalesPersonId]));
                        Para = Cmd.Parameters.Add("@Optype", drtmp[CustomerMasterConstants.Optype].ToString());

                        Cmd.ExecuteNonQuery();
                    }
                    //End of Sales Executive Log table.

                }

                

                // The commit covers both procedure calls together.
                sqlTran.Commit();

                return Convert.ToString(ReturnId);
            }
            catch (SqlException sqlError)
            {
                // The rollback undoes the customer save too, even when only the log insert raised
                // the error.
                if (sqlTran != null) sqlTran.Rollback();

                return sqlError.Message;
            }
            finally
            {
                Para = null;
                sqlTran = null;
                Cmd = null;
                // The connection is released on every path, including exceptions other than
                // SqlException that leave the method.
                DisposeConnect();
            }
        }
    }
}
