/*
 * Exercises the MasterService save methods for master tables. Each test builds the rows a client
 * sends, posts them with Soap.Save, and reads the tables back with Rows to check inserts, edits
 * and deletes. Crud covers one-table masters and HeaderDetail covers header/detail pairs; both are
 * driven by lambdas that build rows, so most tests are just a column list under the names the
 * service reads. New answers the generated id, and Edit and Delete must answer that same id, which
 * later steps use as the key. The last tests cover how the methods answer a referenced row, a
 * missing detail table, a database error and a missing column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace BackEnd.Tests
{
    // Jobs group D: MasterService masters, part 1 (MasterService.Shippers.cs, .GeneralMasters.cs, .TaxesCharges.cs,
    // .BoxTypesDrivers.cs). Each test sends the DataSet a client sends and reads back what was stored.
    public class MastersPart1Tests
    {
        /// <summary>
        /// Takes ten hex characters of a fresh GUID, used as names so that rows from different runs
        /// never collide.
        /// </summary>
        static string U() => Guid.NewGuid().ToString("N")[..10];

        static string Save(string method, params XElement[] rows) => Soap.Save("MasterService", method, rows);

        // OpType and the audit columns, under the names the method reads.
        static (string, object)[] Audit(string op, string cb = "CreatedBy", string cd = "CreatedDate",
            string mb = "ModifyBy", string md = "ModifyDate") =>
            new (string, object)[] { ("OpType", op), (cb, 1), (cd, "2024-05-01"), (mb, 2), (md, "2024-05-02") };

        /// <summary>
        /// Header rows: R puts the OpType and audit pairs ahead of the table's own columns.
        /// </summary>
        static XElement R(string table, (string, object)[] audit, params (string, object)[] cols) =>
            Soap.Row(table, audit.Concat(cols).ToArray());

        /// <summary>
        /// Detail rows: D carries OpType, appended last, but no audit columns.
        /// </summary>
        static XElement D(string table, string op, params (string, object)[] cols) =>
            Soap.Row(table, cols.Append(("OpType", op)).ToArray());

        static List<Dictionary<string, object>> Rows(string table, string key, long id, string order = "1") =>
            Db.Rows($"select * from {table} where {key} = @id order by {order}", ("id", id));

        /// <summary>
        /// Returns the first matching row's value for col, or null when no row matches. Column
        /// names are the lower-case names the tables use.
        /// </summary>
        static object Col(string table, string key, long id, string col) =>
            Rows(table, key, id).Select(r => r[col]).FirstOrDefault();

        // New, Edit and Delete of a one-table master; row(op, id, name) builds the row, name lands in nameCol.
        static void Crud(string method, Func<string, long, string, XElement> row, string table, string key, string nameCol)
        {
            var name = U();
            // New is sent with id 0 and answers the generated key as text.
            var id = long.Parse(Save(method, row("New", 0, name)));
            Assert.True(id > 0);
            Assert.Equal(name, Col(table, key, id, nameCol));
            // Edit answers the id it was given, and the stored name now carries the "e" suffix.
            Assert.Equal(id.ToString(), Save(method, row("Edit", id, name + "e")));
            Assert.Equal(name + "e", Col(table, key, id, nameCol));
            // Delete also answers the id and leaves no row behind for it.
            Assert.Equal(id.ToString(), Save(method, row("Delete", id, name)));
            Assert.Empty(Rows(table, key, id));
        }

        [Fact]
        public void CountrySave() => Crud("CountrySave", (op, id, n) => R("CountryMaster", Audit(op), ("CountryName", n),
            ("CountryCode", "C1"), ("Remarks", "r"), ("Active", "1"), ("CShortCode", "CS"), ("Web_Access", "1"),
            ("CountryId", id)), "tbl_country_mst", "countryid", "countryname");

        [Fact]
        public void StateSave() => Crud("StateSave", (op, id, n) => R("StateMaster", Audit(op), ("StateName", n),
            ("StateCode", "S1"), ("Remarks", "code"), ("Active", "1"), ("CountryId", 3), ("StateId", id)),
            "tbl_state_mst", "stateid", "statename");

        [Fact]
        public void UomSave() => Crud("UomSave", (op, id, n) => R("UomMaster",
            Audit(op, "Created_By", "Created_Date", "Modify_By", "Modify_Date"), ("UOM_Description", n),
            ("UOM_Code", "KG"), ("DefaultUOM", "1"), ("UOM_Id", id)), "tbl_uom_mst", "uomid", "uomdescription");

        [Fact]
        public void SourceSave() => Crud("SourceSave", (op, id, n) => R("SourceMaster",
            Audit(op, mb: "ModifiedBy", md: "ModifiedDate"), ("SourceName", n), ("Active", 1), ("SourceId", id)),
            "tbl_source_mst", "sourceid", "sourcename");

        [Fact]
        public void TrackSave() => Crud("TrackSave", (op, id, n) => R("TrackMaster", Audit(op), ("TrackName", n),
            ("Active", "Y"), ("CourierTrackSno", 4), ("CargoTrackSno", 5), ("TrackId", id)),
            "tbl_track_mst", "trackid", "trackname");

        [Fact]
        public void SalesExecutiveSave() => Crud("SalesExecutiveSave", (op, id, n) => R("SalesExecutive", Audit(op),
            ("SalesExcutiveName", n), ("SalesExcutiveCode", "SE"), ("ContactNo", "555"), ("Active", "1"),
            ("SalesExcutiveId", id)), "tbl_salesexecutive_mst", "salesexcutiveid", "salesexcutivename");

        [Fact]
        public void TaxSave() => Crud("TaxSave", (op, id, n) => R("TaxMaster", Audit(op), ("TaxName", n),
            ("TaxCode", "VAT"), ("TaxPercent", "12.5"), ("Remark", "r"), ("Active", "1"), ("TaxId", id)),
            "tbl_tax_mst", "taxid", "taxname");

        [Fact]
        public void FollowUpsSave() => Crud("FollowUpsSave", (op, id, n) => R("FollowUpsMaster", Audit(op),
            ("FollowUpName", n), ("FollowUpCode", "F"), ("Active", "1"), ("FollowUpId", id)),
            "tbl_followup_mst", "followupid", "followupname");

        [Fact]
        public void ReferralSourceSave() => Crud("ReferralSourceSave", (op, id, n) => R("ReferralSourceMaster", Audit(op),
            ("ReferralSourceName", n), ("ReferralSourceCode", "RS"), ("Active", "1"), ("ReferralSourceId", id)),
            "tbl_referralsource_mst", "referralsourceid", "referralsourcename");

        /// <summary>
        /// A named method because the 547 test reuses it. Its audit names are Created_by,
        /// Created_on, Modified_by and Modified_on.
        /// </summary>
        static XElement Container(string op, long id, string name) => R("ContainerMaster",
            Audit(op, "Created_by", "Created_on", "Modified_by", "Modified_on"), ("ContainerName", name),
            ("ContainerCode", "40FT"), ("Active", "1"), ("ContainerId", id));

        [Fact]
        public void ContainerSave() => Crud("ContainerSave", Container, "tbl_container", "containerid", "containername");

        [Fact]
        public void BoxTypeSave() => Crud("BoxTypeSave", (op, id, n) => R("BoxTypeMaster", Audit(op), ("BoxType", n),
            ("Active", "1"), ("BoxTypeId", id)), "tbl_boxtype_mst", "boxtypeid", "boxtype");

        [Fact]
        public void DriverSave() => Crud("DriverSave", (op, id, n) => R("DriverMaster", Audit(op), ("BranchId", "2"),
            ("Driver", n), ("LicenseNo", "L-1"), ("ExpiryDate", "2026-01-01"), ("Active", "1"), ("DriverId", id)),
            "tbl_driver_mst", "driverid", "driver");

        [Fact]
        public void ComplaintMaillogSave_inserts_on_LogId_0_and_updates_that_log()
        {
            // The log row has no OpType or audit columns. LogId alone picks the action: 0 inserts,
            // and an existing id updates that row.
            XElement Log(long id, string subject) => Soap.Row("ComplaintMaillog", ("CustomerId", 7), ("CompanyId", 1),
                ("BranchId", 2), ("BookingId", 9), ("ShipmentType", "C"), ("FromMail", "a@x"), ("ToMail", "b@x"),
                ("CC", ""), ("BCC", ""), ("Subject", subject), ("Body", "body"), ("Sentdate", "2024-05-01"),
                ("Sentby", "u"), ("Status", "Sent"), ("ActionStatus", "Open"), ("Attachment", ""), ("LogId", id));
            var s = U();
            var id = long.Parse(Save("ComplaintMaillogSave", Log(0, s)));
            Assert.True(id > 0);
            Assert.Equal(s, Col("tbl_complaint_maillog", "logid", id, "subject"));
            // customerid comes back boxed as a long, so 7L is needed for Assert.Equal to see an
            // equal value of the same type.
            Assert.Equal(7L, Col("tbl_complaint_maillog", "logid", id, "customerid"));
            Assert.Equal(id.ToString(), Save("ComplaintMaillogSave", Log(id, s + "e")));
            Assert.Equal(s + "e", Col("tbl_complaint_maillog", "logid", id, "subject"));
        }

        /// <summary>
        /// Most liner columns get the filler text x. The typed ones (name, weights, amounts, ids)
        /// are appended after them.
        /// </summary>
        static XElement Liner(string op, long id, string name) => R("ShipperLinerMaster", Audit(op),
            new[] { "ShipperLinerCode", "ContactPerson", "Address1", "Address2", "AreaCode", "City", "ZipCode", "State",
                "Country", "Phone", "Fax", "EmailId", "AccountNo", "CST", "TINNo", "WebSite", "SpeciallPrice",
                "ShipperType", "Active", "BulkUpload", "AustraliaBOM", "UpsUpload", "ShipperAddress3",
                "WebShipperName", "WebRate", "First_Rank", "BNumberUptoCourier", "BNumberUptoCargo", "TermsAndCondition" }
            .Select(c => (c, (object)"x")).Concat(new (string, object)[] { ("ShipperLinerName", name), ("FirstKgs", "0.5"),
                ("UptoKgs", 30), ("Apxamt", "12.75"), ("DividedBy", 5000), ("ShipperCountryId", 4),
                ("ShipperStateId", 6), ("ShipperLinerId", id) }).ToArray());

        [Fact]
        public void ShipperLinerSave_New_saves_details_and_sources_under_the_new_id()
        {
            var name = U();
            // The detail and source rows carry no header id. The service must link them to the id
            // it generates for the header.
            var id = long.Parse(Save("ShipperLinerSave", Liner("New", 0, name),
                D("ShipperLinerDetail", "New", ("Minweight", 0), ("Maxweight", 10), ("Price", "99.5"), ("ShipperLinerDtlId", 0), ("IsNetRate", "Y")),
                D("ShipperLinerDetail", "New", ("Minweight", 10), ("Maxweight", 20), ("Price", 150), ("ShipperLinerDtlId", 0), ("IsNetRate", "N")),
                D("ShipperLinerSource", "New", ("SourceId", 11)), D("ShipperLinerSource", "New", ("SourceId", 12))));
            Assert.True(id > 0);
            Assert.Equal(name, Col("tbl_shipperliner_mst", "shipperlinerid", id, "shipperlinername"));
            // apxamt comes back as a decimal, so 12.75m matches both the value and the boxed type.
            Assert.Equal(12.75m, Col("tbl_shipperliner_mst", "shipperlinerid", id, "apxamt"));
            // Sorting by minweight keeps the send order: the 0–10 band gives 99.5 and the 10–20
            // band gives 150.
            Assert.Equal(new[] { 99.5m, 150m }, Rows("tbl_shipperliner_dtl", "shipperlinerid", id, "minweight").Select(r => (decimal)r["price"]));
            Assert.Equal(new[] { 11L, 12L }, Rows("tbl_shipperliner_source", "shipperlinerid", id, "sourceid").Select(r => (long)r["sourceid"]));
        }

        [Fact]
        public void ShipperLinerSave_Edit_changes_rows_and_Delete_removes_all()
        {
            var id = long.Parse(Save("ShipperLinerSave", Liner("New", 0, U()),
                D("ShipperLinerDetail", "New", ("Minweight", 0), ("Maxweight", 10), ("Price", 1), ("ShipperLinerDtlId", 0), ("IsNetRate", "Y")),
                D("ShipperLinerDetail", "New", ("Minweight", 10), ("Maxweight", 20), ("Price", 2), ("ShipperLinerDtlId", 0), ("IsNetRate", "Y")),
                D("ShipperLinerSource", "New", ("SourceId", 11))));
            // The generated detail ids, in minweight order, let the Edit save address each row.
            var dtl = Rows("tbl_shipperliner_dtl", "shipperlinerid", id, "minweight").Select(r => (long)r["shipperlinerdtlid"]).ToArray();
            var name = U();
            // One Edit save mixes operations row by row: the first detail's price becomes 5, the
            // second detail is deleted, source 11 is dropped and source 13 is added.
            Assert.Equal(id.ToString(), Save("ShipperLinerSave", Liner("Edit", id, name),
                D("ShipperLinerDetail", "Edit", ("Minweight", 0), ("Maxweight", 10), ("Price", 5), ("ShipperLinerDtlId", dtl[0]), ("IsNetRate", "N")),
                D("ShipperLinerDetail", "Delete", ("Minweight", 0), ("Maxweight", 0), ("Price", 0), ("ShipperLinerDtlId", dtl[1]), ("IsNetRate", "")),
                D("ShipperLinerSource", "Delete", ("SourceId", 11)), D("ShipperLinerSource", "New", ("SourceId", 13))));
            Assert.Equal(name, Col("tbl_shipperliner_mst", "shipperlinerid", id, "shipperlinername"));
            Assert.Equal(new[] { 5m }, Rows("tbl_shipperliner_dtl", "shipperlinerid", id).Select(r => (decimal)r["price"]));
            Assert.Equal(new[] { 13L }, Rows("tbl_shipperliner_source", "shipperlinerid", id).Select(r => (long)r["sourceid"]));
            // Deleting the header alone also removes its details and sources.
            Assert.Equal(id.ToString(), Save("ShipperLinerSave", Liner("Delete", id, name)));
            Assert.Empty(Rows("tbl_shipperliner_mst", "shipperlinerid", id).Concat(Rows("tbl_shipperliner_dtl", "shipperlinerid", id))
                .Concat(Rows("tbl_shipperliner_source", "shipperlinerid", id)));
        }

        // Header/detail jobs: New with two detail rows, Edit (header changed, first row edited, second deleted,
        // one added), then Delete; hdr(op, id, name) and dtl(op, rowId, value) build the rows.
        static void HeaderDetail(string method, Func<string, long, string, XElement> hdr, Func<string, long, int, XElement> dtl,
            string hTable, string dTable, string key, string nameCol, string dKey, string valCol)
        {
            // Gives eight digits. For example, a hash of 123456789 gives 123456789 % 90000000 =
            // 33456789, plus 10000000 = 43456789.
            var name = (Math.Abs(Guid.NewGuid().GetHashCode()) % 90000000 + 10000000).ToString(); // numeric: some keep it in a bigint
            // The detail values 1 and 2 land in valCol, and new detail rows go in with row id 0.
            var id = long.Parse(Save(method, hdr("New", 0, name), dtl("New", 0, 1), dtl("New", 0, 2)));
            Assert.True(id > 0);
            // ToString lets the comparison work whether the column comes back as text or as a
            // number. The ?. operator turns a missing row into null, so the assert fails instead
            // of throwing.
            Assert.Equal(name, Col(hTable, key, id, nameCol)?.ToString());
            Assert.Equal(new[] { "1", "2" }, Rows(dTable, key, id, dKey).Select(r => r[valCol].ToString()));
            // The detail keys in dKey order address the rows for the Edit save.
            var ids = Rows(dTable, key, id, dKey).Select(r => Convert.ToInt64(r[dKey])).ToArray();
            // After Edit the values read 5 (the edited first row) then 3 (the added row), since
            // the added row sorts after the edited one in dKey.
            Assert.Equal(id.ToString(), Save(method, hdr("Edit", id, name + "1"), dtl("Edit", ids[0], 5), dtl("Delete", ids[1], 2), dtl("New", 0, 3)));
            Assert.Equal(name + "1", Col(hTable, key, id, nameCol)?.ToString());
            Assert.Equal(new[] { "5", "3" }, Rows(dTable, key, id, dKey).Select(r => r[valCol].ToString()));
            Assert.Equal(id.ToString(), Save(method, hdr("Delete", id, name)));
            Assert.Empty(Rows(hTable, key, id).Concat(Rows(dTable, key, id)));
        }

        /// <summary>
        /// The zone's details hold a country id as their value, keyed by zonedtlid and linked to
        /// the header by zoneid.
        /// </summary>
        [Fact]
        public void ZoneSave() => HeaderDetail("ZoneSave",
            (op, id, n) => R("ZoneMasterHeader", Audit(op), ("ZoneCode", "Z"), ("ZoneName", n), ("ShipperId", 3), ("Active", "1"), ("ZoneId", id)),
            (op, id, v) => D("ZoneMasterDetail", op, ("CountryId", v), ("ZoneDtlId", id)),
            "tbl_zone_hdr", "tbl_zone_dtl", "zoneid", "zonename", "zonedtlid", "countryid");

        [Fact]
        public void ShipperPriceSave() => HeaderDetail("ShipperPriceSave",
            (op, id, n) => R("ShipperPriceHeader", Audit(op, mb: "ModifiedBy", md: "ModifiedDate"), ("QuoteNo", n),
                ("QuoteDate", "2024-05-01"), ("ShipperId", 3), ("Package", "DOX"), ("Sourcing", "S"), ("Remarks", "r"),
                ("FinancialYear", "2024"), ("QuoteId", id)),
            (op, id, v) => D("ShipperPriceDetail", op, ("ZoneId", 1), ("CountryId", 2), ("Package", "DOX"), ("Soucing", "S"),
                ("Minweight", "0.5"), ("Maxweight", 10), ("Rate", v), ("IsNetRate", "Y"), ("QuotedtlId", id)),
            "tbl_shipperprice_hdr", "tbl_shipperprice_dtl", "quoteid", "quoteno", "quotedtlid", "rate");

        [Fact]
        public void FualChargeSave() => HeaderDetail("FualChargeSave",
            (op, id, n) => R("FuelChargeMaster", Audit(op, "CreatedBy", "Createdon", "ModifiedBy", "ModifiedOn"),
                ("QuoteNo", 77), ("QuoteDate", "2024-05-01"), ("ShipperLinerId", 3), ("Remarks", n), ("QuoteId", id)),
            (op, id, v) => D("FuelChargeMasterDtl", op, ("FromDate", "2024-05-01"), ("ToDate", "2024-06-01"),
                ("FualCharge", v), ("QuoteDetailId", id)),
            "tbl_fuelcharge_hdr", "tbl_fuelcharge_dtl", "quoteid", "remarks", "quotedetailid", "fuelcharge");

        [Fact]
        public void TermsandConditionSave() => HeaderDetail("TermsandConditionSave",
            (op, id, n) => R("TermsAndConditionsMaster", Audit(op), ("CompanyId", n), ("TermsAndConditionId", id)),
            (op, id, v) => D("TermsAndConditionsMasterDtl", op, ("Slno", op == "New" ? v : id), ("TermsAndConditions", v)),
            "tbl_termsandcondition_hdr", "tbl_termsandcondition_dtl", "termsandconditionid", "companyid", "slno", "termsandconditions");

        [Fact]
        public void CargoStdPriceSave() => HeaderDetail("CargoStdPriceSave",
            (op, id, n) => R("CargoStdPrice", Audit(op), ("QuoteNo", 88), ("QuoteDate", "2024-05-01"), ("AgentId", 4),
                ("ShipMode", "SEA"), ("Remarks", n), ("FinancialYear", "2024"), ("QuoteId", id)),
            (op, id, v) => D("CargoStandardPrice", op, ("BoxTypeId", "1"), ("BoxSizeId", "2"), ("CountryId", "3"),
                ("SourceId", op == "New" ? v : id), ("ShipperPrice", v), ("Profit", 1), ("NetRate", v + 1)),
            "tbl_cargostdprice_hdr", "tbl_cargostdprice_dtl", "quoteid", "remarks", "sourceid", "shipperprice");

        [Fact]
        public void BranchLogSave_saves_the_users_branches_and_replaces_them_on_edit()
        {
            XElement H(string op, long id, long user) => Soap.Row("BranchLog", ("UserId", user), ("CompanyId", 1),
                ("CreatedBy", 1), ("CreatedDate", "2024-05-01"), ("ModifyBy", 2), ("ModifyDate", "2024-05-02"),
                ("OpType", op), ("BranchLogId", id));
            // Branch rows are identified by BranchId alone, so a Delete row for 1 removes that
            // branch from the log.
            XElement B(string op, long branch) => D("BranchLogDtyl", op, ("BranchId", branch));
            // The user id, not a name, tells runs apart. Math.Abs keeps the hashed id
            // non-negative.
            var user = Math.Abs(Guid.NewGuid().GetHashCode());
            var id = long.Parse(Save("BranchLogSave", H("New", 0, user), B("New", 1), B("New", 2)));
            Assert.Equal((long)user, Col("tbl_branchlog_hdr", "branchlogid", id, "userid"));
            Assert.Equal(new[] { 1L, 2L }, Rows("tbl_branchlog_dtl", "branchlogid", id, "branchid").Select(r => (long)r["branchid"]));
            // Edit drops branch 1 and adds branch 3, which leaves 2 and 3.
            Assert.Equal(id.ToString(), Save("BranchLogSave", H("Edit", id, user), B("Delete", 1), B("New", 3)));
            Assert.Equal(new[] { 2L, 3L }, Rows("tbl_branchlog_dtl", "branchlogid", id, "branchid").Select(r => (long)r["branchid"]));
            Assert.Equal(id.ToString(), Save("BranchLogSave", H("Delete", id, user)));
            Assert.Empty(Rows("tbl_branchlog_hdr", "branchlogid", id).Concat(Rows("tbl_branchlog_dtl", "branchlogid", id)));
        }

        // Error paths the methods handle themselves.
        [Fact]
        public void ContainerSave_answers_547_when_a_saved_cargo_manifest_names_the_container()
        {
            // A fresh container that a new cargo manifest will reference, so it is in use when
            // Delete is attempted.
            var cid = long.Parse(Save("ContainerSave", Container("New", 0, U())));
            var manifest = Soap.Text("TransactionService", "CargoManifestSave", ("xmlDoc", Soap.DataSet(Soap.Row("Cargomanifest",
                ("Manifestno", 1), ("Manifestdate", "2024-05-01"), ("Vesselno", "V"), ("vesseldate", "2024-05-01"),
                ("Agentid", 1), ("ShipMode", "SEA"), ("Shipmentdate", "2024-05-01"), ("DestCountryid", 1),
                ("EstArrivaldate", "2024-06-01"), ("Company_id", 1), ("Branch_id", 1), ("Remarks", ""), ("CreatedBy", 1),
                ("CreatedDate", "2024-05-01"), ("ModifiedBy", 1), ("ModifiedDate", "2024-05-01"), ("FinancialYear", "2024"),
                ("OpType", "New"), ("Closed", "N"), ("isfinalised", "N"), ("TotClrRate", 0), ("ContainerId", cid),
                ("WhRate", 0), ("SLRate", 0), ("Manifestid", 0)))));
            // Confirms the stored manifest really names the container before the Delete is sent.
            Assert.Equal(cid, Col("tbl_cargo_manifest_hdr", "manifestid", long.Parse(manifest), "containerid"));
            // The Delete answers 547 instead of the id, and the container row stays.
            Assert.Equal("547", Save("ContainerSave", Container("Delete", cid, "x")));
            Assert.NotEmpty(Rows("tbl_container", "containerid", cid));
        }

        [Fact]
        public void Faulty_inputs_are_answered_as_the_code_does()
        {
            // A header without its detail table is saved alone (the NullReferenceException is swallowed).
            var zone = long.Parse(Save("ZoneSave", R("ZoneMasterHeader", Audit("New"), ("ZoneCode", "Z"), ("ZoneName", U()),
                ("ShipperId", 3), ("Active", "1"), ("ZoneId", 0))));
            // The header row exists even though no ZoneMasterDetail rows were sent.
            Assert.NotEmpty(Rows("tbl_zone_hdr", "zoneid", zone));

            // A database error answers its message and rolls the whole save back.
            var name = U();
            // The edited detail's id x1 is not a number, so the database rejects it. That happens
            // after the header insert, yet the header must not remain.
            var answer = Save("ShipperLinerSave", Liner("New", 0, name),
                D("ShipperLinerDetail", "Edit", ("Minweight", 0), ("Maxweight", 1), ("Price", 1), ("ShipperLinerDtlId", "x1"), ("IsNetRate", "Y")));
            Assert.Contains("x1", answer);
            // Looked up by the unique name, since no id was answered.
            Assert.Empty(Db.Rows("select 1 from tbl_shipperliner_mst where shipperlinername = @n", ("n", name)));

            // A row lacking a column the method reads ends in a SOAP fault naming it.
            var fault = Assert.Throws<InvalidOperationException>(() => Save("CountrySave", Soap.Row("CountryMaster", ("CountryCode", "C"))));
            // The fault arrives as an InvalidOperationException carrying the server's message.
            Assert.Contains("Column 'CountryName' does not belong to table CountryMaster", fault.Message);
        }
    }
}
