using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Use
{
    /// <summary>
    /// Summary description for UseEstimateFees.
    /// </summary>
    public class UseEstimateFees : Welririx.UI.Web.Controls.Page
    {
        protected Welririx.UI.Web.Controls.Grid gFees;
        protected Welririx.UI.Web.Controls.Label lbTitle;
        protected Welririx.UI.Web.Controls.EditBox ebUnpaidFees;
        protected Welririx.UI.Web.Controls.Button button1;
        /// <summary>
        /// Controls declared in UseEstimateFees.aspx. ebUnpaidFees is looked up by id in
        /// UseEstimateFeesApplet to show the fee total.
        /// </summary>
        protected Welririx.UI.Web.Controls.NavigationBar NBUseEstimateFees;

        /// <summary>
        /// Sets the header again on each load, although InitializeComponent already set the same
        /// text.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Put user code to initialize the page here
            HeaderTitle = "UseValuationDetailApplet";
        }

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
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
