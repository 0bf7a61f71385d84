/*
 * Searches estimated valuations and deletes one chosen in the result grid through a confirm popup.
 * State values carry the flow between requests: CurrentPage records which page is showing, and
 * DeletedKey holds the row chosen for deletion. OnDeleteEstimatedValuation reads the selected key
 * from grid state, stores both values and opens the confirm window, and InitialLoad then sees that
 * page and fills in the prompt. OnDeleteConfirmOK closes the window, passing the name
 * DeleteEstimatedValuation, which deletes the stored key and reruns the search.
 * OnDeleteConfirmCancel only closes the view.
 */
using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Collections;
using Welririx.Core.Data;
using Welririx.Core.Security;
using Welririx.Search;
using Welririx.UI.Web.Controls;


namespace Welririx.CDR.Use
{
    /// <summary>
    /// Applet to search EstimatedValuation.
    /// </summary>
	public class UseEstimatedValuationSearchApplet : Welririx.Search.SearchApplet
	{
        public UseEstimatedValuationSearchApplet()
        {
        }

        /// <summary>
        /// Session key formed by appending _SOURCE to this view's instance id.
        /// </summary>
        protected string SessionPopupSource
        {
            get { return VContext.InstanceId + "_SOURCE"; }
        }

        public override Result InitView()
        {
            // Marks the search page as current, so InitialLoad leaves the delete prompt alone.
            SaveStateValue("CurrentPage", "UseEstimatedValuationSearch.ascx");
            return InitView(false, PagePath + "/UseEstimatedValuationSearch.ascx");
        }

        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings ();

            ClearStateValue("CurrentPage");
            ClearStateValue("DeletedKey");
        }

        protected override Result InitialLoad()
        {
            Result res = Result.Success;

            try
            {
                res = base.InitialLoad();
                if (res.IsSuccess)
                {
                    string currentPage = (string)GetStateValue("CurrentPage");
                    // The prompt text is set only while the confirm popup is the current page, and
                    // then only for a stored key above 1.
                    if (currentPage.CompareTo("UseEstimatedValuationDeleteConfirm.aspx") == 0)
                    {
                        int nEstValuKey = (int)GetStateValue("DeletedKey");

                        TextButton DeleteEstConfirm = (TextButton)FindControl("tbEstDeleteConfirm");
                        if (DeleteEstConfirm != null && nEstValuKey > 1)
                        {
                            DeleteEstConfirm.Text = "  Delete selected estimated valuation?";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                OpenErrorBox(ex);
            }

            return res;
        }

        public Result OnDeleteEstimatedValuation()
        {
            Result ret = Result.Success;

            // GetEstimatedValuationKey returns 0 unless exactly one row is selected. With no
            // usable key nothing is stored, no window opens and ret stays Success.
            int nKeyToDelete = GetEstimatedValuationKey();
            if (nKeyToDelete > 1)
            {
                SaveStateValue("DeletedKey", nKeyToDelete);
                SaveStateValue("CurrentPage", "UseEstimatedValuationDeleteConfirm.aspx");
                ret = OpenModalWindow(PagePath + "/UseEstimatedValuationDeleteConfirm.aspx", 400, 236, "Job Estimation Delete Confirm");
            }

            return ret;
        }

        public Result OnDeleteConfirmCancel()
        {
            return CloseView(false);
        }

        public Result OnDeleteConfirmOK()
        {
            return CloseModalView("DeleteEstimatedValuation");
        }

        public Result DeleteEstimatedValuation()
        {
            Result res = Result.Success;

            try
            {
                // Reads the key stored by OnDeleteEstimatedValuation. The delete itself runs only
                // for keys above 1.
                int nSelectedKey = (int)GetStateValue("DeletedKey");
                if (nSelectedKey > 1)
                {
                    res = DoEstimatedValuationDelete(nSelectedKey);
                }

                if (res.IsSuccess)
                {
                    OpenMessageBox("Job Estimation deleted successfully");
                    // The search is run again so the grid reflects the deletion. Its result is
                    // merged into res.
                    res += PerformSearch();
                }
            }
            catch (Exception ex)
            {
                OpenErrorBox(ex);
            }

            return res;
        }

        private Result DoEstimatedValuationDelete(int nSelectedKey)
        {
            Result res = Result.Success;

            IEstimatedValuation estVal = (IEstimatedValuation)ServerApplication.NewComponent(
                "Welririx.CDR.Use.EstimatedValuation",
                null,
                CurrentUser);

            if (estVal != null)
            {
                estVal.EstimatedValuationKey = nSelectedKey;
                // The key is both set on the component and passed to the delete call.
                res = estVal.DeleteEstimatedValuation(false, nSelectedKey);
            }

            return res;
        }

        private int GetEstimatedValuationKey()
        {
            int nRet = 0;
            string sKey = "";

            // Get EstimateValuation Search Applet Grid buildId
            foreach (DictionaryEntry de in VContext.ControlValues)
            {
                if (de.Key.ToString().EndsWith("gdEstVal"))
                {
                    sKey = de.Key.ToString();
                    break;
                }
            }

            if (sKey != null)
            {
                GridState gs = GetControlValue(sKey) as GridState;
                if (gs != null)
                {
                    // Exactly one selected row is required. With none or several, the prompt is
                    // shown and the result stays 0.
                    if (gs.SelectedRows.Count == 1)
                    {
                        foreach (GridState.GridRow grRow in gs.SelectedRows)
                        {
                            foreach (GridState.GridCell grCell in grRow.Cells)
                            {
                                // Takes the cell bound to
                                // EstimatedValuation.EstimatedValuationKey, so a cell value of
                                // "42" yields 42. int.Parse throws on a value that is not numeric.
                                if (grCell.Column.ID != null && grCell.Column.Bind.CompareTo("EstimatedValuation.EstimatedValuationKey") == 0)
                                {
                                    nRet = int.Parse(grCell.Value.ToString());
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        OpenMessageBox("Select a row from the grid.");
                    }
                }
                else
                {
                    OpenMessageBox("Select a row from the grid.");
                }
            }

            return nRet;
        }
	}
}
