<%@ Page language="c#" Inherits="WFS.index2" AutoEventWireup="false" %>
<html>
<head><title>WFS</title></head>
<frameset cols="240,*" border="1">
	<frame name="wfstree" src="wfstree1.aspx">
	<frame name="wfsmain" src="wfsmain1.aspx">
</frameset>
</html>
