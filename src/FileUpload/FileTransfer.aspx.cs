/*
 * Lets a user upload one file into the application's Files folder under a name and extension set
 * by the query string. Page_Load copies FCODE, FNAME, FTYPE and OPTYPE into labels on every
 * request. The button handler then reads the target name, required extension and operation mode
 * back from those labels. The upload is stored under the query-string name rather than the posted
 * file's name, and every outcome is reported through lblmsg.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Drawing;
using System.IO;

namespace CALLAVEL.TARGET.BS.WebService.FileUpload
{
    public partial class FileTransfer : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            lblfoldercode.Text = Request.QueryString["FCODE"];
            lblfilename.Text = Request.QueryString["FNAME"];
            lbltype.Text = Request.QueryString["FTYPE"];
            lbloptype.Text = Request.QueryString["OPTYPE"];
            // The extension is HTML-encoded before it goes into the title, giving for example
            // "File Attachment(*.pdf)".
            lbltitle.Text = "File Attachment(*" + HttpUtility.HtmlEncode(lbltype.Text) + ")";

        }

        protected void btnattach_Click1(object sender, EventArgs e)
        {
            FileInfo objfile = null;
            try
            {
                string strext = "";
                string strpath = "";
                strpath = Server.MapPath("Files/");
                string strfilepath = "";

                strext = Path.GetExtension(this.FileUpload1.PostedFile.FileName);

                // The posted extension must match the expected one regardless of case, so a ".pdf"
                // label accepts "scan.PDF". Extensions the web server may execute or treat as
                // configuration are refused even when they match.
                if (SimulateVal.String(lbltype.Text).ToUpper() != SimulateVal.String(strext.ToUpper())
                    || Array.IndexOf(new[] { ".ASPX", ".ASMX", ".ASHX", ".AXD", ".REM", ".SOAP", ".SVC", ".XAMLX", ".XOML", ".CONFIG" }, strext.ToUpper()) >= 0)
                {
                    lblmsg.Text = "Invalid File Format";
                    lblmsg.Visible = true;
                    lblmsg.ForeColor = Color.Red;
                    return;
                }

                if (!string.IsNullOrEmpty(strext) & (!string.IsNullOrEmpty(SimulateVal.String(lblfilename.Text))))
                {
                    // Path.GetFileName keeps only the last segment of the supplied name, so the
                    // file always lands directly in Files.
                    strfilepath = strpath + Path.GetFileName(SimulateVal.String(lblfilename.Text)) + SimulateVal.String(lbltype.Text);
                    objfile = new FileInfo(strfilepath);
                    // With NEW an existing file is refused, with EDIT it is deleted and replaced
                    // by the upload, and in every other case the upload is saved to the path.
                    if (objfile.Exists & (SimulateVal.String(lbloptype.Text) == "NEW"))
                    {
                        lblmsg.Text = "File Name Already Exist";
                        lblmsg.Visible = true;
                        lblmsg.ForeColor = Color.Red;
                        return;
                    }
                    else if (objfile.Exists & (lbloptype.Text == "EDIT"))
                    {
                        objfile.Delete();
                        this.FileUpload1.SaveAs(strfilepath);
                        lblmsg.Text = "File Reloaded Successfully";
                        lblmsg.Visible = true;
                        lblmsg.ForeColor = Color.Blue;

                    }
                    else
                    {
                        this.FileUpload1.SaveAs(strfilepath);
                        lblmsg.Text = "File Uploaded Successfully";
                        lblmsg.Visible = true;
                        lblmsg.ForeColor = Color.Blue;
                    }
                }
                else
                {
                    lblmsg.Text = "Input File Path is Invalid";
                    lblmsg.Visible = true;
                    lblmsg.ForeColor = Color.Red;
                    return;
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as a failed save, appears as its message in the label
                // instead of failing the page.
                lblmsg.Text = ex.Message;
                lblmsg.Visible = true;
                lblmsg.ForeColor = Color.Red;
            }
            finally
            {
                if (objfile != null)
                {
                    objfile = null;
                }
            }
            
        }
    }
}
