/*
 * Drives the money-transfer save jobs over SOAP and checks what they wrote straight in the
 * database. Each row builder shapes one table element around a name column that varies per test.
 * New sends that row with OpType "New", then reads the stored name back by the returned id.
 * EditThenDelete chains New, Edit and Delete on that id and then inspects tbl_delete_history.
 * Random users and random name suffixes keep rows from separate tests and runs apart, which is
 * what lets the history query match only this test's delete.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace BackEnd.Tests
{
    // Jobs group H: MoneyTransfer.asmx (banks, source companies, customer payments, sender bookings,
    // bank receipts and their details, received-amount updates, agents).
    public class MoneyTransferTests
    {
        /// <summary>
        /// Service name that every Save call targets.
        /// </summary>
        const string Svc = "MoneyTransfer";
        /// <summary>
        /// Shared shape of all row builders, so New and EditThenDelete can take any of them: op
        /// becomes OpType, id the key column (0 for New), name the column the test checks, and user
        /// the audit user.
        /// </summary>
        delegate XElement RowOf(string op, long id, string name, long user);

        /// <summary>
        /// Eight hex characters from a fresh GUID, appended to names so each test stores a value no
        /// other run has written.
        /// </summary>
        static string U() => Guid.NewGuid().ToString("N")[..8];
        /// <summary>
        /// Drawn fresh per call, so the history lookup, which filters by deletedby, can only match
        /// rows written by this test's user.
        /// </summary>
        static long NewUser() => Random.Shared.NextInt64(1_000_000, long.MaxValue / 2);

        // The audit columns every save reads (ModifiedBy doubles as the delete history's Deletedby).
        static XElement Row(string table, string op, long user, params (string, object)[] cols) =>
            Soap.Row(table, cols.Concat(new (string, object)[] {
                ("CreatedBy", user), ("CreatedDate", "2024-01-15"), ("ModifiedBy", user), ("ModifiedDate", "2024-02-01"),
                ("Financialyear", "2024-2025"), ("OpType", op) }).ToArray());

        /// <summary>
        /// Posts the rows to the named method of the service and answers its text reply; called
        /// with no rows, it is how the last theory sends its table-less DataSet.
        /// </summary>
        static string Save(string method, params XElement[] rows) => Soap.Save(Svc, method, rows);

        /// <summary>
        /// Reads one column of one row by key. Table and column names are spliced into the SQL, so
        /// only the constants the tests pass belong there; the id goes in as a parameter. A missing
        /// row gives what Db.Scalar answers for no result, which EditThenDelete expects to be null.
        /// </summary>
        static object Col(string table, string idCol, long id, string col) =>
            Db.Scalar($"select {col} from {table} where {idCol} = @id", ("id", id));

        /// <summary>
        /// Bank master row: name fills BankName and id fills BankID. The other columns are fixed
        /// values that the _new test reads back, such as IFSCCode.
        /// </summary>
        static XElement Bank(string op, long id, string name, long user) => Row("MoneyTransferBankMaster", op, user,
            ("BankCode", "BK1"), ("BankName", name), ("Branch", "Main"), ("IFSCCode", "IFSC0001"), ("Address", "1 Road"),
            ("City", "Kochi"), ("ContactNo", "0484"), ("Active", 1), ("BankID", id));

        /// <summary>
        /// Source company row: name goes to CompanyName and id to CompanyID; City "Dubai" is the
        /// value SourceCompanyMasterSave_new checks.
        /// </summary>
        static XElement Company(string op, long id, string name, long user) => Row("MoneyTransferSourceCompanyMaster", op, user,
            ("CompanyCode", "SC1"), ("CompanyName", name), ("Address", "2 Road"), ("City", "Dubai"), ("ContactNo", "04"),
            ("Active", 1), ("CompanyID", id));

        /// <summary>
        /// Customer payment row with name as CustomerName; AmountPaid 100.5 and AmttobePaid 99.25
        /// are the decimals CustomerPaymentTransactionSave_new reads back.
        /// </summary>
        static XElement Payment(string op, long id, string name, long user) => Row("MoneyTransferCustomerPayment", op, user,
            ("PaymentNo", "P1"), ("PaymentDate", "2024-01-15"), ("SourceCompanyID", 5), ("CustomerName", name),
            ("CustomerId", "C7"), ("Address", "3 Road"), ("City", "Calicut"), ("ContactNo", "0495"), ("IDCardType", 2),
            ("IDCardNo", "ID9"), ("SecretCode", "S3"), ("AmountPaid", 100.5), ("AmttobePaid", 99.25), ("OtherInfo", "-"),
            ("Bank", "SBI"), ("PayMode", "Cash"), ("BranchID", 1), ("CompanyID", 1), ("PaymentID", id));

        /// <summary>
        /// Sender booking row keyed by TransferId with name as BName; TotalAmt 1025.5 is BookedAmt
        /// 1000 plus ServiceAmt 25.5.
        /// </summary>
        static XElement Booking(string op, long id, string name, long user) => Row("MoneyTransferSenderBooking", op, user,
            ("TransferNo", 41), ("TransferDate", "2024-01-15"), ("AgentId", 3), ("CustomerId", 4), ("SecretCode", "S4"),
            ("BookedAmt", 1000), ("ServiceAmt", 25.5), ("TotalAmt", 1025.5), ("BName", name), ("BContactNo", "05"),
            ("BAddress", "4 Road"), ("BCity", "Sharjah"), ("CompanyId", 1), ("BranchId", 1), ("BCountryId", 971),
            ("BIDProofType", "Passport"), ("BIDProofNo", "P123"), ("BAccBranch", "Deira"), ("BAccNo", "AC1"), ("TransferId", id));

        /// <summary>
        /// Bank receipt header: name is the ReceiptNo, and the amounts go as strings, Balance "400"
        /// being AmountReceived 500 less AlreadyReceived 100.
        /// </summary>
        static XElement Receipt(string op, long id, string name, long user) => Row("MoneyTransferBankReceipt", op, user,
            ("ReceiptNo", name), ("ReceiptDate", "2024-01-15"), ("CompanyID", 1), ("BranchID", 1), ("CCompanyID", 5),
            ("TransactionRefNo", "TR1"), ("TransactionRefDate", "2024-01-14"), ("BankID", 2), ("AmountReceived", "500"),
            ("AlreadyReceived", "100"), ("Balance", "400"), ("ReceiptId", id));

        // The detail's "name" is the payment id it records.
        static XElement ReceiptDetail(string op, long id, string paymentId, long user) => Soap.Row("MoneyTransferBankReceipts",
            ("ReceiptIds", 77), ("PaymentId", paymentId), ("OpType", op), ("ReceiptDetailId", id));

        /// <summary>
        /// Agent row for ForexAgentClass, which the tests find in tbl_mt_agent; name fills
        /// AgentName, and State "Kerala" is read back by AgentMasterSave_new.
        /// </summary>
        static XElement Agent(string op, long id, string name, long user) => Row("ForexAgentClass", op, user,
            ("AgentCode", "AG1"), ("AgentName", name), ("Address", "5 Road"), ("City", "Kochi"), ("State", "Kerala"),
            ("ContactNo", "0484"), ("PinCode", "682001"), ("Active", 1), ("AgentType", "Sub"), ("AgentID", id));

        // New: answers the new id and stores what was sent.
        static long New(string method, RowOf row, string table, string idCol, string nameCol, string name)
        {
            // Every New uses its own random user, distinct from the user EditThenDelete later
            // edits and deletes with.
            var answer = Save(method, row("New", 0, name, NewUser()));
            // The reply must parse as a positive whole number; the reply doubles as the failure
            // message, so any error text from the service appears in the test output.
            Assert.True(long.TryParse(answer, out var id) && id > 0, answer);
            // Compared through ToString so the check holds whether the column comes back as text
            // or as a number, as with the detail's paymentid "31".
            Assert.Equal(name, Col(table, idCol, id, nameCol).ToString());
            return id;
        }

        // New, then Edit (answers the same id, changes the row), then Delete (removes it; typeId: the delete history recorded).
        static void EditThenDelete(string method, RowOf row, string table, string idCol, string nameCol, int? typeId,
            string name1 = null, string name2 = null)
        {
            // Default names differ in prefix and suffix, for example "N1a2b3c4d" then "E5e6f7a8b",
            // so the Edit check proves the stored value really changed.
            name1 ??= "N" + U(); name2 ??= "E" + U();
            // One user serves both Edit and Delete, because the row builder sends it as ModifiedBy
            // and the history query looks for it as deletedby.
            var user = NewUser();
            var id = New(method, row, table, idCol, nameCol, name1);
            // Edit and Delete must answer the id they acted on, whereas New must return a fresh
            // one.
            Assert.Equal(id.ToString(), Save(method, row("Edit", id, name2, user)));
            Assert.Equal(name2, Col(table, idCol, id, nameCol).ToString());
            Assert.Equal(id.ToString(), Save(method, row("Delete", id, name2, user)));
            // Selecting the key column itself: a null result means no row with that id remains.
            Assert.Null(Col(table, idCol, id, idCol));
            var history = Db.Rows("select typeid from tbl_delete_history where transactionid = @id and deletedby = @u",
                ("id", id), ("u", user));
            // A null typeId means the job must record no history. Otherwise exactly one history
            // row must carry that type id, for example 25 for the bank master.
            if (typeId == null) Assert.Empty(history);
            else Assert.Equal(typeId.Value, Convert.ToInt32(Assert.Single(history)["typeid"]));
        }

        [Fact]
        public void BankMasterSave_new()
        {
            var id = New("MoneyTransferBankMasterSave", Bank, "tbl_mt_bank", "bankid", "bankname", "Bank " + U());
            // Checks a column the name does not touch, showing the whole row was stored and not
            // only the name.
            Assert.Equal("IFSC0001", Col("tbl_mt_bank", "bankid", id, "ifsccode"));
        }

        [Fact]
        public void BankMasterSave_edit_delete() =>
            EditThenDelete("MoneyTransferBankMasterSave", Bank, "tbl_mt_bank", "bankid", "bankname", 25);

        [Fact]
        public void SourceCompanyMasterSave_new()
        {
            var id = New("MoneyTransferSourceCompanyMasterSave", Company, "tbl_mt_source_company", "companyid", "companyname", "Co " + U());
            Assert.Equal("Dubai", Col("tbl_mt_source_company", "companyid", id, "city"));
        }

        [Fact]
        public void SourceCompanyMasterSave_edit_delete() =>
            EditThenDelete("MoneyTransferSourceCompanyMasterSave", Company, "tbl_mt_source_company", "companyid", "companyname", 26);

        [Fact]
        public void CustomerPaymentTransactionSave_new()
        {
            var id = New("MoneyTransferCustomerPaymentTransactionSave", Payment, "tbl_mt_customer_payment", "paymentid", "customername", "Cust " + U());
            // Read as decimal, and decimal equality ignores scale, so 100.5 matches however many
            // places the column keeps.
            Assert.Equal(100.5m, Convert.ToDecimal(Col("tbl_mt_customer_payment", "paymentid", id, "amountpaid")));
            Assert.Equal(99.25m, Convert.ToDecimal(Col("tbl_mt_customer_payment", "paymentid", id, "amttobepaid")));
        }

        [Fact]
        public void CustomerPaymentTransactionSave_edit_delete() =>
            EditThenDelete("MoneyTransferCustomerPaymentTransactionSave", Payment, "tbl_mt_customer_payment", "paymentid", "customername", 23);

        [Fact]
        public void CustomerPayment_received_and_total_received_updates()
        {
            // Both update jobs act on the payment that New has just stored under this id.
            var id = New("MoneyTransferCustomerPaymentTransactionSave", Payment, "tbl_mt_customer_payment", "paymentid", "customername", "Cust " + U());
            // Both answer 0: the code never sets the id it returns.
            Assert.Equal("0", Save("MoneyTransferCustomerPaymentReceivedUpdate",
                Soap.Row("MoneyTransferCustomerPayment", ("Received", "1"), ("PaymentID", id))));
            Assert.Equal("0", Save("MoneyTransferCustomerPaymentTotalReceivedUpdate",
                Soap.Row("MoneyTransferCustomerPayment", ("TotalReceived", "250.75"), ("PaymentID", id))));
            // Both columns are compared with strings, so the test expects them to come back as
            // exactly the text that was sent, "1" and "250.75".
            var row = Assert.Single(Db.Rows("select received, totalreceived from tbl_mt_customer_payment where paymentid = @id", ("id", id)));
            Assert.Equal("1", row["received"]);
            Assert.Equal("250.75", row["totalreceived"]);
        }

        [Fact]
        public void SenderBookingSave_new()
        {
            var id = New("MoneyTransferSenderBookingSave", Booking, "tbl_mt_sender_booking", "transferid", "bname", "Bene " + U());
            Assert.Equal(1025.5m, Convert.ToDecimal(Col("tbl_mt_sender_booking", "transferid", id, "totalamt")));
            // The value is an object, so 971L passes only if the column comes back as a 64-bit
            // integer; an int 971 would not be equal.
            Assert.Equal(971L, Col("tbl_mt_sender_booking", "transferid", id, "bcountryid"));
        }

        [Fact]
        public void SenderBookingSave_edit_delete() =>
            EditThenDelete("MoneyTransferSenderBookingSave", Booking, "tbl_mt_sender_booking", "transferid", "bname", 24);

        [Fact]
        public void BankReceiptHeaderSave_new()
        {
            var id = New("MoneyTransferBankReceiptHeaderSave", Receipt, "tbl_mt_bank_receipt", "receiptid", "receiptno", "R" + U());
            // Balance is expected back as the same text "400" that the header row sent.
            Assert.Equal("400", Col("tbl_mt_bank_receipt", "receiptid", id, "balance"));
        }

        // The header's Delete records no delete history (the method never calls DeleteHistorySave).
        [Fact]
        public void BankReceiptHeaderSave_edit_delete() =>
            EditThenDelete("MoneyTransferBankReceiptHeaderSave", Receipt, "tbl_mt_bank_receipt", "receiptid", "receiptno", null);

        [Fact]
        public void BankReceiptDetailSave_new()
        {
            // The detail's name column is paymentid, so "31" is both the value sent and the value
            // read back.
            var id = New("MoneyTransferBankReceiptDetailSave", ReceiptDetail, "tbl_mt_bank_receipt_dtl", "receiptdetailid", "paymentid", "31");
            // ReceiptIds is sent as the fixed 77 and expected back as a 64-bit integer.
            Assert.Equal(77L, Col("tbl_mt_bank_receipt_dtl", "receiptdetailid", id, "receiptids"));
        }

        [Fact]
        public void BankReceiptDetailSave_edit_delete() =>
            EditThenDelete("MoneyTransferBankReceiptDetailSave", ReceiptDetail, "tbl_mt_bank_receipt_dtl", "receiptdetailid", "paymentid", null, "31", "32");

        [Fact]
        public void AgentMasterSave_new()
        {
            var id = New("AgentMasterSave", Agent, "tbl_mt_agent", "agentid", "agentname", "Agent " + U());
            Assert.Equal("Kerala", Col("tbl_mt_agent", "agentid", id, "state"));
        }

        [Fact]
        public void AgentMasterSave_edit_delete() =>
            EditThenDelete("AgentMasterSave", Agent, "tbl_mt_agent", "agentid", "agentname", 19);

        // A DataSet with no tables: each job saves nothing and answers 0.
        [Theory]
        [InlineData("MoneyTransferBankMasterSave")]
        [InlineData("MoneyTransferSourceCompanyMasterSave")]
        [InlineData("MoneyTransferCustomerPaymentTransactionSave")]
        [InlineData("MoneyTransferSenderBookingSave")]
        [InlineData("MoneyTransferBankReceiptHeaderSave")]
        [InlineData("MoneyTransferBankReceiptDetailSave")]
        [InlineData("MoneyTransferCustomerPaymentReceivedUpdate")]
        [InlineData("MoneyTransferCustomerPaymentTotalReceivedUpdate")]
        [InlineData("AgentMasterSave")]
        public void Empty_dataset_answers_0(string method) => Assert.Equal("0", Save(method));
    }
}
