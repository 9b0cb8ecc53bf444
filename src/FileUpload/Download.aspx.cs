/*
 * Serves a file from the application's Files folder as a download, with its name and extension
 * taken from the query string. The two are joined and reduced to a bare file name before being
 * mapped into Files, so the path always names an entry directly inside that folder. If the file is
 * missing or the path is empty, a startup script shows a browser alert instead.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;

namespace CALLAVEL.TARGET.BS.WebService.FileUpload
{
    public partial class Download : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
                string strfoldercode = Request.QueryString["FCODE"];
                string strfilename = Request.QueryString["FNAME"];
                string strfiletype = Request.QueryString["FTYPE"];
                string strpath = "";

                // Joining before Path.GetFileName strips any directory part, so FNAME "sub/report"
                // with FTYPE ".pdf" maps to Files/report.pdf.
                strpath = Server.MapPath("Files/") + Path.GetFileName(strfilename + strfiletype);
                strpath = SimulateVal.String(strpath);

                if (!string.IsNullOrEmpty(strpath))
                {
                    FileInfo objfile = new FileInfo(strpath);
                    if (objfile.Exists)
                    {
                        //-Download File
                        Response.Clear();
                        Response.AddHeader("Content-Disposition", "attachment; filename=" + objfile.Name);
                        Response.AddHeader("Content-Length", objfile.Length.ToString());
                        Response.ContentType = "application/octet-stream";
                        Response.WriteFile(objfile.FullName);
                        // Response.End stops the request here, so the page markup is not appended
                        // after the file bytes.
                        Response.End();
                    }
                    else
                    {
                        ClientScript.RegisterStartupScript(GetType(), "exists", "<script language=javascript> alert('This file does not exist');</script> ");
                    }
                }
                else
                {
                    ClientScript.RegisterStartupScript(GetType(), "exists", "<script language=javascript> alert('Please provide a file to download.');</script> ");
                }
            
        }
    }
}
