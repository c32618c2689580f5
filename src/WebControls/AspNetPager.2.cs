namespace WebControls
{
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    /// <summary>
    /// Chooses whether pages come from a cache or are fetched fresh.
    /// </summary>
    public enum PagingMode
    {
        Cached,
        NonCached
    }

    /// <summary>
    /// Chooses previous/next links or numbered page links for navigation.
    /// </summary>
    public enum PagerStyle
    {
        PrevNext,
        NumericPages
    }
}
