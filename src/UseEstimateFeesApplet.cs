/*
 * Shows an estimated fee total for a stored estimated valuation. InitView saves the key under
 * EstimatedValuationKey and opens UseEstimateFees.aspx, either as a modal window or as the current
 * view. When that page loads, InitialLoad reads the key back and rebuilds valuations on the
 * component kept under m_Use from the estimate's saved details. It then asks that component to
 * estimate fees and writes their sum into ebUnpaidFees. SetDefaultValues must have registered the
 * component first, and CleanUpStateSettings drops the key.
 */
using System;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Use
{
    public class UseEstimateFeesApplet : Welririx.UI.Web.ChildVisualApplet
    {
        private const string m_Use = "UseApplication";

        public UseEstimateFeesApplet()
        { }

        /// <summary>
        /// Removes the saved estimate key along with the base settings, so a later open of the page
        /// cannot pick up an earlier estimate.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings ();
            ClearStateValue("EstimatedValuationKey");
        }

        protected override Result SetDefaultValues()
        {
            Result ret = Result.Success;

            try
            {
                ret = base.SetDefaultValues();

                // The list is emptied before the lookup below, so that lookup finds nothing and a
                // new UseApplication component with AutoLoad off is added under m_Use each time
                // defaults are set.
                if (CompList != null)
                    CompList.Clear();

                if (CompList.GetByID(m_Use) == null)
                {
                    IUseApplication use = (IUseApplication)ServerApplication.NewComponent("Welririx.CDR.Use.UseApplication", null, CurrentUser);
                    if (use != null)
                    {
                        use.AutoLoad = false;
                        CompList.Add(use, m_Use);
                    }
                }
            }
            catch(Exception ex)
            {
                OpenErrorBox(ex);
            }

            return ret;
        }

        protected override Result InitialLoad()
        {
            Result res = Result.Success;

            res += base.InitialLoad();

            if (res.IsSuccess)
            {
                IUseApplication use = (IUseApplication)CompList.GetByID(m_Use);

                // Key saved by InitView. A value of 1 or less skips the whole estimate and leaves
                // ebUnpaidFees as it was.
                int nEstValuKey = (int)GetStateValue("EstimatedValuationKey");

                if (use != null)
                {
                    use.AutoLoad = false;
                    if (nEstValuKey > 1)
                    {
                        IEstimatedValuation estValu = (IEstimatedValuation)ServerApplication.NewComponent(
                            "Welririx.CDR.Use.EstimatedValuation",
                            null,
                            CurrentUser
                            );

                        IEstimatedValuationDetailCollection estValuDetColl = (IEstimatedValuationDetailCollection)ServerApplication.NewComponent(
                            "Welririx.CDR.Use.EstimatedValuationDetailCollection",
                            null,
                            CurrentUser
                            );

                        if (estValu != null && estValuDetColl != null)
                        {
                            // The detail collection is loaded by the estimate's key. Its result
                            // joins res, so a failed load keeps res failed and the later success
                            // checks skip the total.
                            estValuDetColl.EstimatedValuation = nEstValuKey;

                            res += estValuDetColl.Load();

                            if (res.IsSuccess)
                            {
                                IValuation valu = (IValuation)ServerApplication.NewComponent(
                                    "Welririx.CDR.Use.Valuation",
                                    null,
                                    CurrentUser
                                    );

                                if (valu != null)
                                {
                                    // Each detail's setup, use area and calculated valuation are
                                    // copied onto valu before it is added to the application's
                                    // Valuations. valu is cleared first so no field from the
                                    // previous detail is left over.
                                    foreach (IEstimatedValuationDetail estValuDet in estValuDetColl)
                                    {
                                        valu.Clear();
                                        valu.ValuationSetup = estValuDet.ValuationSetup;
                                        valu.UseArea = estValuDet.UseArea;
                                        valu.CalculatedValuation = estValuDet.CalculatedValuation;

                                        use.Valuations.Add(valu);
                                    }
                                }
                            }

                            estValu.EstimatedValuationKey = nEstValuKey;

                            // Added to the accumulated result, so a failed detail load is still
                            // reported and no fee total is shown.
                            res += use.EstimateFees(estValu, true);

                            // The total is written only when the estimate succeeded and found
                            // data.
                            if (res.IsSuccess && !res.IsNoDataFound)
                            {
                                // Sums TotalAmount over every fee on the application. For fees of
                                // 10.50 and 4.25 the box shows 14.75, formatted by
                                // decimal.ToString.
                                decimal totalFee = 0.0m;
                                foreach (Welririx.CDR.IFee fee in use.Application.Fees)
                                {
                                    totalFee += fee.TotalAmount;
                                }

                                EditBox unpaidFee = (EditBox)FindControl("ebUnpaidFees");
                                if (unpaidFee != null)
                                {
                                    unpaidFee.Text = totalFee.ToString();
                                }
                            }
                        }
                    }
                }
            }

            return res;
        }

        public Result InitView(bool bModal, object objKey)
        {
            Result res = Result.Success;

            try
            {
                SaveStateValue("EstimatedValuationKey", objKey);

                if (res.IsSuccess)
                {
                    if (bModal)
                    {
                        // The key is saved before either branch, so the page's InitialLoad can
                        // read it however the page is opened. The modal window is 800 by 636.
                        res = OpenModalWindow(PagePath + "/UseEstimateFees.aspx", 800, 636, "Fee Estimation");
                    }
                    else
                    {
                        SetViewPage(PagePath + "/UseEstimateFees.aspx");
                    }
                }
                else
                {
                    throw new Exception(res.Description);
                }
            }
            catch (Exception ex)
            {
                OpenErrorBox(ex);
            }

            return res;
        }
    }
}
