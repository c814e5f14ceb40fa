<%@ Application Language="C#" Inherits="Sigee.Global" %>
