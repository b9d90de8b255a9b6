<%@ Page language="c#" Inherits="WFS.CommandPage" AutoEventWireup="false" %>
<html>
<head><title>WFS</title></head>
<body bgcolor="<%=Session["Skin1"]%>" text="<%=Session["Skin2"]%>" link="<%=Session["Skin8"]%>" background="background/<%=Session["BG"]%>" style="FONT-SIZE: <%=Session["FontSize"]%>">
<form id="Form1" method="post" runat="server">
<asp:TextBox id="TextBox2" runat="server" Width="100%" /><br>
<asp:TextBox id="TextBox1" runat="server" TextMode="MultiLine" ReadOnly="true" Rows="6" Width="100%" /><br>
<asp:ImageButton id="ImageButton1" runat="server" ImageUrl="img/yes.gif" AlternateText="Yes" /><asp:Label id="Label1" runat="server">Yes</asp:Label>
<asp:ImageButton id="ImageButton2" runat="server" ImageUrl="img/no.gif" AlternateText="No" /><asp:Label id="Label2" runat="server">No</asp:Label>
</form>
</body>
</html>
