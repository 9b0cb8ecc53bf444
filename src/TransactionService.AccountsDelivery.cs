/*
 * Exposes web methods that each take an XML document, turn it into a DataSet and save one
 * accounting or delivery record through stored procedures. Every method follows the same path.
 * MakeConnect opens the shared SqlCon and a transaction is started in the class-level sqlTran. The
 * first row of a named header table is then bound to a save procedure whose last parameter carries
 * the record id in and out. Any detail rows are saved against that id, and the transaction is
 * committed. On success the id comes back as a string; a SqlException rolls back and returns its
 * message instead, and the finally block always clears sqlTran and calls DisposeConnect.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data;
using System.Xml;
using System.Xml.Serialization;
using System.Security;
using ASK.TIMMS.CONSTANTS;
using Transaction = ASK.TIMMS.CONSTANTS.Transaction;
namespace CALLAVEL.TARGET.BS.WebService
{
    /// <summary>
    /// Summary description for TransactionService
    /// </summary>
    public partial class TransactionService : System.Web.Services.WebService
    {
        #region "Accounts Group Methods"
        /// <summary>
        /// Saves one account group from the first row of the AccGroup table; any further rows in
        /// that table are ignored. A numeric id and a SQL error message both arrive as plain
        /// strings, so callers must tell the two results apart themselves.
        /// </summary>
        [WebMethod(Description = "AccGroup Save")]
        public string AccGroupSave(XmlDocument xmlDoc)
        {
            SqlCommand cmd = null;
            SqlParameter parm = new SqlParameter();
            DataSet ds = new DataSet();
            long AccGroupId = 0;
            // The conversion runs before the try block, so if it throws, no connection or
            // transaction has been opened yet.
            ds = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                // The connection and transaction live in class fields rather than locals so that
                // helper methods can join the same transaction. MakeConnect must run first because
                // BeginTransaction uses SqlCon right away.
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();

                // With no tables at all, nothing is saved, yet the empty transaction is still
                // committed and the method returns "0".
                if (ds.Tables.Count > 0)
                {
                    cmd = new SqlCommand();
                    parm = new SqlParameter();
                    cmd.Connection = SqlCon;
                    cmd.CommandText = "USP_AccGroup_Save";
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Transaction = sqlTran;
                    // Rows[0] needs the header table to exist and hold a row. A missing table
                    // gives a null lookup and a NullReferenceException, and an empty one gives an
                    // IndexOutOfRangeException. Neither is a SqlException, so both leave this
                    // method after the finally block runs.
                    DataRow drMain = ds.Tables[AccGroup.TableName].Rows[0];
                    parm = cmd.Parameters.Add("@Group", drMain[AccGroup.Group].ToString());
                    // Convert.ToInt64 throws on an empty string or DBNull, while ToString on
                    // DBNull yields an empty string. Text columns therefore tolerate missing
                    // values, but id columns do not.
                    parm = cmd.Parameters.Add("@Under_Group_Id", Convert.ToInt64(drMain[AccGroup.Under_Group_Id]));
                    parm = cmd.Parameters.Add("@Nature_Of_Group", drMain[AccGroup.Nature_Of_Group].ToString());
                    parm = cmd.Parameters.Add("@Group_Behave", drMain[AccGroup.Group_Behave].ToString());
                    parm = cmd.Parameters.Add("@Nett_Debit", drMain[AccGroup.Nett_Debit].ToString());
                    parm = cmd.Parameters.Add("@Used_Calculation", drMain[AccGroup.Used_Calculation].ToString());
                    parm = cmd.Parameters.Add("@Method_Allocate", drMain[AccGroup.Method_Allocate].ToString());
                    parm = cmd.Parameters.Add("@Active", drMain[AccGroup.Active].ToString());
                    // Only the exact, case-sensitive "New" sends the creator fields. Every other
                    // op type sends the modifier fields instead, so the procedure receives one
                    // pair or the other, never both.
                    if (drMain[AccGroup.OpType].ToString() == "New")
                    {
                        parm = cmd.Parameters.Add("@CreatedBy", Convert.ToInt64(drMain[AccGroup.CreatedBy]));
                        parm = cmd.Parameters.Add("@CreatedDate", drMain[AccGroup.CreatedDate].ToString());
                    }
                    else
                    {

                        parm = cmd.Parameters.Add("@ModifiedBy", Convert.ToInt64(drMain[AccGroup.ModifiedBy]));
                        parm = cmd.Parameters.Add("@ModifiedDate", drMain[AccGroup.ModifiedDate].ToString());
                    }
                    parm = cmd.Parameters.Add("@Optype", drMain[AccGroup.OpType].ToString());
                    // The id parameter is added last so that parm still refers to it after the
                    // call. The procedure receives the incoming id and can write a generated id
                    // back.
                    parm = cmd.Parameters.Add("@Group_Id", Convert.ToInt64(drMain[AccGroup.Group_Id]));
                    parm.Direction = ParameterDirection.InputOutput;
                    // DbType is set to Int64 for the value written back, which is read from
                    // parm.Value once ExecuteNonQuery returns.
                    parm.DbType = DbType.Int64;
                    cmd.ExecuteNonQuery();
                    // For a new group the id comes from the output value: Group_Id sent as 0 with
                    // the procedure returning 57 gives "57". For any other op type the incoming
                    // Group_Id, say 12, is returned unchanged and the output value is ignored.
                    if (drMain[AccGroup.OpType].ToString() == "New")
                    {
                        AccGroupId = Convert.ToInt64(parm.Value);
                    }
                    else
                    {
                        AccGroupId = Convert.ToInt64(drMain[AccGroup.Group_Id]);
                    }
                }
                sqlTran.Commit();
                return Convert.ToString(AccGroupId);

            }
            catch (SqlException err)
            {
                // sqlTran can still be null when the SqlException comes from MakeConnect or
                // BeginTransaction, before any transaction exists.
                if (sqlTran != null) sqlTran.Rollback();
                // The error text is returned in place of an id, so the result is not always
                // numeric.
                return err.Message;
            }
            finally
            {
                // Clearing sqlTran keeps a later call from picking up a committed or rolled-back
                // transaction. DisposeConnect runs on every exit, including the returns inside try
                // and catch.
                parm = null;
                sqlTran = null;
                cmd = null;
                DisposeConnect();
            }

        }
#endregion
        #region "Cargo Delivery Bill"
        /// <summary>
        /// Saves one cargo delivery bill header through USP_CargoDeliveryBill_HdrSave. Unlike
        /// AccGroupSave, it always sends both the creator and the modifier fields and leaves it to
        /// the procedure to act on the op type.
        /// </summary>
        [WebMethod(Description = "AccGroup Save")]
        public string CARGODELIVERYBILLSave(XmlDocument xmlDoc)
        {
            SqlCommand cmd = null;
            SqlParameter parm = new SqlParameter();
            DataSet ds = new DataSet();
            long DEliveryid = 0;
            ds = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                if (ds.Tables.Count > 0)
                {
                    cmd = new SqlCommand();
                    parm = new SqlParameter();
                    cmd.Connection = SqlCon;
                    cmd.CommandText = "USP_CargoDeliveryBill_HdrSave";
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Transaction = sqlTran;
                    // Table and column names come from Transaction.CargoDeliveryBill, reached
                    // through the alias declared for ASK.TIMMS.CONSTANTS.Transaction at the top of
                    // the file.
                    DataRow drMain = ds.Tables[Transaction.CargoDeliveryBill.HeaderTable].Rows[0];
                    parm = cmd.Parameters.Add("@VOUCHER_NO", Convert.ToInt64(drMain[Transaction.CargoDeliveryBill.VOUCHER_NO]));
                    parm = cmd.Parameters.Add("@VOUCHER_DATE", Convert.ToString(drMain[Transaction.CargoDeliveryBill.VOUCHER_DATE]));
                    parm = cmd.Parameters.Add("@INVOICE_NO", drMain[Transaction.CargoDeliveryBill.INVOICE_NO].ToString());
                    parm = cmd.Parameters.Add("@INVOICE_DATE", drMain[Transaction.CargoDeliveryBill.INVOICE_DATE].ToString());
                    parm = cmd.Parameters.Add("@COMPANY_ID", Convert.ToInt64(drMain[Transaction.CargoDeliveryBill.COMPANY_ID]));
                    parm = cmd.Parameters.Add("@BRANCH_ID", Convert.ToInt64(drMain[Transaction.CargoDeliveryBill.BRANCH_ID]));
                    parm = cmd.Parameters.Add("@PARTY_ID", drMain[Transaction.CargoDeliveryBill.PARTY_ID].ToString());
                    parm = cmd.Parameters.Add("@BOX_TO_PAY", drMain[Transaction.CargoDeliveryBill.BOX_TO_PAY].ToString());
                    parm = cmd.Parameters.Add("@MAWB_ID", Convert.ToInt64(drMain[Transaction.CargoDeliveryBill.MAWB_ID]));
                    parm = cmd.Parameters.Add("@DELIVERED_THRU", drMain[Transaction.CargoDeliveryBill.DELIVERED_THRU].ToString());
                    // Courier charges are sent as a double. PARTY_ID and BOX_TO_PAY go as text,
                    // while COMPANY_ID, BRANCH_ID and MAWB_ID must parse as 64-bit integers.
                    parm = cmd.Parameters.Add("@COURIER_CHARGES", Convert.ToDouble(drMain[Transaction.CargoDeliveryBill.COURIER_CHARGES]));
                    parm = cmd.Parameters.Add("@REMARKS", drMain[Transaction.CargoDeliveryBill.REMARKS].ToString());
                    parm = cmd.Parameters.Add("@FISCAL_YEAR", drMain[Transaction.CargoDeliveryBill.FISCAL_YEAR].ToString());
                    parm = cmd.Parameters.Add("@CreatedBy", Convert.ToInt64(drMain[Transaction.CargoDeliveryBill.CreatedBy]));
                    parm = cmd.Parameters.Add("@CreatedDate", drMain[Transaction.CargoDeliveryBill.CreatedDate].ToString());
                    parm = cmd.Parameters.Add("@ModifyBy", Convert.ToInt64(drMain[Transaction.CargoDeliveryBill.ModifyBy]));
                    parm = cmd.Parameters.Add("@ModifyDate", drMain[Transaction.CargoDeliveryBill.ModifyDate].ToString());
                    parm = cmd.Parameters.Add("@Optype", drMain[AccGroup.OpType].ToString());
                    // DELIVERY_ID is the in-out id. A "New" bill returns the procedure's value,
                    // and any other op type returns the incoming DELIVERY_ID.
                    parm = cmd.Parameters.Add("@DELIVERY_ID", Convert.ToInt64(drMain[Transaction.CargoDeliveryBill.DELIVERY_ID]));
                    parm.Direction = ParameterDirection.InputOutput;
                    parm.DbType = DbType.Int64;
                    cmd.ExecuteNonQuery();
                    if (drMain[AccGroup.OpType].ToString() == "New")
                    {
                        DEliveryid = Convert.ToInt64(parm.Value);
                    }
                    else
                    {
                        DEliveryid = Convert.ToInt64(drMain[Transaction.CargoDeliveryBill.DELIVERY_ID]);
                    }
                }
                sqlTran.Commit();
                return Convert.ToString(DEliveryid);
            }
            catch (SqlException err)
            {
                if (sqlTran != null) sqlTran.Rollback();
                return err.Message;
            }
            finally
            {
                parm = null;
                sqlTran = null;
                cmd = null;
                DisposeConnect();
            }

        }
#endregion
        #region "Finance Accounting"
        /// <summary>
        /// Saves a contra voucher: one header row through USP_ContraHdrSave, then each detail row
        /// through USP_ContraDtlSave with the header's id. Everything runs in one transaction, so a
        /// SqlException on any detail row also undoes the header.
        /// </summary>
        [WebMethod(Description = "Contra Save")]
        public string ContraSave(XmlDocument xmlDoc)
        {
            SqlCommand cmd = null;
            SqlParameter parm = new SqlParameter();
            DataSet ds = new DataSet();
            long ContraId = 0;
            int i = 0;
            int j = 0;
            ds = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();

                if (ds.Tables.Count > 0)
                {
                    cmd = new SqlCommand();
                    parm = new SqlParameter();
                    cmd.Connection = SqlCon;
                    cmd.CommandText = "USP_ContraHdrSave";
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Transaction = sqlTran;
                    DataRow drMain = ds.Tables[Contra.HdrTableName].Rows[0];
                    parm = cmd.Parameters.Add("@ContraNo", Convert.ToInt64(drMain[Contra.ContraNo]));
                    parm = cmd.Parameters.Add("@ContraDate", drMain[Contra.ContraDate].ToString());
                    parm = cmd.Parameters.Add("@PostingDate", drMain[Contra.PostingDate].ToString());
                    parm = cmd.Parameters.Add("@BankId", drMain[Contra.BankId].ToString());
                    parm = cmd.Parameters.Add("@TotalAmount", Convert.ToDouble(drMain[Contra.TotalAmount]));
                    parm = cmd.Parameters.Add("@Narration", drMain[Contra.Narration].ToString());
                    parm = cmd.Parameters.Add("@CompanyId", Convert.ToInt64(drMain[Contra.CompanyId]));
                    parm = cmd.Parameters.Add("@BranchId", Convert.ToInt64(drMain[Contra.BranchId]));
                    parm = cmd.Parameters.Add("@CreatedBy", Convert.ToInt64(drMain[Contra.CreatedBy]));
                    parm = cmd.Parameters.Add("@CreatedDate", drMain[Contra.CreatedDate].ToString());
                    parm = cmd.Parameters.Add("@ModifyBy", Convert.ToInt64(drMain[Contra.ModifyBy]));
                    parm = cmd.Parameters.Add("@ModifyDate", drMain[Contra.ModifyDate].ToString());
                    parm = cmd.Parameters.Add("@OpType", drMain[Contra.OPtype].ToString());
                    // ContraId is settled before the details are written because every detail row
                    // is keyed to it. For a new voucher, the detail rows can only get the id from
                    // this output.
                    parm = cmd.Parameters.Add("@ContraId", Convert.ToInt64(drMain[Contra.ContraId]));
                    parm.Direction = ParameterDirection.InputOutput;
                    parm.DbType = DbType.Int64;
                    cmd.ExecuteNonQuery();
                    if (drMain[Contra.OPtype].ToString() == "New")
                    {
                        ContraId = Convert.ToInt64(parm.Value);
                    }
                    else
                    {
                        ContraId = Convert.ToInt64(drMain[Contra.ContraId]);
                    }

                    // This inner try covers a dataset without the detail table. The name lookup
                    // then yields null, reading Rows throws NullReferenceException, and the empty
                    // catch lets the header commit on its own.
                    try
                    {
                        if (ds.Tables[Contra.DtlTableName].Rows.Count > 0)
                        {
                            DataTable dtDtl = ds.Tables[Contra.DtlTableName];

                            // A fresh command is built for each row because parameters are added,
                            // never replaced. Reusing one command would carry the previous row's
                            // parameters along with the new ones.
                            for (j = 0; j < dtDtl.Rows.Count; j++)
                            {
                                cmd = new SqlCommand();
                                parm = new SqlParameter();
                                cmd.Connection = SqlCon;
                                cmd.CommandText = "USP_ContraDtlSave";
                                cmd.CommandType = CommandType.StoredProcedure;
                                cmd.Transaction = sqlTran;

                                parm = cmd.Parameters.Add("@ContraId", ContraId);
                                parm = cmd.Parameters.Add("@LedgerId", Convert.ToInt64(dtDtl.Rows[j][Contra.LedgerId]));
                                parm = cmd.Parameters.Add("@Particulars", dtDtl.Rows[j][Contra.Particulars].ToString());

                                parm = cmd.Parameters.Add("@Amount", Convert.ToDouble(dtDtl.Rows[j][Contra.Amount]));
                                // Each detail row carries its own op type, so the rows of one
                                // voucher can be sent with different op types.
                                parm = cmd.Parameters.Add("@OpType", dtDtl.Rows[j][Contra.OPtype].ToString());
                                cmd.ExecuteNonQuery();
                            }
                        }
                    }
                    catch (NullReferenceException)
                    {
                    }
                }

                // Commit is reached only after the header and every detail row have executed
                // without a SqlException.
                sqlTran.Commit();
                return Convert.ToString(ContraId);

            }
            catch (SqlException err)
            {
                if (sqlTran != null) sqlTran.Rollback();
                return err.Message;
            }
            finally
            {
                parm = null;
                sqlTran = null;
                cmd = null;
                DisposeConnect();
            }

        }

        /// <summary>
        /// Follows the same header-then-details shape as ContraSave, for a currency denomination
        /// count. USP_CurrencyDenominationHdrSave saves the header, and
        /// USP_currencyDenomination_Dtl_Save saves each denomination line against the resulting
        /// CurrencyDenomId.
        /// </summary>
        [WebMethod(Description = "Denomination Save")]
        public string DenominationSave(XmlDocument xmlDoc)
        {
            SqlCommand cmd = null;
            SqlParameter parm = new SqlParameter();
            DataSet ds = new DataSet();
            long CurrencyDenomId = 0;
            int i = 0;
            int j = 0;
            ds = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();

                if (ds.Tables.Count > 0)
                {
                    cmd = new SqlCommand();
                    parm = new SqlParameter();
                    cmd.Connection = SqlCon;
                    cmd.CommandText = "USP_CurrencyDenominationHdrSave";
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Transaction = sqlTran;
                    DataRow drMain = ds.Tables[CurrencyDenomination.HeaderTable].Rows[0];
                    parm = cmd.Parameters.Add("@VoucherNo", Convert.ToInt64(drMain[CurrencyDenomination.VoucherNo]));
                    parm = cmd.Parameters.Add("@VoucherDate", drMain[CurrencyDenomination.VoucherDate].ToString());
                    parm = cmd.Parameters.Add("@CurrencyId", Convert.ToInt64(drMain[CurrencyDenomination.CurrencyId]));
                    // CurrencyValue and EnteredValue are passed as doubles exactly as supplied;
                    // nothing here compares them with each other or with the lines.
                    parm = cmd.Parameters.Add("@CurrencyValue", Convert.ToDouble(drMain[CurrencyDenomination.CurrencyValue]));
                    parm = cmd.Parameters.Add("@EnteredValue", Convert.ToDouble(drMain[CurrencyDenomination.EnteredValue]));
                    parm = cmd.Parameters.Add("@CompanyID", Convert.ToInt64(drMain[CurrencyDenomination.CompanyID]));
                    parm = cmd.Parameters.Add("@BranchID", Convert.ToInt64(drMain[CurrencyDenomination.BranchID]));
                    parm = cmd.Parameters.Add("@Remarks", drMain[CurrencyDenomination.Remarks].ToString());
                    parm = cmd.Parameters.Add("@CreatedBy", Convert.ToInt64(drMain[CurrencyDenomination.CreatedBy]));
                    parm = cmd.Parameters.Add("@CreatedDate", drMain[CurrencyDenomination.CreatedDate].ToString());
                    parm = cmd.Parameters.Add("@ModifiedBy", Convert.ToInt64(drMain[CurrencyDenomination.ModifiededBy]));
                    parm = cmd.Parameters.Add("@ModifiedDate", drMain[CurrencyDenomination.ModifiedDate].ToString());
                    parm = cmd.Parameters.Add("@OpType", drMain[CurrencyDenomination.OPtype].ToString());
                    parm = cmd.Parameters.Add("@CurrencyDenomId", Convert.ToInt64(drMain[CurrencyDenomination.CurrencyDenomId]));
                    parm.Direction = ParameterDirection.InputOutput;
                    parm.DbType = DbType.Int64;
                    cmd.ExecuteNonQuery();
                    if (drMain[Contra.OPtype].ToString() == "New")
                    {
                        CurrencyDenomId = Convert.ToInt64(parm.Value);
                    }
                    else
                    {
                        CurrencyDenomId = Convert.ToInt64(drMain[CurrencyDenomination.CurrencyDenomId]);
                    }

                    try
                    {
                        // As in ContraSave, a missing detail table raises a NullReferenceException
                        // that the empty catch swallows, so the header still commits.
                        if (ds.Tables[CurrencyDenomination.DetailTable].Rows.Count > 0)
                        {
                            DataTable dtDtl = ds.Tables[CurrencyDenomination.DetailTable];

                            for (j = 0; j < dtDtl.Rows.Count; j++)
                            {
                                cmd = new SqlCommand();
                                parm = new SqlParameter();
                                cmd.Connection = SqlCon;
                                cmd.CommandText = "USP_currencyDenomination_Dtl_Save";
                                cmd.CommandType = CommandType.StoredProcedure;
                                cmd.Transaction = sqlTran;

                                parm = cmd.Parameters.Add("@CurrencyDenomId", CurrencyDenomId);
                                // Denomination and Nos are both sent as doubles, so fractional
                                // counts pass through unchanged.
                                parm = cmd.Parameters.Add("@Denomination", Convert.ToDouble(dtDtl.Rows[j][CurrencyDenomination.Denomination]));
                                parm = cmd.Parameters.Add("@Nos", Convert.ToDouble(dtDtl.Rows[j][CurrencyDenomination.Nos]));
                                // @Value is taken from the row as supplied rather than computed. A
                                // line of 500 with Nos 3 is sent with whatever Value the row
                                // holds, not necessarily 1500.
                                parm = cmd.Parameters.Add("@Value", Convert.ToDouble(dtDtl.Rows[j][CurrencyDenomination.Value]));
                                parm = cmd.Parameters.Add("@OpType", dtDtl.Rows[j][CurrencyDenomination.OPtype].ToString());
                                cmd.ExecuteNonQuery();
                            }
                        }
                    }
                    catch (NullReferenceException)
                    {
                    }
                }

                sqlTran.Commit();
                return Convert.ToString(CurrencyDenomId);

            }
            catch (SqlException err)
            {
                if (sqlTran != null) sqlTran.Rollback();
                return err.Message;
            }
            finally
            {
                parm = null;
                sqlTran = null;
                cmd = null;
                DisposeConnect();
            }

        }
        #endregion
    }
}
