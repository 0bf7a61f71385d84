<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.CDR.Use.UseEstimatedValuationAfterSave" %>
<html>
<body>
<form runat="server">
<wx:TextTemplate id="ttTitle" runat="server"><wx:Label id="lbSaved" runat="server" /><wx:Label id="lbName" runat="server" /></wx:TextTemplate>
<wx:GroupBox id="GroupBox1" runat="server" GroupingText="Estimated fees">
  <wx:Grid id="gFees" runat="server" Bind="UseApplication.Application.Fees">
    <wx:GridColumn id="colFee" runat="server" Bind="Fee.Description" HeaderText="Fee" />
    <wx:GridColumn id="colAmount" runat="server" Bind="Fee.TotalAmount" HeaderText="Amount" />
  </wx:Grid>
  <wx:TextTemplate id="TextTemplate1" runat="server">Total of the fees:</wx:TextTemplate>
  <wx:EditBox id="ebUnpaidFees" runat="server" ReadOnly="true" />
</wx:GroupBox>
<wx:TextTemplate id="TextTemplate2" runat="server">What next?</wx:TextTemplate>
<wx:NavigationBar id="NBUseEstimatedValuationAfterSave" runat="server">
  <wx:TextButton id="tbNew" runat="server" Text="New job estimation" Action="NewEstimate" />
  <wx:TextButton id="tbNewSameInfo" runat="server" Text="New job estimation with the same information" Action="NewEstimateSameInfo" />
  <wx:TextButton id="tbView" runat="server" Text="View job estimation" Action="OnEstimatedValuationViewer" />
  <wx:TextButton id="tbFees" runat="server" Text="Estimate fees" Action="EstimateFees" />
  <wx:TextButton id="tbStart" runat="server" Text="Start application" Action="StartApplication" />
  <wx:TextButton id="tbClose" runat="server" Text="Close" Action="Close" />
</wx:NavigationBar>
<wx:TextTemplate id="Texttemplate3" runat="server">The fees are an estimate; an application works them out again.</wx:TextTemplate>
</form>
</body>
</html>
