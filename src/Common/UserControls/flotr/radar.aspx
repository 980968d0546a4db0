<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="radar.aspx.cs" Inherits="Common_UserControls_flotr_radar" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title></title>
</head>
<body style="margin:0">
    <form id="form1" runat="server">
        <div id="divContainer" runat="server"></div>
    </form>
    <%= SetRadarScript() %>
</body>
</html>
