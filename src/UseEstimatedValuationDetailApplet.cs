/*
 * Edits one estimated valuation detail in a modal window. SetDefaultValues seeds the mode and
 * parent key in state and registers a fresh detail component in CompList. InitView records the
 * mode and parent key it is given, loads an existing detail in Update mode and opens the window.
 * Choosing a valuation setup, either from the setup popup or through codes typed on the page,
 * loads that setup into the detail, and the calculated valuation is derived from its multiplier,
 * the area and the modifier. Saving reads the mode and parent key back from state, adds or updates
 * the detail, then clears the component list and closes the window.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Duplicates;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.CDR;
using Welririx.CDR.Use;

namespace Welririx.CDR.Use
{
	public class UseEstimatedValuationDetailApplet : ChildVisualApplet
	{
		public UseEstimatedValuationDetailApplet()
		{
		}

		/// <summary>
		/// The single detail component is registered in CompList under this ID, and every handler
		/// fetches it back by the same ID.
		/// </summary>
		const string m_EstimatedValuationDetail = "EstimatedValuationDetail";

		protected override string PageUrl
		{
			get { return PagePath + "/UseEstimatedValuationDetail.aspx"; }
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();

			ClearStateValue("CurrentMode");
			ClearStateValue("EstimatedValuationKey");
		}


		protected override Result SetDefaultValues()
		{
			Result res = Result.Success;

			try
			{
				// Seeds the mode with an empty string and the parent key with 1, so the int cast
				// in OnEstimatedValuationDetailSave has a value even if InitView never ran; the
				// empty mode is saved there as an update.
				SaveStateValue("CurrentMode", "");
				SaveStateValue("EstimatedValuationKey", 1);

				res = base.SetDefaultValues();

				// Any component left from earlier use is dropped before a fresh detail is
				// registered; if NewComponent returns null nothing is registered, and handlers
				// that check for null skip their work.
				if (CompList != null)
					CompList.Clear();

				IEstimatedValuationDetail objEstimatedValuationDetail = (IEstimatedValuationDetail)ServerApplication.NewComponent("Welririx.CDR.Use.EstimatedValuationDetail", null, CurrentUser);
				if (objEstimatedValuationDetail != null) CompList.Add(objEstimatedValuationDetail, m_EstimatedValuationDetail);
			}
			catch (Exception e)
			{
				OpenErrorBox(e);
			}

			return res;
		}

		public Result InitView(bool bModal, object objKey, object objEstKey, object objMode)
		{
			Result res = Result.Success;

			try
			{
				// State is written before the key is cast, so mode and parent key are kept even
				// when the cast throws; objKey must be a boxed int and objMode must not be null.
				// An exception goes to OpenErrorBox and the method returns whatever res held.
				SaveStateValue("CurrentMode", objMode);
				SaveStateValue("EstimatedValuationKey", objEstKey);

				int nKey = (int)objKey;
				string sMode = objMode.ToString();

				// Only Update with a key above 1 loads an existing detail; in Add mode the empty
				// component from SetDefaultValues is shown. A failed load keeps the window from
				// opening.
				if (nKey > 1 && sMode == "Update")
				{	
					IEstimatedValuationDetail objEstimatedValuationDetail = (IEstimatedValuationDetail)CompList.GetByID(m_EstimatedValuationDetail);
					objEstimatedValuationDetail.EstimatedValuationDetailKey = nKey;
					res = objEstimatedValuationDetail.LoadByKey();
				}

				if (res.IsSuccess)
					res = OpenModalWindow(PageUrl, 600, 536, "Job Estimation Detail");
			}
			catch (Exception e)
			{
				OpenErrorBox(e);
			}

			return res;
		}

		protected override Result InitialLoad()
		{
			Result res = Result.Success;

			try
			{			
				res = base.InitialLoad();

			}
			catch (Exception e)
			{
				OpenErrorBox(e);
			}

			return res;
		}

		public Result OnEstimatedValuationDetailSave()
		{
			Result res = Result.Success;

			// Returns Success without saving when the component is missing or page validation
			// fails.
			IEstimatedValuationDetail objEstimatedValuationDetail = (IEstimatedValuationDetail)CompList.GetByID(m_EstimatedValuationDetail);
			if (objEstimatedValuationDetail != null)
			{
				if (ValidatePageControls())
				{
					//Continue with save.
					String sMode = (String)GetStateValue("CurrentMode");
					Int32 nEstKey = (int)GetStateValue("EstimatedValuationKey");
					objEstimatedValuationDetail.EstimatedValuation.EstimatedValuationKey = nEstKey;

					// Any mode other than exactly "Add", including the empty default, is saved as
					// an update. The parent key from state is set first, so both paths tie the
					// detail to its valuation.
					if (sMode == "Add")
					{
						res = objEstimatedValuationDetail.AddEstimatedValuationDetail();
					}
					else //It is an update
					{
						res = objEstimatedValuationDetail.UpdateEstimatedValuationDetail();
					}

					if (res.IsSuccess)
					{
						// The edited component is dropped only after a successful save; on failure
						// the window stays open with its data.
						CompList.Clear();
						res = CloseModalView(true, true);
					}
				}
			}

			return res;
		}

		public Result OnCloseEstimatedValuationDetail()
		{
			Result res = Result.Success;

			CompList.Clear();
			// Closes without saving; the call differs from the save path only in its second
			// argument.
			res = CloseModalView(true, false);

			return res;
		}

		public Result OnValuationSetupPopup()
		{
			Result res = Result.Success;

			//Open the Valuation Setup Popup page.
			res = CallChildApplet("Welririx.CDR.Use.UseValuationSetupPopupApplet", new EventDelegate(EstimatedValuationDetailSetupPopupClosed), true);

			return res;
		}

		public Result EstimatedValuationDetailSetupPopupClosed(params object[] val)
		{
			// Acts only when the popup hands back a GridState first. Every selected row is scanned
			// for the cell bound to ValuationSetup.ValuationSetupKey, so with several rows the
			// last one wins; keys of 1 or less are ignored, Int32.Parse throws on non-numeric
			// text, and load results are not passed back.
			if (val != null && val.Length > 0 && val[0] is GridState)
			{
				GridState gridState = val[0] as GridState;

				IEstimatedValuationDetail objEstimatedValuationDetail = (IEstimatedValuationDetail)CompList.GetByID(m_EstimatedValuationDetail);
				if (objEstimatedValuationDetail != null && gridState.SelectedRows.Count > 0)
				{
					foreach (GridState.GridRow row in gridState.SelectedRows)
					{
						foreach (GridState.GridCell cell in row.Cells)
						{
							if (cell.Column.ID != null && cell.Column.Bind.CompareTo("ValuationSetup.ValuationSetupKey") == 0)
							{
								int nKey = Int32.Parse(cell.Value.ToString());

								if (nKey > 1)
								{
									objEstimatedValuationDetail.ValuationSetup.ValuationSetupKey = nKey;
									objEstimatedValuationDetail.ValuationSetup.LoadByKey();
								}
							}
						}
					}
				}
			}

			return Result.Success;
		}

		public Result OnValuationSetupChange() 
		{
			Result res = Result.Success;

			// An unmatched combination of codes zeroes the calculated valuation; a match
			// recomputes it through OnAreaChange, whose result is not returned.
			bool bValid = IsValuationSetupInfoValid();

			if (!bValid)
			{
				IEstimatedValuationDetail objEstimatedValuationDetail = (IEstimatedValuationDetail)CompList.GetByID(m_EstimatedValuationDetail);
				if (objEstimatedValuationDetail != null)
				{
					objEstimatedValuationDetail.CalculatedValuation = 0.0m;
				}
			}
			else
			{
				OnAreaChange();
			}

			return res;
		}

		public Result OnAreaChange()
		{
			Result res = Result.Success;

			IEstimatedValuationDetail objEstimatedValuationDetail = (IEstimatedValuationDetail)CompList.GetByID(m_EstimatedValuationDetail);
			if (objEstimatedValuationDetail != null)
			{
				// Example: multiplier 2.5, area 100 and modifier 1.1 give 2.5 * 100 * 1.1 = 275.0.
				// Setups not based on square footage yield 0. UseArea is cast so the whole product
				// is decimal.
				if (objEstimatedValuationDetail.ValuationSetup.UseSquareFootage == true)
				{
					objEstimatedValuationDetail.CalculatedValuation = 
								(objEstimatedValuationDetail.ValuationSetup.Multiplier 
								* (decimal)objEstimatedValuationDetail.UseArea 
								* objEstimatedValuationDetail.ValuationSetup.ValuationModifier.ValuationModifier);
				}
				else
				{
					objEstimatedValuationDetail.CalculatedValuation = 0.0m;
				}
			}

			return res;
		}

		private bool IsValuationSetupInfoValid()
		{
			bool bValid = false;

			string sUseGroup = Converter.CastToString(GetControlValue(GetDecoratedName("EBUseGroup")));
			string sConstructionType = Converter.CastToString(GetControlValue(GetDecoratedName("EBConstructionType")));
			string sModifier = Converter.CastToString(GetControlValue(GetDecoratedName("ebModifier")));

			// A separate setup is looked up by the three codes on the page; only when a row is
			// found is its key copied into the detail's own setup, which is then reloaded by key.
			// The return value is true only when the lookup finds data and the detail component
			// exists; the reload result does not affect it.
			IValuationSetup valSetupNew = (IValuationSetup)ServerApplication.NewComponent("Welririx.CDR.ValuationSetup", null, CurrentUser);
			if (valSetupNew != null)
			{
				valSetupNew.UseGroup.Code = sUseGroup;
				valSetupNew.ConstructionType.Code = sConstructionType;
				valSetupNew.ValuationModifier.Code = sModifier;

				Result res = valSetupNew.LoadByID();

				if (res.IsSuccess && !res.IsNoDataFound)
				{
					IEstimatedValuationDetail objEstimatedValuationDetail = (IEstimatedValuationDetail)CompList.GetByID(m_EstimatedValuationDetail);
					if (objEstimatedValuationDetail != null)
					{
						bValid = true;
						objEstimatedValuationDetail.ValuationSetup.ValuationSetupKey = valSetupNew.ValuationSetupKey;
						res += objEstimatedValuationDetail.ValuationSetup.LoadByKey();
					}
				}
			}

			return bValid;
		}
	}
}
