<%@ Application Codebehind="Global.asax.cs" Inherits="Kommune247.MvcApplication" Language="C#" %>
