<%@ Application Inherits="ProxyIdentityManager.MvcApplication" Language="C#" %>
