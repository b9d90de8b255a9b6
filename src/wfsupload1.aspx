<%@ Page language="c#" Inherits="WFS.Form1" AutoEventWireup="false" %>
<html>
<head><title>WFS</title></head>
<body bgcolor="<%=Session["Skin1"]%>" text="<%=Session["Skin2"]%>" link="<%=Session["Skin8"]%>" background="background/<%=Session["BG"]%>" style="FONT-SIZE: <%=Session["FontSize"]%>">
<form id="UploadForm" method="post" enctype="multipart/form-data" runat="server">
保存先フォルダ <asp:TextBox id="TextBox2" runat="server" ReadOnly="true" Width="300" /><br>
<input id="FindFile" type="file" runat="server">
<asp:Button id="AddFile" runat="server" Text="リストへ追加" /><br>
<asp:ListBox id="ListBox1" runat="server" Rows="6" Width="400" />
<asp:Button id="RemvFile" runat="server" Text="リストから削除" /><br>
<input id="Upload" type="button" value="保存" runat="server">
<span id="txtOutput" runat="server"></span><br>
<asp:TextBox id="TextBox1" runat="server" TextMode="MultiLine" ReadOnly="true" Rows="8" Width="100%" />
</form>
</body>
</html>
