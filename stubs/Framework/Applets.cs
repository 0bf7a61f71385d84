// Stand-in for the framework's applets (Welririx.UI.Web): an applet holds its components, its state and its
// stack of pages; a user's open applets stand in a stack in the ASP.NET session, the top one showing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Security.Principal;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Collections;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web.Events
{
    public delegate Result EventDelegate(params object[] values);
}

namespace Welririx.UI.Web.Navigation
{
    public class CmdUpdateRecordSuccess
    {
        public override string ToString()
        {
            return "The record was saved.";
        }
    }
}

namespace Welririx.UI.Web
{
    public class CmdShowMessageBox
    {
        public enum MessageBoxType
        {
            Information,
            Warning
        }
    }

    public class ViewContext
    {
        internal readonly Hashtable Binds = new Hashtable();

        public ViewContext()
        {
            ControlValues = new Hashtable();
        }

        public string InstanceId { get; internal set; }
        /// <summary>Values shared by all applets of the user.</summary>
        public Hashtable Session { get; internal set; }
        /// <summary>Control values by decorated name: text, bool, or a GridState for a grid.</summary>
        public Hashtable ControlValues { get; private set; }
        /// <summary>The decorated name of the control whose action ran last.</summary>
        public string SourceID { get; internal set; }
    }

    /// <summary>An open page of an applet.</summary>
    internal class Frame
    {
        internal readonly Hashtable Texts = new Hashtable();
        internal string Url;
        internal bool Loaded;
    }

    /// <summary>A user's open applets; the top one shows its top page.</summary>
    internal class Workspace
    {
        internal readonly List<VisualApplet> Applets = new List<VisualApplet>();
        internal readonly Hashtable Session = new Hashtable();
        internal int LastId;

        internal static Workspace Of(HttpSessionState session)
        {
            Workspace workspace = (Workspace)session["Welririx.Workspace"];
            if (workspace == null)
                session["Welririx.Workspace"] = workspace = new Workspace();
            return workspace;
        }

        internal VisualApplet Top
        {
            get { return Applets.Count == 0 ? null : Applets[Applets.Count - 1]; }
        }

        /// <summary>The page to show: the top applet's top page, or the home page.</summary>
        internal string Url
        {
            get { return Top == null ? "~/" : Top.CurrentFrame.Url; }
        }

        /// <summary>A value typed in a link or form: true/false, a whole number, or text.</summary>
        internal static object Parse(string text)
        {
            bool flag;
            int number;
            if (bool.TryParse(text, out flag))
                return flag;
            if (int.TryParse(text, out number))
                return number;
            return text;
        }
    }

    public abstract class VisualApplet
    {
        private readonly Hashtable m_State = new Hashtable();
        internal readonly List<Frame> Frames = new List<Frame>();
        internal readonly List<string> Messages = new List<string>();
        internal Workspace Workspace;
        internal EventDelegate Callback;

        protected VisualApplet()
        {
            CompList = new ComponentList();
            VContext = new ViewContext();
        }

        protected ComponentList CompList { get; private set; }
        public ViewContext VContext { get; private set; }
        /// <summary>The page of the current request.</summary>
        public Controls.Page Page { get; internal set; }

        protected IPrincipal CurrentUser
        {
            get { return HttpContext.Current == null ? null : HttpContext.Current.User; }
        }

        protected string PagePath
        {
            get { return "~"; }
        }

        protected virtual string PageUrl
        {
            get { return null; }
        }

        internal Frame CurrentFrame
        {
            get { return Frames.Count == 0 ? null : Frames[Frames.Count - 1]; }
        }

        protected virtual Result SetDefaultValues()
        {
            return Result.Success;
        }

        /// <summary>Runs when a page of the applet is first shown.</summary>
        protected virtual Result InitialLoad()
        {
            return Result.Success;
        }

        protected virtual void CleanUpStateSettings()
        {
        }

        public virtual Result InitView()
        {
            return SetViewPage(PageUrl);
        }

        /// <summary>Closes the applet's top page, and the applet with its last one.</summary>
        public Result Close()
        {
            return CloseView(false);
        }

        #region State and components

        protected void SaveStateValue(string name, object value)
        {
            m_State[name] = value;
        }

        protected object GetStateValue(string name)
        {
            return m_State[name];
        }

        protected void ClearStateValue(string name)
        {
            m_State.Remove(name);
        }

        protected object NewComponent(string typeName)
        {
            return ServerApplication.NewComponent(typeName, null, CurrentUser);
        }

        /// <summary>The component that a Bind names first, with the path after it.</summary>
        internal IComponent Resolve(string bind, out string path)
        {
            int dot = bind.IndexOf('.');
            path = dot < 0 ? "" : bind.Substring(dot + 1);
            return CompList.GetByID(dot < 0 ? bind : bind.Substring(0, dot));
        }

        #endregion

        #region Views

        protected Result SetViewPage(string url, bool bRecordHistory = true)
        {
            if (Frames.Count > 0)
                Frames.RemoveAt(Frames.Count - 1);
            return OpenWindow(url, 0, 0);
        }

        protected Result OpenWindow(string url, int width, int height)
        {
            Frames.Add(new Frame { Url = url });
            return Result.Success;
        }

        protected Result OpenModalWindow(string url, int width, int height, string title)
        {
            return OpenWindow(url, width, height);
        }

        /// <summary>Closes the top page and calls the named method of this applet.</summary>
        protected Result CloseModalView(string method, params object[] args)
        {
            Frames.RemoveAt(Frames.Count - 1);
            return Invoke(GetType().GetMethod(method), args);
        }

        protected Result CloseModalView(bool notify, params object[] values)
        {
            return CloseView(notify, values);
        }

        /// <summary>
        /// Closes the top page; with the last one the applet ends and, when notify is set, hands the values
        /// to its caller's EventDelegate.
        /// </summary>
        protected Result CloseView(bool notify, params object[] values)
        {
            Frames.RemoveAt(Frames.Count - 1);
            if (Frames.Count > 0)
                return Result.Success;
            Workspace.Applets.Remove(this);
            CleanUpStateSettings();
            return notify && Callback != null ? Callback(values) : Result.Success;
        }

        protected void ReturnToHomePage()
        {
            Workspace.Applets.Clear();
        }

        protected Result CallChildApplet(string appletName, EventDelegate callback = null, params object[] args)
        {
            return Launch(Workspace, appletName, callback, args);
        }

        /// <summary>
        /// Creates the applet, sets its defaults and runs the InitView whose parameters take the values.
        /// An applet that opens no page is done at once.
        /// </summary>
        internal static Result Launch(Workspace workspace, string appletName, EventDelegate callback, object[] args)
        {
            VisualApplet opener = workspace.Top;
            VisualApplet applet = ServerApplication.NewComponent(appletName, null, null) as VisualApplet;
            if (applet == null)
                return new Result(100, ResultSeverity.Error, "There is no applet " + appletName + ".");

            applet.Workspace = workspace;
            applet.Callback = callback;
            applet.VContext.InstanceId = "V" + ++workspace.LastId;
            applet.VContext.Session = workspace.Session;
            workspace.Applets.Add(applet);

            Result ret = applet.SetDefaultValues();
            if (ret.IsSuccess)
                ret = applet.InvokeInitView(args);
            if (applet.Frames.Count == 0)
            {
                workspace.Applets.Remove(applet);
                if (opener != null)
                    opener.Messages.AddRange(applet.Messages);
            }
            return ret;
        }

        private Result InvokeInitView(object[] args)
        {
            foreach (MethodInfo method in GetType().GetMethods())
            {
                ParameterInfo[] parameters = method.GetParameters();
                if (method.Name != "InitView" || parameters.Length != args.Length)
                    continue;
                bool fits = true;
                for (int i = 0; i < args.Length; i++)
                {
                    Type type = parameters[i].ParameterType;
                    fits &= args[i] == null ? !type.IsValueType : type.IsInstanceOfType(args[i]);
                }
                if (fits)
                    return Invoke(method, args);
            }
            return new Result(100, ResultSeverity.Error, GetType().Name + " has no InitView for these values.");
        }

        /// <summary>Calls a method of the applet; what it throws comes back as an error.</summary>
        internal Result Invoke(MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(this, args) as Result ?? Result.Success;
            }
            catch (TargetInvocationException ex)
            {
                return new Result(100, ResultSeverity.Error, ex.InnerException.Message);
            }
        }

        internal Result RunInitialLoad()
        {
            try
            {
                return InitialLoad();
            }
            catch (Exception ex)
            {
                return new Result(100, ResultSeverity.Error, ex.Message);
            }
        }

        #endregion

        #region Messages and controls

        protected Result OpenMessageBox(string message, CmdShowMessageBox.MessageBoxType type = CmdShowMessageBox.MessageBoxType.Information)
        {
            Messages.Add(message);
            return Result.Success;
        }

        protected void OpenErrorBox(Exception ex)
        {
            Messages.Add(ex.Message);
        }

        protected void SetValidationMessage(string controlName, string message)
        {
            Messages.Add(message);
        }

        /// <summary>A text of the strings file named by the setting "LocalStrings" (lines of name=text).</summary>
        protected string LoadLocalString(string name, string[] args)
        {
            string file = Path.Combine(HttpRuntime.AppDomainAppPath, ConfigurationManager.AppSettings["LocalStrings"]);
            foreach (string line in File.ReadAllLines(file))
            {
                if (line.StartsWith(name + "="))
                    return string.Format(line.Substring(name.Length + 1), args);
            }
            return name;
        }

        protected Control FindControl(string id)
        {
            return Page == null ? null : Page.FindControl(id);
        }

        protected object GetControlValue(string decoratedName)
        {
            return VContext.ControlValues[decoratedName];
        }

        protected object GetControlValueContaining(string part)
        {
            foreach (DictionaryEntry entry in VContext.ControlValues)
            {
                if (((string)entry.Key).Contains(part))
                    return entry.Value;
            }
            return null;
        }

        /// <summary>Sets a control's value, and the component value that the control is bound to.</summary>
        protected void SetControlValue(string decoratedName, object value)
        {
            VContext.ControlValues[decoratedName] = value;
            string bind = (string)VContext.Binds[decoratedName];
            string path = null;
            IComponent component = bind == null ? null : Resolve(bind, out path);
            if (component != null)
                PropertyPath.Set(component, path, value);
        }

        /// <summary>The full name of the control with this ID, or null when the applet has not shown it.</summary>
        protected string GetDecoratedName(string id)
        {
            foreach (string name in VContext.ControlValues.Keys)
            {
                if (name == id || name.EndsWith("$" + id))
                    return name;
            }
            return null;
        }

        /// <summary>False when a value typed on the page could not be taken.</summary>
        protected bool ValidatePageControls()
        {
            return Page == null || !Page.ValuesRejected;
        }

        #endregion
    }

    public abstract class ChildVisualApplet : VisualApplet
    {
    }

    public abstract class InfoViewerApplet : VisualApplet
    {
        public abstract Result InitView(object objKey);

        protected void InitInfoViewer(object key, string componentId)
        {
            SaveStateValue("InfoViewer." + componentId, key);
        }
    }

    /// <summary>Start.axd?applet=full name&amp;a=value…: closes the open applets and starts that one.</summary>
    public class StartHandler : IHttpHandler, IRequiresSessionState
    {
        public bool IsReusable
        {
            get { return true; }
        }

        public void ProcessRequest(HttpContext context)
        {
            Workspace workspace = Workspace.Of(context.Session);
            workspace.Applets.Clear();
            string[] values = context.Request.QueryString.GetValues("a") ?? new string[0];
            VisualApplet.Launch(workspace, context.Request.QueryString["applet"], null, Array.ConvertAll(values, Workspace.Parse));
            context.Response.Redirect(workspace.Url);
        }
    }
}
