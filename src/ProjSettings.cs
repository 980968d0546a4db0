using System.Web.UI;

/// <summary>
/// Site-wide settings shared by the pages.
/// </summary>
public class ProjSettings
{
    /// <summary>
    /// Returns the URL by which the given page requests a path relative to the site's root,
    /// e.g. "Common/Scripts/flotr/flotr.js" gives "/Common/Scripts/flotr/flotr.js" for a site at "/".
    /// </summary>
    public static string ResoveURL(string sPath, Page page)
    {
        return page.ResolveUrl("~/" + sPath);
    }
}
