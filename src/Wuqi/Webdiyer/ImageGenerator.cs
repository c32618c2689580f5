/*
 * Serves GIF images embedded as manifest resources of the executing assembly. ProcessRequest takes
 * the last path segment of the raw URL, drops its extension and lowercases it. It then looks up
 * that name plus ".gif" and writes the bytes with long-lived public caching.
 */
#region

using System;
using System.IO;
using System.Reflection;
using System.Web;

#endregion

namespace Wuqi.Webdiyer
{
    public class ImageGenerator : IHttpHandler
    {
        #region IHttpHandler Members

        public void ProcessRequest(HttpContext ctx)
        {
            String imageName = ExtractImageName(ctx);
            ctx.Response.ContentType = "image/GIF";
            ctx.Response.Cache.SetExpires(DateTime.MaxValue);
            ctx.Response.Cache.SetCacheability(HttpCacheability.Public);
            // 1000 hours, about 41.7 days.
            ctx.Response.Cache.SetMaxAge(new TimeSpan(1000, 0, 0));
            ctx.Response.Cache.SetValidUntilExpires(true);

            Assembly me = Assembly.GetExecutingAssembly();
            Stream s = me.GetManifestResourceStream(imageName + ".gif");
            // A name with no matching embedded resource yields an HTTP 404.
            if (s == null) throw new HttpException(404, "AspNetPager 图片文件不存在！");
            long size = s.Length;
            var buf = new byte[(int) size];
            s.Read(buf, 0, (int) size);
            s.Close();
            ctx.Response.BinaryWrite(buf);
        }


        public bool IsReusable
        {
            get { return true; }
        }

        #endregion

        /// <summary>
        /// Example: "/img/First.gif" gives "First.gif" after the last slash, then "First" without
        /// the extension, returned as "first"; only the text after the last dot is cut.
        /// </summary>
        private String ExtractImageName(HttpContext ctx)
        {
            String url = ctx.Request.RawUrl;
            int i = url.LastIndexOf('/');
            if (i == -1) throw new Exception("AspNetPager 图片文件路径无效！");
            url = url.Substring(i + 1);
            i = url.LastIndexOf('.');
            if (i != -1) url = url.Substring(0, i);
            return url.ToLower();
        }
    }
}
