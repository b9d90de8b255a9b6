<%@ Page language="c#" Inherits="WFS.index1" AutoEventWireup="false" %>
<html>
<head><title>WFS</title></head>
<frameset rows="72,*" border="1">
	<frame name="wfshead" src="wfshead1.aspx" scrolling="no">
	<frame name="index2" src="index2.aspx">
</frameset>
</html>
