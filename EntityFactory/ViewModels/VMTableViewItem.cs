/*
 * Wraps one table or view for code generation. Construction copies the model in and builds a
 * zero-row query. Generate runs that query through Execute to read the column schema, then writes
 * model and viewmodel files named from the configured prefixes and the item name. The model class
 * gets an aligned auto-property per column and, for tables with the CRUD setting on, string
 * properties holding get, insert, update, upsert and delete SQL split into concatenated literals
 * about 80 characters wide. Status flags and file names report each Generate result.
 */
namespace EntityFactory.ViewModels {
  using System.Collections.Generic;
  using System.Linq;
  using System.Text;

  using EntityFactory.Common;
  using EntityFactory.Database;
  using EntityFactory.Models;

  using ObjectExtensions;

  using PaddedwallDAL;

  /// <summary>
  /// The view model for TableViewItem model.
  /// </summary>
  public class VMTableViewItem : VMBaseGenCode {
    #region Public Properties

    /// <summary>Gets or sets the database model</summary>
    public TableViewItem Model { get; set; }

    #endregion

    public VMTableViewItem() {
      this.CommonInit();
    }

    /// <summary>
    /// Model must be set before CommonInit, which reads Model.ItemType to choose table or view;
    /// NormalizeBody runs last so the query uses SchemaAndTable after UpdateFromModel has run.
    /// </summary>
    public VMTableViewItem(TableViewItem model) {
      this.Model = model;
      
      this.CommonInit();
      this.UpdateFromModel<TableViewItem>(model);

      this.Attributes = new VMAttributeItems();
      this.DatabaseSourceObj = this.SchemaAndTable;

      this.NormalizeBody();
    }

    public override string ToString() {
      return this.ItemName;
    }

    /// <summary>
    /// The TABLE comparison is exact, so a null Model or any other ItemType yields View.
    /// </summary>
    protected override void CommonInit() {
      this.ReturnsData = ReturnType.YES;
      this.IsVisible = true;
      this.GenCodeStatus = GenStatus.NONE;
      this.ModelGenerated = false;
      this.ViewmodelGenerated = false;
      this.ModelFileName = string.Empty;
      this.ViewmodelFileName = string.Empty;

      this.DBObjectType = (this.Model != null && this.Model.ItemType == "TABLE") ? DBObjectType.Table : DBObjectType.View;
    }

    /// <summary>
    /// TOP(0) returns no rows but still yields the column list, which is all Execute needs; the
    /// database name prefixes SchemaAndTable.
    /// </summary>
    protected override void NormalizeBody() {
      this.QueryText = string.Format("SELECT TOP(0) * FROM {0}.{1}", EFConnString.DatabaseName, this.SchemaAndTable);

      this.RemoveComments();
      this.DetermineReturn();
    }

    protected override void RemoveComments() {
    }

    protected override void DetermineReturn() {
      this.ReturnsData = ReturnType.YES;
    }

    /// <summary>
    /// Returns true only when a DataTable came back and ReturnedColumns was rebuilt from its
    /// columns. A null table still sets SUCCESS but returns false, so Generate writes nothing; an
    /// exception is kept in ExecuteException with status FAIL.
    /// </summary>
    public override bool Execute() {
      bool ret = false;
      try {
        this.Schema = BLLSingleton.Instance.BLL.ExecuteQueryToDataTable(this.QueryText, null);

        if (this.Schema != null) {
          this.ReturnedColumns = new VMReturnedColumns(this.Schema.Columns);
          ret = true;
        }

        this.GenCodeStatus = GenStatus.SUCCESS;
      }
      catch (System.Exception ex) {
        this.ExecuteException = ex;

        this.GenCodeStatus = GenStatus.FAIL;
      }

      return ret;
    }

    /// <summary>
    /// Builds the model class text: the GotNoClass output, the class line with its base list, one
    /// aligned auto-property per column inside a region, then the CRUD region.
    /// </summary>
    protected override string AddModelDefinition(GeneratorSettings genSettings, string className, string inheritedClasses) {
      this.GeneratedClassName = className;

      StringBuilder code = new StringBuilder();

      code.Append(this.GotNoClass());

      // An explicit inherited list wins; otherwise the ModelInherits setting is used, and if both
      // are empty no base clause is written.
      string inherits = string.IsNullOrEmpty(inheritedClasses) ? AppSettings.ModelInherits : inheritedClasses;

      code.AppendFormat("{0}public partial class {1}", AppGlobals.Tabs(1), className);

      if (!string.IsNullOrEmpty(inherits)) {
        code.AppendFormat(" : {0}", inherits);
      }
      code.AppendLine();
      code.AppendFormat("{0}{{", AppGlobals.Tabs(1)).AppendLine();

      // Alignment width is the longest column name plus one, plus 16. A longest name of CustomerID
      // (10 chars) gives maxCol 11 and format {0}{1,-27}{{ get; set; }}, padding each declaration
      // to 27 characters.
      int maxCol = 0;
      foreach (VMReturnedColumn col in this.ReturnedColumns) {
        maxCol = System.Math.Max(maxCol, col.ColumnName.Length + 1);
      }

      string propFormat = "{0}{1" + ",-" + string.Format("{0}", 16 + maxCol) + "}{{ get; set; }}";

      this.StartRegion(ref code, "model properties", blankLineBefore: true);
      foreach (VMReturnedColumn col in this.ReturnedColumns) {
        if (!string.IsNullOrEmpty(genSettings.ModelAttributes)) {
          // Wrapping and then collapsing doubled brackets accepts attributes typed with or without
          // brackets: Key and [Key] both become [Key].
          string attr = string.Format("[{0}]", genSettings.ModelAttributes);
          attr = attr.Replace("[[", "[").Replace("]]", "]");
          code.AppendFormat("{0}{1}", AppGlobals.Tabs(2), attr).AppendLine();
        }

        code.AppendFormat(propFormat, AppGlobals.Tabs(2), col.AsModelProperty).AppendLine();
      }
      this.EndRegion(ref code, "model properties");

      // The region markers are emitted only when a CRUD or SQL param setting is on;
      // MakeCrudProperties is called either way and applies its own table check.
      if (AppSettings.ModelMakeCRUDProperties || AppSettings.ModelAddSqlParam) {
        this.StartRegion(ref code, "database properties", blankLineBefore: true);
      }

      if (genSettings.CreateSqlParams) {
      }
      this.MakeCrudProperties(ref code);

      if (AppSettings.ModelMakeCRUDProperties || AppSettings.ModelAddSqlParam) {
        this.EndRegion(ref code, "database properties");
      }

      code.AppendFormat("{0}}}", AppGlobals.Tabs(1)).AppendLine();

      return code.ToString();
    }

    protected override string AddMappedSqlParamProperty(string postfix) {
      StringBuilder code = new StringBuilder();

      return code.ToString();
    }

    /// <summary>
    /// Resets results, runs the query, then writes the model and/or viewmodel file according to
    /// genSettings. If Execute fails nothing is written and its status stands; any exception from
    /// generation or saving sets FAIL, leaving flags for unfinished steps false.
    /// </summary>
    public override void Generate(GeneratorSettings genSettings) {
      this.ModelGenerated = false;
      this.ViewmodelGenerated = false;
      this.ModelFileName = string.Empty;
      this.ViewmodelFileName = string.Empty;

      this.GenCodeStatus = GenStatus.NONE;

      // ModelPrefix M and item Order_Line give class MOrderLine and file MOrderLine.cs.
      string className = string.Format("{0}{1}", AppSettings.ModelPrefix, this.ItemName.Replace("_", ""));
      try {
        bool success = Execute();

        if (success) {
          string buffer = string.Empty;
          if (genSettings.GenModelFiles) {
            buffer = this.GenerateModel(
              genSettings,
              AppSettings.ModelNamespace,
              className,
              AppSettings.ModelInherits,
              AppSettings.ModelInheritsNamespace);
            this.ModelFileName = string.Format("{0}.cs", className);
            this.SaveAsFile(AppSettings.LastModelPath, this.ModelFileName, genSettings.OverwriteModelFiles, buffer, false);
            this.ModelGenerated = true;
          }

          if (genSettings.GenViewmodelFiles) {
            buffer = string.Empty;
            // Prefixes the model class name, not the raw item name: VM plus MOrderLine gives
            // VMMOrderLine.
            className = string.Format("{0}{1}", AppSettings.ViewmodelPrefix, className);
            this.ViewmodelFileName = string.Format("{0}.cs", className);

            buffer = this.GenerateViewModel(
              genSettings,
              AppSettings.ViewmodelNamespace,
              className,
              AppSettings.ViewmodelInherits,
              AppSettings.ViewmodelInheritsNamespace);
            this.SaveAsFile(AppSettings.LastViewmodelPath, this.ViewmodelFileName, genSettings.OverwriteViewmodelFiles, buffer, true);
            this.ViewmodelGenerated = true;
          }

          // Receives the last buffer produced: the viewmodel text when viewmodels were generated,
          // otherwise the model text, or empty if neither was.
          this.DetermineCodeGenStatus(buffer);
        }
      }
      catch (System.Exception ex) {
        if (ex != null) {
          this.GenCodeStatus = GenStatus.FAIL;
        }
      }
    }

    /// <summary>
    /// Make CRUD properties: Get, Insert, Update and Delete.
    /// Get, Insert and Delete are String(s) that can be executed directly against a database.
    /// </summary>
    /// <param name="code">The line of code to add the CRUD property to.</param>
    protected override void MakeCrudProperties(ref StringBuilder code) {
      // only add for tables when CRUD properties are selected
      if ((this.DBObjectType == DBObjectType.Table) && AppSettings.ModelMakeCRUDProperties) {
        // Picks the row identifier: the first key column, else the first whose name matches %id%,
        // else the first column; it is left out of the insert and update lists and used in the
        // WHERE clause.
        VMReturnedColumn rc = this.ReturnedColumns.FirstOrDefault(x => x.Model.IsKeyColumn());
        if (rc == null) {
          rc = this.ReturnedColumns.FirstOrDefault(x => x.ColumnName.IsLike("%id%"));
        }
        if (rc == null) {
          rc = this.ReturnedColumns[0];
        }

        StringBuilder bufCRUDGet = new StringBuilder();
        StringBuilder bufCRUDInsert = new StringBuilder();
        StringBuilder bufCRUDUpdate = new StringBuilder();
        StringBuilder bufCRUDUpsert = new StringBuilder();
        StringBuilder bufCRUDDelete = new StringBuilder();

        StringBuilder buffer = new StringBuilder();

        // For columns Id (key) and Name in dbo.T, the SQL built below is SELECT [Id],[Name] FROM
        // [dbo].[T] WITH(NOLOCK); then INSERT INTO [dbo].[T] ( [Name]) VALUES ( @Name); then
        // UPDATE [dbo].[T] SET [Name] = @Name WHERE [Id] = @Id; and DELETE FROM [dbo].[T] WHERE
        // [Id] = @Id;
        bufCRUDGet.AppendFormat(@"SELECT ");
        foreach (VMReturnedColumn rcPop in this.ReturnedColumns) {
          buffer.AppendFormat(@"{0}[{1}]", (buffer.Length == 0) ? @"" : @",", rcPop.ColumnName);
        }

        bufCRUDGet.Append(buffer);
        bufCRUDGet.AppendFormat(@" FROM [{0}].[{1}] WITH(NOLOCK);", this.SchemaName, this.ItemName);

        buffer.Clear();
        bufCRUDInsert.AppendFormat(@"INSERT INTO [{0}].[{1}] (", this.SchemaName, this.ItemName);
        foreach (VMReturnedColumn rcPop in this.ReturnedColumns.Except(new VMReturnedColumn[] { rc })) {
          buffer.AppendFormat(@" {0}[{1}]", (buffer.Length == 0) ? @"" : @",", rcPop.ColumnName);
        }
        bufCRUDInsert.AppendFormat(@"{0}) VALUES (", buffer);
        buffer.Clear();
        foreach (VMReturnedColumn rcPop in this.ReturnedColumns.Except(new VMReturnedColumn[] { rc })) {
          buffer.AppendFormat(@" {0}@{1}", (buffer.Length == 0) ? @"" : @",", rcPop.ColumnName);
        }
        bufCRUDInsert.AppendFormat(@"{0});", buffer);

        buffer.Clear();
        bufCRUDUpdate.AppendFormat(@"UPDATE [{0}].[{1}] SET", this.SchemaName, this.ItemName);
        foreach (VMReturnedColumn rcPop in this.ReturnedColumns.Except(new VMReturnedColumn[] { rc })) {
          buffer.AppendFormat(@" {0}[{1}] = @{1}", (buffer.Length == 0) ? @"" : @",", rcPop.ColumnName);
        }
        bufCRUDUpdate.Append(buffer);
        bufCRUDUpdate.AppendFormat(@" WHERE [{0}] = @{0};", rc.ColumnName);

        buffer.Clear();
        // The upsert runs the update and inserts only when it touched no rows; it copies the SQL
        // now, before MakeCrudProperty replaces the update and insert builders below.
        bufCRUDUpsert.Append(bufCRUDUpdate);
        bufCRUDUpsert.Append(@" IF @@ROWCOUNT = 0 ");
        bufCRUDUpsert.Append(bufCRUDInsert);

        // Delete uses only a true key column, never the %id% or first-column fallback; without one
        // a placeholder text takes its place.
        VMReturnedColumn rcKey = this.ReturnedColumns.FirstOrDefault(x => x.Model.IsKeyColumn());
        if (rcKey != null) {
          bufCRUDDelete.AppendFormat(@"DELETE FROM [{0}].[{1}] WHERE [{2}] = @{2};", this.SchemaName, this.ItemName, rcKey.ColumnName);
        } else {
          bufCRUDDelete.Append("// [Key] property not found - CRUD Delete property was not genereated");
        }

        MakeCrudProperty("Get", ref bufCRUDGet);
        MakeCrudProperty("Delete", ref bufCRUDDelete);
        MakeCrudProperty("Update", ref bufCRUDUpdate);
        MakeCrudProperty("Insert", ref bufCRUDInsert);
        MakeCrudProperty("Upsert", ref bufCRUDUpsert);

        if (AppSettings.ModelSeparateInsertUpdate) {
          code.AppendFormat("{0}{1}{2}{3}", bufCRUDGet, bufCRUDUpdate, bufCRUDInsert, bufCRUDDelete);
        } else {
          code.AppendFormat("{0}{1}{2}", bufCRUDGet, bufCRUDUpsert, bufCRUDDelete);
        }
      }
    }

    /// <summary>
    /// Emits a virtual read-only string property named CRUD plus propName whose getter returns the
    /// wrapped literal. The new text replaces the caller's builder through the ref parameter, so
    /// the caller's later appends emit property source rather than raw SQL.
    /// </summary>
    private void MakeCrudProperty(string propName, ref StringBuilder code) {
      StringBuilder bufBroken = this.BreakAtColumn(80, AppGlobals.Tabs(4), code, propName.IsLike("Upsert"));
      StringBuilder buffer = new StringBuilder();

      buffer.AppendFormat(@"{0}public virtual string CRUD{1}", AppGlobals.Tabs(2), propName).AppendLine();
      buffer.AppendFormat(@"{0}{{", AppGlobals.Tabs(2)).AppendLine();
      buffer.AppendFormat(@"{0}get", AppGlobals.Tabs(3)).AppendLine();
      buffer.AppendFormat(@"{0}{{", AppGlobals.Tabs(3)).AppendLine();
      buffer.AppendFormat(@"{0}return {1};", AppGlobals.Tabs(4), bufBroken).AppendLine();
      buffer.AppendFormat(@"{0}}}", AppGlobals.Tabs(3)).AppendLine();
      buffer.AppendFormat(@"{0}}}", AppGlobals.Tabs(2)).AppendLine().AppendLine();

      code = buffer;
    }

    private StringBuilder BreakAtColumn(int col, string tabs, StringBuilder code, bool isUpsert) {
      StringBuilder ret = new StringBuilder();

      string temp = code.ToString();

      temp = temp.Replace(",", @", ")
        .Replace("\r\n", " ")
        .Replace(";", "; ");

      List<string[]> cmds = new List<string[]>();

      if (isUpsert) {
        string splitOn = @" IF @@ROWCOUNT = 0 ";

        int end = temp.IndexOf(splitOn);

        if (end >= 0) {
          string first = temp.Substring(0, end - 1);
          temp = temp.Substring(end + splitOn.Length);

          cmds.Add(first.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries));
          cmds.Add(splitOn.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries));
          cmds.Add(temp.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries));
        }
      } else {
        cmds.Add(temp.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries));
      }

      List<string> lines = new List<string>();
      string buffer = string.Empty;
      foreach (string[] words in cmds) {
        buffer = string.Empty;

        foreach (string x in words) {
          // A word joins the current line while line length plus word length plus 3 stays within
          // col. With col 80, a 70-character line and an 8-character word give 81, so the line is
          // flushed.
          if ((buffer.Length + x.Length + 3) <= col) {
            buffer = (buffer.Length == 0) ? x : string.Format("{0} {1}", buffer, x);
          }
          else {
            lines.Add(buffer);

            buffer = x;
          }

          if (words.Last().Equals(x)) {
            lines.Add(buffer);
          }
        }
      }

      for (int i = 0; i < lines.Count; i++) {
        string s = lines[i].Trim();

        // first line
        if (i == 0) {
          // The first line is a plain quoted literal; each later line begins with six tabs and +"
          // so the pieces concatenate, the leading space restoring the word gap lost at the break.
          s = string.Format("\"{0}\"", s);
        }
        // middle
        else {
          s = string.Format("{0}+\" {1}\"", AppGlobals.Tabs(6), s);
        }

        ret.Append(s);

        if (i < (lines.Count - 1)) {
          ret.AppendLine();
        }
      }

      return ret;
    }
  }
}
