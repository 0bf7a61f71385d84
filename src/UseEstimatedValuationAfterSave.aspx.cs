/*
 * Code-behind for the page shown after an estimated valuation is saved, which carries the title
 * labels, fee grid and unpaid-fees box. Like the entry page, it sets the same header title during
 * Init and again on Load.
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
	public class UseEstimatedValuationAfterSave : UI.Web.Controls.Page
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
			// Called before base.OnInit so the Load handler is registered before that event fires.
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

		protected Welririx.UI.Web.Controls.TextTemplate TextTemplate1;
		protected Welririx.UI.Web.Controls.TextTemplate TextTemplate2;
		protected Welririx.UI.Web.Controls.TextTemplate Texttemplate3;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		/// <summary>
		/// Its ID matches the markup control that the applet looks up to show the summed fee total
		/// as text.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox ebUnpaidFees;
		protected Welririx.UI.Web.Controls.Grid gFees;
		protected Welririx.UI.Web.Controls.TextTemplate ttTitle;
		protected Welririx.UI.Web.Controls.NavigationBar NBUseEstimatedValuationAfterSave;

		#endregion
	}
}
