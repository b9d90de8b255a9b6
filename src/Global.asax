<%@ Application Inherits="WFS.Global" %>
