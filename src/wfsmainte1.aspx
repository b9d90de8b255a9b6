<%@ Page language="c#" Inherits="WFS.wfsmainte1" AutoEventWireup="false" %>
<html>
<head><title>WFS</title></head>
<body bgcolor="<%=Session["Skin1"]%>" text="<%=Session["Skin2"]%>" link="<%=Session["Skin8"]%>" background="background/<%=Session["BG"]%>" style="FONT-SIZE: <%=Session["FontSize"]%>">
<form id="Form1" method="post" runat="server">
<asp:Label id="Label1" runat="server">管理者認証</asp:Label><br>
<asp:TextBox id="TextBox2" runat="server" TextMode="MultiLine" ReadOnly="true" Rows="5" Width="100%" /><br>
<asp:Label id="Label2" runat="server">パスワード</asp:Label>
<asp:TextBox id="TextBox1" runat="server" TextMode="Password" />
<asp:Button id="Button1" runat="server" Text="認証" />
</form>
</body>
</html>
