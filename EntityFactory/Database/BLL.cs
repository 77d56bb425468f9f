/*
 * Runs SQL Server catalog queries through the inherited ExecuteQuery and maps the rows into lists
 * of model items: databases, stored procedure parameters, stored procedure bodies, and tables and
 * views. When built from a FactoryConnectionString, the class listens to its OnChanged event and
 * copies the rebuilt connection string into ConnectionString, so later queries follow a server or
 * database switch.
 */
using EntityFactory.Models;
using PaddedwallDAL;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace EntityFactory.Database
{
    public class BLL : DAL
    {
        /// <summary>
        /// With a plain string there is no change event to follow, so EFConnString stays null,
        /// CanChangeConnString is false and DatabaseName is parsed from the string.
        /// </summary>
        public BLL(string connstr) : base(connstr) 
        {
            EFConnString = null;
        }

        /// <summary>
        /// Detaches the handler only when the other constructor attached one.
        /// </summary>
        ~BLL()
        {
            if (EFConnString != null)
            { EFConnString.OnChanged -= EFConnString_OnChanged; }
        }

        public FactoryConnectionString EFConnString { get; set; }

        public bool CanChangeConnString
        { 
            get { return EFConnString != null;  }
        }

        /// <summary>
        /// The cast selects the base constructor that takes a PWConnectionString, and
        /// ConnectionString is then copied from the factory object.
        /// </summary>
        public BLL(FactoryConnectionString connStr) 
            : base((PWConnectionString)connStr)
        {
            EFConnString = connStr;
            EFConnString.OnChanged += EFConnString_OnChanged;
            ConnectionString = EFConnString.ConnectionString;
        }

        /// <summary>
        /// Ignores the event details and re-reads the whole string, so a change to any item is
        /// handled the same way.
        /// </summary>
        private void EFConnString_OnChanged(object sender, ConnStringArgs e)
        {
            ConnectionString = EFConnString.ConnectionString;
        }

        /// <summary>
        /// Uses the factory object's database when there is one, otherwise the Initial Catalog key,
        /// e.g. "Server=s;Initial Catalog=Sales" gives "Sales".
        /// </summary>
        private string DatabaseName
        {
            get { return EFConnString?.DatabaseName ?? new SqlConnectionStringBuilder(ConnectionString).InitialCatalog; }
        }

        /// <summary>
        /// Doubles each closing bracket so the name can sit inside [ ] in a USE statement, e.g.
        /// "a]b" becomes "a]]b"; null stays null.
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            return name == null ? null : name.Replace("]", "]]");
        }

        public List<DbNameItem> GetDBNames()
        {
            // Database ids 1 to 4 are the system databases master, tempdb, model and msdb, so only
            // user databases are listed.
            string query = "SELECT UPPER([name]) AS DbName"
                   + @" FROM sys.databases"
                   + @" WHERE database_id > 4"
                   + @" ORDER BY UPPER([Name]);";
            var result = ExecuteQuery<DbNameItem>(query);
            return result;
        }

        public List<ParameterItem> GetParameterItems()
        {
            // The LEFT JOIN and the 'N/A' filter drop procedures that have no parameters, leaving
            // one row per parameter.
            string query = @"SELECT SCHEMA_ID AS SchemaID"
                    + @"	,SCHEMA_NAME(SCHEMA_ID) AS SchemaName"
                    + @"	,so.object_id As ProcObjectID"
                    + @"	,COALESCE(p.Parameter_ID,0) AS ParameterID"
                    + @"	,COALESCE(p.[Name],'N/A') AS ParameterName"
                    + @"	,COALESCE(TYPE_NAME(p.User_Type_ID),'') AS ParameterType"
                    + @"	,COALESCE(p.max_length,0) AS ParameterLength"
                    + @"	,CAST(COALESCE(p.is_output,0) AS BIT) AS IsOutputParameter"
                    + @"	,CAST(COALESCE(p.has_default_value,0) AS BIT) AS HasDefaultValue"
                    + @"	,p.default_value AS DefaultValue" 
                    + @" FROM sys.objects AS so"
                    + @" LEFT JOIN sys.parameters AS p ON p.object_id=so.object_id"
                    + @" WHERE so.object_id IN (SELECT object_id FROM sys.objects WHERE [type]='P')"
                    + @" AND COALESCE(p.[Name],'N/A') != 'N/A'"
                    + @" ORDER BY so.object_id;";
            var result = ExecuteQuery<ParameterItem>(query);
            return result;
        }

        public List<StoredProcItem> GetStoredProcItems()
        {
            string query = @"USE [{0}];"
                         + @"SELECT a.object_id AS ItemID"
                         + @"     ,b.schema_id AS SchemaID"
                         + @"	 ,c.[name] AS SchemaName"
                         + @"	 ,b.[name] AS ItemName"
                         + @"	 ,a.[definition] AS ProcBody"
                         + @" FROM  sys.sql_modules AS a"
                         + @" JOIN sys.objects AS b ON b.Object_ID = a.Object_ID AND b.[type]='P'"
                         + @" join sys.schemas as c on c.schema_id = b.schema_id"
                         + @" WHERE a.object_id IN (SELECT a.object_id FROM sys.objects WHERE [type]='P')"
                         + @" ORDER BY c.[Name], b.[Name];";
            // The name is escaped because it is spliced into the SQL text, not passed as a
            // parameter.
            query = string.Format(query, QuoteIdentifier(DatabaseName));
            // For exactly "master" (case-sensitive) no query runs and null is returned.
            var result = (DatabaseName == "master") ? null : ExecuteQuery<StoredProcItem>(query);
            return result;
        }

        public List<TableViewItem> GetTableViewItems()
        {
            string query = @"USE [{0}];"
                         + @" SELECT b.schema_id AS SchemaID"
                         + @"       ,a.TABLE_SCHEMA AS SchemaName"
                         + @"	    ,a.Table_Name AS ItemName"
                         + @"       ,CASE WHEN a.Table_Type = 'BASE TABLE' THEN 'TABLE' ELSE a.Table_Type END AS ItemType "
                         + @"   FROM INFORMATION_SCHEMA.TABLES as a"
                         + @"   JOIN sys.schemas AS b ON b.name = a.table_schema"
                         + @"  WHERE TABLE_TYPE IN ('BASE TABLE', 'VIEW') AND TABLE_CATALOG = @dbName"
                         + @"  ORDER BY a.TABLE_SCHEMA, a.Table_Name;";
            query = string.Format(query, QuoteIdentifier(DatabaseName));
            // The name is used twice: inside USE, and as @dbName to filter TABLE_CATALOG.
            SqlParameter[] parameters = { new SqlParameter("@dbName", DatabaseName) };
            var result = ExecuteQuery<TableViewItem>(query, parameters);
            return result;
        }

        public DataTable ExecuteQueryToDataTable(string query, params SqlParameter[] parameters)
        {
            // Rejects an empty string as well as null, both with ArgumentNullException.
            if (string.IsNullOrEmpty(query)) { throw new System.ArgumentNullException("query"); }
            DataTable table = GetData(query, parameters, CommandType.Text);
            return table;
        }

        public DataTable ExecuteStoredProcToDataTable(string storedProc, params SqlParameter[] parameters)
        {
            if (string.IsNullOrEmpty(storedProc)) { throw new System.ArgumentNullException("storedProc"); }
            DataTable table = GetData(storedProc, parameters, CommandType.StoredProcedure);
            return table;
        }
    }
}
