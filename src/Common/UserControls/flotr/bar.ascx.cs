/*
 * Two pieces of work happen here: checking the bar chart's settings, and pointing a frame element
 * at bar.aspx so it draws the chart. Markup or code sets the write-only properties before load.
 * Page_Load then calls validate, which collects error text in _sError and replaces _sPointerValue
 * with values capped at MaxValue. If no error was collected, the frame's size and query string are
 * built from these fields. Otherwise the frame is hidden and spanErr shows either NullMsg or the
 * collected messages.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class Common_UserControls_flotr_bar : System.Web.UI.UserControl
{
    protected HtmlGenericControl barFrame;
    protected HtmlGenericControl spanErr;

    /// <summary>
    /// Width and height are kept as numeric text with any "px" removed, because Page_Load converts
    /// them to integers.
    /// </summary>
    private string _sWidth = "400";
    private string _sHeight = "200";
    private string _sNullMsg = "";
    /// <summary>
    /// MaxValue must parse as an Int32. PointerName and PointerGroup are comma lists. PointerValue
    /// is a semicolon list of groups, and each group is a comma list with one value per pointer
    /// name.
    /// </summary>
    private string _sMaxValue = "";
    private string _sPointerName = "";
    private string _sPointerGroup = "";
    private string _sPointerValue = "";
    /// <summary>
    /// Collects HTML error lines, each ending in &lt;br/&gt;. Page_Load renders the chart only
    /// while this stays empty.
    /// </summary>
    private string _sError = "";

    public string Width
    {
        set
        {
            // Lower-casing first means "px", "PX" and "Px" are all removed. For example, "300PX"
            // becomes "300".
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
    public string NullMsg
    {
        set
        {
            this._sNullMsg = value;
        }
    }
    public string MaxValue
    {
        set
        {
            this._sMaxValue = value;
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
        // into the clamped form that goes into the URL below.
        this.validate();

        if (this._sError == "")
        {
            this.spanErr.Visible = false;
            // The frame is 10 px larger than the chart on each axis. With the default width "400",
            // the frame gets "410px". Text that is not an integer makes Convert.ToInt16 throw
            // here.
            this.barFrame.Attributes["width"] = (Convert.ToInt16(this._sWidth) + 10) + "px";
            this.barFrame.Attributes["height"] = (Convert.ToInt16(this._sHeight) + 10) + "px";
            this.barFrame.Attributes["style"] = "padding:4px";

            // Each value is URL-encoded separately, so commas and semicolons inside the lists
            // survive as data. The pointervalue sent is the clamped text produced by validate.
            this.barFrame.Attributes["src"] = this.ResolveClientUrl("~/Common/UserControls/flotr/bar.aspx?width="
                                                                        + Server.UrlEncode(this._sWidth)
                                                                        + "&height=" + Server.UrlEncode(this._sHeight)
                                                                        + "&maxvalue=" + Server.UrlEncode(this._sMaxValue)
                                                                        + "&pointername=" + Server.UrlEncode(this._sPointerName)
                                                                        + "&pointergroup=" + Server.UrlEncode(this._sPointerGroup)
                                                                        + "&pointervalue=" + Server.UrlEncode(this._sPointerValue));
        }
        else
        {
            this.barFrame.Visible = false;
            // When NullMsg is set, it replaces the whole list of collected messages.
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
            //驗證指標最大值範圍
            int iTmp;
            // An empty MaxValue and a non-numeric MaxValue each add their own message.
            if (this._sMaxValue.ToString().Trim() != "")
            {
                if (!Int32.TryParse(this._sMaxValue.ToString().Trim(), out iTmp))
                {
                    this._sError += "指標最大值須為數值<br/>";
                }
            }
            else
            {
                this._sError += "指標最大值不得為空<br/>";
            }

            //驗證指標名稱不得為空
            for (int i = 0; i < this._sPointerName.Split(',').Length; i++)
            {
                // Splitting an empty string still gives one empty element, so an unset PointerName
                // reports the first name as empty.
                if (this._sPointerName.Split(',')[i].ToString().Trim() == "")
                {
                    this._sError += "第" + (i + 1) + "個指標名稱不得為空<br/>";
                }
            }

            //驗證值組名稱不得為空
            if (this._sPointerGroup.Split(',').Length == this._sPointerValue.Split(';').Length)
            {

                // This branch is reached only when the group count equals the number of ';' value
                // groups, so index i is valid in both splits.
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
            // Walks every value group, checks it, and rebuilds it into sTmp2. The rebuilt groups
            // are then joined with ';' into sTmpValue.
            for (int i = 0; i < this._sPointerValue.Split(';').Length; i++)
            {
                string sTmp = this._sPointerValue.Split(';')[i].ToString().Trim();

                string sTmp2 = "";

                // A group whose value count differs from the name count gets a single mismatch
                // message, and its values are not checked one by one.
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
                        // Both the value and MaxValue must parse. A bad MaxValue therefore also
                        // makes every value report the numeric error.
                        if (Int32.TryParse(sTmp.Split(',')[j].ToString().Trim(), out iTmp_Value_i) && Int32.TryParse(this._sMaxValue.ToString().Trim(), out iTmp_MaxValue))
                        {
                            // A value at or above the limit is replaced by the MaxValue text. For
                            // example, with max "100", the group " 30,120 " becomes "30,100".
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

                // A group that failed still adds its partial or empty sTmp2, but by then _sError
                // is non-empty, so the result is not rendered.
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
            // Any exception replaces all collected messages with its own message.
            this._sError = err.Message;
        }
    }
}
