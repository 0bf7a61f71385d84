/*
 * Searches valuation setups for a lookup popup. PerformSearch adjusts the criteria before handing
 * them to the base search. It drops an empty first criterion and renames three code fields to
 * their ValuationSetup paths. Unless the effective-only box is unchecked, it also limits results
 * to setups in effect today.
 */
using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Search;
using Welririx.UI.Web.Controls;
using System.Web.UI;


namespace Welririx.CDR.Use
{
    /// <summary>
    /// Applet to search ValuationSetup.
    /// Please go to PerformSearch if any pre operations is needed to form the wheres collection.
    /// </summary>
    public class UseValuationSetupPopupApplet : Welririx.Search.SearchApplet
    {
        public UseValuationSetupPopupApplet() : base()
        {
            DefaultTitle = "Use and Project Valuation Setup Popup";
        }
        public override Result InitView()
        {
            // Opens as a modal by default; the bool overload lets the caller choose.
            return InitView(true, PagePath + "/UseValuationSetupPopup.ascx");
        }

        public Result InitView(bool modal)
        {
            return InitView(modal, true, PagePath + "/UseValuationSetupPopup.ascx");
        }

        protected override Result PerformSearch(DBOperativeCollection wheres, bool substitute)
        {
            Result res = Result.Success;

            // A null set starts empty. Otherwise only the first criterion is dropped, and only
            // when its value is an empty string.
            if (wheres == null)
                wheres = new DBOperativeCollection();
            else if(wheres.Count>0 && wheres[0].Value != null && wheres[0].Value.ToString().Length == 0)
                wheres.RemoveAt(0);
            if (wheres.Count>0)
            {
                for (int i = 0; i < wheres.Count; i++)
                {
                    if (wheres[i].Value.ToString().Length>0)
                    {
                        // Criteria with a value are cast to IDOperativeByCommonID and their common
                        // IDs remapped, e.g. ConstructionType.Code becomes
                        // ValuationSetup.ConstructionType.Code. Other IDs pass through unchanged.
                        IDOperativeByCommonID operative = wheres[i] as IDOperativeByCommonID;
                        if (operative.QualifiedCommonID.CompareTo("ValuationUseGroup.Code") == 0)
                        {
                            operative.QualifiedCommonID = "ValuationSetup.UseGroup.Code";
                        }

                        if (operative.QualifiedCommonID.CompareTo("ConstructionType.Code") == 0)
                        {
                            operative.QualifiedCommonID = "ValuationSetup.ConstructionType.Code";
                        }

                        if (operative.QualifiedCommonID.CompareTo("ValuationModifier.Code") == 0)
                        {
                            operative.QualifiedCommonID = "ValuationSetup.ValuationModifier.Code";
                        }
                    }
                }

            }

            if (wheres != null)
            {
                string controlName = GetDecoratedName("ckEffectiveOnly");
                // The date filter applies when the checkbox name is not found or the checkbox
                // value is true.
                if (controlName == null || (bool)GetControlValue(controlName))
                {
                    string entity = "CDR";
                    string field = "ValuationSetup";

                    DBOperativeCollection subNest = new DBOperativeCollection();
                    // Each pair is ORed inside its nest, and the nest is ANDed to the other
                    // criteria. A row must have a null EffectiveDate or one on or before today,
                    // and a null ExpireDate or one after today, so a setup expiring today is left
                    // out.
                    subNest.Add(new IDOperativeByCommonID(entity, field + ".EffectiveDate", ComparisonOperator.IsNull, "null"));
                    subNest.Add(new IDOperativeByCommonID(entity, field + ".EffectiveDate", ComparisonOperator.LessOrEqual, ServerApplication.GetDateToday()));
                    wheres.Add(new IDOpNestCollection(subNest, Concatinator.Or, Concatinator.And));

                    DBOperativeCollection subNest1 = new DBOperativeCollection();
                    subNest1.Add(new IDOperativeByCommonID(entity, field + ".ExpireDate", ComparisonOperator.IsNull, "null"));
                    subNest1.Add(new IDOperativeByCommonID(entity, field + ".ExpireDate", ComparisonOperator.GreaterThan, ServerApplication.GetDateToday()));
                    wheres.Add(new IDOpNestCollection(subNest1, Concatinator.Or, Concatinator.And));
                }
                // The adjusted criteria, including any date nests, go to the base search with the
                // caller's substitute flag.
                res = base.PerformSearch(wheres, substitute);
            }

            return res;
        }


    }
}
