/*
 * Observable list of table and view wrappers that drives one generation pass over all of them. By
 * default the constructor loads every table and view from the business layer and wraps each one.
 * GenerateFiles then calls Generate on each item with the shared settings and gathers the produced
 * file names. It finishes by setting summary counts and flags that raise property-change
 * notifications for bound views.
 */
namespace EntityFactory.ViewModels {
  using System.Collections.ObjectModel;
  using System.Runtime.CompilerServices;

  using EntityFactory.Models;

  /// <summary>
  /// The view model collection for TableViewItem model.
  /// </summary>
  public class VMTableViewItems : ObservableCollection<VMTableViewItem> {
    #region Data members

    private int fileCount = 0;
    private ObservableCollection<string> modelFiles = null;
    private ObservableCollection<string> viewmodelFiles = null;
    private bool modelsGenerated = false;
    private bool viewmodelsGenerated = false;
    private GeneratorSettings genSettings = null;

    #endregion

    #region Constructors

    /// <summary>
    /// Passing false skips the database lookup and yields an empty list; GenSettings is created
    /// either way.
    /// </summary>
    public VMTableViewItems(bool init = true) {
      if (init) {
        TableViewItems x = new TableViewItems();
        foreach (TableViewItem item in x) {
          this.Add(new VMTableViewItem(item));
        }
      }

      this.GenSettings = new GeneratorSettings();
    }

    #endregion

    #region INotifyPropertyChanged

    /// <summary>
    /// Raises PropertyChanged through the collection's own notification path; CallerMemberName
    /// supplies the calling property's name.
    /// </summary>
    protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "") {
      this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(propertyName));
    }

    #endregion

    /// <summary> Singleton AppSetting property</summary>
    public VMAppSettings AppSettings {
      get {
        return VMAppSettings.Settings;
      }
    }

    #region Public Properties

    public int FileCount {
      get { return this.fileCount; }
      set {
        // Setters here notify only on an actual change; collection properties compare by
        // reference.
        if (value != this.fileCount) {
          this.fileCount = value;
          this.NotifyPropertyChanged();
        }
      }
    }

    /// <summary> all the Model Files generated</summary>
    public ObservableCollection<string> ModelFiles {
      get { return this.modelFiles; }
      set {
        if (value != this.modelFiles) {
          this.modelFiles = value;
          this.NotifyPropertyChanged();
        }
      }
    }

    /// <summary> all the ViewModel Files generated</summary>
    public ObservableCollection<string> ViewmodelFiles {
      get { return this.viewmodelFiles; }
      set {
        if (value != this.viewmodelFiles) {
          this.viewmodelFiles = value;
          this.NotifyPropertyChanged();
        }
      }
    }

    /// <summary> bool flag to determine if models were all successfully generated</summary>
    public bool ModelsGenerated {
      get { return this.modelsGenerated; }
      set {
        if (value != this.modelsGenerated) {
          this.modelsGenerated = value;
          this.NotifyPropertyChanged();
        }
      }
    }

    /// <summary> bool flag to determine if viewmodels were all successfully generated</summary>
    public bool ViewmodelsGenerated {
      get { return this.viewmodelsGenerated; }
      set {
        if (value != this.viewmodelsGenerated) {
          this.viewmodelsGenerated = value;
          this.NotifyPropertyChanged();
        }
      }
    }

    public GeneratorSettings GenSettings {
      get { return this.genSettings; }
      set {
        if (value != this.genSettings) {
          this.genSettings = value;
          this.NotifyPropertyChanged();
        }
      }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Fresh file-name collections are assigned first, so listeners see new empty lists before any
    /// item runs.
    /// </summary>
    public void GenerateFiles() {
      this.FileCount = 0;
      this.ModelFiles = new ObservableCollection<string>();
      this.ViewmodelFiles = new ObservableCollection<string>();

      this.ModelsGenerated = false;
      this.ViewmodelsGenerated = false;

      foreach (VMTableViewItem item in this) {
        // Uses the genSettings field directly, the same object GenSettings exposes.
        item.Generate(this.genSettings);
        if (item.ModelGenerated) {
          this.ModelFiles.Add(item.ModelFileName);
        }

        if (item.ViewmodelGenerated) {
          this.ViewmodelFiles.Add(item.ViewmodelFileName);
        }

        // Raised after each item so bound views refresh as the pass progresses.
        this.NotifyPropertyChanged("ModelFiles");
        this.NotifyPropertyChanged("ViewmodelFiles");
      }

      // Counts model and viewmodel files together, so one item producing both adds 2.
      this.FileCount = this.ModelFiles.Count + this.ViewmodelFiles.Count;
      // True only when every item produced its file: 3 items and 3 model files give true, 2 of 3
      // give false, and an empty list gives false.
      this.ModelsGenerated = this.Count > 0 && this.ModelFiles.Count == this.Count;
      this.ViewmodelsGenerated = this.Count > 0 && this.ViewmodelFiles.Count == this.Count;
    }

    #endregion
  }
}
