<%@ Application Inherits="WOYM_Project_.MvcApplication" Language="C#" %>
