// Stand-in for SQLite.Net (PCL) (not served here): maps a class to its table, and .NET values to
// SQLite values and back.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SQLite.Net.Attributes;
using SQLitePCL;

namespace SQLite.Net
{
    /// <summary>
    /// The table of a class is named after the class. Its columns are the public instance
    /// properties that have a setter and no [Ignore]; a base class property comes once, in its most
    /// derived form.
    /// </summary>
    internal sealed class TableMapping
    {
        private static readonly ConcurrentDictionary<Type, TableMapping> Mappings = new ConcurrentDictionary<Type, TableMapping>();

        private readonly Dictionary<string, Column> byName;

        private TableMapping(Type type)
        {
            // A [Table] attribute is not read here. SQLite.Net names the table from it when
            // present.
            TableName = type.Name;

            var hierarchy = new Stack<Type>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                hierarchy.Push(t);

            var properties = new List<PropertyInfo>();
            var positions = new Dictionary<string, int>();
            foreach (var t in hierarchy)
            {
                foreach (var p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    if (positions.TryGetValue(p.Name, out int position))
                        properties[position] = p;
                    else
                    {
                        positions[p.Name] = properties.Count;
                        properties.Add(p);
                    }
                }
            }

            Columns = properties
                .Where(p => p.GetMethod != null && p.GetMethod.IsPublic && p.SetMethod != null && p.GetIndexParameters().Length == 0
                            && !Attribute.IsDefined(p, typeof(IgnoreAttribute), true))
                .Select(p => new Column(p))
                .ToArray();
            PK = Columns.FirstOrDefault(c => c.IsPK);
            byName = new Dictionary<string, Column>(StringComparer.OrdinalIgnoreCase);
            foreach (var c in Columns)
                byName[c.Name] = c;
        }

        public static TableMapping Get(Type type) => Mappings.GetOrAdd(type, t => new TableMapping(t));

        public string TableName { get; }

        public Column[] Columns { get; }

        public Column PK { get; }

        public Column FindColumn(string name) => name != null && byName.TryGetValue(name, out Column c) ? c : null;

        public static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";

        internal sealed class Column
        {
            private readonly PropertyInfo property;

            public Column(PropertyInfo property)
            {
                this.property = property;
                Name = property.GetCustomAttribute<ColumnAttribute>(true)?.Name ?? property.Name;
                IsPK = Attribute.IsDefined(property, typeof(PrimaryKeyAttribute), true);
                IsIndexed = Attribute.IsDefined(property, typeof(IndexedAttribute), true);
                StoreType = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                SqlType = SqlTypeOf(StoreType, property);
            }

            public string Name { get; }

            public bool IsPK { get; }

            public bool IsIndexed { get; }

            /// <summary>
            /// The property type without Nullable.
            /// </summary>
            public Type StoreType { get; }

            public string SqlType { get; }

            /// <summary>
            /// Only the primary key gets constraints here. [AutoIncrement], [NotNull] and [Unique]
            /// are not declared, unlike in SQLite.Net.
            /// </summary>
            public string Declaration => Quote(Name) + " " + SqlType + (IsPK ? " primary key not null" : "");

            public object GetValue(object obj) => property.GetValue(obj);

            /// <summary>
            /// A NULL read leaves a non-nullable value type property as the constructor set it.
            /// </summary>
            public void SetValue(object obj, object value)
            {
                if (value != null || !property.PropertyType.IsValueType || Nullable.GetUnderlyingType(property.PropertyType) != null)
                    property.SetValue(obj, value);
            }

            private static string SqlTypeOf(Type type, PropertyInfo property)
            {
                if (type == typeof(string)) return "varchar";
                if (type == typeof(Guid)) return "varchar(36)";
                if (type == typeof(bool) || type == typeof(int) || type == typeof(long) || type.IsEnum) return "integer";
                if (type == typeof(double) || type == typeof(float) || type == typeof(decimal)) return "float";
                if (type == typeof(DateTime) || type == typeof(TimeSpan)) return "bigint";
                if (type == typeof(byte[])) return "blob";
                throw new NotSupportedException("Don't know how to store " + property.DeclaringType.Name + "." + property.Name + " of type " + property.PropertyType + "; mark it [Ignore]");
            }
        }

        /// <summary>
        /// Guids go in as their text (lowercase, with dashes), enums as their number, DateTime and
        /// TimeSpan as ticks, decimals as floats.
        /// </summary>
        public static void Bind(sqlite3_stmt stmt, int index, object value)
        {
            int rc;
            switch (value)
            {
                case null: rc = raw.sqlite3_bind_null(stmt, index); break;
                case string s: rc = raw.sqlite3_bind_text(stmt, index, s); break;
                case Guid g: rc = raw.sqlite3_bind_text(stmt, index, g.ToString()); break;
                case bool b: rc = raw.sqlite3_bind_int(stmt, index, b ? 1 : 0); break;
                case Enum _:
                case int _:
                case long _: rc = raw.sqlite3_bind_int64(stmt, index, Convert.ToInt64(value)); break;
                case double _:
                case float _:
                case decimal _: rc = raw.sqlite3_bind_double(stmt, index, Convert.ToDouble(value)); break;
                case DateTime d: rc = raw.sqlite3_bind_int64(stmt, index, d.Ticks); break;
                case TimeSpan t: rc = raw.sqlite3_bind_int64(stmt, index, t.Ticks); break;
                case byte[] bytes: rc = raw.sqlite3_bind_blob(stmt, index, bytes); break;
                default: throw new NotSupportedException("Cannot pass a " + value.GetType() + " to SQLite");
            }
            if (rc != raw.SQLITE_OK)
                throw new SQLiteException("Cannot bind parameter " + index + ": error " + rc);
        }

        /// <summary>
        /// Reads column index of the current row as type (without Nullable); NULL reads as null.
        /// DateTime comes back with an unspecified kind.
        /// </summary>
        public static object Read(sqlite3_stmt stmt, int index, Type type)
        {
            if (raw.sqlite3_column_type(stmt, index) == raw.SQLITE_NULL) return null;
            if (type == typeof(string)) return raw.sqlite3_column_text(stmt, index).utf8_to_string();
            if (type == typeof(Guid)) return Guid.Parse(raw.sqlite3_column_text(stmt, index).utf8_to_string());
            // Any nonzero value reads as true here. SQLite.Net takes only 1 as true.
            if (type == typeof(bool)) return raw.sqlite3_column_int64(stmt, index) != 0;
            if (type.IsEnum) return Enum.ToObject(type, raw.sqlite3_column_int64(stmt, index));
            if (type == typeof(int)) return raw.sqlite3_column_int(stmt, index);
            if (type == typeof(long)) return raw.sqlite3_column_int64(stmt, index);
            if (type == typeof(double)) return raw.sqlite3_column_double(stmt, index);
            if (type == typeof(float)) return (float)raw.sqlite3_column_double(stmt, index);
            if (type == typeof(decimal)) return Convert.ToDecimal(raw.sqlite3_column_double(stmt, index));
            if (type == typeof(DateTime)) return new DateTime(raw.sqlite3_column_int64(stmt, index));
            if (type == typeof(TimeSpan)) return new TimeSpan(raw.sqlite3_column_int64(stmt, index));
            if (type == typeof(byte[])) return raw.sqlite3_column_blob(stmt, index).ToArray();
            throw new NotSupportedException("Cannot read a " + type + " from SQLite");
        }
    }
}
