<%@ Application Language="C#" Inherits="WebApi.WebApiApplication" %>
