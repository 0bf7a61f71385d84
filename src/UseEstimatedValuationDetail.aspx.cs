using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;
using Welririx.Core;


namespace Welririx.CDR.Use
{
	/// <summary>
	/// Summary description for UseEstimatedValuationDetail.
	/// </summary>
	public class UseEstimatedValuationDetail : Page
	{

		#region Private Control Variables
		protected NavigationBar NBUseEstimatedValuationDetail;
		protected EditBox EBUseArea;
		protected EditBox EBUseGroup;
		protected EditBox EBConstructionType;
		protected EditBox EBMultiplier;
		protected HTMLComments HTMLComments1;
		protected GroupBox GroupBox5;
		protected EditBox ebDescription;
		protected EditBox EBCalculatedValuation;
		#endregion

		#region Page Event Handlers

		/// <summary>
		/// Only sets the header title; all data binding and saving are handled by
		/// UseEstimatedValuationDetailApplet.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{	
			HeaderTitle = "Job Estimation Detail";
		}

		#endregion

		#region Override(s)

		/// <summary>
		/// InitializeComponent runs first so Page_Load is attached before base.OnInit continues the
		/// lifecycle.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form designer.
			//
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
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#endregion

	}
}
