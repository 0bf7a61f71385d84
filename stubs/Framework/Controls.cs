// Stand-in for the framework's page and controls (Welririx.UI.Web.Controls), built on System.Web's own controls.
// A value control's Bind ("Component.Path") ties it both ways to a component of the applet's list. An action
// posts "__act=Method;control;key" and calls the applet's public method of that name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.UI.Web.Controls
{
    /// <summary>
    /// Shows the top applet's top page: takes the posted values into the bound components, runs the posted
    /// action (or InitialLoad when the page is new), and goes to whatever page is on top afterwards. Texts
    /// that no component holds are kept with the page, for when it is shown again.
    /// </summary>
    public class Page : System.Web.UI.Page
    {
        private Frame m_Frame;
        internal bool ValuesRejected;

        public string HeaderTitle { get; set; }
        public VisualApplet Applet { get; private set; }

        public Result AddCommand(object command)
        {
            Applet.Messages.Add(command.ToString());
            return Result.Success;
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            Workspace workspace = Workspace.Of(Session);
            Applet = workspace.Top;
            m_Frame = Applet == null ? null : Applet.CurrentFrame;
            if (m_Frame == null || !string.Equals(ResolveUrl(m_Frame.Url), Request.FilePath, StringComparison.OrdinalIgnoreCase))
                Response.Redirect(workspace.Url);
            Applet.Page = this;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            bool post = Request.HttpMethod == "POST";
            foreach (Control control in Descendants(this))
                Collect(control, post);

            if (post && Request.Form["__act"] != null)
                Report(RunAction(Request.Form["__act"].Split(';')));
            else if (!post && m_Frame.Loaded)
            {
                foreach (Control control in Descendants(this))
                {
                    if (control is ITextControl && m_Frame.Texts.ContainsKey(control.UniqueID))
                        ((ITextControl)control).Text = (string)m_Frame.Texts[control.UniqueID];
                }
            }
            else if (!post)
            {
                m_Frame.Loaded = true;
                Report(Applet.RunInitialLoad());
            }

            Workspace workspace = Workspace.Of(Session);
            if (workspace.Top != Applet || Applet.CurrentFrame != m_Frame)
                Response.Redirect(workspace.Url);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            foreach (Control control in Descendants(this))
            {
                IValueControl box = control as IValueControl;
                string path = null;
                IComponent component = box == null || box.Bind == null ? null : Applet.Resolve(box.Bind, out path);
                if (component != null)
                    box.Value = PropertyPath.Get(component, path);
                else if (control is ITextControl)
                    m_Frame.Texts[control.UniqueID] = ((ITextControl)control).Text;
            }

            string html = string.IsNullOrEmpty(HeaderTitle) ? "" : "<h2>" + HttpUtility.HtmlEncode(HeaderTitle) + "</h2>";
            foreach (string message in Applet.Messages)
                html += "<p class=\"message\">" + HttpUtility.HtmlEncode(message) + "</p>";
            Applet.Messages.Clear();
            Form.Controls.AddAt(0, new LiteralControl(html));
        }

        /// <summary>Records a control's value and bind, and takes a posted value into its component.</summary>
        private void Collect(Control control, bool post)
        {
            ViewContext context = Applet.VContext;
            string name = control.UniqueID;
            Grid grid = control as Grid;
            if (grid != null)
            {
                GridState state = context.ControlValues[name] as GridState ?? new GridState();
                context.ControlValues[name] = state;
                state.Columns = grid.Columns;
                if (post)
                    state.Select(Request.Form.GetValues(name + "$sel"));
                return;
            }

            IValueControl box = control as IValueControl;
            if (box == null)
                return;
            if (box.Bind != null)
                context.Binds[name] = box.Bind;
            if (post)
                context.ControlValues[name] = box.Posted(Request.Form);
            else if (!context.ControlValues.ContainsKey(name))
                context.ControlValues[name] = box.Value;

            string path = null;
            IComponent component = box.Bind == null ? null : Applet.Resolve(box.Bind, out path);
            if (component == null)
                box.Value = context.ControlValues[name];
            else if (post && !box.ReadOnly)
            {
                try
                {
                    PropertyPath.Set(component, path, context.ControlValues[name]);
                }
                catch (Exception ex) when (ex is FormatException || ex is OverflowException)
                {
                    ValuesRejected = true;
                    Applet.Messages.Add("The value \"" + context.ControlValues[name] + "\" of " + control.ID + " is not valid.");
                }
            }
        }

        /// <summary>Runs Method;control;key: a grid's delete action records the key, other actions take it.</summary>
        private Result RunAction(string[] action)
        {
            Applet.VContext.SourceID = action[1];
            MethodInfo method = Applet.GetType().GetMethod(action[0]);
            if (method == null)
                return new Result(100, ResultSeverity.Error, "There is no action " + action[0] + ".");

            Grid grid = FindControl(action[1]) as Grid;
            if (grid != null && grid.DeleteAction == action[0])
                ((GridState)Applet.VContext.ControlValues[action[1]]).DeletedKeys.Add(action[2]);
            object[] args = method.GetParameters().Length == 1 ? new[] { Workspace.Parse(action[2]) } : new object[0];
            return Applet.Invoke(method, args);
        }

        private void Report(Result result)
        {
            if (!result.IsSuccess)
                Applet.Messages.Add(result.Description);
        }

        private static List<Control> Descendants(Control root)
        {
            List<Control> all = new List<Control>();
            foreach (Control control in root.Controls)
            {
                all.Add(control);
                all.AddRange(Descendants(control));
            }
            return all;
        }

        internal static List<T> Children<T>(Control parent) where T : Control
        {
            List<T> children = new List<T>();
            foreach (Control control in parent.Controls)
            {
                if (control is T)
                    children.Add((T)control);
            }
            return children;
        }
    }

    internal static class ActionButton
    {
        internal static string Html(string method, string source, object key, string text)
        {
            return "<button type=\"submit\" name=\"__act\" value=\"" + HttpUtility.HtmlAttributeEncode(method + ";" + source + ";" + key)
                + "\">" + HttpUtility.HtmlEncode(text) + "</button> ";
        }
    }

    public class InfoViewerPage : Page
    {
    }

    /// <summary>A control with a value that a Bind can tie to a component.</summary>
    internal interface IValueControl
    {
        string Bind { get; }
        bool ReadOnly { get; }
        object Value { get; set; }
        object Posted(NameValueCollection form);
    }

    /// <summary>
    /// A text box. ChangeAction runs when its text changes (in the browser); LookupAction gets a button.
    /// </summary>
    public class EditBox : TextBox, IValueControl
    {
        public string Bind { get; set; }
        public string ChangeAction { get; set; }
        public string LookupAction { get; set; }

        object IValueControl.Value
        {
            get { return Text; }
            set { Text = PropertyPath.Format(value); }
        }

        object IValueControl.Posted(NameValueCollection form)
        {
            return form[UniqueID] ?? "";
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (ChangeAction != null)
            {
                Attributes["onchange"] = "var i=document.createElement('input');i.type='hidden';i.name='__act';i.value='"
                    + ChangeAction + ";" + UniqueID + ";';this.form.appendChild(i);this.form.submit()";
            }
            base.Render(writer);
            if (LookupAction != null)
                writer.Write(ActionButton.Html(LookupAction, UniqueID, "", "..."));
        }
    }

    /// <summary>A box for text of several lines.</summary>
    public class HTMLComments : EditBox
    {
        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<textarea name=\"" + UniqueID + "\" id=\"" + ClientID + "\" rows=\"3\" cols=\"60\">" + HttpUtility.HtmlEncode(Text) + "</textarea>");
        }
    }

    public class DropDownBox : DropDownList, IValueControl
    {
        public string Bind { get; set; }

        bool IValueControl.ReadOnly
        {
            get { return false; }
        }

        object IValueControl.Value
        {
            get { return SelectedValue; }
            set
            {
                ListItem item = Items.FindByValue(PropertyPath.Format(value));
                if (item != null)
                    SelectedIndex = Items.IndexOf(item);
            }
        }

        object IValueControl.Posted(NameValueCollection form)
        {
            return form[UniqueID] ?? "";
        }
    }

    public class CheckBox : System.Web.UI.WebControls.CheckBox, IValueControl
    {
        public string Bind { get; set; }

        bool IValueControl.ReadOnly
        {
            get { return false; }
        }

        object IValueControl.Value
        {
            get { return Checked; }
            set { Checked = true.Equals(value); }
        }

        object IValueControl.Posted(NameValueCollection form)
        {
            return form[UniqueID] != null;
        }
    }

    public class Label : System.Web.UI.WebControls.Label
    {
    }

    /// <summary>
    /// A button that runs Action, or plain text without one. Action may name alternatives "A|B": the first
    /// that the applet has is run, and without any the button is not shown.
    /// </summary>
    public class TextButton : Label
    {
        public string Action { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            if (Action == null)
            {
                base.Render(writer);
                return;
            }
            foreach (string method in Action.Split('|'))
            {
                if (((Page)Page).Applet.GetType().GetMethod(method) != null)
                {
                    writer.Write(ActionButton.Html(method, UniqueID, "", Text));
                    return;
                }
            }
        }
    }

    public class Button : TextButton
    {
    }

    /// <summary>Text made of labels; Labels are its Label children in order.</summary>
    public class TextTemplate : Panel
    {
        public List<Label> Labels
        {
            get { return Welririx.UI.Web.Controls.Page.Children<Label>(this); }
        }
    }

    public class NavigationBar : Panel
    {
    }

    public class GroupBox : Panel
    {
    }

    public class SearchGridLayout : Panel
    {
    }

    public class GridColumn : Control
    {
        public string Bind { get; set; }
        public string HeaderText { get; set; }

        /// <summary>The path within a row: the Bind after its entity name.</summary>
        internal string ItemPath
        {
            get { return Bind.Substring(Bind.IndexOf('.') + 1); }
        }
    }

    /// <summary>
    /// A table of rows: of the collection that Bind names, or else of the rows a search put in its GridState.
    /// The first column holds a row's key. Rows get UpdateAction and DeleteAction buttons, and check boxes
    /// when Selectable.
    /// </summary>
    [ParseChildren(false)]
    public class Grid : Control
    {
        public string Bind { get; set; }
        public string UpdateAction { get; set; }
        public string DeleteAction { get; set; }
        public bool Selectable { get; set; }

        internal List<GridColumn> Columns
        {
            get { return Welririx.UI.Web.Controls.Page.Children<GridColumn>(this); }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            VisualApplet applet = ((Page)Page).Applet;
            GridState state = (GridState)applet.VContext.ControlValues[UniqueID];
            if (Bind != null)
            {
                string path = null;
                IComponent component = applet.Resolve(Bind, out path);
                state.Rows.Clear();
                foreach (object item in PropertyPath.Get(component, path) as IEnumerable ?? new object[0])
                {
                    GridState.GridRow row = new GridState.GridRow();
                    foreach (GridColumn column in state.Columns)
                        row.Cells.Add(new GridState.GridCell { Column = column, Value = PropertyPath.Get(item, column.ItemPath) });
                    state.Rows.Add(row);
                }
            }

            writer.Write("<table id=\"" + UniqueID + "\" border=\"1\"><tr>" + (Selectable ? "<th></th>" : ""));
            foreach (GridColumn column in state.Columns)
            {
                if (column.Visible)
                    writer.Write("<th>" + HttpUtility.HtmlEncode(column.HeaderText) + "</th>");
            }
            writer.Write("<th></th></tr>");
            for (int i = 0; i < state.Rows.Count; i++)
            {
                GridState.GridRow row = state.Rows[i];
                object key = row.Cells[0].Value;
                writer.Write("<tr>" + (Selectable ? "<td><input type=\"checkbox\" name=\"" + UniqueID + "$sel\" value=\"" + i + "\"/></td>" : ""));
                foreach (GridState.GridCell cell in row.Cells)
                {
                    if (cell.Column.Visible)
                        writer.Write("<td>" + HttpUtility.HtmlEncode(PropertyPath.Format(cell.Value)) + "</td>");
                }
                writer.Write("<td>");
                if (UpdateAction != null)
                    writer.Write(ActionButton.Html(UpdateAction, UniqueID, key, "Edit"));
                if (DeleteAction != null)
                    writer.Write(ActionButton.Html(DeleteAction, UniqueID, key, "Delete"));
                writer.Write("</td></tr>");
            }
            writer.Write("</table>");
        }
    }

    /// <summary>What a grid holds between requests: its rows, the chosen ones, and the keys to delete.</summary>
    public class GridState
    {
        internal List<GridColumn> Columns;

        public GridState()
        {
            Rows = new List<GridRow>();
            SelectedRows = new List<GridRow>();
            DeletedKeys = new List<object>();
        }

        public List<GridRow> Rows { get; private set; }
        public List<GridRow> SelectedRows { get; private set; }
        public List<object> DeletedKeys { get; private set; }

        /// <summary>Forgets the chosen rows and deleted keys; with rebind the rows too, until shown again.</summary>
        public void Refresh(bool rebind)
        {
            SelectedRows.Clear();
            DeletedKeys.Clear();
            if (rebind)
                Rows.Clear();
        }

        internal void Select(string[] rowIndexes)
        {
            Refresh(false);
            foreach (string index in rowIndexes ?? new string[0])
                SelectedRows.Add(Rows[int.Parse(index)]);
        }

        public class GridRow
        {
            public GridRow()
            {
                Cells = new List<GridCell>();
            }

            public List<GridCell> Cells { get; private set; }
        }

        public class GridCell
        {
            public GridColumn Column { get; internal set; }
            public object Value { get; internal set; }
        }
    }
}
