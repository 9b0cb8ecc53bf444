/*
 * Runs each TransactionService save listed in Jobs through New, Edit and Delete, then checks the
 * stored rows with SQL read through Col and Count. R fills every listed column with "1" before the
 * given values, and Send turns a Job into its header, detail and extra rows. Unique values come
 * from N, and NewUser gives the user id that delete history rows are matched on, so rows from
 * other runs stay out of the checks. The remaining facts cover the booking, bag, tracking and
 * manifest saves whose rows don't fit the Job shape, and then faulty input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace BackEnd.Tests
{
    // Jobs group G: TransactionService transactions, part 2 (forex, account payments and receipts, cargo bookings, invoices, manifests, journals, bags...).
    public class TransactionsPart2Tests
    {
        const string Svc = "TransactionService";

        /// <summary>
        /// An eight-digit number as text, from 10 000 000 up to 99 999 998. It fits both text and
        /// numeric columns, and because every value has the same length, ordinal order matches the
        /// text order Col sorts by.
        /// </summary>
        static string N() => Random.Shared.NextInt64(10_000_000, 99_999_999).ToString();
        /// <summary>
        /// Jobs flagged Small get a user id from 1 to 31 999; others get one of at least a million,
        /// so the delete history row found by deletedby comes from this test alone.
        /// </summary>
        static long NewUser(bool small) => small ? Random.Shared.Next(1, 32_000) : Random.Shared.NextInt64(1_000_000, long.MaxValue / 2);

        // A row with every listed column "1", then the given columns set (or added).
        static XElement R(string table, string cols, params (string, object)[] set)
        {
            // Every listed column starts as "1"; ToDictionary throws if a column is listed twice.
            var d = cols.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToDictionary(c => c, c => (object)"1");
            // Given columns overwrite a listed value or add a column the layout lacks, as Send
            // does with ContainerId.
            foreach (var (c, v) in set) d[c] = v;
            return Soap.Row(table, d.Select(kv => (kv.Key, kv.Value)).ToArray());
        }

        static string Save(string method, params XElement[] rows) => Soap.Save(Svc, method, rows);

        /// <summary>
        /// Id asserts that the reply is a positive long, showing the reply text as the failure
        /// message, and then returns it.
        /// </summary>
        static long Id(string answer)
        {
            Assert.True(long.TryParse(answer, out var id) && id > 0, answer);
            return id;
        }

        /// <summary>
        /// The column is cast to text in the SQL so numbers compare with the strings made by N, and
        /// rows come back ordered by that text; col may be an expression such as coalesce(billref,
        /// '').
        /// </summary>
        static List<string> Col(string table, string col, string key, long id) =>
            Db.Rows($"select {col}::text as v from {table} where {key} = @id order by 1", ("id", id)).Select(r => (string)r["v"]).ToList();

        /// <summary>
        /// Count casts the scalar straight to long, which holds because count(*) gives a bigint.
        /// </summary>
        static long Count(string table, string key, long id) => (long)Db.Scalar($"select count(*) from {table} where {key} = @id", ("id", id));

        // One header-and-details job: DataSet tables and columns, the stored tables, and the text/number column that
        // carries a unique value per call (header Name → DbName, detail DtlName → DbDtlName).
        record Job(string Method, string Hdr, string Cols, string IdCol, string UserCol, string Name, string DbHdr, string DbId,
            string DbName, int? TypeId = null, string Dtl = null, string DtlCols = "", string DtlName = null, string DbDtl = null,
            string DbDtlName = null, bool Small = false, string[] Extra = null, string ExtraDb = null);

        const string ForexHdr = "HDRPoid HDRModifiedBy HDRPoNO HDRPoDate HDRCompanyID HDRBranchId HDRFinancialYear HDRCreatedBy CreatedDate HDRModifiedDate";
        const string ManifestHdr = "Manifestid ModifiedBy Manifestno Manifestdate Vesselno vesseldate Agentid ShipMode Shipmentdate DestCountryid " +
            "EstArrivaldate Company_id Branch_id Remarks CreatedBy CreatedDate ModifiedDate FinancialYear Closed isfinalised";
        const string PreBooking = "PreBookOrderId ModifiedBy PreBookOrderNo PreBookDate CompanyId BranchId CustomerId ShipperLinerId CountryId SourceId " +
            "ShipMode PickupMiles PickupCharges PickupReqd PickupBranchId PickupAddress PickupDate PickupTime ParcelCollected SName SAdd1 SAdd2 SCity " +
            "SCountry SContactNo SEmailId RName RAdd1 RAdd2 RCity RCountry RContactNo REmailId CreatedBy Createdon ModifiedOn FiscalYear PostalCode " +
            "Satlno Ratlno Remark SAdd3 SenStateId Senpincode RAdd3 RecStateId RecPincode SenCountryId RecCountryId";
        const string CargoBookingHdr = "BookOrderId ModifiedBy BookOrderNo PreBookOrderId BookDate CompanyId BranchId CustomerId ShipperLinerId CountryId " +
            "SourceId ShipMode TotalCBM TotalWeight TotalNoofBox BasicAmount PickupMiles PickupCharges PackingCharges ProfitAmount PayableAmount " +
            "PickupReqd PickupBranchId PickupAddress PickupDate PickupTime ParcelCollected SName SAdd1 SAdd2 SCity SCountry SContactNo SEmailId RName " +
            "RAdd1 RAdd2 RCity RCountry RContactNo REmailId CreatedBy Createdon ModifiedOn FiscalYear PostalCode SAdd3 SenStateId Senpincode RAdd3 " +
            "RecStateId RecPincode SenCountryId RecCountryId Online_cargo_id SalesExcutiveId AlterSenNo AlterRecNo IDCardType IDCardNo " +
            "IdCardtypeBackImage IdCardNoBackImage NICNo";
        const string CargoBookingDtlCols = "BoxSelect CBoxTypeId CBoxType CBoxSizeId CBoxSize CBoxLength CBoxWidth CBoxHeight Dimension NoOfBox Qty CBCm " +
            "CBM ActWeight BillWeight RatePer Rate Duty Profit Amount GoodDescription SlNO Ismanifested Online_cargo_Dtl_id BagDtlID BookDtlId";
        const string Goods = "GoodId Sel Slno Quantity Rate UOMId Online_cargo_GoodsDtl_id";

        /// <summary>
        /// Keyed by Method, so two jobs with the same method name would make ToDictionary throw;
        /// the two prebooking jobs share a DataSet table name but not a method. Name and DtlName
        /// are where N's unique values go in, and DbName and DbDtlName are where they are read
        /// back.
        /// </summary>
        static readonly Dictionary<string, Job> Jobs = new Job[]
        {
            new("FortexPurchaseSave", "Purchase", ForexHdr, "HDRPoid", "HDRModifiedBy", "HDRFinancialYear", "tbl_forex_purchase_hdr", "voucherid",
                "financialyear", 20, "PurchaseDtl", "DTLFromCustomer DTLFromCustomerID DTLContactNo DTLCurrencyId DTLPurchasedValue DTLBuyingRate " +
                "DTLBuyingAmount DTLThroughBank DTLSourceFrom DTLIDProof OpeningStock", "DTLFromCustomer", "tbl_forex_purchase_dtl", "partyname"),
            new("FortexSellSave", "Sell", ForexHdr, "HDRPoid", "HDRModifiedBy", "HDRFinancialYear", "tbl_forex_sell_hdr", "sellid", "financialyear", 21,
                "SellDtl", "DTLFromCustomer DTLFromCustomerID DTLContactNo DTLCurrencyId DTLPurchasedValue DTLBuyingRate DTLSellingRate " +
                "DTLSellingAmount DTLThroughBank DTLSourceFrom DTLIDProof NotForSale", "DTLFromCustomer", "tbl_forex_sell_dtl", "partyname"),
            new("AccountPaymentSave", "AccPayment", "PaymentId ModifyBy PaymentNo PaymentDate PostingDate PaymentTo BankId TotalAmt Narration " +
                "CompanyId BranchId CreatedBy CreatedDate ModifyDate Financialyear", "PaymentId", "ModifyBy", "Narration", "tbl_acc_payment_hdr",
                "paymentid", "narration", 7, "AccPaymentDtl", "BillRef Particulars LedgerID ShipperID VoucherID Amount PaymentDtlId", "Particulars",
                "tbl_acc_payment_dtl", "particulars"),
            new("AccountReceiptSave", "AccBillReceipt", "RecpId ModifyBy RecpNo RecpDate PostingDate ReceiptFrom PayMode BankId TotalAmount Narration " +
                "CompanyId BranchId CreatedBy CreatedDate ModifyDate FinancialYear", "RecpId", "ModifyBy", "Narration", "tbl_acc_receipt_hdr", "recpid",
                "narration", 6, "AccBillReceiptDtl", "BillRefer VoucherId LedgerId Particulars Amount BillType ShipperID", "Particulars",
                "tbl_acc_receipt_dtl", "particulars"),
            new("CargoBookingOrderSave", "BookingOrder", "BookOrderNo BookDate CompanyId BranchId CustomerId AWBNo AWBDate ChangedAWBNo ChangedAWBDate " +
                "ShipperLinerId ZoneId CountryId DocType ShipMode ACWeight AcAmount BillWeight BillAmount PayMode Approved ApprovedDate ApprovedBy " +
                "ConsigneeName Address Add2 ContactNo City SenderName SenderAdd1 SenderAdd2 SenderContactNo SenderCity ExtraCharges ProfitMargin " +
                "Noofpkg CurrencyId Remark Source FinnancialYear SenderAdd3 SenderCountry SenderEmail ReceiverAdd3 ReceiverCountry ReceiverEmail " +
                "CreatedBy Createdon ModifiedBy ModifiedOn SalesExcutiveId BookOrderId", "BookOrderId", "ModifiedBy", "ConsigneeName",
                "tbl_cargo_booking_hdr", "bookorderid", "consigneename", null, "BookingOrderDtl",
                "Boxes QtyInPcs CartonL CartonW CartonH Cubic GrWt Particulars SlNO", "Particulars", "tbl_cargo_booking_dtl", "particulars",
                Extra: new[] { "BookOrderGood", "GoodId Sel Slno Quantity" }, ExtraDb: "tbl_cargo_booking_goods"),
            new("InvoiceSave", "Invoice", "InvoiceId ModifyBy InvoiceNo InvoiceDate CompanyId BranchId BookingId CurrencyId Remarks NetAmt CreatedBy " +
                "CreatedDate ModifyDate CustomVal Amount1", "InvoiceId", "ModifyBy", "Remarks", "tbl_booking_invoice_hdr", "invoiceid", "remarks", 3,
                "InvoiceDtl", "GoodsDesc HSCode BoxNo Qty Unit Rate Amount", "GoodsDesc", "tbl_booking_invoice_dtl", "goodsdesc",
                Extra: new[] { "InvoiceDtl_Ship", "OriginId DestId PreCarriage Terms Marks PLoad PDischarge FinalDest Vessel NoOfPkgs",
                    "InvoiceDtl_Carton", "BoxNo CLength CWidth CHeight CWeight CubicWeight" }, ExtraDb: "tbl_booking_invoice_carton"),
            new("CargoInvoiceSave", "CargoInvoice", "InvoiceNo InvoiceDate CompanyId BranchId AgentID MAWBNo MAWBDate CurrencyId Remarks NetAmt " +
                "CountryOfOrigin CountryofDestination PreCarriageBy TermsOfDelivery MarksandContainerNo NoandKindofPackages PortofLoading " +
                "PortofDischarge FinalDestination VesselNo PlaceofReceipt FinancialYear CreatedBy CreatedDate ModifyBy ModifyDate SName Add1 Add2 " +
                "City ZipCode IECode MobileNo InvoiceId", "InvoiceId", "ModifyBy", "Remarks", "tbl_cargo_invoice_hdr", "invoiceid", "remarks", null,
                "CargoInvoiceDtl", "BookingID Slno Boxes GoodsId Unit Rate Amount", "Boxes", "tbl_cargo_invoice_dtl", "boxes", Small: true),
            new("CargoManifestSave", "Cargomanifest", ManifestHdr + " TotClrRate WhRate SLRate ContainerId", "Manifestid", "ModifiedBy", "Remarks",
                "tbl_cargo_manifest_hdr", "manifestid", "remarks", 13, "CargomanifestDtl", "BookingDtl_ID Bookingid ClrRate", "Bookingid",
                "tbl_cargo_manifest_dtl", "bookingid"),
            new("CourierManifestSave", "Couriermanifest", ManifestHdr + " TotActWt", "Manifestid", "ModifiedBy", "Remarks",
                "tbl_courier_manifest_hdr", "manifestid", "remarks", 4, "CouriermanifestDtl", "BookingDtl_ID Bookingid ActWt", "Bookingid",
                "tbl_courier_manifest_dtl", "bookingid"),
            new("CargoPackingListSave", "CargoPackingList", "PackingListNo PackingListDate CompanyId BranchId AgentID InvoiceId Remarks TotalQty " +
                "FinnancialYear CreatedBy CreatedDate ModifyBy ModifyDate PackingListId", "PackingListId", "ModifyBy", "Remarks",
                "tbl_cargo_packinglist_hdr", "packinglistid", "remark", null, "CargoPackingListDtl",
                "BookingId BoxNo BookingBox GoodsId Unit Quantity Slno", "BookingBox", "tbl_cargo_packinglist_dtl", "bookingbox"),
            new("CargoPurchaseBillSave_Old", "PurchaseBill", "PONo PODate PurchaseInvNo PurchaseInvDate CompanyId BranchId ShipperId Remarks Gross " +
                "Clearing Transport Documentation OtherCharges NetAmt Financialyear createdBy createdDate modifyBy modifyDate Poid", "Poid", "modifyBy",
                "Remarks", "tbl_cargo_purchase_hdr", "purchaseid", "remarks", null, "PurchaseBillDtl", "InvoiceID Weight Rate Amount Remarks",
                "Remarks", "tbl_cargo_purchase_dtl", "remarks"),
            new("CargoPurchaseBillSave", "PurchaseBill_Cargo", "PurchaseId modifyBy PONo PODate PurchaseInvNo PurchaseInvDate CompanyId BranchId " +
                "ShipperId ShipMode CountryId ShipmentDate EstimatedDate TotalAmount TotalDisc TotalDuty TotalOtherChrg TotalPayable DiscPer DiscAmt " +
                "VATPer VATAmt OtherChrg NetAmt Remarks Financialyear createdBy createdDate modifyDate ManifestId ContainerId ClrRate WhRate SLRate " +
                "ClrOthChg WhOthChg SLOthChg ClrTaxPer WhTaxPer SLTaxPer ClrTaxAmt WhTaxAmt SLTaxAmt ClrSplitAmt WhSplitAmt SLSplitAmt", "PurchaseId",
                "modifyBy", "Remarks", "tbl_cargo_purchase_hdr", "purchaseid", "remarks", 12, "PurchaseBill_CargoDtl",
                "ShipperId BookOrderId TotalAmount Disc Duty OtherChrg PayableAmt", "BookOrderId", "tbl_cargo_purchase_dtl", "bookorderid", Small: true),
            new("TravelPurchaseBillSave", "TravelPurchaseBill", "VoucharId modifyBy VoucharNo VoucharDate CompanyID BranchID AgentID PurchaseBillNO " +
                "PurcahseBillDate Remarks GrossAmount OtherCharges NetAmount createdBy createdDate modifyDate DiscountAmount InvoiceAmount OutClose " +
                "FinancialYear", "VoucharId", "modifyBy", "Remarks", "tbl_travel_purchase_bill_hdr", "voucharid", "remarks", 18,
                "TravelPurchaseBillDtl", "BookingID DiscAmtDtl InvAmtDtl Remarks Basefare", "Remarks", "tbl_travel_purchase_bill_dtl", "remarks"),
            new("DestinationClearSave", "DestClearance", "InvNo InvDate DestNo DestDate CompanyId ForwarderID BranchId BillId Transport Documentation " +
                "Clearing VAT Duty AirLineChrg OtherCharges NetAmount Financialyear createdBy createdDate modifyBy modifyDate DestId", "DestId",
                "modifyBy", "InvNo", "tbl_dest_clearance_hdr", "destid", "invno"),
            new("JournalSave", "tbl_Journal_Hdr", "JournalNo JournalDate PostingDate CompanyId BranchId TotalDebit TotalCredit Narration CreatedBy " +
                "CreatedDate ModifyBy ModifyDate JournalId", "JournalId", "ModifyBy", "Narration", "tbl_journal_hdr", "journalid", "narration", null,
                "tbl_Journal_dtl", "LedgerId AmtType Particulars DebitAmount CreditAmount", "Particulars", "tbl_journal_dtl", "particulars"),
            new("CourierPreBookingOrderSave", "Cargo_PreBookingOrder", PreBooking + " SenCntryCode RecCntryCode PrePayMode PreDocType PreZoneId",
                "PreBookOrderId", "ModifiedBy", "SName", "tbl_courier_prebooking_hdr", "prebookorderid", "sname", 9),
            new("CargoPreBookingOrderSave", "Cargo_PreBookingOrder", PreBooking, "PreBookOrderId", "ModifiedBy", "SName", "tbl_cargo_prebooking_hdr",
                "prebookorderid", "sname", 9),
        }.ToDictionary(j => j.Method);

        // Sends the job's header (and, with names, one detail row per name, plus its extra tables) with OpType op.
        static string Send(Job j, string op, long id, string name, long user, params string[] dtlNames)
        {
            // ContainerId 0 is added to every header, whether or not the layout lists it.
            var rows = new List<XElement> { R(j.Hdr, j.Cols, ("OpType", op), (j.IdCol, id), (j.UserCol, user), (j.Name, name), ("ContainerId", 0)) };
            // One detail row is added per name, each with BookingDtl_ID 0; with no names, no
            // detail rows are sent even when the job has a detail table.
            if (j.Dtl != null)
                rows.AddRange(dtlNames.Select(n => R(j.Dtl, j.DtlCols, ("OpType", op), (j.DtlName, n), ("BookingDtl_ID", 0))));
            // Extra holds pairs of table name and column layout, read two at a time, and each pair
            // adds one row with only OpType set; for InvoiceSave that is a shipment row and a
            // carton row.
            for (int i = 0; j.Extra != null && i < j.Extra.Length; i += 2) rows.Add(R(j.Extra[i], j.Extra[i + 1], ("OpType", op)));
            return Save(j.Method, rows.ToArray());
        }

        /// <summary>
        /// One theory case per job, named by its method.
        /// </summary>
        public static IEnumerable<object[]> JobNames => Jobs.Keys.Select(k => new object[] { k });

        [Theory]
        [MemberData(nameof(JobNames))]
        public void New_answers_the_new_id_and_stores_header_and_details(string method)
        {
            var j = Jobs[method];
            string name = N(), d1 = N(), d2 = N();
            // Two detail names, d1 and d2, are sent with the New.
            var id = Id(Send(j, "New", 0, name, NewUser(j.Small), d1, d2));
            // The header's name column must hold exactly the value sent.
            Assert.Equal(new[] { name }, Col(j.DbHdr, j.DbName, j.DbId, id));
            // Col sorts by text, so the expected names are sorted ordinally to match.
            if (j.Dtl != null) Assert.Equal(new[] { d1, d2 }.OrderBy(x => x, StringComparer.Ordinal), Col(j.DbDtl, j.DbDtlName, j.DbId, id));
            // For jobs that send extra tables, the table named by ExtraDb must hold exactly one
            // row under the id.
            if (j.ExtraDb != null) Assert.Equal(1, Count(j.ExtraDb, j.DbId, id));
        }

        [Theory]
        [MemberData(nameof(JobNames))]
        public void Edit_changes_header_and_replaces_details_then_Delete_removes_them(string method)
        {
            var j = Jobs[method];
            // The same user is sent on New, Edit and Delete, and the history check after the
            // Delete matches on it.
            var user = NewUser(j.Small);
            string name = N(), d3 = N();
            // New uses throwaway names; only the Edit values are checked.
            var id = Id(Send(j, "New", 0, N(), user, N(), N()));

            // Edit sends a single detail name, d3, and must answer the same id.
            Assert.Equal(id.ToString(), Send(j, "Edit", id, name, user, d3));
            Assert.Equal(new[] { name }, Col(j.DbHdr, j.DbName, j.DbId, id));
            // Only d3 remains, so the two lines from New were replaced and not kept beside the new
            // one.
            if (j.Dtl != null) Assert.Equal(new[] { d3 }, Col(j.DbDtl, j.DbDtlName, j.DbId, id));

            // Delete sends the same rows again with OpType Delete.
            Assert.Equal(id.ToString(), Send(j, "Delete", id, name, user, d3));
            Assert.Equal(0, Count(j.DbHdr, j.DbId, id));
            if (j.Dtl != null) Assert.Equal(0, Count(j.DbDtl, j.DbId, id));
            // Jobs whose code calls no DeleteHistorySave record none.
            var history = Db.Rows("select typeid from tbl_delete_history where transactionid = @id and deletedby = @u", ("id", id), ("u", user));
            // The history rows for this id and user must be exactly one row with the job's TypeId,
            // or none when TypeId is null.
            Assert.Equal(j.TypeId == null ? new long[0] : new long[] { j.TypeId.Value }, history.Select(r => (long)r["typeid"]));
        }

        /// <summary>
        /// Header for the new cargo booking save; the unique name goes in SName.
        /// </summary>
        static XElement CargoBooking(string op, long id, string name, long user) => R("Cargo_BookingOrder", CargoBookingHdr,
            ("OpType", op), ("BookOrderId", id), ("SName", name), ("CreatedBy", user), ("ModifiedBy", user), ("BookDate", "2024-03-01"));

        /// <summary>
        /// Ismanifested is "N" on every detail line these tests send.
        /// </summary>
        static XElement CargoBookingDtl(string op, long dtlId, string desc) =>
            R("Cargo_BookingOrderDtl", CargoBookingDtlCols, ("OpType", op), ("BookDtlId", dtlId), ("GoodDescription", desc), ("Ismanifested", "N"));

        /// <summary>
        /// GoodId carries the unique value, which is read back from goodsid.
        /// </summary>
        static XElement Good(string op, string goodId) => R("BookOrderGood", Goods, ("OpType", op), ("GoodId", goodId));

        [Fact]
        public void CargoBookingOrderSave_New_stores_details_with_tracking_goods_and_a_B_number()
        {
            string name = N(), d1 = N(), d2 = N(), g = N();
            // Two detail lines and one goods row are sent, with CreatedBy and ModifiedBy both 7.
            var id = Id(Save("CargoBookingOrderSave_New", CargoBooking("New", 0, name, 7),
                CargoBookingDtl("New", 0, d1), CargoBookingDtl("New", 0, d2), Good("New", g)));
            var hdr = Db.Rows("select sname, bnumber from tbl_cargo_booking_hdr where bookorderid = @id", ("id", id)).Single();
            Assert.Equal(name, hdr["sname"]);
            // bnumber is read as a string here and must not be empty.
            Assert.False(string.IsNullOrEmpty((string)hdr["bnumber"]));
            Assert.Equal(new[] { d1, d2 }.OrderBy(x => x, StringComparer.Ordinal), Col("tbl_cargo_booking_dtl", "gooddescription", "bookorderid", id));
            // The tracking rows under the booking must name exactly the stored detail ids, one
            // tracking row each.
            Assert.Equal(Col("tbl_cargo_booking_dtl", "bookdtlid", "bookorderid", id),
                Col("tbl_cargo_booking_tracking", "booking_dtl_id", "bookorderid", id));
            Assert.Equal(new[] { g }, Col("tbl_cargo_booking_goods", "goodsid", "bookorderid", id));
        }

        [Fact]
        public void CargoBookingOrderSave_New_edits_details_by_id_then_Delete_records_history()
        {
            var user = NewUser(false);
            var id = Id(Save("CargoBookingOrderSave_New", CargoBooking("New", 0, N(), user),
                CargoBookingDtl("New", 0, N()), CargoBookingDtl("New", 0, N()), Good("New", N())));
            // Detail ids are read as text in text order and then parsed, so dtl[0] and dtl[1] are
            // whichever ids sort first and second that way.
            var dtl = Col("tbl_cargo_booking_dtl", "bookdtlid", "bookorderid", id).Select(long.Parse).ToArray();
            string name = N(), d = N(), g = N();

            // In one save, the header is edited, dtl[0] is edited by its id, dtl[1] is deleted by
            // its id, and the goods row is sent anew.
            Assert.Equal(id.ToString(), Save("CargoBookingOrderSave_New", CargoBooking("Edit", id, name, user),
                CargoBookingDtl("Edit", dtl[0], d), CargoBookingDtl("Delete", dtl[1], "x"), Good("Edit", g)));
            Assert.Equal(new[] { name }, Col("tbl_cargo_booking_hdr", "sname", "bookorderid", id));
            Assert.Equal(new[] { d }, Col("tbl_cargo_booking_dtl", "gooddescription", "bookorderid", id));
            Assert.Equal(new[] { dtl[0].ToString() }, Col("tbl_cargo_booking_dtl", "bookdtlid", "bookorderid", id));
            // Only dtl[0] is still tracked, so the tracking row of the deleted line went with it.
            Assert.Equal(new[] { dtl[0].ToString() }, Col("tbl_cargo_booking_tracking", "booking_dtl_id", "bookorderid", id));
            // Only the new goods value g is left.
            Assert.Equal(new[] { g }, Col("tbl_cargo_booking_goods", "goodsid", "bookorderid", id));

            // The Delete sends the header and the one remaining line.
            Assert.Equal(id.ToString(), Save("CargoBookingOrderSave_New", CargoBooking("Delete", id, name, user), CargoBookingDtl("Delete", dtl[0], d)));
            Assert.Equal(0, Count("tbl_cargo_booking_hdr", "bookorderid", id) + Count("tbl_cargo_booking_dtl", "bookorderid", id));
            // The history row with typeid 10 must name the user sent in ModifiedBy.
            Assert.Equal(user, Db.Scalar("select deletedby from tbl_delete_history where transactionid = @id and typeid = 10", ("id", id)));
        }

        /// <summary>
        /// Bag header; ShipType carries the unique value.
        /// </summary>
        static XElement Bag(string op, long id, string shipType) => R("GenerateBNumber",
            "BagNo BagDate CompanyID BranchID ShipperID ShipType CreatedBy CreatedOn ModifiedBy ModifiedOn FinancialYear BagNoID",
            ("OpType", op), ("BagNoID", id), ("ShipType", shipType));

        /// <summary>
        /// BagDtlID is passed as text so the tests can send "" as well as "0" or a stored id.
        /// </summary>
        static XElement BagDtl(string op, string bagDtlId, string bookOrderId) =>
            R("GenerateBNumberDtl", "BookOrderId BookDtlID", ("BagDtlID", bagDtlId), ("OpType", op), ("BookOrderId", bookOrderId));

        [Fact]
        public void BagNumberSave_stores_details_edits_them_by_id_and_Delete_removes_all()
        {
            string t = N(), b1 = N(), b2 = N(), b3 = N();
            // One line has BagDtlID "" and the other "0", and both must be stored as new lines.
            var id = Id(Save("BagNumberSave", Bag("New", 0, t), BagDtl("New", "", b1), BagDtl("New", "0", b2)));
            Assert.Equal(new[] { t }, Col("tbl_bag_number_hdr", "shiptype", "bagnoid", id));
            Assert.Equal(new[] { b1, b2 }.OrderBy(x => x, StringComparer.Ordinal), Col("tbl_bag_number_dtl", "bookorderid", "bagnoid", id));
            // The stored ids of both lines are looked up by the booking numbers sent, which are
            // parsed to long for the bookorderid parameter.
            var first = (long)Db.Scalar("select bagdtlid from tbl_bag_number_dtl where bagnoid = @id and bookorderid = @b", ("id", id), ("b", long.Parse(b1)));
            var second = (long)Db.Scalar("select bagdtlid from tbl_bag_number_dtl where bagnoid = @id and bookorderid = @b", ("id", id), ("b", long.Parse(b2)));

            // first is edited to b3 and second is deleted, both by id.
            Assert.Equal(id.ToString(), Save("BagNumberSave", Bag("Edit", id, t), BagDtl("Edit", first.ToString(), b3), BagDtl("Delete", second.ToString(), b2)));
            // The line now under b3 keeps first's id, so it was updated in place.
            Assert.Equal(new[] { first.ToString() }, Col("tbl_bag_number_dtl", "bagdtlid", "bookorderid", long.Parse(b3)));
            Assert.Equal(1, Count("tbl_bag_number_dtl", "bagnoid", id));

            // The Delete sends the header alone, yet both the header and its lines must be gone.
            Assert.Equal(id.ToString(), Save("BagNumberSave", Bag("Delete", id, t)));
            Assert.Equal(0, Count("tbl_bag_number_hdr", "bagnoid", id) + Count("tbl_bag_number_dtl", "bagnoid", id));
        }

        /// <summary>
        /// Tracking row: the listed columns get "1", Remarks carries the unique value, and
        /// BookTrackId is 0 for a new row or a stored id for an edit.
        /// </summary>
        static XElement Track(long trackId, string remarks, string op) => R("bookingTrackingmanifest",
            "BookTrackDate BookTrackTime ManifistId TrackId BookOrderId UpdatedOn UpdatedBy Type Booking_Dtl_Id",
            ("Remarks", remarks), ("OpType", op), ("BookTrackId", trackId));

        [Fact]
        public void BookingManifestSave_answers_the_ids_of_the_new_tracking_rows()
        {
            string r1 = N(), r2 = N(), r3 = N(), r4 = N();
            // This reply is read as a list: each long element in the reply's namespace is one id,
            // in the order of the rows sent.
            var ids = Soap.Call(Svc, "BookingManifestSave", ("xmlDoc", Soap.DataSet(Track(0, r1, "New"), Track(0, r2, "New"))))
                .Descendants(Soap.Ns + "long").Select(e => long.Parse(e.Value)).ToList();
            // Two new rows give two ids, and each id holds its own remarks.
            Assert.Equal(2, ids.Count);
            Assert.Equal(new[] { r1 }, Col("tbl_booking_manifest_tracking", "remarks", "booktrackid", ids[0]));
            Assert.Equal(new[] { r2 }, Col("tbl_booking_manifest_tracking", "remarks", "booktrackid", ids[1]));

            // A row sent with its id is updated and not answered; only the new row's id comes back.
            var more = Soap.Call(Svc, "BookingManifestSave", ("xmlDoc", Soap.DataSet(Track(ids[0], r3, "Edit"), Track(0, r4, "New"))))
                .Descendants(Soap.Ns + "long").Select(e => long.Parse(e.Value)).ToList();
            // Exactly one id comes back, for the new row.
            Assert.Single(more);
            Assert.Equal(new[] { r3 }, Col("tbl_booking_manifest_tracking", "remarks", "booktrackid", ids[0]));
            Assert.Equal(new[] { r4 }, Col("tbl_booking_manifest_tracking", "remarks", "booktrackid", more[0]));
        }

        [Theory]
        [InlineData("CargoManifestSave", "tbl_cargo_booking_dtl", "bookdtlid", "tbl_cargo_manifest_tracking")]
        [InlineData("CourierManifestSave", "tbl_courier_booking_dtl", "bookdtl", "tbl_courier_manifest_tracking")]
        public void Manifests_mark_the_booking_details_they_name_and_track_them(string method, string bookingDtl, string key, string tracking)
        {
            var j = Jobs[method];
            // booking is a random eight-digit number used as bookorderid; it fits an int, as the
            // insert below needs.
            var booking = long.Parse(N());
            // Two booking detail rows are inserted directly with ismanifested 'N', and the insert
            // returns their ids.
            var dtl = Enumerable.Range(0, 2).Select(_ => (long)Db.Scalar(
                $"insert into {bookingDtl} (bookorderid, ismanifested) values (@b, 'N') returning {key}", ("b", (int)booking))).ToArray();
            // A manifest header and two detail lines are saved, naming those booking detail ids.
            var id = Id(Save(method, R(j.Hdr, j.Cols, ("OpType", "New"), (j.IdCol, 0), ("ContainerId", 0)),
                R(j.Dtl, j.DtlCols, ("OpType", "New"), ("BookingDtl_ID", dtl[0]), ("Bookingid", booking)),
                R(j.Dtl, j.DtlCols, ("OpType", "New"), ("BookingDtl_ID", dtl[1]), ("Bookingid", booking))));
            // Saving the manifest turned both booking detail rows to 'Y'.
            Assert.Equal(new[] { "Y", "Y" }, Col(bookingDtl, "ismanifested", "bookorderid", booking));
            // The manifest's tracking rows name exactly the two booking detail ids, compared in
            // text order.
            Assert.Equal(dtl.Select(d => d.ToString()).OrderBy(x => x, StringComparer.Ordinal), Col(tracking, "booking_dtl_id", "manifestid", id));
        }

        static XElement Container(string op, long id, string name) => R("ContainerMaster",
            "ContainerCode Active Created_by Created_on Modified_by Modified_on", ("ContainerName", name), ("OpType", op), ("ContainerId", id));

        [Fact]
        public void ContainerSave_answers_547_when_a_saved_cargo_manifest_names_the_container()
        {
            var name = N();
            // A container is made through MasterService, and its id is read from the reply.
            var container = Id(Soap.Text("MasterService", "ContainerSave", ("xmlDoc", Soap.DataSet(Container("New", 0, name)))));
            var j = Jobs["CargoManifestSave"];
            // A cargo manifest naming that container is saved.
            Id(Save(j.Method, R(j.Hdr, j.Cols, ("OpType", "New"), (j.IdCol, 0), ("ContainerId", container))));

            // Deleting the container then answers the text "547", and the container row stays.
            Assert.Equal("547", Soap.Text("MasterService", "ContainerSave", ("xmlDoc", Soap.DataSet(Container("Delete", container, name)))));
            Assert.Equal(1, Count("tbl_container", "containerid", container));
        }

        [Fact]
        public void Faulty_inputs_are_answered_as_the_code_handles_them()
        {
            // No detail table: the header is saved alone.
            var pay = Jobs["AccountPaymentSave"];
            // The header is sent alone, with no detail table.
            var id = Id(Save(pay.Method, R(pay.Hdr, pay.Cols, ("OpType", "New"), ("PaymentId", 0))));
            Assert.Equal(1, Count("tbl_acc_payment_hdr", "paymentid", id));
            Assert.Equal(0, Count("tbl_acc_payment_dtl", "paymentid", id));

            // A later detail row may carry a column the first row leaves out (a null the client's DataSet does not write).
            var first = R(pay.Dtl, pay.DtlCols, ("OpType", "New"));
            // The first detail row loses its BillRef element, while the second row sets it to
            // "B2".
            first.Element("BillRef").Remove();
            id = Id(Save(pay.Method, R(pay.Hdr, pay.Cols, ("OpType", "New"), ("PaymentId", 0)), first,
                R(pay.Dtl, pay.DtlCols, ("OpType", "New"), ("BillRef", "B2"))));
            // The missing value is stored as null, read back as "" through coalesce, and sorts
            // before "B2".
            Assert.Equal(new[] { "", "B2" }, Col("tbl_acc_payment_dtl", "coalesce(billref, '')", "paymentid", id));

            // The old cargo booking needs its detail table: without it the answer is the null-reference message, nothing kept;
            // a detail row that can't be read is answered with its message too.
            var book = Jobs["CargoBookingOrderSave"];
            var name = N();
            // Old cargo booking header sent without its BookingOrderDtl table.
            var answer = Save(book.Method, R(book.Hdr, book.Cols, ("OpType", "New"), ("BookOrderId", 0), ("ConsigneeName", name)));
            Assert.Contains("Object reference not set", answer);
            // A detail line with an empty CartonL.
            answer = Save(book.Method, R(book.Hdr, book.Cols, ("OpType", "New"), ("BookOrderId", 0), ("ConsigneeName", name)),
                R(book.Dtl, book.DtlCols, ("OpType", "New"), ("CartonL", "")));
            Assert.Contains("format", answer);
            // Both attempts used the same name, and neither left a header.
            Assert.Empty(Db.Rows("select 1 from tbl_cargo_booking_hdr where consigneename = @n", ("n", name)));

            // The new cargo booking with a goods row that can't be read fails as a whole: nothing is kept.
            name = N();
            var bad = Good("New", N());
            // An empty Quantity makes the goods row unreadable.
            bad.Element("Quantity").Value = "";
            // Here the save throws InvalidOperationException instead of answering with a message.
            Assert.Throws<InvalidOperationException>(() => Save("CargoBookingOrderSave_New", CargoBooking("New", 0, name, 7), CargoBookingDtl("New", 0, N()), bad));
            // No header with that SName is stored.
            Assert.Empty(Db.Rows("select 1 from tbl_cargo_booking_hdr where sname = @n", ("n", name)));

            // A cargo manifest or purchase bill naming a container that does not exist: the database's message, nothing kept.
            foreach (var m in new[] { "CargoManifestSave", "CargoPurchaseBillSave" })
            {
                var j = Jobs[m];
                name = N();
                // long.MaxValue / 3 is far beyond any id these tests create; the reply must
                // contain "foreign key", and no header with the name may remain.
                answer = Save(m, R(j.Hdr, j.Cols, ("OpType", "New"), (j.IdCol, 0), (j.Name, name), ("ContainerId", long.MaxValue / 3)));
                Assert.Contains("foreign key", answer);
                Assert.Empty(Db.Rows($"select 1 from {j.DbHdr} where {j.DbName} = @n", ("n", name)));
            }
        }
    }
}
