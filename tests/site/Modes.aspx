<%@ Page Language="C#" %>
<%@ Register Assembly="AspNetPager" Namespace="WebControls" TagPrefix="webdiyer" %>
<script runat="server">
    protected void Page_Init(object sender, EventArgs e)
    {
        if (Request.QueryString["mode"] != null)
            Pager.PagingMode = (PagingMode)Enum.Parse(typeof(PagingMode), Request.QueryString["mode"]);
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack) Bind("Item");
    }

    void Bind(string name)
    {
        var items = new System.Collections.Generic.List<string>();
        for (int i = 1; i <= 25; i++) items.Add(name + " " + i);
        Pager.DataSoure = items;
        Pager.DataBind();
    }

    void Change_Click(object sender, EventArgs e) { Bind("New"); }

    void Clear_Click(object sender, EventArgs e)
    {
        Pager.ClearCach();
        Pager.DataBind();
    }
</script>
<html>
<body>
    <form id="form1" runat="server">
        <asp:GridView ID="GridView1" runat="server" />
        <webdiyer:AspNetPager ID="Pager" runat="server" />
        <asp:Button ID="Change" runat="server" Text="Change" OnClick="Change_Click" />
        <asp:Button ID="Clear" runat="server" Text="Clear" OnClick="Clear_Click" />
    </form>
</body>
</html>
