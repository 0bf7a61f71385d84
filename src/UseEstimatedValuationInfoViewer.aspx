<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.CDR.Use.UseEstimatedValuationInfoViewer" %>
<html>
<body>
<form runat="server">
<wx:GroupBox id="GroupBox2" runat="server" GroupingText="Job estimation">
  <p># <wx:EditBox id="ebKey" runat="server" Bind="EstimatedValuation.EstimatedValuationKey" ReadOnly="true" />
    Name <wx:EditBox id="EBName" runat="server" Bind="EstimatedValuation.Name" />
    Application type <wx:EditBox id="EBApplicationType" runat="server" Bind="EstimatedValuation.ApplicationType.ApplicationType" ReadOnly="true" /></p>
  <p>Declared valuation <wx:EditBox id="EBDeclaredValuation" runat="server" Bind="EstimatedValuation.DeclaredValuation" />
    Area <wx:EditBox id="EBUseArea" runat="server" Bind="EstimatedValuation.UseArea" ReadOnly="true" />
    Calculated valuation <wx:EditBox id="EBCalculatedValuation" runat="server" Bind="EstimatedValuation.CalculatedValuation" ReadOnly="true" /></p>
  <p>Comments <wx:HTMLComments id="HTMLComments1" runat="server" Bind="EstimatedValuation.Comments" /></p>
</wx:GroupBox>
<wx:GroupBox id="Groupbox1" runat="server" GroupingText="Details">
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
</wx:GroupBox>
<wx:NavigationBar id="NBUseEstimatedValuationInfoViewer" runat="server">
  <wx:TextButton id="tbSave" runat="server" Text="Save" Action="SaveEstimatedValuation" />
  <wx:TextButton id="tbAddDetail" runat="server" Text="Add detail" Action="OnEstimatedValuationDetailAdd" />
  <wx:TextButton id="tbFees" runat="server" Text="Estimate fees" Action="OnEstimateFees" />
  <wx:TextButton id="tbStart" runat="server" Text="Start application" Action="OnStartApplication" />
  <wx:TextButton id="tbClose" runat="server" Text="Close" Action="Close" />
</wx:NavigationBar>
</form>
</body>
</html>
