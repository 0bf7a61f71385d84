<%@ Control Language="C#" AutoEventWireup="false" Inherits="Welririx.CDR.Use.UseValuationSetupPopup" %>
<p>Use group <wx:EditBox id="ebUseGroup" runat="server" Bind="ValuationUseGroup.Code" />
  Construction type <wx:EditBox id="ebConstType" runat="server" Bind="ConstructionType.Code" />
  Modifier <wx:EditBox id="ebModifier" runat="server" Bind="ValuationModifier.Code" />
  <wx:CheckBox id="ckEffectiveOnly" runat="server" Checked="true" Text="Effective only" /></p>
<wx:NavigationBar id="nbSearch" runat="server">
  <wx:TextButton id="tbSearch" runat="server" Text="Search" Action="OnSearch" />
  <wx:TextButton id="tbSelect" runat="server" Text="Select" Action="OnSelect" />
  <wx:TextButton id="tbClose" runat="server" Text="Close" Action="Close" />
</wx:NavigationBar>
<wx:SearchGridLayout id="RG" runat="server">
  <wx:Grid id="gdSearch" runat="server" Selectable="true">
    <wx:GridColumn id="colKey" runat="server" Bind="ValuationSetup.ValuationSetupKey" Visible="false" />
    <wx:GridColumn id="colUseGroup" runat="server" Bind="ValuationSetup.UseGroup.Code" HeaderText="Use group" />
    <wx:GridColumn id="colConstructionType" runat="server" Bind="ValuationSetup.ConstructionType.Code" HeaderText="Construction type" />
    <wx:GridColumn id="colModifier" runat="server" Bind="ValuationSetup.ValuationModifier.Code" HeaderText="Modifier" />
    <wx:GridColumn id="colMultiplier" runat="server" Bind="ValuationSetup.Multiplier" HeaderText="Multiplier" />
    <wx:GridColumn id="colEffectiveDate" runat="server" Bind="ValuationSetup.EffectiveDate" HeaderText="Effective" />
    <wx:GridColumn id="colExpireDate" runat="server" Bind="ValuationSetup.ExpireDate" HeaderText="Expires" />
  </wx:Grid>
</wx:SearchGridLayout>
