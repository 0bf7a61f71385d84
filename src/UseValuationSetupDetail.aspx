<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.CDR.Use.UseValuationSetupDetail" %>
<html>
<body>
<form runat="server">
<p>Use group <wx:EditBox id="EBUseGroup" runat="server" Bind="ValuationSetup.UseGroup.Code" /></p>
<p>Construction type <wx:EditBox id="EBConstructionType" runat="server" Bind="ValuationSetup.ConstructionType.Code" /></p>
<p>Valuation modifier <wx:EditBox id="EBValuationModifier" runat="server" Bind="ValuationSetup.ValuationModifier.Code" /></p>
<p>Multiplier <wx:EditBox id="EBMultiplier" runat="server" Bind="ValuationSetup.Multiplier" /></p>
<p>Uses square footage
  <wx:DropDownBox id="ddbUseSF" runat="server" Bind="ValuationSetup.UseSquareFootage">
    <asp:ListItem Value="True">Yes</asp:ListItem>
    <asp:ListItem Value="False">No</asp:ListItem>
  </wx:DropDownBox></p>
<p>Effective date <wx:EditBox id="ebEffectiveDate" runat="server" Bind="ValuationSetup.EffectiveDate" />
  Expire date <wx:EditBox id="ebExpireDate" runat="server" Bind="ValuationSetup.ExpireDate" /> (yyyy-mm-dd)</p>
<wx:NavigationBar id="NBUseValuationSetupDetail" runat="server">
  <wx:TextButton id="tbSave" runat="server" Text="Save" Action="OnValuationSetupSave" />
  <wx:TextButton id="tbClose" runat="server" Text="Close" Action="Close" />
</wx:NavigationBar>
</form>
</body>
</html>
