// Stand-in for LINQ to SQL over SQL CE (System.Data.Linq): each database is one plain XML file, one
// element a row, named after its table, one attribute a column. "appdata:/" is the folder that
// PHONE_APPDATA names (by default the program's folder), "isostore:/" the one that PHONE_ISOSTORE
// names (by default a folder under the user's local application data). A context reads each table
// once; SubmitChanges writes its inserts, deletes and changed rows and replaces the file whole.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Xml.Linq;
using System.Data.Linq.Mapping;

namespace System.Data.Linq
{
    public class DataContext : IDisposable
    {
        private readonly List<ITable> _tables = new List<ITable>();

        private readonly string _file;

        public DataContext(string connectionString)
        {
            string source = connectionString.Split(';').Select(part => part.Split('='))
                .First(pair => pair[0].Trim() == "Data Source")[1].Trim();
            string folder = source.StartsWith("appdata:/")
                ? Environment.GetEnvironmentVariable("PHONE_APPDATA") ?? AppContext.BaseDirectory
                : Environment.GetEnvironmentVariable("PHONE_ISOSTORE") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "isostore");
            _file = Path.Combine(folder, source.Substring(source.IndexOf(":/") + 2));

            foreach (FieldInfo field in GetType().GetFields())
            {
                if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(Table<>))
                {
                    ITable table = (ITable)Activator.CreateInstance(field.FieldType, true);
                    table.Context = this;
                    _tables.Add(table);
                    field.SetValue(this, table);
                }
            }
        }

        public bool DatabaseExists()
        {
            return File.Exists(_file);
        }

        /// <summary>
        /// Writes an empty Database element, overwriting any existing file, and creates no tables.
        /// LINQ to SQL's CreateDatabase builds the tables and fails when the database already
        /// exists.
        /// </summary>
        public void CreateDatabase()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_file));
            Write(new XElement("Database"));
        }

        public void DeleteDatabase()
        {
            File.Delete(_file);
        }

        public void SubmitChanges()
        {
            XElement database = Read();
            foreach (ITable table in _tables)
                table.Submit(database);
            Write(database);
        }

        public void Dispose()
        {
        }

        internal XElement Read()
        {
            return File.Exists(_file) ? XElement.Parse(File.ReadAllText(_file)) : new XElement("Database");
        }

        // Written beside the file, then moved over it, so readers see the old file or the new one.
        private void Write(XElement database)
        {
            File.WriteAllText(_file + ".new", database.ToString());
            File.Move(_file + ".new", _file, true);
        }
    }

    internal interface ITable
    {
        DataContext Context { set; }
        void Submit(XElement database);
    }

    public sealed class Table<TEntity> : IQueryable<TEntity>, ITable where TEntity : class, new()
    {
        private static readonly PropertyInfo[] Columns = typeof(TEntity).GetProperties().Where(p => p.IsDefined(typeof(ColumnAttribute))).ToArray();
        private static readonly PropertyInfo[] Keys = Columns.Where(p => p.GetCustomAttribute<ColumnAttribute>().IsPrimaryKey).ToArray();
        private static readonly string Name = typeof(TEntity).GetCustomAttribute<TableAttribute>()?.Name ?? typeof(TEntity).Name;

        private DataContext _context;
        private List<TEntity> _rows;
        // The column values of each row as read or last written, to find the changed rows.
        private readonly Dictionary<TEntity, string[]> _originals = new Dictionary<TEntity, string[]>(ReferenceEqualityComparer.Instance);
        private readonly List<TEntity> _inserts = new List<TEntity>();
        private readonly List<TEntity> _deletes = new List<TEntity>();

        private Table()
        {
        }

        DataContext ITable.Context
        {
            set { _context = value; }
        }

        private List<TEntity> Rows
        {
            get
            {
                if (_rows == null)
                {
                    _rows = new List<TEntity>();
                    foreach (XElement element in _context.Read().Elements(Name))
                    {
                        TEntity row = new TEntity();
                        foreach (PropertyInfo column in Columns)
                        {
                            string value = (string)element.Attribute(column.Name);
                            if (value != null)
                                column.SetValue(row, Parse(value, column.PropertyType));
                        }
                        Track(row);
                    }
                }
                return _rows;
            }
        }

        public Type ElementType
        {
            get { return typeof(TEntity); }
        }

        public Expression Expression
        {
            get { return Expression.Constant(Rows.AsQueryable()); }
        }

        public IQueryProvider Provider
        {
            get { return SqlQueryProvider.Instance; }
        }

        public IEnumerator<TEntity> GetEnumerator()
        {
            return Rows.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void InsertOnSubmit(TEntity entity)
        {
            _inserts.Add(entity);
        }

        public void Attach(TEntity entity)
        {
            Rows.Remove(entity);
            Track(entity);
        }

        public void DeleteOnSubmit(TEntity entity)
        {
            _deletes.Add(entity);
        }

        void ITable.Submit(XElement database)
        {
            // This stub does write a table with no primary key, such as StepViewModel's: inserts
            // are added and changes are skipped. A delete removes the first row of that table,
            // because Keys.All over no keys is true. LINQ to SQL refuses inserts, deletes and
            // changes on such a table.
            if (_rows == null && _inserts.Count == 0 && _deletes.Count == 0)
                return;

            foreach (TEntity row in Rows)
            {
                string[] values = Values(row);
                if (Keys.Length > 0 && !values.SequenceEqual(_originals[row]))
                {
                    XElement element = Find(database, _originals[row]);
                    // A changed row that is no longer in the file is dropped without notice. LINQ
                    // to SQL throws ChangeConflictException when an update finds no row.
                    if (element != null)
                        element.ReplaceWith(ToElement(values));
                }
            }
            foreach (TEntity row in _deletes)
            {
                XElement element = Find(database, Values(row));
                if (element != null)
                    element.Remove();
                Rows.Remove(row);
                _originals.Remove(row);
            }
            // The next free number is the file's highest id plus one. Deleting the highest row
            // therefore hands its number out again, which a SQL CE identity column does not do.
            foreach (TEntity row in _inserts)
            {
                // A generated key gets the next free number.
                foreach (PropertyInfo key in Keys.Where(k => k.GetCustomAttribute<ColumnAttribute>().IsDbGenerated))
                    key.SetValue(row, database.Elements(Name).Select(e => (int)e.Attribute(key.Name)).DefaultIfEmpty(0).Max() + 1);
                // Added even when a row with the same key already exists. SQL CE rejects such an
                // insert as a primary key violation.
                database.Add(ToElement(Values(row)));
                Track(row);
            }
            foreach (TEntity row in Rows)
                _originals[row] = Values(row);
            _inserts.Clear();
            _deletes.Clear();
        }

        private void Track(TEntity row)
        {
            _rows.Add(row);
            _originals[row] = Values(row);
        }

        private XElement Find(XElement database, string[] values)
        {
            return database.Elements(Name).FirstOrDefault(element =>
                Keys.All(key => (string)element.Attribute(key.Name) == values[Array.IndexOf(Columns, key)]));
        }

        private XElement ToElement(string[] values)
        {
            // A null becomes an empty attribute, and DbType and CanBeNull are never checked. SQL
            // CE rejects a null in a NOT NULL column.
            return new XElement(Name, Columns.Select((column, i) => new XAttribute(column.Name, values[i] ?? "")));
        }

        private static string[] Values(TEntity row)
        {
            return Columns.Select(column => Format(column.GetValue(row))).ToArray();
        }

        private static string Format(object value)
        {
            return value is DateTime ? ((DateTime)value).ToString("o") : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static object Parse(string value, Type type)
        {
            return type == typeof(DateTime)
                ? DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind)
                : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }

    // Runs the queries in memory, as LINQ to objects, except that a.Equals(b) compares as the SQL
    // engine would: b is first converted to a's type, so an int column equals the string "3".
    internal sealed class SqlQueryProvider : ExpressionVisitor, IQueryProvider
    {
        internal static readonly SqlQueryProvider Instance = new SqlQueryProvider();

        public IQueryable CreateQuery(Expression expression)
        {
            throw new NotSupportedException();
        }

        public IQueryable<TElement> CreateQuery<TElement>(Expression expression)
        {
            return new Query<TElement>(expression);
        }

        public object Execute(Expression expression)
        {
            throw new NotSupportedException();
        }

        public TResult Execute<TResult>(Expression expression)
        {
            expression = Visit(expression);
            return ((IQueryProvider)new EnumerableQuery<TResult>(expression)).Execute<TResult>(expression);
        }

        protected override Expression VisitMethodCall(MethodCallExpression node)
        {
            if (node.Method.Name == "Equals" && node.Object != null && node.Arguments.Count == 1)
            {
                return Expression.Call(typeof(SqlQueryProvider).GetMethod("SqlEquals", BindingFlags.Static | BindingFlags.NonPublic),
                    Expression.Convert(Visit(node.Object), typeof(object)), Expression.Convert(Visit(node.Arguments[0]), typeof(object)));
            }
            return base.VisitMethodCall(node);
        }

        private static bool SqlEquals(object column, object value)
        {
            if (column == null || value == null)
                return column == value;
            try
            {
                // String comparisons in queries are case-sensitive here. SQL CE's default
                // collation compares case-insensitively.
                return column.Equals(Convert.ChangeType(value, column.GetType(), CultureInfo.InvariantCulture));
            }
            catch (FormatException)
            {
                return false;
            }
        }

        private sealed class Query<T> : IOrderedQueryable<T>
        {
            public Query(Expression expression)
            {
                Expression = expression;
            }

            public Type ElementType
            {
                get { return typeof(T); }
            }

            public Expression Expression { get; private set; }

            public IQueryProvider Provider
            {
                get { return Instance; }
            }

            public IEnumerator<T> GetEnumerator()
            {
                return new EnumerableQuery<T>(Instance.Visit(Expression)).AsEnumerable().GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
    }
}

namespace System.Data.Linq.Mapping
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TableAttribute : Attribute
    {
        public string Name { get; set; }
    }

    public enum AutoSync { Default, Always, Never, OnInsert, OnUpdate }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class ColumnAttribute : Attribute
    {
        public string DbType { get; set; }
        public bool CanBeNull { get; set; }
        public bool IsPrimaryKey { get; set; }
        public bool IsDbGenerated { get; set; }
        public AutoSync AutoSync { get; set; }
    }
}
