/*
 * Checks the line chart's settings and points a frame element at line.aspx so it draws the chart.
 * Properties are set before load. Page_Load calls validate, which fills _sError and rewrites
 * _sPointerValue with values capped at MaxValue. If no error was collected, the frame's size and
 * query string are built from these fields; otherwise the frame is hidden and spanErr shows
 * NullMsg or the collected messages.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class Common_UserControls_flotr_line : System.Web.UI.UserControl
{
    protected HtmlGenericControl lineFrame;
    protected HtmlGenericControl spanErr;

    /// <summary>
    /// Width and height are kept as numeric text with any "px" removed, because Page_Load converts
    /// them with Convert.ToInt16.
    /// </summary>
    private string _sWidth = "400";
    private string _sHeight = "200";
    private string _sNullMsg = "";
    private string _sMaxValue = "";
    /// <summary>
    /// PointerName and PointerGroup are comma lists. PointerValue is a semicolon list of comma
    /// lists, with one value per pointer name in each.
    /// </summary>
    private string _sPointerName = "";
    private string _sPointerGroup = "";
    private string _sPointerValue = "";
    /// <summary>
    /// Collects HTML error lines. The chart is rendered only while this stays empty.
    /// </summary>
    private string _sError = "";

    public string Width
    {
        set
        {
            // Lower-casing first removes "px" in any letter case. For example, "250Px" becomes
            // "250".
            this._sWidth = value.ToLower().Replace("px", "");
        }
    }
    public string Height
    {
        set
        {
            this._sHeight = value.ToLower().Replace("px", "");
        }
    }
    public string MaxValue
    {
        set
        {
            this._sMaxValue = value;
        }
    }
    public string NullMsg
    {
        set
        {
            this._sNullMsg = value;
        }
    }
    public string PointerName
    {
        set
        {
            this._sPointerName = value;
        }
    }
    public string PointerGroup
    {
        set
        {
            this._sPointerGroup = value;
        }
    }
    public string PointerValue
    {
        set
        {
            this._sPointerValue = value;
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // validate has to run first, because it fills _sError and also rewrites _sPointerValue
        // into the clamped form that goes into the URL.
        this.validate();

        if (this._sError == "")
        {
            this.spanErr.Visible = false;
            // The frame is 10 px larger than the chart on each axis. For example, height "200"
            // becomes "210px".
            this.lineFrame.Attributes["width"] = (Convert.ToInt16(this._sWidth) + 10) + "px";
            this.lineFrame.Attributes["height"] = (Convert.ToInt16(this._sHeight) + 10) + "px";
            this.lineFrame.Attributes["style"] = "padding:4px";

            // Each field is URL-encoded so list separators pass through as data. Here maxvalue is
            // added to the string after ResolveClientUrl has produced its result.
            this.lineFrame.Attributes["src"] = this.ResolveClientUrl("~/Common/UserControls/flotr/line.aspx?width="
                                                                        + Server.UrlEncode(this._sWidth)
                                                                        + "&height=" + Server.UrlEncode(this._sHeight)
                                                                        + "&pointername=" + Server.UrlEncode(this._sPointerName)
                                                                        + "&pointergroup=" + Server.UrlEncode(this._sPointerGroup)
                                                                        + "&pointervalue=" + Server.UrlEncode(this._sPointerValue)) + "&maxvalue=" + Server.UrlEncode(this._sMaxValue);
        }
        else
        {
            this.lineFrame.Visible = false;
            // NullMsg, when set, replaces the detailed error list.
            if (this._sNullMsg != "")
                this.spanErr.InnerHtml = "<br/>" + this._sNullMsg + "<br/><br/>";
            else
                this.spanErr.InnerHtml = this._sError;
        }
    }
    private void validate()
    {
        try
        {
            //驗證指標名稱不得為空
            for (int i = 0; i < this._sPointerName.Split(',').Length; i++)
            {
                // An empty PointerName still splits into one empty element, so it reports the
                // first name as empty.
                if (this._sPointerName.Split(',')[i].ToString().Trim() == "")
                {
                    this._sError += "第" + (i + 1) + "個指標名稱不得為空<br/>";
                }
            }

            //驗證值組名稱不得為空
            if (this._sPointerGroup.Split(',').Length == this._sPointerValue.Split(';').Length)
            {

                // The counts were just found equal, so index i is valid in both the group split
                // and the value split.
                for (int i = 0; i < this._sPointerGroup.Split(',').Length; i++)
                {
                    if (this._sPointerGroup.Split(',')[i].ToString().Trim() == "")
                    {
                        this._sError += "第" + (i + 1) + "個值組名稱不得為空<br/>";
                    }

                    if (this._sPointerValue.Split(';')[i].ToString().Trim() == "")
                    {
                        this._sError += "第" + (i + 1) + "組值組群組內容不得為空<br/>";
                    }
                }
            }
            else
            {
                this._sError += "值組名稱數量與值組群組數量不合<br/>";
            }

            //驗證內容值是否都存在及為數值，且不得超過指標最大值上限
            string sTmpValue = "";
            // Each value group is checked and rebuilt into sTmp2, and the rebuilt groups are
            // joined with ';' into sTmpValue.
            for (int i = 0; i < this._sPointerValue.Split(';').Length; i++)
            {
                string sTmp = this._sPointerValue.Split(';')[i].ToString().Trim();

                string sTmp2 = "";

                // When the value count differs from the name count, the group gets one mismatch
                // message and its values are skipped.
                if (this._sPointerName.Split(',').Length == sTmp.Split(',').Length)
                {
                    for (int j = 0; j < sTmp.Split(',').Length; j++)
                    {
                        if (sTmp.Split(',')[j].ToString().Trim() == "")
                        {
                            this._sError += "第" + (i + 1) + "組值組群組第" + (j + 1) + "個值不得為空<br/>";
                        }

                        int iTmp_Value_i;
                        int iTmp_MaxValue;
                        // MaxValue is not checked separately in this control. An empty or
                        // non-numeric MaxValue makes every value fail this test and report the
                        // numeric error.
                        if (Int32.TryParse(sTmp.Split(',')[j].ToString().Trim(), out iTmp_Value_i) && Int32.TryParse(this._sMaxValue.ToString().Trim(), out iTmp_MaxValue))
                        {
                            // Values at or above the limit become the MaxValue text. For example,
                            // with max "50", the group "10,70" becomes "10,50".
                            if (sTmp2 != "")
                                sTmp2 += ",";

                            // 若指標值大於最大值設為最大值
                            if (iTmp_Value_i >= iTmp_MaxValue)
                                sTmp2 += this._sMaxValue;
                            else sTmp2 += sTmp.Split(',')[j].ToString().Trim();
                        }
                        else
                        {
                            this._sError += "第" + (i + 1) + "組第" + (j + 1) + "個值須為數值<br/>";
                        }
                    }
                }
                else
                {
                    this._sError += "指標名稱數量與第" + (i + 1) + "值組群組內容數量不合<br/>";
                }

                // Failed groups still add their partial text, but _sError is already set by then,
                // so nothing is rendered.
                if (sTmpValue != "")
                {
                    sTmpValue += ";";
                }
                sTmpValue += sTmp2;
            }

            //重整指標內容
            this._sPointerValue = sTmpValue;
        }
        catch (Exception err)
        {
            // An exception discards the collected messages and leaves only its own message.
            this._sError = err.Message;
        }
    }
}
