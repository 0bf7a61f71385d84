<%@ Control Language="C#" AutoEventWireup="false" Inherits="Welririx.CDR.Use.UseEstimatedValuationPopup" %>
<p>Name <wx:EditBox id="ebName" runat="server" Bind="EstimatedValuation.Name" /></p>
<wx:NavigationBar id="nbSearch" runat="server">
  <wx:TextButton id="tbSearch" runat="server" Text="Search" Action="OnSearch" />
  <wx:TextButton id="tbSelect" runat="server" Text="Select" Action="OnSelect" />
  <wx:TextButton id="tbClose" runat="server" Text="Close" Action="Close" />
</wx:NavigationBar>
<wx:SearchGridLayout id="RG" runat="server">
  <wx:Grid id="gdSearch" runat="server" Selectable="true">
    <wx:GridColumn id="colKey" runat="server" Bind="EstimatedValuation.EstimatedValuationKey" HeaderText="#" />
    <wx:GridColumn id="colName" runat="server" Bind="EstimatedValuation.Name" HeaderText="Name" />
    <wx:GridColumn id="colApplType" runat="server" Bind="EstimatedValuation.ApplicationType.ApplicationType" HeaderText="Application type" />
    <wx:GridColumn id="colValuation" runat="server" Bind="EstimatedValuation.CalculatedValuation" HeaderText="Calculated valuation" />
  </wx:Grid>
</wx:SearchGridLayout>
