// Plain stand-in for the finance runtime's table records: Common over an in-memory table store.
// Records keep their fields by field id; selects walk the stored rows through a filter.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Dynamics.AX.DataAccess.Kernel;

namespace Microsoft.Dynamics.Ax.Xpp
{
    /// <summary>Table, field and index ids by name, and the rows of each table.</summary>
    public static class TableStore
    {
        private static readonly Dictionary<string, int> tableIds = new Dictionary<string, int>();
        private static readonly Dictionary<(int, string), int> fieldIds = new Dictionary<(int, string), int>();
        private static readonly Dictionary<int, string> fieldNames = new Dictionary<int, string>();
        private static readonly Dictionary<int, List<Dictionary<int, object>>> rows = new Dictionary<int, List<Dictionary<int, object>>>();

        public static int TableId(string name)
        {
            lock (tableIds)
            {
                if (!tableIds.TryGetValue(name, out int id))
                {
                    id = 50000 + tableIds.Count;
                    tableIds[name] = id;
                }
                return id;
            }
        }

        public static int FieldId(int tableId, string name)
        {
            lock (tableIds)
            {
                if (!fieldIds.TryGetValue((tableId, name), out int id))
                {
                    id = fieldIds.Count + 1;
                    fieldIds[(tableId, name)] = id;
                    fieldNames[id] = name;
                }
                return id;
            }
        }

        public static string FieldName(int fieldId)
        {
            lock (tableIds)
            {
                return fieldNames.TryGetValue(fieldId, out string name) ? name : null;
            }
        }

        public static List<Dictionary<int, object>> Rows(int tableId)
        {
            lock (rows)
            {
                if (!rows.TryGetValue(tableId, out List<Dictionary<int, object>> list))
                {
                    list = new List<Dictionary<int, object>>();
                    rows[tableId] = list;
                }
                return list;
            }
        }
    }

    public class Common
    {
        private readonly int tableId;
        private Dictionary<int, object> fields = new Dictionary<int, object>();
        private Dictionary<int, object> origFields = new Dictionary<int, object>();
        private Func<Common, bool> filter;
        private Queue<Dictionary<int, object>> pending;
        private bool firstOnly;

        public Common() { }

        public Common(int tableNum) { tableId = tableNum; }

        public Common(ICursor cursor) { }

        public virtual Common makeRecord() => new Common(tableId);

        public virtual int __tablehandle() => tableId;

        /// <summary>The stored value of a field, or its type's empty value when never set.</summary>
        public object Field(int fieldId)
        {
            if (fields.TryGetValue(fieldId, out object value))
            {
                return value;
            }
            Type type = GetType().GetProperty(TableStore.FieldName(fieldId) ?? "")?.PropertyType;
            return type == null || type == typeof(string) ? "" : Activator.CreateInstance(type);
        }

        public void FieldSet(object value, int fieldId) => fields[fieldId] = value;

        public object GetDebuggerDisplay(string fieldName) => Field(TableStore.FieldId(__tablehandle(), fieldName));

        public void SetNullableFieldValue(string fieldName, object value) => FieldSet(value, TableStore.FieldId(__tablehandle(), fieldName));

        public Common GetMapTable() => this;

        public void SetNullCursor() => fields = new Dictionary<int, object>();

        public Common orig()
        {
            Common record = makeRecord();
            record.fields = new Dictionary<int, object>(origFields);
            return record;
        }

        public Common data()
        {
            Common record = makeRecord();
            record.fields = new Dictionary<int, object>(fields);
            return record;
        }

        public Common data(Common other)
        {
            fields = new Dictionary<int, object>(other.fields);
            return this;
        }

        /// <summary>
        /// The argument is ignored and nothing is marked in this stub, whereas in X++
        /// selectForUpdate(true) marks the record so that a later update or delete of it is
        /// allowed.
        /// </summary>
        public void selectForUpdate(bool forUpdate) { }

        /// <summary>Base table check before a write: the record must belong to a table.</summary>
        public virtual bool validateWrite() => __tablehandle() != 0;

        /// <summary>
        /// This stub only appends a copy of the fields to the table's rows and keeps them as the
        /// original values; it assigns no RecId and checks no unique index, unlike the X++ insert,
        /// which sets RecId and fails on a duplicate key.
        /// </summary>
        public void insert()
        {
            TableStore.Rows(__tablehandle()).Add(new Dictionary<int, object>(fields));
            origFields = new Dictionary<int, object>(fields);
        }

        /// <summary>Removes every row of the table (X++ delete_from).</summary>
        public void delete_from() => TableStore.Rows(__tablehandle()).Clear();

        // A select: Search/Find start it, Where sets its filter, NextRec/EndFind fetch.
        public void Search(int tableNum) => StartSelect(false);

        public void Find(int tableNum) => StartSelect(false);

        public void FirstOnly() => firstOnly = true;

        private void StartSelect(bool onlyFirst)
        {
            filter = null;
            pending = null;
            firstOnly = onlyFirst;
        }

        internal void SetFilter(Func<Common, bool> condition) => filter = condition;

        public bool NextRec()
        {
            if (pending == null)
            {
                Common probe = makeRecord();
                IEnumerable<Dictionary<int, object>> matches = TableStore.Rows(__tablehandle()).ToList()
                    .Where(row => { probe.fields = row; return filter == null || filter(probe); });
                pending = new Queue<Dictionary<int, object>>(firstOnly ? matches.Take(1) : matches);
            }
            if (pending.Count == 0)
            {
                SetNullCursor();
                return false;
            }
            fields = new Dictionary<int, object>(pending.Dequeue());
            origFields = new Dictionary<int, object>(fields);
            return true;
        }

        public void EndFind() => NextRec();
    }
}
