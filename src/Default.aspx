<%@ Page Language="C#" ResponseEncoding="utf-8" %>
<%@ Register TagPrefix="flotr" TagName="bar" Src="~/Common/UserControls/flotr/bar.ascx" %>
<%@ Register TagPrefix="flotr" TagName="line" Src="~/Common/UserControls/flotr/line.ascx" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>Flotr charts</title>
</head>
<body>
    <flotr:bar ID="bar1" runat="server" Width="400px" Height="200px" MaxValue="10"
        PointerName="a,b,c" PointerGroup="g1,g2" PointerValue="1,2,3;4,12,6" />
    <flotr:line ID="line1" runat="server" Width="400px" Height="200px" MaxValue="10"
        PointerName="a,b,c" PointerGroup="g1,g2" PointerValue="1,2,3;4,12,6" />
</body>
</html>
