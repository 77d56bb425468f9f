/*
 * Holds the generator's user settings as plain properties and moves them to and from the stored
 * settings object EntFacSettings.Default. The constructor calls Load, so every new instance starts
 * from stored values. Edits stay on the instance until Save copies them back and persists the
 * store. During generation, the model and viewmodel prefixes, namespaces and base classes shape
 * the emitted classes, and the last-used paths pick the output folders.
 */
namespace EntityFactory.Models {
  public class AppSettings {
    /// <summary>
    /// Read from and written to the stored setting named DBServerName, not DBServer; the other
    /// connection values keep matching names.
    /// </summary>
    public string DBServer { get; set; }
    public bool DBServerUseWindowsAuth { get; set; }
    public string DBServerUserID { get; set; }
    public string DBServerPassword { get; set; }
    public bool UseRegions { get; set; }
    public bool UseNullableTypes { get; set; }
    public bool UseSystemTypes { get; set; }
    public bool IncludeComments { get; set; }

    /// <summary>
    /// Prepended to the table or view name, with underscores removed, to form the generated model
    /// class name.
    /// </summary>
    public string ModelPrefix { get; set; }
    public string ModelNamespace { get; set; }
    /// <summary>
    /// Base class text used when the caller passes no inherited classes of its own.
    /// </summary>
    public string ModelInherits { get; set; }
    public string ModelInheritsNamespace { get; set; }
    /// <summary>
    /// Name and on/off switch for the SQL parameter property; ModelAddSqlParam also opens the
    /// database properties region in the generated model.
    /// </summary>
    public string ModelSqlParamName { get; set; }
    public bool ModelAddSqlParam { get; set; }
    /// <summary>
    /// Turns on the CRUD string properties emitted for tables; either this or ModelAddSqlParam
    /// wraps them in a database properties region.
    /// </summary>
    public bool ModelMakeCRUDProperties { get; set; }
    /// <summary>
    /// When true, the Get, Update, Insert and Delete properties are emitted; when false, Get,
    /// Upsert and Delete.
    /// </summary>
    public bool ModelSeparateInsertUpdate { get; set; }
    public bool ModelPropsVirtual { get; set; }
    public bool ModelAnnotateProps { get; set; }

    /// <summary>
    /// Prepended to the already prefixed model class name, so model prefix M and viewmodel prefix
    /// VM turn Orders into VMMOrders.
    /// </summary>
    public string ViewmodelPrefix { get; set; }
    public string ViewmodelNamespace { get; set; }
    public string ViewmodelInherits { get; set; }
    public string ViewmodelInheritsNamespace { get; set; }
    public string ViewmodelFieldNamePrefix { get; set; }
    public bool ViewmodelPropsVirtual { get; set; }
    public bool ViewmodelAnnotateProps { get; set; }

    public bool HideTabNotice { get; set; }
    public string CompanyNotice { get; set; }

    /// <summary>
    /// Code snippet text kept as stored strings; this class only loads and saves them.
    /// </summary>
    public string CodeSnippetINotifyProperty { get; set; }
    public string CodeSnippetIDataError { get; set; }
    public string CodeSnippetModelUsings { get; set; }
    public string CodeSnippetViewmodelUsings { get; set; }
    public string CodeSnippetQueryUsings { get; set; }

    /// <summary>
    /// Output folders for generated model and viewmodel files respectively.
    /// </summary>
    public string LastModelPath { get; set; }
    public string LastViewmodelPath { get; set; }

    public bool ShowTableViewHelp { get; set; }
    public bool ShowStoredProcHelp { get; set; }
    public bool ShowQueryHelp { get; set; }

    /// <summary>
    /// Like every other property here, it moves to or from the store only through Load and Save.
    /// </summary>
    public bool UsingNetCore3 { get; set; }

    /// <summary>
    /// Reads the stored values immediately, so callers needn't call Load before using a new
    /// instance.
    /// </summary>
    public AppSettings() {
      this.Load();
    }

    /// <summary>
    /// Copies all stored values onto the instance, overwriting any unsaved edits; calling it again
    /// discards changes made since the last Save.
    /// </summary>
    public void Load() {
      this.DBServer = EntFacSettings.Default.DBServerName;
      this.DBServerUseWindowsAuth = EntFacSettings.Default.DBServerUseWindowsAuth;
      this.DBServerUserID = EntFacSettings.Default.DBServerUserID;
      this.DBServerPassword = EntFacSettings.Default.DBServerPassword;

      this.ModelPrefix = EntFacSettings.Default.ModelPrefix;
      this.ModelNamespace = EntFacSettings.Default.ModelNamespace;
      this.ModelInherits = EntFacSettings.Default.ModelInherits;
      this.ModelInheritsNamespace = EntFacSettings.Default.ModelInheritsNamespace;
      this.ModelSqlParamName = EntFacSettings.Default.ModelSqlParamName;
      this.ModelAddSqlParam = EntFacSettings.Default.ModelAddSqlParam;
      this.ModelMakeCRUDProperties = EntFacSettings.Default.ModelMakeCRUDProperties;
      this.ModelSeparateInsertUpdate = EntFacSettings.Default.ModelSeparateInsertUpdate;
      this.ModelPropsVirtual = EntFacSettings.Default.ModelPropsVirtual;
      this.ModelAnnotateProps = EntFacSettings.Default.ModelAnnotateProps;

      this.ViewmodelPrefix = EntFacSettings.Default.ViewmodelPrefix;
      this.ViewmodelNamespace = EntFacSettings.Default.ViewmodelNamespace;
      this.ViewmodelInherits = EntFacSettings.Default.ViewmodelInherits;
      this.ViewmodelInheritsNamespace = EntFacSettings.Default.ViewmodelInheritsNamespace;
      this.ViewmodelFieldNamePrefix = EntFacSettings.Default.ViewmodelFieldNamePrefix;
      this.ViewmodelPropsVirtual = EntFacSettings.Default.ViewmodelPropsVirtual;
      this.ViewmodelAnnotateProps = EntFacSettings.Default.ViewmodelAnnotateProps;

      this.CodeSnippetIDataError = EntFacSettings.Default.CodeSnippetIDataError;
      this.CodeSnippetINotifyProperty = EntFacSettings.Default.CodeSnippetINotifyProperty;
      this.CodeSnippetModelUsings = EntFacSettings.Default.CodeSnippetModelUsings;
      this.CodeSnippetViewmodelUsings = EntFacSettings.Default.CodeSnippetViewmodelUsings;
      this.CodeSnippetQueryUsings = EntFacSettings.Default.CodeSnippetQueryUsings;

      this.LastModelPath = EntFacSettings.Default.LastModelPath;
      this.LastViewmodelPath = EntFacSettings.Default.LastViewmodelPath;

      this.UseRegions = EntFacSettings.Default.UseRegions;
      this.UseNullableTypes = EntFacSettings.Default.UseNullableTypes;
      this.UseSystemTypes = EntFacSettings.Default.UseSystemTypes;
      this.IncludeComments = EntFacSettings.Default.IncludeComments;

      this.CompanyNotice = EntFacSettings.Default.CompanyNotice;
      this.HideTabNotice = EntFacSettings.Default.HideTabNotice;
      this.ShowTableViewHelp = EntFacSettings.Default.ShowTableViewHelp;
      this.ShowStoredProcHelp = EntFacSettings.Default.ShowStoredProcHelp;
      this.ShowQueryHelp = EntFacSettings.Default.ShowQueryHelp;

      this.UsingNetCore3 = EntFacSettings.Default.UsingNetCore3;
    }

    /// <summary>
    /// Writes the properties back to EntFacSettings.Default and then persists that object.
    /// CompanyNotice is not assigned here, so the stored notice keeps its previous value.
    /// </summary>
    public void Save() {
      EntFacSettings.Default.DBServerName = this.DBServer;
      EntFacSettings.Default.DBServerUseWindowsAuth = this.DBServerUseWindowsAuth;
      EntFacSettings.Default.DBServerUserID = this.DBServerUserID;
      EntFacSettings.Default.DBServerPassword = this.DBServerPassword;

      EntFacSettings.Default.ModelPrefix = this.ModelPrefix;
      EntFacSettings.Default.ModelNamespace = this.ModelNamespace;
      EntFacSettings.Default.ModelInherits = this.ModelInherits;
      EntFacSettings.Default.ModelInheritsNamespace = this.ModelInheritsNamespace;
      EntFacSettings.Default.ModelSqlParamName = this.ModelSqlParamName;
      EntFacSettings.Default.ModelAddSqlParam = this.ModelAddSqlParam;
      EntFacSettings.Default.ModelMakeCRUDProperties = this.ModelMakeCRUDProperties;
      EntFacSettings.Default.ModelSeparateInsertUpdate = this.ModelSeparateInsertUpdate;
      EntFacSettings.Default.ModelPropsVirtual = this.ModelPropsVirtual;
      EntFacSettings.Default.ModelAnnotateProps = this.ModelAnnotateProps;

      EntFacSettings.Default.ViewmodelPrefix = this.ViewmodelPrefix;
      EntFacSettings.Default.ViewmodelNamespace = this.ViewmodelNamespace;
      EntFacSettings.Default.ViewmodelInherits = this.ViewmodelInherits;
      EntFacSettings.Default.ViewmodelInheritsNamespace = this.ViewmodelInheritsNamespace;
      EntFacSettings.Default.ViewmodelFieldNamePrefix = this.ViewmodelFieldNamePrefix;
      EntFacSettings.Default.ViewmodelPropsVirtual = this.ViewmodelPropsVirtual;
      EntFacSettings.Default.ViewmodelAnnotateProps = this.ViewmodelAnnotateProps;

      EntFacSettings.Default.CodeSnippetIDataError = this.CodeSnippetIDataError;
      EntFacSettings.Default.CodeSnippetINotifyProperty = this.CodeSnippetINotifyProperty;
      EntFacSettings.Default.CodeSnippetModelUsings = this.CodeSnippetModelUsings;
      EntFacSettings.Default.CodeSnippetViewmodelUsings = this.CodeSnippetViewmodelUsings;
      EntFacSettings.Default.CodeSnippetQueryUsings = this.CodeSnippetQueryUsings;

      EntFacSettings.Default.LastModelPath = this.LastModelPath;
      EntFacSettings.Default.LastViewmodelPath = this.LastViewmodelPath;

      EntFacSettings.Default.UseRegions = this.UseRegions;
      EntFacSettings.Default.UseNullableTypes = this.UseNullableTypes;
      EntFacSettings.Default.UseSystemTypes = this.UseSystemTypes;
      EntFacSettings.Default.IncludeComments = this.IncludeComments;

      EntFacSettings.Default.HideTabNotice = this.HideTabNotice;

      EntFacSettings.Default.ShowTableViewHelp = this.ShowTableViewHelp;
      EntFacSettings.Default.ShowStoredProcHelp = this.ShowStoredProcHelp;
      EntFacSettings.Default.ShowQueryHelp = this.ShowQueryHelp;

      EntFacSettings.Default.UsingNetCore3 = this.UsingNetCore3;

      // Persisting comes last so that every assignment above is included in what gets saved.
      EntFacSettings.Default.Save();
    }
  }
}
