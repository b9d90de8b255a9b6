<%@ Page language="c#" Inherits="WFS.context1" AutoEventWireup="false" %>
<html>
<head><title>WFS</title></head>
<body bgcolor="<%=Session["Skin1"]%>" text="<%=Session["Skin2"]%>" link="<%=Session["Skin8"]%>" vlink="<%=Session["Skin8"]%>" style="FONT-SIZE: <%=Session["FontSize"]%>">
<% string folder = Request.QueryString["type"] == "folder" ? "folder" : "file"; string q = "&type=" + folder + "&target=" + HttpUtility.UrlEncode(Request.QueryString["target"]); %>
<asp:Label id="Label1" runat="server"><%=HttpUtility.HtmlEncode(Request.QueryString["target"])%></asp:Label>
<ul>
<% if (folder == "folder") { %><li><a href="context1.aspx?act=Create<%=q%>">新規フォルダ</a></li><% } %>
<li><a href="context1.aspx?act=Delete<%=q%>">削除</a></li>
<li><a href="context1.aspx?act=Cut<%=q%>">切取り</a></li>
<li><a href="context1.aspx?act=Copy<%=q%>">コピー</a></li>
<% if (folder == "folder") { %><li><a href="context1.aspx?act=Paste<%=q%>">貼付け</a></li><% } %>
<li><a href="context1.aspx?act=Name<%=q%>">名前の変更</a></li>
<% if (folder == "file") { %><li><a href="context1.aspx?act=Download<%=q%>">ダウンロード</a></li><% } %>
</ul>
<a href="wfsmain1.aspx">戻る</a>
</body>
</html>
