// Plain stand-in for the finance runtime's form runtime: a form run reads its form's definition
// ("<form>.form.xml" beside the program: data sources and design controls), builds its data
// sources over the table store, and lets the form add controls to its design.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Dynamics.Ax.Xpp;

namespace Dynamics.AX.Application
{
    public class xArgs
    {
        private string formName = "";

        public string name() => formName;

        public string name(string value) => formName = value;

        public object @object() => null;
    }

    public class Args : xArgs
    {
    }

    public class FormBuildControl
    {
        private string controlName;

        public FormBuildControl(string type, string name)
        {
            Type = type;
            controlName = name;
        }

        public string Type { get; }

        public List<FormBuildControl> Controls { get; } = new List<FormBuildControl>();

        public string name() => controlName;

        public string name(string value) => controlName = value;

        /// <summary>Adds a control of the type inside this one, after the given control or last.</summary>
        public FormBuildControl addControlEx(string type, string name, FormBuildControl after, bool autoDeclaration)
        {
            FormBuildControl control = type == "QuickFilterControl" ? new QuickFilterControlBuild(name) : new FormBuildControl(type, name);
            Controls.Insert(after == null ? Controls.Count : Controls.IndexOf(after) + 1, control);
            return control;
        }

        public FormBuildControl Find(string name) =>
            controlName == name ? this : Controls.Select(c => c.Find(name)).FirstOrDefault(c => c != null);
    }

    public class QuickFilterControlBuild : FormBuildControl
    {
        public QuickFilterControlBuild(string name) : base("QuickFilterControl", name) { }
    }

    public class FormBuildDesign : FormBuildControl
    {
        public FormBuildDesign() : base("Design", "Design") { }

        public object control(string name) => Find(name);
    }

    public class FormBuildDataSource
    {
        public FormBuildDataSource(string name, string table)
        {
            Name = name;
            Table = table;
        }

        public string Name { get; }

        public string Table { get; }
    }

    /// <summary>A form's definition: its data sources and its design.</summary>
    public class Form
    {
        private readonly FormBuildDesign formDesign = new FormBuildDesign();
        private readonly List<FormBuildDataSource> dataSources = new List<FormBuildDataSource>();

        public static Form Load(string formName)
        {
            Form form = new Form();
            XElement root = XElement.Load(Path.Combine(AppContext.BaseDirectory, formName + ".form.xml"));
            foreach (XElement source in root.Elements("DataSource"))
            {
                form.dataSources.Add(new FormBuildDataSource((string)source.Attribute("Name"), (string)source.Attribute("Table")));
            }
            foreach (XElement control in root.Element("Design")?.Elements() ?? Enumerable.Empty<XElement>())
            {
                form.formDesign.Controls.Add(new FormBuildControl(control.Name.LocalName, (string)control.Attribute("Name")));
            }
            return form;
        }

        public FormBuildDesign design() => formDesign;

        public FormBuildDataSource dataSource(string name) => dataSources.FirstOrDefault(d => d.Name == name);

        public IEnumerable<FormBuildDataSource> DataSources => dataSources;
    }

    public class Query
    {
        public Query(Type recordType) { RecordType = recordType; }

        public Type RecordType { get; }
    }

    /// <summary>Walks the rows of the query's table.</summary>
    public class QueryRun
    {
        private readonly Common record;

        public QueryRun(Query query)
        {
            record = (Common)Activator.CreateInstance(query.RecordType);
            record.Search(record.__tablehandle());
        }

        public bool next() => record.NextRec();

        /// <summary>
        /// Ignores tableId and returns the one record it walks, unlike the runtime's QueryRun.get,
        /// which returns the buffer of the table named by the id.
        /// </summary>
        public Common get(int tableId) => record;
    }

    public class FormObjectSet
    {
        protected readonly Type recordType;

        public FormObjectSet(Type recordType) { this.recordType = recordType; }

        /// <summary>The current record: the table's first row.</summary>
        public Common cursor()
        {
            Common record = (Common)Activator.CreateInstance(recordType);
            record.Search(record.__tablehandle());
            record.NextRec();
            return record;
        }
    }

    public class FormDataSource : FormObjectSet
    {
        public FormDataSource(Type recordType) : base(recordType) { }

        public Query query() => new Query(recordType);

        public QueryRun queryRun() => new QueryRun(query());
    }

    public static class FormExtensionDataMethodResolver
    {
        public static Action<xFormRun> CreateFunctionForRegisteringExtensionDataMethodsUsedByFormExtensions(string formName) => _ => { };
    }

    public class xFormRun : XppObjectBase
    {
        private Form formDefinition;
        private readonly Dictionary<string, FormDataSource> dataSources = new Dictionary<string, FormDataSource>();

        public virtual void @new(xArgs args) => formDefinition = Form.Load(args.name());

        public Form form() => formDefinition;

        public FormObjectSet dataSource(string name) => dataSources.TryGetValue(name, out FormDataSource source) ? source : null;

        public virtual int handle() => 0;

        public virtual int kernelhandle() => 0;

        public virtual void __InitMember() { }

        public virtual void __InitDataMethods() { }

        /// <summary>Opens the data sources over their tables, then lets the form bind its members.</summary>
        public virtual void init()
        {
            foreach (FormBuildDataSource source in formDefinition.DataSources)
            {
                Type recordType = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => !a.IsDynamic)
                    .SelectMany(a => a.GetExportedTypes())
                    .First(t => t.Name == source.Table && t.IsSubclassOf(typeof(Common)));
                dataSources[source.Name] = new FormDataSource(recordType);
            }
            __InitMember();
            __InitDataMethods();
        }

        protected void RegisterXppILImplementation(string name) { }
    }

    public class FormRun : xFormRun
    {
    }
}
