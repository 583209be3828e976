// Stand-in for the MvvmCross community SQLite plugin: its connection, factory and mapping attributes, handed on to sqlite-net-pcl.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Globalization;
using System.Reflection;
using Cirrious.CrossCore.Plugins;
using SQLite;

namespace Cirrious.MvvmCross.Community.Plugins.Sqlite
{
    // sqlite-net's own connection contract, plus Dispose.
    public interface ISQLiteConnection : SQLite.ISQLiteConnection, IDisposable
    {
    }

    public interface ISQLiteConnectionFactory
    {
        ISQLiteConnection Create(string address);
    }

    public class MvxSQLiteConnectionFactory : ISQLiteConnectionFactory
    {
        public ISQLiteConnection Create(string address)
        {
            // The address is opened as the database path exactly as given, with no folder put in
            // front of it.
            return new SQLiteConnection(address);
        }
    }

    public class TableAttribute : SQLite.TableAttribute
    {
        public TableAttribute(string name) : base(name) { }
    }

    public class IgnoreAttribute : SQLite.IgnoreAttribute { }
    public class UniqueAttribute : SQLite.UniqueAttribute { }

    // sqlite-net knows these three by their exact type only; SQLiteConnection maps them itself.
    public class PrimaryKeyAttribute : SQLite.PrimaryKeyAttribute { }
    public class AutoIncrementAttribute : SQLite.AutoIncrementAttribute { }

    public class ColumnAttribute : SQLite.ColumnAttribute
    {
        public ColumnAttribute(string name) : base(name) { }
    }

    // Dates are stored as text, as the plugin's sqlite-net did. Before a type is first used, its mapping is built
    // with this plugin's attributes applied: [PrimaryKey]/[AutoIncrement] on the Id property (the only key
    // property the entities have) and [Column] names. Like the plugin's sqlite-net, it maps every writable
    // property, also one whose setter isn't public (sqlite-net-pcl leaves those out).
    public class SQLiteConnection : SQLite.SQLiteConnection, ISQLiteConnection
    {
        private readonly HashSet<Type> _mapped = new HashSet<Type>();

        public SQLiteConnection(string databasePath)
            : base(databasePath, false)
        {
        }

        private void Map(Type type)
        {
            // Each type is mapped once per connection. Later calls for the same type return at
            // once.
            lock (_mapped)
                if (!_mapped.Add(type))
                    return;

            var flags = CreateFlags.None;
            var id = type.GetProperties().FirstOrDefault(p => string.Equals(p.Name, "Id", StringComparison.OrdinalIgnoreCase));
            // Example: an Id marked [PrimaryKey] and [AutoIncrement] gives ImplicitPK | AutoIncPK,
            // so sqlite-net takes Id as an auto-incrementing key. With only [PrimaryKey], Id is a
            // plain key.
            if (id != null && Attribute.IsDefined(id, typeof(PrimaryKeyAttribute), true))
                flags |= CreateFlags.ImplicitPK | (Attribute.IsDefined(id, typeof(AutoIncrementAttribute), true) ? CreateFlags.AutoIncPK : CreateFlags.None);

            var mapping = base.GetMapping(type, flags);
            // Properties with a non-public setter that are neither ignored nor already mapped
            // become extra columns. They are wrapped so that sqlite-net treats them as writable.
            var columns = mapping.Columns.Concat(type.GetProperties()
                .Where(p => p.CanWrite && p.GetSetMethod() == null && !Attribute.IsDefined(p, typeof(SQLite.IgnoreAttribute), true) && mapping.FindColumnWithPropertyName(p.Name) == null)
                .Select(p => new TableMapping.Column(new WritableProperty(p), flags))).ToArray();
            if (columns.Length > mapping.Columns.Length)
            {
                // The mapping's private fields are replaced through reflection so that inserts
                // include the extra columns. Auto-increment columns stay out of the plain insert
                // list.
                Action<string, object> set = (name, value) => typeof(TableMapping).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(mapping, value);
                set("<Columns>k__BackingField", columns);
                set("_insertColumns", columns.Where(c => !c.IsAutoInc).ToArray());
                set("_insertOrReplaceColumns", columns);
            }
            var nameProperty = typeof(TableMapping.Column).GetProperty("Name");
            // Runs after the column list is final, so extra columns get their [Column] names too.
            foreach (var column in mapping.Columns)
            {
                var attribute = column.PropertyInfo == null ? null : (ColumnAttribute)Attribute.GetCustomAttribute(column.PropertyInfo, typeof(ColumnAttribute), true);
                if (attribute != null)
                    nameProperty.SetValue(column, attribute.Name);
            }
        }

        TableMapping SQLite.ISQLiteConnection.GetMapping(Type type, CreateFlags createFlags) { Map(type); return GetMapping(type, createFlags); }
        TableMapping SQLite.ISQLiteConnection.GetMapping<T>(CreateFlags createFlags) { Map(typeof(T)); return GetMapping<T>(createFlags); }
        CreateTableResult SQLite.ISQLiteConnection.CreateTable(Type ty, CreateFlags createFlags) { Map(ty); return CreateTable(ty, createFlags); }
        CreateTableResult SQLite.ISQLiteConnection.CreateTable<T>(CreateFlags createFlags) { Map(typeof(T)); return CreateTable<T>(createFlags); }
        TableQuery<T> SQLite.ISQLiteConnection.Table<T>() { Map(typeof(T)); return Table<T>(); }
        List<T> SQLite.ISQLiteConnection.Query<T>(string query, params object[] args) { Map(typeof(T)); return Query<T>(query, args); }
        T SQLite.ISQLiteConnection.Get<T>(object pk) { Map(typeof(T)); return Get<T>(pk); }
        T SQLite.ISQLiteConnection.Get<T>(Expression<Func<T, bool>> predicate) { Map(typeof(T)); return Get<T>(predicate); }
        T SQLite.ISQLiteConnection.Find<T>(object pk) { Map(typeof(T)); return Find<T>(pk); }
        int SQLite.ISQLiteConnection.Insert(object obj) { Map(obj.GetType()); return Insert(obj); }
        int SQLite.ISQLiteConnection.Insert(object obj, Type objType) { Map(objType); return Insert(obj, objType); }
        int SQLite.ISQLiteConnection.Insert(object obj, string extra) { Map(obj.GetType()); return Insert(obj, extra); }
        int SQLite.ISQLiteConnection.Insert(object obj, string extra, Type objType) { Map(objType); return Insert(obj, extra, objType); }
        int SQLite.ISQLiteConnection.InsertOrReplace(object obj) { Map(obj.GetType()); return InsertOrReplace(obj); }
        int SQLite.ISQLiteConnection.InsertOrReplace(object obj, Type objType) { Map(objType); return InsertOrReplace(obj, objType); }
        int SQLite.ISQLiteConnection.Update(object obj) { Map(obj.GetType()); return Update(obj); }
        int SQLite.ISQLiteConnection.Update(object obj, Type objType) { Map(objType); return Update(obj, objType); }
        int SQLite.ISQLiteConnection.Delete(object objectToDelete) { Map(objectToDelete.GetType()); return Delete(objectToDelete); }
        int SQLite.ISQLiteConnection.Delete<T>(object primaryKey) { Map(typeof(T)); return Delete<T>(primaryKey); }
        int SQLite.ISQLiteConnection.DeleteAll<T>() { Map(typeof(T)); return DeleteAll<T>(); }
    }

    // A property with a non-public setter, shown to sqlite-net as writable.
    internal sealed class WritableProperty : PropertyInfo
    {
        private readonly PropertyInfo _property;
        public WritableProperty(PropertyInfo p) { _property = p; }
        public override string Name => _property.Name;
        public override Type PropertyType => _property.PropertyType;
        public override Type DeclaringType => _property.DeclaringType;
        public override Type ReflectedType => _property.ReflectedType;
        public override PropertyAttributes Attributes => _property.Attributes;
        public override bool CanRead => true;
        public override bool CanWrite => true;
        public override MethodInfo[] GetAccessors(bool nonPublic) => _property.GetAccessors(true);
        public override MethodInfo GetGetMethod(bool nonPublic) => _property.GetGetMethod(true);
        public override MethodInfo GetSetMethod(bool nonPublic) => _property.GetSetMethod(true);
        public override ParameterInfo[] GetIndexParameters() => _property.GetIndexParameters();
        public override object GetValue(object obj, BindingFlags f, Binder b, object[] i, CultureInfo c) => _property.GetValue(obj, f, b, i, c);
        public override void SetValue(object obj, object v, BindingFlags f, Binder b, object[] i, CultureInfo c) => _property.SetValue(obj, v, f, b, i, c);
        public override object[] GetCustomAttributes(bool inherit) => _property.GetCustomAttributes(inherit);
        public override object[] GetCustomAttributes(Type t, bool inherit) => _property.GetCustomAttributes(t, inherit);
        public override bool IsDefined(Type t, bool inherit) => _property.IsDefined(t, inherit);
        public override IList<CustomAttributeData> GetCustomAttributesData() => _property.GetCustomAttributesData();
    }

    public sealed class PluginLoader : MvxPluginLoader<PluginLoader>
    {
        protected override void Load()
        {
            RegisterUnlessPresent<ISQLiteConnectionFactory>(() => new MvxSQLiteConnectionFactory());
        }
    }
}
