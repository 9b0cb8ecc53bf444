/*
 * Holds the details of one deletion as plain settable properties with no validation, so the
 * numeric ids start at zero and Type at null until assigned.
 */
using System;

namespace CALLAVEL.TARGET.BS.WebService
{
    public class DeleteHistoryList
    {
        #region Private Variables

        private long typeId;
        private long transactionId;
        private string type;
        private long branchId;
        /// <summary>
        /// Deletedby is stored exactly as given, and nothing ties it to BranchId or TransactionId.
        /// </summary>
        private long deletedby;

        #endregion

        #region Public Properties      

        public long TypeId
        {
            get { return typeId; }
            set { typeId = value; }
        }

        public long TransactionId
        {
            get { return transactionId; }
            set { transactionId = value; }
        }

        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        public long BranchId
        {
            get { return branchId; }
            set { branchId = value; }
        }

        public long Deletedby
        {
            get { return deletedby; }
            set { deletedby = value; }
        }

        #endregion
    }
}
