<%@ Page language="c#" Inherits="WFS.wfsmain1" AutoEventWireup="false" %>
<html>
<head><title>WFS</title>
<style type="text/css">
	body { font-size: <%=Session["FontSize"]%>; }
	#DataGrid1 tr { background: <%=Session["Skin5"]%>; }
	#DataGrid1 tr:nth-child(even) { background: <%=Session["Skin6"]%>; }
	#DataGrid1 tr:first-child { background: <%=Session["Skin4"]%>; }
</style>
<script type="text/javascript">
// 右クリックでコンテキストメニューを開く（項目の a タグは ftype と data を持つ）
document.oncontextmenu = function(e){
	var a = e.target.closest("a[ftype]");
	if(!a) return true;
	location.href = "context1.aspx?type=" + a.getAttribute("ftype") + "&target=" + encodeURIComponent(a.getAttribute("data"));
	return false;
};
</script>
</head>
<body bgcolor="<%=Session["Skin1"]%>" text="<%=Session["Skin2"]%>" link="<%=Session["Skin8"]%>" vlink="<%=Session["Skin8"]%>" background="background/<%=Session["BG"]%>">
<form id="Form1" method="post" runat="server">
<asp:ImageButton id="ImageButton1" runat="server" ImageUrl="img/reload.gif" AlternateText="最新の情報に更新" PostBackUrl="wfsmain1.aspx" />
<asp:TextBox id="TextBox1" runat="server" ReadOnly="true" Width="80%" />
<asp:Image id="Image1" runat="server" ImageUrl="img/paste.gif" AlternateText="貼付け準備完了" />
<asp:DataGrid id="DataGrid1" runat="server" AutoGenerateColumns="false" ShowHeader="false" Width="100%" GridLines="None" CellPadding="2">
	<Columns>
		<asp:BoundColumn DataField="Menu" />
		<asp:BoundColumn DataField="Name" />
		<asp:BoundColumn DataField="Size" ItemStyle-HorizontalAlign="Right" ItemStyle-Wrap="false" />
		<asp:BoundColumn DataField="Date" ItemStyle-Wrap="false" />
	</Columns>
</asp:DataGrid>
</form>
</body>
</html>
