<%@ Page language="c#" Inherits="WFS.wfsmainte2" AutoEventWireup="false" %>
<html>
<head><title>WFS</title></head>
<body bgcolor="<%=Session["Skin1"]%>" text="<%=Session["Skin2"]%>" link="<%=Session["Skin8"]%>" background="background/<%=Session["BG"]%>" style="FONT-SIZE: <%=Session["FontSize"]%>">
<form id="Form1" method="post" runat="server">
<asp:ImageButton id="ImageButton1" runat="server" ImageUrl="img/back.gif" AlternateText="戻る" /><asp:Label id="Label11" runat="server">管理者設定</asp:Label>
<table>
<tr><td><asp:Label id="Label1" runat="server">管理者パスワード</asp:Label></td><td><asp:TextBox id="TextBox1" runat="server" /></td></tr>
<tr><td><asp:Label id="Label2" runat="server">スキン</asp:Label></td><td><asp:DropDownList id="DropDownList1" runat="server" /></td></tr>
<tr><td><asp:Label id="Label3" runat="server">ルートフォルダ</asp:Label></td><td><asp:TextBox id="TextBox2" runat="server" /></td></tr>
<tr><td><asp:Label id="Label4" runat="server">背景</asp:Label></td><td><asp:DropDownList id="DropDownList2" runat="server" /></td></tr>
<tr><td><asp:Label id="Label5" runat="server">バナー</asp:Label></td><td><asp:TextBox id="TextBox3" runat="server" /></td></tr>
<tr><td><asp:Label id="Label6" runat="server">管理者メールアドレス</asp:Label></td><td><asp:TextBox id="TextBox5" runat="server" /></td></tr>
<tr><td><asp:Label id="Label8" runat="server">ダウンロード速度</asp:Label></td><td><asp:DropDownList id="DropDownList4" runat="server">
	<asp:ListItem Value="1000">1KByte/s</asp:ListItem>
	<asp:ListItem Value="5000">5KByte/s</asp:ListItem>
	<asp:ListItem Value="10000">10KByte/s</asp:ListItem>
	<asp:ListItem Value="50000">50KByte/s</asp:ListItem>
	<asp:ListItem Value="100000">100KByte/s</asp:ListItem>
	<asp:ListItem Value="250000">250KByte/s</asp:ListItem>
	<asp:ListItem Value="500000">500KByte/s</asp:ListItem>
	<asp:ListItem Value="750000">750KByte/s</asp:ListItem>
	<asp:ListItem Value="1000000">1MByte/s</asp:ListItem>
	<asp:ListItem Value="2500000">2.5MByte/s</asp:ListItem>
	<asp:ListItem Value="5000000">5MByte/s</asp:ListItem>
	<asp:ListItem Value="7500000">7.5MByte/s</asp:ListItem>
	<asp:ListItem Value="10000000">10MByte/s</asp:ListItem>
	<asp:ListItem Value="25000000">25MByte/s</asp:ListItem>
	<asp:ListItem Value="50000000">50MByte/s</asp:ListItem>
	<asp:ListItem Value="64000000">制限なし</asp:ListItem>
</asp:DropDownList></td></tr>
<tr><td><asp:Label id="Label9" runat="server">文字サイズ</asp:Label></td><td><asp:DropDownList id="DropDownList5" runat="server">
	<asp:ListItem>8pt</asp:ListItem>
	<asp:ListItem>9pt</asp:ListItem>
	<asp:ListItem>10pt</asp:ListItem>
	<asp:ListItem>12pt</asp:ListItem>
	<asp:ListItem>14pt</asp:ListItem>
</asp:DropDownList></td></tr>
<tr><td><asp:Label id="Label10" runat="server">アップローダー</asp:Label></td><td><asp:DropDownList id="DropDownList6" runat="server">
	<asp:ListItem>upload1.aspx</asp:ListItem>
	<asp:ListItem>wfsupload1.aspx</asp:ListItem>
</asp:DropDownList></td></tr>
</table>
<asp:Button id="Button1" runat="server" Text="設定を保存" />
<asp:Button id="Button3" runat="server" Text="ライセンス登録" /><br>
<asp:Label id="Label7" runat="server">ログファイル</asp:Label>
<asp:DropDownList id="DropDownList3" runat="server" />
<asp:Button id="Button2" runat="server" Text="表示" /><br>
<asp:TextBox id="TextBox_View" runat="server" TextMode="MultiLine" ReadOnly="true" Rows="12" Width="100%" />
</form>
</body>
</html>
