<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.Search.SearchPage" %>
<html>
<body>
<form runat="server">
</form>
</body>
</html>
