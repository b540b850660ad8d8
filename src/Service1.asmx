<%@ WebService Language="c#" Class="gbookmdb.Service1" %>
