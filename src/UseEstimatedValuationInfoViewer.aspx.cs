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
	/// Summary description for UseEstimatedValuationInfoViewer.
	/// </summary>
	public class UseEstimatedValuationInfoViewer : InfoViewerPage
	{
		protected EditBox EBName;
		protected HTMLComments HTMLComments1;
		protected Grid GDUseEstimatedValuation0;
		protected EditBox EBApplicationType;
		protected EditBox EBDeclaredValuation;
		protected EditBox EBUseArea;
		protected EditBox EBCalculatedValuation;
		protected GroupBox GroupBox2;
		protected GroupBox Groupbox1;
		protected NavigationBar NBUseEstimatedValuationInfoViewer;

		private void Page_Load(object sender, System.EventArgs e)
		{
			HeaderTitle = "Use Valuation Detail InfoViewer";
		}


		#region Override(s)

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
			HeaderTitle = "UseValuationDetailApplet";
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#endregion

	}
}
