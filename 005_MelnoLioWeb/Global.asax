<%@ Application Codebehind="Global.asax.cs" Inherits="MelnoLio.Web.WebApiApplication" Language="C#" %>
