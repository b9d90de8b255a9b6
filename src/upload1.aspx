<%@ Page language="c#" Inherits="WFS.upload1" AutoEventWireup="false" %>
<html>
<head><title>WFS</title></head>
<body bgcolor="<%=Session["Skin1"]%>" text="<%=Session["Skin2"]%>" link="<%=Session["Skin8"]%>" background="background/<%=Session["BG"]%>" style="FONT-SIZE: <%=Session["FontSize"]%>">
<form id="Form1" method="post" enctype="multipart/form-data" runat="server">
<asp:Label id="Label1" runat="server">アップロード先フォルダ</asp:Label>
<asp:TextBox id="TextBox1" runat="server" ReadOnly="true" Width="300" /><br>
<asp:Label id="Label2" runat="server">ファイル</asp:Label>
<input id="File1" type="file" runat="server">
<asp:Button id="Button1" runat="server" Text="アップロード" /><br>
<asp:TextBox id="TextBox2" runat="server" TextMode="MultiLine" ReadOnly="true" Rows="8" Width="100%" />
</form>
</body>
</html>
