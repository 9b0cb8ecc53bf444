namespace CALLAVEL.TARGET.BS.WebService.FileUpload
{
    public partial class FileTransfer
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Label lbltitle;

        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;

        protected global::System.Web.UI.WebControls.Label lblmsg;

        protected global::System.Web.UI.WebControls.Button btnattach;

        protected global::System.Web.UI.WebControls.Label lblfoldercode;

        protected global::System.Web.UI.WebControls.Label lblfilename;

        protected global::System.Web.UI.WebControls.Label lbltype;

        protected global::System.Web.UI.WebControls.Label lbloptype;
    }
}
