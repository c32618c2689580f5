/*
 * Drives the pager's example pages through Browser against the shared Site fixture, checking which
 * rows each postback shows and what the pager's info line and links report. Each test opens a
 * Browser on one page and chains Click or Post. Each call posts the current HTML's form back and
 * replaces that HTML with the answer, so every assertion reads the latest response. xUnit builds
 * one Site for the whole class, and every Browser uses its HttpClient, and so its cookies, unless
 * given a client of its own.
 */
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace AspNetPager.Tests
{
    public class PagerTests : IClassFixture<Site>
    {
        private readonly Site site;

        public PagerTests(Site site)
        {
            this.site = site;
        }

        /// <summary>
        /// Builds the expected row labels, inclusive at both ends: Items(21, 25) takes 25 - 21 + 1
        /// = 5 numbers and gives "Item 21" to "Item 25".
        /// </summary>
        private static string[] Items(int from, int to, string name = "Item")
        {
            return Enumerable.Range(from, to - from + 1).Select(i => name + " " + i).ToArray();
        }

        /// <summary>
        /// Reads the page-size input's name from the current HTML. Single fails the test if that
        /// input is missing or appears twice.
        /// </summary>
        private static string PageSizeBox(Browser page)
        {
            return page.All("每页<input [^>]*name=\"([^\"]*)\"").Single();
        }

        [Fact]
        public void PrevNextLinksPageThroughTheList()
        {
            var page = new Browser(site, "Paging.aspx");
            Assert.Equal(Items(1, 10), page.Rows);
            Assert.Equal("记录总数：25条 总页数：3页 当前页：1", page.Info);
            // Enabled is true only when the link has an href, so on page 1 Prev renders without
            // one.
            Assert.False(page.Enabled("Pager_Prev"));

            // 25 rows at 10 per page make 3 pages, and the last page holds the remaining 5 rows,
            // 21 to 25.
            Assert.Equal(Items(11, 20), page.Click("Pager$Next").Rows);
            Assert.Equal(Items(21, 25), page.Click("Pager$End").Rows);
            Assert.Equal("记录总数：25条 总页数：3页 当前页：3", page.Info);
            Assert.False(page.Enabled("Pager_Next"));
            Assert.False(page.Enabled("Pager_End"));
            Assert.Equal(Items(11, 20), page.Click("Pager$Prev").Rows);
            Assert.Equal(Items(1, 10), page.Click("Pager$First").Rows);
        }

        [Fact]
        public void JumpBoxGoesToTheTypedPage()
        {
            var page = new Browser(site, "Paging.aspx");
            Assert.Equal(Items(21, 25), page.Post("Pager$PagerID", "3", "Pager$SubBtn", "GO").Rows);
            Assert.Equal("记录总数：25条 总页数：3页 当前页：3", page.Info);

            // An empty jump box leaves the pager on the page it was already showing.
            Assert.Equal(Items(21, 25), page.Post("Pager$PagerID", "", "Pager$SubBtn", "GO").Rows);
            Assert.Equal("记录总数：25条 总页数：3页 当前页：3", page.Info);

            // Page 9 is past the 3 pages, and the pager lands on page 1; Next then moves on
            // normally from there.
            Assert.Equal(Items(1, 10), page.Post("Pager$PagerID", "9", "Pager$SubBtn", "GO").Rows);
            Assert.Equal("记录总数：25条 总页数：3页 当前页：1", page.Info);
            Assert.Equal(Items(11, 20), page.Click("Pager$Next").Rows);
        }

        [Fact]
        public void PageSizeBoxChangesTheRowsPerPage()
        {
            var page = new Browser(site, "Paging.aspx");
            string box = PageSizeBox(page);
            // Posts the box itself as __EVENTTARGET with the value 7. At 7 per page, 25 rows make
            // 4 pages, because 25 / 7 rounds up to 4.
            Assert.Equal(Items(1, 7), page.Click(box, box, "7").Rows);
            Assert.Equal("记录总数：25条 总页数：4页 当前页：1", page.Info);
            Assert.Equal(Items(8, 14), page.Click("Pager$Next").Rows);

            // Read again because the postback replaced the HTML the name came from.
            box = PageSizeBox(page);
            // A size of 0 changes nothing: rows 8 to 14 and page 2 stay as they were.
            Assert.Equal(Items(8, 14), page.Click(box, box, "0").Rows);
            Assert.Equal("记录总数：25条 总页数：4页 当前页：2", page.Info);
        }

        [Fact]
        public void NumericButtonsShowOneGroupAtATime()
        {
            // Numeric links have ids like Pager_btn12, and the pattern captures each link's text.
            const string buttons = "<a id=\"Pager_btn\\d+\"[^>]*>([^<]*)</a>";
            var page = new Browser(site, "Numeric.aspx");
            // 123 rows at 5 per page make 25 pages, because 24.6 rounds up.
            Assert.Equal(Items(1, 5), page.Rows);
            Assert.Equal(Enumerable.Range(1, 10).Select(i => "[ " + i + " ]"), page.All(buttons));
            Assert.False(page.Enabled("Pager_btn1"));
            Assert.True(page.Enabled("Pager_btn2"));
            Assert.True(page.Enabled("Pager_more11"));

            // Page 11 starts at row (11 - 1) * 5 + 1 = 51.
            Assert.Equal(Items(51, 55), page.Click("Pager$more11").Rows);
            Assert.Equal("记录总数：123条 总页数：25页 当前页：11", page.Info);
            Assert.Equal(Enumerable.Range(11, 10).Select(i => "[ " + i + " ]"), page.All(buttons));
            Assert.False(page.Enabled("Pager_btn11"));

            Assert.Equal(Items(56, 60), page.Click("Pager$NextBtn12").Rows);
            Assert.True(page.Enabled("Pager_btn11"));
            Assert.False(page.Enabled("Pager_btn12"));

            Assert.Equal(Items(6, 10), page.Click("Pager$more2").Rows);
            // From page 11, Next moves the group along by one (12 to 21) instead of jumping to the
            // next ten.
            page.Click("Pager$btn11");
            Assert.Equal(Enumerable.Range(12, 10).Select(i => "[ " + i + " ]"), page.Click("Pager$NextBtn12").All(buttons));

            // EndBtn25 lands on page 21, and (21 - 1) * 5 + 1 = 101.
            Assert.Equal(Items(101, 105), page.Click("Pager$EndBtn25").Rows);
            Assert.Equal("记录总数：123条 总页数：25页 当前页：21", page.Info);
        }

        [Fact]
        public void CachedModeKeepsTheFirstListUntilClearCach()
        {
            var page = new Browser(site, "Modes.aspx?mode=Cached");
            Assert.Equal(Items(1, 10), page.Post("Change", "Change").Rows);
            Assert.Equal(Items(1, 10, "New"), page.Post("Clear", "Clear").Rows);
            // A separate HttpClient has separate cookies, yet it still gets the cached first list.
            Assert.Equal(Items(1, 10), new Browser(site, "Modes.aspx?mode=Cached", new HttpClient()).Rows);

            page = new Browser(site, "Modes.aspx?mode=MsSql");
            Assert.Equal(Items(1, 10), page.Rows);
            Assert.Equal(Items(1, 10, "New"), page.Post("Change", "Change").Rows);
        }

        [Fact]
        public void BindsTheListControlNamedByToControl()
        {
            var page = new Browser(site, "Paging.aspx?to=DataList1");
            Assert.Equal(Items(1, 10), page.All("<i>(.*?)</i>"));
            // Rows only matches td cells, so a DataList's items do not count as rows.
            Assert.Empty(page.Rows);

            page = new Browser(site, "Paging.aspx?to=DropDownList1");
            Assert.Equal(Items(11, 20), page.Click("Pager$Next").All("<option[^>]*>(.*?)</option>"));

            page = new Browser(site, "Paging.aspx?to=Repeater1");
            Assert.Empty(page.All("<b>(.*?)</b>"));
            Assert.Equal("记录总数：0条 总页数：0页 当前页：1", page.Info);
        }

        [Fact]
        public void EventsComeAroundTheBind()
        {
            var page = new Browser(site, "Paging.aspx").Click("Pager$Next");
            // The page's log shows the order things happened: the page change first, then the
            // bind's begin, then its end.
            Assert.Equal("changed 0>1 at Item 1;begin at Item 1;end at Item 11;", page.All("log: (.*?)</p>").Single());
        }

        [Fact]
        public void PagerInAUserControlPagesTheListBesideIt()
        {
            var page = new Browser(site, "UserControl.aspx");
            Assert.Equal(Items(1, 10), page.Rows);
            // Inside the user control, the pager's UniqueID carries the control's List1 prefix.
            Assert.Equal(Items(11, 20), page.Click("List1$Pager$Next").Rows);
        }

        [Fact]
        public async Task ImageHandlerServesTheEmbeddedGif()
        {
            var answer = await site.Http.GetAsync(site.Address + "images/Next.GIF");
            Assert.True(answer.IsSuccessStatusCode);
            Assert.Equal("image/GIF", answer.Content.Headers.ContentType.MediaType);
            Assert.True(answer.Headers.CacheControl.Public);
            // The URL asks for Next.GIF, while the embedded file on disk is next.gif.
            Assert.Equal(File.ReadAllBytes(Path.Combine(Site.Root, "src", "Wuqi", "Webdiyer", "Images", "next.gif")),
                await answer.Content.ReadAsByteArrayAsync());
        }
    }
}
