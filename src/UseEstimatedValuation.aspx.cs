/*
 * Code-behind for the estimated valuation entry page. It sets the page header title while
 * initializing and again on Load. It also exposes the page's grid, grid columns, edit boxes and
 * navigation bar as protected fields matched to the markup's controls.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Welririx.Controls;
using Welririx.Search;
using Welririx.UI.Web;

namespace Welririx.CDR.Use 
{
	public class UseEstimatedValuation : UI.Web.Controls.Page
	{
		/// <summary>
		/// Page Load
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Page Header
			HeaderTitle =  "UseValuationDetailApplet";
		}

		protected override void OnInit(EventArgs e)
		{
			// Runs before base.OnInit so that Page_Load is already attached to Load and the header
			// title is set before the base page initializes.
			InitializeComponent();

			base.OnInit(e);
		}

		/// <summary>
		/// Wires the event handler for the page.
		/// </summary>
		private void InitializeComponent()
		{
			//Page Header
			HeaderTitle =  "UseValuationDetailApplet";

			this.Load += new System.EventHandler(this.Page_Load);
		}

		#region Controls

	    /// <summary>
	    /// Field names must match control IDs in the markup for ASP.NET to assign these controls to
	    /// them.
	    /// </summary>
	    protected UI.Web.Controls.GridColumn GDColValuationSetup;
	    protected UI.Web.Controls.GridColumn GDColDeclaredValuation;
	    protected UI.Web.Controls.GridColumn GDColComments;
	    protected UI.Web.Controls.GridColumn GDColCalculatedValuation;
	    protected UI.Web.Controls.GridColumn GDColEstimatedValuationDetailKey;
	    protected UI.Web.Controls.NavigationBar NBUseEstimatedValuation;
	    protected UI.Web.Controls.EditBox EBApplicationType;
	    protected UI.Web.Controls.EditBox EBUseArea;
	    protected UI.Web.Controls.EditBox EBCalculatedValuation;
	    protected UI.Web.Controls.EditBox EBDeclaredValuation;
	    protected UI.Web.Controls.EditBox EBName;
	    protected UI.Web.Controls.Grid GDUseEstimatedValuation0;
	    protected UI.Web.Controls.HTMLComments HTMLComments1;
	    protected UI.Web.Controls.GroupBox GroupBox5;
	    protected UI.Web.Controls.GridColumn GDColUseArea;

		#endregion
	}
}
