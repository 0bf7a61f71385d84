/*
 * Searches estimated valuations limited to one application type. InitView with a type key opens
 * the search view and keeps the key in session under a per-instance name; PerformSearch reads it
 * back, drops a blank first criterion, appends an equality filter on the application type key and
 * hands the criteria to the base search. Cleanup removes the session entry.
 */
using System.Web.UI;

using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Duplicates;
using Welririx.Search;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Use
{
	/// <summary>
	/// Summary description for UseEstimatedValuationPopupApplet.
	/// </summary>
	public class UseEstimatedValuationPopupApplet : SearchApplet
	{
		public UseEstimatedValuationPopupApplet()
		{
			DefaultTitle = "Job Estimation Popup";
		}

		protected string SessionApplTypeKey
		{
			get { return VContext.InstanceId + "_APPLTYPEKEY"; }
		}

		public override Result InitView()
		{
			return InitView(true, PagePath + "/UseEstimatedValuationPopup.ascx");
		}

		public Result InitView(bool modal)
		{
			return InitView(modal, true, PagePath + "/UseEstimatedValuationPopup.ascx");
		}

		public Result InitView(bool modal, int nUseApplTypeKey)
		{
			Result res = InitView(modal);
			// Stored after the view opens; PerformSearch unboxes this value, so this overload must
			// have run before a search or the cast throws.
			VContext.Session[SessionApplTypeKey] = nUseApplTypeKey;
			return res;
		}

		protected override Result PerformSearch(DBOperativeCollection wheres, bool substitute)
		{
			Result res = Result.Success;

			int nUseApplTypeKey = (int)VContext.Session[SessionApplTypeKey];

			// Only the first criterion is checked: an empty-string value there, such as a blank
			// name, is dropped while other criteria pass through unchanged. The application type
			// filter is then appended to whatever remains.
			if (wheres == null)
			{
				wheres = new DBOperativeCollection();
			}
			else if (wheres.Count > 0)
			{
				//remove the empty wheres
				if (wheres[0].Value != null && wheres[0].Value.ToString().Length == 0)
					wheres.RemoveAt(0);
			}

			if (wheres != null)
			{
				wheres.Add(new IDOperativeByCommonID("CDR.Use", "EstimatedValuation.ApplicationType.ApplicationTypeKey", ComparisonOperator.Equal, nUseApplTypeKey));
				res = base.PerformSearch(wheres, substitute);
			}

			return res;
		}

		protected override void CleanUpStateSettings()
		{
			// Removes the stored type key before the base cleanup.
			if (VContext.Session != null)
			{
				if (VContext.Session[SessionApplTypeKey] != null)
					VContext.Session.Remove(SessionApplTypeKey);
			}

			base.CleanUpStateSettings();
		}
	}
}
