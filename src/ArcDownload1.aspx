<%@ Page language="c#" Inherits="WFS.ArcDownload1" AutoEventWireup="false" %>
<html>
<head><title>WFS</title></head>
<body bgcolor="<%=Session["Skin1"]%>" text="<%=Session["Skin2"]%>" link="<%=Session["Skin8"]%>" background="background/<%=Session["BG"]%>" style="FONT-SIZE: <%=Session["FontSize"]%>">
<form id="Form1" method="post" runat="server">
<asp:TextBox id="TextBox1" runat="server" ReadOnly="true" Width="100%" /><br>
<asp:ImageButton id="ImageButton1" runat="server" ImageUrl="img/back.gif" AlternateText="キャンセル" /><asp:Label id="Label1" runat="server">キャンセル</asp:Label>
<asp:ImageButton id="ImageButton2" runat="server" ImageUrl="img/download.gif" AlternateText="ダウンロード" /><asp:Label id="Label2" runat="server">ダウンロード</asp:Label>
<asp:ImageButton id="ImageButton3" runat="server" ImageUrl="img/zip16.gif" AlternateText="圧縮ダウンロード" /><% if (ImageButton3.Visible) { %><asp:Label id="Label3" runat="server">圧縮ダウンロード</asp:Label><% } %><br>
<asp:TextBox id="TextBox2" runat="server" TextMode="MultiLine" ReadOnly="true" Rows="14" Width="100%" />
</form>
</body>
</html>
