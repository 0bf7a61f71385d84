using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Welririx.UI.Web.Controls;
using Welririx.Core;

namespace Welririx.CDR.Use
{
	/// <summary>
	///		Summary description for UseEstimatedValuationSearch.
	/// </summary>
	public class UseEstimatedValuationSearch : System.Web.UI.UserControl
	{

		#region Private Control Variables
		protected NavigationBar nbSearchUseAppl;
		protected EditBox ebName;
		protected EditBox ebApplType;
		protected GroupBox gbSearchCriteria;
		protected Grid gdEstVal;
		protected SearchGridLayout RG;
		#endregion

		#region Page Event Handler

		private void Page_Load(object sender, System.EventArgs e)
		{
		
		}

		#endregion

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
			this.Load += new System.EventHandler(this.Page_Load);

		}

		#endregion

	}
}
