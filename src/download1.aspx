<%@ Page language="c#" Inherits="WFS.download1" AutoEventWireup="false" %>
