<%@ Page language="c#" Inherits="WFS.ItemMenuPage" AutoEventWireup="false" %>
<html>
<head><title>WFS</title></head>
<body bgcolor="<%=Session["Skin1"]%>" text="<%=Session["Skin2"]%>" link="<%=Session["Skin8"]%>" background="background/<%=Session["BG"]%>" style="FONT-SIZE: <%=Session["FontSize"]%>">
<form id="Form1" method="post" runat="server">
<asp:TextBox id="TextBox2" runat="server" ReadOnly="true" Width="100%" /><br>
<asp:ImageButton id="ImageButton1" runat="server" ImageUrl="img/back.gif" AlternateText="戻る" /><asp:Label id="Label1" runat="server">戻る</asp:Label>
<asp:ImageButton id="ImageButton3" runat="server" ImageUrl="img/newfolder.gif" AlternateText="新規フォルダ" /><asp:Label id="Label3" runat="server">新規フォルダ</asp:Label>
<asp:ImageButton id="ImageButton4" runat="server" ImageUrl="img/delete.gif" AlternateText="削除" /><asp:Label id="Label4" runat="server">削除</asp:Label>
<asp:ImageButton id="ImageButton5" runat="server" ImageUrl="img/cut.gif" AlternateText="切取り" /><asp:Label id="Label5" runat="server">切取り</asp:Label>
<asp:ImageButton id="ImageButton6" runat="server" ImageUrl="img/copy.gif" AlternateText="コピー" /><asp:Label id="Label6" runat="server">コピー</asp:Label>
<asp:ImageButton id="ImageButton7" runat="server" ImageUrl="img/paste.gif" AlternateText="貼付け" /><asp:Label id="Label7" runat="server">貼付け</asp:Label>
<asp:ImageButton id="ImageButton8" runat="server" ImageUrl="img/rename.gif" AlternateText="名前の変更" /><asp:Label id="Label8" runat="server">名前の変更</asp:Label>
<asp:ImageButton id="ImageButton9" runat="server" ImageUrl="img/download.gif" AlternateText="ダウンロード" /><asp:Label id="Label9" runat="server">ダウンロード</asp:Label><br>
<asp:TextBox id="TextBox1" runat="server" TextMode="MultiLine" ReadOnly="true" Rows="8" Width="100%" />
</form>
</body>
</html>
