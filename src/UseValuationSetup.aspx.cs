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
    /// Summary description for UseValuationSetup.
    /// </summary>
    public class UseValuationSetup : Welririx.UI.Web.Controls.Page
    {
        /// <summary>
        /// The grid id is matched by name in UseValuationSetupApplet, so renaming this control
        /// breaks grid refresh and delete.
        /// </summary>
        protected Welririx.UI.Web.Controls.Grid GDUseValuationSetup0;
        protected Welririx.UI.Web.Controls.NavigationBar NBUseValuationSetup;

        /// <summary>
        /// Sets the header on each load, repeating the value set in InitializeComponent.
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
