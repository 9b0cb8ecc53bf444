/*
 * Holds one stock transaction record as a plain data object: each private field is read and
 * written through a matching public property, with no checks or conversions, so any value,
 * including zero, negative or null, is stored exactly as given.
 */
namespace CALLAVEL.TARGET.BS.WebService
{
    public class StockTransaction
    {
        long transId;
        long typeid;
        /// <summary>
        /// The date is kept as text and never parsed here, so its format is whatever the caller
        /// supplies.
        /// </summary>
        string transdate;
        long uomConvid;
        long branchid;
        long productdtlId;
        /// <summary>
        /// Stored as a double, so fractional quantities are allowed.
        /// </summary>
        double qty;
        string fiscalyear;
        long suppid;
               

        public long TransId
        {
            get { return transId; }
            set { transId = value; }
        }

        public long Typeid
        {
            get { return typeid; }
            set { typeid = value; }
        }

        public string Transdate
        {
            get { return transdate; }
            set { transdate = value; }
        }

        public long UOMConvid
        {
            get { return uomConvid; }
            set { uomConvid = value; }
        }

        public long Branchid
        {
            get { return branchid; }
            set { branchid = value; }
        }

        public long ProductdtlId
        {
            get { return productdtlId; }
            set { productdtlId = value; }
        }

        public double Qty
        {
            get { return qty; }
            set { qty = value; }
        }

        public string Fiscalyear
        {
            get { return fiscalyear; }
            set { fiscalyear = value; }
        }

        public long Suppid
        {
            get { return suppid; }
            set { suppid = value; }
        }

    }
}
