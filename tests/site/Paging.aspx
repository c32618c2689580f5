<%@ Page Language="C#" %>
<%@ Register Assembly="AspNetPager" Namespace="WebControls" TagPrefix="webdiyer" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            var items = new System.Collections.Generic.List<string>();
            for (int i = 1; i <= 25; i++) items.Add("Item " + i);
            if (Request.QueryString["to"] != null) Pager.ToControl = Request.QueryString["to"];
            Pager.DataSoure = items;
            Pager.DataBind();
        }
    }

    void Write(string what)
    {
        Log.Text += what + " at " + (GridView1.Rows.Count > 0 ? GridView1.Rows[0].Cells[0].Text : "none") + ";";
    }

    void Pager_PageIndexChanged(object sender, PageChangedEventArgs e)
    {
        Write("changed " + e.OldPageIndex + ">" + e.NewPageIndex);
    }

    void Pager_BeginClicked(object sender, EventArgs e) { Write("begin"); }

    void Pager_EndClicked(object sender, EventArgs e) { Write("end"); }
</script>
<html>
<body>
    <form id="form1" runat="server">
        <asp:GridView ID="GridView1" runat="server" />
        <asp:DataList ID="DataList1" runat="server"><ItemTemplate><i><%# Container.DataItem %></i></ItemTemplate></asp:DataList>
        <asp:DropDownList ID="DropDownList1" runat="server" />
        <asp:Repeater ID="Repeater1" runat="server"><ItemTemplate><b><%# Container.DataItem %></b></ItemTemplate></asp:Repeater>
        <webdiyer:AspNetPager ID="Pager" runat="server" OnPageIndexChanged="Pager_PageIndexChanged"
            OnBeginClicked="Pager_BeginClicked" OnEndClicked="Pager_EndClicked" />
        <p>log: <asp:Literal ID="Log" runat="server" EnableViewState="false" /></p>
    </form>
</body>
</html>
