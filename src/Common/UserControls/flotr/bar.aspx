<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="bar.aspx.cs" Inherits="Common_UserControls_flotr_bar_aspx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title></title>
</head>
<body style="margin:0">
    <form id="form1" runat="server">
        <div id="divContainer" runat="server"></div>
    </form>
    <%= SetBarScript() %>
</body>
</html>
