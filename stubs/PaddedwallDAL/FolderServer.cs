/*
 * Stand-in for SQL Server, which can't run here. The connection string's Data Source names a
 * folder, and each <Database>.json in it is one database; master always exists and holds nothing.
 * Names match without regard to case. It answers what EntityFactory sends: a leading USE [db];,
 * BLL's four catalog queries, SET NOEXEC ON (the statement's form only), SELECT … FROM an object
 * (that result's columns and no rows) and stored procedures (the result of the last SELECT … FROM in
 * the body).
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace PaddedwallDAL
{
    internal class FolderServer
    {
        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline;
        private const string Name = @"\[[^\]]*\]|[\w@#$]+";
        private static readonly Regex SelectForm = new Regex(
            @"^SELECT\s+(?:DISTINCT\s+)?(?:TOP\s*\([^)]*\)\s*)?(?<list>.+?)\s+FROM\s+(?<obj>(?:" + Name + @")(?:\s*\.\s*(?:" + Name + @")){0,2})(?:[\s;(].*)?$", Options);
        private static readonly Regex ColumnForm = new Regex(
            @"^(?:(?:" + Name + @")\s*\.\s*)?(?<name>" + Name + @"|\*)(?:\s+(?:AS\s+)?(?<alias>" + Name + @"))?$", Options);

        private readonly string folder;
        private string database;

        public FolderServer(string connectionString)
        {
            // Only Data Source and Initial Catalog are read; user ID, password and authentication
            // mode are ignored, so any login opens a database here, whereas SQL Server rejects a
            // login it doesn't accept.
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString);
            folder = builder.DataSource;
            database = builder.InitialCatalog;
        }

        /// <summary>
        /// Opens the server and the connection's database, or throws why not.
        /// </summary>
        public void Open()
        {
            OpenServer();
            if (Load(database) == null)
            {
                throw new DataException($"Cannot open database \"{database}\" requested by the login. The login failed.");
            }
        }

        public DataTable Execute(string sql, SqlParameter[] parameters, CommandType commandType)
        {
            OpenServer();
            string text = sql.Trim();
            if (commandType == CommandType.StoredProcedure)
            {
                return ExecuteProc(text, parameters);
            }

            Match use = Regex.Match(text, @"^USE\s+(" + Name + @")\s*;", Options);
            if (use.Success)
            {
                database = Unquote(use.Groups[1].Value);
                Database(database);
                text = text.Substring(use.Length).Trim();
            }

            // Catalog queries are recognized by a name anywhere in the text, and the query's own
            // columns, filters and ordering are ignored; SQL Server evaluates the query as
            // written.
            if (text.IndexOf("sys.databases", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return Databases(text.IndexOf("UPPER(", StringComparison.OrdinalIgnoreCase) >= 0);
            }
            if (text.IndexOf("sys.parameters", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return Parameters(Database(database));
            }
            if (text.IndexOf("sys.sql_modules", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return Procs(Database(database));
            }
            if (text.IndexOf("INFORMATION_SCHEMA.TABLES", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                SqlParameter dbName = parameters.FirstOrDefault(p => Same(p.ParameterName, "@dbName"));
                return Tables(Database(database), dbName == null || Same(Convert.ToString(dbName.Value), database));
            }

            Match noexec = Regex.Match(text, @"^SET\s+NOEXEC\s+ON\s*;", Options);
            if (noexec.Success)
            {
                Parse(text.Substring(noexec.Length).Trim());
                return new DataTable();
            }
            return Select(text);
        }

        #region statements

        private DataTable ExecuteProc(string name, SqlParameter[] parameters)
        {
            string[] parts = Parts(name);
            string schema = parts.Length > 1 ? parts[parts.Length - 2] : "dbo";
            ProcDef proc = Database(database).Procs.FirstOrDefault(p => Same(p.Schema, schema) && Same(p.Name, parts.Last()));
            if (proc == null)
            {
                throw new DataException($"Could not find stored procedure '{name}'.");
            }

            // Parameters the procedure doesn't declare go unchecked here, while SQL Server rejects
            // a name that is not a parameter of the procedure.
            foreach (ParamDef param in proc.Parameters.Where(p => !p.HasDefault && !p.IsOutput))
            {
                if (!parameters.Any(p => Same(p.ParameterName.TrimStart('@'), param.Name.TrimStart('@')) && p.Value != null))
                {
                    throw new DataException($"Procedure or function '{proc.Name}' expects parameter '{param.Name}', which was not supplied.");
                }
            }

            // No other statement of the body runs, and output parameters keep the Value they were
            // passed, unlike SQL Server, which sets them.
            Match last = Regex.Matches(proc.Body ?? string.Empty, @"\bSELECT\b(?=.*?\bFROM\b)", Options).LastOrDefault();
            return last == null ? new DataTable() : Select(proc.Body.Substring(last.Index));
        }

        private DataTable Select(string text)
        {
            Match select = Parse(text);
            string[] parts = Parts(select.Groups["obj"].Value);
            string objectName = string.Join(".", parts);
            DatabaseFile db = Database(parts.Length == 3 ? parts[0] : database);
            string schema = parts.Length > 1 ? parts[parts.Length - 2] : "dbo";
            // Whatever follows the first object name, such as JOIN or WHERE, is ignored, so a
            // column taken from a joined table fails as an invalid column name here, though SQL
            // Server would return it.
            TableDef table = db.Tables.FirstOrDefault(t => Same(t.Schema, schema) && Same(t.Name, parts.Last()));
            if (table == null)
            {
                throw new DataException($"Invalid object name '{objectName}'.");
            }

            DataTable result = new DataTable(table.Name);
            List<ColumnDef> selected = new List<ColumnDef>();
            foreach (string item in SplitList(select.Groups["list"].Value))
            {
                Match column = ColumnForm.Match(item);
                string name = Unquote(column.Groups["name"].Value);
                IEnumerable<ColumnDef> columns = name == "*"
                    ? table.Columns
                    : new[] { table.Columns.FirstOrDefault(c => Same(c.Name, name)) ?? throw new DataException($"Invalid column name '{name}'.") };
                foreach (ColumnDef def in columns)
                {
                    string columnName = column.Groups["alias"].Success ? Unquote(column.Groups["alias"].Value) : def.Name;
                    result.Columns.Add(NewColumn(def, columnName));
                    selected.Add(def);
                }
            }

            List<ColumnDef> keys = table.Columns.Where(c => c.Key).ToList();
            if (keys.Count > 0 && keys.All(selected.Contains))
            {
                result.PrimaryKey = keys.Select(k => result.Columns[selected.IndexOf(k)]).ToArray();
            }
            return result;
        }

        /// <summary>
        /// Checks the form of a SELECT and its column list, or fails as SQL Server does.
        /// </summary>
        private static Match Parse(string text)
        {
            // A SELECT without FROM, such as SELECT 1, fails here as a syntax error, though SQL
            // Server runs it.
            Match select = SelectForm.Match(text);
            if (!select.Success)
            {
                throw SyntaxError(Regex.Match(text, @"^\S*").Value);
            }
            // Only plain column names pass, qualified or aliased or *, so an expression such as
            // COUNT(*) or a+b is reported as a syntax error, which SQL Server would accept.
            string bad = SplitList(select.Groups["list"].Value).FirstOrDefault(item => !ColumnForm.IsMatch(item));
            if (bad != null)
            {
                throw SyntaxError(bad);
            }
            return select;
        }

        #endregion statements

        #region catalog

        private DataTable Databases(bool upper)
        {
            DataTable result = NewTable("DbName");
            IEnumerable<string> names = Directory.GetFiles(folder, "*.json")
                .Select(Path.GetFileNameWithoutExtension)
                .Where(name => !Same(name, "master"))
                .OrderBy(name => name.ToUpperInvariant(), StringComparer.Ordinal);
            foreach (string name in names)
            {
                result.Rows.Add(upper ? name.ToUpperInvariant() : name);
            }
            return result;
        }

        private static DataTable Parameters(DatabaseFile db)
        {
            DataTable result = NewTable("SchemaID:int", "SchemaName", "ProcObjectID:int", "ParameterID:int", "ParameterName", "ParameterType",
                "ParameterLength:int", "IsOutputParameter:bool", "HasDefaultValue:bool", "DefaultValue:object");
            foreach (ProcDef proc in db.Procs)
            {
                for (int i = 0; i < proc.Parameters.Count; i++)
                {
                    ParamDef param = proc.Parameters[i];
                    object defaultValue = param.Default == null || param.Default.Value.ValueKind == JsonValueKind.Null
                        ? DBNull.Value : (object)param.Default.Value.ToString();
                    result.Rows.Add(db.SchemaID(proc.Schema), proc.Schema, db.ObjectID(proc), i + 1, param.Name, param.Type,
                        param.Length, param.IsOutput, param.HasDefault, defaultValue);
                }
            }
            return result;
        }

        private static DataTable Procs(DatabaseFile db)
        {
            DataTable result = NewTable("ItemID:int", "SchemaID:int", "SchemaName", "ItemName", "ProcBody");
            foreach (ProcDef proc in db.Procs.OrderBy(p => p.Schema, StringComparer.OrdinalIgnoreCase).ThenBy(p => p.Name, StringComparer.OrdinalIgnoreCase))
            {
                result.Rows.Add(db.ObjectID(proc), db.SchemaID(proc.Schema), proc.Schema, proc.Name, proc.Body);
            }
            return result;
        }

        private static DataTable Tables(DatabaseFile db, bool catalogMatches)
        {
            DataTable result = NewTable("SchemaID:int", "SchemaName", "ItemName", "ItemType");
            foreach (TableDef table in db.Tables.Where(t => catalogMatches).OrderBy(t => t.Schema, StringComparer.OrdinalIgnoreCase).ThenBy(t => t.Name, StringComparer.OrdinalIgnoreCase))
            {
                result.Rows.Add(db.SchemaID(table.Schema), table.Schema, table.Name, table.Type);
            }
            return result;
        }

        #endregion catalog

        #region helpers

        private void OpenServer()
        {
            if (!Directory.Exists(folder))
            {
                throw new DataException($"A network-related or instance-specific error occurred while establishing a connection to SQL Server. The server '{folder}' was not found or was not accessible.");
            }
        }

        private DatabaseFile Load(string name)
        {
            if (Same(name, "master"))
            {
                return new DatabaseFile();
            }
            string file = Directory.GetFiles(folder, "*.json").FirstOrDefault(f => Same(Path.GetFileNameWithoutExtension(f), name));
            return file == null ? null
                : JsonSerializer.Deserialize<DatabaseFile>(File.ReadAllText(file), new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
        }

        private DatabaseFile Database(string name)
        {
            return Load(name) ?? throw new DataException($"Database '{name}' does not exist. Make sure that the name is entered correctly.");
        }

        private static DataColumn NewColumn(ColumnDef def, string columnName)
        {
            DataColumn column = new DataColumn(columnName, ClrType(def.Type))
            {
                AllowDBNull = def.Nullable,
                AutoIncrement = def.Identity,
                ReadOnly = def.Identity
            };
            if (column.DataType == typeof(string) && def.Length > 0)
            {
                column.MaxLength = def.Length;
            }
            return column;
        }

        private static Type ClrType(string sqlType)
        {
            switch ((sqlType ?? string.Empty).ToLowerInvariant())
            {
                case "bigint": return typeof(long);
                case "int": return typeof(int);
                case "smallint": return typeof(short);
                case "tinyint": return typeof(byte);
                case "bit": return typeof(bool);
                case "decimal": case "numeric": case "money": case "smallmoney": return typeof(decimal);
                case "float": return typeof(double);
                case "real": return typeof(float);
                case "date": case "datetime": case "datetime2": case "smalldatetime": return typeof(DateTime);
                case "datetimeoffset": return typeof(DateTimeOffset);
                case "time": return typeof(TimeSpan);
                case "uniqueidentifier": return typeof(Guid);
                case "binary": case "varbinary": case "image": case "timestamp": case "rowversion": return typeof(byte[]);
                case "char": case "nchar": case "varchar": case "nvarchar": case "text": case "ntext": case "xml": return typeof(string);
                default: return typeof(object);
            }
        }

        /// <summary>
        /// A table of the named columns, each "Name" (a string) or "Name:int", "Name:bool", "Name:object".
        /// </summary>
        private static DataTable NewTable(params string[] columns)
        {
            DataTable table = new DataTable();
            foreach (string column in columns)
            {
                string[] parts = column.Split(':');
                Type type = parts.Length == 1 ? typeof(string) : parts[1] == "int" ? typeof(int) : parts[1] == "bool" ? typeof(bool) : typeof(object);
                table.Columns.Add(parts[0], type);
            }
            return table;
        }

        private static IEnumerable<string> SplitList(string list)
        {
            return list.Split(',').Select(item => item.Trim());
        }

        private static string[] Parts(string name)
        {
            return Regex.Matches(name, Name).Select(m => Unquote(m.Value)).ToArray();
        }

        private static string Unquote(string name)
        {
            return name.StartsWith("[") && name.EndsWith("]") ? name.Substring(1, name.Length - 2).Replace("]]", "]") : name;
        }

        private static bool Same(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        private static DataException SyntaxError(string near)
        {
            return new DataException($"Incorrect syntax near '{near}'.");
        }

        #endregion helpers
    }

    #region database files

    internal class DatabaseFile
    {
        public List<TableDef> Tables { get; set; } = new List<TableDef>();
        public List<ProcDef> Procs { get; set; } = new List<ProcDef>();

        /// <summary>
        /// Schemas are numbered from 1 in the order the file first names them, tables before procedures.
        /// </summary>
        public int SchemaID(string schema)
        {
            List<string> schemas = Tables.Select(t => t.Schema).Concat(Procs.Select(p => p.Schema))
                .Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            return schemas.FindIndex(s => string.Equals(s, schema, StringComparison.OrdinalIgnoreCase)) + 1;
        }

        /// <summary>
        /// Objects are numbered from 1 in the order the file gives them, tables before procedures.
        /// </summary>
        public int ObjectID(ProcDef proc)
        {
            return Tables.Count + Procs.IndexOf(proc) + 1;
        }
    }

    internal class TableDef
    {
        public string Schema { get; set; } = "dbo";
        public string Name { get; set; }
        public string Type { get; set; } = "TABLE";
        public List<ColumnDef> Columns { get; set; } = new List<ColumnDef>();
    }

    internal class ColumnDef
    {
        public string Name { get; set; }
        public string Type { get; set; }
        public int Length { get; set; }
        public bool Identity { get; set; }
        public bool Key { get; set; }
        public bool Nullable { get; set; } = true;
    }

    internal class ProcDef
    {
        public string Schema { get; set; } = "dbo";
        public string Name { get; set; }
        public string Body { get; set; }
        public List<ParamDef> Parameters { get; set; } = new List<ParamDef>();
    }

    internal class ParamDef
    {
        public string Name { get; set; }
        public string Type { get; set; }
        public int Length { get; set; }
        public bool IsOutput { get; set; }
        public bool HasDefault { get; set; }
        public JsonElement? Default { get; set; }
    }

    #endregion database files
}
