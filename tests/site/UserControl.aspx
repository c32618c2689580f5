<%@ Page Language="C#" %>
<%@ Register Src="List.ascx" TagName="List" TagPrefix="uc" %>
<html>
<body>
    <form id="form1" runat="server">
        <uc:List ID="List1" runat="server" />
    </form>
</body>
</html>
