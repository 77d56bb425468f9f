namespace EntityFactory {
  using System;
  using System.Data;
  using System.IO;
  using System.Text.RegularExpressions;
  using System.Windows.Media;

  /// <summary>Brushes, paths and SQL type helpers shared by the pages, windows and view models</summary>
  public static class EFGlobals {
    public static SolidColorBrush BrushRed => Brushes.Red;
    public static SolidColorBrush BrushGreen => Brushes.Green;
    public static SolidColorBrush BrushYellow => Brushes.Yellow;
    public static SolidColorBrush BrushBlack => Brushes.Black;
    public static SolidColorBrush BrushWhite => Brushes.White;
    public static SolidColorBrush BrushTransparent => Brushes.Transparent;

    /// <summary>The folder where the query page loads and saves .sql files</summary>
    public static string SqlQueryPath {
      get {
        string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EntityFactory", "Queries");
        Directory.CreateDirectory(path);
        return path;
      }
    }

    /// <summary>The .NET type for a SQL type name; typeof(object) for a name it doesn't know</summary>
    public static Type ConvertFromDBType(string sqlTypeName) {
      switch ($"{sqlTypeName}".ToUpper()) {
        case "BIGINT": return typeof(long);
        case "INT": return typeof(int);
        case "SMALLINT": return typeof(short);
        case "TINYINT": return typeof(byte);
        case "BIT": return typeof(bool);
        case "DECIMAL": case "NUMERIC": case "MONEY": case "SMALLMONEY": return typeof(decimal);
        case "FLOAT": return typeof(double);
        case "REAL": return typeof(float);
        case "DATE": case "DATETIME": case "DATETIME2": case "SMALLDATETIME": return typeof(DateTime);
        case "DATETIMEOFFSET": return typeof(DateTimeOffset);
        case "TIME": return typeof(TimeSpan);
        case "UNIQUEIDENTIFIER": return typeof(Guid);
        case "CHAR": case "NCHAR": case "VARCHAR": case "NVARCHAR": case "TEXT": case "NTEXT": case "XML": return typeof(string);
        case "BINARY": case "VARBINARY": case "IMAGE": case "TIMESTAMP": case "ROWVERSION": return typeof(byte[]);
        default: return typeof(object);
      }
    }

    /// <summary>The SqlDbType for a SQL type name; (SqlDbType)fallback for a name it doesn't know</summary>
    public static SqlDbType ConvertToDBType(string sqlTypeName, int fallback) {
      switch ($"{sqlTypeName}".ToUpper()) {
        case "NUMERIC": return SqlDbType.Decimal;
        case "ROWVERSION": return SqlDbType.Timestamp;
        case "SQL_VARIANT": return SqlDbType.Variant;
      }
      return Enum.TryParse(sqlTypeName, true, out SqlDbType type) ? type : (SqlDbType)fallback;
    }

    /// <summary>
    /// True when the text holds a SELECT and none of drop, delete, alter, insert, update, attach or detach
    /// as a whole word. For a stored procedure's body the header, its name and parameters up to the first AS,
    /// is not examined.
    /// </summary>
    public static bool ContainsAcceptableSQL(string sql, bool isProcBody) {
      const RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.Singleline;
      if (isProcBody) {
        Match header = Regex.Match(sql, @"^.*?\bAS\b", options);
        sql = header.Success ? sql.Substring(header.Length) : sql;
      }

      return Regex.IsMatch(sql, @"\bSELECT\b", options)
        && !Regex.IsMatch(sql, @"\b(DROP|DELETE|ALTER|INSERT|UPDATE|ATTACH|DETACH)\b", options);
    }
  }
}
