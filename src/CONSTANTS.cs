// The constants the web methods read: DataSet table and column names, and the OpType words.
// A constant's value is its own name (a table's: its class's name without the Constants suffix, plus the member's suffix
// for a second table of the class), unless another line of the code reads the same column or table under another name.

namespace ASK.TIMMS.CONSTANTS
{
    /// <summary>
    /// Holds fixed string names for DataSet tables and their columns, one static class per table or
    /// per group of related tables, spread over a root namespace and the Master and Transaction
    /// namespaces, plus one enum of explicit numbers. Nothing here holds state or runs code: every
    /// member is a compile-time constant, so no call order applies and nothing needs setting up.
    /// The same member name can hold different strings in different classes, so each column name
    /// has to come from the class of the table being read. Because const values are copied into
    /// callers when they compile, a changed string only reaches code that is rebuilt.
    /// </summary>
    public enum InformationSetType
    {
        /// <summary>
        /// Each member has an explicit value, so its number does not depend on where it sits:
        /// reordering these three lines keeps 14, 15 and 16. A member added after TravelBooking
        /// with no value would get 17, one more than the member before it. Casting any other int,
        /// such as the 0 of default(InformationSetType), still compiles and gives a value with no
        /// name here, which ToString prints as the bare number.
        /// </summary>
        TravelLocation = 14,
        /// <summary>
        /// Casting TravelFlight to int gives 15. Enum.Parse turns the text "TravelFlight" back into
        /// this member, and it also accepts the text "15".
        /// </summary>
        TravelFlight = 15,
        /// <summary>
        /// TravelBooking ends the run at 16. The three values are consecutive, so a range check
        /// from 14 to 16 covers exactly the named members and nothing else.
        /// </summary>
        TravelBooking = 16
    }

    /// <summary>
    /// Names two tables, one through HdrTableName and one through DtlTableName, whose value is the
    /// first name with Dtl appended. The columns of both tables share this single list, so nothing
    /// in the class says which table a column belongs to. Amount and TotalAmount are separate
    /// strings, and writing one never fills the other.
    /// </summary>
    public static class AccBillReceipt
    {
        public const string Amount = "Amount";
        public const string BankId = "BankId";
        public const string BillRefer = "BillRefer";
        public const string BillType = "BillType";
        public const string BranchId = "BranchId";
        public const string CompanyId = "CompanyId";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        /// <summary>
        /// The value is HdrTableName's string plus "Dtl". If either table name changes, the other
        /// does not follow, because each is its own literal.
        /// </summary>
        public const string DtlTableName = "AccBillReceiptDtl";
        public const string FinancialYear = "FinancialYear";
        public const string HdrTableName = "AccBillReceipt";
        public const string LedgerId = "LedgerId";
        public const string ModifyBy = "ModifyBy";
        public const string ModifyDate = "ModifyDate";
        public const string Narration = "Narration";
        /// <summary>
        /// The member is spelled OPtype but its value is "OpType", the same string every
        /// OpType-style member in this file holds. A lookup through this constant therefore reaches
        /// the same column name as AccGroup.OpType, and the words that column takes are the ones in
        /// OpTypeConstants.
        /// </summary>
        public const string OPtype = "OpType";
        public const string Particulars = "Particulars";
        public const string PayMode = "PayMode";
        public const string PostingDate = "PostingDate";
        public const string ReceiptFrom = "ReceiptFrom";
        public const string RecpDate = "RecpDate";
        public const string RecpId = "RecpId";
        public const string RecpNo = "RecpNo";
        public const string ShipperID = "ShipperID";
        public const string TotalAmount = "TotalAmount";
        public const string VoucherId = "VoucherId";
    }

    /// <summary>
    /// Names the single AccGroup table and its columns. Several values keep underscores, for
    /// example Group_Id, Under_Group_Id and Nett_Debit, and the underscore is part of the string,
    /// so "GroupId" would not match Group_Id. Group and Group_Id are two distinct column names.
    /// </summary>
    public static class AccGroup
    {
        public const string Active = "Active";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string Group = "Group";
        public const string Group_Behave = "Group_Behave";
        public const string Group_Id = "Group_Id";
        public const string Method_Allocate = "Method_Allocate";
        public const string ModifiedBy = "ModifiedBy";
        public const string ModifiedDate = "ModifiedDate";
        public const string Nature_Of_Group = "Nature_Of_Group";
        public const string Nett_Debit = "Nett_Debit";
        public const string OpType = "OpType";
        public const string TableName = "AccGroup";
        public const string Under_Group_Id = "Under_Group_Id";
        public const string Used_Calculation = "Used_Calculation";
    }

    /// <summary>
    /// Names the BillReceipt table and the BillReceiptDtl table, with one column list shared by
    /// both. Columns such as BillAmount, PaidAmount, PendingAmt and Balance are separate strings,
    /// and nothing here links their values to each other.
    /// </summary>
    public static class BillReceiptConstants
    {
        public const string Amount = "Amount";
        public const string Balance = "Balance";
        public const string BankName = "BankName";
        public const string BillAmount = "BillAmount";
        public const string BillDate = "BillDate";
        public const string BillNo = "BillNo";
        public const string BillReceiptDate = "BillReceiptDate";
        public const string BillReceiptDtlId = "BillReceiptDtlId";
        public const string BillReceiptId = "BillReceiptId";
        public const string BillReceiptNo = "BillReceiptNo";
        public const string BranchId = "BranchId";
        public const string ChequeNo = "ChequeNo";
        public const string CompanyId = "CompanyId";
        public const string CreatedBy = "CreatedBy";
        public const string CustomerId = "CustomerId";
        public const string DtlTableName = "BillReceiptDtl";
        /// <summary>
        /// "Financialyear" has a lowercase y, so it is a different string from the "FinancialYear"
        /// in AccBillReceipt. C# string equality is ordinal and case-sensitive, so the two do not
        /// compare equal, and each table's column has to be named through its own class.
        /// </summary>
        public const string Financialyear = "Financialyear";
        public const string HdrTableName = "BillReceipt";
        public const string ModifyBy = "ModifyBy";
        public const string ModifyDate = "ModifyDate";
        public const string OPtype = "OpType";
        public const string PaidAmount = "PaidAmount";
        public const string PayMode = "PayMode";
        public const string PayNow = "PayNow";
        public const string PDate = "PDate";
        public const string PendingAmt = "PendingAmt";
        public const string Remarks = "Remarks";
        public const string SalesBillId = "SalesBillId";
        public const string TotalAmt = "TotalAmt";
    }

    /// <summary>
    /// Names the BookingOrder table and the BookingOrderDtl table through TableName and
    /// TableNameDtl, not through the HdrTableName and DtlTableName pair that many other classes
    /// use. Its Sender-prefixed columns follow one pattern, but Address, Add2 and ReceiverAdd3
    /// follow none. Column names therefore cannot be built from a prefix, and each must come from
    /// its own member.
    /// </summary>
    public static class BookingOrderConstatnts
    {
        public const string AcAmount = "AcAmount";
        public const string ACWeight = "ACWeight";
        public const string Add2 = "Add2";
        public const string Address = "Address";
        public const string AlterReceNo = "AlterReceNo";
        public const string AlterSenderNo = "AlterSenderNo";
        public const string Approved = "Approved";
        public const string ApprovedBy = "ApprovedBy";
        public const string ApprovedDate = "ApprovedDate";
        public const string AWBDate = "AWBDate";
        public const string AWBNo = "AWBNo";
        public const string BagDtlID = "BagDtlID";
        public const string BaseAmount = "BaseAmount";
        public const string BillAmount = "BillAmount";
        public const string BillWeight = "BillWeight";
        public const string BookDate = "BookDate";
        /// <summary>
        /// BookDtl is a column-name string, not a table name. The only table names in this class
        /// are TableName and TableNameDtl.
        /// </summary>
        public const string BookDtl = "BookDtl";
        public const string BookOrderId = "BookOrderId";
        public const string BookOrderNo = "BookOrderNo";
        public const string Boxes = "Boxes";
        public const string BranchId = "BranchId";
        public const string CartonH = "CartonH";
        public const string CartonL = "CartonL";
        public const string CartonW = "CartonW";
        public const string CCode = "CCode";
        public const string ChangedAWBDate = "ChangedAWBDate";
        public const string ChangedAWBNo = "ChangedAWBNo";
        public const string City = "City";
        public const string CompanyId = "CompanyId";
        public const string ConsigneeName = "ConsigneeName";
        public const string ContactNo = "ContactNo";
        public const string CountryId = "CountryId";
        public const string CreatedBy = "CreatedBy";
        public const string Createdon = "Createdon";
        public const string Cubic = "Cubic";
        public const string CurrencyId = "CurrencyId";
        public const string CustomerId = "CustomerId";
        public const string Dimension_in = "Dimension_in";
        public const string DocType = "DocType";
        public const string ExpiryDate = "ExpiryDate";
        public const string ExtraCharges = "ExtraCharges";
        /// <summary>
        /// The value keeps the double n, "FinnancialYear". It does not equal the "FinancialYear" or
        /// "Financialyear" held by other classes, so a year column named through this member only
        /// matches tables that use this exact spelling.
        /// </summary>
        public const string FinnancialYear = "FinnancialYear";
        public const string GrWt = "GrWt";
        public const string IDCardNo = "IDCardNo";
        public const string IdCardNoBackImage = "IdCardNoBackImage";
        public const string IDCardType = "IDCardType";
        public const string IdCardtypeBackImage = "IdCardtypeBackImage";
        public const string Ismanifested = "Ismanifested";
        public const string MAWBDate = "MAWBDate";
        public const string MAWBNo = "MAWBNo";
        public const string ModifiedBy = "ModifiedBy";
        public const string ModifiedOn = "ModifiedOn";
        public const string NoofItem = "NoofItem";
        public const string Noofpkg = "Noofpkg";
        public const string Online_courier_Dtl_id = "Online_courier_Dtl_id";
        public const string Online_courier_id = "Online_courier_id";
        /// <summary>
        /// This value is "OpType", the same as every other OpType-style member. A C# switch that
        /// used this constant and, for example, AccGroup.OpType as two case labels would not
        /// compile, because both labels have the same value.
        /// </summary>
        public const string Optype = "OpType";
        public const string OverSizeAmt = "OverSizeAmt";
        public const string OverWeightAmt = "OverWeightAmt";
        public const string Particulars = "Particulars";
        public const string PayMode = "PayMode";
        public const string PickupAddress = "PickupAddress";
        public const string PickupBranchId = "PickupBranchId";
        public const string PickupCharges = "PickupCharges";
        public const string PickupDate = "PickupDate";
        public const string PickupMiles = "PickupMiles";
        public const string PickupReqd = "PickupReqd";
        public const string PickupTime = "PickupTime";
        public const string Pincode = "Pincode";
        public const string PostalCode = "PostalCode";
        public const string PreBookOrderId = "PreBookOrderId";
        public const string ProfitMargin = "ProfitMargin";
        public const string QtyInPcs = "QtyInPcs";
        public const string RCode = "RCode";
        public const string ReceiverAdd3 = "ReceiverAdd3";
        public const string ReceiverCountry = "ReceiverCountry";
        public const string ReceiverCountryId = "ReceiverCountryId";
        public const string ReceiverEmail = "ReceiverEmail";
        /// <summary>
        /// The value is exactly "RecieverStateId". ReceiverCountry and ReceiverCountryId spell the
        /// word the other way, so the strings differ, and a name built from one spelling will not
        /// find a column stored under the other.
        /// </summary>
        public const string RecieverStateId = "RecieverStateId";
        public const string Remark = "Remark";
        public const string SalesExcutiveId = "SalesExcutiveId";
        public const string SenderAdd1 = "SenderAdd1";
        public const string SenderAdd2 = "SenderAdd2";
        public const string SenderAdd3 = "SenderAdd3";
        public const string SenderCity = "SenderCity";
        public const string SenderContactNo = "SenderContactNo";
        public const string SenderCountry = "SenderCountry";
        public const string SenderCountryId = "SenderCountryId";
        public const string SenderEmail = "SenderEmail";
        public const string SenderName = "SenderName";
        public const string SenderPincode = "SenderPincode";
        public const string SenderStateId = "SenderStateId";
        public const string ShipMode = "ShipMode";
        public const string ShipperLinerId = "ShipperLinerId";
        public const string SlNO = "SlNO";
        public const string Source = "Source";
        public const string TableName = "BookingOrder";
        public const string TableNameDtl = "BookingOrderDtl";
        public const string Valid = "Valid";
        public const string ZoneId = "ZoneId";
    }

    /// <summary>
    /// Names the single BookOrderGood table. Online_cargo_GoodsDtl_id and
    /// Online_courier_GoodsDtl_id are two separate id columns, and the lowercase id ending is part
    /// of each string. GoodId is yet another string, not equal to GoodsMaster.GoodseId or
    /// CargoInvoiceConstants.GoodsId.
    /// </summary>
    public static class BookOrderGoodConstant
    {
        public const string GoodId = "GoodId";
        public const string Online_cargo_GoodsDtl_id = "Online_cargo_GoodsDtl_id";
        public const string Online_courier_GoodsDtl_id = "Online_courier_GoodsDtl_id";
        public const string OpType = "OpType";
        public const string Quantity = "Quantity";
        public const string Rate = "Rate";
        public const string Sel = "Sel";
        public const string Slno = "Slno";
        public const string TableName = "BookOrderGood";
        public const string UOMId = "UOMId";
    }

    /// <summary>
    /// Names the BoxSizeMaster table. Its BoxTypeId holds the same string as
    /// BoxTypeMasterConstats.BoxTypeId in the Master namespace, so either constant gives the same
    /// column name. Code in this root namespace needs a using for ASK.TIMMS.CONSTANTS.Master to
    /// reach that class, while code inside Master sees this class without one.
    /// </summary>
    public static class BoxSizeMasterConstats
    {
        public const string Active = "Active";
        public const string BoxHeight = "BoxHeight";
        public const string BoxLength = "BoxLength";
        public const string BoxSize = "BoxSize";
        public const string BoxSizeId = "BoxSizeId";
        public const string BoxTypeId = "BoxTypeId";
        public const string BoxWidth = "BoxWidth";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string Dimension = "Dimension";
        public const string ModifyBy = "ModifyBy";
        public const string ModifyDate = "ModifyDate";
        public const string OpType = "OpType";
        public const string TableName = "BoxSizeMaster";
    }

    /// <summary>
    /// Unlike most classes, many members here hold a string that differs from the member name:
    /// BranchId gives "Branch_Id", CompanyId gives "Company_Id", and CreatedBy gives "Created_By".
    /// So BranchMasterConstants.BranchId and AccBillReceipt.BranchId are not interchangeable,
    /// because the first names Branch_Id and the second BranchId. A lookup must use the member of
    /// the class that names the table being read.
    /// </summary>
    public static class BranchMasterConstants
    {
        public const string Active = "Active";
        public const string Address1 = "Address1";
        public const string Address2 = "Address2";
        /// <summary>
        /// Area_Code shows the pattern: member names drop the underscore, but the column string
        /// keeps it. CustomerMasterConstants.AreaCode gives "AreaCode" without one, so the two
        /// differ.
        /// </summary>
        public const string AreaCode = "Area_Code";
        public const string BankId = "BankId";
        public const string BranchCode = "Branch_Code";
        public const string BranchId = "Branch_Id";
        public const string BranchName = "Branch_Name";
        public const string City = "City";
        public const string CompanyId = "Company_Id";
        public const string ContactPerson = "Contact_Person";
        public const string Country = "Country";
        public const string CreatedBy = "Created_By";
        public const string CreatedDate = "Created_Date";
        public const string CST = "CST";
        public const string EmailId = "EmailId";
        public const string Fax = "Fax";
        public const string Finacial_Year = "Finacial_Year";
        public const string IsCentralStore = "IsCentralStore";
        public const string IsHeadOffice = "IsHeadOffice";
        public const string ModifyBy = "Modify_By";
        public const string ModifyDate = "Modify_Date";
        public const string Optype = "OpType";
        public const string Phone = "Phone";
        public const string Prefix = "Prefix";
        public const string PurchaseLimit = "PurchaseLimit";
        public const string State = "State";
        public const string STNo = "STNo";
        /// <summary>
        /// This table string shares nothing with the class name, so it cannot be derived from it.
        /// Any Tables lookup for this table has to use this constant's exact value.
        /// </summary>
        public const string TableName = "TBS_COMPANYBRANCH_MST";
        public const string TINNO = "TIN_No";
        public const string webBranch = "webBranch";
        public const string ZipCode = "Zip_Code";
    }

    /// <summary>
    /// Names Cargo_BookingOrder and Cargo_BookingOrderDtl through TableName and TableNameDtl. Its
    /// S- and R-prefixed columns (SName, RName, SAdd1, RAdd1, SCity, RCity) follow a different
    /// pattern from the Sender-prefixed columns of BookingOrderConstatnts. No rule turns one set of
    /// names into the other, so moving data between the two lists needs a column-by-column match.
    /// </summary>
    public static class Cargo_BookingOrderConstatnts
    {
        public const string ActWeight = "ActWeight";
        public const string AlterRecNo = "AlterRecNo";
        public const string AlterSenNo = "AlterSenNo";
        public const string Amount = "Amount";
        public const string BagDtlID = "BagDtlID";
        public const string BasicAmount = "BasicAmount";
        public const string BillWeight = "BillWeight";
        public const string BookDate = "BookDate";
        public const string BookDtlId = "BookDtlId";
        public const string BookOrderId = "BookOrderId";
        public const string BookOrderNo = "BookOrderNo";
        public const string BoxSelect = "BoxSelect";
        public const string BranchId = "BranchId";
        public const string CBCm = "CBCm";
        public const string CBM = "CBM";
        public const string CBoxHeight = "CBoxHeight";
        public const string CBoxLength = "CBoxLength";
        public const string CBoxSize = "CBoxSize";
        public const string CBoxSizeId = "CBoxSizeId";
        public const string CBoxType = "CBoxType";
        public const string CBoxTypeId = "CBoxTypeId";
        public const string CBoxWidth = "CBoxWidth";
        public const string CompanyId = "CompanyId";
        public const string CountryId = "CountryId";
        public const string CreatedBy = "CreatedBy";
        public const string Createdon = "Createdon";
        public const string CustomerId = "CustomerId";
        public const string Dimension = "Dimension";
        public const string Duty = "Duty";
        /// <summary>
        /// This class names its year column "FiscalYear", while BookingOrderConstatnts uses
        /// "FinnancialYear". The two constants are different strings, and each only matches its own
        /// tables.
        /// </summary>
        public const string FiscalYear = "FiscalYear";
        public const string GoodDescription = "GoodDescription";
        public const string IDCardNo = "IDCardNo";
        public const string IdCardNoBackImage = "IdCardNoBackImage";
        public const string IDCardType = "IDCardType";
        public const string IdCardtypeBackImage = "IdCardtypeBackImage";
        public const string Ismanifested = "Ismanifested";
        public const string ModifiedBy = "ModifiedBy";
        public const string ModifiedOn = "ModifiedOn";
        public const string NICNo = "NICNo";
        public const string NoOfBox = "NoOfBox";
        public const string Online_cargo_Dtl_id = "Online_cargo_Dtl_id";
        public const string Online_cargo_id = "Online_cargo_id";
        public const string OpType = "OpType";
        public const string PackingCharges = "PackingCharges";
        public const string ParcelCollected = "ParcelCollected";
        public const string PayableAmount = "PayableAmount";
        public const string PickupAddress = "PickupAddress";
        public const string PickupBranchId = "PickupBranchId";
        public const string PickupCharges = "PickupCharges";
        public const string PickupDate = "PickupDate";
        public const string PickupMiles = "PickupMiles";
        public const string PickupReqd = "PickupReqd";
        public const string PickupTime = "PickupTime";
        public const string PostalCode = "PostalCode";
        public const string PreBookOrderId = "PreBookOrderId";
        public const string Profit = "Profit";
        public const string ProfitAmount = "ProfitAmount";
        public const string Qty = "Qty";
        public const string RAdd1 = "RAdd1";
        public const string RAdd2 = "RAdd2";
        public const string RAdd3 = "RAdd3";
        public const string Rate = "Rate";
        public const string RatePer = "RatePer";
        public const string RCity = "RCity";
        public const string RContactNo = "RContactNo";
        public const string RCountry = "RCountry";
        public const string RecCountryId = "RecCountryId";
        public const string RecPincode = "RecPincode";
        public const string RecStateId = "RecStateId";
        public const string REmailId = "REmailId";
        public const string RName = "RName";
        public const string SAdd1 = "SAdd1";
        public const string SAdd2 = "SAdd2";
        public const string SAdd3 = "SAdd3";
        public const string SalesExcutiveId = "SalesExcutiveId";
        public const string SCity = "SCity";
        public const string SContactNo = "SContactNo";
        public const string SCountry = "SCountry";
        public const string SEmailId = "SEmailId";
        public const string SenCountryId = "SenCountryId";
        public const string Senpincode = "Senpincode";
        public const string SenStateId = "SenStateId";
        public const string ShipMode = "ShipMode";
        public const string ShipperLinerId = "ShipperLinerId";
        public const string SlNO = "SlNO";
        public const string SName = "SName";
        public const string SourceId = "SourceId";
        public const string TableName = "Cargo_BookingOrder";
        public const string TableNameDtl = "Cargo_BookingOrderDtl";
        public const string TotalCBM = "TotalCBM";
        public const string TotalNoofBox = "TotalNoofBox";
        public const string TotalWeight = "TotalWeight";
    }

    /// <summary>
    /// Names the single Cargo_PreBookingOrder table. Several columns carry a Pre prefix that is
    /// part of the string (PreBookDate, PreDocType, PrePayMode, PreZoneId). Most of the others,
    /// such as SName, RAdd1, SenCountryId and PickupDate, have the same strings as in
    /// Cargo_BookingOrderConstatnts.
    /// </summary>
    public static class Cargo_PreBookingOrderConstants
    {
        public const string BranchId = "BranchId";
        public const string CompanyId = "CompanyId";
        public const string CountryId = "CountryId";
        public const string CreatedBy = "CreatedBy";
        public const string Createdon = "Createdon";
        public const string CustomerId = "CustomerId";
        public const string FiscalYear = "FiscalYear";
        public const string ModifiedBy = "ModifiedBy";
        public const string ModifiedOn = "ModifiedOn";
        public const string OpType = "OpType";
        public const string ParcelCollected = "ParcelCollected";
        public const string PickupAddress = "PickupAddress";
        public const string PickupBranchId = "PickupBranchId";
        public const string PickupCharges = "PickupCharges";
        public const string PickupDate = "PickupDate";
        public const string PickupMiles = "PickupMiles";
        public const string PickupReqd = "PickupReqd";
        public const string PickupTime = "PickupTime";
        public const string PostalCode = "PostalCode";
        public const string PreBookDate = "PreBookDate";
        /// <summary>
        /// PreBookOrderId holds the same string here as in Cargo_BookingOrderConstatnts and
        /// BookingOrderConstatnts, so all three constants name one and the same column string.
        /// </summary>
        public const string PreBookOrderId = "PreBookOrderId";
        public const string PreBookOrderNo = "PreBookOrderNo";
        public const string PreDocType = "PreDocType";
        public const string PrePayMode = "PrePayMode";
        public const string PreZoneId = "PreZoneId";
        public const string RAdd1 = "RAdd1";
        public const string RAdd2 = "RAdd2";
        public const string RAdd3 = "RAdd3";
        public const string Ratlno = "Ratlno";
        public const string RCity = "RCity";
        public const string RContactNo = "RContactNo";
        public const string RCountry = "RCountry";
        public const string RecCntryCode = "RecCntryCode";
        public const string RecCountryId = "RecCountryId";
        public const string RecPincode = "RecPincode";
        public const string RecStateId = "RecStateId";
        public const string REmailId = "REmailId";
        public const string Remark = "Remark";
        public const string RName = "RName";
        public const string SAdd1 = "SAdd1";
        public const string SAdd2 = "SAdd2";
        public const string SAdd3 = "SAdd3";
        public const string Satlno = "Satlno";
        public const string SCity = "SCity";
        public const string SContactNo = "SContactNo";
        public const string SCountry = "SCountry";
        public const string SEmailId = "SEmailId";
        public const string SenCntryCode = "SenCntryCode";
        public const string SenCountryId = "SenCountryId";
        public const string Senpincode = "Senpincode";
        public const string SenStateId = "SenStateId";
        public const string ShipMode = "ShipMode";
        public const string ShipperLinerId = "ShipperLinerId";
        public const string SName = "SName";
        public const string SourceId = "SourceId";
        public const string TableName = "Cargo_PreBookingOrder";
    }

    /// <summary>
    /// Names four tables: CargoCustomInvoice, CargoCustomInvoiceDtl, and two more built by adding
    /// _Carton and _Ship to the Dtl name. All four share one column list, so CHeight, CLength,
    /// CWidth and CWeight sit beside Vessel and Terms with nothing here tying a column to a table.
    /// InvoiceConstants repeats the same column strings, except that it has Amount1 where this
    /// class has TotAmt.
    /// </summary>
    public static class CargoCustomInvoiceConstants
    {
        public const string Amount = "Amount";
        public const string BookingId = "BookingId";
        public const string BoxNo = "BoxNo";
        public const string BranchId = "BranchId";
        public const string CHeight = "CHeight";
        public const string CLength = "CLength";
        public const string CompanyId = "CompanyId";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string CubicWeight = "CubicWeight";
        public const string CurrencyId = "CurrencyId";
        public const string CustomVal = "CustomVal";
        public const string CWeight = "CWeight";
        public const string CWidth = "CWidth";
        public const string DestId = "DestId";
        public const string DtlTableName = "CargoCustomInvoiceDtl";
        /// <summary>
        /// The value is DtlTableName's string plus "_Carton". DtlTableName_Ship follows the same
        /// rule with "_Ship", which gives three detail table names from one stem.
        /// </summary>
        public const string DtlTableName_Carton = "CargoCustomInvoiceDtl_Carton";
        public const string DtlTableName_Ship = "CargoCustomInvoiceDtl_Ship";
        public const string FinalDest = "FinalDest";
        public const string GoodsDesc = "GoodsDesc";
        public const string HdrTableName = "CargoCustomInvoice";
        public const string HSCode = "HSCode";
        public const string InvoiceDate = "InvoiceDate";
        public const string InvoiceId = "InvoiceId";
        public const string InvoiceNo = "InvoiceNo";
        public const string Marks = "Marks";
        public const string ModifyBy = "ModifyBy";
        public const string ModifyDate = "ModifyDate";
        public const string NetAmt = "NetAmt";
        public const string NoOfPkgs = "NoOfPkgs";
        public const string OpType = "OpType";
        public const string OriginId = "OriginId";
        public const string PDischarge = "PDischarge";
        public const string PLoad = "PLoad";
        public const string PreCarriage = "PreCarriage";
        public const string Qty = "Qty";
        public const string Rate = "Rate";
        public const string Remarks = "Remarks";
        public const string Terms = "Terms";
        public const string TotAmt = "TotAmt";
        public const string Unit = "Unit";
        public const string Vessel = "Vessel";
    }

    /// <summary>
    /// Names CargoInvoice and CargoInvoiceDtl. Its column strings are long spelled-out names such
    /// as CountryOfOrigin, PortofLoading and NoandKindofPackages. Capitals differ between similar
    /// names, for example CountryOfOrigin against CountryofDestination, and each string must be
    /// matched exactly as written because C# string equality is case-sensitive.
    /// </summary>
    public static class CargoInvoiceConstants
    {
        public const string Add1 = "Add1";
        public const string Add2 = "Add2";
        public const string AgentID = "AgentID";
        public const string Amount = "Amount";
        /// <summary>
        /// "BookingID" ends in a capital ID, while CargoCustomInvoiceConstants.BookingId ends in
        /// Id. The two are different strings, so the two invoice tables cannot share one
        /// booking-column constant.
        /// </summary>
        public const string BookingID = "BookingID";
        public const string Boxes = "Boxes";
        public const string BranchId = "BranchId";
        public const string City = "City";
        public const string CompanyId = "CompanyId";
        public const string CountryofDestination = "CountryofDestination";
        public const string CountryOfOrigin = "CountryOfOrigin";
        public const string CreatedBy = "CreatedBy";
        public const string CurrencyId = "CurrencyId";
        public const string DtlTableName = "CargoInvoiceDtl";
        public const string FinalDestination = "FinalDestination";
        public const string FinancialYear = "FinancialYear";
        public const string GoodsId = "GoodsId";
        public const string HdrTableName = "CargoInvoice";
        public const string IECode = "IECode";
        public const string InvoiceDate = "InvoiceDate";
        public const string InvoiceId = "InvoiceId";
        public const string InvoiceNo = "InvoiceNo";
        public const string MarksandContainerNo = "MarksandContainerNo";
        public const string MAWBDate = "MAWBDate";
        public const string MAWBNo = "MAWBNo";
        public const string MobileNo = "MobileNo";
        public const string ModifyBy = "ModifyBy";
        public const string ModifyDate = "ModifyDate";
        public const string NetAmt = "NetAmt";
        public const string NoandKindofPackages = "NoandKindofPackages";
        public const string OpType = "OpType";
        public const string PlaceofReceipt = "PlaceofReceipt";
        public const string PortofDischarge = "PortofDischarge";
        public const string PortofLoading = "PortofLoading";
        public const string PreCarriageBy = "PreCarriageBy";
        public const string Rate = "Rate";
        public const string Remarks = "Remarks";
        public const string Slno = "Slno";
        public const string SName = "SName";
        public const string TermsOfDelivery = "TermsOfDelivery";
        public const string Unit = "Unit";
        public const string VesselNo = "VesselNo";
        public const string ZipCode = "ZipCode";
    }

    /// <summary>
    /// Names CargoPackingList and CargoPackingListDtl. It repeats the double-n "FinnancialYear" of
    /// BookingOrderConstatnts, and it keeps BookingBox, BoxNo, Quantity and TotalQty as four
    /// separate columns.
    /// </summary>
    public static class CargoPackingListConstants
    {
        public const string AgentID = "AgentID";
        public const string BookingBox = "BookingBox";
        public const string BookingId = "BookingId";
        public const string BoxNo = "BoxNo";
        public const string BranchId = "BranchId";
        public const string CompanyId = "CompanyId";
        public const string CreatedBy = "CreatedBy";
        public const string DtlTableName = "CargoPackingListDtl";
        public const string FinnancialYear = "FinnancialYear";
        public const string GoodsId = "GoodsId";
        public const string HdrTableName = "CargoPackingList";
        public const string InvoiceId = "InvoiceId";
        public const string ModifyBy = "ModifyBy";
        public const string ModifyDate = "ModifyDate";
        public const string OpType = "OpType";
        public const string PackingListDate = "PackingListDate";
        public const string PackingListId = "PackingListId";
        public const string PackingListNo = "PackingListNo";
        public const string Quantity = "Quantity";
        public const string Remarks = "Remarks";
        public const string Slno = "Slno";
        public const string TotalQty = "TotalQty";
        public const string Unit = "Unit";
    }

    /// <summary>
    /// Follows the same underscored pattern as BranchMasterConstants: CompanyId gives "Company_Id",
    /// CompanyCode gives "Company_Code", and the audit columns give Created_By, Created_Date,
    /// Modify_By and Modify_Date. AreaCode, ZipCode and TINNO hold the same strings as in
    /// BranchMasterConstants, so those columns share names across the two tables.
    /// </summary>
    public static class CompanyMasterConstants
    {
        public const string Active = "Active";
        public const string Address1 = "Address1";
        public const string Address2 = "Address2";
        public const string AreaCode = "Area_Code";
        public const string City = "City";
        public const string Company_MailId = "Company_MailId";
        public const string CompanyCode = "Company_Code";
        public const string CompanyId = "Company_Id";
        public const string CompanyName = "Company_Name";
        public const string ContactPerson = "Contact_Person";
        public const string Country = "Country";
        public const string CreatedBy = "Created_By";
        public const string CreatedDate = "Created_Date";
        public const string CST = "CST";
        public const string EmailId = "EmailId";
        public const string Fax = "Fax";
        public const string Mailpassword = "Mailpassword";
        public const string ModifyBy = "Modify_By";
        public const string ModifyDate = "Modify_Date";
        public const string Optype = "OpType";
        public const string Phone = "Phone";
        public const string PortOfLoad = "PortOfLoad";
        public const string Remarks = "Remarks";
        public const string Smtpport = "Smtpport";
        public const string Smtpserver = "Smtpserver";
        public const string Sslrequired = "Sslrequired";
        public const string State = "State";
        /// <summary>
        /// This table string, like BranchMasterConstants.TableName, cannot be derived from the
        /// class name and must be used exactly as written.
        /// </summary>
        public const string TableName = "TBS_COMPANY_MST";
        public const string TINNO = "TIN_No";
        public const string TNGST = "TNGST";
        public const string Website = "WebSit";
        public const string ZipCode = "Zip_Code";
    }

    /// <summary>
    /// Names the single ComplaintMaillog table. Unlike most classes it declares no OpType member.
    /// Its columns FromMail, ToMail, CC, BCC, Subject, Body and Attachment are plain strings that
    /// match their member names.
    /// </summary>
    public static class ComplaintMaillog
    {
        public const string ActionStatus = "ActionStatus";
        public const string Attachment = "Attachment";
        public const string BCC = "BCC";
        public const string Body = "Body";
        public const string BookingId = "BookingId";
        public const string BranchId = "BranchId";
        public const string CC = "CC";
        public const string CompanyId = "CompanyId";
        public const string CustomerId = "CustomerId";
        public const string FromMail = "FromMail";
        public const string LogId = "LogId";
        public const string Sentby = "Sentby";
        public const string Sentdate = "Sentdate";
        public const string ShipmentType = "ShipmentType";
        public const string Status = "Status";
        public const string Subject = "Subject";
        public const string TableName = "ComplaintMaillog";
        public const string ToMail = "ToMail";
    }

    /// <summary>
    /// Names ContainerMasterConstants' table, ContainerMaster. Its audit columns are spelled
    /// Created_by, Created_on, Modified_by and Modified_on, which differ from the CreatedBy and
    /// CreatedDate strings of most other masters, so a shared helper keyed on those strings would
    /// not find these columns.
    /// </summary>
    public static class ContainerMasterConstants
    {
        public const string Active = "Active";
        public const string ContainerCode = "ContainerCode";
        public const string ContainerId = "ContainerId";
        public const string ContainerName = "ContainerName";
        public const string Created_by = "Created_by";
        public const string Created_on = "Created_on";
        public const string Modified_by = "Modified_by";
        public const string Modified_on = "Modified_on";
        public const string OpType = "OpType";
        public const string TableName = "ContainerMaster";
    }

    /// <summary>
    /// Names two tables, and HdrTableName's value is "Contra", the class's own name. BankId,
    /// LedgerId, Narration, Particulars, PostingDate and TotalAmount hold the same strings as in
    /// AccBillReceipt, so those column names are shared between the two table pairs.
    /// </summary>
    public static class Contra
    {
        public const string Amount = "Amount";
        public const string BankId = "BankId";
        public const string BranchId = "BranchId";
        public const string CompanyId = "CompanyId";
        public const string ContraDate = "ContraDate";
        public const string ContraId = "ContraId";
        public const string ContraNo = "ContraNo";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string DtlTableName = "ContraDtl";
        public const string HdrTableName = "Contra";
        public const string LedgerId = "LedgerId";
        public const string ModifyBy = "ModifyBy";
        public const string ModifyDate = "ModifyDate";
        public const string Narration = "Narration";
        public const string OPtype = "OpType";
        public const string Particulars = "Particulars";
        public const string PostingDate = "PostingDate";
        public const string TotalAmount = "TotalAmount";
    }

    /// <summary>
    /// Names the CountryMaster table. CountryCode and CShortCode are two separate code columns.
    /// Web_Access keeps its underscore, while CustomerMasterConstants.Website does not.
    /// </summary>
    public static class CountryMasterConstats
    {
        public const string Active = "Active";
        public const string CountryCode = "CountryCode";
        public const string CountryId = "CountryId";
        public const string CountryName = "CountryName";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string CShortCode = "CShortCode";
        public const string ModifyBy = "ModifyBy";
        public const string ModifyDate = "ModifyDate";
        public const string OpType = "OpType";
        public const string Remarks = "Remarks";
        public const string TableName = "CountryMaster";
        public const string Web_Access = "Web_Access";
    }

    /// <summary>
    /// Names CourierCargoDebitNote and CourierCargoDebitNoteDtl. The audit values start in lower
    /// case ("createdBy", "createdDate", "modifyBy", "modifyDate"), so "createdBy" == "CreatedBy"
    /// is false in C#, and these names do not match those of classes that use capitals.
    /// </summary>
    public static class CourierCargoDebitNoteConstants
    {
        public const string BillAmt = "BillAmt";
        public const string BillDate = "BillDate";
        public const string BillNo = "BillNo";
        public const string BranchId = "BranchId";
        public const string CompanyId = "CompanyId";
        public const string createdBy = "createdBy";
        public const string createdDate = "createdDate";
        public const string DebitAmt = "DebitAmt";
        public const string DebitDate = "DebitDate";
        public const string DebitDtlId = "DebitDtlId";
        public const string DebitFrom = "DebitFrom";
        public const string DebitId = "DebitId";
        public const string DebitNo = "DebitNo";
        public const string DtlTableName = "CourierCargoDebitNoteDtl";
        public const string Financialyear = "Financialyear";
        public const string HdrTableName = "CourierCargoDebitNote";
        public const string LedgerId = "LedgerId";
        public const string modifyBy = "modifyBy";
        public const string modifyDate = "modifyDate";
        public const string Optype = "OpType";
        public const string PaidAmt = "PaidAmt";
        public const string PurchaseBillId = "PurchaseBillId";
        public const string Reason = "Reason";
        public const string Remarks = "Remarks";
        public const string TotalAmount = "TotalAmount";
    }

    /// <summary>
    /// Uses HeaderTable and DetailTable as member names instead of the Hdr/Dtl pair. HeaderTable's
    /// value equals the class name. BranchID and CompanyID end in a capital ID, unlike the BranchId
    /// and CompanyId of many other classes.
    /// </summary>
    public static class CurrencyDenomination
    {
        public const string BranchID = "BranchID";
        public const string CompanyID = "CompanyID";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string CurrencyDenomId = "CurrencyDenomId";
        public const string CurrencyId = "CurrencyId";
        public const string CurrencyValue = "CurrencyValue";
        public const string Denomination = "Denomination";
        /// <summary>
        /// The detail table adds the whole word "Detail" to the stem, not "Dtl", so a name built as
        /// stem + "Dtl" would not find this table.
        /// </summary>
        public const string DetailTable = "CurrencyDenominationDetail";
        public const string EnteredValue = "EnteredValue";
        public const string HeaderTable = "CurrencyDenomination";
        public const string ModifiedDate = "ModifiedDate";
        public const string ModifiededBy = "ModifiededBy";
        public const string Nos = "Nos";
        public const string OPtype = "OpType";
        public const string Remarks = "Remarks";
        public const string Value = "Value";
        public const string VoucherDate = "VoucherDate";
        public const string VoucherNo = "VoucherNo";
    }

    /// <summary>
    /// Names CurrencyMaster and CurrencyMasterDtl through TableName and TableNameDtl. Its
    /// Denomination column string equals CurrencyDenomination.Denomination. CurrencyId matches
    /// CurrencyPriceMst.CurrencyId but not CurrencyTransferConstants.CurrencyID.
    /// </summary>
    public static class CurrencyMasterConstants
    {
        public const string Active = "Active";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string Currency = "Currency";
        public const string CurrencyCode = "CurrencyCode";
        public const string CurrencyId = "CurrencyId";
        public const string Denomination = "Denomination";
        public const string OpType = "OpType";
        public const string Symbol = "Symbol";
        public const string TableName = "CurrencyMaster";
        public const string TableNameDtl = "CurrencyMasterDtl";
    }

    /// <summary>
    /// Names the CurrencyPriceMst table through HdrTableName only; it has no second table name. It
    /// declares no OpType and no audit columns, and its columns are limited to ids plus BuyingRate
    /// and SellingRate.
    /// </summary>
    public static class CurrencyPriceMst
    {
        public const string BranchId = "BranchId";
        public const string BuyingRate = "BuyingRate";
        public const string CompanyId = "CompanyId";
        public const string CPriceId = "CPriceId";
        public const string CurrencyId = "CurrencyId";
        public const string HdrTableName = "CurrencyPriceMst";
        public const string SellingRate = "SellingRate";
    }

    /// <summary>
    /// Names CurrencyTransfer and CurrencyTransferDtl. There is no single branch column:
    /// FromBranchID and ToBranchID are two strings, both ending in capital ID. CurrencyID also ends
    /// in capital ID, unlike CurrencyMasterConstants.CurrencyId.
    /// </summary>
    public static class CurrencyTransferConstants
    {
        public const string CompanyId = "CompanyId";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string CurrencyID = "CurrencyID";
        public const string DtlTableName = "CurrencyTransferDtl";
        public const string FinancialYear = "FinancialYear";
        public const string FromBranchID = "FromBranchID";
        public const string HdrTableName = "CurrencyTransfer";
        public const string ModifyBy = "ModifyBy";
        public const string ModifyDate = "ModifyDate";
        public const string NetAmt = "NetAmt";
        public const string OpType = "OpType";
        public const string Rate = "Rate";
        public const string Remarks = "Remarks";
        public const string ToBranchID = "ToBranchID";
        public const string TotalAmt = "TotalAmt";
        public const string TransferDate = "TransferDate";
        public const string TransferID = "TransferID";
        public const string TransferNO = "TransferNO";
        public const string TransferQty = "TransferQty";
    }

    /// <summary>
    /// Names CustomerMaster through TableName and a second table through TableNameWebSE. Several
    /// values come in related but distinct pairs: Country and CountryId, State and StateId,
    /// SalesExcutiveId and SalesPersonId. Writing one member of a pair never fills the other.
    /// Finacial_Year keeps its underscore, as in BranchMasterConstants.
    /// </summary>
    public static class CustomerMasterConstants
    {
        public const string AccBranch = "AccBranch";
        public const string AccNo = "AccNo";
        public const string Active = "Active";
        public const string Address1 = "Address1";
        public const string Address2 = "Address2";
        public const string Address3 = "Address3";
        public const string AreaCode = "AreaCode";
        public const string BranchID = "BranchID";
        public const string City = "City";
        public const string CompanyId = "CompanyId";
        public const string ContactPerson = "ContactPerson";
        public const string Country = "Country";
        public const string CountryId = "CountryId";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string CreditDays = "CreditDays";
        public const string CST = "CST";
        public const string CustomerCode = "CustomerCode";
        public const string CustomerId = "CustomerId";
        public const string CustomerName = "CustomerName";
        public const string EmailId = "EmailId";
        public const string ExpiryDate = "ExpiryDate";
        public const string Fax = "Fax";
        public const string Finacial_Year = "Finacial_Year";
        public const string Group_Id = "Group_Id";
        public const string GSTNo = "GSTNo";
        public const string IDCardNo = "IDCardNo";
        public const string IDCardType = "IDCardType";
        public const string IFSCCode = "IFSCCode";
        public const string Inv_Value = "Inv_Value";
        public const string IssueDate = "IssueDate";
        public const string MICRCode = "MICRCode";
        public const string ModifyBy = "ModifyBy";
        public const string ModifyDate = "ModifyDate";
        public const string OpeningBal = "OpeningBal";
        public const string OpeningDate = "OpeningDate";
        public const string Optype = "OpType";
        public const string PANNo = "PANNo";
        public const string PartyType = "PartyType";
        public const string PayMode = "PayMode";
        public const string Phone = "Phone";
        public const string SalesExcutiveId = "SalesExcutiveId";
        public const string SalesPersonId = "SalesPersonId";
        public const string State = "State";
        public const string StateId = "StateId";
        public const string STNo = "STNo";
        public const string SwiftCode = "SwiftCode";
        public const string TableName = "CustomerMaster";
        /// <summary>
        /// A second table name for this class. Its value is TableName's string with "WebSE"
        /// appended, and each of the two is its own literal.
        /// </summary>
        public const string TableNameWebSE = "CustomerMasterWebSE";
        public const string TINNO = "TINNO";
        public const string Valid = "Valid";
        public const string Walkin = "Walkin";
        public const string Website = "Website";
        public const string ZipCode = "ZipCode";
    }

    /// <summary>
    /// Names CustomerPriceMaster and CustomerPriceMasterDtl through TableNameHdr and TableNameDtl,
    /// a third naming pattern for header and detail tables. Minweight and Maxweight have a
    /// lowercase w. Soucing here and ShipperPriceHeader.Sourcing are different strings.
    /// </summary>
    public static class CustomerPriceMasterConstants
    {
        public const string CBM = "CBM";
        public const string ClrRate = "ClrRate";
        public const string CountryId = "CountryId";
        public const string CreatedBy = "CreatedBy";
        public const string CustomerId = "CustomerId";
        public const string CustomerPrice = "CustomerPrice";
        public const string Duty = "Duty";
        public const string FinancialYear = "FinancialYear";
        public const string IsNetRate = "IsNetRate";
        public const string Maxweight = "Maxweight";
        public const string Minweight = "Minweight";
        public const string ModifiedBy = "ModifiedBy";
        public const string ModifiedDate = "ModifiedDate";
        public const string Optype = "OpType";
        public const string Package = "Package";
        public const string Profit = "Profit";
        public const string QuoteDate = "QuoteDate";
        public const string QuotedtlId = "QuotedtlId";
        public const string QuoteId = "QuoteId";
        public const string QuoteNo = "QuoteNo";
        public const string Rate = "Rate";
        public const string Remarks = "Remarks";
        public const string ShipperId = "ShipperId";
        public const string ShipperLiner = "ShipperLiner";
        public const string Soucing = "Soucing";
        public const string TableNameDtl = "CustomerPriceMasterDtl";
        public const string TableNameHdr = "CustomerPriceMaster";
        public const string ZoneId = "ZoneId";
    }

    /// <summary>
    /// Names the FollowUpsMaster table. Like several masters, it pairs a Code, an Id and a Name
    /// column with Active, the audit columns and OpType. Those shared strings are identical across
    /// such classes, so generic master-editing code can read them under one name.
    /// </summary>
    public static class FollowUpsMasterConstants
    {
        public const string Active = "Active";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string FollowUpCode = "FollowUpCode";
        public const string FollowUpId = "FollowUpId";
        public const string FollowUpName = "FollowUpName";
        public const string ModifyBy = "ModifyBy";
        public const string ModifyDate = "ModifyDate";
        public const string OpType = "OpType";
        public const string TableName = "FollowUpsMaster";
    }

    /// <summary>
    /// Names the single table whose string is the full class name, "ForexAgentClass", suffix
    /// included. AgentID ends in a capital ID, while MoneyTransferSenderBooking.AgentId ends in Id.
    /// </summary>
    public static class ForexAgentClass
    {
        public const string Active = "Active";
        public const string Address = "Address";
        public const string AgentCode = "AgentCode";
        public const string AgentID = "AgentID";
        public const string AgentName = "AgentName";
        public const string AgentType = "AgentType";
        public const string City = "City";
        public const string ContactNo = "ContactNo";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string Financialyear = "Financialyear";
        public const string ModifiedBy = "ModifiedBy";
        public const string ModifiedDate = "ModifiedDate";
        public const string OpType = "OpType";
        public const string PinCode = "PinCode";
        public const string State = "State";
        public const string TableName = "ForexAgentClass";
    }

    /// <summary>
    /// Names FuelChargeMaster and FuelChargeMasterDtl. The charge column string is exactly
    /// "FualCharge". FromDate and ToDate are separate columns.
    /// </summary>
    public static class FuelChargeMasterConstants
    {
        public const string CreatedBy = "CreatedBy";
        public const string Createdon = "Createdon";
        public const string DtlTableName = "FuelChargeMasterDtl";
        public const string FromDate = "FromDate";
        public const string FualCharge = "FualCharge";
        public const string HdrTableName = "FuelChargeMaster";
        public const string ModifiedBy = "ModifiedBy";
        public const string ModifiedOn = "ModifiedOn";
        public const string Optype = "OpType";
        public const string QuoteDate = "QuoteDate";
        /// <summary>
        /// QuoteDetailId spells the middle word out, while CustomerPriceMasterConstants.QuotedtlId
        /// and ShipperPriceDetail.QuotedtlId use dtl. The strings differ.
        /// </summary>
        public const string QuoteDetailId = "QuoteDetailId";
        public const string QuoteId = "QuoteId";
        public const string QuoteNo = "QuoteNo";
        public const string Remarks = "Remarks";
        public const string ShipperLinerId = "ShipperLinerId";
        public const string ToDate = "ToDate";
    }

    /// <summary>
    /// Names GenerateBNumber and GenerateBNumberDtl. BagDtlID holds the same string as
    /// BookingOrderConstatnts.BagDtlID and Cargo_BookingOrderConstatnts.BagDtlID. BookDtlID differs
    /// in case from Cargo_BookingOrderConstatnts.BookDtlId.
    /// </summary>
    public static class GenerateBNumberConstants
    {
        public const string BagDate = "BagDate";
        public const string BagDtlID = "BagDtlID";
        public const string BagNo = "BagNo";
        public const string BagNoID = "BagNoID";
        public const string BookDtlID = "BookDtlID";
        public const string BookOrderId = "BookOrderId";
        public const string BranchID = "BranchID";
        public const string CompanyID = "CompanyID";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedOn = "CreatedOn";
        public const string DtlTableName = "GenerateBNumberDtl";
        public const string FinancialYear = "FinancialYear";
        public const string HdrTableName = "GenerateBNumber";
        public const string ModifiedBy = "ModifiedBy";
        public const string ModifiedOn = "ModifiedOn";
        public const string Optype = "OpType";
        public const string ShipperID = "ShipperID";
        public const string ShipType = "ShipType";
    }

    /// <summary>
    /// Names the GoodsMaster table, whose class name is the same as its table string.
    /// </summary>
    public static class GoodsMaster
    {
        public const string Active = "Active";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        /// <summary>
        /// The id column string is "GoodseId". BookOrderGoodConstant.GoodId and
        /// CargoInvoiceConstants.GoodsId are two more, different strings, so these three constants
        /// are not interchangeable.
        /// </summary>
        public const string GoodseId = "GoodseId";
        public const string GoodsName = "GoodsName";
        public const string HSCode = "HSCode";
        public const string ModifiedBy = "ModifiedBy";
        public const string ModifiedDate = "ModifiedDate";
        public const string Not_Applicable = "Not_Applicable";
        public const string OpType = "OpType";
        public const string Price = "Price";
        public const string TableName = "GoodsMaster";
    }

    /// <summary>
    /// Names Invoice, InvoiceDtl, InvoiceDtl_Carton and InvoiceDtl_Ship. The column list matches
    /// CargoCustomInvoiceConstants string for string, apart from Amount1 here and TotAmt there.
    /// Code that reads both families can share the column constants but not the table names.
    /// </summary>
    public static class InvoiceConstants
    {
        public const string Amount = "Amount";
        /// <summary>
        /// Amount and Amount1 are two separate columns. A value written under one is not visible
        /// under the other.
        /// </summary>
        public const string Amount1 = "Amount1";
        public const string BookingId = "BookingId";
        public const string BoxNo = "BoxNo";
        public const string BranchId = "BranchId";
        public const string CHeight = "CHeight";
        public const string CLength = "CLength";
        public const string CompanyId = "CompanyId";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string CubicWeight = "CubicWeight";
        public const string CurrencyId = "CurrencyId";
        public const string CustomVal = "CustomVal";
        public const string CWeight = "CWeight";
        public const string CWidth = "CWidth";
        public const string DestId = "DestId";
        public const string DtlTableName = "InvoiceDtl";
        public const string DtlTableName_Carton = "InvoiceDtl_Carton";
        public const string DtlTableName_Ship = "InvoiceDtl_Ship";
        public const string FinalDest = "FinalDest";
        public const string GoodsDesc = "GoodsDesc";
        public const string HdrTableName = "Invoice";
        public const string HSCode = "HSCode";
        public const string InvoiceDate = "InvoiceDate";
        public const string InvoiceId = "InvoiceId";
        public const string InvoiceNo = "InvoiceNo";
        public const string Marks = "Marks";
        public const string ModifyBy = "ModifyBy";
        public const string ModifyDate = "ModifyDate";
        public const string NetAmt = "NetAmt";
        public const string NoOfPkgs = "NoOfPkgs";
        public const string OpType = "OpType";
        public const string OriginId = "OriginId";
        public const string PDischarge = "PDischarge";
        public const string PLoad = "PLoad";
        public const string PreCarriage = "PreCarriage";
        public const string Qty = "Qty";
        public const string Rate = "Rate";
        public const string Remarks = "Remarks";
        public const string Terms = "Terms";
        public const string Unit = "Unit";
        public const string Vessel = "Vessel";
    }

    /// <summary>
    /// Names the MoneyTransferBankMaster table. BankID ends in a capital ID, while
    /// AccBillReceipt.BankId ends in Id. Financialyear keeps the lowercase y.
    /// </summary>
    public static class MoneyTransferBankMaster
    {
        public const string Active = "Active";
        public const string Address = "Address";
        public const string BankCode = "BankCode";
        public const string BankID = "BankID";
        public const string BankName = "BankName";
        public const string Branch = "Branch";
        public const string City = "City";
        public const string ContactNo = "ContactNo";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string Financialyear = "Financialyear";
        public const string IFSCCode = "IFSCCode";
        public const string ModifiedBy = "ModifiedBy";
        public const string ModifiedDate = "ModifiedDate";
        public const string OpType = "OpType";
        public const string TableName = "MoneyTransferBankMaster";
    }

    /// <summary>
    /// Names two tables whose strings differ by a trailing s, TableName and TableNames. The columns
    /// ReceiptId and ReceiptIds follow the same pattern, and CCompanyID and CompanyID are likewise
    /// two distinct columns.
    /// </summary>
    public static class MoneyTransferBankReceipt
    {
        public const string AlreadyReceived = "AlreadyReceived";
        public const string AmountReceived = "AmountReceived";
        public const string Balance = "Balance";
        public const string BankID = "BankID";
        public const string BranchID = "BranchID";
        public const string CCompanyID = "CCompanyID";
        public const string CompanyID = "CompanyID";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string ModifiedBy = "ModifiedBy";
        public const string ModifiedDate = "ModifiedDate";
        public const string OpType = "OpType";
        public const string PaymentId = "PaymentId";
        public const string ReceiptDate = "ReceiptDate";
        public const string ReceiptDetailId = "ReceiptDetailId";
        public const string ReceiptId = "ReceiptId";
        /// <summary>
        /// "ReceiptIds" differs from "ReceiptId" by one trailing letter, so a typo here lands on
        /// the other existing column, not on an unknown one.
        /// </summary>
        public const string ReceiptIds = "ReceiptIds";
        public const string ReceiptNo = "ReceiptNo";
        public const string TableName = "MoneyTransferBankReceipt";
        /// <summary>
        /// "MoneyTransferBankReceipts" is TableName's string plus "s". A Tables lookup that drops
        /// the s reaches the other table.
        /// </summary>
        public const string TableNames = "MoneyTransferBankReceipts";
        public const string TransactionRefDate = "TransactionRefDate";
        public const string TransactionRefNo = "TransactionRefNo";
    }

    /// <summary>
    /// Names the single MoneyTransferCustomerPayment table. SourceCompanyID is this table's column
    /// string, and it is not equal to MoneyTransferSourceCompanyMaster.CompanyID. SecretCode holds
    /// the same string as in MoneyTransferSenderBooking.
    /// </summary>
    public static class MoneyTransferCustomerPayment
    {
        public const string Address = "Address";
        public const string AmountPaid = "AmountPaid";
        public const string AmttobePaid = "AmttobePaid";
        public const string Bank = "Bank";
        public const string BranchID = "BranchID";
        public const string City = "City";
        public const string CompanyID = "CompanyID";
        public const string ContactNo = "ContactNo";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string CustomerId = "CustomerId";
        public const string CustomerName = "CustomerName";
        public const string Financialyear = "Financialyear";
        public const string IDCardNo = "IDCardNo";
        public const string IDCardType = "IDCardType";
        public const string ModifiedBy = "ModifiedBy";
        public const string ModifiedDate = "ModifiedDate";
        public const string OpType = "OpType";
        public const string OtherInfo = "OtherInfo";
        public const string PaymentDate = "PaymentDate";
        public const string PaymentID = "PaymentID";
        public const string PaymentNo = "PaymentNo";
        public const string PayMode = "PayMode";
        public const string Received = "Received";
        public const string SecretCode = "SecretCode";
        public const string SourceCompanyID = "SourceCompanyID";
        public const string TableName = "MoneyTransferCustomerPayment";
        public const string TotalReceived = "TotalReceived";
    }

    /// <summary>
    /// Names the single MoneyTransferSenderBooking table. Columns with a B prefix (BName, BAddress,
    /// BAccNo, BIDProofNo) are separate strings from the unprefixed CustomerId and CompanyId. The
    /// Optype member holds "OpType".
    /// </summary>
    public static class MoneyTransferSenderBooking
    {
        public const string AgentId = "AgentId";
        public const string BAccBranch = "BAccBranch";
        public const string BAccNo = "BAccNo";
        public const string BAddress = "BAddress";
        public const string BCity = "BCity";
        public const string BContactNo = "BContactNo";
        public const string BCountryId = "BCountryId";
        public const string BIDProofNo = "BIDProofNo";
        public const string BIDProofType = "BIDProofType";
        public const string BName = "BName";
        public const string BookedAmt = "BookedAmt";
        public const string BranchId = "BranchId";
        public const string CompanyId = "CompanyId";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string CustomerId = "CustomerId";
        public const string Financialyear = "Financialyear";
        public const string ModifiedBy = "ModifiedBy";
        public const string ModifiedDate = "ModifiedDate";
        public const string Optype = "OpType";
        public const string SecretCode = "SecretCode";
        public const string ServiceAmt = "ServiceAmt";
        public const string TableName = "MoneyTransferSenderBooking";
        public const string TotalAmt = "TotalAmt";
        public const string TransferDate = "TransferDate";
        public const string TransferId = "TransferId";
        public const string TransferNo = "TransferNo";
    }

    /// <summary>
    /// Names the MoneyTransferSourceCompanyMaster table. It follows the Code/Id/Name master pattern
    /// with CompanyCode, CompanyID and CompanyName, which are unrelated to CompanyMasterConstants'
    /// underscored Company_Code and Company_Id.
    /// </summary>
    public static class MoneyTransferSourceCompanyMaster
    {
        public const string Active = "Active";
        public const string Address = "Address";
        public const string City = "City";
        public const string CompanyCode = "CompanyCode";
        public const string CompanyID = "CompanyID";
        public const string CompanyName = "CompanyName";
        public const string ContactNo = "ContactNo";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string Financialyear = "Financialyear";
        public const string ModifiedBy = "ModifiedBy";
        public const string ModifiedDate = "ModifiedDate";
        public const string OpType = "OpType";
        public const string TableName = "MoneyTransferSourceCompanyMaster";
    }

    /// <summary>
    /// The two words declared for OpType columns. Compared with ==, only the exact strings match,
    /// so "new", "NEW" or "New " with a trailing space match neither constant.
    /// </summary>
    public static class OpTypeConstants
    {
        /// <summary>
        /// "Delete" is one of only two OpType words declared. Any other value in an OpType column
        /// equals neither member.
        /// </summary>
        public const string Delete = "Delete";
        /// <summary>
        /// "New" is the second OpType word. It is written with a capital N, and the lowercase C#
        /// keyword new has no bearing on the string.
        /// </summary>
        public const string New = "New";
    }

    /// <summary>
    /// Holds only column names and declares no table-name constant. MilesFrom and MilesTo are a
    /// pair of columns, and NoOfBox matches Cargo_BookingOrderConstatnts.NoOfBox. ModifiedBy is
    /// paired with ModifyDate, not ModifiedDate, so both strings must be taken as written.
    /// </summary>
    public static class PickupCharges
    {
        public const string BranchId = "BranchId";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string MilesFrom = "MilesFrom";
        public const string MilesTo = "MilesTo";
        public const string ModifiedBy = "ModifiedBy";
        public const string ModifyDate = "ModifyDate";
        public const string NoOfBox = "NoOfBox";
        public const string OpType = "OpType";
        public const string PickupId = "PickupId";
        public const string Rate = "Rate";
    }

    /// <summary>
    /// Names PurchaseBill and PurchaseBillDtl. Four prefixes, Air, Clr, Del and Scn, each combine
    /// with five suffixes, OthChg, Rate, SplitAmt, TaxAmt and TaxPer, giving twenty columns.
    /// Several near-twins are separate strings: CommercialCharge and CommercialChrg, SecurityCharge
    /// and SecurityChrg, DisAmt and DiscAmt, RemoteAreaCharge and RemoteCharge. Writing one of them
    /// never fills its twin.
    /// </summary>
    public static class PurchaseBillConstants
    {
        public const string AddcorrectCharge = "AddcorrectCharge";
        public const string AddCorrectDetail = "AddCorrectDetail";
        public const string AirOthChg = "AirOthChg";
        public const string AirRate = "AirRate";
        public const string AirSplitAmt = "AirSplitAmt";
        public const string AirTaxAmt = "AirTaxAmt";
        public const string AirTaxPer = "AirTaxPer";
        public const string Amount = "Amount";
        public const string AwbNo = "AwbNo";
        public const string BillPeriod = "BillPeriod";
        public const string BookOrderId = "BookOrderId";
        public const string BranchId = "BranchId";
        public const string Clearing = "Clearing";
        public const string ClrOthChg = "ClrOthChg";
        public const string ClrRate = "ClrRate";
        public const string ClrSplitAmt = "ClrSplitAmt";
        public const string ClrTaxAmt = "ClrTaxAmt";
        public const string ClrTaxPer = "ClrTaxPer";
        public const string CommercialCharge = "CommercialCharge";
        /// <summary>
        /// "CommercialChrg" and CommercialCharge are two distinct columns in this list, and each
        /// has to be read through its own member.
        /// </summary>
        public const string CommercialChrg = "CommercialChrg";
        public const string CompanyId = "CompanyId";
        public const string CorrectionChrg = "CorrectionChrg";
        public const string CountryId = "CountryId";
        public const string createdBy = "createdBy";
        public const string createdDate = "createdDate";
        public const string DelOthChg = "DelOthChg";
        public const string DelRate = "DelRate";
        public const string DelSplitAmt = "DelSplitAmt";
        public const string DelTaxAmt = "DelTaxAmt";
        /// <summary>
        /// An example of the prefix-suffix rule: "Del" + "TaxPer" gives "DelTaxPer", exactly this
        /// member's value. Concatenating const strings is itself constant in C#, so names built
        /// that way equal the members.
        /// </summary>
        public const string DelTaxPer = "DelTaxPer";
        public const string DisAmt = "DisAmt";
        public const string DiscAmt = "DiscAmt";
        public const string discPer = "discPer";
        public const string DocType = "DocType";
        public const string Documentation = "Documentation";
        public const string DomesticAmt = "DomesticAmt";
        public const string DomesticPer = "DomesticPer";
        public const string DtlDate = "DtlDate";
        public const string DtlTableName = "PurchaseBillDtl";
        public const string ESSAmt = "ESSAmt";
        public const string ESSCharge = "ESSCharge";
        public const string ExtraCharges = "ExtraCharges";
        public const string Financialyear = "Financialyear";
        public const string Fper = "Fper";
        public const string FromDate = "FromDate";
        public const string FualAmt = "FualAmt";
        public const string Fualper = "Fualper";
        public const string Gross = "Gross";
        public const string HdrTableName = "PurchaseBill";
        public const string InvoiceID = "InvoiceID";
        public const string ManifestId = "ManifestId";
        public const string modifyBy = "modifyBy";
        public const string modifyDate = "modifyDate";
        public const string NetAmt = "NetAmt";
        public const string netExtraCharges = "netExtraCharges";
        public const string NonStandard = "NonStandard";
        public const string Noofpkg = "Noofpkg";
        public const string OPtype = "OpType";
        public const string OtherCharges = "OtherCharges";
        public const string OversizeCharge = "OversizeCharge";
        public const string OverWtChg = "OverWtChg";
        public const string PODate = "PODate";
        public const string Poid = "Poid";
        public const string PONo = "PONo";
        public const string PurchaseDtlId = "PurchaseDtlId";
        public const string PurchaseId = "PurchaseId";
        public const string PurchaseInvDate = "PurchaseInvDate";
        public const string PurchaseInvNo = "PurchaseInvNo";
        public const string Rate = "Rate";
        public const string Remarks = "Remarks";
        public const string RemoteAreaCharge = "RemoteAreaCharge";
        public const string RemoteCharge = "RemoteCharge";
        public const string ScnOthChg = "ScnOthChg";
        public const string ScnRate = "ScnRate";
        public const string ScnSplitAmt = "ScnSplitAmt";
        public const string ScnTaxAmt = "ScnTaxAmt";
        public const string ScnTaxPer = "ScnTaxPer";
        public const string SecurityCharge = "SecurityCharge";
        public const string SecurityChrg = "SecurityChrg";
        public const string ShipperId = "ShipperId";
        public const string Source = "Source";
        public const string STaxAmt = "STaxAmt";
        public const string STaxPer = "STaxPer";
        public const string ToDate = "ToDate";
        public const string TotActWt = "TotActWt";
        public const string TotOverWtAmt = "TotOverWtAmt";
        public const string Transport = "Transport";
        public const string Weight = "Weight";
        public const string ZoneId = "ZoneId";
    }

    /// <summary>
    /// Names PurchaseBill_Cargo and PurchaseBill_CargoDtl. It applies the same five suffixes to
    /// three prefixes, Clr, SL and Wh, and only the Clr group shares strings with
    /// PurchaseBillConstants. Disc, DiscAmt, DiscPer and TotalDisc are four separate columns.
    /// </summary>
    public static class PurchaseBillConstants_Cargo
    {
        public const string BookOrderId = "BookOrderId";
        public const string BranchId = "BranchId";
        public const string ClrOthChg = "ClrOthChg";
        public const string ClrRate = "ClrRate";
        public const string ClrSplitAmt = "ClrSplitAmt";
        public const string ClrTaxAmt = "ClrTaxAmt";
        public const string ClrTaxPer = "ClrTaxPer";
        public const string CompanyId = "CompanyId";
        public const string ContainerId = "ContainerId";
        public const string CountryId = "CountryId";
        public const string createdBy = "createdBy";
        public const string createdDate = "createdDate";
        public const string Disc = "Disc";
        public const string DiscAmt = "DiscAmt";
        /// <summary>
        /// "DiscPer" starts with a capital D, while PurchaseBillConstants.discPer and
        /// SalesBillConstants.discPer hold "discPer". Under C#'s case-sensitive equality these are
        /// different strings.
        /// </summary>
        public const string DiscPer = "DiscPer";
        public const string DtlTableName = "PurchaseBill_CargoDtl";
        public const string Duty = "Duty";
        public const string EstimatedDate = "EstimatedDate";
        public const string Financialyear = "Financialyear";
        public const string HdrTableName = "PurchaseBill_Cargo";
        public const string ManifestId = "ManifestId";
        public const string modifyBy = "modifyBy";
        public const string modifyDate = "modifyDate";
        public const string NetAmt = "NetAmt";
        public const string OpType = "OpType";
        public const string OtherChrg = "OtherChrg";
        public const string PayableAmt = "PayableAmt";
        public const string PODate = "PODate";
        public const string PONo = "PONo";
        public const string PurchaseId = "PurchaseId";
        public const string PurchaseInvDate = "PurchaseInvDate";
        public const string PurchaseInvNo = "PurchaseInvNo";
        public const string Remarks = "Remarks";
        public const string ShipmentDate = "ShipmentDate";
        public const string ShipMode = "ShipMode";
        public const string ShipperId = "ShipperId";
        public const string SLOthChg = "SLOthChg";
        public const string SLRate = "SLRate";
        public const string SLSplitAmt = "SLSplitAmt";
        public const string SLTaxAmt = "SLTaxAmt";
        public const string SLTaxPer = "SLTaxPer";
        public const string TotalAmount = "TotalAmount";
        public const string TotalDisc = "TotalDisc";
        public const string TotalDuty = "TotalDuty";
        public const string TotalOtherChrg = "TotalOtherChrg";
        public const string TotalPayable = "TotalPayable";
        public const string VATAmt = "VATAmt";
        public const string VATPer = "VATPer";
        public const string WhOthChg = "WhOthChg";
        public const string WhRate = "WhRate";
        public const string WhSplitAmt = "WhSplitAmt";
        public const string WhTaxAmt = "WhTaxAmt";
        public const string WhTaxPer = "WhTaxPer";
    }

    /// <summary>
    /// Names Purchase and PurchaseDtl. Most column strings carry a DTL or HDR prefix as part of the
    /// value, for example "HDRPoDate", so the prefix appears in the column name itself. The tables
    /// are still chosen only by HdrTableName and DtlTableName. OpType and OpeningStock are the two
    /// columns without a prefix.
    /// </summary>
    public static class PurchaseConstants
    {
        public const string DTLBuyingAmount = "DTLBuyingAmount";
        public const string DTLBuyingRate = "DTLBuyingRate";
        public const string DTLContactNo = "DTLContactNo";
        public const string DTLCurrencyId = "DTLCurrencyId";
        public const string DTLFromCustomer = "DTLFromCustomer";
        public const string DTLFromCustomerID = "DTLFromCustomerID";
        public const string DTLIDProof = "DTLIDProof";
        public const string DTLPurchasedValue = "DTLPurchasedValue";
        public const string DTLSourceFrom = "DTLSourceFrom";
        public const string DtlTableName = "PurchaseDtl";
        public const string DTLThroughBank = "DTLThroughBank";
        public const string HDRBranchId = "HDRBranchId";
        public const string HDRCompanyID = "HDRCompanyID";
        public const string HDRCreatedBy = "HDRCreatedBy";
        public const string HDRFinancialYear = "HDRFinancialYear";
        public const string HDRModifiedBy = "HDRModifiedBy";
        public const string HDRModifiedDate = "HDRModifiedDate";
        public const string HDRPoDate = "HDRPoDate";
        public const string HDRPoid = "HDRPoid";
        public const string HDRPoNO = "HDRPoNO";
        public const string HdrTableName = "Purchase";
        public const string OpeningStock = "OpeningStock";
        public const string OpType = "OpType";
    }

    /// <summary>
    /// Names the ReferralSourceMaster table. It follows the Code/Id/Name master pattern, and its
    /// audit columns hold the same ModifyBy and ModifyDate strings as FollowUpsMasterConstants.
    /// </summary>
    public static class ReferralSourceMasterConstants
    {
        public const string Active = "Active";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string ModifyBy = "ModifyBy";
        public const string ModifyDate = "ModifyDate";
        public const string OpType = "OpType";
        public const string ReferralSourceCode = "ReferralSourceCode";
        public const string ReferralSourceId = "ReferralSourceId";
        public const string ReferralSourceName = "ReferralSourceName";
        public const string TableName = "ReferralSourceMaster";
    }

    /// <summary>
    /// Names SalesBill and SalesBillDtl. It shares many strings with PurchaseBillConstants (Fper,
    /// Fualper, FualAmt, ESSAmt, Gross, NetAmt) but also has names of its own. Commercial and
    /// CommercialCharge, Correction, Security and SecurityCharge, and OverWeightAmt and
    /// OverWeightCharge are distinct pairs. CurrencyID ends in a capital ID.
    /// </summary>
    public static class SalesBillConstants
    {
        public const string AddcorrectCharge = "AddcorrectCharge";
        public const string AddCorrectDetail = "AddCorrectDetail";
        public const string Amount = "Amount";
        public const string AwbNo = "AwbNo";
        public const string BillPeriod = "BillPeriod";
        public const string BookOrderId = "BookOrderId";
        public const string BranchId = "BranchId";
        public const string Commercial = "Commercial";
        public const string CommercialCharge = "CommercialCharge";
        public const string CompanyId = "CompanyId";
        public const string Correction = "Correction";
        public const string CountryId = "CountryId";
        public const string createdBy = "createdBy";
        public const string CurrencyID = "CurrencyID";
        public const string CustomerId = "CustomerId";
        public const string DiscAmt = "DiscAmt";
        public const string discPer = "discPer";
        public const string DocType = "DocType";
        public const string DomesticAmt = "DomesticAmt";
        public const string DomesticPer = "DomesticPer";
        public const string DtlDate = "DtlDate";
        public const string DtlTableName = "SalesBillDtl";
        public const string ESSAmt = "ESSAmt";
        public const string ESSCharge = "ESSCharge";
        public const string ExtraCharges = "ExtraCharges";
        public const string Financialyear = "Financialyear";
        public const string Fper = "Fper";
        public const string FromDate = "FromDate";
        public const string FualAmt = "FualAmt";
        public const string Fualper = "Fualper";
        public const string Gross = "Gross";
        public const string HdrTableName = "SalesBill";
        public const string modifyBy = "modifyBy";
        public const string modifyDate = "modifyDate";
        public const string NetAmt = "NetAmt";
        public const string netExtraCharges = "netExtraCharges";
        public const string NonStandard = "NonStandard";
        public const string Noofpkg = "Noofpkg";
        public const string OPtype = "OpType";
        public const string OversizeCharge = "OversizeCharge";
        public const string OverWeightAmt = "OverWeightAmt";
        public const string OverWeightCharge = "OverWeightCharge";
        public const string PickupCharges = "PickupCharges";
        public const string Remarks = "Remarks";
        public const string RemoteAreaCharge = "RemoteAreaCharge";
        public const string RemoteCharge = "RemoteCharge";
        public const string SalesBillDate = "SalesBillDate";
        public const string SalesBillDtlId = "SalesBillDtlId";
        public const string SalesBillId = "SalesBillId";
        public const string SalesBillNo = "SalesBillNo";
        public const string Security = "Security";
        public const string SecurityCharge = "SecurityCharge";
        public const string ShipperId = "ShipperId";
        public const string Source = "Source";
        public const string STaxAmt = "STaxAmt";
        public const string STaxPer = "STaxPer";
        public const string ToDate = "ToDate";
        public const string Weight = "Weight";
    }

    /// <summary>
    /// Names the SalesExecutive table. Its column strings use the spelling SalesExcutiveId,
    /// SalesExcutiveCode and SalesExcutiveName. The id string therefore equals
    /// CustomerMasterConstants.SalesExcutiveId and BookingOrderConstatnts.SalesExcutiveId, but the
    /// table string uses a different spelling.
    /// </summary>
    public static class SalesExecutiveConstants
    {
        public const string Active = "Active";
        public const string ContactNo = "ContactNo";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string ModifyBy = "ModifyBy";
        public const string ModifyDate = "ModifyDate";
        public const string OpType = "OpType";
        public const string SalesExcutiveCode = "SalesExcutiveCode";
        public const string SalesExcutiveId = "SalesExcutiveId";
        public const string SalesExcutiveName = "SalesExcutiveName";
        public const string TableName = "SalesExecutive";
    }

    /// <summary>
    /// Names Sell and SellDtl. It mirrors PurchaseConstants' DTL- and HDR-prefixed strings, adds
    /// DTLSellingAmount and DTLSellingRate, and still keeps DTLBuyingRate. The HDR columns share
    /// their strings with PurchaseConstants, so the two classes differ only in table names and in
    /// the few detail columns listed here.
    /// </summary>
    public static class SellConstants
    {
        public const string DTLBuyingRate = "DTLBuyingRate";
        public const string DTLContactNo = "DTLContactNo";
        public const string DTLCurrencyId = "DTLCurrencyId";
        public const string DTLFromCustomer = "DTLFromCustomer";
        public const string DTLFromCustomerID = "DTLFromCustomerID";
        public const string DTLIDProof = "DTLIDProof";
        public const string DTLPurchasedValue = "DTLPurchasedValue";
        public const string DTLSellingAmount = "DTLSellingAmount";
        public const string DTLSellingRate = "DTLSellingRate";
        public const string DTLSourceFrom = "DTLSourceFrom";
        public const string DtlTableName = "SellDtl";
        public const string DTLThroughBank = "DTLThroughBank";
        public const string HDRBranchId = "HDRBranchId";
        public const string HDRCompanyID = "HDRCompanyID";
        public const string HDRCreatedBy = "HDRCreatedBy";
        public const string HDRFinancialYear = "HDRFinancialYear";
        public const string HDRModifiedBy = "HDRModifiedBy";
        public const string HDRModifiedDate = "HDRModifiedDate";
        public const string HDRPoDate = "HDRPoDate";
        public const string HDRPoid = "HDRPoid";
        public const string HDRPoNO = "HDRPoNO";
        public const string HdrTableName = "Sell";
        /// <summary>
        /// NotForSale takes the place that OpeningStock has in PurchaseConstants. It is the only
        /// other column here without a DTL or HDR prefix besides OpType.
        /// </summary>
        public const string NotForSale = "NotForSale";
        public const string OpType = "OpType";
    }

    /// <summary>
    /// Names the ShipperLinerDetail table. Its columns are limited to ShipperLinerDtlId, the
    /// Minweight/Maxweight range, Price, IsNetRate and OpType. Minweight and Maxweight hold the
    /// same strings as in ShipperPriceDetail and CustomerPriceMasterConstants.
    /// </summary>
    public static class ShipperLinerDetail
    {
        public const string IsNetRate = "IsNetRate";
        public const string Maxweight = "Maxweight";
        public const string Minweight = "Minweight";
        public const string Optype = "OpType";
        public const string Price = "Price";
        public const string ShipperLinerDtlId = "ShipperLinerDtlId";
        public const string TableName = "ShipperLinerDetail";
    }

    /// <summary>
    /// Names the ShipperLinerMaster table. Some columns carry a Shipper prefix (ShipperAddress3,
    /// ShipperCountryId, ShipperStateId) while others do not (Address1, Address2, Country, State),
    /// so Country and ShipperCountryId are separate columns. BNumberUptoCargo and
    /// BNumberUptoCourier are likewise two strings.
    /// </summary>
    public static class ShipperLinerMaster
    {
        public const string AccountNo = "AccountNo";
        public const string Active = "Active";
        public const string Address1 = "Address1";
        public const string Address2 = "Address2";
        public const string Apxamt = "Apxamt";
        public const string AreaCode = "AreaCode";
        public const string AustraliaBOM = "AustraliaBOM";
        public const string BNumberUptoCargo = "BNumberUptoCargo";
        public const string BNumberUptoCourier = "BNumberUptoCourier";
        public const string BulkUpload = "BulkUpload";
        public const string City = "City";
        public const string ContactPerson = "ContactPerson";
        public const string Country = "Country";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string CST = "CST";
        public const string DividedBy = "DividedBy";
        public const string EmailId = "EmailId";
        public const string Fax = "Fax";
        public const string First_Rank = "First_Rank";
        public const string FirstKgs = "FirstKgs";
        public const string ModifyBy = "ModifyBy";
        public const string ModifyDate = "ModifyDate";
        public const string Optype = "OpType";
        public const string Phone = "Phone";
        public const string ShipperAddress3 = "ShipperAddress3";
        public const string ShipperCountryId = "ShipperCountryId";
        public const string ShipperLinerCode = "ShipperLinerCode";
        public const string ShipperLinerId = "ShipperLinerId";
        public const string ShipperLinerName = "ShipperLinerName";
        public const string ShipperStateId = "ShipperStateId";
        public const string ShipperType = "ShipperType";
        public const string SpeciallPrice = "SpeciallPrice";
        public const string State = "State";
        public const string TableName = "ShipperLinerMaster";
        public const string TermsAndCondition = "TermsAndCondition";
        public const string TINNo = "TINNo";
        public const string UpsUpload = "UpsUpload";
        public const string UptoKgs = "UptoKgs";
        public const string WebRate = "WebRate";
        public const string WebShipperName = "WebShipperName";
        public const string WebSite = "WebSite";
        public const string ZipCode = "ZipCode";
    }

    /// <summary>
    /// Declares only a table name and one column. SourceId holds the same string as
    /// SourceMaster.SourceId and CargoStandardPrice.SourceId.
    /// </summary>
    public static class ShipperLinerSource
    {
        public const string SourceId = "SourceId";
        public const string TableName = "ShipperLinerSource";
    }

    /// <summary>
    /// Names the ShipperPriceDetail table, with the weight-range and rate columns keyed by
    /// QuotedtlId.
    /// </summary>
    public static class ShipperPriceDetail
    {
        public const string CountryId = "CountryId";
        public const string IsNetRate = "IsNetRate";
        public const string Maxweight = "Maxweight";
        public const string Minweight = "Minweight";
        public const string Optype = "OpType";
        public const string Package = "Package";
        public const string QuotedtlId = "QuotedtlId";
        public const string Rate = "Rate";
        /// <summary>
        /// The value is exactly "Soucing". ShipperPriceHeader.Sourcing holds "Sourcing", so the
        /// detail and header columns in this pair have different names.
        /// </summary>
        public const string Soucing = "Soucing";
        public const string TableName = "ShipperPriceDetail";
        public const string ZoneId = "ZoneId";
    }

    /// <summary>
    /// Names the ShipperPriceHeader table. QuoteId, QuoteNo and QuoteDate hold the same strings as
    /// in CustomerPriceMasterConstants and the courier purchase-price header, and ShipperId matches
    /// ZoneMasterHeader.ShipperId.
    /// </summary>
    public static class ShipperPriceHeader
    {
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string FinancialYear = "FinancialYear";
        public const string ModifiedBy = "ModifiedBy";
        public const string ModifiedDate = "ModifiedDate";
        public const string Optype = "OpType";
        public const string Package = "Package";
        public const string QuoteDate = "QuoteDate";
        public const string QuoteId = "QuoteId";
        public const string QuoteNo = "QuoteNo";
        public const string Remarks = "Remarks";
        public const string ShipperId = "ShipperId";
        /// <summary>
        /// "Sourcing" is the header's spelling. Code copying this value between the header and
        /// detail tables has to read it under this name and write it under
        /// ShipperPriceDetail.Soucing.
        /// </summary>
        public const string Sourcing = "Sourcing";
        public const string TableName = "ShipperPriceHeader";
    }

    /// <summary>
    /// Names the SourceMaster table. SourceName and SourceId are plain strings, and SourceId is
    /// shared with ShipperLinerSource and the cargo price classes.
    /// </summary>
    public static class SourceMaster
    {
        public const string Active = "Active";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string ModifiedBy = "ModifiedBy";
        public const string ModifiedDate = "ModifiedDate";
        public const string OpType = "OpType";
        public const string SourceId = "SourceId";
        public const string SourceName = "SourceName";
        public const string TableName = "SourceMaster";
    }

    /// <summary>
    /// Names the StateMaster table. Its CountryId holds the same string as
    /// CountryMasterConstats.CountryId, and StateId matches CustomerMasterConstants.StateId.
    /// </summary>
    public static class StateMasterConstats
    {
        public const string Active = "Active";
        public const string CountryId = "CountryId";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string ModifyBy = "ModifyBy";
        public const string ModifyDate = "ModifyDate";
        public const string OpType = "OpType";
        public const string Remarks = "Remarks";
        public const string StateCode = "StateCode";
        public const string StateId = "StateId";
        public const string StateName = "StateName";
        public const string TableName = "StateMaster";
    }

    /// <summary>
    /// Names the TaxMaster table. Remark is singular here, so "Remark" and the "Remarks" of other
    /// classes are different columns. TaxPercent is the only numeric-sounding column.
    /// </summary>
    public static class TaxMasterConstants
    {
        public const string Active = "Active";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string ModifyBy = "ModifyBy";
        public const string ModifyDate = "ModifyDate";
        public const string OpType = "OpType";
        public const string Remark = "Remark";
        public const string TableName = "TaxMaster";
        public const string TaxCode = "TaxCode";
        public const string TaxId = "TaxId";
        public const string TaxName = "TaxName";
        public const string TaxPercent = "TaxPercent";
    }

    /// <summary>
    /// Names TermsAndConditionsMaster and TermsAndConditionsMasterDtl. Slno and TermsAndConditions
    /// sit in the same list as the Hdr-level columns, with nothing here tying a column to either
    /// table.
    /// </summary>
    public static class TermsAndConditionsMasterConstants
    {
        public const string CompanyId = "CompanyId";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string DtlTableName = "TermsAndConditionsMasterDtl";
        public const string HdrTableName = "TermsAndConditionsMaster";
        public const string ModifyBy = "ModifyBy";
        public const string ModifyDate = "ModifyDate";
        public const string Optype = "OpType";
        public const string Slno = "Slno";
        public const string TermsAndConditionId = "TermsAndConditionId";
        public const string TermsAndConditions = "TermsAndConditions";
    }

    /// <summary>
    /// Names the TrackMaster table. CargoTrackSno and CourierTrackSno are two separate columns.
    /// TrackId holds the same string as bookingTrackingmanifest.TrackId.
    /// </summary>
    public static class TrackMaster
    {
        public const string Active = "Active";
        public const string CargoTrackSno = "CargoTrackSno";
        public const string CourierTrackSno = "CourierTrackSno";
        public const string OpType = "OpType";
        public const string TableName = "TrackMaster";
        public const string TrackId = "TrackId";
        public const string TrackName = "TrackName";
    }

    /// <summary>
    /// Names TravelBookings and TravelBookingsDtl through TableName and DtlTableName, a mixed
    /// naming pair. Several columns come in twins that are separate strings: AirlineFare and
    /// AirlineFare1, TotalAmount and TotalAmount1, PNRNo and PNRNodtl. The Ret-prefixed columns
    /// (RetDate, RetFlightID, RetSourceId, RetDestinationId) are distinct from their unprefixed
    /// counterparts.
    /// </summary>
    public static class TravelBookings
    {
        public const string Address = "Address";
        public const string Address2 = "Address2";
        public const string Address3 = "Address3";
        public const string AgentId = "AgentId";
        public const string AirlineFare = "AirlineFare";
        public const string AirlineFare1 = "AirlineFare1";
        public const string Bank = "Bank";
        public const string BookedBy = "BookedBy";
        public const string BookingDate = "BookingDate";
        public const string BookingID = "BookingID";
        public const string BookingNo = "BookingNo";
        public const string BranchId = "BranchId";
        public const string CancellationCharge = "CancellationCharge";
        public const string Cancelled = "Cancelled";
        public const string CancelReason = "CancelReason";
        public const string City = "City";
        public const string Class = "Class";
        public const string Close = "Close";
        public const string Commission1 = "Commission1";
        public const string CompanyId = "CompanyId";
        public const string ContactNO = "ContactNO";
        public const string CountryId = "CountryId";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string CustomerName = "CustomerName";
        public const string DateofJourney = "DateofJourney";
        public const string DestinationID = "DestinationID";
        public const string DtlTableName = "TravelBookingsDtl";
        public const string FinancialYear = "FinancialYear";
        public const string FlightID = "FlightID";
        public const string Gender = "Gender";
        public const string IdCardNo = "IdCardNo";
        public const string idcardproof = "idcardproof";
        public const string ModifiedBy = "ModifiedBy";
        public const string ModifiedDate = "ModifiedDate";
        public const string OpType = "OpType";
        /// <summary>
        /// "OpType1" is a column of its own, not another spelling of "OpType". A row can hold
        /// different text in the two, and OpTypeConstants' words compare equal only to the value
        /// actually read.
        /// </summary>
        public const string OpType1 = "OpType1";
        public const string PassengerName = "PassengerName";
        public const string PaymentMode = "PaymentMode";
        public const string PaymentType = "PaymentType";
        public const string Pincode = "Pincode";
        public const string PNRNo = "PNRNo";
        public const string PNRNodtl = "PNRNodtl";
        public const string RefundAmount = "RefundAmount";
        public const string Refunded = "Refunded";
        public const string Remarks = "Remarks";
        public const string RetDate = "RetDate";
        public const string RetDestinationId = "RetDestinationId";
        public const string RetFlightID = "RetFlightID";
        public const string RetSourceId = "RetSourceId";
        public const string ReturnJourney = "ReturnJourney";
        public const string SenderEmail = "SenderEmail";
        public const string SourceID = "SourceID";
        public const string StateId = "StateId";
        public const string TableName = "TravelBookings";
        public const string TotalAmount = "TotalAmount";
        public const string TotalAmount1 = "TotalAmount1";
        public const string TravelType = "TravelType";
    }

    /// <summary>
    /// Names the TravelDestinationMasters table. It follows the Code/Id/Name pattern with
    /// LocationCode, LocationID and LocationName. CountryID ends in a capital ID, unlike
    /// CountryMasterConstats.CountryId.
    /// </summary>
    public static class TravelDestinationMasters
    {
        public const string Active = "Active";
        public const string CountryID = "CountryID";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string Financialyear = "Financialyear";
        public const string LocationCode = "LocationCode";
        public const string LocationID = "LocationID";
        public const string LocationName = "LocationName";
        public const string ModifiedBy = "ModifiedBy";
        public const string ModifiedDate = "ModifiedDate";
        public const string OpType = "OpType";
        public const string TableName = "TravelDestinationMasters";
    }

    /// <summary>
    /// Names the TravelFlightMasters table. FlightID holds the same string as
    /// TravelBookings.FlightID, while TravelBookings.RetFlightID is a different column.
    /// </summary>
    public static class TravelFlightMasters
    {
        public const string Active = "Active";
        public const string Airliner = "Airliner";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string Financialyear = "Financialyear";
        public const string FlightCode = "FlightCode";
        public const string FlightID = "FlightID";
        public const string FlightNo = "FlightNo";
        public const string ModifiedBy = "ModifiedBy";
        public const string ModifiedDate = "ModifiedDate";
        public const string OpType = "OpType";
        public const string TableName = "TravelFlightMasters";
    }

    /// <summary>
    /// Names the UomMaster table. Every audit and key value keeps its underscore (Created_By,
    /// Modify_Date, UOM_Id), and UOM_Id differs from BookOrderGoodConstant.UOMId.
    /// </summary>
    public static class UomMasterConstats
    {
        public const string Created_By = "Created_By";
        public const string Created_Date = "Created_Date";
        public const string DefaultUOM = "DefaultUOM";
        public const string Modify_By = "Modify_By";
        public const string Modify_Date = "Modify_Date";
        public const string OpType = "OpType";
        public const string TableName = "UomMaster";
        public const string UOM_Code = "UOM_Code";
        public const string UOM_Description = "UOM_Description";
        public const string UOM_Id = "UOM_Id";
    }

    /// <summary>
    /// Names the TBS_USER_MST table. As in BranchMasterConstants, many strings differ from their
    /// member names: UserName gives "User_Name", UserActive gives "User_Active", CreatedBy gives
    /// "Created_By". The members cargodiscper, courierdiscper and salesExecutiveLog keep their
    /// lower-case values.
    /// </summary>
    public static class UserMasterConstants
    {
        public const string Authorization = "Authorization";
        /// <summary>
        /// The member BranchLog gives "Branch_Log". It is a string inside this class and is
        /// unrelated to the class BranchLog in the Master namespace. Written as
        /// UserMasterConstants.BranchLog, it always resolves to this member.
        /// </summary>
        public const string BranchLog = "Branch_Log";
        public const string cargodiscper = "cargodiscper";
        public const string CategoryLog = "Category_Log";
        public const string complaintsmail = "complaintsmail";
        public const string courierdiscper = "courierdiscper";
        public const string CreatedBy = "Created_By";
        public const string CreatedDate = "Created_Date";
        public const string Department = "Department";
        public const string Designation = "Designation";
        public const string EmailId = "EmailId";
        public const string ModifiedBy = "Modify_By";
        public const string ModifiedDate = "Modify_Date";
        public const string OpType = "OpType";
        public const string Password = "Password";
        public const string salesExecutiveLog = "salesExecutiveLog";
        public const string SplUser = "SplUser";
        public const string TableName = "TBS_USER_MST";
        public const string UserActive = "User_Active";
        public const string UserCode = "User_Code";
        /// <summary>
        /// The lower-case member userId gives "User_Id". BranchLog.UserId in the Master namespace
        /// holds "UserId", so the two name different column strings.
        /// </summary>
        public const string userId = "User_Id";
        public const string UserName = "User_Name";
        public const string WebAccess = "WebAccess";
    }

    /// <summary>
    /// Names the ZoneMasterDetail table. It holds only ZoneDtlId, CountryId and OpType. CountryId
    /// is the same string as in CountryMasterConstats and StateMasterConstats.
    /// </summary>
    public static class ZoneMasterDetail
    {
        public const string CountryId = "CountryId";
        public const string Optype = "OpType";
        public const string TableName = "ZoneMasterDetail";
        public const string ZoneDtlId = "ZoneDtlId";
    }

    /// <summary>
    /// Names the ZoneMasterHeader table. ZoneId holds the same string as the ZoneId columns of
    /// BookingOrderConstatnts, PurchaseBillConstants and the price detail classes. ShipperId
    /// matches ShipperPriceHeader.ShipperId.
    /// </summary>
    public static class ZoneMasterHeader
    {
        public const string Active = "Active";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string ModifyBy = "ModifyBy";
        public const string ModifyDate = "ModifyDate";
        public const string Optype = "OpType";
        public const string ShipperId = "ShipperId";
        public const string TableName = "ZoneMasterHeader";
        public const string ZoneCode = "ZoneCode";
        public const string ZoneId = "ZoneId";
        public const string ZoneName = "ZoneName";
    }
}

namespace ASK.TIMMS.CONSTANTS.Master
{
    /// <summary>
    /// Names the BoxTypeMaster table inside the Master namespace. Its BoxTypeId equals
    /// BoxSizeMasterConstats.BoxTypeId and the CargoStandardPrice column of the same name.
    /// </summary>
    public static class BoxTypeMasterConstats
    {
        public const string Active = "Active";
        public const string BoxType = "BoxType";
        public const string BoxTypeId = "BoxTypeId";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string ModifyBy = "ModifyBy";
        public const string ModifyDate = "ModifyDate";
        public const string OpType = "OpType";
        public const string TableName = "BoxTypeMaster";
    }

    /// <summary>
    /// Names two tables through BranchLogTableHdr and BranchLogTableDtyl, yet another member-naming
    /// pattern. The header string equals the class name. BranchId and UserId here have no
    /// underscores, unlike the User_Id and Branch_Id strings in the root namespace.
    /// </summary>
    public static class BranchLog
    {
        public const string BranchId = "BranchId";
        public const string BranchLogId = "BranchLogId";
        /// <summary>
        /// The value is the header string plus "Dtyl", so a name built as header + "Dtl" would not
        /// match it.
        /// </summary>
        public const string BranchLogTableDtyl = "BranchLogDtyl";
        public const string BranchLogTableHdr = "BranchLog";
        public const string CompanyId = "CompanyId";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string ModifyBy = "ModifyBy";
        public const string ModifyDate = "ModifyDate";
        public const string Optype = "OpType";
        public const string UserId = "UserId";
    }

    /// <summary>
    /// Names three tables: CargoShipperPurchasePrice, CargoShipperPurchasePriceDtl, and
    /// DtlTableName_Warehouse, which is the detail name plus "_Warehouse". Wh-prefixed columns
    /// (WhContainerId, WhCountryId, WhSourceId, WhRate, WhTaxPer) sit beside unprefixed CountryId
    /// and SourceId, so each appears under two distinct names.
    /// </summary>
    public static class CargoShipperPurchasePriceConstants
    {
        public const string AgentId = "AgentId";
        public const string BoxSizeId = "BoxSizeId";
        public const string BoxTypeId = "BoxTypeId";
        public const string ClrRate = "ClrRate";
        public const string ClrTaxPer = "ClrTaxPer";
        public const string CountryId = "CountryId";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string DtlTableName_Warehouse = "CargoShipperPurchasePriceDtl_Warehouse";
        public const string FinancialYear = "FinancialYear";
        public const string ModifyBy = "ModifyBy";
        public const string ModifyDate = "ModifyDate";
        public const string Optype = "OpType";
        public const string QuoteDate = "QuoteDate";
        public const string QuoteId = "QuoteId";
        public const string QuoteNo = "QuoteNo";
        public const string Remarks = "Remarks";
        public const string ShiplinerRate = "ShiplinerRate";
        public const string ShipMode = "ShipMode";
        public const string ShipTaxPer = "ShipTaxPer";
        public const string SourceId = "SourceId";
        public const string TableName = "CargoShipperPurchasePrice";
        public const string TableNameDtl = "CargoShipperPurchasePriceDtl";
        public const string WhContainerId = "WhContainerId";
        public const string WhCountryId = "WhCountryId";
        public const string WhRate = "WhRate";
        public const string WhSourceId = "WhSourceId";
        public const string WhTaxPer = "WhTaxPer";
    }

    /// <summary>
    /// Names the CargoStandardPrice table. It declares no audit columns. ShipperPrice, Profit and
    /// NetRate are separate numeric columns keyed by BoxSizeId, BoxTypeId, CountryId and SourceId.
    /// </summary>
    public static class CargoStandardPrice
    {
        public const string BoxSizeId = "BoxSizeId";
        public const string BoxTypeId = "BoxTypeId";
        public const string CountryId = "CountryId";
        public const string NetRate = "NetRate";
        public const string Optype = "OpType";
        public const string Profit = "Profit";
        public const string ShipperPrice = "ShipperPrice";
        public const string SourceId = "SourceId";
        public const string TableName = "CargoStandardPrice";
    }

    /// <summary>
    /// Names the CargoStdPrice table, whose string differs from CargoStandardPrice's. Its quote
    /// columns match those of the other price headers. AgentId and CustomerId are both present as
    /// separate columns.
    /// </summary>
    public static class CargoStdPrice
    {
        public const string AgentId = "AgentId";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string CustomerId = "CustomerId";
        public const string FinancialYear = "FinancialYear";
        public const string ModifyBy = "ModifyBy";
        public const string ModifyDate = "ModifyDate";
        public const string Optype = "OpType";
        public const string QuoteDate = "QuoteDate";
        public const string QuoteId = "QuoteId";
        public const string QuoteNo = "QuoteNo";
        public const string Remarks = "Remarks";
        public const string ShipMode = "ShipMode";
        public const string TableName = "CargoStdPrice";
    }

    /// <summary>
    /// Names the CourierOverCharge table, whose string drops the Constants suffix. Two parallel
    /// groups of three columns, OverSize- and OverWeight- with AddCharge, Max and Type suffixes,
    /// are separate strings. Their Max suffixes differ: OverSizeMaxSize and OverWeightMaxWt.
    /// </summary>
    public static class CourierOverChargeConstants
    {
        public const string Active = "Active";
        public const string AgentId = "AgentId";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string FinancialYear = "FinancialYear";
        public const string ModifiedBy = "ModifiedBy";
        public const string ModifiedDate = "ModifiedDate";
        public const string Optype = "OpType";
        public const string OverSizeAddCharge = "OverSizeAddCharge";
        public const string OverSizeMaxSize = "OverSizeMaxSize";
        public const string OverSizeType = "OverSizeType";
        public const string OverWeightAddCharge = "OverWeightAddCharge";
        public const string OverWeightMaxWt = "OverWeightMaxWt";
        public const string OverWeightType = "OverWeightType";
        public const string QuoteDate = "QuoteDate";
        public const string QuoteId = "QuoteId";
        public const string QuoteNo = "QuoteNo";
        public const string TableName = "CourierOverCharge";
    }

    /// <summary>
    /// Names the CourierShipperPurchasePriceDetail table. It holds one rate column per prefix,
    /// AirRate, ClrRate, DelRate and ScnRate, whose strings equal the matching
    /// PurchaseBillConstants rate columns. Soucing is spelled as in ShipperPriceDetail.
    /// </summary>
    public static class CourierShipperPurchasePriceDetail
    {
        public const string AirRate = "AirRate";
        public const string ClrRate = "ClrRate";
        public const string DelRate = "DelRate";
        public const string Maxweight = "Maxweight";
        public const string Minweight = "Minweight";
        public const string Optype = "OpType";
        public const string Package = "Package";
        public const string QuotedtlId = "QuotedtlId";
        public const string ScnRate = "ScnRate";
        public const string Soucing = "Soucing";
        public const string TableName = "CourierShipperPurchasePriceDetail";
        public const string ZoneId = "ZoneId";
    }

    /// <summary>
    /// Names the CourierShipperPurchasePriceHeader table. It carries the tax-percent columns for
    /// the same four prefixes (AirTaxPer, ClrTaxPer, DelTaxPer, ScnTaxPer), whose strings equal
    /// PurchaseBillConstants'. Sourcing is spelled as in ShipperPriceHeader.
    /// </summary>
    public static class CourierShipperPurchasePriceHeader
    {
        public const string AirTaxPer = "AirTaxPer";
        public const string ClrTaxPer = "ClrTaxPer";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string DelTaxPer = "DelTaxPer";
        public const string FinancialYear = "FinancialYear";
        public const string ModifiedBy = "ModifiedBy";
        public const string ModifiedDate = "ModifiedDate";
        public const string Optype = "OpType";
        public const string Package = "Package";
        public const string QuoteDate = "QuoteDate";
        public const string QuoteId = "QuoteId";
        public const string QuoteNo = "QuoteNo";
        public const string Remarks = "Remarks";
        public const string ScnTaxPer = "ScnTaxPer";
        public const string ShipperId = "ShipperId";
        public const string Sourcing = "Sourcing";
        public const string TableName = "CourierShipperPurchasePriceHeader";
    }

    /// <summary>
    /// Names the DriverMaster table. Driver, LicenseNo and ExpiryDate are its data columns, and
    /// ExpiryDate has the same string as CustomerMasterConstants.ExpiryDate.
    /// </summary>
    public static class DriverMasterConstats
    {
        public const string Active = "Active";
        public const string BranchId = "BranchId";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string Driver = "Driver";
        public const string DriverId = "DriverId";
        public const string ExpiryDate = "ExpiryDate";
        public const string LicenseNo = "LicenseNo";
        public const string ModifyBy = "ModifyBy";
        public const string ModifyDate = "ModifyDate";
        public const string OpType = "OpType";
        public const string TableName = "DriverMaster";
    }

    /// <summary>
    /// Names the ShipperWeight table. Its range columns are "MinWt" and "MaxWt", not the Minweight
    /// and Maxweight strings of ShipperLinerDetail, so code reading weight ranges from both tables
    /// needs both pairs.
    /// </summary>
    public static class ShipperWeight
    {
        public const string MaxWt = "MaxWt";
        public const string MinWt = "MinWt";
        public const string NetRate = "NetRate";
        public const string Package = "Package";
        public const string ShipperId = "ShipperId";
        public const string ShipperwtId = "ShipperwtId";
        public const string TableName = "ShipperWeight";
    }
}

namespace ASK.TIMMS.CONSTANTS.Transaction
{
    /// <summary>
    /// Names AccPayment and AccPaymentDtl. It is close to AccBillReceipt but not equal: LedgerID
    /// and VoucherID end in capital ID, and BillRef is shorter than AccBillReceipt's BillRefer.
    /// Code shared between payments and receipts cannot take these columns from either class for
    /// both tables.
    /// </summary>
    public static class AccPaymentConstant
    {
        public const string Amount = "Amount";
        public const string BankId = "BankId";
        public const string BillRef = "BillRef";
        public const string BranchId = "BranchId";
        public const string CompanyId = "CompanyId";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string DtlTableName = "AccPaymentDtl";
        public const string Financialyear = "Financialyear";
        public const string HdrTableName = "AccPayment";
        public const string LedgerID = "LedgerID";
        public const string ModifyBy = "ModifyBy";
        public const string ModifyDate = "ModifyDate";
        public const string Narration = "Narration";
        public const string OPtype = "OpType";
        public const string Particulars = "Particulars";
        public const string PaymentDate = "PaymentDate";
        public const string PaymentDtlId = "PaymentDtlId";
        public const string PaymentId = "PaymentId";
        public const string PaymentNo = "PaymentNo";
        public const string PaymentTo = "PaymentTo";
        public const string PostingDate = "PostingDate";
        public const string ShipperID = "ShipperID";
        public const string TotalAmt = "TotalAmt";
        public const string VoucherID = "VoucherID";
    }

    /// <summary>
    /// Names the BillPayMent and BillPayMentDtl tables, with a capital M inside the word, exactly
    /// as the strings show. Its audit columns are UpdatedBy and UpdatedDate, not CreatedBy paired
    /// with ModifyBy as in most classes.
    /// </summary>
    public static class BillPayMentConstant
    {
        public const string BalanceAmount = "BalanceAmount";
        public const string BankName = "BankName";
        public const string BranchId = "BranchId";
        public const string ChequeNo = "ChequeNo";
        public const string CompanyId = "CompanyId";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string DtlTableName = "BillPayMentDtl";
        public const string HdrTableName = "BillPayMent";
        public const string OPtype = "OpType";
        public const string PaidAmount = "PaidAmount";
        public const string PayAmount = "PayAmount";
        public const string PaymentDate = "PaymentDate";
        public const string PaymentDtlID = "PaymentDtlID";
        public const string PaymentID = "PaymentID";
        public const string PaymentNo = "PaymentNo";
        public const string PayMode = "PayMode";
        public const string PurchaseID = "PurchaseID";
        public const string Remarks = "Remarks";
        public const string ShipperId = "ShipperId";
        public const string TotalAmount = "TotalAmount";
        public const string UpdatedBy = "UpdatedBy";
        public const string UpdatedDate = "UpdatedDate";
    }

    /// <summary>
    /// The class name and its HdrTableName value are both lower-case at the start,
    /// "bookingTrackingmanifest". BookTrackDate and BookTrackTime are two separate columns.
    /// </summary>
    public static class bookingTrackingmanifest
    {
        public const string Booking_Dtl_Id = "Booking_Dtl_Id";
        public const string BookOrderId = "BookOrderId";
        public const string BookTrackDate = "BookTrackDate";
        public const string BookTrackId = "BookTrackId";
        public const string BookTrackTime = "BookTrackTime";
        public const string HdrTableName = "bookingTrackingmanifest";
        /// <summary>
        /// The value is exactly "ManifistId", which differs from Cargomanifest.Manifestid and
        /// Couriermanifest.Manifestid in both spelling and case.
        /// </summary>
        public const string ManifistId = "ManifistId";
        public const string OpType = "OpType";
        public const string Remarks = "Remarks";
        public const string TrackId = "TrackId";
        public const string UpdatedBy = "UpdatedBy";
        public const string UpdatedOn = "UpdatedOn";
    }

    /// <summary>
    /// Names the CargoDeliveryBill table through HeaderTable only. Its data columns are upper-case
    /// and underscored, such as DELIVERY_ID and INVOICE_NO, while its audit columns use mixed case
    /// (CreatedBy, ModifyDate). Both styles must be matched exactly.
    /// </summary>
    public static class CargoDeliveryBill
    {
        public const string BOX_TO_PAY = "BOX_TO_PAY";
        public const string BRANCH_ID = "BRANCH_ID";
        public const string COMPANY_ID = "COMPANY_ID";
        public const string COURIER_CHARGES = "COURIER_CHARGES";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string DELIVERED_THRU = "DELIVERED_THRU";
        public const string DELIVERY_ID = "DELIVERY_ID";
        public const string FISCAL_YEAR = "FISCAL_YEAR";
        public const string HeaderTable = "CargoDeliveryBill";
        public const string INVOICE_DATE = "INVOICE_DATE";
        public const string INVOICE_NO = "INVOICE_NO";
        public const string MAWB_ID = "MAWB_ID";
        public const string ModifyBy = "ModifyBy";
        public const string ModifyDate = "ModifyDate";
        public const string PARTY_ID = "PARTY_ID";
        public const string REMARKS = "REMARKS";
        public const string VOUCHER_DATE = "VOUCHER_DATE";
        public const string VOUCHER_NO = "VOUCHER_NO";
    }

    /// <summary>
    /// Names Cargomanifest and CargomanifestDtl. It shares Manifestid, Manifestno, Manifestdate,
    /// Vesselno and vesseldate with Couriermanifest, but adds ContainerId and the rate columns
    /// ClrRate, SLRate, WhRate and TotClrRate. Branch_id and Company_id keep underscores with a
    /// lower-case id.
    /// </summary>
    public static class Cargomanifest
    {
        public const string Agentid = "Agentid";
        public const string BookingDtl_ID = "BookingDtl_ID";
        public const string Bookingid = "Bookingid";
        public const string Branch_id = "Branch_id";
        public const string ClrRate = "ClrRate";
        public const string Company_id = "Company_id";
        public const string ContainerId = "ContainerId";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string DestCountryid = "DestCountryid";
        public const string DtlTableName = "CargomanifestDtl";
        public const string EstArrivaldate = "EstArrivaldate";
        public const string FinancialYear = "FinancialYear";
        public const string HdrTableName = "Cargomanifest";
        public const string Manifestdate = "Manifestdate";
        public const string Manifestid = "Manifestid";
        public const string Manifestno = "Manifestno";
        public const string ModifiedBy = "ModifiedBy";
        public const string ModifiedDate = "ModifiedDate";
        public const string OpType = "OpType";
        public const string Remarks = "Remarks";
        public const string Shipmentdate = "Shipmentdate";
        public const string ShipMode = "ShipMode";
        public const string SLRate = "SLRate";
        public const string TotClrRate = "TotClrRate";
        public const string vesseldate = "vesseldate";
        public const string Vesselno = "Vesselno";
        public const string WhRate = "WhRate";
    }

    /// <summary>
    /// Names CargoQuotation and CargoQuotationDtl. Its box columns (CBoxHeight, CBoxSizeId,
    /// CBoxTypeId and the rest) hold the same strings as in Cargo_BookingOrderConstatnts. Pickup
    /// columns do not match, though: Pickup_BranchId, PickUpCharges and PickupMile differ from
    /// PickupBranchId, PickupCharges and PickupMiles there.
    /// </summary>
    public static class CargoQuotationConstant
    {
        public const string ActWeight = "ActWeight";
        public const string Address = "Address";
        public const string Amount = "Amount";
        public const string BillWeight = "BillWeight";
        public const string BoxSelect = "BoxSelect";
        public const string BranchId = "BranchId";
        public const string CBCm = "CBCm";
        public const string CBM = "CBM";
        public const string CBoxHeight = "CBoxHeight";
        public const string CBoxLength = "CBoxLength";
        public const string CBoxSize = "CBoxSize";
        public const string CBoxSizeId = "CBoxSizeId";
        public const string CBoxType = "CBoxType";
        public const string CBoxTypeId = "CBoxTypeId";
        public const string CBoxWidth = "CBoxWidth";
        public const string City = "City";
        public const string CompanyId = "CompanyId";
        public const string CountryId = "CountryId";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string CustomerId = "CustomerId";
        public const string CustomerName = "CustomerName";
        public const string Dimension = "Dimension";
        public const string DtlTableName = "CargoQuotationDtl";
        public const string EMail = "EMail";
        public const string Exist = "Exist";
        public const string FinancialYear = "FinancialYear";
        public const string GoodDescription = "GoodDescription";
        public const string HdrTableName = "CargoQuotation";
        public const string ModifiedBy = "ModifiedBy";
        public const string ModifiedDate = "ModifiedDate";
        public const string NetAmount = "NetAmount";
        public const string NoOfBox = "NoOfBox";
        public const string Optype = "OpType";
        public const string OtherCharges = "OtherCharges";
        public const string Packing_Charge = "Packing_Charge";
        public const string PhoneNo = "PhoneNo";
        /// <summary>
        /// "Pickup_BranchId" keeps an underscore that Cargo_BookingOrderConstatnts.PickupBranchId
        /// lacks, so values cannot be copied between the two tables under one column name.
        /// </summary>
        public const string Pickup_BranchId = "Pickup_BranchId";
        public const string PickUpCharges = "PickUpCharges";
        public const string PickupMile = "PickupMile";
        public const string ProfitRate = "ProfitRate";
        public const string QuotationDate = "QuotationDate";
        public const string QuotationId = "QuotationId";
        public const string QuotationNo = "QuotationNo";
        public const string Rate = "Rate";
        public const string RatePer = "RatePer";
        public const string ShipMode = "ShipMode";
        public const string ShipperId = "ShipperId";
        public const string ShipperRate = "ShipperRate";
        public const string SourceId = "SourceId";
        public const string TotalAmount = "TotalAmount";
        public const string TotalBoxes = "TotalBoxes";
        public const string TotalCBM = "TotalCBM";
        public const string TotalWeight = "TotalWeight";
    }

    /// <summary>
    /// Names Couriermanifest and CouriermanifestDtl. It shares its manifest and vessel columns with
    /// Cargomanifest, and adds ActWt, TotActWt and the lower-case isfinalised column.
    /// </summary>
    public static class Couriermanifest
    {
        public const string ActWt = "ActWt";
        public const string Agentid = "Agentid";
        public const string BookingDtl_ID = "BookingDtl_ID";
        public const string Bookingid = "Bookingid";
        public const string Branch_id = "Branch_id";
        public const string Company_id = "Company_id";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string DestCountryid = "DestCountryid";
        public const string DtlTableName = "CouriermanifestDtl";
        public const string EstArrivaldate = "EstArrivaldate";
        public const string FinancialYear = "FinancialYear";
        public const string HdrTableName = "Couriermanifest";
        public const string isfinalised = "isfinalised";
        public const string Manifestdate = "Manifestdate";
        public const string Manifestid = "Manifestid";
        public const string Manifestno = "Manifestno";
        public const string ModifiedBy = "ModifiedBy";
        public const string ModifiedDate = "ModifiedDate";
        public const string OpType = "OpType";
        public const string Remarks = "Remarks";
        public const string Shipmentdate = "Shipmentdate";
        public const string ShipMode = "ShipMode";
        public const string TotActWt = "TotActWt";
        public const string vesseldate = "vesseldate";
        public const string Vesselno = "Vesselno";
    }

    /// <summary>
    /// Names the single CreditNote_New table. Its own columns use underscores in CreditNote_Date
    /// and CreditNote_No but not in CreditNoteAmt or CreditNoteId. None of its strings equal
    /// CreditNoteConstants' CreditDate or CreditNo.
    /// </summary>
    public static class CreditNoteConstant_New
    {
        public const string AgentCancellationAmt = "AgentCancellationAmt";
        public const string AgentDisc = "AgentDisc";
        public const string AmtCollFrmCus = "AmtCollFrmCus";
        public const string BaseFare = "BaseFare";
        public const string BookingId = "BookingId";
        public const string BranchId = "BranchId";
        public const string CancellationAmt = "CancellationAmt";
        public const string CompanyId = "CompanyId";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string CreditNote_Date = "CreditNote_Date";
        public const string CreditNote_No = "CreditNote_No";
        public const string CreditNoteAmt = "CreditNoteAmt";
        public const string CreditNoteId = "CreditNoteId";
        public const string CusCommAmt = "CusCommAmt";
        public const string FiscalYear = "FiscalYear";
        public const string LedgerId = "LedgerId";
        public const string ModifyBy = "ModifyBy";
        public const string ModifyDate = "ModifyDate";
        public const string Optype = "OpType";
        public const string PurchaseBillId = "PurchaseBillId";
        public const string Remarks = "Remarks";
        public const string TableName = "CreditNote_New";
    }

    /// <summary>
    /// Names CreditNote and CreditNoteDtl. These table strings differ from CreditNoteConstant_New's
    /// table, and the audit columns start in lower case (createdBy, modifyBy, modifyDate). It
    /// declares no createdDate member.
    /// </summary>
    public static class CreditNoteConstants
    {
        public const string BillAmt = "BillAmt";
        public const string BillDate = "BillDate";
        public const string BillNo = "BillNo";
        public const string BranchId = "BranchId";
        public const string CompanyId = "CompanyId";
        public const string createdBy = "createdBy";
        public const string CreditAmt = "CreditAmt";
        public const string CreditDate = "CreditDate";
        public const string CreditDtlId = "CreditDtlId";
        public const string CreditFrom = "CreditFrom";
        public const string CreditId = "CreditId";
        public const string CreditNo = "CreditNo";
        public const string CustomerId = "CustomerId";
        public const string DtlTableName = "CreditNoteDtl";
        public const string Financialyear = "Financialyear";
        public const string HdrTableName = "CreditNote";
        public const string modifyBy = "modifyBy";
        public const string modifyDate = "modifyDate";
        public const string Optype = "OpType";
        public const string PaidAmt = "PaidAmt";
        public const string Reason = "Reason";
        public const string Remarks = "Remarks";
        public const string SalesBillId = "SalesBillId";
        public const string TotalAmount = "TotalAmount";
    }

    /// <summary>
    /// Names the single DebitNote table. It shares BaseFare, AgentDisc and CancellationAmt with
    /// CreditNoteConstant_New, and its columns are unrelated to the DebitId and DebitNo of
    /// CourierCargoDebitNoteConstants.
    /// </summary>
    public static class DebitNoteConstant
    {
        public const string AgentDisc = "AgentDisc";
        public const string BaseFare = "BaseFare";
        public const string BookingId = "BookingId";
        public const string BranchId = "BranchId";
        public const string CancellationAmt = "CancellationAmt";
        public const string CompanyId = "CompanyId";
        public const string CreatedBy = "CreatedBy";
        public const string CreatedDate = "CreatedDate";
        public const string DebitNote_Date = "DebitNote_Date";
        public const string DebitNote_No = "DebitNote_No";
        public const string DebitNoteAmt = "DebitNoteAmt";
        public const string DebitNoteId = "DebitNoteId";
        public const string FiscalYear = "FiscalYear";
        public const string InvoiceAmt = "InvoiceAmt";
        public const string LedgerId = "LedgerId";
        public const string ModifyBy = "ModifyBy";
        public const string ModifyDate = "ModifyDate";
        public const string Optype = "OpType";
        public const string PurchaseBillDtlId = "PurchaseBillDtlId";
        public const string PurchaseBillId = "PurchaseBillId";
        public const string Remarks = "Remarks";
        public const string TableName = "DebitNote";
    }

    /// <summary>
    /// Names the DestClearance table through HdrTableName only; it has no detail table name. Its
    /// charge columns Clearing, Documentation and Transport hold the same strings as in
    /// PurchaseBillConstants, and Duty and VAT are separate columns.
    /// </summary>
    public static class DestClearanceConstants
    {
        public const string AirLineChrg = "AirLineChrg";
        public const string BillId = "BillId";
        public const string BranchId = "BranchId";
        public const string Clearing = "Clearing";
        public const string CompanyId = "CompanyId";
        public const string createdBy = "createdBy";
        public const string createdDate = "createdDate";
        public const string DestDate = "DestDate";
        public const string DestId = "DestId";
        public const string DestNo = "DestNo";
        public const string Documentation = "Documentation";
        public const string Duty = "Duty";
        public const string Financialyear = "Financialyear";
        public const string ForwarderID = "ForwarderID";
        public const string HdrTableName = "DestClearance";
        public const string InvDate = "InvDate";
        public const string InvNo = "InvNo";
        public const string modifyBy = "modifyBy";
        public const string modifyDate = "modifyDate";
        public const string NetAmount = "NetAmount";
        public const string Optype = "OpType";
        public const string OtherCharges = "OtherCharges";
        public const string Transport = "Transport";
        public const string VAT = "VAT";
    }

    /// <summary>
    /// Names TravelPurchaseBill and TravelPurchaseBillDtl. Dtl-suffixed columns (DiscAmtDtl,
    /// InvAmtDtl) are separate strings from DiscountAmount and InvoiceAmount. The Vouchar columns
    /// hold the strings exactly as written, which differ from AccBillReceipt.VoucherId.
    /// </summary>
    public static class TravelPurchaseBillConstant
    {
        public const string AgentID = "AgentID";
        public const string Basefare = "Basefare";
        public const string BookingID = "BookingID";
        public const string BranchID = "BranchID";
        public const string CompanyID = "CompanyID";
        public const string createdBy = "createdBy";
        public const string createdDate = "createdDate";
        public const string DiscAmtDtl = "DiscAmtDtl";
        public const string DiscountAmount = "DiscountAmount";
        public const string DtlTableName = "TravelPurchaseBillDtl";
        public const string FinancialYear = "FinancialYear";
        public const string GrossAmount = "GrossAmount";
        public const string HdrTableName = "TravelPurchaseBill";
        public const string InvAmtDtl = "InvAmtDtl";
        public const string InvoiceAmount = "InvoiceAmount";
        public const string modifyBy = "modifyBy";
        public const string modifyDate = "modifyDate";
        public const string NetAmount = "NetAmount";
        public const string OpType = "OpType";
        public const string OtherCharges = "OtherCharges";
        public const string OutClose = "OutClose";
        /// <summary>
        /// The value is exactly "PurcahseBillDate", while PurchaseBillNO spells the word the other
        /// way. The two columns therefore do not share a spelling, and each must be used as
        /// written.
        /// </summary>
        public const string PurcahseBillDate = "PurcahseBillDate";
        public const string PurchaseBillNO = "PurchaseBillNO";
        public const string Remarks = "Remarks";
        public const string VoucharDate = "VoucharDate";
        public const string VoucharId = "VoucharId";
        public const string VoucharNo = "VoucharNo";
    }
}
