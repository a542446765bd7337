<%@ WebService Language="C#" Class="IOTWebService.SkyRedeban" %>
