using Welririx.Core;
using Welririx.Search;

namespace Welririx.CDR.Use
{
    /// <summary>
    /// Applet to search application types; the chosen row goes back to the caller.
    /// </summary>
    public class UseApplTypePopupApplet : SearchApplet
    {
        public UseApplTypePopupApplet()
        {
            DefaultTitle = "Application Type Popup";
        }

        public Result InitView(bool modal, bool bSearchAtOnce)
        {
            return InitView(modal, bSearchAtOnce, PagePath + "/UseApplTypePopup.ascx");
        }
    }
}
