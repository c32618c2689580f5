/*
 * Defines a byte-backed enumeration with three values: Never (0), Before (1) and After (2).
 */
using System.Drawing.Design;
using System.Drawing.Text;
using System.Security.Permissions;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;

namespace Wuqi.Webdiyer
{
	public enum ShowPageInfo:byte
	{
		Never=0,
		Before=1,
		After=2
	}
}
