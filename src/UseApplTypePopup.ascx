<%@ Control Language="C#" AutoEventWireup="false" Inherits="System.Web.UI.UserControl" %>
<p>Application type <wx:EditBox id="ebApplType" runat="server" Bind="ApplicationType.ApplicationType" /></p>
<wx:NavigationBar id="nbSearch" runat="server">
  <wx:TextButton id="tbSearch" runat="server" Text="Search" Action="OnSearch" />
  <wx:TextButton id="tbSelect" runat="server" Text="Select" Action="OnSelect" />
  <wx:TextButton id="tbClose" runat="server" Text="Close" Action="Close" />
</wx:NavigationBar>
<wx:Grid id="gdSearch" runat="server" Selectable="true">
  <wx:GridColumn id="colKey" runat="server" Bind="ApplicationType.ApplicationTypeKey" Visible="false" />
  <wx:GridColumn id="colName" runat="server" Bind="ApplicationType.ApplicationType" HeaderText="Application type" />
  <wx:GridColumn id="colUseEstimation" runat="server" Bind="ApplicationType.UseEstimation" HeaderText="For job estimation" />
</wx:Grid>
