namespace CALLAVEL.TARGET.BS.WebService.FileUpload
{
    public partial class Download
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
