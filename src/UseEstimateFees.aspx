<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.CDR.Use.UseEstimateFees" %>
<html>
<body>
<form runat="server">
<wx:Label id="lbTitle" runat="server" Text="Estimated fees of the job estimation" />
<wx:Grid id="gFees" runat="server" Bind="UseApplication.Application.Fees">
  <wx:GridColumn id="colFee" runat="server" Bind="Fee.Description" HeaderText="Fee" />
  <wx:GridColumn id="colAmount" runat="server" Bind="Fee.TotalAmount" HeaderText="Amount" />
</wx:Grid>
<p>Total of the fees <wx:EditBox id="ebUnpaidFees" runat="server" ReadOnly="true" /></p>
<wx:NavigationBar id="NBUseEstimateFees" runat="server">
  <wx:Button id="button1" runat="server" Text="Close" Action="Close" />
</wx:NavigationBar>
</form>
</body>
</html>
