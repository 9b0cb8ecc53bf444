/*
 * Runs the user, rights, login, parameter, company, branch, customer, department, employee and
 * delete-history saves against both web services, then checks each answer and the stored rows.
 * Each test builds a DataSet in XML from tuple lists (C, Cat, Audit, Ds), sends it through
 * Soap.Text or Soap.Call, and reads the result back with SQL or a retrieval method. Most theories
 * run the same DataSet through both services in both orders, so each service must accept the
 * other's rows. Every test makes its own codes, names and ids from U() or Rnd, so tests do not
 * depend on each other's rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace BackEnd.Tests
{
    // Jobs group C: users, rights, login, parameters, company, branch, customer, department, employee, delete history
    // (MasterService and WovenService). One client DataSet (TBS_USER_MST, TBS_COMPANY_MST, TBS_COMPANYBRANCH_MST)
    // serves both services' saves.
    public class UsersCompanyTests
    {
        const string M = "MasterService", W = "WovenService";
        static readonly Random Rnd = new Random();
        /// <summary>
        /// A GUID in "N" format is 32 hex digits; keeping the first 8 (for example "3f2a9c1b")
        /// gives a short code that is unique enough for each test's rows.
        /// </summary>
        static string U() => Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// Hands back the same array it is given, so a tuple list can be written inline and then
        /// passed to Cat.
        /// </summary>
        static (string, object)[] C(params (string, object)[] cols) => cols;
        /// <summary>
        /// Flattens the parts in order, so the columns appear in the row in the order the parts are
        /// listed.
        /// </summary>
        static (string, object)[] Cat(params (string, object)[][] parts) => parts.SelectMany(p => p).ToArray();
        /// <summary>
        /// Created_By is 1 and Modify_By is 2 for every save, which is why the company Edit test
        /// expects modify_by 2.
        /// </summary>
        static (string, object)[] Audit(string op) =>
            C(("Created_By", 1), ("Created_Date", "2024-01-01"), ("Modify_By", 2), ("Modify_Date", "2024-01-02"), ("OpType", op));
        /// <summary>
        /// Wraps a single row of the named table in a DataSet.
        /// </summary>
        static XElement Ds(string table, params (string, object)[] cols) => Soap.DataSet(Soap.Row(table, cols));
        /// <summary>
        /// Takes every element named Table at any depth, in document order; an answer with no rows
        /// gives an empty list rather than null.
        /// </summary>
        static List<XElement> Tables(XElement answer) => answer.Descendants("Table").ToList();
        /// <summary>
        /// Gives null when the column element is absent, which is how a DataSet writes a null
        /// value.
        /// </summary>
        static string Col(XElement table, string col) => table.Element(col)?.Value;
        static object One(string sql, long id) => Db.Scalar(sql, ("id", id));

        // TBS_USER_MST as MasterService reads it (WovenService reads a part of it).
        static XElement UserDs(string code, string name, string op, long id) => Ds("TBS_USER_MST", Cat(
            C(("User_Code", code), ("User_Name", name), ("Password", "pw" + code), ("Department", "Ops"), ("Designation", "Clerk"),
              ("EmailId", code + "@x.test"), ("User_Active", "1")), Audit(op),
            C(("Branch_Log", "1,2"), ("Category_Log", "3"), ("Authorization", "A"), ("SplUser", "0"), ("WebAccess", "1"),
              ("salesExecutiveLog", "0"), ("complaintsmail", "1"), ("courierdiscper", "1.5"), ("cargodiscper", "2.25"), ("User_Id", id))));

        /// <summary>
        /// Only MasterService takes the Photo argument and gets one byte {1} when none is given. A
        /// photo passed for WovenService is dropped.
        /// </summary>
        static string UserSave(string svc, XElement ds, byte[] photo = null) => svc == M
            ? Soap.Text(M, "UserSave", ("xmlDoc", ds), ("Photo", photo ?? new byte[] { 1 }))
            : Soap.Text(W, "UserSave", ("xmlDoc", ds));

        /// <summary>
        /// The save answers the new id as text. long.Parse throws if the answer is an error message
        /// instead.
        /// </summary>
        static long NewUser(string svc, string code) => long.Parse(UserSave(svc, UserDs(code, "User " + code, "New", 0)));

        [Theory]
        [InlineData(M, W)]
        [InlineData(W, M)]
        public void UserSave_New_Edit_Delete_one_DataSet_for_both_services(string first, string second)
        {
            var code = U();
            var photo = new byte[] { 7, 8, 9, (byte)Rnd.Next(256) };
            // When WovenService goes first, this photo is dropped. The MasterService Edit in the
            // next step is what stores it.
            var id = long.Parse(UserSave(first, UserDs(code, "Before", "New", 0), photo));
            Assert.True(id > 0);
            Assert.Equal(code, One("select user_code from tbs_user_mst where user_id = @id", id));

            // The second service edits the row the first one created with the same DataSet, and it
            // answers the same id.
            Assert.Equal(id.ToString(), UserSave(second, UserDs(code, "After", "Edit", id), photo));
            var row = Db.Rows("select user_name, branch_log, signature from tbs_user_mst where user_id = @id", ("id", id)).Single();
            Assert.Equal("After", row["user_name"]);
            Assert.Equal("1,2", row["branch_log"]);
            // In the (M, W) order the WovenService Edit sends no photo, so the signature saved by
            // New must still be there.
            Assert.Equal(photo, (byte[])row["signature"]); // MasterService stores the signature, New or Edit

            // The signature comes back as base64 text in the XML, so it is compared with the
            // Base64 form of the bytes.
            var sig = Tables(Soap.Call(M, "USP_UserSignature_Retrieve", ("Userid", id))).Single();
            Assert.Equal(Convert.ToBase64String(photo), Col(sig, "Signature"));

            // The delete always goes through MasterService whichever order the theory runs in.
            // Afterwards no row with this id remains.
            Assert.Equal(id.ToString(), UserSave(M, UserDs(code, "After", "Delete", id)));
            Assert.Equal(0L, Db.Scalar("select count(*) from tbs_user_mst where user_id = @id", ("id", id)));
        }

        [Theory]
        [InlineData(M)]
        [InlineData(W)]
        public void UserPasswordUpdate_shows_in_UserRet_and_LoginRet(string svc)
        {
            var code = U();
            // A new user created through the service under test, so UserRet and LoginRet read a
            // row that service wrote.
            var id = NewUser(svc, code);
            var user = Tables(Soap.Call(svc, "UserRet", ("lngUserid", id))).Single();
            Assert.Equal(code, Col(user, "User_Code"));
            Assert.Equal("pw" + code, Col(user, "Password"));

            // Success answers null or an empty string, not the id.
            Assert.True(string.IsNullOrEmpty(Soap.Text(svc, "UserPasswordUpdate", ("lngUserId", id), ("StrPassword", "new" + code))));
            Assert.Equal("new" + code, Col(Tables(Soap.Call(svc, "UserRet", ("lngUserid", id))).Single(), "Password"));
            // LoginRet lists every user. Single with the id filter fails if this user is missing
            // or appears twice.
            var login = Tables(Soap.Call(svc, "LoginRet")).Single(t => Col(t, "User_Id") == id.ToString());
            Assert.Equal("new" + code, Col(login, "Password"));
            Assert.Equal(code, Col(login, "User_Code"));
        }

        // A user id past 16 bits is updated; an update that fails (no password sent) answers why.
        [Theory]
        [InlineData(M)]
        [InlineData(W)]
        public void UserPasswordUpdate_of_a_large_user_id_and_a_failing_update(string svc)
        {
            // Rnd.Next excludes its upper bound, so the id falls between 1,000,000 and
            // 1,999,999,999. That is past 65,535 but still fits in an int.
            long id = Rnd.Next(1_000_000, 2_000_000_000);
            // The row is written straight into the table with only id, code and password, so no
            // other user column is set.
            Db.Rows("insert into tbs_user_mst (user_id, user_code, password) values (@id, @c, 'old')", ("id", id), ("c", U()));
            Assert.True(string.IsNullOrEmpty(Soap.Text(svc, "UserPasswordUpdate", ("lngUserId", id), ("StrPassword", "new"))));
            Assert.Equal("new", One("select password from tbs_user_mst where user_id = @id", id));
            // With StrPassword left out, the answer is expected to carry the text of a
            // null-reference message.
            Assert.Contains("Object reference", Soap.Text(svc, "UserPasswordUpdate", ("lngUserId", id)));
        }

        /// <summary>
        /// A rights row is an element named Table. ModifyId is numeric, which the failing-row test
        /// relies on when it puts "x" there.
        /// </summary>
        static XElement Right(long user, string product, string menu) => Soap.Row("Table",
            ("UserId", user), ("MenuName", menu), ("Enable", "1"), ("Visible", "1"), ("New", "1"), ("Edit", "0"), ("Del", "0"),
            ("Search", "1"), ("Cancel", "0"), ("SlNo", "1"), ("Print", "1"), ("Save", "1"), ("Product", product),
            ("DisplayName", "Menu " + menu), ("ModifyId", 3));

        [Theory]
        [InlineData(M)]
        [InlineData(W)]
        public void sSaveUserRights_replaces_a_users_rights_for_a_product(string svc)
        {
            long user = Rnd.Next(1_000_000, 2_000_000_000);
            string p = "P" + U(), q = "Q" + U();
            // Rights for product q are saved first so the later checks can show that saving for p
            // leaves q alone. A successful save answers null here.
            Assert.Null(Soap.Text(svc, "sSaveUserRights", ("xmlDOC", Soap.DataSet(Right(user, q, "Other")))));
            Assert.Null(Soap.Text(svc, "sSaveUserRights", ("xmlDOC", Soap.DataSet(Right(user, p, "A"), Right(user, p, "B")))));
            // Assert.Equal compares the sequences in order, so the rights must come back as A then
            // B.
            Assert.Equal(new[] { "A", "B" }, Tables(Soap.Call(svc, "sGetUserRights", ("UserID", user), ("Product", p))).Select(t => Col(t, "MenuName")));

            // Saving only C for the same user and product replaces both A and B.
            Assert.Null(Soap.Text(svc, "sSaveUserRights", ("xmlDOC", Soap.DataSet(Right(user, p, "C")))));
            var rights = Tables(Soap.Call(svc, "sGetUserRights", ("UserID", user), ("Product", p)));
            Assert.Equal("C", Col(rights.Single(), "MenuName"));
            Assert.Equal("Menu C", Col(rights.Single(), "DisplayName"));
            // The save only replaces rights for the same user and product, so the right saved for
            // q is still "Other".
            Assert.Equal("Other", Col(Tables(Soap.Call(svc, "sGetUserRights", ("UserID", user), ("Product", q))).Single(), "MenuName"));
        }

        /// <summary>
        /// Gives the menu names in the order sGetUserRights returns them.
        /// </summary>
        static string[] Menus(string svc, long user, string product) =>
            Tables(Soap.Call(svc, "sGetUserRights", ("UserID", user), ("Product", product))).Select(t => Col(t, "MenuName")).ToArray();

        [Theory]
        [InlineData(M)]
        [InlineData(W)]
        public void sSaveUserRights_keeps_the_old_rights_when_a_row_fails_and_takes_a_column_the_first_row_leaves_out(string svc)
        {
            long user = Rnd.Next(1_000_000, 2_000_000_000);
            var p = "P" + U();
            Assert.Null(Soap.Text(svc, "sSaveUserRights", ("xmlDOC", Soap.DataSet(Right(user, p, "A")))));
            var bad = Right(user, p, "C");
            // A non-numeric ModifyId makes the second row of the next save fail.
            bad.Element("ModifyId").Value = "x";
            // A non-null answer is the failure text. Row B, which comes before the bad row, is not
            // kept either.
            Assert.NotNull(Soap.Text(svc, "sSaveUserRights", ("xmlDOC", Soap.DataSet(Right(user, p, "B"), bad))));
            // A is still the only right, so the failed save deleted nothing and added nothing.
            Assert.Equal(new[] { "A" }, Menus(svc, user, p));

            // A DataSet leaves a null value out of its row's XML, so a later row may carry a column the first does not.
            var first = Right(user, p, "D");
            // The first row now has no DisplayName element, while the second row still has one.
            first.Element("DisplayName").Remove();
            Assert.Null(Soap.Text(svc, "sSaveUserRights", ("xmlDOC", Soap.DataSet(first, Right(user, p, "E")))));
            Assert.Equal(new[] { "D", "E" }, Menus(svc, user, p));
        }

        // TBS_COMPANY_MST as MasterService reads it (WovenService reads a part of it).
        static XElement CompanyDs(string name, string op, long id) => Ds("TBS_COMPANY_MST", Cat(
            C(("Company_Name", name), ("Company_Code", 12), ("Contact_Person", "Ann"), ("Address1", "1 Road"), ("Address2", "Town"),
              ("Area_Code", "44"), ("City", "Leeds"), ("Zip_Code", "LS1"), ("State", "Yorks"), ("Country", "UK"), ("Phone", "123"),
              ("Fax", "456"), ("EmailId", "c@x.test"), ("TNGST", "T1"), ("CST", "C1"), ("TIN_No", "TIN1"), ("WebSit", "x.test"),
              ("Remarks", "r"), ("Active", "1"), ("Company_MailId", "mail@x.test"), ("Mailpassword", "mp"), ("Smtpserver", "smtp.x"),
              ("Smtpport", "25"), ("Sslrequired", "true"), ("PortOfLoad", "Hull"), ("Company_Id", id)), Audit(op)));

        /// <summary>
        /// Creates a company with a random name. The logo defaults to the single byte {1} when none
        /// is given.
        /// </summary>
        static long NewCompany(string svc, byte[] logo = null) =>
            long.Parse(Soap.Text(svc, "CompanySave", ("xmlDoc", CompanyDs("Co " + U(), "New", 0)), ("Photo", logo ?? new byte[] { 1 })));

        [Theory]
        [InlineData(M, W)]
        [InlineData(W, M)]
        public void CompanySave_New_with_logo_then_Edit_and_CompanyLogoRetrieve(string first, string second)
        {
            // A GUID's 16 bytes give a logo that differs on every run.
            var logo = Guid.NewGuid().ToByteArray();
            var id = NewCompany(first, logo);
            Assert.True(id > 0);
            // Both services must return the same stored logo, whichever of them saved it.
            foreach (var svc in new[] { M, W })
                Assert.Equal(Convert.ToBase64String(logo), Col(Tables(Soap.Call(svc, "CompanyLogoRetrieve", ("Company_Id", id))).Single(), "CompanyLogo"));

            var name = "Edited " + U();
            var logo2 = new byte[] { 5, 4, 3 };
            // The second service must also store the logo on Edit, because the row is then checked
            // against logo2.
            Assert.Equal(id.ToString(), Soap.Text(second, "CompanySave", ("xmlDoc", CompanyDs(name, "Edit", id)), ("Photo", logo2)));
            var row = Db.Rows("select company_name, city, modify_by, companylogo from tbs_company_mst where company_id = @id", ("id", id)).Single();
            Assert.Equal(name, row["company_name"]);
            // The city is unchanged because both DataSets send the same value.
            Assert.Equal("Leeds", row["city"]);
            Assert.Equal(2L, row["modify_by"]);
            Assert.Equal(logo2, (byte[])row["companylogo"]);
        }

        /// <summary>
        /// The parameter row has no id of its own and is keyed by Company_Id. OpType chooses New or
        /// Edit.
        /// </summary>
        static XElement ParamsDs(long company, string header, string op) => Ds("TBS_PARAMETERS_MST",
            ("Company_Id", company), ("With_DCRate", "1"), ("Direct_Print", "0"), ("With_Inventory", "1"), ("Signature_Required", "0"),
            ("Invoice_Signature_Required", "0"), ("Exceed_Days", "5"), ("Dc_No_Of_Copies", "2"), ("Invoice_No_Of_Copies", "3"),
            ("Other_No_Of_Copies", "1"), ("Report_Left_Header", header), ("Report_Center_Header", "Center"), ("Report_Right_Header", "Right"),
            ("Receipt_Allowance", "1"), ("Receipt_Allowance_Percentage", "10"), ("FINANCIAL_YEAR", "2024"), ("SMR", "1"),
            ("RestricedMTN", "0"), ("Powerpwd", "pp"), ("MultiShipper", "1"), ("PMCourier", "1.5"), ("PMCargo", "2.5"),
            ("PCMCourier", "3"), ("PCMCargo", "4"), ("MinComm", "5"), ("printFrmt", "2"), ("Currency", "GBP"),
            ("CountryOfOrigin_id", "44"), ("IsUOMHidden_Web", "0"), ("OpType", op));

        [Theory]
        [InlineData(M)]
        [InlineData(W)]
        public void ParameterSave_New_and_Edit_then_RetParameters(string svc)
        {
            // A fresh company, so RetParameters can return exactly one row for it.
            var company = NewCompany(svc);
            Assert.True(string.IsNullOrEmpty(Soap.Text(svc, "ParameterSave", ("xmlDoc", ParamsDs(company, "Left", "New")))));
            var p = Tables(Soap.Call(svc, "RetParameters", ("Company_ID", company))).Single();
            Assert.Equal("Left", Col(p, "Report_Left_Header"));
            Assert.Equal("2024", Col(p, "FINANCIAL_YEAR"));

            // Edit changes the existing row. The Single below fails if a second row was added
            // instead.
            Assert.True(string.IsNullOrEmpty(Soap.Text(svc, "ParameterSave", ("xmlDoc", ParamsDs(company, "Left2", "Edit")))));
            Assert.Equal("Left2", Col(Tables(Soap.Call(svc, "RetParameters", ("Company_ID", company))).Single(), "Report_Left_Header"));
            // MasterService sends the numeric parameters too; WovenService only the text ones
            Assert.Equal(svc == M ? "GBP" : null, One("select currency from tbs_parameters_mst where company_id = @id", company));
        }

        // TBS_COMPANYBRANCH_MST as MasterService reads it (WovenService reads a part of it).
        static XElement CompanyBranchDs(string name, long company, string op, long id) => Ds("TBS_COMPANYBRANCH_MST", Cat(
            C(("Branch_Name", name), ("Prefix", "BR"), ("Branch_Code", 7), ("Company_Id", company), ("Contact_Person", "Bob"),
              ("Address1", "a1"), ("Address2", "a2"), ("Area_Code", "01"), ("City", "York"), ("Zip_Code", "Y1"), ("State", "Yorks"),
              ("Country", "UK"), ("Phone", "9"), ("Fax", "8"), ("EmailId", "b@x.test"), ("TIN_No", "T"), ("IsHeadOffice", "1"),
              ("IsCentralStore", "0"), ("Active", "1"), ("PurchaseLimit", "1500.50"), ("CST", "C"), ("Finacial_Year", "2024"),
              ("STNo", "ST"), ("BankId", "3"), ("webBranch", "1"), ("Branch_Id", id)), Audit(op)));

        [Theory]
        [InlineData(M, W)]
        [InlineData(W, M)]
        public void CompanyBranchSave_New_then_Edit_one_DataSet_for_both_services(string first, string second)
        {
            var name = "Br " + U();
            // The branch is saved with company 5 and OpType New.
            var id = long.Parse(Soap.Text(first, "CompanyBranchSave", ("xmlDoc", CompanyBranchDs(name, 5, "New", 0))));
            Assert.True(id > 0);
            // The DataSet column Finacial_Year is stored in fyear, and the text "1500.50" is
            // stored as the decimal 1500.50.
            var row = Db.Rows("select branch_name, company_id, purchaselimit, fyear from tbs_companybranch_mst where branch_id = @id", ("id", id)).Single();
            Assert.Equal(name, row["branch_name"]);
            Assert.Equal(5L, row["company_id"]);
            Assert.Equal(1500.50m, row["purchaselimit"]);
            Assert.Equal("2024", row["fyear"]);

            // The Edit sends the same id with the name plus "E" and company 6, through the other
            // service.
            Assert.Equal(id.ToString(), Soap.Text(second, "CompanyBranchSave", ("xmlDoc", CompanyBranchDs(name + "E", 6, "Edit", id))));
            row = Db.Rows("select branch_name, company_id from tbs_companybranch_mst where branch_id = @id", ("id", id)).Single();
            Assert.Equal(name + "E", row["branch_name"]);
            Assert.Equal(6L, row["company_id"]);
        }

        /// <summary>
        /// A row of the CustomerMaster table. CustomerId is 0 for New and the saved id for Edit.
        /// </summary>
        static XElement CustomerMasterRow(string name, string op, long id) => Soap.Row("CustomerMaster",
            ("CustomerName", name), ("CustomerCode", "C1"), ("ContactPerson", "Cy"), ("CompanyId", 1), ("BranchID", 2), ("Address1", "a1"),
            ("Address2", "a2"), ("Address3", "a3"), ("AreaCode", "1"), ("City", "Hull"), ("ZipCode", "H1"), ("State", "Yorks"),
            ("StateId", 4), ("Country", "UK"), ("CountryId", 44), ("Phone", "1"), ("Fax", "2"), ("EmailId", "cu@x.test"), ("TINNO", "T"),
            ("CST", "C"), ("Website", "w"), ("Active", "1"), ("Finacial_Year", "2024"), ("CreditDays", "30"), ("Walkin", "0"),
            ("SalesExcutiveId", 9), ("CreatedBy", 1), ("CreatedDate", "2024-01-01"), ("ModifyBy", 2), ("ModifyDate", "2024-01-02"),
            ("OpType", op), ("PayMode", "Cash"), ("Inv_Value", "10"), ("STNo", "S"), ("GSTNo", "G"), ("PANNo", "P"), ("Group_Id", 3),
            ("OpeningBal", "12.5"), ("OpeningDate", "2024-01-01"), ("AccBranch", "ab"), ("AccNo", "an"), ("IFSCCode", "i"),
            ("SwiftCode", "s"), ("MICRCode", "m"), ("PartyType", "pt"), ("IDCardType", 1), ("IDCardNo", "id1"), ("Valid", "1"),
            ("IssueDate", "2024-01-01"), ("ExpiryDate", "2030-01-01"), ("OpenBalType", "Dr"), ("CustomerId", id));

        [Fact]
        public void Master_CustomerSave_New_with_sales_executive_log_then_Edit()
        {
            var name = "Cust " + U();
            // A random sales person id between 1 and 999,999, which the log row must store
            // unchanged.
            var seller = Rnd.Next(1, 1_000_000);
            // The New DataSet carries two tables: the customer row and one CustomerMasterWebSE row
            // for the sales executive log.
            var id = long.Parse(Soap.Text(M, "CustomerSave", ("xmlDoc", Soap.DataSet(CustomerMasterRow(name, "New", 0),
                Soap.Row("CustomerMasterWebSE", ("SalesPersonId", seller), ("OpType", "New"))))));
            Assert.True(id > 0);
            var row = Db.Rows("select customername, cuscountryid, openingbal from tbl_customer_master where customerid = @id", ("id", id)).Single();
            Assert.Equal(name, row["customername"]);
            // CountryId 44 from the row is stored in cuscountryid.
            Assert.Equal(44L, row["cuscountryid"]);
            Assert.Equal((long)seller, One("select salespersonid from tbl_sales_executive_log where customerid = @id", id));

            // The Edit sends no CustomerMasterWebSE row.
            Assert.Equal(id.ToString(), Soap.Text(M, "CustomerSave", ("xmlDoc", Soap.DataSet(CustomerMasterRow(name + "E", "Edit", id)))));
            Assert.Equal(name + "E", One("select customername from tbl_customer_master where customerid = @id", id));
            // The log still holds exactly one row for this customer after the Edit.
            Assert.Equal(1L, One("select count(*) from tbl_sales_executive_log where customerid = @id", id));
        }

        // WovenService's own masters: New answers the new id, Edit answers the same id and changes the row.
        public static IEnumerable<object[]> WovenMasters() => new[]
        {
            new object[] { "CustomerSave", "TBS_CUSTOMER_MST", "Customer_Name", "Customer_Id", "tbs_customer_mst", "customer_name", "customer_id" },
            new object[] { "DepartmentSave", "TBS_DEPARTMENT_MST", "Dep_Name", "Dep_Id", "tbs_department_mst", "dep_name", "dep_id" },
            new object[] { "BranchSave", "TBS_BRANCH_MST", "Branch_Name", "Branch_Id", "tbs_branch_mst", "branch_name", "branch_id" },
            new object[] { "EmployeeSave", "TBS_Employee_Mst", "Emp_Name", "Emp_Id", "tbs_employee_mst", "emp_name", "emp_id" },
        };

        /// <summary>
        /// One column set covers all four masters, including each of their id columns, so any
        /// master's DataSet can be built from it.
        /// </summary>
        static readonly (string, object)[] WovenCols = C(("Customer_Code", 11), ("Contact_Person", "Di"), ("Type", "T"),
            ("Address1", "a1"), ("Address2", "a2"), ("Area_Code", "1"), ("City", "Bath"), ("Zip_Code", "B1"), ("State", "Som"),
            ("Country", "UK"), ("Phone", "1"), ("Fax", "2"), ("EmailId", "w@x.test"), ("TIN_No", "T"), ("Active", "1"),
            ("Finacial_Year", "2024"), ("Dep_Code", "D1"), ("Fiscal_Year", "2024"), ("Branch_Code", 12), ("Customer_Id", 3),
            ("Dep_Id", 4), ("BRANCH_ID", 5), ("Emp_Code", 13));

        [Theory]
        [MemberData(nameof(WovenMasters))]
        public void Woven_master_New_then_Edit(string method, string table, string nameCol, string idCol, string dbTable, string dbName, string dbId)
        {
            // Drops this master's id column from the shared set and adds it last with the test's
            // id. For DepartmentSave, Dep_Id 4 is replaced by Dep_Id 0 on New, while Customer_Id 3
            // stays as it is.
            XElement Dset(string name, string op, long id) =>
                Ds(table, Cat(C((nameCol, name)), WovenCols.Where(c => c.Item1 != idCol).ToArray(), Audit(op), C((idCol, id))));
            var name = "N " + U();
            var id = long.Parse(Soap.Text(W, method, ("xmlDoc", Dset(name, "New", 0))));
            Assert.True(id > 0);
            // The table and column names come from the member data, not from the DataSet names,
            // which differ in case.
            var sql = $"select {dbName} from {dbTable} where {dbId} = @id";
            Assert.Equal(name, One(sql, id));

            // Edit sends the id that New answered and must answer it back.
            Assert.Equal(id.ToString(), Soap.Text(W, method, ("xmlDoc", Dset(name + "E", "Edit", id))));
            Assert.Equal(name + "E", One(sql, id));
        }

        [Fact]
        public void Woven_SaveDeleteHistory_answers_the_number_it_records()
        {
            // Any positive int up to int.MaxValue minus 1, so the answer can be compared as text.
            var no = Rnd.Next(1, int.MaxValue);
            var doc = "DOC-" + U();
            // The answer is the transaction number that was sent.
            Assert.Equal(no.ToString(), Soap.Text(W, "SaveDeleteHistory", ("DOc", doc), ("TranNo", no)));
            // The history row is found by the document text and must hold that number as its
            // transaction id.
            Assert.Equal((long)no, Db.Scalar("select transactionid from tbl_delete_history where headerdoc = @d", ("d", doc)));
        }

        [Fact]
        public void A_Delete_records_delete_history_through_USPSaveDeleteHistory()
        {
            // MasterService.TravelSourceSaves calls DeleteHistorySave (type 14, TravelLocation) on Delete.
            XElement Loc(string op, long id) => Ds("TravelDestinationMasters", ("LocationCode", 5), ("LocationName", "L" + U()),
                ("Active", 1), ("CreatedBy", 1), ("CreatedDate", "2024-01-01"), ("ModifiedBy", 77), ("ModifiedDate", "2024-01-02"),
                ("Financialyear", "2024"), ("CountryID", "1"), ("OpType", op), ("LocationID", id));
            // Creates a location to delete, so the history row is keyed by a fresh id.
            var id = long.Parse(Soap.Text(M, "TravelSourceSaves", ("xmlDoc", Loc("New", 0))));
            Assert.Equal(id.ToString(), Soap.Text(M, "TravelSourceSaves", ("xmlDoc", Loc("Delete", id))));
            // The history row takes the location id as its transaction id, with type 14.
            var h = Db.Rows("select typeid, deletedby from tbl_delete_history where transactionid = @id and typeid = 14", ("id", id)).Single();
            // deletedby is the ModifiedBy value (77) from the Delete DataSet.
            Assert.Equal(77L, h["deletedby"]);
        }

        [Fact]
        public void Saves_missing_a_column_answer_as_the_code_does()
        {
            // sSaveUserRights catches every exception and answers its message
            foreach (var svc in new[] { M, W })
                Assert.Contains("MenuName", Soap.Text(svc, "sSaveUserRights", ("xmlDOC", Ds("Table", ("UserId", 1), ("Product", "P")))));
            // the other saves catch only SqlException: a missing column is a SOAP fault
            var noPassword = new XElement(UserDs(U(), "x", "New", 0));
            // The XElement constructor makes a deep copy, so removing Password changes only this
            // copy.
            noPassword.Descendants("Password").Remove();
            // The missing column surfaces as an InvalidOperationException from the call, and its
            // message names Password.
            Assert.Contains("Password", Assert.Throws<InvalidOperationException>(() => UserSave(M, noPassword)).Message);
            // A company DataSet with only a name must also fail as a thrown exception, not as an
            // answer.
            Assert.Throws<InvalidOperationException>(() => Soap.Text(W, "CompanySave", ("xmlDoc", Ds("TBS_COMPANY_MST", ("Company_Name", "x"))), ("Photo", new byte[] { 1 })));
            // a retrieval of what was never saved answers no rows
            Assert.Empty(Tables(Soap.Call(M, "UserRet", ("lngUserid", -1))));
        }
    }
}
