<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.CDR.Use.UseValuationSetup" %>
<html>
<body>
<form runat="server">
<wx:Grid id="GDUseValuationSetup0" runat="server" Bind="ValuationSetups" UpdateAction="OnValuationSetupUpdate" DeleteAction="OnValuationSetupDelete">
  <wx:GridColumn id="colKey" runat="server" Bind="ValuationSetup.ValuationSetupKey" Visible="false" />
  <wx:GridColumn id="colUseGroup" runat="server" Bind="ValuationSetup.UseGroup.Code" HeaderText="Use group" />
  <wx:GridColumn id="colConstructionType" runat="server" Bind="ValuationSetup.ConstructionType.Code" HeaderText="Construction type" />
  <wx:GridColumn id="colModifier" runat="server" Bind="ValuationSetup.ValuationModifier.Code" HeaderText="Modifier" />
  <wx:GridColumn id="colMultiplier" runat="server" Bind="ValuationSetup.Multiplier" HeaderText="Multiplier" />
  <wx:GridColumn id="colUseSF" runat="server" Bind="ValuationSetup.UseSquareFootage" HeaderText="Uses square footage" />
  <wx:GridColumn id="colEffectiveDate" runat="server" Bind="ValuationSetup.EffectiveDate" HeaderText="Effective" />
  <wx:GridColumn id="colExpireDate" runat="server" Bind="ValuationSetup.ExpireDate" HeaderText="Expires" />
</wx:Grid>
<wx:NavigationBar id="NBUseValuationSetup" runat="server">
  <wx:TextButton id="tbAdd" runat="server" Text="Add" Action="OnValuationSetupAdd" />
  <wx:TextButton id="tbClose" runat="server" Text="Close" Action="Close" />
</wx:NavigationBar>
</form>
</body>
</html>
