<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.UI.Web.Controls.Page" %>
<html>
<body>
<form runat="server">
<h2>Use application</h2>
<p><wx:Label id="lbEstimate" runat="server" /></p>
<p>Application type <wx:EditBox id="EBApplicationType" runat="server" Bind="UseApplication.ApplicationType.ApplicationType" ReadOnly="true" /></p>
<wx:Grid id="gdValuations" runat="server" Bind="UseApplication.Valuations">
  <wx:GridColumn id="colUseGroup" runat="server" Bind="Valuation.ValuationSetup.UseGroup.Code" HeaderText="Use group" />
  <wx:GridColumn id="colConstructionType" runat="server" Bind="Valuation.ValuationSetup.ConstructionType.Code" HeaderText="Construction type" />
  <wx:GridColumn id="colModifier" runat="server" Bind="Valuation.ValuationSetup.ValuationModifier.Code" HeaderText="Modifier" />
  <wx:GridColumn id="colArea" runat="server" Bind="Valuation.UseArea" HeaderText="Area" />
  <wx:GridColumn id="colValuation" runat="server" Bind="Valuation.CalculatedValuation" HeaderText="Calculated valuation" />
</wx:Grid>
<wx:NavigationBar id="nbUse" runat="server">
  <wx:TextButton id="tbClose" runat="server" Text="Close" Action="Close" />
</wx:NavigationBar>
</form>
</body>
</html>
