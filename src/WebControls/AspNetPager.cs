/*
 * Pages a list that the caller stores in view state into a target data-bound control found by ID.
 * It renders a one-row table with the record and page counts, a page-size box, and either
 * first/previous/next/last links or numeric page buttons. DataBind finds the target, optionally
 * inside a user control, and wraps the list in a PagedDataSource (read through the ASP.NET cache
 * in Cached mode). It then clamps CurrentPageIndex, raises BeginClicked, binds the target and
 * raises EndClicked. The link, button, list and numeric handlers call GoToPage, which stores the
 * new index, raises PageIndexChanged and binds again. Paging state lives in ViewState so it
 * survives postbacks.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web;
using System.ComponentModel;
using System.Web.Caching;
using System.Security.Permissions;

namespace WebControls
{
    /// <summary>
    /// 页索引切换方式
    /// </summary>
    public enum PagerStyle { PrevNext, Numeric, NumericPages = Numeric }
    /// <summary>
    /// 页索引改变事件参数类
    /// </summary>
    public class PageChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Both values are zero-based indexes. GoToPage fills them with the target index and the
        /// index held before the move.
        /// </summary>
        private int _NewPageIndex;
        private int _OldPageIndex;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ni">新页索引</param>
        /// <param name="oi">旧页索引</param>
        public PageChangedEventArgs(int ni, int oi)
        {
            _NewPageIndex = ni;
            _OldPageIndex = oi;
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public PageChangedEventArgs() { }
        /// <summary>
        /// 新页索引
        /// </summary>
        public int NewPageIndex
        {
            get
            {
                return _NewPageIndex;
            }
            set
            {
                _NewPageIndex = value;
            }
        }
        /// <summary>
        /// 旧页索引
        /// </summary>
        public int OldPageIndex
        {
            get
            {
                return _OldPageIndex;
            }
            set
            {
                _OldPageIndex = value;
            }
        }
    }

    /// <summary>
    /// 数据绑定模式
    /// </summary>
    public enum PagingMode
    {
        /// <summary>
        /// 页索引切换时不执行数据查询，从数据源中取出对应页的数据
        /// </summary>
        Cached,
        /// <summary>
        /// 从数据源中查询出对应页的数据
        /// </summary>
        MsSql,
        /// <summary>
        /// 同MsSql
        /// </summary>
        NonCached = MsSql
    }

    /// <summary>
    /// 分页控件
    /// </summary>
    [ToolboxData("<{0}:AspNetPager runat=server></{0}:AspNetPager>")]
    [DefaultProperty("ToControl")]
    public class AspNetPager : WebControl, INamingContainer
    {

        /// <summary>
        /// 控件构造函数
        /// </summary>
        public AspNetPager()
        {
            // The constructor body runs after the tbPageSize field initializer, so the text box
            // already exists when PageSize is computed below.
            _DataSource = null;
            _ToControl = null;
            // The PagingMode and PagerStyle getters unbox ViewState directly and CachDuration
            // converts it, so these values are stored here to give those getters something to read
            // before any page code sets them.
            PagingMode = PagingMode.Cached;
            PagerStyle = PagerStyle.PrevNext;
            CachDuration = 60;
            CurrentPageIndex = 0;
            // A freshly created TextBox has empty Text, so on construction this stores the default
            // page size of 10.
            PageSize = Convert.ToInt32(tbPageSize.Text == "" ? "10" : tbPageSize.Text);
            // DataBind searches for this ID on the page, or inside UserControlID when that is set.
            ToControl = "GridView1";
        }

        #region 私有字段
        /// <summary>
        /// _DataSource is created on the first bind by FetchAllData or GetCnnAllData and reused for
        /// later binds. _ToControl is resolved again on every DataBind.
        /// </summary>
        private PagedDataSource _DataSource;
        private Control _ToControl;

        /// <summary>
        /// CreateChilds builds these again each time child controls are created. InitNextPrevUI
        /// creates DdList, and the PrevNext branch of CreateChilds creates txt and SubBtn, so in
        /// Numeric style they are never assigned.
        /// </summary>
        private DropDownList DdList;
        private TextBox txt;
        private Button SubBtn;
        #endregion

        #region 私有属性
        private string CacheKeyName
        {
            get
            {
                // The key joins the request path, the control's UniqueID and the user's session ID, so
                // two pagers on one page, the same pager ID on different pages, or two users never
                // share one cached list.
                return this.Page.Request.Path + "_" + UniqueID + "_" + this.Page.Session.SessionID + "_Data";
            }
        }
        /// <summary>
        /// Reads the jump box, which only the PrevNext style creates.
        /// </summary>
        private string TxtValue
        {
            get
            {
                return txt.Text;
            }
        }
        #endregion

        #region 公共属性
        /// <summary>
        /// 获取或设置计算目标控件数据源的方式
        /// </summary>
        [Description("获取数据模式"), Browsable(true)]
        public PagingMode PagingMode
        {
            get
            {
                // Unboxing needs a stored enum value, which the constructor supplies.
                return (PagingMode)this.ViewState["PagingMode"];
            }
            set
            {
                this.ViewState["PagingMode"] = value;
            }
        }
        /// <summary>
        /// 获取或设置显示样式
        /// </summary>
        [Description("显示样式"), Browsable(true)]
        public PagerStyle PagerStyle
        {
            get
            {
                return (PagerStyle)this.ViewState["PagerStyle"];
            }
            set
            {
                this.ViewState["PagerStyle"] = value;
            }
        }
        /// <summary>
        /// 获取或设置数据集中记录数
        /// </summary>
        [Description("数据集中记录数"), Category("数据"), Browsable(false)]
        public int Count
        {
            get
            {
                // Total records in the list, written on every bind by FetchAllData or
                // GetCnnAllData. It reads 0 before the first bind.
                if (this.ViewState["Count"] != null) return ((int)this.ViewState["Count"]); else return 0;
            }
            set
            {
                this.ViewState["Count"] = value;
            }
        }
        /// <summary>
        /// 获取或设置当前页索引
        /// </summary>
        [Description("当前页索引"), Category("数据"), DefaultValue(1), Browsable(false)]
        public int CurrentPageIndex
        {
            get
            {
                // Zero-based index of the page shown. It reads 1 only when nothing is stored, but
                // the constructor stores 0 first.
                if (this.ViewState["CurrentPageIndex"] != null) return ((int)this.ViewState["CurrentPageIndex"]); else return 1;
            }
            set
            {
                this.ViewState["CurrentPageIndex"] = value;
            }
        }
        /// <summary>
        /// 获取或设置每页数据记录数
        /// </summary>
        [Description("每页数据记录数"), Category("数据"), DefaultValue(10), Browsable(true)]
        public int PageSize
        {
            get
            {
                // Records per page. It is used as the divisor in PageCount and as the
                // PagedDataSource page size.
                if (this.ViewState["PageSize"] != null) return ((int)this.ViewState["PageSize"]); else return 10;
            }
            set
            {
                this.ViewState["PageSize"] = value;
            }
        }
        /// <summary>
        /// 获取或设置总页数
        /// </summary>
        [Description("总页数"), Category("数据"), Browsable(false)]
        public int PageCount
        {
            get
            {
                // Derived from Count and PageSize on each read. For example, 23 records at 10 per
                // page give Math.Ceiling(2.3) = 3, and 0 records give 0.
                return (int)Math.Ceiling((double)Count / PageSize);
            }
            set
            {
                this.ViewState[PageCount.ToString()] = value;
            }
        }
        /// <summary>
        /// 获取或设置数据源
        /// </summary>
        [Description("翻页数据源"), Category("数据"), Browsable(true)]
        public IList DataSoure
        {
            get
            {
                // The caller assigns the complete record list here before binding. Because it is
                // kept in ViewState, later postbacks that call DataBind can page it again without
                // the page assigning it.
                return (IList)this.ViewState["DataSoure"];
            }
            set
            {
                this.ViewState["DataSoure"] = value;
            }
        }
        /// <summary>
        /// 获取或设置控件需要绑定的数据列表控件
        /// </summary>
        [Description("翻页控件需要绑定的数据列表控件的ID"), Category("数据"), Browsable(true)]
        public string ToControl
        {
            get
            {
                // Holds the ID of the control to bind, not the control itself.
                return (string)this.ViewState["ToControl"];
            }
            set
            {
                this.ViewState["ToControl"] = value;
            }
        }
        /// <summary>
        /// 获取或设置缓存数据时间（用于Cached模式）
        /// </summary>
        [Description("数据缓存时间。单位：秒"), DefaultValue(60), Category("数据"), Browsable(true)]
        public int CachDuration
        {
            get
            {
                // Expiry in seconds for Cached mode. Convert.ToInt32 turns an unset value into 0.
                return Convert.ToInt32(this.ViewState["CachDuration"]);
            }
            set
            {
                this.ViewState["CachDuration"] = value;
            }
        }
        /// <summary>
        /// 获取或设置数字分页显示的页索引数值按钮数目
        /// </summary>
        [Browsable(true), DefaultValue(10), Description("数字分页模式：页索引数值按钮的数目")]
        public int NumericButtonCount
        {
            get
            {
                // Sets the size of one numeric group. InitNumerUI divides by it and takes it as a
                // modulus, so it has to be positive.
                if (this.ViewState["NumericButtonCount"] != null) return Convert.ToInt32(this.ViewState["NumericButtonCount"]); else return 10;
            }
            set
            {
                this.ViewState["NumericButtonCount"] = value;
            }
        }
        /// <summary>
        /// 如果AspNetPager控件是在用户控件中，则应该填写此处用户控件的ID
        /// </summary>
        [Browsable(true), DefaultValue(""), Description("如果AspNetPager在用户控件中，则此处应填写用户控件的ID")]
        public string UserControlID
        {
            get
            {
                // When set, the target is looked up inside this control instead of on the page.
                return (string)this.ViewState["UserControlID"];
            }
            set
            {
                this.ViewState["UserControlID"] = value;
            }
        }


        #endregion

        /// <summary>
        /// 给定数据集
        /// </summary>
        public override void DataBind()
        {
            // Setting ChildControlsCreated to false makes the EnsureChildControls call in Render
            // rebuild the pager UI from the counts and index this bind computes.
            base.DataBind();
            ChildControlsCreated = false;

            // An empty ID stops the bind before any data is read, so Count and CurrentPageIndex
            // keep their previous values.
            if (ToControl == "") return;//目标控件为空时不执行数据集绑定
            // FindControl searches only within one naming container, so a target inside a user
            // control has to be found through that control.
            if (UserControlID != "" && UserControlID != null)
                _ToControl = Page.FindControl(UserControlID).FindControl(ToControl);//查找目标控件
            else
                _ToControl = Page.FindControl(ToControl);//查找目标控件
            if (_ToControl == null)
                return;//如果为空，则返回
            // Only targets derived from BaseDataList (DataGrid, DataList),
            // CompositeDataBoundControl (GridView, DetailsView, FormView) or ListControl are
            // bound. Any other control returns here without fetching data.
            if (!(_ToControl is BaseDataList || _ToControl is CompositeDataBoundControl || _ToControl is ListControl))
            {

                return;
            }

            //从数据源中获取数据
            if (PagingMode == PagingMode.Cached) FetchAllData();
            else GetCnnAllData();

            // At this point either mode has filled _DataSource, Count and a valid
            // CurrentPageIndex.
            BaseDataList bdl = null;
            ListControl lc = null;
            CompositeDataBoundControl cdbc = null;
            //在外部DataBind数据之前触发事件
            OnBeginClicked(new EventArgs());
            // Each branch hands the same PagedDataSource to the target. With paging on it
            // enumerates only the records of its current page, so the target shows a single page.
            if (_ToControl is BaseDataList)
            {
                bdl = (BaseDataList)_ToControl;
                bdl.DataSource = _DataSource;
                bdl.DataBind();
            }
            else if (_ToControl is CompositeDataBoundControl)
            {
                cdbc = (CompositeDataBoundControl)_ToControl;
                cdbc.DataSource = _DataSource;
                cdbc.DataBind();
            }
            else if (_ToControl is ListControl)
            {
                lc = (ListControl)_ToControl;
                lc.DataSource = _DataSource;
                lc.DataBind();
            }
            //在外部Databind数据之后触发事件
            OnEndClicked(new EventArgs());

        }

        /// <summary>
        /// 获取数据（Cached模式）
        /// </summary>
        private void FetchAllData()
        {
            // The cache key differs per path, control and session. Only on a miss is DataSoure
            // read and inserted with an absolute expiry of CachDuration seconds, so until expiry
            // or ClearCach each bind pages the cached list even if DataSoure changes.
            IList all = (IList)this.Page.Cache[CacheKeyName];//从缓存中查找数据 首次没有
            if (all == null)//缓存中没有则从数据源获取数据
            {
                all = DataSoure;//得到数据源
                //插入缓存并设定过期时间
                this.Page.Cache.Insert(CacheKeyName, all, null,
                System.DateTime.Now.AddSeconds(CachDuration), Cache.NoSlidingExpiration);
            }
            // The wrapper is reused across binds within one request. Its settings are rewritten
            // below on each call.
            if (_DataSource == null)
                _DataSource = new PagedDataSource();
            _DataSource.DataSource = all;//给定数据集
            _DataSource.AllowPaging = true;//开启数据源的分页功能
            _DataSource.PageSize = PageSize;//给定数据源每页的记录数
            // Count comes from the full list, so with 45 records and PageSize 10 the counts read
            // 45 records and 5 pages.
            Count = all.Count;//数据源记录数
            PageCount = _DataSource.PageCount;//数据源的总页数
            // An index outside 0..PageCount-1 is stored as 0, the page 1 that the PagedDataSource
            // shows. With no records PageCount is 0, so every index becomes 0.
            if (!(CurrentPageIndex >= 0 && CurrentPageIndex < PageCount))
            {
                CurrentPageIndex = 0;
            }
            else
                _DataSource.CurrentPageIndex = CurrentPageIndex;//给定当前页
        }

        /// <summary>
        /// 手动清空Cach缓存。当Cach中的缓存因数据更新而过期时，通过手动清空缓存以更新Cach中的数据。
        /// </summary>
        public void ClearCach()
        {
            // Removing the entry makes the next FetchAllData read DataSoure again and cache it
            // anew. In MsSql mode nothing was cached, so nothing is removed.
            if (this.PagingMode == PagingMode.Cached)
                this.Page.Cache.Remove(CacheKeyName);
        }

        /// <summary>
        /// 获取数据（MsSql模式）
        /// </summary>
        private void GetCnnAllData()
        {
            // This does the same work as FetchAllData, but it reads DataSoure directly on every
            // bind, so the list the caller last assigned is always paged. For example, with 25
            // records and PageSize 10 there are 3 pages: index 2 is kept and index 3 is stored as
            // 0.
            if (_DataSource == null)
                _DataSource = new PagedDataSource();
            _DataSource.DataSource = DataSoure;//给定数据集
            _DataSource.AllowPaging = true;//开启数据源的分页功能
            _DataSource.PageSize = PageSize;//给定数据源每页的记录数
            // DataSoure must hold a list here, because its Count is read without a check.
            Count = DataSoure.Count;//数据源记录数
            PageCount = _DataSource.PageCount;//数据源的总页数
            if (!(CurrentPageIndex >= 0 && CurrentPageIndex < PageCount))
            {
                CurrentPageIndex = 0;
            }
            else
                _DataSource.CurrentPageIndex = CurrentPageIndex;//给定当前页
        }

        #region 事件

        #region 页索引改变事件
        /// <summary>
        /// 页索引改变事件的委托
        /// </summary>
        public delegate void PageChangedEventHandler(object sender, PageChangedEventArgs e);

        /// <summary>
        /// 页索引改变事件
        /// </summary>
        public event PageChangedEventHandler PageIndexChanged;

        /// <summary>
        /// 页索引改变
        /// </summary>
        /// <param name="e">页索引改变事件参数</param>
        protected virtual void OnPageIndexChanged(PageChangedEventArgs e)
        {
            // GoToPage raises this after CurrentPageIndex already holds the new index but before
            // DataBind. A handler that assigns DataSoure therefore has that list paged by the bind
            // that follows.
            if (PageIndexChanged != null)
            {
                PageIndexChanged(this, e);
            }
        }

        #endregion

        #region  DataBind开始时触发的事件
        /// <summary>
        /// DataBind开始前触发的事件的委托
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void BeginEventHandler(object sender, EventArgs e);

        /// <summary>
        /// DataBind开始前触发的事件
        /// </summary>
        public event BeginEventHandler BeginClicked;

        /// <summary>
        /// DataBind过程开始
        /// </summary>
        /// <param name="e">事件</param>
        protected virtual void OnBeginClicked(EventArgs e)
        {
            // Raised inside DataBind after Count, PageCount and CurrentPageIndex are updated but
            // before the target is bound.
            if (BeginClicked != null)
            {
                BeginClicked(this, e);
            }
        }
        #endregion

        #region DataBind结束时触发的事件
        /// <summary>
        /// DataBind结束触发的事件的委托
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void EndEventHandler(object sender, EventArgs e);

        /// <summary>
        /// DataBind结束触发的事件
        /// </summary>
        public event EndEventHandler EndClicked;

        /// <summary>
        /// DataBind结束时
        /// </summary>
        /// <param name="e">事件</param>
        protected virtual void OnEndClicked(EventArgs e)
        {
            // Raised after the target's DataBind returns, so the target already shows the new
            // page.
            if (EndClicked != null)
            {
                EndClicked(this, e);
            }

        }
        #endregion
        #endregion

        #region 生成控件的HTML代码

        protected override void Render(HtmlTextWriter output)
        {
            // In the designer no bind takes place, so the children are created directly for the
            // design surface to show.
            if (this.Site != null && this.Site.DesignMode)
                CreateChildControls();
            if (DdList != null)
            {
                DdList.SelectedIndexChanged += new EventHandler(DdList_SelectedIndexChanged);
            }

            // At run time this rebuilds the children when DataBind has cleared
            // ChildControlsCreated, and otherwise renders the existing ones.
            this.EnsureChildControls();
            base.Render(output);
        }

        /// <summary>
        /// 创建子级控件
        /// </summary>
        protected override void CreateChildControls()
        {
            // Clearing first keeps a rebuilt table from being added beside the previous one.
            // CreateChilds then reads the current ViewState values.
            Controls.Clear();
            ClearChildControlState();
            //创建控件
            CreateChilds();
            ChildControlsCreated = true;
        }

        /// <summary>
        /// 为子级控件赋值并添加到控件集合中
        /// </summary>
        private void CreateChilds()
        {
            // Builds one full-width row with three right- and bottom-aligned cells: the count
            // text, the page-size box, and a navigation cell whose contents depend on PagerStyle.
            Table oTable = new Table();
            oTable.Width = new Unit("100%");
            TableRow oTr = new TableRow();
            //==========修改每页记录数Start=============
            TableCell tcView = new TableCell();
            tcView.HorizontalAlign = HorizontalAlign.Right;
            tcView.VerticalAlign = VerticalAlign.Bottom;
            InitCellView(tcView);
            oTr.Controls.Add(tcView);
            TableCell tcChange = new TableCell();
            tcChange.HorizontalAlign = HorizontalAlign.Right;
            tcChange.VerticalAlign = VerticalAlign.Bottom;
            InitListCell(tcChange);
            oTr.Controls.Add(tcChange);
            //==========修改每页记录数End=============
            TableCell tcNumButton = new TableCell();
            //==========控制样式的选择方式Start=============
            if (PagerStyle == PagerStyle.PrevNext)
            {
                //上一页下一页      
                InitNextPrevUI(tcNumButton);
            }
            else
            {
                //数字页显示             
                InitNumerUI(tcNumButton);
            }
            //跳转框  
            if (PagerStyle == PagerStyle.PrevNext)
            {
                // The jump box and GO button exist only in PrevNext style. SubBtn_Click reads the
                // box and moves to that page.
                tcNumButton.Controls.Add(new LiteralControl("&nbsp;&nbsp;&nbsp;跳转："));
                txt = new TextBox();
                // Fixed IDs keep these dynamic controls matched to their posted value and click
                // event across rebuilds.
                txt.ID = "PagerID";
                // CurrentPageIndex is zero-based. Both -1 and 0 show as page 1.
                txt.Text = (CurrentPageIndex + 1 == 0 ? 1 : CurrentPageIndex + 1).ToString();
                txt.Width = Unit.Pixel(20);
                txt.Height = Unit.Pixel(18);
                txt.CssClass = "textbox";
                // These browser handlers strip non-digit characters as the user types or pastes.
                // The server still parses the text in SubBtn_Click.
                txt.Attributes.Add("onkeyup", "value=value.replace(/[^\\d]/g,'')");
                txt.Attributes.Add("onbeforepaste", "clipboardData.setData('text',clipboardData.getData('text').replace(/[^\\d]/g,''))");
                tcNumButton.Controls.Add(new LiteralControl("第&nbsp;"));
                tcNumButton.Controls.Add(txt);
                tcNumButton.Controls.Add(new LiteralControl("&nbsp;页"));
                tcNumButton.Controls.Add(new LiteralControl("&nbsp;&nbsp;"));
                SubBtn = new Button();
                SubBtn.ID = "SubBtn";
                SubBtn.Text = "GO";
                SubBtn.CssClass = "btton";
                SubBtn.Visible = true;
                SubBtn.BorderStyle = BorderStyle.None;
                SubBtn.Height = Unit.Pixel(20);
                // The handler is attached on every rebuild, because the button is a new instance
                // each time.
                SubBtn.Click += new EventHandler(SubBtn_Click);
                tcNumButton.Controls.Add(SubBtn);
            }
            //控制样式的选择方式End

            tcNumButton.HorizontalAlign = HorizontalAlign.Right;
            tcNumButton.VerticalAlign = VerticalAlign.Bottom;
            oTr.Cells.Add(tcNumButton);

            oTable.Rows.Add(oTr);
            Controls.Add(oTable);

            ChildControlsCreated = true;
        }

        #region 界面生成相关方法

        /// <summary>
        /// 【生成界面，显示记录数，总页数，当前页】
        /// </summary>
        private void InitCellView(TableCell tc)
        {
            // Shows Count, PageCount and the one-based page. For example, 45 records, PageSize 10
            // and index 2 show 45 records, 5 pages and page 3.
            tc.Text = string.Format("记录总数：{0}条&nbsp;&nbsp;总页数：{1}页&nbsp;&nbsp;当前页：<font color=red>{2}</font>", Count, PageCount, (CurrentPageIndex + 1 == 0 ? 1 : CurrentPageIndex + 1));
        }

        /// <summary>
        /// 【生成界面，每页显示记录数】
        /// </summary>
        private void InitListCell(TableCell tc)
        {
            // The single tbPageSize instance is added again on each rebuild with its text reset to
            // PageSize. With AutoPostBack, a change posts back and raises tbPageSize_TextChanged.
            tc.Controls.Add(new LiteralControl("&nbsp;&nbsp;每页"));
            tbPageSize.Text = PageSize.ToString();
            tbPageSize.Width = Unit.Pixel(20);
            tbPageSize.Height = Unit.Pixel(18);
            tbPageSize.CssClass = "textbox";
            tbPageSize.Attributes.Add("onkeyup", "value=value.replace(/[^\\d]/g,'')");
            tbPageSize.Attributes.Add("onbeforepaste", "clipboardData.setData('text',clipboardData.getData('text').replace(/[^\\d]/g,''))");
            tbPageSize.AutoPostBack = true;
            tbPageSize.TextChanged += new EventHandler(tbPageSize_TextChanged);
            tbPageSize.ToolTip = "请输入大于等于1的正整数;每页显示记录数";
            tc.Controls.Add(tbPageSize);
            tc.Controls.Add(new LiteralControl("条"));
        }

        /// <summary>
        /// Created once per control instance by this initializer, before the constructor body reads
        /// its Text.
        /// </summary>
        TextBox tbPageSize = new TextBox();//注意大小写
        /// <summary>
        /// Empty text, "0" or text that cannot be converted returns without changing PageSize or
        /// binding. A valid number becomes PageSize, and DataBind pages again. For example, at
        /// index 4 with 45 records, entering 20 gives 3 pages, so index 4 is stored as 0.
        /// </summary>
        private void tbPageSize_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (tbPageSize.Text.Trim() == string.Empty || tbPageSize.Text.Trim() == "0") return;

                try
                {
                    PageSize = Convert.ToInt32(tbPageSize.Text);
                }
                catch
                {
                    return;
                }
                if (PageSize == 0) return;
                DataBind();
            }

            catch
            {
                throw new Exception("你输入的很可能不是数字，所以转化出错。");
            }
        }

        /// <summary>
        /// 【生成界面，上一页、下一页、第一页、最末页】
        /// </summary>
        private void InitNextPrevUI(TableCell tc)
        {
            // inRange checks that the index is in range, hasPrev that an earlier page exists, and
            // hasNext that a later page exists. First/prev need inRange and hasPrev, and next/last
            // need inRange and hasNext.
            bool inRange = (CurrentPageIndex >= 0 && CurrentPageIndex <= PageCount);
            bool hasPrev = (CurrentPageIndex > 0);
            bool hasNext = (CurrentPageIndex < PageCount - 1);

            tc.Controls.Add(new LiteralControl("&nbsp;&nbsp;"));
            // Each link has a fixed ID so its postback maps to it after a rebuild.
            // CausesValidation is false, so paging does not run the page's validators.
            LinkButton lBtnfirst = new LinkButton();
            lBtnfirst.ID = "First";
            lBtnfirst.CausesValidation = false;
            lBtnfirst.Click += new EventHandler(lBtnfirst_Click);
            lBtnfirst.Text = "首页";
            lBtnfirst.ToolTip = "首页";
            lBtnfirst.Enabled = (inRange && hasPrev);
            tc.Controls.Add(lBtnfirst);
            tc.Controls.Add(new LiteralControl("&nbsp;&nbsp;&nbsp;"));

            LinkButton lBtnPrev = new LinkButton();
            lBtnPrev.ID = "Prev";
            lBtnPrev.CausesValidation = false;
            lBtnPrev.Click += new EventHandler(lBtnPrev_Click);
            lBtnPrev.Text = "上一页";
            lBtnPrev.ToolTip = "上一页";
            lBtnPrev.Enabled = (inRange && hasPrev);
            tc.Controls.Add(lBtnPrev);
            tc.Controls.Add(new LiteralControl("&nbsp;&nbsp;&nbsp;"));
            LinkButton lBtnNext = new LinkButton();
            lBtnNext.ID = "Next";
            lBtnNext.CausesValidation = false;
            lBtnNext.Click += new EventHandler(lBtnNext_Click);
            lBtnNext.Text = "下一页";
            lBtnNext.ToolTip = "下一页";
            lBtnNext.Enabled = (inRange && hasNext);
            tc.Controls.Add(lBtnNext);
            tc.Controls.Add(new LiteralControl("&nbsp;&nbsp;&nbsp;"));
            LinkButton lBtnEnd = new LinkButton();
            lBtnEnd.ID = "End";
            lBtnEnd.CausesValidation = false;
            lBtnEnd.Click += new EventHandler(lBtnEnd_Click);
            lBtnEnd.Text = "末页";
            lBtnEnd.ToolTip = "末页";
            lBtnEnd.Enabled = (inRange && hasNext);
            tc.Controls.Add(lBtnEnd);

            // The hidden drop-down holds one item per page, with the text "n页" and the value n -
            // 1. DdList_SelectedIndexChanged passes that value on as the zero-based index.
            DdList = new DropDownList();
            DdList.ID = "PagerList";
            DdList.AutoPostBack = true;
            DdList.Visible = false;
            DdList.SelectedIndexChanged += new EventHandler(DdList_SelectedIndexChanged);
            // With no pages or an index of -1, one blank item is added so that SelectedIndex 0
            // refers to an existing item.
            if (CurrentPageIndex == -1 || PageCount <= 0)
            {
                DdList.Items.Add("");
                DdList.Enabled = true;
                DdList.SelectedIndex = 0;
            }
            else
            {
                for (int i = 1; i <= PageCount; i++)
                {
                    ListItem lt = new ListItem(i.ToString() + "页", (i - 1).ToString());
                    DdList.Items.Add(lt);
                }
                // Item k carries the value k, so selecting the current index selects the current
                // page.
                DdList.SelectedIndex = CurrentPageIndex;
            }
            tc.Controls.Add(DdList);
        }

        #region 连接器触发的方法

        /// <summary>
        /// The box holds a one-based page, so typing 3 calls GoToPage(2). An empty box does
        /// nothing.
        /// </summary>
        void SubBtn_Click(object sender, EventArgs e)
        {
            try
            {
                if (txt.Text.Trim() != string.Empty)
                    GoToPage(int.Parse(txt.Text) - 1);
            }
            catch (Exception ez)
            {
                throw ez;
            }
        }
        /// <summary>
        /// Item values are already zero-based indexes, so they go to GoToPage unchanged.
        /// </summary>
        void DdList_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                int pageindex = int.Parse(DdList.SelectedValue);
                GoToPage(pageindex);
            }
            catch (Exception ez)
            {
                throw ez;
            }
        }

        /// <summary>
        /// Index 0 is the first page. This link is disabled while the first page is shown.
        /// </summary>
        private void lBtnfirst_Click(object sender, EventArgs e)
        {
            try
            {
                GoToPage(0);
            }
            catch (Exception ez)
            {
                throw ez;
            }
        }

        /// <summary>
        /// Moves back one index. This link is disabled on index 0.
        /// </summary>
        private void lBtnPrev_Click(object sender, EventArgs e)
        {
            try
            {
                GoToPage(CurrentPageIndex - 1);
            }
            catch (Exception ez)
            {
                throw ez;
            }
        }

        /// <summary>
        /// Moves forward one index. This link is disabled on the last page.
        /// </summary>
        private void lBtnNext_Click(object sender, EventArgs e)
        {
            try
            {
                GoToPage(CurrentPageIndex + 1);
            }
            catch (Exception ez)
            {
                throw ez;
            }
        }

        /// <summary>
        /// PageCount - 1 is the last zero-based index. For example, 45 records at 10 per page give
        /// index 4.
        /// </summary>
        private void lBtnEnd_Click(object sender, EventArgs e)
        {
            try
            {
                GoToPage(PageCount - 1);
            }
            catch (Exception ez)
            {
                throw ez;
            }
        }


        #endregion
        /// <summary>
        /// 【生成界面，页索引数字按钮】
        /// </summary>
        /// <param name="tNumCell"></param>
        private void InitNumerUI(TableCell tNumCell)
        {
            // Builds the numeric style: a first-page link and a previous link, then either every
            // page or a group of NumericButtonCount pages with "..." links to the neighbouring
            // groups, then a next link and a last-group link. Command arguments are one-based
            // pages, and the handlers subtract 1. The drawn group is kept in ViewState ("vv_i",
            // "ForwardPageIndex") so clicks inside it keep it on screen.
            bool hasPrev = (CurrentPageIndex > 0);//判断是否可以向前
            bool hasNext = (CurrentPageIndex < PageCount - 1);//判断是否可以向后

            //转到第一页
            LinkButton PreBtn11First = new LinkButton();
            PreBtn11First.ID = "PreBtn11First";
            PreBtn11First.Text = "<font face='webdings'>9</font>";
            PreBtn11First.ToolTip = "转到第一页";
            // Goes to page 1 through TempNumBtnForward_Click, which also drops the stored group so
            // the next render builds a new group from page 1.
            PreBtn11First.CommandArgument = "1";
            PreBtn11First.Click += new EventHandler(TempNumBtnForward_Click);
            tNumCell.Controls.Add(PreBtn11First);
            tNumCell.Controls.Add(new LiteralControl("&nbsp;"));

            #region 初始化切换过度上一组页数按钮
            LinkButton PreBtn = new LinkButton();
            PreBtn.ID = "PreBtn" + CurrentPageIndex.ToString();
            PreBtn.Text = "<font face=\"webdings\">3</font>";//<
            PreBtn.ToolTip = "转到上一页";
            // prePage is a 1-based page number, and on page index 0 it is raised to "1". When it
            // lands on a multiple of NumericButtonCount, it moves back to the first page of that
            // earlier group. For example, with 10 buttons, index 10 gives prePage 10, and 10 - 9 = 1.
            string prePage = CurrentPageIndex == 0 ? "1" : CurrentPageIndex.ToString();
            if (Int32.Parse(prePage) % NumericButtonCount == 0)     //当指向上一页的按钮索引到边界时，将上一页的按钮索引值更改为边界值，以显示完整的上一页-组
            {
                prePage = (Int32.Parse(prePage) - (NumericButtonCount - 1)).ToString();
            }
            PreBtn.CommandArgument = prePage;
            // TempNumBtnPre_Click drops the stored group when the target page starts a group. With
            // 10 buttons, page 11 gives (11 + 9) % 10 == 0.
            PreBtn.Click += new EventHandler(TempNumBtnPre_Click);
            tNumCell.Controls.Add(PreBtn);
            tNumCell.Controls.Add(new LiteralControl("&nbsp;"));
            #endregion

            #region 初始化数字按钮
            // With few pages every page gets a button. For example, 7 pages and 10 buttons give
            // [1] through [7]. The current page's button is disabled by the string match below.
            if (PageCount <= NumericButtonCount)
            {
                for (int i = 1; i <= PageCount; i++)
                {
                    LinkButton numberBtn = new LinkButton();
                    numberBtn.ID = "btn" + i.ToString();
                    numberBtn.Text = "[ " + i.ToString() + " ]";
                    numberBtn.ToolTip = "转到第" + i.ToString() + "页";
                    numberBtn.CommandArgument = i.ToString();
                    numberBtn.Click += new EventHandler(TempNumBtnForward_Click);

                    if ((CurrentPageIndex + 1).ToString() == numberBtn.CommandArgument)
                    {
                        numberBtn.Enabled = false;
                    }
                    tNumCell.Controls.Add(numberBtn);
                    tNumCell.Controls.Add(new LiteralControl("&nbsp;&nbsp;"));
                }
            }
            else
            {
                // The backward "..." goes to page CurrentPageIndex + 1 - NumericButtonCount. For
                // example, index 14 with 10 buttons links to page 5, and index 5 shows no such
                // link.
                if (hasPrev && (CurrentPageIndex + 1 - NumericButtonCount > 0))   //只有当当前页索引值大于页索引按钮数目时，才显示更多按钮
                {
                    LinkButton more = new LinkButton();
                    more.ID = "more" + (CurrentPageIndex + 1 - NumericButtonCount).ToString();
                    more.Text = "...";
                    more.ToolTip = "查看前" + NumericButtonCount + "页";
                    more.CommandArgument = (CurrentPageIndex + 1 - NumericButtonCount).ToString();
                    // Uses the forward handler, so the stored group is dropped and a new group
                    // starts at the linked page.
                    more.Click += new EventHandler(TempNumBtnForward_Click);
                    tNumCell.Controls.Add(more);
                    tNumCell.Controls.Add(new LiteralControl("&nbsp;&nbsp;"));
                }
                // num counts the buttons drawn in this group. numberflag collects their pages in
                // the format stored as "vv_i".
                int num = 0;
                string numberflag = "";
                // vv_i holds the page numbers of the numeric group last shown, each followed by
                // '|', for example "11|12|13|". Split then yields a trailing empty entry, so
                // groupPages[Length - 2] is the last page of the group (13 here). The stored group is
                // reused only while the current page is not past that last page.
                if (this.ViewState["vv_i"] != null)
                {
                    string[] groupPages = this.ViewState["vv_i"].ToString().Trim().Split('|');
                    int currentPage = CurrentPageIndex + 1;
                    if (currentPage <= int.Parse(groupPages[groupPages.Length - 2]))
                    {
                        foreach (string page in groupPages)
                        {
                            if (page != "")
                            {
                                LinkButton numberBtn = new LinkButton();
                                numberBtn.ID = "btn" + page;
                                numberBtn.Text = "[ " + page + " ]";
                                numberBtn.ToolTip = "转到第" + page + "页";
                                numberBtn.CommandArgument = page;
                                // Buttons inside a stored group use TempNumBtn_Click, which keeps
                                // "vv_i", so the same group is drawn again with a different button
                                // disabled.
                                numberBtn.Click += new EventHandler(TempNumBtn_Click);

                                if ((CurrentPageIndex + 1).ToString() == numberBtn.CommandArgument)
                                {
                                    numberBtn.Enabled = false;
                                }
                                tNumCell.Controls.Add(numberBtn);
                                tNumCell.Controls.Add(new LiteralControl("&nbsp;&nbsp;"));
                            }
                        }
                    }
                }
                else
                {
                    // With no stored group, buttons start at the current page and stop after
                    // NumericButtonCount buttons or at PageCount. For example, index 10 with 10
                    // buttons and 25 pages gives pages 11 to 20 and ForwardPageIndex 20. With 13
                    // pages it gives 11 to 13 and ForwardPageIndex 13.
                    for (int i = CurrentPageIndex + 1; i <= PageCount; i++)
                    {
                        LinkButton numberBtn = new LinkButton();
                        numberBtn.ID = "btn" + i.ToString();
                        numberBtn.Text = "[ " + i.ToString() + " ]";
                        numberBtn.ToolTip = "转到第" + i.ToString() + "页";
                        numberBtn.CommandArgument = i.ToString();
                        numberflag = numberflag + i.ToString() + "|";
                        numberBtn.Click += new EventHandler(TempNumBtn_Click);

                        if ((CurrentPageIndex + 1).ToString() == numberBtn.CommandArgument)
                        {
                            numberBtn.Enabled = false;
                        }
                        tNumCell.Controls.Add(numberBtn);
                        tNumCell.Controls.Add(new LiteralControl("&nbsp;&nbsp;"));

                        num++;
                        if (num == this.NumericButtonCount)
                        {
                            // ForwardPageIndex records the last page drawn. The forward "..." link
                            // targets the page after it.
                            this.ViewState["ForwardPageIndex"] = i;
                            break;
                        }

                        if (i == this.PageCount)
                            this.ViewState["ForwardPageIndex"] = i;
                    }
                    // Stores the drawn pages so the next render can redraw the same group.
                    this.ViewState.Add("vv_i", numberflag);
                }

                #region 初始化过度到下一组按钮
                // A missing ForwardPageIndex counts as 0. Because 0 never equals a positive
                // PageCount, the forward "..." button can still show when hasNext holds.
                int ForwardPageIndex = Convert.ToInt32(this.ViewState["ForwardPageIndex"]);
                // The forward link is hidden when the drawn group already ends at the last page.
                // For example, ForwardPageIndex 20 with 25 pages gives a "..." link to page 21.
                if (hasNext && ForwardPageIndex != this.PageCount)
                {
                    LinkButton more = new LinkButton();
                    more.ID = "more" + (ForwardPageIndex + 1).ToString();
                    more.Text = "...";
                    more.ToolTip = "查看后" + NumericButtonCount + "页";
                    more.CommandArgument = (ForwardPageIndex + 1).ToString();
                    more.Click += new EventHandler(TempNumBtnForward_Click);
                    tNumCell.Controls.Add(more);
                }
                #endregion
            }
            #endregion

            #region 下一页按钮
            LinkButton NextBtn = new LinkButton();
            NextBtn.ID = "NextBtn" + (CurrentPageIndex + 2).ToString();
            NextBtn.Text = "<font face=\"webdings\">4</font>";//>
            NextBtn.ToolTip = "转到下一页";
            // Next is clamped on the last page. With PageCount 5 and index 4, both sides are 6,
            // so the argument becomes "5".
            NextBtn.CommandArgument = CurrentPageIndex + 2 == PageCount + 1 ? PageCount.ToString() : (CurrentPageIndex + 2).ToString();
            // TempNumBtnNext_Click drops the stored group when the target page is past
            // ForwardPageIndex, so moving from page 20 to 21 starts a new group at 21.
            NextBtn.Click += new EventHandler(TempNumBtnNext_Click);
            tNumCell.Controls.Add(NextBtn);
            tNumCell.Controls.Add(new LiteralControl("&nbsp;"));
            #endregion

            //初始化结束按钮
            LinkButton EndBtn = new LinkButton();
            EndBtn.ID = "EndBtn" + PageCount.ToString();
            EndBtn.Text = "<font face=\"webdings\">:</font>";//>>
            EndBtn.ToolTip = "转到最后一页";
            // The last link goes to the first page of the last group. With 25 pages and 10
            // buttons, (25 - 1) / 10 = 2 and 2 * 10 + 1 = 21. With 0 pages, -1 / 10 = 0 gives page
            // 1.
            int endbtn = (PageCount - 1) / NumericButtonCount;
            EndBtn.CommandArgument = (endbtn * NumericButtonCount + 1).ToString();
            EndBtn.Click += new EventHandler(TempNumBtnForward_Click);
            tNumCell.Controls.Add(EndBtn);
        }

        #region 页索引数字按钮触发的事件
        /// <summary>
        /// 新增加的改变索引，索引变动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TempNumBtn_Click(object sender, EventArgs e)
        {
            // Converts the one-based CommandArgument to an index and leaves the stored group in
            // place. Any exception from parsing or binding surfaces as a new Exception with a
            // fixed message.
            try
            {
                LinkButton t = (LinkButton)sender;
                GoToPage(int.Parse(t.CommandArgument) - 1);
            }
            catch
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        /// <summary>
        /// Clearing both keys before the move makes InitNumerUI draw a new group starting at the
        /// target page. For example, "..." with argument 21 makes the next render show page 21
        /// onward.
        /// </summary>
        private void TempNumBtnForward_Click(object sender, EventArgs e)
        {
            try
            {
                this.ViewState["vv_i"] = null;
                this.ViewState["ForwardPageIndex"] = null;
                LinkButton t = (LinkButton)sender;
                GoToPage(int.Parse(t.CommandArgument) - 1);
            }
            catch
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        private void TempNumBtnNext_Click(object sender, EventArgs e)
        {
            try
            {
                LinkButton t = (LinkButton)sender;
                //当向下跳转页数按钮时，若需要翻页即指向下一组页应将翻页按钮清空
                if (int.Parse(t.CommandArgument) > Convert.ToInt32(this.ViewState["ForwardPageIndex"]))
                {
                    this.ViewState["vv_i"] = null;
                    this.ViewState["ForwardPageIndex"] = null;
                }
                GoToPage(int.Parse(t.CommandArgument) - 1);
            }
            catch
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }
        private void TempNumBtnPre_Click(object sender, EventArgs e)
        {
            try
            {
                LinkButton t = (LinkButton)sender;
                //当向上跳页数按钮时，若需要向上翻页即指向上一组页应将翻页按钮清空
                if ((int.Parse(t.CommandArgument) + (NumericButtonCount - 1)) % NumericButtonCount == 0)
                {
                    this.ViewState["vv_i"] = null;
                    this.ViewState["ForwardPageIndex"] = null;
                }
                GoToPage(int.Parse(t.CommandArgument) - 1);
            }
            catch
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }
        #endregion

        #region 跳转方法
        /// <summary>
        /// 跳转到指定页
        /// </summary>
        /// <param name="PageIndex">页索引</param>
        private void GoToPage(int PageIndex)
        {
            // The old index is read before the new one is stored, so the arguments carry both.
            // Moving from index 2 to 3 gives NewPageIndex 3 and OldPageIndex 2.
            PageChangedEventArgs p = new PageChangedEventArgs(PageIndex, CurrentPageIndex);//使用页索引改变事件参数
            CurrentPageIndex = PageIndex;
            OnPageIndexChanged(p);
            // DataBind resets CurrentPageIndex to 0 if the new index is past the last page.
            DataBind();
        }
        #endregion
        #endregion
        #endregion
    }

}
