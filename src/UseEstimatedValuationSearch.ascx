<%@ Control Language="C#" AutoEventWireup="false" Inherits="Welririx.CDR.Use.UseEstimatedValuationSearch" %>
<wx:GroupBox id="gbSearchCriteria" runat="server" GroupingText="Search">
  Name <wx:EditBox id="ebName" runat="server" Bind="EstimatedValuation.Name" />
  Application type <wx:EditBox id="ebApplType" runat="server" Bind="EstimatedValuation.ApplicationType.ApplicationType" />
</wx:GroupBox>
<wx:NavigationBar id="nbSearchUseAppl" runat="server">
  <wx:TextButton id="tbSearch" runat="server" Text="Search" Action="OnSearch" />
  <wx:TextButton id="tbDelete" runat="server" Text="Delete" Action="OnDeleteEstimatedValuation" />
  <wx:TextButton id="tbClose" runat="server" Text="Close" Action="Close" />
</wx:NavigationBar>
<wx:SearchGridLayout id="RG" runat="server">
  <wx:Grid id="gdEstVal" runat="server" Selectable="true">
    <wx:GridColumn id="colKey" runat="server" Bind="EstimatedValuation.EstimatedValuationKey" HeaderText="#" />
    <wx:GridColumn id="colName" runat="server" Bind="EstimatedValuation.Name" HeaderText="Name" />
    <wx:GridColumn id="colApplType" runat="server" Bind="EstimatedValuation.ApplicationType.ApplicationType" HeaderText="Application type" />
    <wx:GridColumn id="colArea" runat="server" Bind="EstimatedValuation.UseArea" HeaderText="Area" />
    <wx:GridColumn id="colValuation" runat="server" Bind="EstimatedValuation.CalculatedValuation" HeaderText="Calculated valuation" />
  </wx:Grid>
</wx:SearchGridLayout>
