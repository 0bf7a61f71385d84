<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.CDR.Use.UseEstimatedValuationDeleteConfirm" %>
<html>
<body>
<form runat="server">
<wx:GroupBox id="GroupBox1" runat="server">
  <wx:TextButton id="tbEstDeleteConfirm" runat="server" />
</wx:GroupBox>
<wx:NavigationBar id="NavigationBar1" runat="server">
  <wx:TextButton id="tbOK" runat="server" Text="OK" Action="OnDeleteConfirmOK" />
  <wx:TextButton id="tbCancel" runat="server" Text="Cancel" Action="OnDeleteConfirmCancel" />
</wx:NavigationBar>
</form>
</body>
</html>
