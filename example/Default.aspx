<%@ Page Language="C#" %>
<%@ Register Assembly="AspNetPager" Namespace="WebControls" TagPrefix="webdiyer" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            var items = new System.Collections.Generic.List<string>();
            for (int i = 1; i <= 25; i++) items.Add("Item " + i);
            Pager.DataSoure = items;
            Pager.DataBind();
        }
    }
</script>
<html>
<head><meta charset="utf-8" /><title>AspNetPager</title></head>
<body>
    <form id="form1" runat="server">
        <asp:GridView ID="GridView1" runat="server" />
        <webdiyer:AspNetPager ID="Pager" runat="server" />
    </form>
</body>
</html>
