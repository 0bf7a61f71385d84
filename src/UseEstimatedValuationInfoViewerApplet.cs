/*
 * Shows one estimated valuation in a full window and keeps its totals in step with its detail
 * rows. SetDefaultValues registers a valuation and a detail component in CompList, and InitView
 * with a key loads the valuation before opening the window. Adding or updating a detail opens the
 * detail applet with LoadEstimatedValuationDetail as its callback, and deleting removes the first
 * row the grid reports as deleted; both paths end by rebuilding the valuation's calculated total
 * and area from its details and saving them. Other handlers save the valuation, open fee
 * estimation, or start a new application seeded from the valuation.
 */
using System;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.CDR;
using Welririx.CDR.Use;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Navigation;
using Welririx.Core.Duplicates;

namespace Welririx.CDR.Use
{
	public class UseEstimatedValuationInfoViewerApplet : InfoViewerApplet
	{
		public UseEstimatedValuationInfoViewerApplet()
		{
		}

		/// <summary>
		/// IDs under which SetDefaultValues registers the two components and every handler reads
		/// them back from CompList.
		/// </summary>
		const string m_EstimatedValuation = "EstimatedValuation";
		const string m_EstimatedValuationDetail = "EstimatedValuationDetail";

		protected override string PageUrl
		{
			//Here you must specify the url of your page
			get { return PagePath + "/UseEstimatedValuationInfoViewer.aspx"; }
		}

		/// <summary>
		/// Session key made distinct per applet instance by suffixing VContext.InstanceId.
		/// </summary>
		protected string SessionPopupSource
		{
			get { return VContext.InstanceId + "_SOURCE"; }
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();

			ClearStateValue("CurrentAction");
			ClearStateValue("CurrentPage");
		}

		protected override Result SetDefaultValues()
		{
			Result res = Result.Success;

			res = base.SetDefaultValues();

			// Components are created only after a successful base setup. Since the list is cleared
			// first, both lookups come back empty and fresh components are made; a null from
			// NewComponent leaves that ID unregistered.
			if (res.IsSuccess)
			{
				if(CompList != null)
					CompList.Clear();

				if (CompList.GetByID(m_EstimatedValuation) == null)
				{
					IEstimatedValuation obj = (IEstimatedValuation)ServerApplication.NewComponent("Welririx.CDR.Use.EstimatedValuation", null, CurrentUser);
					if (obj != null) CompList.Add(obj, m_EstimatedValuation);
				}

				if (CompList.GetByID(m_EstimatedValuationDetail) == null)
				{
					IEstimatedValuationDetail objEstimatedValuationDetail = (IEstimatedValuationDetail)ServerApplication.NewComponent("Welririx.CDR.Use.EstimatedValuationDetail", null, CurrentUser);
					if (objEstimatedValuationDetail != null) CompList.Add(objEstimatedValuationDetail, m_EstimatedValuationDetail);
				}
			}

			return res;
		}

		public override Result InitView()
		{
			Result res = Result.Success;

			// Opens the viewer window at 800 by 616.
			res = OpenWindow(PageUrl, 800, 616);

			return res;
		}

		protected override Result InitialLoad()
		{
			return base.InitialLoad();
		}

		public override Result InitView(object objKey)
		{
			Result res = Result.Success;

			// InitInfoViewer runs before the load. The load result is overwritten by InitView, so
			// the window opens even when loading fails and only the window result is returned;
			// objKey must be a boxed int or the cast throws.
			InitInfoViewer(objKey, m_EstimatedValuation);

			int nKey = (int)objKey;

			IEstimatedValuation objEstimatedValuation = (IEstimatedValuation)CompList.GetByID(m_EstimatedValuation);
			if (objEstimatedValuation != null)
			{
				objEstimatedValuation.EstimatedValuationKey = nKey;
				res = objEstimatedValuation.LoadByKey();
			}

			res = InitView();

			return res;
		}

		public Result SaveEstimatedValuation()
		{
			Result objResult = Result.Success;

			// Returns Success without saving when validation fails or the component is missing;
			// after a successful update a CmdUpdateRecordSuccess command is added to the page.
			if (ValidatePageControls())
			{
				IEstimatedValuation objEstimatedValuation = (IEstimatedValuation)CompList.GetByID(m_EstimatedValuation);
				if (objEstimatedValuation != null)
				{	
					objResult = objEstimatedValuation.UpdateEstimatedValuation(false, 0, null);
			
					if (objResult.IsSuccess)
					{
						objResult = this.Page.AddCommand(new CmdUpdateRecordSuccess());
					}
				}
			}

			return objResult;
		}

		public Result OnEstimateFees()
		{
			Result res = Result.Success;

			IEstimatedValuation objEstimatedValuation = (IEstimatedValuation)CompList.GetByID(m_EstimatedValuation);

			// Fees are estimated only for a valuation whose key is above 1; otherwise Success is
			// returned and nothing opens.
			if(objEstimatedValuation != null && objEstimatedValuation.EstimatedValuationKey > 1)
			{
				res = CallChildApplet("Welririx.CDR.Use.UseEstimateFeesApplet", null, true, objEstimatedValuation.EstimatedValuationKey);
			}

			return res;
		}

		public Result OnStartApplication()
		{
			Result res = Result.Success;

			IEstimatedValuation objEstimatedValuation = (IEstimatedValuation)CompList.GetByID(m_EstimatedValuation);

			// The new application takes the valuation's type and a copy of its details before the
			// application applet opens with it and the valuation key; if either object is missing
			// nothing opens and Success is returned.
			IUseApplication objUseApplication = (IUseApplication)ServerApplication.NewComponent("Welririx.CDR.Use.UseApplication", null, CurrentUser);
			if (objUseApplication != null && objEstimatedValuation != null)
			{
				objUseApplication.ApplicationType = objEstimatedValuation.ApplicationType;

				objEstimatedValuation.CopyEstimatedValuationDetails(objUseApplication);

				//Call the form in record mode with the key.
				//visual apps are strongly typed and cannot have the type specified in the parameter list
				res = CallChildApplet("Welririx.CDR.Use.UseApplet", null, true, objUseApplication, objEstimatedValuation.EstimatedValuationKey);
			}

			return res;
		}
	
		/// <summary>
		/// Opens the detail applet with detail key 1, the parent key and "Add", which that applet
		/// treats as a new record without loading; LoadEstimatedValuationDetail is handed over as
		/// the callback.
		/// </summary>
		public Result OnEstimatedValuationDetailAdd()
		{
			Result res = Result.Success;
			
			try
			{
				IEstimatedValuation objEstimatedValuation = (IEstimatedValuation)CompList.GetByID(m_EstimatedValuation);
				if(objEstimatedValuation != null)
				{
					//Call estimated valuation detail applet asking for all data to be cleared.
					res = CallChildApplet("Welririx.CDR.Use.UseEstimatedValuationDetailApplet", new EventDelegate(LoadEstimatedValuationDetail), true,
						1, objEstimatedValuation.EstimatedValuationKey, "Add");
				}
			}
			catch (Exception e)
			{
				OpenErrorBox(e);
			}

			return res;
		}

		/// <summary>
		/// Same call with the grid row key and "Update", so the detail applet loads that row when
		/// the key is above 1.
		/// </summary>
		public Result OnEstimatedValuationDetailUpdate(object key)
		{
			Result res = Result.Success;
			
			try
			{
				IEstimatedValuation objEstimatedValuation = (IEstimatedValuation)CompList.GetByID(m_EstimatedValuation);
				if(objEstimatedValuation != null)
				{
					//Call estimated valuation detail applet asking for estimated valuation detail data to be loaded.
					res = CallChildApplet("Welririx.CDR.Use.UseEstimatedValuationDetailApplet", new EventDelegate(LoadEstimatedValuationDetail), true,
						key, objEstimatedValuation.EstimatedValuationKey, "Update");
				}
			}
			catch (Exception e)
			{
				OpenErrorBox(e);
			}

			return res;
		}

		public Result OnEstimatedValuationDetailDelete()
		{
			Result res = Result.Success;

			IEstimatedValuation objEstimatedValuation = (IEstimatedValuation)CompList.GetByID(m_EstimatedValuation);

			GridState grdGrid = (GridState)GetControlValueContaining("GDUseEstimatedValuation0");

			// Without a grid or deleted keys an error Result with code 100 is returned. Only the
			// first deleted key is used, and int.Parse throws if it is not numeric.
			if(grdGrid == null || grdGrid.DeletedKeys.Count == 0)
				return new Result(100L, ResultSeverity.Error, "Could not find grid or grids deleted keys in control list");

			if (objEstimatedValuation != null)
			{
				int nEstimatedValuationDetailKey = int.Parse(grdGrid.DeletedKeys[0].ToString());
				// Deletes through a fresh detail component given only the key, and only when the
				// key is above 1 and the parent valuation is loaded. On success the grid is
				// refreshed and totals rebuilt, with both results combined.
				if (nEstimatedValuationDetailKey > 1 && objEstimatedValuation.IsLoaded)
				{
					IEstimatedValuationDetail objEstimatedValuationDetail = (IEstimatedValuationDetail)ServerApplication.NewComponent("Welririx.CDR.Use.EstimatedValuationDetail", null, CurrentUser);
					if (objEstimatedValuationDetail != null)
					{
						objEstimatedValuationDetail.EstimatedValuationDetailKey = nEstimatedValuationDetailKey;
						res = objEstimatedValuationDetail.DeleteEstimatedValuationDetail();
						if (res.IsSuccess)
							res += LoadEstimatedValuationDetail(true);
					}
				}
			}

			return res;
		}
		/// <summary>
		/// val[0], when given, must be a bool; true refreshes the grid first. The totals are
		/// always rebuilt and saved.
		/// </summary>
		public Result LoadEstimatedValuationDetail(params object[] val)
		{
			Result res = Result.Success;

			if (val.Length > 0)
			{
				bool boolRefreshGrid = (bool) val[0];
				if (boolRefreshGrid)
				{
					GridState grdGrid = (GridState)GetControlValueContaining("GDUseEstimatedValuation0");

					//refresh everything in the grid.
					if (grdGrid != null)
						grdGrid.Refresh(true);
				}
			}

			IEstimatedValuation objEstimatedValuation = (IEstimatedValuation)CompList.GetByID(m_EstimatedValuation);
			if (objEstimatedValuation != null)
			{
				// Totals are zeroed and details reloaded so each call rebuilds them rather than
				// adding to old values. Every detail adds its calculated valuation, but only
				// details whose setup uses square footage add area: details (275, area 100, square
				// footage) and (50, area 40, not) give 325 and 100. The totals are then saved and
				// that result returned.
				objEstimatedValuation.CalculatedValuation = 0.0m;
				objEstimatedValuation.UseArea = 0.0;

				objEstimatedValuation.EstimatedValuationDetails.Load();

				foreach (IEstimatedValuationDetail obj in objEstimatedValuation.EstimatedValuationDetails)
				{
					objEstimatedValuation.CalculatedValuation += obj.CalculatedValuation;
					if (obj.ValuationSetup.UseSquareFootage == true)
					{
						objEstimatedValuation.UseArea += obj.UseArea;
					}
				}

				res = objEstimatedValuation.UpdateEstimatedValuation(false, 0, null);
			}

			return res;
		}
	}
}
