<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.CDR.Use.UseEstimatedValuationDetail" %>
<html>
<body>
<form runat="server">
<wx:GroupBox id="GroupBox5" runat="server" GroupingText="Valuation setup">
  <p>Use group <wx:EditBox id="EBUseGroup" runat="server" Bind="EstimatedValuationDetail.ValuationSetup.UseGroup.Code" ChangeAction="OnValuationSetupChange" LookupAction="OnValuationSetupPopup" />
    <wx:EditBox id="ebDescription" runat="server" Bind="EstimatedValuationDetail.ValuationSetup.UseGroup.Description" ReadOnly="true" /></p>
  <p>Construction type <wx:EditBox id="EBConstructionType" runat="server" Bind="EstimatedValuationDetail.ValuationSetup.ConstructionType.Code" ChangeAction="OnValuationSetupChange" />
    Modifier <wx:EditBox id="ebModifier" runat="server" Bind="EstimatedValuationDetail.ValuationSetup.ValuationModifier.Code" ChangeAction="OnValuationSetupChange" /></p>
  <p>Multiplier <wx:EditBox id="EBMultiplier" runat="server" Bind="EstimatedValuationDetail.ValuationSetup.Multiplier" ReadOnly="true" /></p>
</wx:GroupBox>
<p>Area <wx:EditBox id="EBUseArea" runat="server" Bind="EstimatedValuationDetail.UseArea" ChangeAction="OnAreaChange" />
  Declared valuation <wx:EditBox id="EBDeclaredValuation" runat="server" Bind="EstimatedValuationDetail.DeclaredValuation" />
  Calculated valuation <wx:EditBox id="EBCalculatedValuation" runat="server" Bind="EstimatedValuationDetail.CalculatedValuation" ReadOnly="true" /></p>
<p>Comments <wx:HTMLComments id="HTMLComments1" runat="server" Bind="EstimatedValuationDetail.Comments" /></p>
<wx:NavigationBar id="NBUseEstimatedValuationDetail" runat="server">
  <wx:TextButton id="tbSave" runat="server" Text="Save" Action="OnEstimatedValuationDetailSave" />
  <wx:TextButton id="tbClose" runat="server" Text="Close" Action="OnCloseEstimatedValuationDetail|Close" />
</wx:NavigationBar>
</form>
</body>
</html>
