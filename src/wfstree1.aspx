<%@ Page language="c#" Inherits="WFS.wfstree1" AutoEventWireup="false" %>
<html>
<head><title>WFS</title>
<script type="text/javascript">
// フォルダの +/- 画像：子フォルダの span を表示・非表示にし、画像を切り替える
function ShowHide(span){
	var img = document.getElementById("tree" + span.id);
	if(span.style.display == "none"){
		span.style.display = "";
		img.src = "img/-.gif";
	}else{
		span.style.display = "none";
		img.src = "img/+.gif";
	}
}
</script>
</head>
<body bgcolor="<%=Session["Skin9"]%>" link="<%=Session["Skin8"]%>" vlink="<%=Session["Skin8"]%>" style="white-space: nowrap">
<%=Session["TreeView"]%>
</body>
</html>
