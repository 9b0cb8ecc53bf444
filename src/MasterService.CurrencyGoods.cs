/*
 * Exposes ASMX web methods that each take an XmlDocument, turn it into a DataSet with
 * XMLDeSerializer.ConvertToDataSet, and write its rows to SQL Server through stored procedures.
 * The records covered are booking cancellations, currencies with denominations, currency rates,
 * goods, profit margins, opening balances and box sizes. Every method runs the same sequence:
 * MakeConnect opens the class-level SqlCon, BeginTransaction stores a transaction in the
 * class-level sqlTran, each command is bound to both, the procedures run, and the transaction
 * commits. Results come back as strings: an id or "1" on success, or the message of a SqlException
 * after rollback, so callers tell the two apart by content. The finally block always clears
 * sqlTran and calls DisposeConnect, so a call owns the connection and transaction only for its own
 * duration.
 */
using System;
using System.Web;
using System.Xml;
using System.Web.Services;
using System.Web.Configuration;
using System.Data.SqlClient;
using System.Data;
using ASK.TIMMS.CONSTANTS;

using System.Xml.XPath;
using System.Management;
using System.Drawing;
using System.ComponentModel;
using CALLAVEL.TARGET.BS.WebService;

namespace CALLAVEL.TARGET.BS.WebService
{
    public partial class MasterService : System.Web.Services.WebService
    {
        #region"TravelBookingCancel Save"
        /// <summary>
        /// Saves one booking cancellation row through a single stored procedure. It returns the
        /// BookingID taken from the incoming row, not one read back from the database, and on a
        /// SqlException it returns the exception message instead.
        /// </summary>
        [WebMethod(Description = "TravelBookingSave")]
        public string TravelBookingSaves(XmlDocument xmlDoc)
        {
            SqlCommand scComm = null;
            SqlParameter scpa = new SqlParameter();
            DataSet dsXmlToDataSet = new DataSet();
            long lngBookingId = 0;
            // Deserialization runs before the try block, so a malformed document throws straight
            // to the caller without opening a connection or starting a transaction.
            dsXmlToDataSet = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                MakeConnect();
                // The transaction goes into the class-level sqlTran so the catch block can roll it
                // back. MakeConnect must run first because BeginTransaction needs SqlCon open.
                sqlTran = SqlCon.BeginTransaction();
                // This guard only checks that some table exists. The TravelBookings table must be
                // present and hold at least one row, and only its first row is saved.
                if (dsXmlToDataSet.Tables.Count > 0)
                {
                    scComm = new SqlCommand();
                    scpa = new SqlParameter();
                    scComm.Connection = SqlCon;
                    scComm.CommandText = "Travel_Booking_Cancellation_SAVE";
                    scComm.CommandType = CommandType.StoredProcedure;
                    scComm.Transaction = sqlTran;
                    DataRow drRow = dsXmlToDataSet.Tables[TravelBookings.TableName].Rows[0];
                    scpa = scComm.Parameters.Add("@BookingNo", drRow[TravelBookings.BookingNo].ToString());
                    scpa = scComm.Parameters.Add("@BookingDate", drRow[TravelBookings.BookingDate].ToString());
                    scpa = scComm.Parameters.Add("@PNRNo", drRow[TravelBookings.PNRNo].ToString());
                    scpa = scComm.Parameters.Add("@DateofJourney", drRow[TravelBookings.DateofJourney].ToString());
                    // CustomerName is passed as the raw cell value, so a DBNull cell reaches the
                    // procedure as NULL. The ToString calls on the other columns turn DBNull into
                    // an empty string instead.
                    scpa = scComm.Parameters.Add("@CustomerName", drRow[TravelBookings.CustomerName]);
                    scpa = scComm.Parameters.Add("@ModifiedBy", drRow[TravelBookings.ModifiedBy].ToString());
                    scpa = scComm.Parameters.Add("@ModifiedDate", drRow[TravelBookings.ModifiedDate].ToString());
                    scpa = scComm.Parameters.Add("@TotalAmount", Convert.ToDouble(drRow[TravelBookings.TotalAmount].ToString()));
                    scpa = scComm.Parameters.Add("@Cancelled", Convert.ToInt64(drRow[TravelBookings.Cancelled]));
                    scpa = scComm.Parameters.Add("@CancelllationChrge", Convert.ToDouble(drRow[TravelBookings.CancellationCharge].ToString()));
                    scpa = scComm.Parameters.Add("@RefundAmount", Convert.ToDouble(drRow[TravelBookings.RefundAmount].ToString()));
                    scpa = scComm.Parameters.Add("@Refunded", Convert.ToInt64(drRow[TravelBookings.Refunded]));
                    scpa = scComm.Parameters.Add("@CancelReason", drRow[TravelBookings.CancelReason].ToString());
                    scpa = scComm.Parameters.Add("@BookingID", Convert.ToInt64(drRow[TravelBookings.BookingID]));
                    // scpa holds only the last parameter added, so these two settings affect
                    // @BookingID alone. As a plain input it brings nothing back, which is why the
                    // id is re-read from the row below.
                    scpa.Direction = ParameterDirection.Input;
                    scpa.DbType = DbType.Int64;
                    scComm.ExecuteNonQuery();
                    // Example: a row with BookingID 42 makes the method return "42" after the
                    // commit.
                    lngBookingId = Convert.ToInt64(drRow[TravelBookings.BookingID]);
                }
                // If no tables arrived, the transaction commits with no work done and the method
                // returns "0".
                sqlTran.Commit();
                return Convert.ToString(lngBookingId);
            }
            catch (SqlException ex)
            {
                // sqlTran is checked because the exception may come from MakeConnect or
                // BeginTransaction, before any transaction exists. The reset in every finally
                // block keeps a previous call's transaction from being seen here.
                if (sqlTran != null) sqlTran.Rollback();
                return ex.Message;
            }
            finally
            {
                scpa = null;
                // Clearing the shared field after every call is what lets the null check in the
                // catch block rely on it.
                sqlTran = null;
                scComm = null;
                DisposeConnect();
            }
        }
#endregion
        #region"Currncy Master  Save"
        /// <summary>
        /// Saves a currency header and then its denomination rows in one transaction. The header
        /// id, either generated for a new record or taken from the row, is returned and also
        /// stamped on every detail row.
        /// </summary>
        [WebMethod(Description = "CurrencyMasterSave")]
        public string CurrencyMasterSave(XmlDocument xmlDoc)
        {
            SqlCommand scComm = null;
            SqlParameter scpa = new SqlParameter();
            DataSet dsXmlToDataSet = new DataSet();
            long lngCurrencyId = 0;

            dsXmlToDataSet = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                if (dsXmlToDataSet.Tables.Count > 0)
                {
                    scComm = new SqlCommand();
                    scpa = new SqlParameter();
                    scComm.Connection = SqlCon;
                    scComm.CommandText = "CurrencyMaster_Save";
                    scComm.CommandType = CommandType.StoredProcedure;
                    scComm.Transaction = sqlTran;
                    // Only the first row of the header table is used. The table must exist, since
                    // the Tables.Count guard does not look it up by name.
                    DataRow drRow = dsXmlToDataSet.Tables[CurrencyMasterConstants.TableName].Rows[0];
                    scpa = scComm.Parameters.Add("@CurrencyCode", drRow[CurrencyMasterConstants.CurrencyCode].ToString());
                    scpa = scComm.Parameters.Add("@Currency", drRow[CurrencyMasterConstants.Currency].ToString());
                    scpa = scComm.Parameters.Add("@Symbol", drRow[CurrencyMasterConstants.Symbol].ToString());
                    scpa = scComm.Parameters.Add("@Active", Convert.ToInt64(drRow[CurrencyMasterConstants.Active]));
                    // OpType "New" sends the created-by pair and any other value sends the
                    // modified-by pair, so the procedure receives only one of the two audit pairs
                    // per call.
                    if (drRow[TravelFlightMasters.OpType].ToString() == "New")
                    {
                        scpa = scComm.Parameters.Add("@CreatedBy", drRow[CurrencyMasterConstants.CreatedBy].ToString());
                        scpa = scComm.Parameters.Add("@CreatedDate", drRow[CurrencyMasterConstants.CreatedDate].ToString());
                    }
                    else
                    {
                        scpa = scComm.Parameters.Add("@ModifiedBy", drRow[CurrencyMasterConstants.CreatedBy].ToString());
                        scpa = scComm.Parameters.Add("@ModifiedDate", drRow[CurrencyMasterConstants.CreatedDate].ToString());

                    }

                    scpa = scComm.Parameters.Add("@Optype", drRow[CurrencyMasterConstants.OpType].ToString());
                    scpa = scComm.Parameters.Add("@CurrencyId", Convert.ToInt64(drRow[CurrencyMasterConstants.CurrencyId]));
                    // @CurrencyId is the last parameter added, so scpa refers to it here. Making
                    // it InputOutput lets the procedure write an id back into scpa.Value.
                    scpa.Direction = ParameterDirection.InputOutput;
                    scpa.DbType = DbType.Int64;

                    scComm.ExecuteNonQuery();

                    // For a new record the id comes from the output parameter: row CurrencyId 0 in
                    // and 15 written back yields 15. For an edit the row's own CurrencyId is kept.
                    // The comparison is case-sensitive, so "new" counts as an edit.
                    if (drRow[CurrencyMasterConstants.OpType].ToString() == "New")
                    {


                        lngCurrencyId = Convert.ToInt64(scpa.Value);
                    }
                    else
                    {
                        lngCurrencyId = Convert.ToInt64(drRow[CurrencyMasterConstants.CurrencyId]);
                    }

                    // The detail table must be present, because a missing name makes the indexer
                    // return null and the Rows access below then throws. An empty detail table
                    // simply saves no denominations.
                    DataTable dtDtl = dsXmlToDataSet.Tables[CurrencyMasterConstants.TableNameDtl];

                    for (int i = 0; i < dtDtl.Rows.Count; i++)
                    {
                        // Each denomination gets a fresh command bound to the same connection and
                        // transaction, so a SqlException on any row rolls back the header as well.
                        scComm = new SqlCommand();
                        scpa = new SqlParameter();
                        scComm.Connection = SqlCon;
                        scComm.CommandText = "USP_CurrencyDtlSave";
                        scComm.CommandType = CommandType.StoredProcedure;
                        scComm.Transaction = sqlTran;
                        // The header id found above links every detail row, whether it was just
                        // generated or already existed.
                        scpa = scComm.Parameters.Add("@CurrencyId", lngCurrencyId);
                        scpa = scComm.Parameters.Add("@Denomination", Convert.ToString(dtDtl.Rows[i][CurrencyMasterConstants.Denomination]));
                        scpa = scComm.Parameters.Add("@OpType", dtDtl.Rows[i][CurrencyMasterConstants.OpType].ToString());

                        scComm.ExecuteNonQuery();


                    }
                }


                sqlTran.Commit();
                // Returns the header id as text, or "0" when no tables arrived.
                return Convert.ToString(lngCurrencyId);
            }
            catch (SqlException ex)
            {
                if (sqlTran != null) sqlTran.Rollback();
                return ex.Message;
            }
            finally
            {
                scpa = null;
                sqlTran = null;
                scComm = null;
                DisposeConnect();
            }
        }
        #endregion

        #region " Currency Price Save "

        /// <summary>
        /// Replaces a branch's currency rates in one transaction. It deletes the existing rates for
        /// the branch in the first row, then inserts every row of the same header table, and
        /// returns "1" on success.
        /// </summary>
        [WebMethod(Description = "Currency Price Master")]
        public string CurrencyPriceSave(XmlDocument xmlDoc)
        {
            SqlCommand scComm = null;
            SqlParameter scpa = new SqlParameter();
            DataSet dsXmlToDataSet = new DataSet();
            long lngCurrencyId = 0;
            int i;
            int j;
            dsXmlToDataSet = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();

                // Unlike the other methods, this looks up the header table by name with no
                // table-count check, so the table must exist. With zero rows nothing runs, and the
                // transaction still commits and returns "1".
                if (dsXmlToDataSet.Tables[CurrencyPriceMst.HdrTableName].Rows.Count > 0)
                {
                    scComm = new SqlCommand();
                    scpa = new SqlParameter();
                    scComm.Connection = SqlCon;
                    scComm.CommandText = "USP_CPrice_Del";
                    scComm.CommandType = CommandType.StoredProcedure;
                    scComm.Transaction = sqlTran;
                    // Only the first row's BranchId is cleared. Rows carrying other branch ids are
                    // inserted without their existing rates being deleted first.
                    scpa = scComm.Parameters.Add("@BranchId", Convert.ToInt64(dsXmlToDataSet.Tables[CurrencyPriceMst.HdrTableName].Rows[0][CurrencyPriceMst.BranchId]));
                

                    scComm.ExecuteNonQuery();

                  

                    // The same header table feeds both the delete and the inserts; there is no
                    // separate detail table.
                    DataTable dtDetails = dsXmlToDataSet.Tables[CurrencyPriceMst.HdrTableName];

                    // Each row becomes one USP_CPriceSave call, passing its CPriceId, company,
                    // branch, currency, and buying and selling rates converted to double.
                    for (j = 0; j < dtDetails.Rows.Count; j++)
                    {
                        scComm = new SqlCommand();
                        scpa = new SqlParameter();
                        scComm.Connection = SqlCon;
                        scComm.CommandText = "USP_CPriceSave";
                        scComm.CommandType = CommandType.StoredProcedure;
                        scComm.Transaction = sqlTran;
                        scpa = scComm.Parameters.Add("@CPriceId", Convert.ToInt64(dtDetails.Rows[j][CurrencyPriceMst.CPriceId]));
                        scpa = scComm.Parameters.Add("@CompanyId", Convert.ToInt64(dtDetails.Rows[j][CurrencyPriceMst.CompanyId]));
                        scpa = scComm.Parameters.Add("@BranchId", Convert.ToInt64(dtDetails.Rows[j][CurrencyPriceMst.BranchId]));
                        scpa = scComm.Parameters.Add("@CurrencyId", Convert.ToInt64(dtDetails.Rows[j][CurrencyPriceMst.CurrencyId]));
                        scpa = scComm.Parameters.Add("@BuyingRate", Convert.ToDouble(dtDetails.Rows[j][CurrencyPriceMst.BuyingRate]));
                        scpa = scComm.Parameters.Add("@SellingRate", Convert.ToDouble(dtDetails.Rows[j][CurrencyPriceMst.SellingRate]));

                        scComm.ExecuteNonQuery();


                    }

                  
                }


                sqlTran.Commit();
                // No id is returned: success is the literal "1", and failure is a SqlException
                // message.
                return "1";
            }
            catch (SqlException ex)
            {
                if (sqlTran != null) sqlTran.Rollback();
                return ex.Message;
            }
            finally
            {
                scpa = null;
                sqlTran = null;
                scComm = null;
                DisposeConnect();
            }

        }

        #endregion

        #region "Goods Save"
        /// <summary>
        /// Saves a single goods record and returns its id. The id is generated by the procedure for
        /// a new record or taken from the row for an edit.
        /// </summary>
        [WebMethod(Description = "Goods Save")]
        public string GoodsSave(XmlDocument xmlDoc)
        {
            SqlCommand scComm = null;
            SqlParameter scpa = new SqlParameter();
            DataSet dsXmlToDataSet = new DataSet();
            long lngGoodsId = 0;

            dsXmlToDataSet = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();
                if (dsXmlToDataSet.Tables.Count > 0)
                {
                    scComm = new SqlCommand();
                    scpa = new SqlParameter();
                    scComm.Connection = SqlCon;
                    scComm.CommandText = "USPGoodsSAVE";
                    scComm.CommandType = CommandType.StoredProcedure;
                    scComm.Transaction = sqlTran;
                    DataRow drRow = dsXmlToDataSet.Tables[GoodsMaster.TableName].Rows[0];
                    scpa = scComm.Parameters.Add("@GoodsName", drRow[GoodsMaster.GoodsName].ToString());
                    // Price goes through SimulateVal.Val, while the Int64 columns use
                    // Convert.ToInt64. Convert.ToInt64 throws on a DBNull or non-numeric cell, and
                    // that exception is not a SqlException, so it bypasses the rollback in the
                    // catch block.
                    scpa = scComm.Parameters.Add("@Price", SimulateVal.Val(drRow[GoodsMaster.Price].ToString()));
                    scpa = scComm.Parameters.Add("@Active", Convert.ToInt64(drRow[GoodsMaster.Active]));
                    // New records send CreatedBy and CreatedDate; any other OpType sends
                    // ModifiedBy and ModifiedDate instead.
                    if (drRow[SourceMaster.OpType].ToString() == "New")
                    {
                        scpa = scComm.Parameters.Add("@CreatedBy", Convert.ToInt64(drRow[GoodsMaster.CreatedBy]));
                        scpa = scComm.Parameters.Add("@CreatedDate", drRow[GoodsMaster.CreatedDate].ToString());
                    }
                    else
                    {
                        scpa = scComm.Parameters.Add("@ModifiedBy", Convert.ToInt64(drRow[GoodsMaster.ModifiedBy]));
                        scpa = scComm.Parameters.Add("@ModifiedDate", drRow[GoodsMaster.ModifiedDate].ToString());

                    }
                    scpa = scComm.Parameters.Add("@HSCode", drRow[GoodsMaster.HSCode].ToString());
                    scpa = scComm.Parameters.Add("@Optype", drRow[GoodsMaster.OpType].ToString());
                    scpa = scComm.Parameters.Add("@Not_Applicable", drRow[GoodsMaster.Not_Applicable].ToString());
                    // This parameter is added last so that scpa points at it when Direction and
                    // DbType are set below. Moving another Add after this line would put the
                    // InputOutput setting on the wrong parameter.
                    scpa = scComm.Parameters.Add("@GoodsId", Convert.ToInt64(drRow[GoodsMaster.GoodseId]));
                    scpa.Direction = ParameterDirection.InputOutput;
                    scpa.DbType = DbType.Int64;

                    scComm.ExecuteNonQuery();

                    // Example: a new goods row with GoodsId 0 returns whatever id the procedure
                    // wrote to @GoodsId, while an edited row with id 7 returns "7".
                    if (drRow[GoodsMaster.OpType].ToString() == "New")
                    {


                        lngGoodsId = Convert.ToInt64(scpa.Value);
                    }
                    else
                    {
                        lngGoodsId = Convert.ToInt64(drRow[GoodsMaster.GoodseId]);
                    }

                }


                sqlTran.Commit();
                return Convert.ToString(lngGoodsId);
            }
            catch (SqlException ex)
            {
                if (sqlTran != null) sqlTran.Rollback();
                return ex.Message;
            }
            finally
            {
                scpa = null;
                sqlTran = null;
                scComm = null;
                DisposeConnect();
            }
        }
        #endregion

        #region "Profit Margin Save"
        /// <summary>
        /// Replaces the profit margins for a branch in one transaction. It deletes by the first
        /// row's BranchID, then saves one margin per row of the same table.
        /// </summary>
        [WebMethod(Description = "Profit Margin Save")]
        public string ProfitMarginSave(XmlDocument xmlDoc)
        {

            SqlCommand scComm = null;
            SqlParameter scpa = new SqlParameter();
            DataSet dsXmlToDataSet = new DataSet();
            long lngResult = 0; ;
            int i;
            int j;
            dsXmlToDataSet = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            // Starts empty and is set to "1" after each save call completes, and that value is
            // what the method returns on commit.
            string strProfitID = string.Empty;
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();

                if (dsXmlToDataSet.Tables.Count > 0)
                {

                    // The table is reached through FuelChargeMasterConstants.HdrTableName, and its
                    // first row supplies the branch whose margins are deleted. The table must
                    // therefore exist and hold at least one row before the delete runs.
                    DataRow drRow = dsXmlToDataSet.Tables[FuelChargeMasterConstants.HdrTableName].Rows[0];


                    scComm = new SqlCommand();
                    scpa = new SqlParameter();
                    scComm.Connection = SqlCon;
                    scComm.CommandText = "USPProfitMarginDelete";
                    scComm.CommandType = CommandType.StoredProcedure;
                    scComm.Transaction = sqlTran;
                    scpa = scComm.Parameters.Add("@Branch_ID", Convert.ToInt64(drRow["BranchID"]));



                    // These settings apply to @Branch_ID, the only parameter on the delete
                    // command.
                    scpa.Direction = ParameterDirection.Input;
                    scpa.DbType = DbType.Int64;

                    scComm.ExecuteNonQuery();
                    // A NullReferenceException inside the save loop is swallowed, so the method
                    // still commits the delete and any rows saved before it. Other exceptions,
                    // such as a failed Convert, are not caught by this block.
                    try
                    {
                        if (dsXmlToDataSet.Tables[FuelChargeMasterConstants.HdrTableName].Rows.Count > 0)
                        {

                            DataTable dtDetails = dsXmlToDataSet.Tables[FuelChargeMasterConstants.HdrTableName];

                            for (j = 0; j < dtDetails.Rows.Count; j++)
                            {
                                scComm = new SqlCommand();
                                scpa = new SqlParameter();
                                scComm.Connection = SqlCon;
                                scComm.CommandText = "USPProfitMarginSave";

                                scComm.CommandType = CommandType.StoredProcedure;
                                scComm.Transaction = sqlTran;

                                // Columns are read by literal names (CompanyID, BranchID,
                                // ShipperLinerId, Source, ProfitMargin) rather than constants, so
                                // they must match the column names in the incoming XML exactly.
                                scpa = scComm.Parameters.Add("@CompanyID", Convert.ToInt64(dtDetails.Rows[j]["CompanyID"]));
                                scpa = scComm.Parameters.Add("@Branch_ID", Convert.ToInt64(dtDetails.Rows[j]["BranchID"]));
                                scpa = scComm.Parameters.Add("@Shipper_ID", Convert.ToInt64(dtDetails.Rows[j]["ShipperLinerId"]));
                                scpa = scComm.Parameters.Add("@Source_Type", dtDetails.Rows[j]["Source"].ToString()); 
                                scpa = scComm.Parameters.Add("@Profit_Margin", Convert.ToDouble(dtDetails.Rows[j]["ProfitMargin"]));
                                scComm.ExecuteNonQuery();
                                strProfitID = "1";
                            }
                        }
                    }
                    catch (NullReferenceException)
                    {

                    }
                }



                sqlTran.Commit();
                return strProfitID;
            }



            catch (SqlException ex)
            {
                if (sqlTran != null) sqlTran.Rollback();
                return ex.Message;
            }
            finally
            {
                scpa = null;
                sqlTran = null;
                scComm = null;
                DisposeConnect();
            }


        }
        #endregion

        #region "Opening Balance Save"
        /// <summary>
        /// Saves an opening-balance header and its currency lines in one transaction. The header
        /// id, generated for a new header or taken from the row for an edit, is passed to every
        /// line and returned.
        /// </summary>
        [WebMethod(Description = "Opening Balance Save")]
        public string OpeningBalance_Curr(XmlDocument xmlDoc)
        {

            SqlCommand scComm = null;
            SqlParameter scpa = new SqlParameter();
            DataSet dsXmlToDataSet = new DataSet();
            long lngResult = 0; ;
            int i;
            int j;
            dsXmlToDataSet = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            string strProfitID = string.Empty;
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();

                if (dsXmlToDataSet.Tables.Count > 0)
                {

                    scComm = new SqlCommand();
                    scpa = new SqlParameter();
                    scComm.Connection = SqlCon;
                    scComm.CommandText = "USP_OpeningBal_HdrSave";

                    scComm.CommandType = CommandType.StoredProcedure;
                    scComm.Transaction = sqlTran;
                    // Table names are literal strings here. The header table must exist with at
                    // least one row, and only its first row is saved.
                    DataRow drRow = dsXmlToDataSet.Tables["TblOpeningBal_Hdr"].Rows[0];

                    scpa = scComm.Parameters.Add("@CompanyID", Convert.ToInt64(drRow["CompanyID"]));
                    scpa = scComm.Parameters.Add("@BranchID", Convert.ToInt64(drRow["BranchID"]));
                    scpa = scComm.Parameters.Add("@OpeningDate", drRow["OpeningDate"].ToString());
                    // NetAmt passes the raw cell to SimulateVal.Val, while the id and user columns
                    // use Convert.ToInt64.
                    scpa = scComm.Parameters.Add("@NetAmt", SimulateVal.Val(drRow["NetAmt"]));
                    scpa = scComm.Parameters.Add("@CreatedBy", Convert.ToInt64(drRow["CreatedBy"]));
                    scpa = scComm.Parameters.Add("@CreatedOn", drRow["CreatedOn"].ToString());
                    scpa = scComm.Parameters.Add("@ModifiedBy", Convert.ToInt64(drRow["ModifiedBy"]));
                    scpa = scComm.Parameters.Add("@ModifiedOn", drRow["ModifiedOn"].ToString());
                    scpa = scComm.Parameters.Add("@OpType", drRow["OpType"].ToString());
                    // @OpenBalId is added last so the Direction and DbType lines below apply to
                    // it, and the value the procedure leaves there can be read after execution.
                    scpa = scComm.Parameters.Add("@OpenBalId", Convert.ToInt64(drRow["OpenBalId"]));

                    scpa.Direction = ParameterDirection.InputOutput;
                    scpa.DbType = DbType.Int64;
                    scComm.ExecuteNonQuery();
                    // Example: a new header with OpenBalId 0 takes the id written back to
                    // @OpenBalId, say 31, and every line below is saved against 31. An edit keeps
                    // the row's OpenBalId.
                    if (drRow["OpType"].ToString() == "New")
                    {


                        lngResult = Convert.ToInt64(scpa.Value);
                    }
                    else
                    {
                        lngResult = Convert.ToInt64(drRow["OpenBalId"]);
                    }


                }

                // This check repeats the first one, so lines are saved only when the header step
                // above has also run.
                if (dsXmlToDataSet.Tables.Count > 0)
                {
                    try
                    {
                        // If TblOpeningBal_Dtl is absent, the indexer yields null and the Rows
                        // access throws NullReferenceException. The empty catch below absorbs it,
                        // so the header alone is committed.
                        if (dsXmlToDataSet.Tables["TblOpeningBal_Dtl"].Rows.Count > 0)
                        {

                            DataTable dtDetails = dsXmlToDataSet.Tables["TblOpeningBal_Dtl"];

                            for (j = 0; j < dtDetails.Rows.Count; j++)
                            {
                                scComm = new SqlCommand();
                                scpa = new SqlParameter();
                                scComm.Connection = SqlCon;
                                scComm.CommandText = "USP_OpeningBal_DtlSave";

                                scComm.CommandType = CommandType.StoredProcedure;
                                scComm.Transaction = sqlTran;

                                scpa = scComm.Parameters.Add("@OpenBal_Dtl_Id", Convert.ToInt64(dtDetails.Rows[j]["OpenBal_Dtl_Id"]));
                                // Uses the header id from above rather than a column of the line,
                                // which is what ties each line to a newly generated header.
                                scpa = scComm.Parameters.Add("@OpenBalId", lngResult);
                                scpa = scComm.Parameters.Add("@CurrencyId", Convert.ToInt64(dtDetails.Rows[j]["CurrencyId"]));
                                scpa = scComm.Parameters.Add("@Qty", Convert.ToDouble(dtDetails.Rows[j]["Qty"]));
                                scpa = scComm.Parameters.Add("@Rate", Convert.ToDouble(dtDetails.Rows[j]["Rate"]));
                                scpa = scComm.Parameters.Add("@Total", Convert.ToDouble(dtDetails.Rows[j]["Total"]));
                                // Each line sends its own OpType together with its OpenBal_Dtl_Id,
                                // separate from the header's OpType.
                                scpa = scComm.Parameters.Add("@OpType", dtDetails.Rows[j]["OpType"].ToString());


                                scComm.ExecuteNonQuery();

                            }
                        }
                    }
                    catch (NullReferenceException)
                    {

                    }
                }



                sqlTran.Commit();
                return Convert.ToString(lngResult);
            }



            catch (SqlException ex)
            {
                if (sqlTran != null) sqlTran.Rollback();
                return ex.Message;
            }
            finally
            {
                scpa = null;
                sqlTran = null;
                scComm = null;
                DisposeConnect();
            }


        }
        #endregion

        #region"Box Size Save"
        /// <summary>
        /// Saves one box size record and returns its id, read from the InputOutput parameter for a
        /// new record or from the row for an edit.
        /// </summary>
        [WebMethod(Description = "Box Size Save")]
        public string BoxSizeSave(XmlDocument xmlDoc)
        {
            SqlCommand scComm = null;
            SqlParameter scpa = new SqlParameter();
            DataSet dsXmlToDataSet = new DataSet();
            long lngBoxSizeId = 0;
            dsXmlToDataSet = XMLDeSerializer.ConvertToDataSet(xmlDoc);
            try
            {
                MakeConnect();
                sqlTran = SqlCon.BeginTransaction();

                if (dsXmlToDataSet.Tables.Count > 0)
                {
                    scComm = new SqlCommand();
                    scpa = new SqlParameter();
                    scComm.Connection = SqlCon;
                    scComm.CommandText = "USP_BOXSIZE_SAVE";

                    scComm.CommandType = CommandType.StoredProcedure;
                    scComm.Transaction = sqlTran;
                    DataRow drRow = dsXmlToDataSet.Tables[BoxSizeMasterConstats.TableName].Rows[0];
                    // The three dimensions and BoxTypeId pass through SimulateVal.Val, while
                    // BoxSize is sent as the raw cell and Active as text.
                    scpa = scComm.Parameters.Add("@BoxLength", SimulateVal.Val(drRow[BoxSizeMasterConstats.BoxLength]));
                    scpa = scComm.Parameters.Add("@BoxWidth", SimulateVal.Val(drRow[BoxSizeMasterConstats.BoxWidth]));
                    scpa = scComm.Parameters.Add("@BoxHeight", SimulateVal.Val(drRow[BoxSizeMasterConstats.BoxHeight]));
                    scpa = scComm.Parameters.Add("@Dimension", drRow[BoxSizeMasterConstats.Dimension].ToString());
                    scpa = scComm.Parameters.Add("@BoxSize", drRow[BoxSizeMasterConstats.BoxSize]);
                    scpa = scComm.Parameters.Add("@BoxTypeId", SimulateVal.Val(drRow[BoxSizeMasterConstats.BoxTypeId]));
                    scpa = scComm.Parameters.Add("@Active", drRow[BoxSizeMasterConstats.Active].ToString());
                    // New records send CreatedBy and CreatedDate; other OpType values send
                    // ModifyBy and ModifyDate instead.
                    if (drRow[BoxSizeMasterConstats.OpType].ToString() == "New")
                    {
                        scpa = scComm.Parameters.Add("@CreatedBy", Convert.ToInt64(drRow[BoxSizeMasterConstats.CreatedBy]));
                        scpa = scComm.Parameters.Add("@CreatedDate", drRow[BoxSizeMasterConstats.CreatedDate].ToString());
                    }
                    else
                    {
                        scpa = scComm.Parameters.Add("@ModifyBy", Convert.ToInt64(drRow[BoxSizeMasterConstats.ModifyBy]));
                        scpa = scComm.Parameters.Add("@ModifyDate", drRow[BoxSizeMasterConstats.ModifyDate].ToString());
                    }
                    scpa = scComm.Parameters.Add("@Optype", drRow[BoxSizeMasterConstats.OpType].ToString());
                    // As in the other saves, the id parameter is added last so scpa refers to it
                    // when it is switched to InputOutput.
                    scpa = scComm.Parameters.Add("@BoxSizeId", Convert.ToInt64(drRow[BoxSizeMasterConstats.BoxSizeId]));
                    scpa.Direction = ParameterDirection.InputOutput;
                    scpa.DbType = DbType.Int64;
                    scComm.ExecuteNonQuery();
                    if (drRow[BoxSizeMasterConstats.OpType].ToString() == "New")
                    {
                        lngBoxSizeId = Convert.ToInt64(scpa.Value);
                    }
                    else
                    {
                        lngBoxSizeId = Convert.ToInt64(drRow[BoxSizeMasterConstats.BoxSizeId]);
                    }
                }
                // With no tables, the transaction commits with no work done and "0" is returned.
                sqlTran.Commit();
                return Convert.ToString(lngBoxSizeId);
            }
            catch (SqlException ex)
            {
                if (sqlTran != null) sqlTran.Rollback();
                return ex.Message;
            }
            finally
            {
                scpa = null;
                sqlTran = null;
                scComm = null;
                DisposeConnect();
            }
        }
        #endregion
    }
}
