using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Media;
using ObjectExtensions;
using EntityFactory.Common;
using EntityFactory.Database;
using EntityFactory.Models;
using PaddedwallDAL;
using WpfCommon;
using System.IO;
using static EntityFactory.Common.AppGlobals;

namespace EntityFactory.ViewModels
{
    public abstract class VMBaseGenCode : ViewModelNotifiable
    {
        #region fields

        private int schemaID;
        private string schemaName;
        private int itemID;
        private string itemName;
        private string itemType;
        private VMAttributeItems attributes;
        private ReturnType returnType;
        private GenStatus genCodeStatus;
        private bool modelGenerated;
        private bool viewmodelGenerated;
        private string modelFileName;
        private string viewmodelFileName;
        private string queryText;
        private DataTable schema;
        private VMReturnedColumns returnedColumns;
        private Exception executeException;
        private string generatedClassName;
        private string databaseSourceObj;

        #endregion fields

        #region abstract methods

        public abstract void Generate(GeneratorSettings genSettings);
        protected abstract void NormalizeBody();
        protected abstract void RemoveComments();
        protected abstract void DetermineReturn();
        public abstract bool Execute();
        protected abstract string AddModelDefinition(
            GeneratorSettings genSettings, string className, string inheritedClasses);
        protected abstract string AddMappedSqlParamProperty(string postfix);

        #endregion abstract methods

        #region properties

        #region database properties

        /// <summary>
        /// Gets the connection string object from the Singleton. Allows derived classes isntantiaited
        /// from this class to query the stored procedure objects in the database.
        /// </summary>
        public FactoryConnectionString EFConnString
        {
            get { return Singleton<FactoryConnectionStringleton>.Instance.EFConnString;  }
        }

        /// <summary>
        /// Gets the database interface object that allows queries and executes against
        /// the database defined in the EFConnString.
        /// </summary>
        public BLL BLL
        {
            get { return Singleton<BLLSingleton>.Instance.BLL;  }
        }

        #endregion database properties

        #region view model properties

        /// <summary>
        /// Gets a z reference to the application settings
        /// </summary>
        public VMAppSettings AppSettings
        {
            get { return VMAppSettings.Settings; }
        }

        #endregion view model settings

        #region model

        /// <summary>
        /// Gets or sets the identifier of the schema associated with the database object for which
        /// code is being generated.
        /// </summary>
        public int SchemaID
        {
            get { return this.schemaID; }
            set 
            {
                if (value != this.schemaID)
                {
                    this.schemaID = value;
                    NotifyPropertyChanged("SchemaID");
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the schema for the database object for which code 
        /// is being generated.
        /// </summary>
        public string SchemaName
        {
            get { return this.schemaName; }
            set
            {
                if (value != this.schemaName)
                {
                    this.schemaName = value;
                    NotifyPropertyChanged("SchemaName");
                }
            }
        }

        /// <summary>
        /// Gets or sets the identifier of the database object for which code is being generated.
        /// </summary>
        public int ItemID
        {
            get { return this.itemID; }
            set
            {
                if (value != this.itemID)
                {
                    this.itemID = value;
                    NotifyPropertyChanged("ItemID");
                }
            }
        }

        /// <summary>
        /// Gets of sets the name of the database object for which code is being generated.
        /// </summary>
        public string ItemName
        {
            get { return this.itemName; }
            set 
            {
                if (value != this.itemName)
                {
                    this.itemName = value; 
                    NotifyPropertyChanged("ItemName");
                }
            }
        }

        /// <summary>
        /// Gets of sets the type name of the database object for which code is being generated.
        /// </summary>
        public string ItemType
        {
            get { return this.itemType; }
            set {
                if (value != this.itemType)
                {
                    this.itemType = value;
                    NotifyPropertyChanged("ItemType");
                }
            }
        }

        /// <summary>
        /// Gets two-part name of the database object consisting of the schema name and the database object name
        /// </summary>
        public string SchemaAndTable
        {
            get { return string.Format("{0}.{1}", this.SchemaName, this.ItemName); }
        }

        #endregion model

        #region gen code results

        /// <summary>
        /// Gets a color brush that corresponds to the results of the generated code.
        /// </summary>
        public SolidColorBrush GenCodeStatusColor
        {
            get
            {
                SolidColorBrush brush;
                switch (this.GenCodeStatus)
                {
                    case GenStatus.FAIL:
                        brush = EFGlobals.BrushRed;
                        break;
                    case GenStatus.NONE:
                        brush = EFGlobals.BrushTransparent;
                        break;
                    case GenStatus.SUCCESS:
                        brush = EFGlobals.BrushGreen;
                        break;
                    default:
                        brush = EFGlobals.BrushTransparent;
                        break;
                }
                return brush;
            }
        }

        /// <summary>
        /// Gets a SolidColorBrush that shows the code generation status for the most recently generated code
        /// for the database object.
        /// </summary>
        public SolidColorBrush GenCodeStatusTextColor
        {
            get 
            {
                return (this.GenCodeStatus == GenStatus.NONE) ? EFGlobals.BrushBlack : EFGlobals.BrushWhite; 
            }
        }

        /// <summary>
        /// Gets or sets a members that indicates the type(s) of database object for suitable for code 
        /// generation.
        /// </summary>
        public DBObjectType DBObjectType { get; set; }

        /// <summary>
        /// Gets or sets the collection of attributes for the selected database object.
        /// </summary>
        public VMAttributeItems Attributes 
        { 
            get { return this.attributes; }
            set 
            {
                if (value != this.attributes)
                {
                    this.attributes = value;
                    NotifyPropertyChanged("Attributes");
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the database object is expected to return data.
        /// </summary>
        public ReturnType ReturnsData
        {
            get { return this.returnType; }
            set {
                if (value != this.returnType)
                {
                    this.returnType = value;
                    NotifyPropertyChanged("ReturnsData");
                }
            }
        }

        /// <summary>
        /// Gets or sets the status of the auto-generated code.
        /// </summary>
        public GenStatus GenCodeStatus
        {
            get { return this.genCodeStatus; }
            set 
            { 
                if (value != this.genCodeStatus)
                {
                    this.genCodeStatus = value;
                    NotifyPropertyChanged("GenCodeStatus");
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the most recent code generation for the model resulted in sucess.
        /// </summary>
        public bool ModelGenerated
        {
            get { return this.modelGenerated; }
            set 
            {
                if (value != this.modelGenerated)
                {
                    this.modelGenerated = value;
                    NotifyPropertyChanged("ModelGenerated");
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the most recent code generation for the viewmodel resulted in success.
        /// </summary>
        public bool ViewmodelGenerated
        {
            get { return this.viewmodelGenerated; }
            set 
            {
                if (value != this.viewmodelGenerated)
                {
                    this.viewmodelGenerated = value;
                    NotifyPropertyChanged("ViewmodelGenerated");
                }
            }
        }

        /// <summary>
        /// Gets or sets the filename of the generated model (class) file.
        /// </summary>
        public string ModelFileName
        {
            get { return this.modelFileName; }
            set
            {
                if (value != this.modelFileName)
                {
                    this.modelFileName = value;
                    NotifyPropertyChanged("ModelFileName");
                }
            }
        }

        /// <summary>
        /// Gets or sets the filename of the generated viewmodel (class) file.
        /// </summary>
        public string ViewmodelFileName
        {
            get { return this.viewmodelFileName; }
            set 
            {
                if (value != this.viewmodelFileName)
                {
                    this.viewmodelFileName = value;
                    NotifyPropertyChanged("ViewmodelFileName");
                }
            }
        }

        /// <summary>
        /// Gets or sets the text of the query presented to the database that results in the columns
        /// for the generated entity.
        /// </summary>
        public string QueryText
        {
            get { return this.queryText; }
            set 
            {
                if (value != this.queryText)
                {
                    this.queryText = value;
                    NotifyPropertyChanged("QueryText");
                }
            }
        }

        /// <summary>
        /// Gets or sets the schema for the result from the query presented to the database for this  database object.
        /// </summary>
        public DataTable Schema
        {
            get { return this.schema; }
            set
            {
                if (value != this.schema)
                {
                    this.schema = value;
                    NotifyPropertyChanged("Schema");
                }
            }
        }

        /// <summary>
        /// Gets or sets the return columns from the qery presented to the database for this database object.
        /// </summary>
        public VMReturnedColumns ReturnedColumns
        { 
            get { return this.returnedColumns; }
            set 
            {
                if (value != this.returnedColumns)
                {
                    this.returnedColumns = value;
                    NotifyPropertyChanged("ReturnedColumns");
                }
            }
        }

        /// <summary>
        /// Gets or sets any exception that resulted from attempting to query the database
        /// for its result schema.
        /// </summary>
        public Exception ExecuteException
        {
            get { return this.executeException; }
            set 
            {
                if (value != this.executeException)
                {
                    this.executeException = value;
                    NotifyPropertyChanged("ExecuteException");
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the generated class, if any.
        /// </summary>
        public string GeneratedClassName
        {
            get { return this.generatedClassName; }
            set 
            { 
                if (this.generatedClassName != value)
                {
                    this.generatedClassName = value;
                    NotifyPropertyChanged("GeneratedClassName"); 
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the database object that is being used as the source for the model.
        /// </summary>
        public string DatabaseSourceObj
        {
            get { return this.databaseSourceObj; }
            set 
            {
                if (value != this.databaseSourceObj)
                {
                    this.databaseSourceObj = value;
                    NotifyPropertyChanged("DatabaseSourceObj");
                }
            }
        }

        #endregion gen code results

        /// <summary>
        /// Gets whether the code inspection can be performed.
        /// </summary>
        /// <remarks>
        /// Code inspection can be performed if the source code can be parsed. If so, the properties and CRUD 
        /// methods can be generated.
        /// </remarks>
        public bool CanInspectCode
        {
            get { return this.GenCodeStatusColor == EFGlobals.BrushGreen; }
        }

        #endregion properties

        protected VMBaseGenCode()
        { }

        /// <summary>
        /// Performs any initialization common to all derived classes.
        /// </summary>
        protected virtual void CommonInit()
        { }

        #region class generation helpers

        /// <summary>
        /// Saves the generated code to a file.
        /// </summary>
        /// <param name="path">The path by to which the file is to be saved.</param>
        /// <param name="fileName">The name of the file</param>
        /// <param name="overwriteExisting">Flag indicating whether an existing file is to be overwritten</param>
        /// <param name="code">The generated code to be saved.</param>
        /// <param name="isViewModel">Flag indicating whether the file holds the viewmodel class.</param>
        protected virtual void SaveAsFile(string path, string fileName, bool overwriteExisting, string code, bool isViewModel)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            string fullPath = Path.Combine(path, fileName);
            if ((File.Exists(fullPath)) && (!overwriteExisting))
            {
                int i = 1;
                do
                {
                    i++;
                    fullPath = Path.Combine(path, string.Format("{0}({1}){2}",
                        Path.GetFileNameWithoutExtension(fileName), i, Path.GetExtension(fileName)));
                } while (File.Exists(fullPath));
            }

            File.WriteAllText(fullPath, code);
            if (isViewModel)
            {
                this.ViewmodelFileName = fullPath;
            }
            else
            {
                this.ModelFileName = fullPath;
            }
        }

        /// <summary>
        /// Makes the methods containing the data access logic (create, retrieve, update, delete) for the model class.
        /// </summary>
        /// <param name="code">The StringBuilder object containting the generated code.</param>
        protected virtual void MakeCrudProperties(ref StringBuilder code)
        { }

        /// <summary>
        /// Makes the public properties in the model class for the columns in the returned query from the database query on the associted
        /// table.
        /// </summary>
        /// <param name="code">The StringBuilder object containting the generated code.</param>
        protected virtual void MakeEntityProperties(ref StringBuilder code)
        { }

        #endregion class generation helpers

        #region model class generation helpers

        /// <summary>
        /// Generates a code string containing the model class definition.
        /// </summary>
        /// <returns>A string containing the C# code defining the model class.</returns>
        /// <remarks>
        /// This code string assumes the class has all expected fields, properties, and methods in place for
        /// the class definition, including the class name and what it inherits from, and the custom 
        /// using statement(s).
        /// </remarks>
        protected virtual string GenerateModel(GeneratorSettings genSettings, string modelNamespace, 
            string className, string inherits, string inheritsNamespace)
        {
            StringBuilder code = new StringBuilder();

            // Make the usual comments about the source code and field list and put in the base usings
            this.MakeGeneratedFileComment(ref code, false);
            code.Append(this.AppSettings.CodeSnippetModelUsings);
            code.AppendLine();

            // Check for identity column
            VMReturnedColumn identityColumn = (from x in this.ReturnedColumns where ((DataColumn)x.Model).IsKeyColumn() select x).FirstOrDefault();
            if (identityColumn != null)
            {
                this.AddCommentLine("// Auto-incrementing column detected - add the following using to support standard C# attributes.", ref code);
                this.AddCommentLine("// If you haven't already, add a reference to System.ComponbentModel.DataAnnotations to the ", ref code);
                this.AddCommentLine("// applicable assembly in your application.", ref code);
                code.AppendLine("using System.ComponentModel.DataAnnotations;");
                code.AppendLine();
            }

            // Start the namespace
            code.AppendFormat("namespace {0}", this.AppSettings.ModelNamespace).AppendLine();
            code.AppendLine("{");

            inherits = inherits.Replace(",", ", ");
            code.AppendFormat("{0}public partial class {1}{2}", Tabs(1), className,
                (!string.IsNullOrEmpty(inherits) ? string.Format(" : {0}", inherits) : ""));
            code.AppendLine();
            code.AppendFormat("{0}{{", Tabs(1)).AppendLine();

            if (this.ReturnedColumns.Count == 0)
            {
                code.AppendFormat("{0}{1}", Tabs(2), "// No columns returned from specified database source component. Cannot populate entity model class.").AppendLine();
            }
            else
            {
                this.StartRegion(ref code, "entity properties", false, true);
                this.MakeModelProperties(genSettings, ref code);
                this.EndRegion(ref code, "entity properties", true, true);

                this.MakeSqlParamProperty(ref code);
                this.MakeModelDatabaseProperties(ref code);
            }

            code.AppendFormat("{0}}} // end class", Tabs(1)).AppendLine();
            code.AppendLine();
            code.AppendLine("} // end namespace");
            return code.ToString();
        }

        /// <summary>
        /// Makes the public properties in the model class for the columns in the returned query from the database query on the associted
        /// table.
        /// </summary>
        /// <param name="code">The StringBuilder object containting the generated code.</param>
        protected virtual void MakeModelProperties(GeneratorSettings genSettings, ref StringBuilder code)
        {
            foreach (VMReturnedColumn column in this.ReturnedColumns)
            {
                if (!string.IsNullOrEmpty(genSettings.ModelAttributes))
                {
                    code.AppendFormat("{0}{1}", Tabs(2), NormalizeAttributes(genSettings.ModelAttributes)).AppendLine();
                }

                string[] parts = column.AsModelProperty.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
                foreach (string line in parts)
                {
                    code.AppendFormat("{0}{1}", Tabs(2), line).AppendLine();
                }
            }
        }

        /// <summary>
        /// Makes a region encompassing the database definitions associated with the entity definition: CRUD methods, Sql parameter list method.
        /// </summary>
        /// <param name="code">THe StringBuilder object containing the generated entity class code.</param>
        protected virtual void MakeModelDatabaseProperties(ref StringBuilder code)
        {
            StartRegion(ref code, "database properties", true, true);
            if (this.DBObjectType == DBObjectType.Table)
            {
                this.MakeCrudProperties(ref code);
            }
            else
            {
                AddCommentLine(string.Format("{0}// Entities for views and stored procedures cannot have SqlParameter[] properties or CRUD operations", Tabs(2)), ref code);
            }            
            EndRegion(ref code, "database properties", true, true);
        }

        /// <summary>
        /// Makes the property that returns an array of SqlParameter[] objects, one for each column in the returned query.
        /// </summary>
        /// <param name="code">The StringBuilder object containting the generated entity class code.</param>
        protected virtual void MakeSqlParamProperty(ref StringBuilder code)
        {
            if ((this.DBObjectType == DBObjectType.Table) && (this.AppSettings.ModelAddSqlParam || this.AppSettings.ModelMakeCRUDProperties))
            {
                string colFormatReader = string.Format(
                    "{{0}}new SqlParameter(\"@{{1}}\"{{2}}, {0}),",
                    "{1,-" + string.Format("{0}", this.ReturnedColumns.LongestPropertyName) + "}");

                code.AppendFormat("{0}public SqlParameter[] SqlParameters", Tabs(2)).AppendLine();
                code.AppendFormat("{0}{{", Tabs(2)).AppendLine();
                code.AppendFormat("{0}get", Tabs(3)).AppendLine();
                code.AppendFormat("{0}{{", Tabs(3)).AppendLine();
                code.AppendFormat("{0}return new SqlParameter[]", Tabs(4)).AppendLine();
                code.AppendFormat("{0}{{", Tabs(4)).AppendLine();
                foreach (VMReturnedColumn column in this.ReturnedColumns)
                {
                    string pad = new string(' ', this.ReturnedColumns.LongestPropertyName - column.ColumnName.Length);
                    code.AppendFormat(colFormatReader, Tabs(5), column.ColumnName, pad).AppendLine();
                }
                code.AppendFormat("{0}}};", Tabs(4)).AppendLine();
                code.AppendFormat("{0}}}", Tabs(3)).AppendLine();
                code.AppendFormat("{0}}}", Tabs(2)).AppendLine();
            }
        }

        /// <summary>
        /// Returns the substituion value used in the auto-generated code that indicates the type of the database object
        /// that was the source of the query result for the entity.
        /// </summary>
        /// <returns>(See description)</returns>
        protected string DBObjectTypeName()
        {
            string name = string.Empty;
            switch (this.DBObjectType)
            {
                case DBObjectType.StoredProc:
                    name = "stored procedure";
                    break;
                case DBObjectType.Table:
                case DBObjectType.View:
                    name = this.DBObjectType.ToString().ToLower();
                    break;
                default:
                    name = "NOT SET!";
                    break;
            }
            return name;
        }
        
        /// <summary>
        /// Makes the comment at the top of the generated code files.
        /// </summary>
        /// <param name="code">The StringBuilder object where the comment StringBuilder output is appended.</param>
        protected virtual void MakeGeneratedFileComment(ref StringBuilder code, bool isViewModel)
        {
            // Make the usual comments about the source code and field list and put in the base usings
            code.AppendLine("//==================================================================================================");
            code.AppendFormat("// Source object: {0}.{1}.{2} ({3})", this.EFConnString.DatabaseName, this.SchemaName, this.ItemName, this.DBObjectTypeName()).AppendLine();
            code.AppendFormat("// File generated: {0}", DateTime.Now.ToString("yyyy.MM.dd, HH:mm:ss")).AppendLine();
            if (this.AppSettings.IncludeComments) code.AppendLine();
            
            this.AddCommentLine("// This file was generated by EntityFactory. Do not modify this file. When regenerated, the file    ", ref code);
            this.AddCommentLine("// may be overwritten if it already exists and EntityFactory was configured to overwrite existing   ", ref code);
            this.AddCommentLine("// files). Note that the generated class is \"partial\", so if you need to augment the generated    ", ref code);
            this.AddCommentLine("// code, create a new partial extension file and put your custom code in that new file.             ", ref code);
            if (this.AppSettings.IncludeComments) code.AppendLine();

            this.AddCommentLine("// The class name indicates the model (or viewmodel) class name prefix followed by the name of the  ", ref code);
            this.AddCommentLine("// original database object from which the class was generated.                                     ", ref code);
            code.AppendLine("//==================================================================================================");
            code.AppendLine();
        }

        #endregion Model Class  Helpers

        #region viewmodel class generation helpers

        /// <summary>
        /// Generates a code string containing the viewmodel class definition.
        /// </summary>
        /// <returns>A string containing the C# code defining the viewmodel class.</returns>
        /// <remarks>
        /// This code string assumes the class has all expected fields, properties, and methods in place for
        /// the class definition, including the class name and what it inherits from, and the custom 
        /// using statement(s).
        /// </remarks>
        protected virtual string GenerateViewModel(GeneratorSettings genSettings, string nameSpace, string className, string inherits, 
            string inheritsNamespace)
        {
            StringBuilder code = new StringBuilder();

            // Make the usual comments about the source code and field list and put in the base usings
            this.MakeGeneratedFileComment(ref code, true);
            code.Append(this.AppSettings.CodeSnippetViewmodelUsings);
            code.AppendLine();

            // Additional using for the current class
            if ((this.AppSettings.UsingINotifyProperty) || (this.AppSettings.UsingIDataError))
            {
                this.AddCommentLine("// The following using was added to support the INotifyPropertyChanged and/or IDataErrorInfo interfaces.", ref code);
                code.AppendLine("using System.ComponentModel;");
            }
            code.AppendLine();

            // Additional using for the current class
            this.AddCommentLine("// The following using was specified in the Model Namespace setting.", ref code);
            code.AppendFormat("using {0};", this.AppSettings.ModelNamespace).AppendLine();
            code.AppendLine();

            // Additional usings for inherited models and their viewmodels
            if (!string.IsNullOrEmpty(inheritsNamespace))
            {
                this.AddCommentLine("// The following usings were specified in the Inerited Namespaces setting.", ref code);
                string[] parts = inheritsNamespace.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string part in parts)
                {
                    code.AppendFormat("using {0};", part.Trim()).AppendLine();
                }
            }
            code.AppendLine();

            this.AddCommentLine(string.Format("//----------- Generated from database object {0} --------------//", this.DatabaseSourceObj), ref code);
            if (AppSettings.IncludeComments) code.AppendLine();

            // Start the namespace  
            code.AppendFormat("namespace {0}", this.AppSettings.ViewmodelNamespace).AppendLine();
            code.AppendLine("{").AppendLine();

            inherits = inherits.Replace(",", ", ");
            code.AppendFormat("{0}public partial class {1}{2}", Tabs(1), className,
                (!string.IsNullOrEmpty(inherits) ? string.Format(" : {0}", inherits) : "")).AppendLine();
            code.AppendFormat("{0}", Tabs(1)).AppendLine("{");

            if (this.ReturnedColumns.Count == 0)
            {
                code.AppendLine();
                code.AppendFormat("{0}{1}", Tabs(2), "// No columns returned from specified database source component. Cannot populate entity viewmodel class.").AppendLine();
                code.AppendLine();
            }
            else
            {
                this.MakeVMImplementINotify(ref code);
                this.MakeVMImplementIDataError(ref code);

                this.MakeVMFields(ref code);
                this.MakeVMProperties(className, ref code);
                this.MakeVMConstructor(className, ref code);
                this.MakeVMMethods(ref code);
            }
            code.AppendFormat("{0}", Tabs(1)).AppendLine("} // end class").AppendLine();
            code.AppendLine("} // end namespace");
            return code.ToString();
        }

        /// <summary>
        /// Makes the fields in the generated viewmodel for each returned column from the query on the database object.
        /// </summary>
        /// <param name="code">The StringBuilder object for the generated code.</param>
        protected virtual void MakeVMFields(ref StringBuilder code)
        {
            this.StartRegion(ref code, "fields", false, true);
            foreach (VMReturnedColumn column in this.ReturnedColumns)
            {
                code.AppendFormat("{0}{1}", Tabs(2), column.AsViewModelFieldDeclaration).AppendLine();
            }
            this.EndRegion(ref code, "fields", true, true);
        }

        /// <summary>
        /// Makes the properties in the viewmodel class for each returned column in the query on the database object.
        /// </summary>
        /// <param name="code">The StringBuilder object for the generated code.</param>
        protected virtual void MakeVMProperties(string className, ref StringBuilder code)
        {
            StartRegion(ref code, "properties", false, true);

            if (className.StartsWith(this.AppSettings.ViewmodelPrefix))
            {
                className = className.Substring(AppSettings.ViewmodelPrefix.Length);
            }
            this.AddCommentLine(string.Format("{0}/// <summary>", Tabs(2)), ref code);
            this.AddCommentLine(string.Format("{0}/// Model (generated from database source object)", Tabs(2)), ref code);
            this.AddCommentLine(string.Format("{0}/// </summary>", Tabs(2)), ref code);
            code.AppendFormat("{0}protected {1} Model {{ get; set; }}", Tabs(2), className).AppendLine();
            code.AppendLine();

            foreach (VMReturnedColumn column in this.ReturnedColumns)
            {
                code.AppendFormat("{0}", column.GetAsViewModelProperty(2));
            }
            EndRegion(ref code, "properties", true, true);
        }

        /// <summary>
        /// Makes the constructor for the viewmodel class.
        /// </summary>
        /// <param name="className">The name of the viewmodel class.</param>
        /// <param name="code">The StringBuilder object for the generated code.</param>
        protected virtual void MakeVMConstructor(string className, ref StringBuilder code)
        {
            StartRegion(ref code, "constructors", false, true);

            this.AddCommentLine(string.Format("{0}/// <summary>", Tabs(2)), ref code);
            this.AddCommentLine(string.Format("{0}/// Default constructor", Tabs(2)), ref code);
            this.AddCommentLine(string.Format("{0}/// </summary>", Tabs(2)), ref code);
            code.AppendFormat("{0}public {1}()", Tabs(2), className).AppendLine();
            code.AppendFormat("{0}{{", Tabs(2)).AppendLine();
            code.AppendFormat("{0}}}", Tabs(2)).AppendLine();
            code.AppendLine();

            string x = className;
            if (x.StartsWith(this.AppSettings.ViewmodelPrefix))
            {
                x = x.Substring(this.AppSettings.ViewmodelPrefix.Length);
            }

            this.AddCommentLine(string.Format("{0}/// <summary>", Tabs(2)), ref code);
            this.AddCommentLine(string.Format("{0}/// Default constructor", Tabs(2)), ref code);
            this.AddCommentLine(string.Format("{0}/// </summary>", Tabs(2)), ref code);
            code.AppendFormat("{0}/// <summary>", Tabs(2)).AppendLine();
            code.AppendFormat("{0}/// Default constructor", Tabs(2)).AppendLine();
            code.AppendFormat("{0}/// </summary>", Tabs(2)).AppendLine();
            code.AppendFormat("{0}public {1}({2} model)", Tabs(2), className, x).AppendLine();
            code.AppendFormat("{0}{{", Tabs(2)).AppendLine();
            code.AppendFormat("{0}this.Model = model;", Tabs(3)).AppendLine();
            code.AppendFormat("{0}}}", Tabs(2)).AppendLine();
            code.AppendLine();

            EndRegion(ref code, "constructors", true, true);
        }

        /// <summary>
        /// Makes the methods in the viewmodel class.
        /// </summary>
        /// <param name="code">The StringBuilder object for the generated code.</param>
        protected virtual void MakeVMMethods(ref StringBuilder code)
        {
        }

        /// <summary>
        /// Makes the region for the INotifyPropertyChanged implementation.
        /// </summary>
        /// <param name="code">The StringBuilder object for the generated code.</param>
        protected void MakeVMImplementINotify(ref StringBuilder code)
        {
            if (this.AppSettings.UsingINotifyProperty)
            {
                StartRegion(ref code, "INotifyPropertyChanged implementation", false, true);

                string[] parts = this.AppSettings.CodeSnippetINotifyProperty.Split(
                    new string[] { Environment.NewLine }, StringSplitOptions.None);
                foreach (string line in parts)
                {
                    code.AppendFormat("{0}{1}", Tabs(2), line).AppendLine();
                }
                EndRegion(ref code, "INotifyPropertyChanged implementation", true, true);
            }
        }

        /// <summary>
        /// Makes the region for the IDataErrorInfo implementation.
        /// </summary>
        /// <param name="code">The StringBuilder object for the generated code.</param>
        protected void MakeVMImplementIDataError(ref StringBuilder code)
        {
            if (this.AppSettings.UsingIDataError)
            {
                StartRegion(ref code, "IDataErrorInfo implementation", false, true);

                string[] parts = this.AppSettings.CodeSnippetIDataError.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
                foreach (string line in parts)
                {
                    code.AppendFormat("{0}{1}", Tabs(2), line).AppendLine();
                }
                EndRegion(ref code, "IDataErrorInfo implementation", true, true);
            }
        }

        #endregion viewmodel class generation helpers

        #region general model/viewmodel generation helper methods

        /// <summary>
        /// Returns the string representing the inclusion of a no-class definition.
        /// </summary>
        /// <returns>(See description)</returns>
        protected string GotNoClass()
        {
            string code = "Not Implemented!";
            return code;
        }

        /// <summary>
        /// Adds a comment line to the end of the string. Used for special-purpose comments 
        /// to indicate the settings in which the generated code can be controlled from the 
        /// user interface.
        /// </summary>
        /// <param name="comment">The comment text, containing no comment characters.</param>
        /// <param name="tabCount">The number of tab characters to prepend before the comment text.</param>
        /// <param name="code">A reference to the string builder object containing the output code to which
        /// the comment is to be appended.</param>
        protected void AddCommentLine(string comment, int tabCount, ref StringBuilder code)
        {
            this.AddCommentLine(string.Format("{0}//{1}", EntityFactory.Common.AppGlobals.Tabs(tabCount), comment), ref code);
        }

        /// <summary>
        /// Adds a comment line to the end of the string. Used for special-purpose comments 
        /// to indicate the settings in which the generated code can be controlled from the 
        /// user interface.
        /// </summary>
        /// <param name="comment">The comment text, containing no comment characters.</param>
        /// <param name="code">A reference to the string builder object containing the output code to which
        /// the comment is to be appended.</param>
        protected void AddCommentLine(string comment, ref StringBuilder code)
        {
            if (this.AppSettings.IncludeComments)
            {
                code.AppendLine(comment);
            }
        }

        /// <summary>
        /// Begins a code region.
        /// </summary>
        /// <param name="code">The StringBuilder object containing the generated code.</param>
        /// <param name="name">The descriptive name of the region, without the "region" keyword.</param>
        /// <param name="blankLineBefore">Flag indicating whether a blank line is to appear before the region start.</param>
        /// <param name="blankLineAfter">Flag indicating whether a blank line is to appear after the region start.</param>
        protected void StartRegion(ref StringBuilder code, string name, bool blankLineBefore = true, bool blankLineAfter = true)
        {
            if (this.AppSettings.UseRegions)
            {
                if (blankLineBefore) code.AppendLine();
                code.AppendFormat("{0}#region {1}", Tabs(2), name).AppendLine();
                if (blankLineAfter) code.AppendLine();
            }
        }

        /// <summary>
        /// Ends a code region.
        /// </summary>
        /// <param name="code">The StringBuilder object containing the generated code.</param>
        /// <param name="name">The descriptive name of the region, without the "region" keyword.</param>
        /// <param name="blankLineBefore">Flag indicating whether a blank line is to appear before the region end.</param>
        /// <param name="blankLineAfter">Flag indicating whether a blank line is to appear after the region end.</param>
        protected void EndRegion(ref StringBuilder code, string name, bool blankLineBefore = true, bool blankLineAfter = true)
        {
            if (this.AppSettings.UseRegions)
            {
                if (blankLineBefore) code.AppendLine();
                code.AppendFormat("{0}#endregion {1}", Tabs(2), name).AppendLine();
                if (blankLineAfter) code.AppendLine();
            }
        }

        /// <summary>
        /// Returns a normalized string containing the attributes to applied to the model class.
        /// </summary>
        /// <param name="attributes">The attribute text to normalize.</param>
        /// <returns>The attribute text enclosed in square brackets.</returns>
        protected virtual string NormalizeAttributes(string attributes)
        {
            if (!string.IsNullOrEmpty(attributes))
            {
                if (!attributes.StartsWith("[")) attributes = string.Format("[{0}", attributes);
                if (!attributes.EndsWith("]")) attributes = string.Format("{0}]", attributes);
            }
            return attributes;
        }
 
        /// <summary>
        /// Determines the code generation status in the absence of an exception.
        /// </summary>
        /// <remarks>
        /// The status is based on whether the code generated has a namespace and class definition.
        /// </remarks>
        protected void DetermineCodeGenStatus(string codeStr)
        {
            GenStatus status = GenStatus.FAIL;

            // Remove comments line by line
            List<string> lines = codeStr.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).ToList();
            for (int i = 0; i < lines.Count; i++)
            {
                lines[i] = string.Format("{0}{1}",
                    lines[i].Trim(new char[] { '\t' }).Trim(new char[] { ' ' }),
                    Environment.NewLine);
            }
            lines.RemoveAll(x => x.StartsWith("//"));

            codeStr = string.Empty;
            foreach (string line in lines)
            {
                codeStr = string.Format("{0}{1}", codeStr, line);
            }

            // Render results from source code
            int posNamespaceStart = codeStr.IndexOf("namespace ");
            int posNamespaceEnd = codeStr.LastIndexOf("}");

            int posClass = codeStr.IndexOf(" class ", posNamespaceStart + 1);
            int posClassStart = posClass < 0 ? -1 : codeStr.IndexOf("{", posClass);
            int posClassEnd = posNamespaceEnd < 0 ? -1 : codeStr.LastIndexOf("}", posNamespaceEnd);

            if (codeStr.IndexOf("namespace ") >= 0)
            {
                if (posClass > 0)
                {
                    if (posClassEnd > (posClass + 2))
                    {
                        status = GenStatus.SUCCESS;
                    }
                    else
                    {
                        status = GenStatus.EMPTY;
                    }
                }
            }
            this.GenCodeStatus = status;
        }

        /// <summary>
        /// Determines the code generation status in the absence of an exception.
        /// </summary>
        /// <remarks>
        /// The status is based on whether the code generated has a namespace and class definition.
        /// </remarks>
        /// <param name="code">
        /// The code generated from a successful call.
        /// </param>
        protected void DetermineCodeGenStatus(ref StringBuilder code)
        {
            DetermineCodeGenStatus(code.ToString());
        }

        #endregion general model/viewmodel generation helper methods
    }
}
