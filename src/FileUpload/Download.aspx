<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Download.aspx.cs" Inherits="CALLAVEL.TARGET.BS.WebService.FileUpload.Download" %>
<html>
<head runat="server"><title>Download</title></head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
