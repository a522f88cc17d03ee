<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="EmailTest.aspx.cs" Inherits="EmailTest" %>
<html>
<head><title>E-mail test</title></head>
<body>
    <form id="form1" runat="server">
        From <asp:TextBox ID="EmailFrom" runat="server" /><br />
        To <asp:TextBox ID="EmailTo" runat="server" /><br />
        Subject <asp:TextBox ID="TextSubject" runat="server" /><br />
        <asp:TextBox ID="TextBody" runat="server" TextMode="MultiLine" /><br />
        <asp:Button ID="Email" runat="server" Text="Send" /><br />
        <asp:TextBox ID="ProcessMsg" runat="server" TextMode="MultiLine" ReadOnly="true" />
    </form>
</body>
</html>
