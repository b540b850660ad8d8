<%@ Application Inherits="gbookmdb.Global" %>
