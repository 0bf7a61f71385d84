// Stand-in for the framework's core types (Welririx.Core and the namespaces beside it): only the members
// that the pages and applets in src/ call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace Welririx.Core
{
    public enum ResultSeverity
    {
        Success,
        Warning,
        Error
    }

    /// <summary>
    /// Outcome of a call. NoDataFound is a success that found nothing; adding two results keeps the worse.
    /// </summary>
    public class Result
    {
        public static readonly Result Success = new Result(0, ResultSeverity.Success, "");
        public static readonly Result NoDataFound = new Result(1, ResultSeverity.Warning, "No data found.");

        public Result(long code, ResultSeverity severity, string description)
        {
            Code = code;
            Severity = severity;
            Description = description;
        }

        public long Code { get; private set; }
        public ResultSeverity Severity { get; private set; }
        public string Description { get; private set; }
        public bool IsSuccess { get { return Severity != ResultSeverity.Error; } }
        public bool IsNoDataFound { get { return this == NoDataFound; } }

        public static Result operator +(Result a, Result b)
        {
            return b.Severity > a.Severity ? b : a;
        }
    }

    public static class Converter
    {
        public static string CastToString(object value)
        {
            return value == null ? "" : value.ToString();
        }
    }

    public static class ServerApplication
    {
        /// <summary>Creates the class of the given full name from the loaded assemblies.</summary>
        public static object NewComponent(string typeName, object parent, object user)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(typeName);
                if (type != null)
                    return Activator.CreateInstance(type);
            }
            return null;
        }

        public static DateTime GetDateToday()
        {
            return DateTime.Today;
        }
    }

    /// <summary>
    /// Reads and writes a dotted property path such as "ValuationSetup.UseGroup.Code".
    /// </summary>
    public static class PropertyPath
    {
        public static object Get(object obj, string path)
        {
            if (path.Length == 0)
                return obj;
            foreach (string name in path.Split('.'))
            {
                if (obj == null)
                    return null;
                obj = obj.GetType().GetProperty(name).GetValue(obj, null);
            }
            return obj;
        }

        public static void Set(object obj, string path, object value)
        {
            int dot = path.LastIndexOf('.');
            if (dot >= 0)
            {
                obj = Get(obj, path.Substring(0, dot));
                path = path.Substring(dot + 1);
            }
            PropertyInfo property = obj.GetType().GetProperty(path);
            property.SetValue(obj, Convert(value, property.PropertyType), null);
        }

        /// <summary>Converts a stored or typed value; an empty or missing one gives the type's empty value.</summary>
        public static object Convert(object value, Type type)
        {
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null || value is DBNull || (target != typeof(string) && value.ToString().Trim().Length == 0))
                return target == type && type.IsValueType ? Activator.CreateInstance(type) : null;
            return System.Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }

        /// <summary>Sets each path of values (such as the columns of a stored row) on the object.</summary>
        public static void SetAll(object obj, Dictionary<string, object> values)
        {
            foreach (KeyValuePair<string, object> value in values)
                Set(obj, value.Key, value.Value);
        }

        public static string Format(object value)
        {
            if (value is DateTime)
                return ((DateTime)value).ToString("yyyy-MM-dd");
            return System.Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}

namespace Welririx.Core.Business
{
    /// <summary>A business component kept in an applet's component list.</summary>
    public interface IComponent
    {
    }
}

namespace Welririx.Core.Collections
{
    using Welririx.Core.Business;

    /// <summary>An applet's components by their ID.</summary>
    public class ComponentList
    {
        private readonly Hashtable m_Components = new Hashtable();

        public IComponent GetByID(string id)
        {
            return (IComponent)m_Components[id];
        }

        public void Add(IComponent component, string id)
        {
            m_Components[id] = component;
        }

        public void Clear()
        {
            m_Components.Clear();
        }
    }
}

// The pages and applets in src/ import these namespaces but call nothing in them; each needs a type to exist.
namespace Welririx.Core.ComponentBuilder { internal class NamespaceMarker { } }
namespace Welririx.Core.Duplicates { internal class NamespaceMarker { } }
namespace Welririx.Core.Security { internal class NamespaceMarker { } }
namespace Welririx.Controls { internal class NamespaceMarker { } }
namespace Welririx.Esm.UI.Web { internal class NamespaceMarker { } }
