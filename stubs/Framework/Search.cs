// Stand-in for the framework's search applet (Welririx.Search): a search page hosts the applet's user control;
// its non-empty criteria boxes become wheres by their Bind, and the rows found fill the control's grid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Search
{
    public class SearchApplet : VisualApplet
    {
        private const string SearchPageUrl = "~/Search.aspx";
        private bool m_SearchAtOnce;

        /// <summary>The user control that the search page hosts.</summary>
        internal string ControlUrl { get; private set; }
        public string DefaultTitle { get; protected set; }

        public Result InitView(bool modal, string url)
        {
            return InitView(modal, false, url);
        }

        /// <summary>Opens the search page for the user control at url; searchAtOnce fills it as it opens.</summary>
        public Result InitView(bool modal, bool searchAtOnce, string url)
        {
            ControlUrl = url;
            m_SearchAtOnce = searchAtOnce;
            return modal ? OpenModalWindow(SearchPageUrl, 600, 500, DefaultTitle) : SetViewPage(SearchPageUrl);
        }

        protected override Result InitialLoad()
        {
            return m_SearchAtOnce && CurrentFrame.Url == SearchPageUrl ? PerformSearch() : Result.Success;
        }

        public Result OnSearch()
        {
            return PerformSearch();
        }

        /// <summary>Closes the search and hands the grid, with its chosen rows, to the caller.</summary>
        public Result OnSelect()
        {
            return CloseView(true, Grid);
        }

        protected Result PerformSearch()
        {
            DBOperativeCollection wheres = new DBOperativeCollection();
            foreach (DictionaryEntry bind in VContext.Binds)
            {
                string value = VContext.ControlValues[bind.Key] as string;
                if (!string.IsNullOrEmpty(value))
                    wheres.Add(new IDOperativeByCommonID("", (string)bind.Value, ComparisonOperator.Like, value));
            }
            return PerformSearch(wheres, false);
        }

        /// <summary>Fills the grid with the rows of its entity's view (the first column's entity) that fit.</summary>
        protected virtual Result PerformSearch(DBOperativeCollection wheres, bool substitute)
        {
            GridState grid = Grid;
            grid.Refresh(true);
            string view = grid.Columns[0].Bind.Split('.')[0];
            foreach (Dictionary<string, object> record in Database.Select(view, wheres, null, 0))
            {
                GridState.GridRow row = new GridState.GridRow();
                foreach (GridColumn column in grid.Columns)
                {
                    object value;
                    record.TryGetValue(column.ItemPath, out value);
                    row.Cells.Add(new GridState.GridCell { Column = column, Value = value });
                }
                grid.Rows.Add(row);
            }
            return grid.Rows.Count == 0 ? Result.NoDataFound : Result.Success;
        }

        private GridState Grid
        {
            get
            {
                foreach (object value in VContext.ControlValues.Values)
                {
                    if (value is GridState)
                        return (GridState)value;
                }
                return null;
            }
        }
    }

    /// <summary>The page of a search: it hosts the applet's user control.</summary>
    public class SearchPage : Welririx.UI.Web.Controls.Page
    {
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            SearchApplet applet = (SearchApplet)Applet;
            HeaderTitle = applet.DefaultTitle;
            Control control = LoadControl(applet.ControlUrl);
            control.ID = "uc";
            Form.Controls.Add(control);
        }
    }
}
