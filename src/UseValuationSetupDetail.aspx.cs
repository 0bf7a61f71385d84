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
    /// Summary description for UseValuationSetupDetail.
    /// </summary>
    public class UseValuationSetupDetail : Welririx.UI.Web.Controls.Page
    {
        /// <summary>
        /// Fields bound in the detail dialog. The use group, construction type and modifier values
        /// form the combination checked for duplicates on save.
        /// </summary>
        protected Welririx.UI.Web.Controls.EditBox EBUseGroup;
        protected Welririx.UI.Web.Controls.EditBox EBConstructionType;
        protected Welririx.UI.Web.Controls.EditBox EBValuationModifier;
        protected Welririx.UI.Web.Controls.EditBox EBMultiplier;
        protected Welririx.UI.Web.Controls.EditBox ebEffectiveDate;
        protected Welririx.UI.Web.Controls.EditBox ebExpireDate;
        protected Welririx.UI.Web.Controls.DropDownBox ddbUseSF;
        protected Welririx.UI.Web.Controls.NavigationBar NBUseValuationSetupDetail;

        /// <summary>
        /// This title replaces the one set in InitializeComponent, because Load runs after OnInit.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Put user code to initialize the page here
            HeaderTitle = "Use Valuation Setup";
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
