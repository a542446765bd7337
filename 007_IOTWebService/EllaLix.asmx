<%@ WebService Language="C#" Class="IOTWebService.EllaLix" %>
