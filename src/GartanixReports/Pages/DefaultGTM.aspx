<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DefaultGTM.aspx.cs" Inherits="DefaultGTM" %>
<html>
<head><title>GoToMeeting API</title></head>
<body>
    <form id="form1" runat="server">
        URL <asp:TextBox ID="URLGTM" runat="server" Width="500" /><br />
        Method <asp:TextBox ID="MethodGTM" runat="server" /><br />
        Content type <asp:TextBox ID="ContentTypeGTM" runat="server" Text="application/json" /><br />
        <asp:TextBox ID="RequestGTM" runat="server" TextMode="MultiLine" /><br />
        <asp:Button ID="ButtonGTMCM" runat="server" Text="Create meeting" OnClick="ButtonGTMCM_Click" />
        <asp:Button ID="ButtonGTMGM" runat="server" Text="Get meeting" OnClick="ButtonGTMGM_Click" />
        <asp:Button ID="ButtonGTMUM" runat="server" Text="Update meeting" OnClick="ButtonGTMUM_Click" />
        <asp:Button ID="ButtonGTMDM" runat="server" Text="Delete meeting" OnClick="ButtonGTMDM_Click" /><br />
        <asp:TextBox ID="ResponseGTM" runat="server" TextMode="MultiLine" />
    </form>
</body>
</html>
