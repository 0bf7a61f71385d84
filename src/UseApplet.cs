/*
 * Opens the use application page for an application started from a job estimate, keeping the
 * estimate key in applet state until the page's first load shows it.
 */
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Use
{
    /// <summary>
    /// Starts a use application from a job estimate: shows the application's type and its valuations.
    /// </summary>
    public class UseApplet : VisualApplet
    {
        /// <summary>
        /// Component ID under which InitView registers the application in CompList.
        /// </summary>
        private const string m_Use = "UseApplication";

        protected override string PageUrl
        {
            get { return PagePath + "/UseApplet.aspx"; }
        }

        public Result InitView(IUseApplication application, object estimatedValuationKey)
        {
            return InitView(false, application, estimatedValuationKey);
        }

        public Result InitView(bool bModal, IUseApplication application, object estimatedValuationKey)
        {
            CompList.Add(application, m_Use);
            SaveStateValue("EstimatedValuationKey", estimatedValuationKey);
            // Modal opens a new 800 by 600 page; otherwise the applet's top page is replaced.
            return bModal ? OpenModalWindow(PageUrl, 800, 600, "Use Application") : SetViewPage(PageUrl);
        }

        protected override Result InitialLoad()
        {
            Label estimate = (Label)FindControl("lbEstimate");
            // A page without the label skips the text; a null key leaves the text ending in #.
            if (estimate != null)
                estimate.Text = "Started from job estimation #" + GetStateValue("EstimatedValuationKey");
            return Result.Success;
        }
    }
}
