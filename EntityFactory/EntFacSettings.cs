/*
 * Holds the program's settings as one shared instance. The static Default is built once, on first
 * use of the class, by deserializing settings.json if it exists, or else from the property
 * initializers. Save writes that instance back as indented JSON, creating the folder first.
 * Changes to Default stay in memory until Save runs. A property absent from an older file keeps
 * its initializer value, and a file that isn't valid JSON throws from the type initializer.
 */
namespace EntityFactory {
  using System;
  using System.IO;
  using System.Text.Json;

  /// <summary>
  /// The application's saved settings, kept as a JSON file in the user's local application data folder.
  /// First-run values are those of VMAppSettings.SetDefaults(DefaultSetter.ALL).
  /// </summary>
  public class EntFacSettings {
    /// <summary>
    /// Fixed when the type initializes; it sits in the same EntityFactory folder whose Queries
    /// subfolder EFGlobals.SqlQueryPath uses.
    /// </summary>
    private static readonly string FilePath = Path.Combine(
      Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EntityFactory", "settings.json");

    /// <summary>
    /// Must stay below FilePath: static field initializers run in the order written, so FilePath
    /// has its value before this reads it.
    /// </summary>
    public static EntFacSettings Default { get; } = File.Exists(FilePath)
      ? JsonSerializer.Deserialize<EntFacSettings>(File.ReadAllText(FilePath))
      : new EntFacSettings();

    public string DBServerName { get; set; } = "localhost";
    public bool DBServerUseWindowsAuth { get; set; } = true;
    public string DBServerUserID { get; set; } = string.Empty;
    public string DBServerPassword { get; set; } = string.Empty;

    public string ModelPrefix { get; set; } = "Entity";
    public string ModelNamespace { get; set; } = "Models";
    public string ModelInherits { get; set; } = string.Empty;
    public string ModelInheritsNamespace { get; set; } = string.Empty;
    public string ModelSqlParamName { get; set; } = "SqlParameters";
    public bool ModelAddSqlParam { get; set; } = true;
    public bool ModelMakeCRUDProperties { get; set; }
    public bool ModelSeparateInsertUpdate { get; set; }
    public bool ModelPropsVirtual { get; set; } = true;
    public bool ModelAnnotateProps { get; set; } = true;

    public string ViewmodelPrefix { get; set; } = "VM";
    public string ViewmodelNamespace { get; set; } = "Viewmodels";
    public string ViewmodelInherits { get; set; } = string.Empty;
    public string ViewmodelInheritsNamespace { get; set; } = string.Empty;
    public string ViewmodelFieldNamePrefix { get; set; } = "vm_";
    public bool ViewmodelPropsVirtual { get; set; } = true;
    public bool ViewmodelAnnotateProps { get; set; } = true;

    public string CodeSnippetIDataError { get; set; } = string.Empty;
    public string CodeSnippetINotifyProperty { get; set; } = string.Empty;
    public string CodeSnippetModelUsings { get; set; } = string.Empty;
    public string CodeSnippetViewmodelUsings { get; set; } = string.Empty;
    public string CodeSnippetQueryUsings { get; set; } = string.Empty;

    public string LastModelPath { get; set; } = string.Empty;
    public string LastViewmodelPath { get; set; } = string.Empty;

    public bool UseRegions { get; set; } = true;
    public bool UseNullableTypes { get; set; }
    public bool UseSystemTypes { get; set; }
    public bool IncludeComments { get; set; } = true;

    public string CompanyNotice { get; set; } = string.Empty;
    public bool HideTabNotice { get; set; }
    public bool ShowTableViewHelp { get; set; } = true;
    public bool ShowStoredProcHelp { get; set; } = true;
    public bool ShowQueryHelp { get; set; } = true;

    public bool UsingNetCore3 { get; set; }

    /// <summary>
    /// Serializes every public read/write property and overwrites the whole file; CreateDirectory
    /// does nothing when the folder already exists.
    /// </summary>
    public void Save() {
      Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
      File.WriteAllText(FilePath, JsonSerializer.Serialize(this, new JsonSerializerOptions { WriteIndented = true }));
    }
  }
}
