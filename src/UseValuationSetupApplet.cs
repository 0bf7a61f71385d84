/*
 * Maintains valuation setups through a list grid on UseValuationSetup.aspx and a modal detail page
 * that adds or edits one row. SetDefaultValues registers two components in CompList: a collection
 * that fills the grid and a single setup that the detail page works on. The add and update
 * handlers prepare that single setup, store CurrentAction and CurrentPage, and open the modal.
 * OnValuationSetupSave rejects a duplicate of the same use group, construction type and modifier,
 * writes the row, and closes the modal, passing the name LoadValuationSetup, which reloads the
 * collection. Deleting takes the key marked in the grid's state and reloads the list afterwards.
 */
using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;


namespace Welririx.CDR.Use
{
    public class UseValuationSetupApplet : Welririx.UI.Web.VisualApplet
    {
        private const string m_ValuationSetups = "ValuationSetups";
        private const string m_ValuationSetup = "ValuationSetup";
    
        public UseValuationSetupApplet()
        {
        }

        protected override string PageUrl
        {
            get
            {
                return PagePath + "/UseValuationSetup.aspx";
            }
        }
        
        /// <summary>
        /// Clears the action and page markers set by InitView and by the add and update handlers.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings ();

            ClearStateValue("CurrentAction");
            ClearStateValue("CurrentPage");
        }
        
        protected override Result SetDefaultValues()
        {
            Result ret = Result.Success;
            ret = base.SetDefaultValues();

            if (ret.IsSuccess)
            {
                // init components
                if (CompList.GetByID(m_ValuationSetups) == null)
                {
                    IValuationSetupCollection valuationSetups = (IValuationSetupCollection)ServerApplication.NewComponent(
                        "Welririx.CDR.ValuationSetupCollection", null, CurrentUser);
                    if (valuationSetups != null)
                        CompList.Add(valuationSetups, m_ValuationSetups);
                }

                if (CompList.GetByID(m_ValuationSetup) == null)
                {
                    IValuationSetup valuationSetup = (IValuationSetup)ServerApplication.NewComponent(
                        "Welririx.CDR.ValuationSetup", null, CurrentUser);
                    if (valuationSetup != null)
                        CompList.Add(valuationSetup, m_ValuationSetup);
                }
            }

            return ret;
        }

        public override Result InitView()
        {
            Result ret = Result.Success;

            ret = SetViewPage(PageUrl);

            // Recorded after the view page is set. InitialLoad reloads the grid only while this
            // value names the list page.
            SaveStateValue("CurrentPage", "UseValuationSetup.aspx");

            return ret;
        }

        protected override Result InitialLoad()
         {
            Result ret = Result.Success;

            ret += base.InitialLoad();
            if (ret.IsSuccess)
            {
                // Check the value of a state value
                object page = GetStateValue("CurrentPage");
                // While the detail modal is current, CurrentPage names
                // UseValuationSetupDetail.aspx, so the collection is not reloaded here.
                if (page != null && page is string)
                {
                    string currentPage = (string)page;
                    if (currentPage.CompareTo("UseValuationSetup.aspx") == 0)
                    {
                        ret = LoadValuationSetup(false);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Called by the TextButton tbAdd defined in UseValuationSetup.aspx
        /// </summary>
        public Result OnValuationSetupAdd()
        {
            Result ret = Result.Success;

            try
            {
                IValuationSetup valuationSetup = (IValuationSetup)CompList.GetByID(m_ValuationSetup);
                if (valuationSetup != null)
                {
                    // The shared setup is cleared so the detail page starts empty. Save later
                    // reads CurrentAction to choose AddValuationSetup.
                    valuationSetup.Clear();

                    SaveStateValue("CurrentAction", "Add");
                    SaveStateValue("CurrentPage", "UseValuationSetupDetail.aspx");
                    ret = OpenModalWindow(PagePath + "/UseValuationSetupDetail.aspx", 400, 410, "Use and Project Valuation Setup");
                }
            }
            catch (Exception ex)
            {
                OpenErrorBox(ex);
            }

            return ret;
        }

        /// <summary>
        /// Called by the TextButton defined TextButtonField UpdateButton0 in UseValuationSetup.aspx
        /// </summary>
        public Result OnValuationSetupUpdate(object key)
        {
            Result ret = Result.Success;
            try
            {
                IValuationSetup valuationSetup = (IValuationSetup)CompList.GetByID(m_ValuationSetup);
                if (valuationSetup != null)
                {
                    // The key comes from the grid row's button and must be an int. The load fills
                    // the shared setup that Save later writes, and the modal opens only if that
                    // load succeeded.
                    valuationSetup.ValuationSetupKey = (int)key;
                    ret = valuationSetup.LoadByKey();
                    if (ret.IsSuccess)
                    {
                        SaveStateValue("CurrentAction", "Update");
                        SaveStateValue("CurrentPage", "UseValuationSetupDetail.aspx");
                        ret = OpenModalWindow(PagePath + "/UseValuationSetupDetail.aspx", 400, 410, "Use and Project Valuation Setup");
                    }
                }
            }
            catch (Exception ex)
            {
                OpenErrorBox(ex);
            }

            return ret;
        }

        /// <summary>
        /// Called by the TextButton tbSave defined in UseValuationSetupDetail.aspx
        /// </summary>
        public Result OnValuationSetupSave()
        {
            Result ret = Result.Success;
            // The shared setup already holds the edited values when this runs. Nothing happens
            // unless the page controls validate.
            IValuationSetup valuationSetup = (IValuationSetup)CompList.GetByID(m_ValuationSetup);

            if (ValidatePageControls())
            {
                string action = (string)GetStateValue("CurrentAction");

                // A separate component looks for an existing row with the same use group,
                // construction type and modifier, so the lookup does not overwrite the setup being
                // edited.
                IValuationSetup loadCheck = (IValuationSetup)ServerApplication.NewComponent(
                    "Welririx.CDR.ValuationSetup", null, CurrentUser);

                if (loadCheck != null)
                {
                    loadCheck.UseGroup = valuationSetup.UseGroup;
                    loadCheck.ConstructionType = valuationSetup.ConstructionType;
                    loadCheck.ValuationModifier = valuationSetup.ValuationModifier;

                    ret = loadCheck.LoadByID();

                    // On Add, any match found stops the save with a message.
                    if (action.ToUpper() == "ADD")
                    {
                        if (ret.IsSuccess && ret != Result.NoDataFound)
                        {
                            OpenMessageBox("Use and Project Valuation Setup already exists.");
                            return ret;
                        }
                    }
                    else if (action.ToUpper() == "UPDATE")
                    {
                        // On Update, a match stops the save only when it is a different row.
                        // Editing key 7 and finding key 7 continues; finding key 9 stops with the
                        // message.
                        if (
                            ret.IsSuccess &&
                            ret != Result.NoDataFound &&
                            loadCheck.ValuationSetupKey != valuationSetup.ValuationSetupKey)
                        {
                            OpenMessageBox("Use and Project Valuation Setup already exists.");
                            return ret;
                        }
                    }
                }

                // ret still holds the lookup's result here, so the write goes ahead only when that
                // result counts as success.
                if (ret.IsSuccess)
                {
                    if (action.ToUpper() == "ADD")
                    {
                        ret = valuationSetup.AddValuationSetup();
                    }
                    else
                    {
                        ret = valuationSetup.UpdateValuationSetup();
                    }

                    if (ret.IsSuccess)
                    {
                        // The modal is closed only after a successful write, passing the name
                        // LoadValuationSetup and true.
                        ret = CloseModalView("LoadValuationSetup", true);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Called by the button Delete defined in UseValuationSetup.aspx
        /// </summary>
        public Result OnValuationSetupDelete()
        {
            Result ret = Result.Success;

            // Grid state is found by a control name containing GDUseValuationSetup0. If it is
            // missing or has no marked key, an error result with code 100 is returned.
            GridState grid = (GridState)GetControlValueContaining("GDUseValuationSetup0");

            if (grid == null || grid.DeletedKeys.Count == 0)
            {
                return new Result(100, ResultSeverity.Error, "Could not find grid or grids deleted keys in control list");
            }

            // Only the first marked key is used. Keys of 1 or less do nothing and return Success.
            int key = int.Parse(grid.DeletedKeys[0].ToString());
            if (key > 1)
            {
                IValuationSetup valuationSetup = (IValuationSetup)ServerApplication.NewComponent(
                    "Welririx.CDR.ValuationSetup", null, CurrentUser);

                if (valuationSetup != null)
                {
                    valuationSetup.ValuationSetupKey = key;
                    // The row is loaded before deletion. On a successful delete, the grid state is
                    // refreshed and the list reloaded.
                    ret = valuationSetup.LoadByKey();

                    if (ret.IsSuccess)
                    {
                        ret = valuationSetup.DeleteValuationSetup();
                        if (ret.IsSuccess)
                        {
                            ret += LoadValuationSetup(true);
                        }
                        else if (ret.Code == 6012)
                        {
                            ret += LoadValuationSetup(true);
                            string msg = LoadLocalString("CannotDeleteConstraintViolation", new string[] {});
                            ret = OpenMessageBox(msg, CmdShowMessageBox.MessageBoxType.Warning);
                        }
                    }
                }
            }

            return ret;
        }

        public Result LoadValuationSetup(bool bBoundDataUpdated)
        {
            Result ret = Result.Success;

            if (bBoundDataUpdated)
            {
                // When bBoundDataUpdated is set, grid state is refreshed before the data reload.
                // InitialLoad passes false and the delete path passes true.
                GridState gs = (GridState)GetControlValueContaining("GDUseValuationSetup0");
                if (gs != null)
                {
                    gs.Refresh(true);
                }
            }

            IValuationSetupCollection valuationSetups = (IValuationSetupCollection)CompList.GetByID(m_ValuationSetups);
            if (valuationSetups != null)
            {
                // The collection is emptied, then reloaded with a single filter and no ordering.
                valuationSetups.Clear();
                DBOperativeCollection wheres = new DBOperativeCollection();
                wheres.Add(new IDOperative("CDR", "APSUVLTN"));

                DBOperativeCollection orderbys = new DBOperativeCollection();

                valuationSetups.MaxCollectionRecords = 0;
                ret = valuationSetups.Load(wheres, orderbys);
            }

            return ret;
        }
    }
}
