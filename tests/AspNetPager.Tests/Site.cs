using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace AspNetPager.Tests
{
    /// <summary>
    /// Serves tests/site with the example's start script (fastcgi-mono-server4 behind nginx) on a
    /// free loopback port, and stops it by its PID when the tests end.
    /// </summary>
    public sealed class Site : IDisposable
    {
        public static readonly string Root = FindRoot();
        public readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromMinutes(2) };
        public readonly string Address;
        private readonly Process run;

        public Site()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Address = "http://127.0.0.1:" + port + "/";
            run = Process.Start("bash", new[] { Path.Combine(Root, "example", "run"), Path.Combine(Root, "tests", "site"), port.ToString() });
            for (DateTime end = DateTime.Now.AddMinutes(3); ; Thread.Sleep(500))
            {
                if (run.HasExited) throw new Exception("example/run stopped with code " + run.ExitCode);
                if (DateTime.Now > end) throw new TimeoutException("the site did not answer at " + Address);
                try
                {
                    if (Http.GetAsync(Address + "Paging.aspx").Result.IsSuccessStatusCode) return;
                }
                catch (AggregateException) { }
            }
        }

        public void Dispose()
        {
            Process.Start("kill", new[] { "-TERM", run.Id.ToString() }).WaitForExit();
            run.WaitForExit();
        }

        private static string FindRoot()
        {
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "example", "run"))) dir = Path.GetDirectoryName(dir);
            return dir;
        }
    }

    /// <summary>
    /// One browser tab on a page: GET it, then post its form back as a click would.
    /// </summary>
    public sealed class Browser
    {
        private readonly HttpClient http;
        private readonly string url;
        public string Html;

        /// <summary>Opens the page; a user of their own brings their own client, and so their own cookies.</summary>
        public Browser(Site site, string page, HttpClient http = null)
        {
            this.http = http ?? site.Http;
            url = site.Address + page;
            Html = this.http.GetStringAsync(url).Result;
        }

        /// <summary>Posts the form with __EVENTTARGET set to a link button's UniqueID.</summary>
        public Browser Click(string target, params string[] fields)
        {
            return Post(fields.Concat(new[] { "__EVENTTARGET", target }).ToArray());
        }

        /// <summary>Posts the form with the given fields (name, value, ...) over the page's own.</summary>
        public Browser Post(params string[] fields)
        {
            var form = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(Html, "<input [^>]*>"))
            {
                string name = Attribute(m.Value, "name");
                if (name != null && !m.Value.Contains("type=\"submit\"")) form[name] = Attribute(m.Value, "value") ?? "";
            }
            foreach (Match m in Regex.Matches(Html, "<select name=\"([^\"]*)\".*?</select>", RegexOptions.Singleline))
            {
                Match option = Regex.Match(m.Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
                if (!option.Success) option = Regex.Match(m.Value, "<option value=\"([^\"]*)\"");
                if (option.Success) form[m.Groups[1].Value] = WebUtility.HtmlDecode(option.Groups[1].Value);
            }
            for (int i = 0; i < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
            HttpResponseMessage answer = http.PostAsync(url, new FormUrlEncodedContent(form)).Result;
            Html = answer.Content.ReadAsStringAsync().Result;
            if (!answer.IsSuccessStatusCode) throw new Exception(Regex.Replace(Html, "<[^>]+>", ""));
            return this;
        }

        /// <summary>The texts that the pattern's first group finds, for example the rows of a grid.</summary>
        public string[] All(string pattern)
        {
            return Regex.Matches(Html, pattern).Select(m => WebUtility.HtmlDecode(m.Groups[1].Value)).ToArray();
        }

        public string[] Rows
        {
            get { return All("<td>(Item \\d+|New \\d+)</td>"); }
        }

        /// <summary>The pager's counts, for example "记录总数：25条 总页数：3页 当前页：1".</summary>
        public string Info
        {
            get
            {
                string text = Regex.Match(Html, "记录总数.*?</font>").Value;
                return WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]+>", "")).Replace('\u00a0', ' ').Replace("  ", " ");
            }
        }

        /// <summary>Whether the link button with this client ID can be clicked.</summary>
        public bool Enabled(string id)
        {
            Match link = Regex.Match(Html, "<a id=\"" + id + "\"[^>]*>");
            Assert.True(link.Success, id + " is not on the page");
            return link.Value.Contains("href=");
        }

        private static string Attribute(string tag, string name)
        {
            Match m = Regex.Match(tag, " " + name + "=\"([^\"]*)\"");
            return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
        }
    }
}
