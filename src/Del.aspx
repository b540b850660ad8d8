<%@ Page language="c#" AutoEventWireup="false" Inherits="gbookmdb.Del" %>
