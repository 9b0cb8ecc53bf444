/*
 * Tests the MasterService save jobs for the second group of master tables. Each job is sent rows
 * shaped the way a client sends them, and the test then queries the database tables to check what
 * was stored. The builders near the top produce the header and detail rows for each job, switching
 * on "New", "Edit" or "Delete". The tests either check a single New save, or run New, Edit and
 * Delete against one id through EditThenDelete. Random keys from Uniq and Tag keep each run's rows
 * apart from rows left by earlier runs, so the queries by key see only this test's data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace BackEnd.Tests
{
    // Jobs group E: MasterService masters, part 2 (prices, pickup charges, shipper weights, travel, currencies,
    // goods, profit margins, opening balances, box sizes).
    public class MastersPart2Tests
    {
        // ---------- helpers ----------
        static string Save(string method, params XElement[] rows) => Soap.Save("MasterService", method, rows);

        /// <summary>
        /// Gives back the id that the job answers as a long, where Save returns the raw answer
        /// text.
        /// </summary>
        static long NewId(string method, params XElement[] rows) => Soap.NewId("MasterService", method, rows);

        /// <summary>
        /// Draws a random ten-digit value from 1,000,000,000 up to but not including 9,000,000,000.
        /// Tests use it as a quote number, branch id or shipper id, so that their where-clauses
        /// match only the rows this run wrote.
        /// </summary>
        static long Uniq() => Random.Shared.NextInt64(1_000_000_000L, 9_000_000_000L);
        /// <summary>
        /// Keeps the first 8 hex digits of a GUID in "N" form, which has no hyphens. The result is
        /// a short text that is very unlikely to repeat between runs.
        /// </summary>
        static string Tag() => Guid.NewGuid().ToString("N")[..8];

        // The audit columns, the OpType and the id column, under the names a job reads.
        static (string, object)[] Audit(string op, string idCol, object id, string mod = "Modified", string on = "Date") =>
            new (string, object)[] { ("CreatedBy", 7), ("Created" + on, "2024-01-02"), (mod + "By", 8),
                (mod + on, "2024-02-03"), ("OpType", op), (idCol, id) };

        /// <summary>
        /// Puts the audit columns ahead of the table's own columns in one row. For example,
        /// Audit("New", "QuoteId", 0, "Modify") adds CreatedBy, CreatedDate, ModifyBy, ModifyDate,
        /// OpType and QuoteId before the remaining columns.
        /// </summary>
        static XElement R(string table, (string, object)[] audit, params (string, object)[] cols) =>
            Soap.Row(table, audit.Concat(cols).ToArray());

        static object Sc(string sql, long id) => Db.Scalar(sql, ("id", id));
        /// <summary>
        /// The table and key names are put into the SQL text directly, so they must be plain
        /// identifiers. The count comes back as an object and is turned into a long so it can be
        /// compared with 0L or 1L.
        /// </summary>
        static long Count(string table, string key, long id) => Convert.ToInt64(Sc($"select count(*) from {table} where {key} = @id", id));
        /// <summary>
        /// Takes only the first column of each row. The query must therefore list the numeric
        /// column first, and the array keeps the query's own ordering.
        /// </summary>
        static decimal[] Nums(string sql, long id) => Db.Rows(sql, ("id", id)).Select(r => Convert.ToDecimal(r.Values.First())).ToArray();

        // New, then Edit (answers the same id; `col` now holds "v2"), then Delete (header and details gone).
        // rows(op, id, value) builds the DataSet the client sends; afterEdit checks what the Edit did to details.
        static long EditThenDelete(string method, Func<string, long, string, XElement[]> rows, string table, string key,
            string col, string dtl = null, Action<long> afterEdit = null)
        {
            // The New save is sent with id 0, and the value "v1" goes into whatever column the
            // builder uses for it.
            var id = NewId(method, rows("New", 0, "v1"));
            // An Edit must answer the same id as text, which shows that it updated the row rather
            // than creating a new one.
            Assert.Equal(id.ToString(), Save(method, rows("Edit", id, "v2")));
            // The column is cast to text so that "v2" can be compared as a string whatever the
            // column's type.
            Assert.Equal("v2", Sc($"select {col}::text from {table} where {key} = @id", id));
            // This runs after the Edit and before the Delete, so the check sees the edited detail
            // rows while they still exist.
            afterEdit?.Invoke(id);
            Assert.Equal(id.ToString(), Save(method, rows("Delete", id, "v2")));
            Assert.Equal(0L, Count(table, key, id));
            // A null dtl means the job has no detail table to check. Only the header count is then
            // asserted.
            if (dtl != null) Assert.Equal(0L, Count(dtl, key, id));
            // The id is returned so that a caller can run further checks after the delete, such as
            // the delete history query in the travel theory.
            return id;
        }

        // ---------- DataSets as the clients send them ----------
        static XElement[] CargoCustPrice(string op, long id, string remarks, long no = 1)
        {
            // This header uses the "Modify" audit names, so the job receives ModifyBy and
            // ModifyDate.
            var h = R("CargoStdPrice", Audit(op, "QuoteId", id, "Modify"), ("QuoteNo", no), ("QuoteDate", "2024-01-02"),
                ("CustomerId", 11), ("AgentId", 12), ("ShipMode", "Sea"), ("Remarks", remarks), ("FinancialYear", "2024"));
            // Profit is set to net minus the ShipperPrice of 10, so ShipperPrice plus Profit
            // always equals NetRate. For example, a net of 12.5 gives a Profit of 2.5.
            XElement D(string box, double net, string dop) => Soap.Row("CargoStandardPrice", ("BoxTypeId", "1"), ("BoxSizeId", box),
                ("CountryId", "3"), ("SourceId", 4), ("ShipperPrice", 10), ("Profit", net - 10), ("NetRate", net), ("OpType", dop));
            // New sends box sizes 21 and 22 at 12.5 and 14. Edit sends per-row operations: it
            // changes 21 to 30, deletes 22 and adds 23 at 40, which is why the edit test expects
            // {30, 40}. Delete sends only the header.
            return op == "New" ? new[] { h, D("21", 12.5, "New"), D("22", 14, "New") }
                 : op == "Edit" ? new[] { h, D("21", 30, "Edit"), D("22", 0, "Delete"), D("23", 40, "New") } : new[] { h };
        }

        /// <summary>
        /// When badDtlId is set, it is sent as the detail id, letting the error-path test give the
        /// job a value that is not a number.
        /// </summary>
        static XElement[] CustPrice(string op, long id, string remarks, long no = 1, string badDtlId = null)
        {
            var h = R("CustomerPriceMaster", Audit(op, "QuoteId", id), ("QuoteNo", no), ("QuoteDate", "2024-01-02"),
                ("ShipperId", 21), ("CustomerId", 22), ("Remarks", remarks), ("FinancialYear", "2024"));
            // CustomerPrice is always rate + 1. The New rates of 5 and 6 are therefore read back
            // as 6 and 7.
            XElement D(object dtlId, double rate, string dop) => Soap.Row("CustomerPriceMasterDtl", ("ZoneId", 1), ("CountryId", 2),
                ("Package", "DOX"), ("Soucing", "Air"), ("Minweight", 0.5), ("Maxweight", 10), ("Rate", rate), ("Profit", 1),
                ("CustomerPrice", rate + 1), ("QuotedtlId", dtlId), ("IsNetRate", "0"), ("OpType", dop));
            // A bad detail id takes precedence over op and produces a single Edit detail that
            // carries that id.
            if (badDtlId != null) return new[] { h, D(badDtlId, 1, "Edit") };
            if (op == "New") return new[] { h, D(0, 5, "New"), D(0, 6, "New") };
            if (op == "Delete") return new[] { h };
            // Edit needs the detail ids that the New save created, so they are queried in
            // ascending order. At least two must exist, because d[0] and d[1] are both used.
            var d = Db.Rows("select quotedtlid from tbl_mst_customer_price_dtl where quoteid = @id order by quotedtlid", ("id", id))
                .Select(r => r["quotedtlid"]).ToArray();
            // The lowest id is changed to rate 50, the next one is deleted and a new row at 70 is
            // added. This leaves rates {50, 70} for the edit test.
            return new[] { h, D(d[0], 50, "Edit"), D(d[1], 0, "Delete"), D(0, 70, "New") };
        }

        /// <summary>
        /// The mode is sent as ShipperLiner and read back from shipmode. ZoneId 41 and Soucing 42
        /// are read back as countryid and sourceid.
        /// </summary>
        static XElement[] CrmPrice(string op, long id, string mode)
        {
            var h = R("CustomerPriceMaster", Audit(op, "QuoteId", id), ("QuoteNo", 5), ("QuoteDate", "2024-01-02"),
                ("ShipperId", 31), ("ShipperLiner", mode), ("FinancialYear", "2024"));
            // Every detail row is "New" with detail id "0" and differs only in CBM, which lets the
            // test order the rows by cbm.
            XElement D(double cbm) => Soap.Row("CustomerPriceMasterDtl", ("ZoneId", 41), ("Soucing", 42), ("CBM", cbm), ("Rate", 100),
                ("Duty", 3), ("Profit", 4), ("QuotedtlId", "0"), ("IsNetRate", "1"), ("ClrRate", 7), ("OpType", "New"));
            // Only New carries details. Edit and Delete send the header by itself.
            return op == "New" ? new[] { h, D(1.5), D(2.5) } : new[] { h };
        }

        /// <summary>
        /// The text passed as remarks is also built into QuoteNo as "Q-" plus the text, so a random
        /// tag makes the quote number unique as well.
        /// </summary>
        static XElement[] CourierShpPrice(string op, long id, string remarks)
        {
            var h = R("CourierShipperPurchasePriceHeader", Audit(op, "QuoteId", id), ("QuoteNo", "Q-" + remarks),
                ("QuoteDate", "2024-01-02"), ("ShipperId", 51), ("Package", "DOX"), ("Sourcing", "Air"), ("Remarks", remarks),
                ("FinancialYear", "2024"), ("ClrTaxPer", 1), ("ScnTaxPer", 2), ("AirTaxPer", 3), ("DelTaxPer", 4));
            // The two New rows differ only in Maxweight (5 and 10), which is the value the test
            // orders by and checks.
            XElement D(double max) => Soap.Row("CourierShipperPurchasePriceDetail", ("ZoneId", 52), ("Package", "DOX"),
                ("Soucing", "Air"), ("Minweight", 0), ("Maxweight", max), ("ClrRate", 1.5), ("ScnRate", 2.5), ("AirRate", 3.5),
                ("DelRate", 4.5), ("QuotedtlId", "0"), ("OpType", "New"));
            return op == "New" ? new[] { h, D(5), D(10) } : new[] { h };
        }

        /// <summary>
        /// All charges are sent as text. OverWeightAddCharge "12.345" is expected back as 12.35.
        /// The active argument is the value the Edit and Delete test writes and reads back through
        /// the active column.
        /// </summary>
        static XElement[] OverCharge(string op, long id, string active) => new[] {
            R("CourierOverCharge", Audit(op, "QuoteId", id), ("QuoteNo", 61), ("QuoteDate", "2024-01-02"), ("AgentId", 62),
                ("OverWeightType", "1"), ("OverWeightMaxWt", "30.5"), ("OverWeightAddCharge", "12.345"), ("OverSizeType", "2"),
                ("OverSizeMaxSize", "150"), ("OverSizeAddCharge", "20"), ("FinancialYear", "2024"), ("Active", active)) };

        /// <summary>
        /// The same builder serves all three operations. Detail and warehouse rows are "New" on New
        /// and "Edit" otherwise, and Delete sends only the header.
        /// </summary>
        static XElement[] CargoShpPrice(string op, long id, string remarks)
        {
            var h = R("CargoShipperPurchasePrice", Audit(op, "QuoteId", id, "Modify"), ("QuoteNo", 71), ("QuoteDate", "2024-01-02"),
                ("AgentId", 72), ("ShipMode", "Sea"), ("Remarks", remarks), ("ClrTaxPer", 1), ("WhTaxPer", 2), ("ShipTaxPer", 3),
                ("FinancialYear", "2024"));
            var d = Soap.Row("CargoShipperPurchasePriceDtl", ("BoxTypeId", "1"), ("BoxSizeId", "2"), ("CountryId", "3"),
                ("SourceId", 4), ("ClrRate", 9.5), ("OpType", op == "New" ? "New" : "Edit"));
            // ShiplinerRate is 200 on New and 250 on Edit, so the edit check can tell that the
            // warehouse row was updated and not added.
            var w = Soap.Row("CargoShipperPurchasePriceDtl_Warehouse", ("WhCountryId", "3"), ("WhSourceId", "4"),
                ("WhContainerId", "5"), ("WhRate", 100), ("ShiplinerRate", op == "New" ? 200 : 250), ("OpType", op == "New" ? "New" : "Edit"));
            return op == "Delete" ? new[] { h } : new[] { h, d, w };
        }

        /// <summary>
        /// A header-only row. The name argument is the location name that the tests write and read
        /// back.
        /// </summary>
        static XElement[] TravelSource(string op, long id, string name) => new[] {
            R("TravelDestinationMasters", Audit(op, "LocationID", id), ("LocationCode", 81), ("LocationName", name),
                ("Active", 1), ("Financialyear", "2024"), ("CountryID", "82")) };

        /// <summary>
        /// A header-only row. The airliner argument is the value that the tests write and read
        /// back.
        /// </summary>
        static XElement[] TravelFlight(string op, long id, string airliner) => new[] {
            R("TravelFlightMasters", Audit(op, "FlightID", id), ("FlightCode", "FC"), ("FlightNo", "AI-101"),
                ("Airliner", airliner), ("Active", 1), ("Financialyear", "2024")) };

        /// <summary>
        /// The pnr argument fills BookingNo ("B-" plus pnr), PNRNo and each passenger's PNRNodtl. A
        /// random tag therefore marks every part of one booking.
        /// </summary>
        static XElement[] Booking(string op, long id, string remarks, string pnr = "PNR")
        {
            // CustomerName is sent as the number 91 and is read back from the customerid column.
            // RetFlightID 7 is also checked after the save.
            var h = R("TravelBookings", Audit(op, "BookingID", id), ("BookingNo", "B-" + pnr), ("BookingDate", "2024-01-02"),
                ("TravelType", 1), ("SourceID", 2), ("DestinationID", 3), ("PNRNo", pnr), ("DateofJourney", "2024-03-04"),
                ("FlightID", 4), ("Class", 1), ("Remarks", remarks), ("BookedBy", "agent"), ("CustomerName", 91),
                ("Address", "1 Road"), ("City", "Kochi"), ("ContactNO", "555"), ("PaymentType", 1), ("PaymentMode", 2),
                ("AirlineFare", 400), ("FinancialYear", "2024"), ("SenderEmail", "a@b.c"), ("TotalAmount", 900),
                ("Bank", "SBI"), ("CompanyId", 1), ("BranchId", 2), ("AgentId", 3), ("RetSourceId", 3), ("RetDestinationId", 2),
                ("RetDate", "2024-03-10"), ("ReturnJourney", "1"), ("Close", "0"), ("Address2", "a2"), ("Address3", "a3"),
                ("StateId", 5), ("CountryId", 6), ("Pincode", "682001"), ("RetFlightID", 7));
            // Passenger rows use OpType1 rather than OpType as their operation key.
            XElement D(string name) => Soap.Row("TravelBookingsDtl", ("PassengerName", name), ("PNRNodtl", pnr),
                ("idcardproof", "Passport"), ("IdCardNo", "P1"), ("AirlineFare1", 400), ("Commission1", 50),
                ("TotalAmount1", 450), ("Gender", "F"), ("OpType1", "New"));
            // Passengers Anu and Ben are sent only on New. Edit and Delete send the header alone.
            return op == "New" ? new[] { h, D("Anu"), D("Ben") } : new[] { h };
        }

        /// <summary>
        /// Neither denomination row carries an id. On Edit the first row is sent as "Edit" with
        /// 2000 and the 500 row as "Delete", after which the test expects denominations {100,
        /// 2000}.
        /// </summary>
        static XElement[] Currency(string op, long id, string name) => new[] {
            R("CurrencyMaster", Audit(op, "CurrencyId", id), ("CurrencyCode", "C" + name), ("Currency", name), ("Symbol", "$"), ("Active", 1)),
            Soap.Row("CurrencyMasterDtl", ("Denomination", op == "Edit" ? "2000" : "100"), ("OpType", op)),
            Soap.Row("CurrencyMasterDtl", ("Denomination", "500"), ("OpType", op == "Edit" ? "Delete" : op)) };

        /// <summary>
        /// The id column is given under the name GoodseId, while the tests query goodsid.
        /// </summary>
        static XElement[] Goods(string op, long id, string name) => new[] {
            R("GoodsMaster", Audit(op, "GoodseId", id), ("GoodsName", name), ("Price", "12.5"), ("Active", 1),
                ("HSCode", "HS1"), ("Not_Applicable", "0")) };

        /// <summary>
        /// The "On" suffix makes the audit columns CreatedOn and ModifiedOn. The date argument
        /// fills OpeningDate, which is the column the Edit and Delete test checks.
        /// </summary>
        static XElement[] OpeningBal(string op, long id, string date)
        {
            var h = R("TblOpeningBal_Hdr", Audit(op, "OpenBalId", id, on: "On"), ("CompanyID", 1), ("BranchID", 2),
                ("OpeningDate", date), ("NetAmt", "300"));
            // Total is always qty times the Rate of 10, so quantities 10 and 20 store totals of
            // 100 and 200.
            XElement D(object dtlId, double qty, string dop) => Soap.Row("TblOpeningBal_Dtl", ("OpenBal_Dtl_Id", dtlId),
                ("CurrencyId", 3), ("Qty", qty), ("Rate", 10), ("Total", qty * 10), ("OpType", dop));
            if (op == "New") return new[] { h, D(0, 10, "New"), D(0, 20, "New") };
            if (op == "Delete") return new[] { h };
            // Edit resends only the lowest detail id with qty 15, giving a total of 150. The other
            // detail keeps its total of 200.
            var d = Sc("select min(openbal_dtl_id) from tbl_mst_opening_bal_dtl where openbalid = @id", id);
            return new[] { h, D(d, 15, "Edit") };
        }

        /// <summary>
        /// Every value is sent as text. The dim argument is the Dimension that the tests write and
        /// read back.
        /// </summary>
        static XElement[] BoxSize(string op, long id, string dim) => new[] {
            R("BoxSizeMaster", Audit(op, "BoxSizeId", id, "Modify"), ("BoxLength", "10"), ("BoxWidth", "20"),
                ("BoxHeight", "30"), ("Dimension", dim), ("BoxSize", "10x20x30"), ("BoxTypeId", "2"), ("Active", "1")) };

        // ---------- New ----------
        [Fact]
        public void CargoCustomerPriceSave_stores_header_and_prices()
        {
            var no = Uniq();
            // The random quote number is sent in the header so that it can be matched exactly on
            // read-back.
            var id = NewId("CargoCustomerPriceSave", CargoCustPrice("New", 0, "r", no));
            Assert.Equal(no, Sc("select quoteno from tbl_mst_cargo_custprice_hdr where quoteid = @id", id));
            // Both detail rows must be stored under the new quote id, ordered 12.5 and then 14.
            Assert.Equal(new[] { 12.5m, 14m }, Nums("select netrate from tbl_mst_cargo_custprice_dtl where quoteid = @id order by netrate", id));
        }

        [Fact]
        public void CustomerpriceSave_stores_header_and_prices()
        {
            var no = Uniq();
            var id = NewId("CustomerpriceSave", CustPrice("New", 0, "r", no));
            // CustomerId 22 comes from the header that CustPrice builds.
            Assert.Equal(22L, Sc("select customerid from tbl_mst_customer_price_hdr where quoteid = @id", id));
            // The stored customer prices are the rates 5 and 6 plus one.
            Assert.Equal(new[] { 6m, 7m }, Nums("select customerprice from tbl_mst_customer_price_dtl where quoteid = @id order by 1", id));
        }

        [Fact]
        public void CRMpriceSave_stores_header_and_cbm_prices()
        {
            var id = NewId("CRMpriceSave", CrmPrice("New", 0, "Sea"));
            // The mode was sent as ShipperLiner, so this shows that it lands in the shipmode
            // column.
            Assert.Equal("Sea", Sc("select shipmode from tbl_mst_cbm_price_hdr where quoteid = @id", id));
            var d = Db.Rows("select countryid, sourceid, cbm from tbl_mst_cbm_price_dtl where quoteid = @id order by cbm", ("id", id));
            Assert.Equal(new[] { 1.5m, 2.5m }, d.Select(r => (decimal)r["cbm"]));
            // The first row by cbm (1.5) must hold ZoneId 41 as countryid and Soucing 42 as
            // sourceid.
            Assert.Equal((41L, 42L), ((long)d[0]["countryid"], (long)d[0]["sourceid"]));
        }

        [Fact]
        public void CourierShipperPurchasePrice_stores_header_and_rates()
        {
            var t = Tag();
            var id = NewId("CourierShipperPurchasePrice", CourierShpPrice("New", 0, t));
            // The quote number is built from the tag, which makes it unique to this run.
            Assert.Equal("Q-" + t, Sc("select quoteno from tbl_mst_courier_shp_purprice_hdr where quoteid = @id", id));
            // The two details are ordered by maxweight, 5 and then 10.
            Assert.Equal(new[] { 5m, 10m }, Nums("select maxweight from tbl_mst_courier_shp_purprice_dtl where quoteid = @id order by 1", id));
        }

        [Fact]
        public void CourierOverChargeSave_stores_the_charges()
        {
            var id = NewId("CourierOverChargeSave", OverCharge("New", 0, "1"));
            // Single() fails unless exactly one row holds this quote id.
            var r = Db.Rows("select agentid, overweightaddcharge, oversizemaxsize from tbl_mst_courier_overcharge where quoteid = @id", ("id", id)).Single();
            // The charge sent as "12.345" is expected to come back as 12.35, and the oversize
            // limit "150" as 150.
            Assert.Equal((62L, 12.35m, 150m), ((long)r["agentid"], (decimal)r["overweightaddcharge"], (decimal)r["oversizemaxsize"]));
        }

        [Fact]
        public void CargoShipperPurchasePrice_stores_header_rates_and_warehouse_rates()
        {
            var t = Tag();
            // This sends a header, one purchase detail and one warehouse row, and each table is
            // checked for the new quote id.
            var id = NewId("CargoShipperPurchasePrice", CargoShpPrice("New", 0, t));
            Assert.Equal(t, Sc("select remarks from tbl_mst_cargo_shp_purprice_hdr where quoteid = @id", id));
            Assert.Equal(9.5m, Sc("select clrrate from tbl_mst_cargo_shp_purprice_dtl where quoteid = @id", id));
            // On New the warehouse row carries the ShiplinerRate of 200.
            Assert.Equal(200m, Sc("select shiplinerrate from tbl_mst_cargo_wh_shprate_dtl where quoteid = @id", id));
        }

        [Fact]
        public void TravelSourceSaves_answers_the_new_location_id()
        {
            var t = Tag();
            var id = NewId("TravelSourceSaves", TravelSource("New", 0, t));
            // The location name is the random tag, so it is matched exactly.
            Assert.Equal(t, Sc("select locationname from tbl_mst_travel_destination where locationid = @id", id));
        }

        [Fact]
        public void TravelFlightMasterSave_answers_the_new_flight_id()
        {
            var t = Tag();
            var id = NewId("TravelFlightMasterSave", TravelFlight("New", 0, t));
            // The airliner is the random tag, so it is matched exactly.
            Assert.Equal(t, Sc("select airliner from tbl_mst_travel_flight where flightid = @id", id));
        }

        [Fact]
        public void TravelBookingSave_stores_booking_and_passengers()
        {
            var t = Tag();
            var id = NewId("TravelBookingSave", Booking("New", 0, "r", t));
            // The PNR is the tag, and the two detail rows must carry the same booking id.
            var h = Db.Rows("select pnrno, customerid, retflightid from tbl_mst_travel_booking where bookingid = @id", ("id", id)).Single();
            // Customer 91 was sent as CustomerName, and the return flight was sent as RetFlightID
            // 7.
            Assert.Equal((t, 91L, 7L), ((string)h["pnrno"], (long)h["customerid"], (long)h["retflightid"]));
            // The passenger names are ordered alphabetically, so the order is Anu and then Ben.
            Assert.Equal(new object[] { "Anu", "Ben" }, Db.Rows("select passengername from tbl_mst_travel_booking_dtl where bookingid = @id order by 1",
                ("id", id)).Select(r => r["passengername"]));
        }

        [Fact]
        public void TravelBookingSaves_records_the_cancellation_on_the_booking()
        {
            // A booking is created first so that the cancellation has a BookingID to refer to.
            var id = NewId("TravelBookingSave", Booking("New", 0, "r"));
            // The cancellation row has no OpType or audit builder. It carries the cancellation
            // fields together with ModifiedBy "8" and the booking's id.
            var c = Soap.Row("TravelBookings", ("BookingNo", "B"), ("BookingDate", "2024-01-02"), ("PNRNo", "PNR"),
                ("DateofJourney", "2024-03-04"), ("CustomerName", "91"), ("ModifiedBy", "8"), ("ModifiedDate", "2024-02-05"),
                ("TotalAmount", 900), ("Cancelled", 1), ("CancellationCharge", 150.5), ("RefundAmount", 749.5), ("Refunded", 1),
                ("CancelReason", "ill"), ("BookingID", id));
            // The cancellation goes to TravelBookingSaves, a different job from TravelBookingSave,
            // and it must answer the booking id.
            Assert.Equal(id.ToString(), Save("TravelBookingSaves", c));
            var r = Db.Rows("select * from tbl_mst_travel_booking where bookingid = @id", ("id", id)).Single();
            // All cancellation fields must be stored on the same booking row, with modifiedby read
            // back as the text "8".
            Assert.Equal((1L, 150.5m, 749.5m, 1L, "ill", "8"), ((long)r["cancelled"], (decimal)r["cancellationcharge"],
                (decimal)r["refundamount"], (long)r["refunded"], (string)r["cancelreason"], (string)r["modifiedby"]));
        }

        [Fact]
        public void CurrencyMasterSave_stores_currency_and_denominations()
        {
            var t = Tag();
            var id = NewId("CurrencyMasterSave", Currency("New", 0, t));
            // The currency code is "C" plus the tag.
            Assert.Equal("C" + t, Sc("select currencycode from tbl_mst_currency where currencyid = @id", id));
            // The denomination is cast to numeric so that Nums can turn it into a decimal and the
            // values sort numerically, 100 before 500.
            Assert.Equal(new[] { 100m, 500m }, Nums("select denomination::numeric from tbl_mst_currency_dtl where currencyid = @id order by 1", id));
        }

        [Fact]
        public void GoodsSave_answers_the_new_goods_id()
        {
            var t = Tag();
            var id = NewId("GoodsSave", Goods("New", 0, t));
            // The price was sent as the text "12.5" and is read back as a decimal.
            var r = Db.Rows("select goodsname, price from tbl_mst_goods where goodsid = @id", ("id", id)).Single();
            Assert.Equal((t, 12.5m), ((string)r["goodsname"], (decimal)r["price"]));
        }

        [Fact]
        public void OpeningBalance_Curr_answers_the_new_id_and_stores_details()
        {
            var id = NewId("OpeningBalance_Curr", OpeningBal("New", 0, "2024-04-01"));
            // NetAmt is stored as sent ("300"). It is not checked against the total of the
            // details.
            Assert.Equal(300m, Sc("select netamt from tbl_mst_opening_bal_hdr where openbalid = @id", id));
            // Quantities 10 and 20 at rate 10 give totals of 100 and 200.
            Assert.Equal(new[] { 100m, 200m }, Nums("select total from tbl_mst_opening_bal_dtl where openbalid = @id order by 1", id));
        }

        [Fact]
        public void BoxSizeSave_answers_the_new_box_size_id()
        {
            var t = Tag();
            var id = NewId("BoxSizeSave", BoxSize("New", 0, t));
            // The height was sent as the text "30" and is read back as 30.
            var r = Db.Rows("select dimension, boxheight from tbl_mst_boxsize where boxsizeid = @id", ("id", id)).Single();
            Assert.Equal((t, 30m), ((string)r["dimension"], (decimal)r["boxheight"]));
        }

        // ---------- delete-then-save: a second save replaces the key's earlier rows ----------
        [Fact]
        public void PickupChargeSave_replaces_the_branchs_charges()
        {
            // A random branch id keeps this test's pickup rows apart from every other branch.
            var b = Uniq();
            // A row with pid 0 is sent as "New", and any other pid is sent as "Edit" with that
            // pickup id.
            XElement P(long pid, double rate) => Soap.Row("tblCargoPickup", ("BranchId", b), ("MilesFrom", 0), ("MilesTo", 10),
                ("NoOfBox", 2), ("Rate", rate), ("CreatedBy", 7), ("CreatedDate", "2024-01-02"), ("ModifiedBy", 8),
                ("ModifyDate", "2024-02-03"), ("OpType", pid == 0 ? "New" : "Edit"), ("PickupId", pid));
            // This job answers "1" rather than an id, so the new ids are read back by branch,
            // ordered by rate.
            Assert.Equal("1", Save("PickupChargeSave", P(0, 5), P(0, 6)));
            var ids = Db.Rows("select pickupid from tbl_mst_pickup_charge where branchid = @id order by rate", ("id", b)).Select(r => (long)r["pickupid"]).ToArray();
            Assert.Equal(2, ids.Length);
            // Only the first row is resent, now at rate 9, together with a new rate of 11. The
            // second row is left out.
            Assert.Equal("1", Save("PickupChargeSave", P(ids[0], 9), P(0, 11)));
            var now = Db.Rows("select pickupid, rate from tbl_mst_pickup_charge where branchid = @id order by rate", ("id", b));
            Assert.Equal(new[] { 9m, 11m }, now.Select(r => (decimal)r["rate"]));
            // The row that was resent keeps its pickup id.
            Assert.Equal(ids[0], now[0]["pickupid"]);
            // The row that was not resent is gone, so only the rows in the latest save remain for
            // the branch.
            Assert.DoesNotContain(now, r => (long)r["pickupid"] == ids[1]);
        }

        [Fact]
        public void ShipperWeightSave_replaces_the_shippers_weights_and_answers_the_last_rows_id()
        {
            // A random shipper id limits the query to this test's weight rows. No row carries an
            // OpType.
            var s = Uniq();
            XElement W(long wid, double max) => Soap.Row("ShipperWeight", ("ShipperId", s), ("Package", "DOX"), ("MinWt", 0),
                ("MaxWt", max), ("NetRate", "4.5"), ("ShipperwtId", wid));
            // The answer is the id of the last row sent. The rows are sent in maxweight order, so
            // that id is ids[1].
            var last = NewId("ShipperWeightSave", W(0, 5), W(0, 10));
            var ids = Db.Rows("select shipperwtid from tbl_mst_shipper_weight where shipperid = @id order by maxwt", ("id", s)).Select(r => (long)r["shipperwtid"]).ToArray();
            Assert.Equal(ids[1], last);
            // an existing row first, a new one last: the answer is the new row's id
            var answer = NewId("ShipperWeightSave", W(ids[0], 7), W(0, 20));
            // The existing row now has MaxWt 7 and the new row 20, so ordering by maxwt lists the
            // kept row first.
            var now = Db.Rows("select shipperwtid, maxwt from tbl_mst_shipper_weight where shipperid = @id order by maxwt", ("id", s));
            Assert.Equal(new[] { 7m, 20m }, now.Select(r => (decimal)r["maxwt"]));
            // The existing row keeps ids[0], and the new row's id is the answer.
            Assert.Equal((ids[0], answer), ((long)now[0]["shipperwtid"], (long)now[1]["shipperwtid"]));
            // Leaving out ids[1] removed it, so the answer cannot be that id.
            Assert.NotEqual(ids[1], answer);
        }

        [Fact]
        public void CurrencyPriceSave_replaces_the_branchs_prices()
        {
            // Every row is sent with CPriceId 0. Rows are grouped by the random branch id.
            var b = Uniq();
            XElement P(long cur, double buy) => Soap.Row("CurrencyPriceMst", ("CPriceId", 0), ("CompanyId", 1), ("BranchId", b),
                ("CurrencyId", cur), ("BuyingRate", buy), ("SellingRate", buy + 1));
            Assert.Equal("1", Save("CurrencyPriceSave", P(1, 80), P(2, 90)));
            Assert.Equal(new[] { 81m, 91m }, Nums("select sellingrate from tbl_mst_currency_price where branchid = @id order by 1", b));
            // The second save sends only currency 3, and Single() below checks that the branch's
            // two earlier rows are gone.
            Assert.Equal("1", Save("CurrencyPriceSave", P(3, 70)));
            var now = Db.Rows("select currencyid, buyingrate from tbl_mst_currency_price where branchid = @id", ("id", b)).Single();
            Assert.Equal((3L, 70m), ((long)now["currencyid"], (decimal)now["buyingrate"]));
        }

        [Fact]
        public void ProfitMarginSave_replaces_the_branchs_margins()
        {
            var b = Uniq();
            // The rows are named FuelChargeMaster, but the values are read from
            // tbl_mst_profit_margin through its snake-case columns.
            XElement M(long shipper, double margin) => Soap.Row("FuelChargeMaster", ("CompanyID", 1), ("BranchID", b),
                ("ShipperLinerId", shipper), ("Source", "Air"), ("ProfitMargin", margin));
            Assert.Equal("1", Save("ProfitMarginSave", M(1, 10), M(2, 12.5)));
            Assert.Equal(new[] { 10m, 12.5m }, Nums("select profit_margin from tbl_mst_profit_margin where branch_id = @id order by 1", b));
            // After this save only the single margin for shipper 3 may remain for the branch.
            Assert.Equal("1", Save("ProfitMarginSave", M(3, 15)));
            var now = Db.Rows("select shipper_id, profit_margin, source_type from tbl_mst_profit_margin where branch_id = @id", ("id", b)).Single();
            // Source "Air" is read back from source_type.
            Assert.Equal((3L, 15m, "Air"), ((long)now["shipper_id"], (decimal)now["profit_margin"], (string)now["source_type"]));
        }

        // ---------- Edit, then Delete ----------
        [Fact]
        public void CargoCustomerPriceSave_edit_changes_prices_and_delete_removes_them() =>
            EditThenDelete("CargoCustomerPriceSave", (op, id, v) => CargoCustPrice(op, id, v), "tbl_mst_cargo_custprice_hdr", "quoteid",
                "remarks", "tbl_mst_cargo_custprice_dtl", id => Assert.Equal(new[] { 30m, 40m },
                    Nums("select netrate from tbl_mst_cargo_custprice_dtl where quoteid = @id order by 1", id)));

        /// <summary>
        /// Detail ids are taken from the New save, so the Edit changes one row, deletes one and
        /// adds one, leaving rates {50, 70}.
        /// </summary>
        [Fact]
        public void CustomerpriceSave_edit_changes_prices_by_id_and_delete_removes_them() =>
            EditThenDelete("CustomerpriceSave", (op, id, v) => CustPrice(op, id, v), "tbl_mst_customer_price_hdr", "quoteid",
                "remarks", "tbl_mst_customer_price_dtl", id => Assert.Equal(new[] { 50m, 70m },
                    Nums("select rate from tbl_mst_customer_price_dtl where quoteid = @id order by 1", id)));

        /// <summary>
        /// The method group fits the row-builder signature directly. "v1" and "v2" travel as
        /// ShipperLiner and are checked through shipmode.
        /// </summary>
        [Fact]
        public void CRMpriceSave_edit_and_delete() =>
            EditThenDelete("CRMpriceSave", CrmPrice, "tbl_mst_cbm_price_hdr", "quoteid", "shipmode", "tbl_mst_cbm_price_dtl");

        /// <summary>
        /// "v1" and "v2" go into remarks and into the quote number, and both detail rows must be
        /// gone after the delete.
        /// </summary>
        [Fact]
        public void CourierShipperPurchasePrice_edit_and_delete() =>
            EditThenDelete("CourierShipperPurchasePrice", CourierShpPrice, "tbl_mst_courier_shp_purprice_hdr", "quoteid", "remarks",
                "tbl_mst_courier_shp_purprice_dtl");

        /// <summary>
        /// There is no detail table, so the Edit value is checked through the active column alone.
        /// </summary>
        [Fact]
        public void CourierOverChargeSave_edit_and_delete() =>
            EditThenDelete("CourierOverChargeSave", OverCharge, "tbl_mst_courier_overcharge", "quoteid", "active");

        /// <summary>
        /// dtl names the warehouse table, so the delete check covers warehouse rows. The purchase
        /// detail table is checked only after the Edit.
        /// </summary>
        [Fact]
        public void CargoShipperPurchasePrice_edit_updates_rates_and_delete_removes_all_details() =>
            EditThenDelete("CargoShipperPurchasePrice", CargoShpPrice, "tbl_mst_cargo_shp_purprice_hdr", "quoteid", "remarks",
                "tbl_mst_cargo_wh_shprate_dtl", id =>
                {
                    // After the Edit there is a single warehouse row with the edited rate of 250,
                    // not a second row added next to the 200 row.
                    Assert.Equal(new[] { 250m }, Nums("select shiplinerrate from tbl_mst_cargo_wh_shprate_dtl where quoteid = @id", id));
                    // The "Edit" purchase detail leaves exactly one row for the quote.
                    Assert.Equal(1L, Count("tbl_mst_cargo_shp_purprice_dtl", "quoteid", id));
                });

        /// <summary>
        /// Each case names the job, its table, key, checked column, and the type id used to look up
        /// delete history.
        /// </summary>
        [Theory]
        [InlineData("TravelSourceSaves", "tbl_mst_travel_destination", "locationid", "locationname", 14)]
        [InlineData("TravelFlightMasterSave", "tbl_mst_travel_flight", "flightid", "airliner", 15)]
        [InlineData("TravelBookingSave", "tbl_mst_travel_booking", "bookingid", "remarks", 16)]
        public void Travel_masters_edit_and_delete_with_delete_history(string method, string table, string key, string col, int type)
        {
            // The booking builder has an extra pnr parameter, so it is wrapped in a lambda to fit
            // the three-argument shape.
            Func<string, long, string, XElement[]> rows = method == "TravelSourceSaves" ? TravelSource
                : method == "TravelFlightMasterSave" ? TravelFlight : (op, id, v) => Booking(op, id, v);
            // Only bookings have a detail table, the passengers, whose removal is also checked.
            var id = EditThenDelete(method, rows, table, key, col, type == 16 ? "tbl_mst_travel_booking_dtl" : null);
            // The deletedby of 8 matches the ModifiedBy value that Audit puts into every row.
            Assert.Equal(8L, Db.Scalar("select deletedby from tbl_delete_history where transactionid = @id and typeid = @t", ("id", id), ("t", (long)type)));
        }

        /// <summary>
        /// After the Edit, 500 is gone and 2000 has been added next to 100.
        /// </summary>
        [Fact]
        public void CurrencyMasterSave_edit_adds_and_removes_denominations() =>
            EditThenDelete("CurrencyMasterSave", Currency, "tbl_mst_currency", "currencyid", "currency", "tbl_mst_currency_dtl",
                id => Assert.Equal(new[] { 100m, 2000m }, Nums("select denomination::numeric from tbl_mst_currency_dtl where currencyid = @id order by 1", id)));

        /// <summary>
        /// Header only, so only the goodsname column and the header row are checked.
        /// </summary>
        [Fact]
        public void GoodsSave_edit_and_delete() =>
            EditThenDelete("GoodsSave", Goods, "tbl_mst_goods", "goodsid", "goodsname");

        /// <summary>
        /// Only the lowest detail is edited, from 100 to 150. The 200 detail stays until the delete
        /// removes all details.
        /// </summary>
        [Fact]
        public void OpeningBalance_Curr_edit_changes_a_detail_and_delete_removes_all() =>
            EditThenDelete("OpeningBalance_Curr", OpeningBal, "tbl_mst_opening_bal_hdr", "openbalid", "openingdate", "tbl_mst_opening_bal_dtl",
                id => Assert.Equal(new[] { 150m, 200m }, Nums("select total from tbl_mst_opening_bal_dtl where openbalid = @id order by 1", id)));

        /// <summary>
        /// Header only, and the value travels through the dimension column.
        /// </summary>
        [Fact]
        public void BoxSizeSave_edit_and_delete() =>
            EditThenDelete("BoxSizeSave", BoxSize, "tbl_mst_boxsize", "boxsizeid", "dimension");

        // ---------- error paths the code handles ----------
        [Fact]
        public void Without_a_detail_table_the_header_is_saved_alone()
        {
            var t = Tag();
            // Taking element [0] sends the header without any detail or warehouse rows.
            var id = NewId("CargoShipperPurchasePrice", CargoShpPrice("New", 0, t)[0]);
            // The header is stored and no purchase detail is stored for the quote.
            Assert.Equal((1L, 0L), (Count("tbl_mst_cargo_shp_purprice_hdr", "quoteid", id), Count("tbl_mst_cargo_shp_purprice_dtl", "quoteid", id)));
            // The same check runs for a booking that has no passenger rows.
            var b = NewId("TravelBookingSave", Booking("New", 0, "r", t)[0]);
            Assert.Equal((1L, 0L), (Count("tbl_mst_travel_booking", "bookingid", b), Count("tbl_mst_travel_booking_dtl", "bookingid", b)));
        }

        [Fact]
        public void A_detail_the_database_rejects_answers_its_message_and_rolls_back_the_header()
        {
            // A random quote number lets the header count below find only this attempt's row.
            var no = Uniq();
            // The single Edit detail carries the id "x", which the detail table does not accept.
            var answer = Save("CustomerpriceSave", CustPrice("New", 0, "r", no, badDtlId: "x"));
            // The job answers with the database's message, which names the bigint type, instead of
            // an id.
            Assert.Contains("bigint", answer);
            // No header row exists for the quote number, so the header insert was undone along
            // with the failed detail.
            Assert.Equal(0L, Convert.ToInt64(Db.Scalar("select count(*) from tbl_mst_customer_price_hdr where quoteno = @n", ("n", no))));
        }
    }
}
