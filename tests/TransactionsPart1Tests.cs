/*
 * Drives the TransactionService save methods through Soap calls and checks the stored rows with
 * SQL counts. R builds each DataSet row from a space-separated column list, and HdrDtl and
 * Replaced turn a column layout into a rows(op, id, tag) builder. Cycle runs that builder for New,
 * Edit and Delete in that order, feeding the id answered by New into the later calls. Line and
 * Lines build the afterNew and afterEdit checks, which Cycle calls between the saves with the id
 * and the tag just written. Every save uses a fresh Tag, so counts filtered by tag see only this
 * run's rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace BackEnd.Tests
{
    // Jobs group F: TransactionService transactions, part 1 (booking orders, notes, bills, receipts, payments...).
    // Each test saves a document as the desktop client does (New, then Edit, then Delete) and reads back what was stored.
    public class TransactionsPart1Tests
    {
        /// <summary>
        /// The tag is "t" plus the first ten hex digits of a new Guid, eleven characters in all; a
        /// fresh one per save lets a count filtered on the tag column match only the row this test
        /// wrote.
        /// </summary>
        static string Tag() => "t" + Guid.NewGuid().ToString("N").Substring(0, 10);

        // A row with every named column "0" (ids of new rows, amounts) or the value a "Col=value" names, then the given values.
        static XElement R(string table, string cols, params (string Col, object Val)[] set)
        {
            // Each space-separated name becomes one (column, value) pair. A name written
            // "Col=value" is split on '=' and keeps the text after it, and any other name gets
            // "0"; for example "A B=x" gives [(A, "0"), (B, "x")].
            var row = cols.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(c => c.Split('='))
                .Select(c => (c[0], (object)(c.Length > 1 ? c[1] : "0"))).ToList();
            foreach (var s in set)
            {
                // A pair in set replaces the value of a listed column in place, keeping the
                // layout's column order; a column that is not listed is appended at the end, so
                // set can add columns the layout lacks, as Replaced does with ModifyBy and
                // ModifiedBy.
                int i = row.FindIndex(r => r.Item1 == s.Col);
                if (i < 0) row.Add(s); else row[i] = s;
            }
            return Soap.Row(table, row.ToArray());
        }

        /// <summary>
        /// Answer hands back the service's reply text unchecked, for tests that expect an error
        /// message instead of an id.
        /// </summary>
        static string Answer(string method, params XElement[] rows) => Soap.Save("TransactionService", method, rows);

        /// <summary>
        /// Save returns the long that Soap.NewId yields for the reply; Cycle treats it as the
        /// document id and compares it with the id sent on Edit and Delete.
        /// </summary>
        static long Save(string method, params XElement[] rows) => Soap.NewId("TransactionService", method, rows);

        static long Count(string table, string where, params (string, object)[] args) =>
            Convert.ToInt64(Db.Scalar($"select count(*) from {table} where {where}", args));

        // The lowest detail id stored under a header (0 when there is none yet).
        static long DtlId(string table, string col, string key, long id) =>
            id == 0 ? 0 : Convert.ToInt64(Db.Scalar($"select coalesce(min({col}), 0) from {table} where {key} = @id", ("id", id)));

        // New, Edit and Delete of one document. rows(op, id, tag) builds the DataSet; the header's tagCol holds the tag.
        // After the Delete the header and its detail tables (keyed by the same column) hold nothing under the id.
        static void Cycle(string method, Func<string, long, string, XElement[]> rows, string table, string key, string tagCol,
            Action<long, string> afterNew, Action<long, string> afterEdit, int historyType, params string[] details)
        {
            // Two different tags: t1 is written by New and t2 by Edit, so finding t2 under the
            // same id shows that the Edit changed the stored header instead of adding a second
            // one.
            string t1 = Tag(), t2 = Tag();
            // New is sent with id 0, and the id in the answer is the key for every later step.
            long id = Save(method, rows("New", 0, t1));
            // Exactly one header row must carry both the new id and t1.
            Assert.Equal(1L, Count(table, $"{key} = @id and {tagCol} = @t", ("id", id), ("t", t1)));
            // afterNew runs before the Edit because it has to see the rows as New left them; a
            // check may also keep values for afterEdit, as the booking test does with its B
            // number.
            afterNew?.Invoke(id, t1);
            // Edit and Delete must both answer the same id they were sent.
            Assert.Equal(id, Save(method, rows("Edit", id, t2)));
            Assert.Equal(1L, Count(table, $"{key} = @id and {tagCol} = @t", ("id", id), ("t", t2)));
            afterEdit?.Invoke(id, t2);
            // The Delete rows are built with t2 as well, although the builders here send only the
            // header on Delete.
            Assert.Equal(id, Save(method, rows("Delete", id, t2)));
            // The header table is checked together with the detail tables, each counted by the
            // same key column; for example, with table "tbl_contra_hdr" and details
            // "tbl_contra_dtl", both must hold zero rows under contraid = id.
            foreach (var t in details.Prepend(table)) Assert.Equal(0L, Count(t, $"{key} = @id", ("id", id)));
            // A positive historyType asks for exactly one tbl_delete_history row for this id with
            // that typeid and deletedby 77, the user id the builders put in the modify-by columns;
            // 0 skips the check.
            if (historyType > 0)
                Assert.Equal(1L, Count("tbl_delete_history", "transactionid = @id and typeid = @t and deletedby = 77",
                    ("id", id), ("t", (long)historyType)));
        }

        /// <summary>
        /// With no col, the rows under the key are counted; with col, only those whose col equals
        /// val are counted. col may be an expression such as "debitnoteamt::text", since it is
        /// spliced into the SQL.
        /// </summary>
        static void Rows(long expected, string table, string key, long id, string col = null, string val = null) =>
            Assert.Equal(expected, col == null ? Count(table, $"{key} = @id", ("id", id))
                : Count(table, $"{key} = @id and {col} = @v", ("id", id), ("v", val)));

        /// <summary>
        /// Column layout of the booking header row: every column starts as "0" through R, and the
        /// test overrides only the few it needs.
        /// </summary>
        const string Booking = "BookOrderNo BookDate CompanyId BranchId CustomerId AWBNo AWBDate ChangedAWBNo ChangedAWBDate ShipperLinerId ZoneId CountryId DocType ShipMode ACWeight AcAmount BillWeight BillAmount BaseAmount PayMode Approved ApprovedDate ApprovedBy MAWBNo MAWBDate CCode RCode AlterSenderNo AlterReceNo ConsigneeName Address Add2 ContactNo City SenderName SenderAdd1 SenderAdd2 SenderAdd3 SenderCountry SenderCountryId ReceiverAdd3 ReceiverCountry ReceiverCountryId SenderContactNo SenderCity ExtraCharges ProfitMargin Noofpkg Source FinnancialYear SenderEmail ReceiverEmail Pincode SenderPincode CreatedBy Createdon ModifiedBy ModifiedOn IDCardType IDCardNo ExpiryDate Valid RecieverStateId SenderStateId OpType SalesExcutiveId Dimension_in PostalCode PickupReqd PickupBranchId PickupAddress PickupDate PickupTime PickupMiles PickupCharges PreBookOrderId Online_courier_id IdCardtypeBackImage IdCardNoBackImage OverWeightAmt OverSizeAmt BookOrderId";
        const string BookingDtl = "Boxes QtyInPcs CartonL CartonW CartonH Cubic GrWt Particulars SlNO NoofItem OpType Ismanifested Online_courier_Dtl_id BagDtlID BookDtl";
        const string BookingGood = "GoodId Sel Slno UOMId Quantity Rate OpType Online_courier_GoodsDtl_id";

        [Fact]
        public void BookingOrderSave_saves_details_tracking_goods_and_B_number_edits_and_deletes_with_history()
        {
            // Set by the afterNew check and read by the afterEdit check, which Cycle always calls
            // in that order, so the Edit can be compared against the B number that New stored.
            long bNumber = 0;
            Cycle("BookingOrderSave", (op, id, tag) =>
            {
                // The tag goes into AWBNo, which Cycle finds as awbno. CreatedBy 5 and BookDate
                // are the values the tracking check after New expects in updatedby and
                // booktrackdate, and ModifiedBy 77 is the user the delete history must name.
                var hdr = R("BookingOrder", Booking, ("OpType", op), ("BookOrderId", id), ("AWBNo", tag), ("BookDate", "2024-03-01"),
                    ("Createdon", "2024-03-01"), ("CreatedBy", 5), ("ModifiedBy", 77), ("ACWeight", 2.5), ("CustomerId", 9));
                // The Delete sends the header alone, so the service has to remove the detail,
                // tracking and goods rows through the header id.
                if (op == "Delete") return new[] { hdr };
                // On New the id is 0 and DtlId gives 0 without querying; on Edit it gives the
                // lowest detail id under the booking, so the first detail row edits that existing
                // line.
                long dtl = DtlId("tbl_courier_booking_dtl", "bookdtl", "bookorderid", id);
                var rows = new List<XElement> { hdr, R("BookingOrderDtl", BookingDtl, ("OpType", op), ("BookDtl", dtl), ("Particulars", tag), ("SlNO", 1), ("GrWt", 1.5)) };
                // Only New sends a second detail line, so New stores two lines and the Edit
                // touches just one of them.
                if (op == "New") rows.Add(R("BookingOrderDtl", BookingDtl, ("OpType", op), ("Particulars", tag), ("SlNO", 2)));
                // The goods row has no id column of its own; after the Edit exactly one goods row
                // is expected, and it carries the new tag.
                rows.Add(R("BookOrderGood", BookingGood, ("OpType", op), ("GoodId", 3), ("Sel", tag), ("Quantity", 4)));
                return rows.ToArray();
            }, "tbl_courier_booking_hdr", "bookorderid", "awbno",
            (id, tag) =>
            {
                // Both detail lines were sent with the tag in Particulars.
                Rows(2, "tbl_courier_booking_dtl", "bookorderid", id, "particulars", tag);
                // The join on booking_dtl_id proves that each tracking row points at a stored
                // detail line of this booking. Two are expected, one per line, with the BookDate
                // and CreatedBy sent in the header.
                Assert.Equal(2L, Count("tbl_courier_booking_tracking k join tbl_courier_booking_dtl d on d.bookdtl = k.booking_dtl_id",
                    "k.bookorderid = @id and k.booktrackdate = '2024-03-01' and k.updatedby = 5 and k.booktracktime is not null", ("id", id)));
                Rows(1, "tbl_courier_booking_goods", "bookorderid", id, "sel", tag);
                // The B number is read once here so that the Edit check can prove it is kept and
                // not regenerated.
                bNumber = Convert.ToInt64(Db.Scalar("select bnumber from tbl_courier_booking_hdr where bookorderid = @id", ("id", id)));
                Assert.True(bNumber > 0);
            },
            (id, tag) =>
            {
                // Only the line sent with the lowest detail id carries the new tag; the second
                // line from New is not sent on Edit.
                Rows(1, "tbl_courier_booking_dtl", "bookorderid", id, "particulars", tag);
                // The tracking rows written by New stay at two after the Edit.
                Rows(2, "tbl_courier_booking_tracking", "bookorderid", id);
                Rows(1, "tbl_courier_booking_goods", "bookorderid", id); // replaced, not added
                Rows(1, "tbl_courier_booking_goods", "bookorderid", id, "sel", tag);
                // The B number read after New must still be there after the Edit.
                Assert.Equal(bNumber, Convert.ToInt64(Db.Scalar("select bnumber from tbl_courier_booking_hdr where bookorderid = @id", ("id", id))));
            }, 2, "tbl_courier_booking_dtl", "tbl_courier_booking_tracking", "tbl_courier_booking_goods");
        }

        /// <summary>
        /// DebitNote layout, also used by the faulty-input test, which sets BaseFare to unreadable
        /// text.
        /// </summary>
        const string DebitNote = "DebitNote_No DebitNote_Date CompanyId BranchId LedgerId BookingId PurchaseBillId BaseFare AgentDisc InvoiceAmt FiscalYear CancellationAmt DebitNoteAmt Remarks PurchaseBillDtlId CreatedBy CreatedDate ModifyBy ModifyDate OpType DebitNoteId";

        /// <summary>
        /// Single-row document: the tag lives in Remarks, and DebitNoteAmt 12.5 is checked after
        /// New by casting the stored amount to text and comparing it with "12.5"; no history is
        /// checked.
        /// </summary>
        [Fact]
        public void DebitNoteSave_saves_edits_and_deletes() =>
            Cycle("DebitNoteSave", (op, id, tag) => new[] { R("DebitNote", DebitNote,
                ("OpType", op), ("DebitNoteId", id), ("Remarks", tag), ("DebitNoteAmt", 12.5)) },
                "tbl_debitnote", "debitnoteid", "remarks", (id, t) => Rows(1, "tbl_debitnote", "debitnoteid", id, "debitnoteamt::text", "12.5"), null, 0);

        const string CreditNote = "CreditNote_No CreditNote_Date CompanyId BranchId LedgerId BookingId PurchaseBillId BaseFare CusCommAmt AgentDisc CancellationAmt AgentCancellationAmt AmtCollFrmCus CreditNoteAmt FiscalYear Remarks CreatedBy CreatedDate ModifyBy ModifyDate OpType CreditNoteId";

        [Fact]
        public void CreditNoteNewSave_saves_edits_and_deletes() =>
            Cycle("CreditNoteNewSave", (op, id, tag) => new[] { R("CreditNote_New", CreditNote,
                ("OpType", op), ("CreditNoteId", id), ("Remarks", tag), ("CreditNoteAmt", 8.25)) },
                "tbl_creditnote", "creditnoteid", "remarks", (id, t) => Rows(1, "tbl_creditnote", "creditnoteid", id, "creditnoteamt::text", "8.25"), null, 0);

        /// <summary>
        /// Sales bill layouts, shared by SalesBillSave, CargoSalesBillSave and the faulty-input
        /// test.
        /// </summary>
        const string SalesBill = "SalesBillNo SalesBillDate CompanyId CustomerId BillPeriod FromDate ToDate Remarks Gross RemoteAreaCharge CommercialCharge AddcorrectCharge FualAmt SecurityCharge discPer DiscAmt STaxPer STaxAmt DomesticPer DomesticAmt ESSCharge NonStandard netExtraCharges AddCorrectDetail NetAmt Financialyear BranchId CurrencyID createdBy CreatedDate modifyBy modifyDate OverWeightAmt OpType SalesBillId";
        const string SalesBillDtl = "ShipperId BookOrderId DtlDate AwbNo CountryId DocType Weight Fualper Amount ESSAmt Fper OversizeCharge RemoteCharge Source ExtraCharges Noofpkg Commercial Security Correction PickupCharges OverWeightCharge SalesBillDtlId OpType";

        // A header with one line; the Edit edits that line by its id; the Delete sends the header alone.
        static Func<string, long, string, XElement[]> HdrDtl(string hdrTable, string hdrCols, string idCol, string tagCol,
            string dtlTable, string dtlCols, string dtlIdCol, string dtlTagCol, string dbDtl, string dbDtlId, string dbKey, params (string, object)[] hdrSet) =>
            (op, id, tag) =>
            {
                // hdrSet comes first, so the OpType, id and tag pairs applied after it win over
                // any same-named pair the caller passes.
                var hdr = R(hdrTable, hdrCols, hdrSet.Concat(new (string, object)[] { ("OpType", op), (idCol, id), (tagCol, tag) }).ToArray());
                // Delete sends only the header, with no detail row.
                if (op == "Delete") return new[] { hdr };
                // The detail row gets its id from DtlId, which is 0 on New and the stored line's
                // id on Edit, so the Edit updates that line instead of adding one. With no detail
                // tag column, the pair falls back to ("OpType", op), which only repeats a value
                // already set.
                return new[] { hdr, R(dtlTable, dtlCols, ("OpType", op), (dtlIdCol, DtlId(dbDtl, dbDtlId, dbKey, id)), (dtlTagCol ?? "OpType", dtlTagCol == null ? op : tag)) };
            };

        // The line stored under the header carries the tag (one line: the Edit changed it in place).
        static Action<long, string> Line(string table, string key, string col) => (id, tag) =>
        {
            // Exactly one line must exist under the header; after an Edit this shows the line was
            // changed in place, since a second line would make the count two.
            Rows(1, table, key, id);
            // With a col given, that single line must also hold the tag of the last save.
            if (col != null) Rows(1, table, key, id, col, tag);
        };

        /// <summary>
        /// Sales bill: the tag goes in Remarks and in the line's AwbNo, and modifyBy 77 is the user
        /// the history row with typeid 1 must name after the Delete.
        /// </summary>
        [Fact]
        public void SalesBillSave_saves_bill_and_lines_edits_them_and_deletes_with_history() =>
            Cycle("SalesBillSave", HdrDtl("SalesBill", SalesBill, "SalesBillId", "Remarks", "SalesBillDtl", SalesBillDtl, "SalesBillDtlId", "AwbNo",
                "tbl_sales_bill_dtl", "salesbilldtlid", "salesbillid", ("modifyBy", 77), ("NetAmt", 99.5)),
                "tbl_sales_bill_hdr", "salesbillid", "remarks", Line("tbl_sales_bill_dtl", "salesbillid", "awbno"),
                Line("tbl_sales_bill_dtl", "salesbillid", "awbno"), 1, "tbl_sales_bill_dtl");

        /// <summary>
        /// Receipt lines carry the tag in BillDate; CompanyId 1 and BranchId 2 are set on the
        /// header, and no delete history is checked.
        /// </summary>
        [Fact]
        public void BillReceiptSave_saves_receipt_and_lines_edits_and_deletes() =>
            Cycle("BillReceiptSave", HdrDtl("BillReceipt", "BillReceiptNo BillReceiptDate CustomerId BankName ChequeNo PayMode Amount PDate PendingAmt TotalAmt Remarks Financialyear CompanyId BranchId CreatedBy CreatedDate ModifyBy ModifyDate OpType BillReceiptId",
                "BillReceiptId", "Remarks", "BillReceiptDtl", "BillNo BillDate BillAmount PaidAmount PayNow Balance SalesBillId BillReceiptDtlId OpType", "BillReceiptDtlId", "BillDate",
                "tbl_bill_receipt_dtl", "billreceiptdtlid", "billreceiptid", ("CompanyId", 1), ("BranchId", 2)),
                "tbl_bill_receipt_hdr", "billreceiptid", "remarks", Line("tbl_bill_receipt_dtl", "billreceiptid", "billdate"),
                Line("tbl_bill_receipt_dtl", "billreceiptid", "billdate"), 0, "tbl_bill_receipt_dtl");

        /// <summary>
        /// The tag is sent in Group and read back from group_name; Under_Group_Id 4 is checked
        /// after New through its text form.
        /// </summary>
        [Fact]
        public void AccGroupSave_saves_edits_and_deletes() =>
            Cycle("AccGroupSave", (op, id, tag) => new[] { R("AccGroup", "Group Under_Group_Id Nature_Of_Group Group_Behave Nett_Debit Used_Calculation Method_Allocate Active CreatedBy CreatedDate ModifiedBy ModifiedDate OpType Group_Id",
                ("OpType", op), ("Group_Id", id), ("Group", tag), ("Under_Group_Id", 4)) },
                "tbl_acc_group", "group_id", "group_name", (id, t) => Rows(1, "tbl_acc_group", "group_id", id, "under_group_id::text", "4"), null, 0);

        /// <summary>
        /// The invoice number is built from the tag as "INV-" + tag, so it is unique per save, like
        /// the REMARKS it is checked beside.
        /// </summary>
        [Fact]
        public void CARGODELIVERYBILLSave_saves_edits_and_deletes() =>
            Cycle("CARGODELIVERYBILLSave", (op, id, tag) => new[] { R("CargoDeliveryBill", "VOUCHER_NO VOUCHER_DATE INVOICE_NO INVOICE_DATE COMPANY_ID BRANCH_ID PARTY_ID BOX_TO_PAY MAWB_ID DELIVERED_THRU COURIER_CHARGES REMARKS FISCAL_YEAR CreatedBy CreatedDate ModifyBy ModifyDate OpType DELIVERY_ID",
                ("OpType", op), ("DELIVERY_ID", id), ("REMARKS", tag), ("INVOICE_NO", "INV-" + tag)) },
                "tbl_cargo_delivery_bill", "delivery_id", "remarks", (id, t) => Rows(1, "tbl_cargo_delivery_bill", "delivery_id", id, "invoice_no", "INV-" + t), null, 0);

        // Documents whose lines have no id of their own: the header's Edit replaces them.
        static Func<string, long, string, XElement[]> Replaced(string hdrTable, string hdrCols, string idCol, string tagCol,
            params (string Table, string Cols, string TagCol)[] dtls) =>
            (op, id, tag) => new[] { R(hdrTable, hdrCols, ("OpType", op), (idCol, id), (tagCol, tag), ("ModifyBy", 77), ("ModifiedBy", 77)) }
                .Concat(op == "Delete" ? new XElement[0] : dtls.SelectMany(d => Enumerable.Repeat( // two lines a table (one shipment row)
                    R(d.Table, d.Cols, ("OpType", op), (d.TagCol ?? "OpType", d.TagCol == null ? op : tag)), d.Table.EndsWith("_Ship") ? 1 : 2))).ToArray();

        /// <summary>
        /// Lines checks several detail tables at once: each must hold N rows under key and, when
        /// Col is given, N rows whose Col equals the tag.
        /// </summary>
        static Action<long, string> Lines(string key, params (string Table, string Col, int N)[] dtls) => (id, tag) =>
        {
            // Both counts use the same N, so every stored line must carry the tag. After an Edit
            // this means the lines from New, which carried the older tag, are gone and not kept
            // beside the new ones.
            foreach (var d in dtls) { Rows(d.N, d.Table, key, id); if (d.Col != null) Rows(d.N, d.Table, key, id, d.Col, tag); }
        };

        /// <summary>
        /// Contra sends two ContraDtl lines tagged in Particulars on New and again on Edit; two
        /// lines with the new tag after the Edit show that the lines were replaced.
        /// </summary>
        [Fact]
        public void ContraSave_saves_lines_replaces_them_on_edit_and_deletes() =>
            Cycle("ContraSave", Replaced("Contra", "ContraNo ContraDate PostingDate BankId TotalAmount Narration CompanyId BranchId CreatedBy CreatedDate ModifyBy ModifyDate OpType ContraId", "ContraId", "Narration",
                ("ContraDtl", "LedgerId Particulars Amount OpType", "Particulars")),
                "tbl_contra_hdr", "contraid", "narration", Lines("contraid", ("tbl_contra_dtl", "particulars", 2)),
                Lines("contraid", ("tbl_contra_dtl", "particulars", 2)), 0, "tbl_contra_dtl");

        /// <summary>
        /// Denomination lines have no tag column, so only their count of two is checked after New
        /// and after Edit.
        /// </summary>
        [Fact]
        public void DenominationSave_saves_lines_replaces_them_on_edit_and_deletes() =>
            Cycle("DenominationSave", Replaced("CurrencyDenomination", "VoucherNo VoucherDate CurrencyId CurrencyValue EnteredValue CompanyID BranchID Remarks CreatedBy CreatedDate ModifiededBy ModifiedDate OpType CurrencyDenomId", "CurrencyDenomId", "Remarks",
                ("CurrencyDenominationDetail", "Denomination Nos Value OpType", null)),
                "tbl_currency_denomination_hdr", "currencydenomid", "remarks", Lines("currencydenomid", ("tbl_currency_denomination_dtl", null, 2)),
                Lines("currencydenomid", ("tbl_currency_denomination_dtl", null, 2)), 0, "tbl_currency_denomination_dtl");

        /// <summary>
        /// Quotation: the tag is in CustomerName and in each GoodDescription, and the Delete must
        /// leave a history row with typeid 8.
        /// </summary>
        [Fact]
        public void CargoQuotaionSave_saves_lines_replaces_them_on_edit_and_deletes_with_history() =>
            Cycle("CargoQuotaionSave", Replaced("CargoQuotation", "QuotationNo QuotationDate CompanyId BranchId CountryId ShipMode PickupMile SourceId CustomerId CustomerName Exist Address City EMail PhoneNo TotalBoxes TotalCBM Packing_Charge Pickup_BranchId TotalWeight PickUpCharges TotalAmount OtherCharges NetAmount CreatedBy CreatedDate ModifiedBy ModifiedDate FinancialYear OpType ShipperId QuotationId", "QuotationId", "CustomerName",
                ("CargoQuotationDtl", "BoxSelect CBoxTypeId CBoxType CBoxSizeId CBoxSize CBoxLength CBoxWidth CBoxHeight Dimension NoOfBox CBCm CBM ActWeight BillWeight RatePer Rate Amount GoodDescription ShipperRate ProfitRate OpType", "GoodDescription")),
                "tbl_cargo_quotation_hdr", "quotationid", "customername", Lines("quotationid", ("tbl_cargo_quotation_dtl", "gooddescription", 2)),
                Lines("quotationid", ("tbl_cargo_quotation_dtl", "gooddescription", 2)), 8, "tbl_cargo_quotation_dtl");

        /// <summary>
        /// Payment lines have no tag column, so the check after each save counts the one line only;
        /// no history is checked.
        /// </summary>
        [Fact]
        public void BillPayMentSave_saves_payment_and_lines_edits_and_deletes() =>
            Cycle("BillPayMentSave", HdrDtl("BillPayMent", "PaymentNo PaymentDate ShipperId BankName ChequeNo PayMode TotalAmount BalanceAmount Remarks CreatedBy CreatedDate UpdatedBy UpdatedDate CompanyId BranchId OpType PaymentID",
                "PaymentID", "Remarks", "BillPayMentDtl", "PaymentDtlID PurchaseID PayAmount PaidAmount OpType", "PaymentDtlID", null,
                "tbl_bill_payment_dtl", "paymentdtlid", "paymentid"),
                "tbl_bill_payment_hdr", "paymentid", "remarks", Line("tbl_bill_payment_dtl", "paymentid", null),
                Line("tbl_bill_payment_dtl", "paymentid", null), 0, "tbl_bill_payment_dtl");

        /// <summary>
        /// CreditFrom "Courier" is set on the header, and the line's Reason carries the tag.
        /// </summary>
        [Fact]
        public void CreditNoteSave_saves_note_and_lines_edits_and_deletes() =>
            Cycle("CreditNoteSave", HdrDtl("CreditNote", "CreditNo CreditDate CustomerId Remarks Financialyear CompanyId BranchId createdBy CreatedDate modifyBy modifyDate CreditFrom TotalAmount OpType CreditId",
                "CreditId", "Remarks", "CreditNoteDtl", "BillNo BillDate BillAmt PaidAmt CreditAmt SalesBillId Reason CreditDtlId OpType", "CreditDtlId", "Reason",
                "tbl_credit_note_dtl", "creditdtlid", "creditid", ("CreditFrom", "Courier")),
                "tbl_credit_note_hdr", "creditid", "remarks", Line("tbl_credit_note_dtl", "creditid", "reason"),
                Line("tbl_credit_note_dtl", "creditid", "reason"), 0, "tbl_credit_note_dtl");

        /// <summary>
        /// Transfer lines carry the tag in Remarks, and typeid 22 is expected in the history.
        /// </summary>
        [Fact]
        public void CurrencyTransferSave_saves_lines_replaces_them_on_edit_and_deletes_with_history() =>
            Cycle("CurrencyTransferSave", Replaced("CurrencyTransfer", "TransferNO TransferDate CompanyId FromBranchID ToBranchID Remarks FinancialYear CreatedBy CreatedDate ModifyBy ModifyDate OpType NetAmt TransferID", "TransferID", "Remarks",
                ("CurrencyTransferDtl", "CurrencyID TransferQty Rate TotalAmt Remarks OpType", "Remarks")),
                "tbl_currency_transfer_hdr", "transferid", "remarks", Lines("transferid", ("tbl_currency_transfer_dtl", "remarks", 2)),
                Lines("transferid", ("tbl_currency_transfer_dtl", "remarks", 2)), 22, "tbl_currency_transfer_dtl");

        [Fact]
        public void CargoCustomInvoiceSave_saves_shipment_goods_and_cartons_replaces_them_on_edit_and_deletes()
        {
            // One check serves both saves: one shipment row tagged in vessel, plus two goods rows
            // and two carton rows tagged in goodsdesc and boxno.
            var check = Lines("invoiceid", ("tbl_cargo_custom_invoice_ship", "vessel", 1), ("tbl_cargo_custom_invoice_dtl", "goodsdesc", 2),
                ("tbl_cargo_custom_invoice_carton", "boxno", 2));
            // ReGenerateSignature=true in the layout gives that column "true" instead of "0"; it
            // is read back only after New.
            Cycle("CargoCustomInvoiceSave", Replaced("CargoCustomInvoice", "InvoiceNo InvoiceDate CompanyId BranchId BookingId CurrencyId Remarks NetAmt CreatedBy CreatedDate ModifyBy ModifyDate CustomVal TotAmt ReGenerateSignature=true OpType InvoiceId", "InvoiceId", "Remarks",
                ("CargoCustomInvoiceDtl_Ship", "OriginId DestId PreCarriage Terms Marks PLoad PDischarge FinalDest Vessel NoOfPkgs OpType", "Vessel"),
                ("CargoCustomInvoiceDtl", "GoodsDesc HSCode BoxNo Qty Unit Rate Amount OpType", "GoodsDesc"),
                ("CargoCustomInvoiceDtl_Carton", "BoxNo CLength CWidth CHeight CWeight CubicWeight OpType", "BoxNo")),
                "tbl_cargo_custom_invoice_hdr", "invoiceid", "remarks",
                (id, tag) => { check(id, tag); Rows(1, "tbl_cargo_custom_invoice_hdr", "invoiceid", id, "regeneratesignature::text", "true"); }, check, 0,
                "tbl_cargo_custom_invoice_ship", "tbl_cargo_custom_invoice_dtl", "tbl_cargo_custom_invoice_carton");
        }

        /// <summary>
        /// Same sales bill layout as SalesBillSave, but with CurrencyID 3 and no line tag; its rows
        /// go to the cargo tables, and the history row must carry typeid 11.
        /// </summary>
        [Fact]
        public void CargoSalesBillSave_saves_bill_and_lines_edits_them_and_deletes_with_history() =>
            Cycle("CargoSalesBillSave", HdrDtl("SalesBill", SalesBill, "SalesBillId", "Remarks", "SalesBillDtl", SalesBillDtl, "SalesBillDtlId", null,
                "tbl_cargo_sales_bill_dtl", "salesbilldtlid", "salesbillid", ("modifyBy", 77), ("CurrencyID", 3)),
                "tbl_cargo_sales_bill_hdr", "salesbillid", "remarks", Line("tbl_cargo_sales_bill_dtl", "salesbillid", null),
                Line("tbl_cargo_sales_bill_dtl", "salesbillid", null), 11, "tbl_cargo_sales_bill_dtl");

        /// <summary>
        /// DebitFrom "Cargo" is set on the header, and the line's Reason carries the tag.
        /// </summary>
        [Fact]
        public void CourierCargoDebitNoteSave_saves_note_and_lines_edits_and_deletes() =>
            Cycle("CourierCargoDebitNoteSave", HdrDtl("CourierCargoDebitNote", "DebitNo DebitDate LedgerId Remarks Financialyear CompanyId BranchId createdBy createdDate modifyBy modifyDate DebitFrom TotalAmount OpType DebitId",
                "DebitId", "Remarks", "CourierCargoDebitNoteDtl", "BillNo BillDate BillAmt PaidAmt DebitAmt PurchaseBillId Reason DebitDtlId OpType", "DebitDtlId", "Reason",
                "tbl_debit_note_dtl", "debitdtlid", "debitid", ("DebitFrom", "Cargo")),
                "tbl_debit_note_hdr", "debitid", "remarks", Line("tbl_debit_note_dtl", "debitid", "reason"),
                Line("tbl_debit_note_dtl", "debitid", "reason"), 0, "tbl_debit_note_dtl");

        /// <summary>
        /// PurchaseInvNo "PI-1" is the same on every run, while Remarks and the line's AwbNo carry
        /// the tag; the history row must carry typeid 5.
        /// </summary>
        [Fact]
        public void PurchaseBillSave_saves_bill_and_lines_edits_them_and_deletes_with_history() =>
            Cycle("PurchaseBillSave", HdrDtl("PurchaseBill", "PurchaseInvNo PurchaseInvDate PONo PODate CompanyId ShipperId BillPeriod FromDate ToDate Remarks Gross RemoteAreaCharge CommercialCharge AddcorrectCharge FualAmt SecurityCharge discPer DiscAmt STaxPer STaxAmt DomesticPer DomesticAmt ESSCharge NonStandard netExtraCharges BranchId AddCorrectDetail NetAmt Financialyear createdBy createdDate modifyBy modifyDate ManifestId ZoneId TotActWt ClrRate ScnRate AirRate DelRate ClrOthChg ScnOthChg AirOthChg DelOthChg ClrTaxPer ScnTaxPer AirTaxPer DelTaxPer ClrTaxAmt ScnTaxAmt AirTaxAmt DelTaxAmt ClrSplitAmt ScnSplitAmt AirSplitAmt DelSplitAmt TotOverWtAmt OpType PurchaseId",
                "PurchaseId", "Remarks", "PurchaseBillDtl", "ShipperId BookOrderId DtlDate AwbNo CountryId DocType Weight Fualper Amount ESSAmt Fper OversizeCharge RemoteCharge Source ExtraCharges Noofpkg CommercialChrg SecurityChrg CorrectionChrg DisAmt OverWtChg PurchaseDtlId OpType", "PurchaseDtlId", "AwbNo",
                "tbl_purchase_bill_dtl", "purchasedtlid", "purchaseid", ("modifyBy", 77), ("PurchaseInvNo", "PI-1")),
                "tbl_purchase_bill_hdr", "purchaseid", "remarks", Line("tbl_purchase_bill_dtl", "purchaseid", "awbno"),
                Line("tbl_purchase_bill_dtl", "purchaseid", "awbno"), 5, "tbl_purchase_bill_dtl");

        [Fact]
        public void Faulty_input_is_answered_as_the_code_does()
        {
            // A database error is answered as its message and nothing of the document stays stored.
            var tag = Tag();
            // The header is New with no id, but its line says Edit with SalesBillDtlId "x1", which
            // is text where an id is expected.
            var answer = Answer("SalesBillSave", R("SalesBill", SalesBill, ("OpType", "New"), ("Remarks", tag)),
                R("SalesBillDtl", SalesBillDtl, ("OpType", "Edit"), ("SalesBillDtlId", "x1")));
            // The reply must echo the bad value "x1" inside its message.
            Assert.Contains("x1", answer);
            // No header with this tag may remain, so the header written before the line failed was
            // not kept.
            Assert.Equal(0L, Count("tbl_sales_bill_hdr", "remarks = @t", ("t", tag)));

            // A header sent without its lines' table is saved alone.
            tag = Tag();
            // Only the Contra header is sent, with no ContraDtl table in the DataSet.
            long id = Save("ContraSave", R("Contra", "ContraNo ContraDate PostingDate BankId TotalAmount Narration CompanyId BranchId CreatedBy CreatedDate ModifyBy ModifyDate OpType ContraId",
                ("OpType", "New"), ("Narration", tag)));
            Rows(1, "tbl_contra_hdr", "contraid", id, "narration", tag);
            // No lines are stored for a header sent alone.
            Rows(0, "tbl_contra_dtl", "contraid", id);

            // A note with an unreadable value is answered with the conversion's message; nothing is saved.
            foreach (var (method, table, cols, db) in new[] { ("DebitNoteSave", "DebitNote", DebitNote, "tbl_debitnote"),
                ("CreditNoteNewSave", "CreditNote_New", CreditNote, "tbl_creditnote") })
            {
                tag = Tag();
                // BaseFare "abc" is not a number, so the reply must contain "format"; both note
                // methods are checked the same way.
                Assert.Contains("format", Answer(method, R(table, cols, ("OpType", "New"), ("BaseFare", "abc"), ("Remarks", tag))));
                // No note with this tag may be stored after the failed conversion.
                Assert.Equal(0L, Count(db, "remarks = @t", ("t", tag)));
            }
        }
    }
}
