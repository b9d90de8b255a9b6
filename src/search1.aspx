<%@ Page language="c#" Inherits="WFS.search1" AutoEventWireup="false" %>
<html>
<head><title>WFS</title></head>
<body bgcolor="<%=Session["Skin1"]%>" text="<%=Session["Skin2"]%>" link="<%=Session["Skin8"]%>" background="background/<%=Session["BG"]%>" style="FONT-SIZE: <%=Session["FontSize"]%>">
<form id="Form1" method="post" runat="server">
<asp:Label id="Label1" runat="server">ファイル名・フォルダ名の検索</asp:Label><br>
<asp:TextBox id="TextBox1" runat="server" Width="300" />
<asp:Button id="Button1" runat="server" Text="検索" />
</form>
</body>
</html>
