<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.CDR.Use.UseEstimatedValuation" %>
<html>
<body>
<form runat="server">
<wx:GroupBox id="GroupBox5" runat="server" GroupingText="Job estimation">
  <p>Name <wx:EditBox id="EBName" runat="server" Bind="EstimatedValuation.Name" />
    Application type <wx:EditBox id="EBApplicationType" runat="server" Bind="EstimatedValuation.ApplicationType.ApplicationType" LookupAction="APTypePopupSearch" /></p>
  <p>Declared valuation <wx:EditBox id="EBDeclaredValuation" runat="server" Bind="EstimatedValuation.DeclaredValuation" />
    Area <wx:EditBox id="EBUseArea" runat="server" Bind="EstimatedValuation.UseArea" ReadOnly="true" />
    Calculated valuation <wx:EditBox id="EBCalculatedValuation" runat="server" Bind="EstimatedValuation.CalculatedValuation" ReadOnly="true" /></p>
  <p>Comments <wx:HTMLComments id="HTMLComments1" runat="server" Bind="EstimatedValuation.Comments" /></p>
</wx:GroupBox>
<wx:Grid id="GDUseEstimatedValuation0" runat="server" Bind="EstimatedValuation.EstimatedValuationDetails" UpdateAction="OnEstimatedValuationDetailUpdate" DeleteAction="OnEstimatedValuationDetailDelete">
  <wx:GridColumn id="GDColEstimatedValuationDetailKey" runat="server" Bind="EstimatedValuationDetail.EstimatedValuationDetailKey" Visible="false" />
  <wx:GridColumn id="GDColValuationSetup" runat="server" Bind="EstimatedValuationDetail.ValuationSetup.UseGroup.Code" HeaderText="Use group" />
  <wx:GridColumn id="GDColConstructionType" runat="server" Bind="EstimatedValuationDetail.ValuationSetup.ConstructionType.Code" HeaderText="Construction type" />
  <wx:GridColumn id="GDColModifier" runat="server" Bind="EstimatedValuationDetail.ValuationSetup.ValuationModifier.Code" HeaderText="Modifier" />
  <wx:GridColumn id="GDColUseArea" runat="server" Bind="EstimatedValuationDetail.UseArea" HeaderText="Area" />
  <wx:GridColumn id="GDColDeclaredValuation" runat="server" Bind="EstimatedValuationDetail.DeclaredValuation" HeaderText="Declared valuation" />
  <wx:GridColumn id="GDColCalculatedValuation" runat="server" Bind="EstimatedValuationDetail.CalculatedValuation" HeaderText="Calculated valuation" />
  <wx:GridColumn id="GDColComments" runat="server" Bind="EstimatedValuationDetail.Comments" HeaderText="Comments" />
</wx:Grid>
<wx:NavigationBar id="NBUseEstimatedValuation" runat="server">
  <wx:TextButton id="tbAddDetail" runat="server" Text="Add detail" Action="OnEstimatedValuationDetailAdd" />
  <wx:TextButton id="tbSave" runat="server" Text="Save" Action="EstimatedValuationSave" />
  <wx:TextButton id="tbClose" runat="server" Text="Close" Action="Close" />
</wx:NavigationBar>
</form>
</body>
</html>
