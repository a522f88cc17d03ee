<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="Default" %>
<%@ Register Assembly="Stimulsoft.Report" Namespace="Stimulsoft.Report.Web" TagPrefix="cc1" %>
<html>
<head><title>Report designer</title></head>
<body>
    <form id="form1" runat="server">
        <asp:FileUpload ID="FileReport" runat="server" />
        <asp:Button ID="ButtonDesignFile" runat="server" Text="Design uploaded report" OnClick="ButtonDesignFile_Click" /><br />
        <asp:DropDownList ID="DropDownListReport" runat="server">
            <asp:ListItem>Clients.mrt</asp:ListItem>
        </asp:DropDownList>
        <asp:Button ID="ButtonDesignServer" runat="server" Text="Design server report" OnClick="ButtonDesignServer_Click" /><br />
        <asp:Button ID="ButtonDesignNew" runat="server" Text="Design new report" OnClick="ButtonDesignNew_Click" />
        <cc1:StiWebDesigner ID="WebDesigner1" runat="server" OnSaveReport="WebDesigner1_SaveReport" OnGetPreviewDataSet="WebDesigner1_GetPreviewDataSet" />
    </form>
</body>
</html>
