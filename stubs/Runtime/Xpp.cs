// Plain stand-in for the finance runtime (the host that loads the provider): the X++ runtime
// helpers, records over an in-memory table store, collections and pre/post-handler arguments.
// Only the members that the provider's files call are here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Dynamics.AX.Application;

namespace Microsoft.Dynamics.AX.DataAccess.Kernel
{
    public interface ICursor
    {
    }
}

namespace Microsoft.Dynamics.AX.XppExecutionTraces
{
    public static class Microsoft_Dynamics_AX_XppExecutionTraces
    {
        public static void WriteEventXppMethodEnter(string source, string method, int line) { }

        public static void WriteEventXppMethodExit(string source, string method, int line) { }
    }
}

namespace Microsoft.Dynamics.Ax.Xpp
{
    public enum CompilerElementType { Table, Form, Class }

    [AttributeUsage(AttributeTargets.All)]
    public class CompilerTypeAttribute : Attribute
    {
        public CompilerTypeAttribute(CompilerElementType type) { }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class OptionalParameterGeneratedMethodAttribute : Attribute
    {
    }

    public class XppObjectBase
    {
    }

    public static class ManagedSessionState
    {
        public static bool EnterPublisherScope(string scope, int level, string publisher) => false;

        public static void LeavePublisherScope(string scope, int level, string publisher) { }
    }

    public static class ExtensionClassDebugSupport
    {
        public static object GetExtensionsOnObject(Type type, object instance) => null;
    }

    public class TableSystemFields
    {
        public TableSystemFields(Common record) { }
    }

    public class TableExtensionFields
    {
        public TableExtensionFields(Common record) { }
    }

    public static class XppSessionStaticVariableHelper
    {
        private static readonly Dictionary<long, object> session = new Dictionary<long, object>();

        public static long GetKey(long typeHandle, int slot) => typeHandle * 31 + slot;

        public static object GetObjectInSession(long key) => session.TryGetValue(key, out object value) ? value : null;

        public static void SetObjectInSession(long key, object value) => session[key] = value;
    }

    public static class ReflectionCallHelper
    {
        public static void InitializeXppType(string name) { }

        public static void TrackFormInitializationMethodStarted(string method, object formRun) { }

        public static void TrackFormInitializationMethodEnded(string method, object formRun) { }

        public static IDisposable DisposableInitExtDesignETWEvent() => new MemoryStream();
    }

    /// <summary>Label files: the runtime's own labels here, a project's in its "file.label.txt" (id=text a line).</summary>
    public static class LabelHelper
    {
        private static readonly Dictionary<string, string> runtimeLabels = new Dictionary<string, string>
        {
            ["CurrencyExchange:Currency_ConfigField_ServiceTimeout"] = "Service timeout",
        };

        public static string GetLabel(string file, string id)
        {
            string key = file + ":" + id;
            lock (runtimeLabels)
            {
                if (!runtimeLabels.ContainsKey(key))
                {
                    string path = Path.Combine(AppContext.BaseDirectory, file + ".label.txt");
                    foreach (string line in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
                    {
                        int eq = line.IndexOf('=');
                        if (eq > 0)
                        {
                            runtimeLabels.TryAdd(file + ":" + line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim());
                        }
                    }
                }
                return runtimeLabels.TryGetValue(key, out string text) ? text : "@" + key;
            }
        }
    }

    public static class EqualHelper
    {
        public static bool Equal(object left, object right)
        {
            if (left is string || right is string || left == null || right == null)
            {
                return string.Equals(left?.ToString() ?? "", right?.ToString() ?? "", StringComparison.Ordinal);
            }
            return left.Equals(right);
        }
    }

    public static class CastHelper
    {
        public static string ObjectToString(object value) => value == null ? "" : Convert.ToString(value, CultureInfo.InvariantCulture);

        public static bool ToBoolean(object value) => value != null && Convert.ToBoolean(value);

        public static decimal ObjectToReal(object value) => value == null ? 0m : Convert.ToDecimal(value, CultureInfo.InvariantCulture);

        public static object ObjectToCommon(object value) => value as Common;
    }

    /// <summary>String lengths of the extended data types that the provider truncates to.</summary>
    public static class EdtHelper
    {
        private static readonly Dictionary<string, int> lengths = new Dictionary<string, int>
        {
            ["CurrencyCode"] = 3,
            ["ExchangeRateProviderPropertyKey"] = 60,
            ["ExchangeRateProviderPropertyValue"] = 255,
        };

        public static string GetEdtStringTruncated(string value, string edtName)
        {
            value = value ?? "";
            return lengths.TryGetValue(edtName, out int length) && value.Length > length ? value.Substring(0, length) : value;
        }
    }

    /// <summary>The error that X++ "throw error(...)" raises; its message is the infolog's last line.</summary>
    public class ErrorException : System.Exception
    {
        public ErrorException(string message) : base(message) { }
    }

    public static class XppExceptions
    {
        public static System.Exception Throw(int exception) => new ErrorException(Infolog.Lines.LastOrDefault() ?? "Error");
    }

    public static class MinusHelper
    {
        public static AxShared.Date Minus(AxShared.Date date, int days) => date.AddDays(-days);
    }

    public enum Types { String, Integer, Real, Class }

    public class Set
    {
        private readonly List<object> elementList = new List<object>();

        public Set(Types type) { }

        public void add(object value)
        {
            if (!In(value))
            {
                elementList.Add(value);
            }
        }

        public bool In(object value) => elementList.Any(e => EqualHelper.Equal(e, value));

        public int elements() => elementList.Count;

        public SetEnumerator getEnumerator() => new SetEnumerator(elementList);
    }

    public class SetEnumerator
    {
        private readonly List<object> elementList;
        private int position = -1;

        public SetEnumerator(List<object> elements) { elementList = elements; }

        public bool Movenext() => ++position < elementList.Count;

        public object Current() => elementList[position];
    }

    public class Map
    {
        private readonly Dictionary<object, object> entries = new Dictionary<object, object>();

        public Map(Types keyType, Types valueType) { }

        public bool exists(object key) => entries.ContainsKey(key);

        public object lookup(object key) => entries[key];

        public void insert(object key, object value) => entries[key] = value;
    }

    public enum XppEventHandlerCalledWhen { Pre, Post }

    public delegate void XppPrePostDelegate(XppPrePostArgs args);

    public class XppPrePostArgs
    {
        private readonly Dictionary<string, object> args = new Dictionary<string, object>();
        private object returnValue;

        public XppPrePostArgs(object caller) { }

        public void addArg(string name, object value) => args[name] = value;

        public void setArg(string name, object value) => args[name] = value;

        public object getArg(string name) => args[name];

        public bool existsArg(string name) => args.ContainsKey(name);

        public void setCalledWhen(XppEventHandlerCalledWhen when) { }

        public void setReturnValue(object value) => returnValue = value;

        public object getReturnValue() => returnValue;
    }

    /// <summary>A select filter node: a field of a record, a value, or "field == value".</summary>
    public class exprNode
    {
        internal Func<Common, object> evaluate;
    }

    public class valueNode : exprNode
    {
        public valueNode(object value) { evaluate = _ => value; }
    }

    public static class PredefinedFunctions
    {
        private const int EqualsOperator = 18;

        public static int Tablename2id(string tableName) => TableStore.TableId(tableName);

        public static int Fieldname2id(int tableId, string fieldName) => TableStore.FieldId(tableId, fieldName);

        public static int Indexname2id(int tableId, string indexName) => TableStore.FieldId(tableId, "index:" + indexName);

        public static int ClassName2Id(string className) => TableStore.TableId("class:" + className);

        public static exprNode newFieldExpr(Common record, int fieldId) => new exprNode { evaluate = row => row.Field(fieldId) };

        public static exprNode newBinNode(exprNode left, exprNode right, int op)
        {
            // Throws for every operator but one, while X++ select statements also allow other
            // comparisons such as less than or not equal.
            if (op != EqualsOperator)
            {
                throw new NotSupportedException("Only the equals operator (18) is supported.");
            }
            return new exprNode { evaluate = row => SameValue(left.evaluate(row), right.evaluate(row)) };
        }

        private static bool SameValue(object left, object right)
        {
            if (left is Enum || right is Enum || left is int || right is int)
            {
                return Convert.ToInt64(left) == Convert.ToInt64(right);
            }
            return EqualHelper.Equal(left, right);
        }

        public static void Where(exprNode condition, Common record) => record.SetFilter(row => (bool)condition.evaluate(row));

        public static string strfmt(string format, object[] args)
        {
            string result = format;
            for (int i = args.Length; i >= 1; i--)
            {
                result = result.Replace("%" + i, CastHelper.ObjectToString(args[i - 1]));
            }
            return result;
        }

        /// <summary>The leading integer of the text; 0 when there is none.</summary>
        public static int str2int(string text)
        {
            string trimmed = (text ?? "").Trim();
            int length = trimmed.StartsWith("-") ? 1 : 0;
            while (length < trimmed.Length && char.IsDigit(trimmed[length]))
            {
                length++;
            }
            return int.TryParse(trimmed.Substring(0, length), out int value) ? value : 0;
        }

        public static decimal Round(decimal value, decimal unit) => Math.Round(value / unit, MidpointRounding.AwayFromZero) * unit;

        public static int EnumSymbol2EnumValue(string enumName, string symbol) => Convert.ToInt32(Enum.Parse(EnumRegistry.Find(enumName), symbol));
    }

    /// <summary>Enums of the loaded assemblies, found by name and given stable ids.</summary>
    public static class EnumRegistry
    {
        private static readonly List<Type> enumTypes = new List<Type>();

        public static Type Find(string enumName) => AppDomain.CurrentDomain.GetAssemblies()
            .Where(a => !a.IsDynamic)
            .SelectMany(a => { try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
            .FirstOrDefault(t => t.IsEnum && t.Name == enumName);

        /// <summary>
        /// Ids are handed out as 1, 2 and so on, in the order enum names are first asked for in
        /// this process, and an unknown name gives 0; the runtime instead takes enum ids from the
        /// application's metadata.
        /// </summary>
        public static int Id(string enumName)
        {
            lock (enumTypes)
            {
                Type type = Find(enumName);
                if (type == null)
                {
                    return 0;
                }
                if (!enumTypes.Contains(type))
                {
                    enumTypes.Add(type);
                }
                return enumTypes.IndexOf(type) + 1;
            }
        }

        public static Type ById(int id)
        {
            lock (enumTypes)
            {
                return id >= 1 && id <= enumTypes.Count ? enumTypes[id - 1] : null;
            }
        }
    }
}

namespace Microsoft.Dynamics.Ax.Xpp.AxShared
{
    /// <summary>An X++ date: a day without a time.</summary>
    public struct Date
    {
        private readonly DateTime day;

        public Date(DateTime value) { day = value.Date; }

        public Date AddDays(int days) => new Date(day.AddDays(days));

        public static implicit operator DateTime(Date date) => date.day;

        public static implicit operator Date(DateTime value) => new Date(value);

        public override string ToString() => day.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
    }
}
