<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="EventChecker.aspx.cs" Inherits="Gartanix.TALVANIA.UI.Controls.EventChecker" %>
<html>
<head><title>EventLog Checker</title></head>
<body>
    <form id="form1" runat="server">
        <asp:TextBox ID="TextBox1" runat="server" />
    </form>
</body>
</html>
