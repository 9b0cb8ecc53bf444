namespace TBS.Common
{
    // Where MasterService.UploadFile keeps the files it is sent: an app-relative virtual folder (MapPath + file name).
    public static class EmailFolder
    {
        public const string ServerTransientStorage = "~/EmailFolder/";
    }
}
