<%@ Application Inherits="caltevel.MvcApplication" Language="C#" %>
