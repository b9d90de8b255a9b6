<%@ Page language="c#" Inherits="WFS.searchmain1" AutoEventWireup="false" %>
<html>
<head><title>WFS</title></head>
<body bgcolor="<%=Session["Skin1"]%>" text="<%=Session["Skin2"]%>" link="<%=Session["Skin8"]%>" background="background/<%=Session["BG"]%>" style="FONT-SIZE: <%=Session["FontSize"]%>">
<form id="Form1" method="post" runat="server">
<asp:TextBox id="TextBox1" runat="server" ReadOnly="true" Width="100%" />
</form>
<table width="100%" style="FONT-SIZE: <%=Session["FontSize"]%>">
<%=Session["DataFolders"]%>
<%=Session["DataFiles"]%>
</table>
</body>
</html>
