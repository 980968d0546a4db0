/*
 * Draws a Flotr line chart with points from query-string input. Page_Load fills the fields through
 * GetRequestValue, turns off caching, registers the script files and sizes the container div.
 * SetLineScript then builds from those fields a script that declares series s1…sn, one per
 * pointergroup label, with values from the matching ';'-separated list in pointervalue, and draws
 * them on the div with pointername as tick labels. Query-string numbers pass through
 * ToScriptNumber.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

/// <summary>
/// Line chart page. It reads the chart settings from the query string and writes Flotr script that
/// draws one line series per group.
/// </summary>
public class Common_UserControls_flotr_line_aspx : System.Web.UI.Page
{
    protected HtmlGenericControl divContainer;
    protected HtmlForm form1;

    /// <summary>
    /// Raw query-string values; GetRequestValue overwrites these defaults on each load.
    /// </summary>
    private string m_KeyWidth = "";
    private string m_KeyHeight = "";
    private string m_KeyMaxValue = "";
    private string m_KeyPointerName = "";
    private string m_KeyPointerGroup = "";
    private string m_KeyPointerValue = "";

    private void GetRequestValue()
    {
        // A missing parameter gives null here. Because Split is then called on it in
        // SetLineScript, pointergroup, pointervalue and pointername must be present.
        m_KeyWidth = Request.QueryString["width"];
        m_KeyHeight = Request.QueryString["height"];
        m_KeyMaxValue = Request.QueryString["maxvalue"];
        m_KeyPointerName = Request.QueryString["pointername"];
        m_KeyPointerGroup = Request.QueryString["pointergroup"];
        m_KeyPointerValue = Request.QueryString["pointervalue"];
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // This has to run first, because the style below and SetLineScript both read the fields it
        // fills.
        this.GetRequestValue();

        //不暫存頁面
        System.Web.UI.HtmlControls.HtmlMeta meta = new System.Web.UI.HtmlControls.HtmlMeta();
        meta.HttpEquiv = "expires";
        meta.Content = "0";
        Header.Controls.Add(meta);
        // With the expires meta tag, these calls turn off server caching and browser storage and
        // set a past expiry, so each request is drawn afresh.
        Response.Cache.SetNoServerCaching();
        Response.Cache.SetCacheability(System.Web.HttpCacheability.NoCache);
        Response.Cache.SetNoStore();
        Response.Cache.SetExpires(new DateTime(1900, 1, 1, 0, 0, 0, 0));

        // The generated script needs Prototype's document.observe and $ and needs Flotr.draw;
        // ResoveURL maps each site-relative path to a URL for this page.
        this.Page.ClientScript.RegisterClientScriptInclude("prototype", ProjSettings.ResoveURL("Common/Scripts/flotr/prototype.js", this.Page));
        this.Page.ClientScript.RegisterClientScriptInclude("excanvas", ProjSettings.ResoveURL("Common/Scripts/flotr/excanvas.js", this.Page));
        this.Page.ClientScript.RegisterClientScriptInclude("base64", ProjSettings.ResoveURL("Common/Scripts/flotr/base64.js", this.Page));
        this.Page.ClientScript.RegisterClientScriptInclude("canvas2image", ProjSettings.ResoveURL("Common/Scripts/flotr/canvas2image.js", this.Page));
        this.Page.ClientScript.RegisterClientScriptInclude("canvastext", ProjSettings.ResoveURL("Common/Scripts/flotr/canvastext.js", this.Page));
        this.Page.ClientScript.RegisterClientScriptInclude("flotr", ProjSettings.ResoveURL("Common/Scripts/flotr/flotr.js", this.Page));

        // Width and height go into the style only as numbers; anything else becomes null, which
        // the browser ignores.
        this.divContainer.Attributes["style"] = "width:" + ToScriptNumber(m_KeyWidth) + "px;height:" + ToScriptNumber(m_KeyHeight) + "px";
    }

    protected string SetLineScript()
    {
        System.Text.StringBuilder sbRet = new System.Text.StringBuilder(512);

        sbRet.AppendLine("<script type='text/javascript'>");
        sbRet.AppendLine("/* Wait till dom's finished loading*/");
        // Drawing waits for dom:loaded so that the container div exists when $ looks it up by
        // ClientID.
        sbRet.AppendLine("document.observe('dom:loaded', function() {");
        sbRet.AppendLine("    /* Fill series s1 ... sn*/");
        // All series go into one var statement; a comma comes before each series after the first,
        // and the ';' line closes the statement.
        sbRet.AppendLine("    var ");
        for (int i = 0; i < m_KeyPointerGroup.Split(',').Length; i++)
        {
            if (i != 0)
            {
                sbRet.AppendLine(",");
            }
            // The label is encoded so that a quote or backslash in it stays inside the
            // single-quoted literal.
            sbRet.AppendLine("    s" + (i + 1) + "={label:'" + HttpUtility.JavaScriptStringEncode(m_KeyPointerGroup.Split(',')[i]) + "',data:[");

            // Group i takes the i-th ';'-separated list, so pointervalue needs at least as many
            // lists as there are groups, or the index throws.
            string sTmp = m_KeyPointerValue.Split(';')[i];

            // Each value becomes one point; "4,x,6" gives [0,4],[1,null],[2,6], since x doesn't
            // parse.
            for (int j = 0; j < sTmp.Split(',').Length; j++)
            {
                if (j != 0)
                {
                    sbRet.AppendLine(",");
                }
                // Each point is [index, value]. The index selects the tick of the same index
                // from pointername.
                sbRet.AppendLine("[" + j + "," + ToScriptNumber(sTmp.Split(',')[j]) + "]");
            }
            sbRet.AppendLine("]}");
        }
        sbRet.AppendLine("              ;");
        sbRet.AppendLine("    /* Draw the graph*/");
        sbRet.AppendLine("    var f = Flotr.draw($('" + this.divContainer.ClientID + "'), [");
        // This loop uses the same group count, so each declared series is passed to Flotr.draw in
        // order.
        for (int i = 0; i < m_KeyPointerGroup.Split(',').Length; i++)
        {
            if (i != 0)
            {
                sbRet.AppendLine(",");
            }
            sbRet.AppendLine("s" + (i + 1));
        }
        sbRet.AppendLine("], {");
        sbRet.AppendLine("        HtmlText: false,");
        sbRet.AppendLine("        lines: { show: true },");
        sbRet.AppendLine("        points: { show: true },");
        sbRet.AppendLine("        legend: { position: 'nw',backgroundColor: '#D2E8FF',labelBoxMargin:10,margin: 1,backgroundOpacity: 0.5 },");
        sbRet.AppendLine("        yaxis: { min: 0, max: " + ToScriptNumber(m_KeyMaxValue) + ", minorTickFreq: 2 },");
        sbRet.AppendLine("        xaxis: { ticks: [");
        // There is one tick per name at x equal to its index; groups may have more or fewer values
        // than there are names.
        for (int i = 0; i < m_KeyPointerName.Split(',').Length; i++)
        {
            if (i != 0)
            {
                sbRet.AppendLine(",");
            }
            sbRet.AppendLine("[" + i + ",'" + HttpUtility.JavaScriptStringEncode(m_KeyPointerName.Split(',')[i]) + "']");
        }
        sbRet.AppendLine("] }");
        sbRet.AppendLine("    });");
        sbRet.AppendLine("});");
        sbRet.AppendLine("</script>");

        return sbRet.ToString();
    }

    /// <summary>
    /// Returns a JavaScript number literal, or null for null, unparsable, NaN or infinite input;
    /// for example, "1e3" gives 1000 and "abc" gives null.
    /// </summary>
    private static string ToScriptNumber(string sValue)
    {
        double dValue;
        if (sValue != null
            && double.TryParse(sValue.Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dValue)
            && !double.IsNaN(dValue) && !double.IsInfinity(dValue))
        {
            // Round-trip format with the invariant culture keeps '.' as the decimal mark that
            // JavaScript needs.
            return dValue.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
        }
        return "null";
    }

}
