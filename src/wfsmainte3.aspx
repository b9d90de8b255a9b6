<%@ Page language="c#" Inherits="WFS.wfsmainte3" AutoEventWireup="false" %>
<html>
<head><title>WFS</title></head>
<body bgcolor="<%=Session["Skin1"]%>" text="<%=Session["Skin2"]%>" link="<%=Session["Skin8"]%>" background="background/<%=Session["BG"]%>" style="FONT-SIZE: <%=Session["FontSize"]%>">
<form id="Form1" method="post" runat="server">
<asp:Label id="Label1" runat="server">ライセンス登録</asp:Label><br>
<asp:Label id="Label2" runat="server" /><br>
<asp:Label id="Label3" runat="server">メールアドレス</asp:Label>
<asp:TextBox id="TextBox1" runat="server" Width="300" /><br>
<asp:Label id="Label4" runat="server">ライセンスキー</asp:Label>
<asp:TextBox id="TextBox2" runat="server" Width="300" /><br>
<asp:Button id="Button1" runat="server" Text="登録" />
<asp:Button id="Button2" runat="server" Text="戻る" />
</form>
</body>
</html>
