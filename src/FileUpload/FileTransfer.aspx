<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="FileTransfer.aspx.cs" Inherits="CALLAVEL.TARGET.BS.WebService.FileUpload.FileTransfer" %>
<html>
<head runat="server"><title>File Transfer</title></head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <asp:Label ID="lbltitle" runat="server" /><br />
        <asp:FileUpload ID="FileUpload1" runat="server" />
        <asp:Button ID="btnattach" runat="server" Text="Attach" OnClick="btnattach_Click1" /><br />
        <asp:Label ID="lblmsg" runat="server" />
        <asp:Label ID="lblfoldercode" runat="server" Visible="false" />
        <asp:Label ID="lblfilename" runat="server" Visible="false" />
        <asp:Label ID="lbltype" runat="server" Visible="false" />
        <asp:Label ID="lbloptype" runat="server" Visible="false" />
    </form>
</body>
</html>
