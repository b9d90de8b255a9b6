<%@ Page language="c#" Inherits="WFS.wfshead1" AutoEventWireup="false" %>
<html>
<head><title>WFS</title></head>
<body bgcolor="<%=Session["Skin3"]%>" text="<%=Session["Skin2"]%>" link="<%=Session["Skin8"]%>" vlink="<%=Session["Skin8"]%>" style="FONT-SIZE: <%=Session["FontSize"]%>">
<% if ((string)Application["Banner"] != "") { %><img src="<%=Application["Banner"]%>" alt="" align="right"><% } %>
<form id="Form1" method="post" target="wfsmain" runat="server">
<asp:ImageButton id="ImageButton1" runat="server" ImageUrl="img/foldermenu.gif" AlternateText="メニュー" /><asp:Label id="Label1" runat="server">メニュー</asp:Label>
<asp:ImageButton id="ImageButton3" runat="server" ImageUrl="img/folder_up16.gif" AlternateText="親フォルダへ" /><asp:Label id="Label3" runat="server">親フォルダへ</asp:Label>
<asp:ImageButton id="ImageButton5" runat="server" ImageUrl="img/top16.gif" AlternateText="ルートフォルダへ" /><asp:Label id="Label5" runat="server">ルートフォルダへ</asp:Label>
&nbsp;
<a href="search1.aspx" target="wfsmain">検索</a>
<a href="<%=Application["Uploader"]%>" target="wfsmain">アップロード</a>
<a href="wfsmainte1.aspx" target="wfsmain">管理者</a>
</form>
</body>
</html>
