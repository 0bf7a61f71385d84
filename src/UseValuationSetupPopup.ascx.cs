using System;
using Welririx.UI.Web.Controls;
using Welririx.Esm.UI.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace Welririx.CDR.Use
{
    /// <summary>
    ///		Summary description for UseValuationSetupPopup.
    /// </summary>
    public class UseValuationSetupPopup : UserControl
    {
        /// <summary>
        /// The ckEffectiveOnly id is looked up by UseValuationSetupPopupApplet. When it is checked
        /// or missing, the search is limited to setups in effect today.
        /// </summary>
        protected Welririx.UI.Web.Controls.CheckBox	ckEffectiveOnly;
        protected Welririx.UI.Web.Controls.EditBox	ebUseGroup;
        protected Welririx.UI.Web.Controls.Grid		gdSearch;

        protected Welririx.UI.Web.Controls.EditBox ebConstType;
        protected Welririx.UI.Web.Controls.EditBox ebModifier;
        protected Welririx.UI.Web.Controls.SearchGridLayout RG;

        /// <summary>
        /// Empty handler; the search behaviour is in UseValuationSetupPopupApplet.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        #region Web Form Designer generated code
        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            // Registers Page_Load before the base OnInit runs.
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
