using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Use
{
	/// <summary>
	/// Summary description for UseEstimatedValuationDeleteConfirm.
	/// </summary>
	public class UseEstimatedValuationDeleteConfirm : Welririx.UI.Web.Controls.Page
	{

		#region Controls
		protected NavigationBar NavigationBar1;
		protected TextButton tbEstDeleteConfirm;
		protected GroupBox GroupBox1;
		#endregion

		#region Page Event handler

		/// <summary>
		/// Page_Load runs after OnInit, so this title replaces the one InitializeComponent set.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			HeaderTitle = "UseValuationDetailApplet";
		}

		#endregion

		#region Override(s)

		/// <summary>
		/// InitializeComponent must run before base.OnInit so the Load handler is wired before the
		/// page lifecycle raises Load.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			
			//
			//This call is required by the ASP.NET Web Form Designer.
			//
			base.OnInit(e);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			HeaderTitle = "UseValuationDetailApplet";
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#endregion
	}
}
