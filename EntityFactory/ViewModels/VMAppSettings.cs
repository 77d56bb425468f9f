namespace EntityFactory.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    using EntityFactory.Common;

    using ObjectExtensions;

    using WpfCommon;

    using Models = EntityFactory.Models;

    /// <summary>
    /// A viewmodel for working with AppSettings.
    /// </summary>
    /// <seealso cref="WpfCommon.ViewModelNotifiable" />
    public class VMAppSettings : ViewModelNotifiable
    {
        #region "Fields"
        private static readonly Lazy<VMAppSettings> lazy = new Lazy<VMAppSettings>(() => new VMAppSettings());

        private string modelPrefix;
        private string modelNamespace;
        private string modelInherits;
        private string modelInheritsNamespace;
        private string modelSqlParamName;
        private bool modelAddSqlParam;
        private bool modelMakeCRUDProperties;
        private bool modelSeparateInsertUpdate;
        private bool modelPropsVirtual;
        private bool modelAnnotateProps;

        private string viewmodelPrefix;
        private string viewmodelNamespace;
        private string viewmodelInherits;
        private string viewmodelInheritsNamespace;
        private string viewmodelFieldNamePrefix;
        private bool viewmodelPropsVirtual;
        private bool viewmodelAnnotateProps;

        private string codeSnippetIDataError;
        private string codeSnippetINotifyProperty;

        private string codeSnippetModelUsings;
        private string codeSnippetViewmodelUsings;
        private string codeSnippetQueryUsings;

        private string dbServer;
        private bool dbServerUseWindowsAuth;
        private string dbServerUserID;
        private string dbServerPassword;

        private string lastModelPath;
        private string lastViewmodelPath;

        private bool showTableViewHelp;
        private bool showStoredProcHelp;
        private bool showQueryHelp;

        private bool useRegions;
        private bool useNullableTypes;
        private bool useSystemTypes;
        private bool includeComments;
        private bool hideTabNotice;

        private string companyNotice;

        private bool usingNetCore3;

        #endregion

        #region "Constructors"

        /// <summary>
        /// Prevents a default instance of the <see cref="VMAppSettings" /> class from being created.
        /// </summary>
        private VMAppSettings()
        {
            this.Model = new Models.AppSettings();
            this.Load();
        }
        #endregion

        #region "Properties"

        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>The model.</value>
        private Models.AppSettings Model { get; set; }

        /// <summary>
        /// Gets the settings singleton instance.
        /// </summary>
        public static VMAppSettings Settings => lazy.Value;

        /// <summary>
        /// Gets or sets the model prefix.  Normally "Entity".
        /// </summary>
        /// <value>The model prefix.</value>
        public string ModelPrefix
        {
            get { return this.modelPrefix; }
            set
            {
                if (value != this.modelPrefix)
                {
                    this.modelPrefix = value;
                    this.NotifyPropertyChanged(nameof(this.ModelPrefix));
                }
            }
        }

        /// <summary>
        /// Gets or sets the model namespace or project root namespace.
        /// </summary>
        /// <value>The model namespace.</value>
        public string ModelNamespace
        {
            get { return this.modelNamespace; }
            set
            {
                if (value != this.modelNamespace)
                {
                    this.modelNamespace = value;
                    this.NotifyPropertyChanged(nameof(this.ModelNamespace));
                }
            }
        }

        /// <summary>
        /// Gets or sets the model inherited classes.
        /// </summary>
        /// <value>The model inherited class.</value>
        public string ModelInherits
        {
            get { return this.modelInherits; }
            set
            {
                if (value != this.modelInherits)
                {
                    this.modelInherits = value;
                    this.NotifyPropertyChanged(nameof(this.ModelInherits));
                }
            }
        }

        /// <summary>
        /// Gets or sets the model inherited class namespaces.
        /// </summary>
        /// <value>The model inherited class namespaces.</value>
        public string ModelInheritsNamespace
        {
            get { return this.modelInheritsNamespace; }
            set
            {
                if (value != this.modelInheritsNamespace)
                {
                    this.modelInheritsNamespace = value;
                    this.NotifyPropertyChanged(nameof(this.ModelInheritsNamespace));
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the model SQL parameter.
        /// </summary>
        /// <value>The name of the model SQL parameter.</value>
        public string ModelSqlParamName
        {
            get { return this.modelSqlParamName; }
            set
            {
                if (value != this.modelSqlParamName)
                {
                    this.modelSqlParamName = value;
                    this.NotifyPropertyChanged(nameof(this.ModelSqlParamName));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the model should include a SqlParameter property.
        /// </summary>
        /// <value><c>true</c> if [model add SQL parameter]; otherwise, <c>false</c>.</value>
        public bool ModelAddSqlParam
        {
            get { return this.modelAddSqlParam; }
            set
            {
                if (value != this.modelAddSqlParam)
                {
                    this.modelAddSqlParam = value;
                    this.NotifyPropertyChanged(nameof(this.ModelAddSqlParam));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the model make CRUD property was used.
        /// </summary>
        /// <value><c>true</c> if [model make CRUD property]; otherwise, <c>false</c>.</value>
        public bool ModelMakeCRUDProperties
        {
            get { return this.modelMakeCRUDProperties; }
            set
            {
                if (value != this.modelMakeCRUDProperties)
                {
                    this.modelMakeCRUDProperties = value;
                    this.NotifyPropertyChanged(nameof(this.ModelMakeCRUDProperties));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [model separate insert update].
        /// </summary>
        /// <value><c>true</c> if [model separate insert update]; otherwise, <c>false</c>.</value>
        public bool ModelSeparateInsertUpdate
        {
            get { return this.modelSeparateInsertUpdate; }
            set
            {
                if (value != this.modelSeparateInsertUpdate)
                {
                    this.modelSeparateInsertUpdate = value;
                    this.NotifyPropertyChanged(nameof(this.ModelSeparateInsertUpdate));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the model should make the properties virtual.
        /// </summary>
        /// <value><c>true</c> if [model props virtual]; otherwise, <c>false</c>.</value>
        public bool ModelPropsVirtual
        {
            get { return this.modelPropsVirtual; }
            set
            {
                if (value != this.modelPropsVirtual)
                {
                    this.modelPropsVirtual = value;
                    this.NotifyPropertyChanged(nameof(this.ModelPropsVirtual));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether model properties are annotated.
        /// </summary>
        /// <value><c>true</c> if [model annotate props]; otherwise, <c>false</c>.</value>
        public bool ModelAnnotateProps
        {
            get { return this.modelAnnotateProps; }
            set
            {
                if (value != this.modelAnnotateProps)
                {
                    this.modelAnnotateProps = value;
                    this.NotifyPropertyChanged(nameof(this.ModelAnnotateProps));
                }
            }
        }

        /// <summary>
        /// Gets or sets the viewmodel prefix.  Normally "VM".
        /// </summary>
        /// <value>The viewmodel prefix.</value>
        public string ViewmodelPrefix
        {
            get { return this.viewmodelPrefix; }
            set
            {
                if (value != this.viewmodelPrefix)
                {
                    this.viewmodelPrefix = value;
                    this.NotifyPropertyChanged(nameof(this.ViewmodelPrefix));
                }
            }
        }

        /// <summary>
        /// Gets or sets the viewmodel namespace.
        /// </summary>
        /// <value>The viewmodel namespace.</value>
        public string ViewmodelNamespace
        {
            get { return this.viewmodelNamespace; }
            set
            {
                if (value != this.viewmodelNamespace)
                {
                    this.viewmodelNamespace = value;
                    this.NotifyPropertyChanged(nameof(this.ViewmodelNamespace));
                }
            }
        }

        /// <summary>
        /// Gets or sets the viewmodel inherited classes.
        /// </summary>
        /// <value>The viewmodel inherited class.</value>
        public string ViewmodelInherits
        {
            get { return this.viewmodelInherits; }
            set
            {
                if (value != this.viewmodelInherits)
                {
                    this.viewmodelInherits = value;
                    this.NotifyPropertyChanged(nameof(this.ViewmodelInherits));
                }
            }
        }

        /// <summary>
        /// Gets or sets the viewmodel inherited class namespaces.
        /// </summary>
        /// <value>The viewmodel inherited class namespaces.</value>
        public string ViewmodelInheritsNamespace
        {
            get { return this.viewmodelInheritsNamespace; }
            set
            {
                if (value != this.viewmodelInheritsNamespace)
                {
                    this.viewmodelInheritsNamespace = value;
                    this.NotifyPropertyChanged(nameof(this.ViewmodelInheritsNamespace));
                }
            }
        }

        /// <summary>
        /// Gets or sets the viewmodel field name prefix.  Normally "vm_".
        /// </summary>
        /// <value>The viewmodel field name prefix.</value>
        public string ViewmodelFieldNamePrefix
        {
            get { return this.viewmodelFieldNamePrefix; }
            set
            {
                if (value != this.viewmodelFieldNamePrefix)
                {
                    this.viewmodelFieldNamePrefix = value;
                    this.NotifyPropertyChanged(nameof(this.ViewmodelFieldNamePrefix));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether viewmodel properties are virtual.
        /// </summary>
        /// <value><c>true</c> if [viewmodel props virtual]; otherwise, <c>false</c>.</value>
        public bool ViewmodelPropsVirtual
        {
            get { return this.viewmodelPropsVirtual; }
            set
            {
                if (value != this.viewmodelPropsVirtual)
                {
                    this.viewmodelPropsVirtual = value;
                    this.NotifyPropertyChanged(nameof(this.ViewmodelPropsVirtual));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether viewmodel properties are annotated.
        /// </summary>
        /// <value><c>true</c> if [viewmodel annotate props]; otherwise, <c>false</c>.</value>
        public bool ViewmodelAnnotateProps
        {
            get { return this.viewmodelAnnotateProps; }
            set
            {
                if (value != this.viewmodelAnnotateProps)
                {
                    this.viewmodelAnnotateProps = value;
                    this.NotifyPropertyChanged(nameof(this.ViewmodelAnnotateProps));
                }
            }
        }

        /// <summary>
        /// Gets or sets the code snippet IDataError.
        /// </summary>
        /// <value>The code snippet IDataError.</value>
        public string CodeSnippetIDataError
        {
            get { return this.codeSnippetIDataError; }
            set
            {
                if (value != this.codeSnippetIDataError)
                {
                    this.codeSnippetIDataError = value;
                    this.NotifyPropertyChanged(nameof(this.CodeSnippetIDataError));
                }
            }
        }

        /// <summary>
        /// Gets or sets the code snippet to use for INotifyProperty.
        /// </summary>
        /// <value>The code snippet to use for INotifyProperty.</value>
        public string CodeSnippetINotifyProperty
        {
            get { return this.codeSnippetINotifyProperty; }
            set
            {
                if (value != this.codeSnippetINotifyProperty)
                {
                    this.codeSnippetINotifyProperty = value;
                    this.NotifyPropertyChanged(nameof(this.CodeSnippetINotifyProperty));
                }
            }
        }

        /// <summary>
        /// Gets or sets the common usings to use on model files.
        /// </summary>
        /// <value>The default model usings.</value>
        public string CodeSnippetModelUsings
        {
            get { return this.codeSnippetModelUsings; }
            set
            {
                if (value != this.codeSnippetModelUsings)
                {
                    this.codeSnippetModelUsings = value;
                    this.NotifyPropertyChanged(nameof(this.CodeSnippetModelUsings));
                }
            }
        }

        /// <summary>
        /// Gets or sets the common usings to use on viewmodel files.
        /// </summary>
        /// <value>The default viewmodel usings.</value>
        public string CodeSnippetViewmodelUsings
        {
            get { return this.codeSnippetViewmodelUsings; }
            set
            {
                if (value != this.codeSnippetViewmodelUsings)
                {
                    this.codeSnippetViewmodelUsings = value;
                    this.NotifyPropertyChanged(nameof(this.CodeSnippetViewmodelUsings));
                }
            }
        }

        /// <summary>
        /// Gets or sets the common usings to use on stored procedure query classes.
        /// </summary>
        /// <value>The default query usings.</value>
        public string CodeSnippetQueryUsings
        {
            get { return this.codeSnippetQueryUsings; }
            set
            {
                if (value != this.codeSnippetQueryUsings)
                {
                    this.codeSnippetQueryUsings = value;
                    this.NotifyPropertyChanged(nameof(this.CodeSnippetQueryUsings));
                }
            }
        }

        /// <summary>
        /// Gets or sets the database server.
        /// </summary>
        /// <value>The database server.</value>
        public string DBServer
        {
            get { return this.dbServer; }
            set
            {
                if (value != this.dbServer)
                {
                    this.dbServer = value;
                    this.NotifyPropertyChanged(nameof(this.DBServer));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether database server use windows authentication.
        /// </summary>
        /// <value><c>true</c> if [database server use windows authentication]; otherwise, <c>false</c>.</value>
        public bool DBServerUseWindowsAuth
        {
            get { return this.dbServerUseWindowsAuth; }
            set
            {
                if (value != this.dbServerUseWindowsAuth)
                {
                    this.dbServerUseWindowsAuth = value;
                    this.NotifyPropertyChanged(nameof(this.DBServerUseWindowsAuth));
                }
            }
        }

        /// <summary>
        /// Gets or sets the database server user ID.
        /// </summary>
        /// <value>The database server user ID.</value>
        public string DBServerUserID
        {
            get { return this.dbServerUserID; }
            set
            {
                if (value != this.dbServerUserID)
                {
                    this.dbServerUserID = value;
                    this.NotifyPropertyChanged(nameof(this.DBServerUserID));
                }
            }
        }

        /// <summary>
        /// Gets or sets the database server password.
        /// </summary>
        /// <value>The database server password.</value>
        public string DBServerPassword
        {
            get { return this.dbServerPassword; }
            set
            {
                if (value != this.dbServerPassword)
                {
                    this.dbServerPassword = value;
                    this.NotifyPropertyChanged(nameof(this.DBServerPassword));
                }
            }
        }

        /// <summary>
        /// Gets or sets the output folder for model classes.
        /// </summary>
        /// <value>The last model path.</value>
        public string LastModelPath
        {
            get { return this.lastModelPath; }
            set
            {
                if (value != this.lastModelPath)
                {
                    this.lastModelPath = value;
                    this.NotifyPropertyChanged(nameof(this.LastModelPath));
                }
            }
        }

        /// <summary>
        /// Gets or sets the output folder for viewmodel properties.
        /// </summary>
        /// <value>The last viewmodel path.</value>
        public string LastViewmodelPath
        {
            get { return this.lastViewmodelPath; }
            set
            {
                if (value != this.lastViewmodelPath)
                {
                    this.lastViewmodelPath = value;
                    this.NotifyPropertyChanged(nameof(this.LastViewmodelPath));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether show table view help.
        /// </summary>
        /// <value><c>true</c> if [show table view help]; otherwise, <c>false</c>.</value>
        public bool ShowTableViewHelp
        {
            get { return this.showTableViewHelp; }
            set
            {
                if (value != this.showTableViewHelp)
                {
                    this.showTableViewHelp = value;
                    this.NotifyPropertyChanged(nameof(this.ShowTableViewHelp));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether show stored procedure help.
        /// </summary>
        /// <value><c>true</c> if [show stored procedure help]; otherwise, <c>false</c>.</value>
        public bool ShowStoredProcHelp
        {
            get { return this.showStoredProcHelp; }
            set
            {
                if (value != this.showStoredProcHelp)
                {
                    this.showStoredProcHelp = value;
                    this.NotifyPropertyChanged(nameof(this.ShowStoredProcHelp));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether show query help.
        /// </summary>
        /// <value><c>true</c> if [show query help]; otherwise, <c>false</c>.</value>
        public bool ShowQueryHelp
        {
            get { return this.showQueryHelp; }
            set
            {
                if (value != this.showQueryHelp)
                {
                    this.showQueryHelp = value;
                    this.NotifyPropertyChanged(nameof(this.ShowQueryHelp));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether code uses regions.
        /// </summary>
        /// <value><c>true</c> if [use regions]; otherwise, <c>false</c>.</value>
        public bool UseRegions
        {
            get { return this.useRegions; }
            set
            {
                if (value != this.useRegions)
                {
                    this.useRegions = value;
                    this.NotifyPropertyChanged(nameof(this.UseRegions));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether code uses nullable types.
        /// </summary>
        /// <value><c>true</c> if [use nullable types]; otherwise, <c>false</c>.</value>
        public bool UseNullableTypes
        {
            get { return this.useNullableTypes; }
            set
            {
                if (value != this.useNullableTypes)
                {
                    this.useNullableTypes = value;
                    this.NotifyPropertyChanged(nameof(this.UseNullableTypes));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [use system types].
        /// </summary>
        /// <value><c>true</c> if [use system types]; otherwise, <c>false</c>.</value>
        public bool UseSystemTypes
        {
            get { return this.useSystemTypes; }
            set
            {
                if (value != this.useSystemTypes)
                {
                    this.useSystemTypes = value;
                    this.NotifyPropertyChanged(nameof(this.UseSystemTypes));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether code includes comments.
        /// </summary>
        /// <value><c>true</c> if [include comments]; otherwise, <c>false</c>.</value>
        public bool IncludeComments
        {
            get { return this.includeComments; }
            set
            {
                if (value != this.includeComments)
                {
                    this.includeComments = value;
                    this.NotifyPropertyChanged(nameof(this.IncludeComments));
                }
            }
        }

        /// <summary>
        /// Gets or sets the company notice text to be added to model and viewmodel comments.
        /// </summary>
        /// <value>The company notice.</value>
        public string CompanyNotice
        {
            get { return this.companyNotice; }
            set
            {
                if (value != this.companyNotice)
                {
                    this.companyNotice = value;
                    this.NotifyPropertyChanged(nameof(this.CompanyNotice));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether hide tab notice.
        /// </summary>
        /// <value><c>true</c> if [hide tab notice]; otherwise, <c>false</c>.</value>
        public bool HideTabNotice
        {
            get { return this.hideTabNotice; }
            set
            {
                if (value != this.hideTabNotice)
                {
                    this.hideTabNotice = value;
                    this.NotifyPropertyChanged(nameof(this.HideTabNotice));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether using .Net Core 3.
        /// </summary>
        /// <value><c>true</c> if using .Net Core 3; otherwise, <c>false</c>.</value>
        public bool UsingNetCore3
        {
            get { return this.usingNetCore3; }
            set
            {
                if (value != this.usingNetCore3)
                {
                    this.usingNetCore3 = value;
                    this.NotifyPropertyChanged(nameof(this.UsingNetCore3));
                }
            }
        }

        /// <summary>
        /// Gets the model namespaces from ModelInheritsNamespace.
        /// </summary>
        /// <value>The model namespaces.</value>
        public List<string> ModelNamespaces => this.ModelInheritsNamespace.SplitToList(',', StringSplitOptions.RemoveEmptyEntries);

        /// <summary>
        /// Gets the model inherited classes.
        /// </summary>
        /// <value>The model inherited classes.</value>
        public List<string> ModelInheritedClasses => this.ModelInherits.SplitToList(',', StringSplitOptions.RemoveEmptyEntries);

        /// <summary>
        /// Gets the viewmodel namespaces from ViewmodelInheritsNamespace.
        /// </summary>
        /// <value>The viewmodel namespaces.</value>
        public List<string> ViewModelNamespaces => this.ViewmodelInheritsNamespace.SplitToList(',', StringSplitOptions.RemoveEmptyEntries);

        /// <summary>
        /// Gets the viewmodel inherited classes.
        /// </summary>
        /// <value>The viewmodel inherited classes.</value>
        public List<string> ViewmodelInheritedClasses => this.ViewmodelInherits.SplitToList(',', StringSplitOptions.RemoveEmptyEntries);

        /// <summary>
        /// Gets a value indicating whether [using i notify property].
        /// </summary>
        /// <value><c>true</c> if [using i notify property]; otherwise, <c>false</c>.</value>
        public bool UsingINotifyProperty => this.ViewmodelInherits.Contains("INotifyPropertyChanged");

        /// <summary>
        /// Gets a value indicating whether [using i data error].
        /// </summary>
        /// <value><c>true</c> if [using i data error]; otherwise, <c>false</c>.</value>
        public bool UsingIDataError => this.ViewmodelInherits.Contains("IDataErrorInfo");

        #endregion

        #region "Methods"

        /// <summary>
        /// The is loaded
        /// </summary>
        private bool isLoaded = false;

        /// <summary>
        /// Loads this instance.
        /// </summary>
        public void Load()
        {
            this.UpdateFromModel(this.Model);
            this.isLoaded = true;
            this.IsModified = false;

            // for Snippets, if blank, set to default
            if (string.IsNullOrEmpty(this.CodeSnippetINotifyProperty))
            {
                this.CodeSnippetINotifyProperty = this.DefaultSnippetINotifyProperty();
            }

            if (string.IsNullOrEmpty(this.CodeSnippetIDataError))
            {
                this.CodeSnippetIDataError = this.DefaultSnippetIDataError();
            }

            if (string.IsNullOrEmpty(this.CodeSnippetModelUsings))
            {
                this.CodeSnippetModelUsings = this.DefaultSnippetModelUsings();
            }

            if (string.IsNullOrEmpty(this.CodeSnippetViewmodelUsings))
            {
                this.CodeSnippetViewmodelUsings = this.DefaultSnippetViewmodelUsings();
            }

            if (string.IsNullOrEmpty(this.CodeSnippetQueryUsings))
            {
                this.CodeSnippetQueryUsings = this.DefaultSnippetQueryUsings();
            }
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        public void Save()
        {
            this.UpdateToModel(this.Model);
            this.Model.Save();
            this.IsModified = false;
        }

        /// <summary>
        /// Sets the defaults.
        /// </summary>
        /// <param name="setter">The setter.</param>
        public void SetDefaults(DefaultSetter setter = DefaultSetter.ALL)
        {
            bool allSet = setter == DefaultSetter.ALL;
            bool dbSet = setter == DefaultSetter.ALL || setter == DefaultSetter.DB;
            bool genSet = setter == DefaultSetter.ALL || setter == DefaultSetter.GENERAL;
            bool modelSet = setter == DefaultSetter.ALL || setter == DefaultSetter.MODELS;
            bool viewmodelSet = setter == DefaultSetter.ALL || setter == DefaultSetter.VIEWMODELS;
            bool snippetSet = setter == DefaultSetter.ALL || setter == DefaultSetter.SNIPPETS;

            if (dbSet)
            {
                this.DBServer = "localhost";
                this.DBServerPassword = string.Empty;
                this.DBServerUserID = string.Empty;
                this.DBServerUseWindowsAuth = true;
            }

            if (modelSet)
            {
                this.ModelAddSqlParam = true;
                this.ModelInherits = string.Empty;
                this.ModelInheritsNamespace = string.Empty;
                this.ModelNamespace = "Models";
                this.ModelPrefix = "Entity";
                this.ModelSqlParamName = "SqlParameters";
                this.ModelMakeCRUDProperties = false;
                this.ModelSeparateInsertUpdate = false;
                this.ModelPropsVirtual = true;
                this.ModelAnnotateProps = true;
            }

            if (viewmodelSet)
            {
                this.ViewmodelInherits = string.Empty;
                this.ViewmodelInheritsNamespace = string.Empty;
                this.ViewmodelNamespace = "Viewmodels";
                this.ViewmodelPrefix = "VM";
                this.ViewmodelFieldNamePrefix = "vm_";
                this.ViewmodelPropsVirtual = true;
                this.ViewmodelAnnotateProps = true;
            }

            if (allSet)
            {
                this.LastModelPath = string.Empty;
                this.LastViewmodelPath = string.Empty;
                this.ShowStoredProcHelp = true;
                this.ShowTableViewHelp = true;
                this.ShowQueryHelp = true;
            }

            if (snippetSet)
            {
                this.CodeSnippetINotifyProperty = this.DefaultSnippetINotifyProperty();
                this.CodeSnippetIDataError = this.DefaultSnippetIDataError();
                this.CodeSnippetModelUsings = this.DefaultSnippetModelUsings();
                this.CodeSnippetViewmodelUsings = this.DefaultSnippetViewmodelUsings();
                this.CodeSnippetQueryUsings = this.DefaultSnippetQueryUsings();
            }

            if (genSet)
            {
                this.UseNullableTypes = false;
                this.UsingNetCore3 = false;
                this.UseSystemTypes = false;
                this.UseRegions = true;
                this.IncludeComments = true;
            }
        }

        /// <summary>
        /// Defaults the snippet INotifyProperty.
        /// </summary>
        /// <returns>System.String.</returns>
        protected string DefaultSnippetINotifyProperty()
        {
            var sb = new StringBuilder();

            sb.AppendFormat("{0}/// <summary>", AppGlobals.Tabs(0)).AppendLine();
            sb.AppendFormat("{0}/// Occurs when a property value changes.", AppGlobals.Tabs(0)).AppendLine();
            sb.AppendFormat("{0}/// </summary>", AppGlobals.Tabs(0)).AppendLine();
            sb.AppendFormat("{0}public event PropertyChangedEventHandler PropertyChanged;", AppGlobals.Tabs(0)).AppendLine();
            sb.AppendLine();

            sb.AppendFormat("{0}/// <summary>", AppGlobals.Tabs(0)).AppendLine();
            sb.AppendFormat("{0}/// Notifies that the property changed, and sets IsModified to true.", AppGlobals.Tabs(0)).AppendLine();
            sb.AppendFormat("{0}/// </summary>", AppGlobals.Tabs(0)).AppendLine();
            sb.AppendFormat("{0}/// <param name=\"propertyName\">Name of the property.</param>", AppGlobals.Tabs(0)).AppendLine();
            sb.AppendFormat("{0}protected void NotifyPropertyChanged([CallerMemberName] String propertyName = \"\")", AppGlobals.Tabs(0)).AppendLine();
            sb.AppendFormat("{0}{{", AppGlobals.Tabs(0)).AppendLine();
            sb.AppendFormat("{0}if (this.PropertyChanged != null)", AppGlobals.Tabs(1)).AppendLine();
            sb.AppendFormat("{0}{{", AppGlobals.Tabs(1)).AppendLine();
            sb.AppendFormat("{0}this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));", AppGlobals.Tabs(2)).AppendLine();
            sb.AppendFormat("{0}}}", AppGlobals.Tabs(1)).AppendLine();
            sb.AppendFormat("{0}if (propertyName != \"IsModified\")", AppGlobals.Tabs(1)).AppendLine();
            sb.AppendFormat("{0}{{", AppGlobals.Tabs(1)).AppendLine();
            sb.AppendFormat("{0}this.IsModified = true;", AppGlobals.Tabs(2)).AppendLine();
            sb.AppendFormat("{0}}}", AppGlobals.Tabs(1)).AppendLine();
            sb.AppendFormat("{0}}}", AppGlobals.Tabs(0)).AppendLine();

            return sb.ToString();
        }

        /// <summary>
        /// Defaults the snippet IDataError.
        /// </summary>
        /// <returns>System.String.</returns>
        protected string DefaultSnippetIDataError()
        {
            var sb = new StringBuilder();

            sb.AppendFormat("{0}/// <summary>", AppGlobals.Tabs(0)).AppendLine();
            sb.AppendFormat("{0}/// Gets an error message indicating what is wrong with this object.", AppGlobals.Tabs(0)).AppendLine();
            sb.AppendFormat("{0}/// </summary>", AppGlobals.Tabs(0)).AppendLine();
            sb.AppendFormat("{0}public string Error {{ get {{ return string.Empty; }} }}", AppGlobals.Tabs(0)).AppendLine();
            sb.AppendLine();

            sb.AppendFormat("{0}/// <summary>", AppGlobals.Tabs(0)).AppendLine();
            sb.AppendFormat("{0}/// Gets the error message for the property with the given name.", AppGlobals.Tabs(0)).AppendLine();
            sb.AppendFormat("{0}/// </summary>", AppGlobals.Tabs(0)).AppendLine();
            sb.AppendFormat("{0}/// <param name=\"columnName\">Name of the column.</param>", AppGlobals.Tabs(0)).AppendLine();
            sb.AppendFormat("{0}/// <returns>The generated error message (if any).</returns>", AppGlobals.Tabs(0)).AppendLine();
            sb.AppendFormat("{0}public string this[string columnName] {{ get {{ return this.Validate(columnName); }} }}", AppGlobals.Tabs(0)).AppendLine();
            sb.AppendLine();

            sb.AppendFormat("{0}/// <summary>", AppGlobals.Tabs(0)).AppendLine();
            sb.AppendFormat("{0}/// Validates the specified propery.", AppGlobals.Tabs(0)).AppendLine();
            sb.AppendFormat("{0}/// </summary>", AppGlobals.Tabs(0)).AppendLine();
            sb.AppendFormat("{0}/// <param name=\"properyName\">Name of the propery.</param>", AppGlobals.Tabs(0)).AppendLine();
            sb.AppendFormat("{0}/// <returns>Empty string if valid, otherwise, appropriate error message.</returns>", AppGlobals.Tabs(0)).AppendLine();
            sb.AppendFormat("{0}protected virtual string Validate(string propertyName)", AppGlobals.Tabs(0)).AppendLine();
            sb.AppendFormat("{0}{{", AppGlobals.Tabs(0)).AppendLine();
            sb.AppendFormat("{0}//Retun error message if there is error, otherwise return empty string", AppGlobals.Tabs(1)).AppendLine();
            sb.AppendFormat("{0}string validationMsg = string.Empty;", AppGlobals.Tabs(1)).AppendLine();
            sb.AppendFormat("{0}return validationMsg;", AppGlobals.Tabs(1)).AppendLine();
            sb.AppendFormat("{0}}}", AppGlobals.Tabs(0)).AppendLine();

            return sb.ToString();
        }

        /// <summary>
        /// Defaults the snippet model usings.
        /// </summary>
        /// <returns>System.String.</returns>
        protected string DefaultSnippetModelUsings()
        {
            var sb = new StringBuilder();

            sb.AppendLine("using System;");
            sb.AppendLine("using System.Collections.Generic;");
            sb.AppendLine("using System.Linq;");
            sb.AppendLine("using System.Text;");
            sb.AppendLine("using System.Threading.Tasks;");

            return sb.ToString();
        }

        /// <summary>
        /// Defaults the snippet viewmodel usings.
        /// </summary>
        /// <returns>System.String.</returns>
        protected string DefaultSnippetViewmodelUsings()
        {
            var sb = new StringBuilder();

            sb.AppendLine("using System;");
            sb.AppendLine("using System.Collections.Generic;");
            sb.AppendLine("using System.Linq;");
            sb.AppendLine("using System.Text;");
            sb.AppendLine("using System.Threading.Tasks;");

            return sb.ToString();
        }

        /// <summary>
        /// Defaults the snippet query usings.
        /// </summary>
        /// <returns>System.String.</returns>
        protected string DefaultSnippetQueryUsings()
        {
            var sb = new StringBuilder();

            sb.AppendLine("using System;");
            sb.AppendLine("using System.Collections.Generic;");
            sb.AppendLine("using System.Linq;");
            sb.AppendLine("using System.Text;");
            sb.AppendLine("using System.Threading.Tasks;");

            return sb.ToString();
        }
        #endregion
    }
}
