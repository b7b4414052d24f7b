using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using SQLite;
using UnityEngine;

namespace GALMEZA.Game.DataBase
{
    /// <summary>
    /// An SQLite database file with a cache of its tables, one live list per record type. Reads,
    /// adds and removals work on the cache; Write stores a whole table. The balance database keeps
    /// its items as (Id, PropertyName, Value) rows, which are built into Weapon, Food, ... when
    /// UltimateData is asked for as the table.
    /// </summary>
    public class UltimateDataService
    {
        private const string SHIPPED_EXT = ".txt";

        private readonly string _folder;
        private string _dbFileName;
        private SQLiteConnection _connection;
        private readonly Dictionary<Type, IList> _tables = new Dictionary<Type, IList>();

        /// <summary>
        /// The database of that name in the data folder.
        /// </summary>
        public UltimateDataService(string dbFileName) : this(Application.persistentDataPath + Path.DirectorySeparatorChar, dbFileName)
        {
        }

        public UltimateDataService(string folder, string dbFileName)
        {
            _folder = folder;
            CreateConnection(dbFileName);
        }

        /// <summary>
        /// Opens the database of that name (null: the last one). A database that is not there yet
        /// is made, from the rows of its shipped text form in the streaming assets when there is one.
        /// </summary>
        public void CreateConnection(string dbFileName)
        {
            _dbFileName = dbFileName ?? _dbFileName;
            string path = _folder + _dbFileName;
            string shipped = Path.Combine(Application.streamingAssetsPath, Path.GetFileNameWithoutExtension(_dbFileName) + SHIPPED_EXT);
            bool load = !File.Exists(path) && File.Exists(shipped);
            _connection = new SQLiteConnection(path);
            _tables.Clear();
            if (load)
            {
                LoadShipped(shipped);
            }
            Debug.Log("[UltimateDataService] -> Open " + _dbFileName);
        }

        public void CloseConnection()
        {
            _connection.Close();
            _tables.Clear();
        }

        /// <summary>
        /// The shipped text form: a line "[Table]", a line of its column names, then one line per
        /// row, fields separated by tabs; lines starting with '#' are comments.
        /// </summary>
        private void LoadShipped(string file)
        {
            string table = null, insert = null;
            string[] columns = null;
            _connection.RunInTransaction(() =>
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    if (line.Trim().Length == 0 || line.StartsWith("#"))
                        continue;
                    if (line.StartsWith("["))
                    {
                        table = Quote(line.Trim('[', ']', ' '));
                        columns = null;
                    }
                    else if (columns == null)
                    {
                        columns = line.Split('\t');
                        string names = string.Join(", ", columns.Select(Quote));
                        _connection.Execute($"CREATE TABLE {table} ({names})");
                        insert = $"INSERT INTO {table} ({names}) VALUES ({string.Join(", ", columns.Select(c => "?"))})";
                    }
                    else
                    {
                        _connection.Execute(insert, line.Split('\t').Cast<object>().ToArray());
                    }
                }
            });
            Debug.Log("[UltimateDataService] -> Loaded " + Path.GetFileName(file));
        }

        #region [Tables]

        private static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// A record type's own table: the name its Table attribute gives it, or its type name when
        /// that attribute is only inherited (ChestRecord keeps apart from InventoryRecord).
        /// </summary>
        private string TableName(TableMapping map)
        {
            return map.MappedType.IsDefined(typeof(SQLite.TableAttribute), false) ? map.TableName : map.MappedType.Name;
        }

        /// <summary>
        /// The live list of a table's records, read once and then kept; the table is made if missing.
        /// </summary>
        public List<T> GetCachedTableOrCreate<T>()
        {
            if (_tables.TryGetValue(typeof(T), out IList cached))
                return (List<T>)cached;

            var map = _connection.GetMapping(typeof(T));
            string table = Quote(TableName(map));
            _connection.Execute($"CREATE TABLE IF NOT EXISTS {table} ({string.Join(", ", map.Columns.Select(c => Quote(c.Name) + " " + Orm.SqlType(c, true, true)))})");

            // Read field by field, so struct records are filled too.
            var list = new List<T>();
            var statement = SQLite3.Prepare2(_connection.Handle, "SELECT * FROM " + table);
            try
            {
                while (SQLite3.Step(statement) == SQLite3.Result.Row)
                {
                    object record = Activator.CreateInstance(typeof(T));
                    for (int i = 0; i < SQLite3.ColumnCount(statement); i++)
                    {
                        var column = map.FindColumn(SQLite3.ColumnName16(statement, i));
                        if (column != null && SQLite3.ColumnType(statement, i) != SQLite3.ColType.Null)
                            column.SetValue(record, ToValue(SQLite3.ColumnString(statement, i), column.ColumnType));
                    }
                    list.Add((T)record);
                }
            }
            finally
            {
                SQLite3.Finalize(statement);
            }
            _tables[typeof(T)] = list;
            return list;
        }

        /// <summary>
        /// Stores the list as the whole table of its type, which the cache then holds.
        /// </summary>
        public void Write<T>(List<T> records)
        {
            GetCachedTableOrCreate<T>();
            var map = _connection.GetMapping(typeof(T));
            string table = Quote(TableName(map));
            string insert = $"INSERT INTO {table} ({string.Join(", ", map.Columns.Select(c => Quote(c.Name)))}) VALUES ({string.Join(", ", map.Columns.Select(c => "?"))})";
            _connection.RunInTransaction(() =>
            {
                _connection.Execute("DELETE FROM " + table);
                foreach (var record in records)
                    _connection.Execute(insert, map.Columns.Select(c => c.GetValue(record)).ToArray());
            });
            _tables[typeof(T)] = records;
        }

        public void Rewrite<T>(IEnumerable<T> records)
        {
            Write(records.ToList());
        }

        #endregion

        #region [Queries]

        /// <summary>
        /// The records of T: built from the item rows when TTable is UltimateData, else T's own table.
        /// </summary>
        public IEnumerable<T> GetTable<T, TTable>()
        {
            if (typeof(TTable) == typeof(UltimateData) && typeof(T) != typeof(UltimateData))
                return Items<T>();
            return GetCachedTableOrCreate<T>();
        }

        /// <summary>
        /// The matching records, or null when none match.
        /// </summary>
        public T[] GetRecords<T, TTable>(Expression<Func<T, bool>> predicate)
        {
            T[] records = GetTable<T, TTable>().Where(predicate.Compile()).ToArray();
            return records.Length == 0 ? null : records;
        }

        public T GetRecord<T, TTable>(Expression<Func<T, bool>> predicate)
        {
            return GetTable<T, TTable>().FirstOrDefault(predicate.Compile());
        }

        public T GetRecord<T>(Expression<Func<T, bool>> predicate)
        {
            return GetRecord<T, T>(predicate);
        }

        /// <summary>
        /// One T per item id, each property set from the row of its name.
        /// </summary>
        private IEnumerable<T> Items<T>()
        {
            foreach (var item in GetCachedTableOrCreate<UltimateData>().GroupBy(x => x.Id))
            {
                object record = Activator.CreateInstance(typeof(T));
                typeof(T).GetProperty("Id")?.SetValue(record, item.Key);
                foreach (var data in item)
                {
                    var property = typeof(T).GetProperty(data.PropertyName);
                    if (property != null && property.CanWrite && data.Value != null)
                        property.SetValue(record, ToValue(data.Value, property.PropertyType));
                }
                yield return (T)record;
            }
        }

        /// <summary>
        /// A stored text as the value of a field: numbers with a decimal comma or dot, enums by name
        /// or number, flags as 1/0 or true/false, times as ticks.
        /// </summary>
        private static object ToValue(string text, Type type)
        {
            if (type == typeof(string))
                return text;
            if (type.IsEnum)
                return Enum.Parse(type, text, true);
            if (type == typeof(bool))
                return text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase);
            if (type == typeof(DateTime))
                return new DateTime(long.Parse(text, CultureInfo.InvariantCulture));
            return Convert.ChangeType(text.Replace(',', '.'), type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The tier of an item, the digit after its type in the id: 13200001 is tier 2 (0: none).
        /// </summary>
        public static int ToItemTir(int id)
        {
            return id / 100000 % 10;
        }

        #endregion

        #region [Cache]

        /// <summary>
        /// Merges the record into the first cached one that matches, or adds it.
        /// </summary>
        public void AddRecord<T>(T record, Expression<Func<T, bool>> match, Func<T, T, T> merge)
        {
            var table = GetCachedTableOrCreate<T>();
            int index = table.FindIndex(new Predicate<T>(match.Compile()));
            if (index < 0)
                table.Add(record);
            else
                table[index] = merge(table[index], record);
        }

        public void AddRecords<T>(T[] records, Func<T, T, bool> same, Func<T, T, T> merge)
        {
            foreach (var record in records)
                AddRecord(record, x => same(x, record), merge);
        }

        /// <summary>
        /// Replaces the cached record of the same primary key, or adds it.
        /// </summary>
        public void InsertOrReplaceCache<T>(T record)
        {
            var table = GetCachedTableOrCreate<T>();
            int index = IndexOf(table, record);
            if (index < 0)
                table.Add(record);
            else
                table[index] = record;
        }

        public void RemoveRecord<T>(T record)
        {
            var table = GetCachedTableOrCreate<T>();
            int index = table.IndexOf(record);
            if (index < 0)
                index = IndexOf(table, record);
            if (index >= 0)
                table.RemoveAt(index);
        }

        private int IndexOf<T>(List<T> table, T record)
        {
            var key = _connection.GetMapping(typeof(T)).PK;
            return key == null ? -1 : table.FindIndex(x => Equals(key.GetValue(x), key.GetValue(record)));
        }

        #endregion
    }
}
