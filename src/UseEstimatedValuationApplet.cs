using System;
using System.Text;  // StringBuilder

using Welririx.Core;  //Result class
using Welririx.Core.Business;  //IComponent, ICOmponentState
using Welririx.Core.ComponentBuilder;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.CDR;

namespace Welririx.CDR.Use
{
	/// <summary>
	/// VisualApplet to enter an Estimated Valuation
	/// </summary>
	public class UseEstimatedValuationApplet : VisualApplet
	{
		/// <summary>
		/// Keys under which the components are stored in CompList. Every lookup in this class
		/// depends on these exact strings.
		/// </summary>
		private const string m_EstimatedValuation = "EstimatedValuation";
        private const string m_EstimatedValuationDetail = "EstimatedValuationDetail";
		private const string m_Use = "UseApplication";

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Welririx.CDR.Use.UseEstimatedValuationApplet"/> class.
        /// </summary>
        public UseEstimatedValuationApplet() : base() {}

        #endregion

		#region Overrides

        /// <summary>
        /// Gets the page URL.
        /// </summary>
        /// <value>The page URL.</value>
        protected override string PageUrl
		{
			get { return PagePath+"/UseEstimatedValuation.aspx"; }
		}

        /// <summary>
        /// Cleans up state settings.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            // CurrentAction and CurrentPage drive later behaviour: Add versus Update on save, and
            // the after-save fee display. They must not survive into the next use of the applet.
            base.CleanUpStateSettings();
            this.ClearStateValue("CurrentAction");
            this.ClearStateValue("CurrentPage");
        }

		/// <summary>
        /// Sets the default values.
		/// </summary>
		protected override Result SetDefaultValues()
		{
            Result r = Result.Success;

			// The three components are only created if base setup succeeded. On failure the base
			// result is returned unchanged.
			r = base.SetDefaultValues();
			if(r.IsSuccess)
			{
				if(this.CompList != null)
				{
					// The list is emptied first, so the GetByID checks below always find nothing
					// and fresh components are created each time. If CompList were null, the
					// lookup after this guard would throw.
					this.CompList.Clear();
				}

                // Estimated Valuation
				if (this.CompList.GetByID(m_EstimatedValuation) == null)
				{
					IEstimatedValuation cEstimatedValuation = (IEstimatedValuation)ServerApplication.NewComponent("Welririx.CDR.Use.EstimatedValuation", null, this.CurrentUser);
					if (cEstimatedValuation != null)
					{
						this.CompList.Add(cEstimatedValuation, m_EstimatedValuation);
					}
				}

                // Estimated Valuation Detail
                if (this.CompList.GetByID(m_EstimatedValuationDetail) == null)
                {
                    IEstimatedValuationDetail cEstimatedValuationDetail = (IEstimatedValuationDetail)ServerApplication.NewComponent("Welririx.CDR.Use.EstimatedValuationDetail", null, this.CurrentUser);
                    if (cEstimatedValuationDetail != null)
                    {
                        this.CompList.Add(cEstimatedValuationDetail, m_EstimatedValuationDetail);
                    }
                }

				// Application Component - Needed for fee estimation
				if(this.CompList.GetByID(m_Use) == null)
				{
					// AutoLoad is turned off because this application only hosts valuations for
					// fee estimation and is never loaded from the database.
					IUseApplication cUse = (IUseApplication)ServerApplication.NewComponent("Welririx.CDR.Use.UseApplication", null, this.CurrentUser);
					if(cUse != null)
					{
						cUse.AutoLoad = false;
						this.CompList.Add(cUse, m_Use);
					}
				}
			}

			return r;
		}
		#endregion

		#region Estimated Valuation View

		/// <summary>
		/// Loads initial view for the estimated valuation page.
		/// </summary>
		/// <returns>Result.Success if no errors occured.</returns>
		public override Result InitView()
		{
			// Now switch to the Estimated Valuation Initial View
			Result result = Result.Success;
			// CurrentPage is what InitialLoad checks, so it has to be saved every time the view is
			// switched.
			result = SetViewPage(PageUrl);

            // Save where we went.  We will need this state to know where the control
            // is after a page refresh or event...
			SaveStateValue("CurrentPage", "UseEstimatedValuation.aspx");
			
			return result;
		}

		/// <summary>
		/// Starts a new estimate from an existing one. The header is copied, then each detail is
		/// copied into a fresh component, so edits to the new estimate do not change the source
		/// details. If copyEst is null, the loop throws.
		/// </summary>
		public Result InitView(IEstimatedValuation copyEst)
		{
			Result result = Result.Success;

			IEstimatedValuation cEstimatedValuation = (IEstimatedValuation)this.CompList.GetByID(m_EstimatedValuation);

			if(cEstimatedValuation != null)
			{
				cEstimatedValuation.CopyFrom(copyEst);
				
				foreach (IEstimatedValuationDetail detail in copyEst.EstimatedValuationDetails)
				{
					IEstimatedValuationDetail estDetail = (IEstimatedValuationDetail)NewComponent("Welririx.CDR.Use.EstimatedValuationDetail");
					if (estDetail != null)
					{
						estDetail.CopyFrom(detail);
						cEstimatedValuation.EstimatedValuationDetails.Add(estDetail);
					}
				}
			}

			result = InitView();
			return result;
		}

		/// <summary>
		/// Method handles initial load of the page.
		/// </summary>
		/// <returns>Result.Success if no errors occured.</returns>
		protected override Result InitialLoad()
		{
			Result result = Result.Success;

			result += base.InitialLoad();

			if(result.IsSuccess)
			{
				// Only after a save (CurrentPage is the AfterSave page) are the confirmation
				// labels filled and the fees calculated. A normal load skips all of this.
				object page = GetStateValue("CurrentPage");
				if (page != null && page is string)
				{
					string pageName = (string)page;
					if (pageName.CompareTo("UseEstimatedValuationAfterSave.aspx") == 0)
					{
                        IEstimatedValuation cEstimatedValuation = (IEstimatedValuation)this.CompList.GetByID(m_EstimatedValuation);

                        if (cEstimatedValuation != null)
                        {
							Label lbName = null;
							Label lbPrefix = null;
							TextTemplate ttTitle = (TextTemplate)FindControl("ttTitle");
							if(ttTitle != null)
							{
								// The order is deliberate: Labels[0] holds the prefix text and
								// Labels[1] holds the estimate name. If the template has fewer
								// than two labels, these indexers throw rather than leaving the
								// labels null.
								lbPrefix = ttTitle.Labels[0];
								lbName = ttTitle.Labels[1];
							}

							if(lbName != null &&  lbPrefix != null)
							{
                                lbPrefix.Text = "Successfully added job estimation #" + cEstimatedValuation.EstimatedValuationKey + " for ";

                                lbName.Text = cEstimatedValuation.Name;
							}
							else
							{
								OpenMessageBox("Unable to find label control.");
							}
                        }
                        else
                        {
                            OpenMessageBox("Unable to load Job Estimation component.");
                        }

						// This runs even if the labels or the component were missing, so the fee
						// box is still attempted.
						result = EstimateAndDisplayFees();
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Handles event for adding estimated valuation details
		/// </summary>
		public Result OnEstimatedValuationDetailAdd()
		{
			Result result = Result.Success;

			try
			{
                IEstimatedValuationDetail cvalDetail = (IEstimatedValuationDetail)this.CompList.GetByID(m_EstimatedValuationDetail);
				if(cvalDetail != null)
				{
					// The shared detail component is reset so the dialog opens blank.
					// CurrentAction "Add" later tells the save handler to insert instead of
					// update.
					cvalDetail.Clear();

					//SAVE params to state
					this.SaveStateValue("CurrentAction", "Add");
					this.SaveStateValue("CurrentPage",  "UseEstimatedValuationDetail.aspx");
					

					//OPEN MODAL DIALOG
					result = this.OpenModalWindow(PagePath+"/UseEstimatedValuationDetail.aspx",600, 536, "Job Estimation Detail");
				}
			}
			catch(Exception e)
			{
				//Oops!
				this.OpenErrorBox(e);
			}

			return result;
		}

		/// <summary>
		/// Handles event for updating Estimated Vlaution info
		/// </summary>
		public Result OnEstimatedValuationDetailUpdate(object key)
		{
			Result result = Result.Success;

			try
			{
				IEstimatedValuation cvalEval = (IEstimatedValuation)this.CompList.GetByID(m_EstimatedValuation);
                IEstimatedValuationDetail cEstimatedValuationDetail = (IEstimatedValuationDetail)this.CompList.GetByID(m_EstimatedValuationDetail);

                if (cEstimatedValuationDetail != null && cvalEval != null)
				{
					// Two storage modes. A saved estimate (IsLoaded) edits details through the
					// database by key. An unsaved one searches its in-memory collection for the
					// key that MakeKey assigned.
					if(cvalEval.IsLoaded)
					{
					    // key must be a boxed int, or this cast throws; the catch then shows an
					    // error box.
					    cEstimatedValuationDetail.EstimatedValuationDetailKey = (int)key;
						result = cEstimatedValuationDetail.LoadByKey();
					}
					else
					{
						//Find the detail
						foreach(IEstimatedValuationDetail cvalDetails in cvalEval.EstimatedValuationDetails)
						{
							// If no detail matches, result stays Success and the dialog opens with
							// whatever the shared component already held.
							if(cvalDetails != null && cvalDetails.EstimatedValuationDetailKey == (int)key)
							{
								result = cEstimatedValuationDetail.CopyFrom(cvalDetails);
								break;
							}
						}
					}

					if(result.IsSuccess)
					{
						//SAVE params to state
						this.SaveStateValue("CurrentAction", "Update");
						this.SaveStateValue("CurrentPage",  "UseEstimatedValuationDetail.aspx");

						//OPEN MODAL DIALOG
						result = this.OpenModalWindow(PagePath+"/UseEstimatedValuationDetail.aspx",600, 536, "Job Estimation Detail");

					}
				}
			}
			catch(Exception e)
			{
				//Oops!
				this.OpenErrorBox(e);
			}

			return result;
		}

		/// <summary>
		/// Handles event for saving detail info from the applet
		/// to the component.
		/// </summary>
		public Result OnEstimatedValuationDetailSave()
		{
            Result result = Result.Success;

            IEstimatedValuationDetail cvalDetail = (IEstimatedValuationDetail)this.CompList.GetByID(m_EstimatedValuationDetail);
            IEstimatedValuation cvalEval = (IEstimatedValuation)this.CompList.GetByID(m_EstimatedValuation);

            if (cvalDetail != null && cvalEval != null && ValidatePageControls())
			{
				// Anything other than "Add", including null, is treated as an update.
				string currAction = (string)this.GetStateValue("CurrentAction");

				//Do we perform edits on the component or in memory?
				if(cvalEval.IsLoaded)
				{
					if(currAction == "Add")
					{
						result = cvalDetail.AddEstimatedValuationDetail();
					}
					else
					{
						result = cvalDetail.UpdateEstimatedValuationDetail();
					}
				}
				else
				{
					//Create a copy since we didn't call the API
                    IEstimatedValuationDetail copyDetail = (IEstimatedValuationDetail)ServerApplication.NewComponent("Welririx.CDR.Use.EstimatedValuationDetail", null, this.CurrentUser);
					if(copyDetail != null)
					{
                        result = copyDetail.CopyFrom(cvalDetail);

						if(result.IsSuccess)
						{
							if (currAction == "Add")
								result = cvalEval.AddEstimatedValuation(true, copyDetail);
							else
                                result = cvalEval.UpdateEstimatedValuation(true, cvalDetail.EstimatedValuationDetailKey, copyDetail);
						}
					}
				}

				if (result.IsSuccess)
				{
					// Closing the dialog calls LoadEstimatedValuationDetail(true), which refreshes
					// the grid and recalculates the totals.
					result += CloseModalView("LoadEstimatedValuationDetail", true);
				}
			}

			return result;
		}

		/// <summary>
		/// Handles request to delete the selected estimated
		/// valuation detail item.
		/// </summary>
		public Result OnEstimatedValuationDetailDelete()
		{
			Result result = Result.Success;

			IEstimatedValuation cvalEval = (IEstimatedValuation)this.CompList.GetByID(m_EstimatedValuation);
			// The key is taken from the grid's deleted keys and not from a component, because an
			// unsaved row only has the temporary key MakeKey gave it. Only the first deleted key
			// is used.
			GridState gridState = (GridState)GetControlValueContaining("GDUseEstimatedValuation0");
			
			if(gridState == null || gridState.DeletedKeys.Count == 0)
			{
				return new Result(100L, ResultSeverity.Error, "Could not find grid or grids deleted keys in control list");
			}

			if (cvalEval != null)
			{
				// Get detail key from the grid state, not the component because
				// we could be dealing with a new record
				int key = int.Parse(gridState.DeletedKeys[0].ToString());

                // Don't want to delete the '0' detail record, which is just options
                // for the screen.
				if (key > 1)
				{
					if(cvalEval.IsLoaded)
					{
						// Use the API
                        IEstimatedValuationDetail cvalDetail = (IEstimatedValuationDetail)Welririx.Core.ServerApplication.NewComponent("Welririx.CDR.Use.EstimatedValuationDetail", null, this.CurrentUser);
						if(cvalDetail != null)
						{
                            cvalDetail.EstimatedValuationDetailKey = key;
                            result = cvalDetail.DeleteEstimatedValuationDetail();
						}
					}
					else
					{
						// Use the collection method
						result = cvalEval.DeleteEstimatedValuation(true, key);
					}

					if(result.IsSuccess)
					{
						result += LoadEstimatedValuationDetail(true);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Updates the estimated valuation details in the memory
		/// and on the screen.
		/// </summary>
		/// <param name="bBoundDataUpdated">Set to true if updating the details after
		/// performing a delete, update, or save action.
		/// </param>
		/// <returns>Result.Success if updated detail grid.</returns>
		public Result LoadEstimatedValuationDetail(bool bBoundDataUpdated)
		{
			Result result = Result.Success;

			//If we acted on the component (instead of in the memory)
			//then we need to refresh the whole grid.
			if(bBoundDataUpdated)
			{
				GridState gridState = (GridState)GetControlValueContaining("GDUseEstimatedValuation0");
				if(gridState != null)
				{
					// Refresh(true) rebinds the grid from the component after the data underneath
					// it changed.
					gridState.Refresh(true);
				}
			}

            IEstimatedValuation cvalEst = (IEstimatedValuation)this.CompList.GetByID(m_EstimatedValuation);
            if (cvalEst != null)
            {

                // Totals are rebuilt from zero each time, so repeated calls never add the same
                // detail twice. Example: details worth 100 and 250, where only the first uses
                // square footage with area 40, give CalculatedValuation 350 and UseArea 40.
                cvalEst.CalculatedValuation = 0m;
                cvalEst.UseArea = 0.0;
                foreach (IEstimatedValuationDetail cvalDetail in cvalEst.EstimatedValuationDetails)
                {
                    cvalEst.CalculatedValuation += cvalDetail.CalculatedValuation;
					// Area from details valued by another method is left out of the total area,
					// but their valuation still counts.
					if(cvalDetail.ValuationSetup.UseSquareFootage)  // sum only of square feet
					{
						cvalEst.UseArea += cvalDetail.UseArea;
					}
                }

                // If we are not loading and we are adding the first record to the collection
                // create a key
                if (!cvalEst.IsLoaded)
                {
                    // Renumbering after every change keeps the in-memory keys unique and in line
                    // with the grid rows, including after a delete.
                    MakeKey();
                }
            }

			return result;
		}
		#endregion

        #region Utilities          

        /// <summary>
        /// Gives in-memory details the keys 2, 3, 4, … in collection order. For example, three
        /// details get 2, 3 and 4. A detail's key changes whenever an earlier detail is removed.
        /// </summary>
        private void MakeKey()
        {
            // start at 1 for a fake detail record which can be used to get to the 
            // valuation, valuation modifier windows
            int key = 1;

            IEstimatedValuation cvalEval = (IEstimatedValuation)this.CompList.GetByID(m_EstimatedValuation);
            if (cvalEval != null)
            {
                foreach (IEstimatedValuationDetail cvalDetails in cvalEval.EstimatedValuationDetails)
                {
                    key++;
                    cvalDetails.EstimatedValuationDetailKey = key;
                }
            }
        }

        /// <summary>
        /// Resets every detail key to 0. It is not called anywhere in this class.
        /// </summary>
        private void ClearKey()
        {
            IEstimatedValuation cvalEval = (IEstimatedValuation)this.CompList.GetByID(m_EstimatedValuation);
            if (cvalEval != null)
            {
                foreach (IEstimatedValuationDetail cvalDetails in cvalEval.EstimatedValuationDetails)
                {
                    cvalDetails.EstimatedValuationDetailKey = 0;
                }
            }
        }
        #endregion
    
		#region Valuation Setup Look up
		public Result OnValuationSetupPopup()
		{
			Result result = Result.Success;

			object[] parms = new object[1];
			parms[0] = true;

			// The EventDelegate makes the popup's selection come back to
			// ValuationSetupPopupClosed.
			result = CallChildApplet("Welririx.CDR.Use.UseValuationSetupPopupApplet", new EventDelegate(ValuationSetupPopupClosed), parms);

			return result;
		}

		public Result ValuationSetupPopupClosed(params object[] val)
		{
			if ( val != null && val.Length > 0 && val[0] is GridState)
			{
				GridState gridState = val[0] as GridState;

                IEstimatedValuationDetail cvalDetail = (IEstimatedValuationDetail)this.CompList.GetByID(m_EstimatedValuationDetail);
				if(cvalDetail != null)
				{
					if(gridState.SelectedRows.Count > 0)
					{
						foreach(GridState.GridRow row in gridState.SelectedRows)
						{
							foreach(GridState.GridCell cell in row.Cells)
							{
								// Only the cell bound to ValuationSetupKey is used. If several
								// rows are selected, the last valid key wins.
								if(cell.Column.ID != null && cell.Column.Bind.CompareTo("ValuationSetup.ValuationSetupKey") == 0)
								{
									int key = int.Parse(cell.Value.ToString());
									// Keys 0 and 1 are ignored, matching the reserved keys used
									// elsewhere in this applet.
									if(key > 1)
									{
										cvalDetail.ValuationSetup.ValuationSetupKey = key;
										cvalDetail.ValuationSetup.LoadByKey();
									}
								}
							}
						}
					}
				}				
			}

			return Result.Success;
		}

		private bool IsValuationSetupInfoValid()
		{
			bool validLookUp = false;
			// The three codes come from the dialog's edit boxes. All three have to match a single
			// setup record for the lookup to succeed.
			string useId = Converter.CastToString(GetControlValue(GetDecoratedName("EBUseGroup")));
			string consId = Converter.CastToString(GetControlValue(GetDecoratedName("EBConstructionType")));
			string modId = Converter.CastToString(GetControlValue(GetDecoratedName("ebModifier")));

			// test against a fake valuation setup compponent so we don't get a load error
			IValuationSetup cVal = (IValuationSetup)Welririx.Core.ServerApplication.NewComponent("Welririx.CDR.ValuationSetup", null, this.CurrentUser);
			if(cVal != null)
			{
				cVal.UseGroup.Code = useId;
				cVal.ConstructionType.Code = consId;
				cVal.ValuationModifier.Code = modId;

				Result result = cVal.LoadByID();
				// A successful result can still mean no row was found, so both flags are checked.
				if(result.IsSuccess && !result.IsNoDataFound)
				{
                    IEstimatedValuationDetail cvalDetail = (IEstimatedValuationDetail)this.CompList.GetByID(m_EstimatedValuationDetail);
					if(cvalDetail != null)
					{
						validLookUp = true;
						cvalDetail.ValuationSetup.ValuationSetupKey = cVal.ValuationSetupKey;
						result += cvalDetail.ValuationSetup.LoadByKey();
					}
				}
			}

			return validLookUp;
		}

		public Result OnValuationSetupChange()
		{
			Result result = Result.Success;

			// With no matching setup the valuation is set to 0; otherwise it is recalculated from
			// the current area.
			bool validLookup = IsValuationSetupInfoValid();
			if(!validLookup)
			{
                IEstimatedValuationDetail cvalDetail = (IEstimatedValuationDetail)this.CompList.GetByID(m_EstimatedValuationDetail);
				if(cvalDetail != null)
				{
                    cvalDetail.CalculatedValuation = 0m;
				}
			}
			else
			{
				// now calculate the valuation
				OnAreaChange();
			}

			return result;
		}

		public Result OnAreaChange()
		{
			Result result = Result.Success;

            IEstimatedValuationDetail cvalDetail = (IEstimatedValuationDetail)this.CompList.GetByID(m_EstimatedValuationDetail);
			if(cvalDetail != null)
			{
				// Valuation is multiplier × area × modifier. For example, 120 × 1500 × 1.1 =
				// 198000. Setups that do not use square footage give 0.
				if(cvalDetail.ValuationSetup.UseSquareFootage)
				{
					cvalDetail.CalculatedValuation =  (cvalDetail.ValuationSetup.Multiplier * 
                                                        (decimal)cvalDetail.UseArea * 
                                                        cvalDetail.ValuationSetup.ValuationModifier.ValuationModifier);
				}
				else
				{
                    cvalDetail.CalculatedValuation = 0m;
				}
			}
			else
			{
                // This branch is only reached when cvalDetail is null, and the assignment then
                // throws a NullReferenceException.
                cvalDetail.CalculatedValuation = 0m;
			}

			return result;
		}

		#endregion

        #region Save Job Estimation
        public Result EstimatedValuationSave()
        {
            Result result = Result.Success;

            IEstimatedValuation cvalEval = (IEstimatedValuation)this.CompList.GetByID(m_EstimatedValuation);

            if (cvalEval != null && ValidatePageControls())
            {
                // Check if the app type is valid to be used for an estimation
                cvalEval.ApplicationType.LoadByID();
                if (!cvalEval.ApplicationType.UseEstimation)
                {
                    // Display error - Cannot save the estimation
                    SetValidationMessage("EBApplicationType", "This Application Type is not defined to use in Job Estimation");
                    // result is still Success here, so callers cannot tell this case apart from a
                    // save unless they check the validation message.
                    return result;
                }

                // false with null saves the whole estimate, including the details collected in
                // memory. After this the estimate counts as loaded.
                result = cvalEval.AddEstimatedValuation(false, null);
                if (result.IsSuccess)
                {                   
					// Fetch Fee info and display the After Save page
					// Display a screen to create new estimation based on this estimation
					SetViewPage(PagePath+"/UseEstimatedValuationAfterSave.aspx", false);

					// Save where we went.  We will need this state to know where the control
					// is after a page refresh or event...
					SaveStateValue("CurrentPage", "UseEstimatedValuationAfterSave.aspx");
                }                
            }            

            return result;
        }

		public Result NewEstimate()
		{
			Result result = Result.Success;

			if(CompList != null) 
			{
				CompList.Clear();
			}

			// The list is cleared before the child applet is called, and the new applet's
			// SetDefaultValues then builds fresh components.
			ReturnToHomePage();
			result = CallChildApplet("Welririx.CDR.Use.UseEstimatedValuationApplet");

			return result;
		}
		#endregion

		#region View Valuation
		public Result OnEstimatedValuationViewer()
		{
			Result result = Result.Success;

            IEstimatedValuation cvalEval = (IEstimatedValuation)this.CompList.GetByID(m_EstimatedValuation);
			// Key > 1 stands for a saved estimate. The viewer, the fee estimate and the copy
			// action all stay inactive until the estimate has been saved.
			if(cvalEval != null && cvalEval.EstimatedValuationKey > 1)
			{
				// Call viewer applet
				object[] parms = new object[1];
				parms[0] = cvalEval.EstimatedValuationKey;
				result = CallChildApplet("Welririx.CDR.Use.UseEstimatedValuationInfoViewerApplet", null, parms);
			}			
			return result;
		}
		#endregion

		#region Estimate Fees
		public Result EstimateFees() 
		{
			Result result = Result.Success;
            IEstimatedValuation cvalEval = (IEstimatedValuation)this.CompList.GetByID(m_EstimatedValuation);
			if(cvalEval != null && cvalEval.EstimatedValuationKey > 1)
			{
				object[] parms = new object[2];
				parms[0] = true;
				parms[1] = cvalEval.EstimatedValuationKey;
				result = CallChildApplet("Welririx.CDR.Use.UseEstimateFeesApplet", null, parms);
			}			
			return result;
		}

		public Result NewEstimateSameInfo()
		{
			Result result = Result.Success;

            IEstimatedValuation cvalEval = (IEstimatedValuation)this.CompList.GetByID(m_EstimatedValuation);
			if(cvalEval != null && cvalEval.EstimatedValuationKey > 1)
			{
				object[] parms = new object[1];
				parms[0] = cvalEval;
				// The current component is passed as the source for the new applet's
				// InitView(IEstimatedValuation) copy.
				result = CallChildApplet("Welririx.CDR.Use.UseEstimatedValuationApplet", null, parms);
			}			
			return result;
		}
		#endregion

		#region Start Application
		public Result StartApplication()
        {
			Result result = Result.Success;
			
			// Fetch estimation component
			IEstimatedValuation cvalEval = (IEstimatedValuation)this.CompList.GetByID(m_EstimatedValuation);

			// Create a new Use Application
			IUseApplication cUseApplication = (IUseApplication)ServerApplication.NewComponent("Welririx.CDR.Use.UseApplication", null, this.CurrentUser);

			// Fetch the detail collection from est val component and use it to populate the use appl component
			if(cUseApplication != null && cvalEval != null)
			{
				// The new application shares the estimate's ApplicationType object and copies its
				// details, then opens in UseApplet along with the estimate key.
				cUseApplication.ApplicationType = cvalEval.ApplicationType;

				// Copy all details from the est val component to use appl component
				cvalEval.CopyEstimatedValuationDetails(cUseApplication);

				// call the use applet to display the Use component
				object[] parms = new object[2];
				parms[0] = cUseApplication;
				parms[1] =  cvalEval.EstimatedValuationKey;
				result = CallChildApplet("Welririx.CDR.Use.UseApplet", null, parms);
			}			
			return result;
		}
		#endregion

		#region Private Methods

        /// <summary>
        /// Estimates the and display fees.
        /// </summary>
        private Result EstimateAndDisplayFees()
		{
			Result result = Result.Success;
			decimal totalFees = 0.0m;

			IUseApplication cUse = (IUseApplication)this.CompList.GetByID(m_Use);
            IEstimatedValuation cvalEval = (IEstimatedValuation)this.CompList.GetByID(m_EstimatedValuation);
            // Details are reloaded from the database by estimate key rather than taken from
            // memory, so the fees reflect what was actually saved.
            IEstimatedValuationDetailCollection cvalDetails = (IEstimatedValuationDetailCollection)ServerApplication.NewComponent("Welririx.CDR.Use.EstimatedValuationDetailCollection", null, this.CurrentUser);

            if (cUse != null && cvalEval != null && cvalDetails != null)
            {
                // Load the valuation from the db to be used for fee estimation
                IValuation cVal = (IValuation)ServerApplication.NewComponent("Welririx.CDR.Use.Valuation", null, this.CurrentUser);
                cvalDetails.EstimatedValuation = cvalEval.EstimatedValuationKey;
                result = cvalDetails.Load();
                if (result.IsSuccess && cVal != null) 
                {
                    // Loop through details and add them to use component's valuation for fee estimation
                    foreach (IEstimatedValuationDetail cvalDetail in cvalDetails)
                    {
                        // A single Valuation instance is cleared and added again on each pass.
                        // Whether the Add call copies it decides if every entry ends up holding
                        // the last detail's values.
                        cVal.Clear();
                        cVal.ValuationSetup = cvalDetail.ValuationSetup;
                        cVal.UseArea = cvalDetail.UseArea;
                        cVal.CalculatedValuation = cvalDetail.CalculatedValuation;

                        cUse.Valuations.Add(cVal);
                    }
                }

                // Estimate Fees
                if (result.IsSuccess)
                {
                    // Fees are calculated on the application that was added with AutoLoad off.
                    // Each call appends more valuations to cUse, so running this twice would count
                    // the details twice.
                    result = cUse.EstimateFees(cvalEval, true);
                }

                // Show fees automatically, the user will see them as he/she clicks on 'View Job Estimation' in the task area
                if (result.IsSuccess && !result.IsNoDataFound)
                {
					foreach (IFee pFeeIter in cUse.Application.Fees)
					{
						totalFees += pFeeIter.TotalAmount;
					}

					EditBox ebUnpaidFees = (EditBox)FindControl("ebUnpaidFees");
					if (ebUnpaidFees != null)
						ebUnpaidFees.Text = totalFees.ToString();
                }
            }            

			return result;
		}
		#endregion

        #region Application Type LookUp

        public void APTypePopupSearch()
        {
            object[] parms = new object[2];
            parms[0] = true;
            parms[1] = true;
            // The EventDelegate sends the user's selection back to APTypePopupClosed.
            CallChildApplet("Welririx.CDR.Use.UseApplTypePopupApplet", new EventDelegate(APTypePopupClosed), parms);
        }

        public Result APTypePopupClosed(params object[] val)
        {
            if (val != null && val.Length > 0 && val[0] is GridState)
            {
                GridState gridState = val[0] as GridState;
                IEstimatedValuation cvalEval = (IEstimatedValuation)this.CompList.GetByID(m_EstimatedValuation);

                if (cvalEval != null && gridState.SelectedRows.Count > 0)
                {
                    foreach (GridState.GridRow row in gridState.SelectedRows)
                    {
                        foreach (GridState.GridCell cell in row.Cells)
                        {
                            if (cell.Column.ID != null)
                            {
                                // The key cell sets the type on the component, and the name cell
                                // fills the control that started the popup (VContext.SourceID).
                                // Keys 0 and 1 are ignored.
                                if (cell.Column.Bind.CompareTo("ApplicationType.ApplicationTypeKey") == 0)
                                {
                                    int key = int.Parse(cell.Value.ToString());
                                    if (key > 1 && cvalEval != null)
                                        cvalEval.ApplicationType.ApplicationTypeKey = key;
                                }
                                else if (cell.Column.Bind.CompareTo("ApplicationType.ApplicationType") == 0)
                                {
                                    SetControlValue(VContext.SourceID, cell.Value.ToString());
                                }
                            }
                        }
                    }
                }
            }
            return Result.Success;
        }
        #endregion
	}

}
