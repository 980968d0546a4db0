<%@ Page Language="C#" ResponseEncoding="utf-8" %>
<%@ Register TagPrefix="flotr" TagName="bar" Src="~/Common/UserControls/flotr/bar.ascx" %>
<%@ Register TagPrefix="flotr" TagName="line" Src="~/Common/UserControls/flotr/line.ascx" %>
<%-- Test page: both controls take each property present in the query string. --%>
<script runat="server">
    void Page_Load(object sender, EventArgs e)
    {
        foreach (UserControl uc in new UserControl[] { bar1, line1 })
            foreach (string sKey in Request.QueryString.AllKeys)
                uc.GetType().GetProperty(sKey).SetValue(uc, Request.QueryString[sKey], null);
    }
</script>
<!DOCTYPE html>
<html><body>
<flotr:bar ID="bar1" runat="server" />
<flotr:line ID="line1" runat="server" />
</body></html>
