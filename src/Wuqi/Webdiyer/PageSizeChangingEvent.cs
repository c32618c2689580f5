/*
 * Carries a requested new page size to event handlers, which may cancel the change, and defines
 * the handler signature for that event.
 */
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Wuqi.Webdiyer
{
    /// <summary>
    /// Inherits a settable Cancel flag, so a handler can veto the new size.
    /// </summary>
    public sealed class PageSizeChangingEventArgs : CancelEventArgs
    {
        private readonly int _newpagesize;

        public PageSizeChangingEventArgs(int newPageSize)
        {
            _newpagesize = newPageSize;
        }

        public int NewPageSize
        {
            get { return this._newpagesize; }
        }
    }

    public delegate void PageSizeChangingEventHandler(object src, PageSizeChangingEventArgs e);
}
