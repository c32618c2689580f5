using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace WebControls
{
    /// <summary>
    /// Public fields, so handlers may read and overwrite either page index.
    /// </summary>
    public class PageChangedEventArgs : EventArgs
    {
        public int OldPageIndex;
        public int NewPageIndex;
        public PageChangedEventArgs() { }
    }

}
