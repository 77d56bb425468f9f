using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using System.Windows.Media;

using ObjectExtensions;
using EntityFactory.Models;
using PaddedwallDAL;
using EntityFactory.Database;
using EntityFactory.Common;

namespace EntityFactory.ViewModels
{
	/// <summary>
	/// View model for a single stored procedure.
	/// </summary>
	public class VMStoredProcItem : VMBaseGenCode
	{
		#region instance variables

		private string procBody;

		#endregion instance variables

		#region properties

		public StoredProcItem Model
		{
			get; set;
		}

		public string ProcBody
		{
			get { return this.procBody; }
			set
			{
				if (value != this.procBody)
				{
					this.procBody = value;
					this.NotifyPropertyChanged("ProcBody");
				}
			}
		}

		/// <summary>
		/// Accessor to the collection of stored procedure parameters.
		/// </summary>
		public ObservableCollection<VMParameterItem> Parameters { get; set; }

		/// <summary>
		/// Stored proc whose mapped parameters are exposed as SqlParameters.
		/// </summary>
		public VMStoredProcItem MappedStoredProc
		{
			get; set;
		}

		/// <summary>
		/// Ellipse to indicate whether to 'Include Parameters' or not
		/// </summary>
		public SolidColorBrush ParamsEllipseColor
		{
			get
			{
				return (this.Parameters != null && this.Parameters.Count > 0) ? EFGlobals.BrushGreen : EFGlobals.BrushTransparent;
			}
		}

		public SolidColorBrush ParamsStrokeColor
		{
			get
			{
				return this.ParamsEllipseColor.Equals(EFGlobals.BrushTransparent) ? EFGlobals.BrushTransparent : EFGlobals.BrushBlack;
			}
		}

		/// <summary>
		/// Ellipse to indicate whether proc is determined to return data
		/// </summary>
		public SolidColorBrush DataEllipseColor
		{
			get
			{
				switch (this.ReturnsData)
				{
					case ReturnType.NO:
						return EFGlobals.BrushRed;
					case ReturnType.MAYBE:
						return EFGlobals.BrushYellow;
					case ReturnType.YES:
						return EFGlobals.BrushGreen;
				}

				return EFGlobals.BrushTransparent;
			}
		}

		/// <summary>
		/// Property to represent this stored proc as a prototype
		/// such as: ProcName( param1, param2 )
		/// </summary>
		public string AsPrototype
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				sb.Append(this.ItemName);

				if (Parameters != null)
				{
					if (Parameters.Count == 0)
					{
						sb.Append("( )");
					}
					else
					{
						sb.Append("( ");
						foreach (var param in this.Parameters)
						{
							sb.AppendFormat("{0}, ", param.ToString());
						}
						sb.Append(" )");
					}
				}
				else
				{
					sb.Append("( )");
				}

				//string builder just makes it too easy to dump a comma into a string
				return sb.ToString().Replace(",  )", " )");
			}
		}

		/// <summary>
		/// An array of actual SqlParamters that represent the parameters used to call this stored proc. This is used primarily to execute the
		/// stored proc in order to discover the columns in its data table.
		/// </summary>
		public SqlParameter[] AsSqlParameters
		{
			get
			{
				List<SqlParameter> sqlParams = new List<SqlParameter>();

				if (Parameters != null)
				{
					foreach (VMParameterItem outerParamItem in Parameters)
					{
						object castObj;
						outerParamItem.CastValue(out castObj);

						if (outerParamItem.PassAsNull)
						{
							castObj = DBNull.Value;
						}

						SqlParameter sp = new SqlParameter()
						{
							ParameterName = outerParamItem.ParameterName,
							SqlDbType = EFGlobals.ConvertToDBType(outerParamItem.ParameterType, 0),
							Size = outerParamItem.ParameterLength,
							Value = castObj
						};
						sqlParams.Add(sp);
					}
				}

				return sqlParams.ToArray();
			}
		}

		#endregion properties

		#region constructors
		public VMStoredProcItem() : base()
		{
			this.CommonInit();
		}

		public VMStoredProcItem(StoredProcItem model) : base()
		{
			this.CommonInit();

			this.Parameters = new ObservableCollection<VMParameterItem>();
			this.Attributes = new VMAttributeItems();
			this.MappedStoredProc = null;
			this.Model = model;
			this.UpdateFromModel(model);
			this.NormalizeBody();
			this.GeneratedClassName = string.Empty;
			if (this.Model != null)
			{
				Model.ProcBody = string.Empty;
			}
		}
		#endregion constructors

		#region methods

		public override string ToString()
		{
			return this.ItemName;
		}

		#region protected methods

		protected override void CommonInit()
		{
			base.CommonInit();
			this.MappedStoredProc = null;
			this.DBObjectType = DBObjectType.StoredProc;
			this.ReturnsData = ReturnType.UNKNOWN;
		}

		/// <summary>
		/// New lines should be the ONLY white space character by the time this is done
		/// </summary>
		protected override void NormalizeBody()
		{
			this.ProcBody = this.ProcBody.TrimStart('\t');
			this.ProcBody = this.ProcBody.TrimStart(' ');

			string[] lines = this.ProcBody.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

			this.ProcBody = string.Empty;
			for (int i = 0; i < lines.Length; i++)
			{
				string line = lines[i].TrimStart('\t').TrimStart(' ');
				this.ProcBody = string.Format("{0}{1}{2}", this.ProcBody, line, Environment.NewLine);
			}

			// replace tabs with spaces
			this.ProcBody = this.ProcBody.ReplaceAll("\t", " ");

			// removes block and line comments
			this.RemoveComments();

			// remove space at end of lines
			this.ProcBody = this.ProcBody.ReplaceAll("\r\n ", "\r\n");

			// replace '( ' with '('
			this.ProcBody = this.ProcBody.ReplaceAll("( ", "(");

			// replace double spaces with single
			this.ProcBody = this.ProcBody.ReplaceAll("  ", " ");

			// check for select at the start of the proc body
			this.DetermineReturn();
		}

		protected override void RemoveComments()
		{
			string body = this.ProcBody.Trim().Trim('\r', '\n').Trim();
			bool replaced = false;
			string prefix = string.Empty;
			string postfix = string.Empty;
			do
			{
				replaced = false;
				int pos0 = body.IndexOf("/*");
				int pos1 = body.Length;
				if (pos0 >= 0)
				{
					replaced = true;
					prefix = body.Substring(0, pos0);
					body = body.Substring(pos0 + 2);
					pos1 = body.IndexOf("*/") + 2;
					postfix = body.Substring(pos1);
					body = prefix + postfix;
				}
			} while (replaced);

			do
			{
				replaced = false;
				int pos0 = body.IndexOf("--");
				int pos1 = body.Length;
				if (pos0 >= 0)
				{
					replaced = true;
					prefix = body.Substring(0, pos0);
					body = body.Substring(pos0 + 2);
					pos1 = body.IndexOf("\r\n");
					postfix = pos1 < 0 ? string.Empty : body.Substring(pos1 + 2);
					body = prefix + postfix;
				}
			} while (replaced);

			this.ProcBody = body;
		}

		protected override void DetermineReturn()
		{
			var body = this.TrimCreate(this.ProcBody);
			this.ReturnsData = (EFGlobals.ContainsAcceptableSQL(body, true) ? ReturnType.YES : ReturnType.MAYBE);

		}

		protected string TrimCreate(string query)
		{
			query = query.TrimStart("CREATE ", true);
			return query;
		}
		#endregion protected methods

		public override bool Execute()
		{
			bool executed = false;

			SqlParameter[] sqlParams = null;
			ExecuteException = null;
			try
			{
				sqlParams = (this.Parameters == null || this.Parameters.Count == 0) ? null : this.AsSqlParameters;
				this.Schema = Singleton<BLLSingleton>.Instance.BLL.ExecuteStoredProcToDataTable(
					string.Format("{0}.{1}", this.SchemaName, this.ItemName), 
					sqlParams);
				if (this.Schema != null)
				{
					this.ReturnedColumns = new VMReturnedColumns(this.Schema.Columns);
					executed = true;
				}
				GenCodeStatus = GenStatus.SUCCESS;
			}
			catch (Exception e)
			{
				ExecuteException = e;
				GenCodeStatus = GenStatus.FAIL;
			}

			return executed;
		}

		/// <summary>
		/// In StoredProcItems we add the class definition instead of the Mapping instructions
		/// </summary>
		/// <param name="genSettings"></param>
		/// <param name="className"></param>
		/// <param name="inheritedClasses"></param>
		/// <returns></returns>
		protected override string AddModelDefinition(GeneratorSettings genSettings, string className, string inheritedClasses)
		{
			bool isMap = false; // this flow provides special handling with NO formatting for mapping code

			StringBuilder sb = new StringBuilder();

			GeneratedClassName = className;

			if(ExecuteException != null)
			{
				sb.AppendFormat("{0}// EMPTY CLASS!!!", AppGlobals.Tabs(1)).AppendLine();
				sb.AppendFormat("{0}// An exception was thrown by ADO.Net when Entity Factory attempted to execute ", AppGlobals.Tabs(1)).AppendLine();
				sb.AppendFormat("{0}// the stored procedure associated with ths model (probably due to defensive code", AppGlobals.Tabs(1)).AppendLine();
				sb.AppendFormat("{0}// in the stored procedure. The exception thrown was:", AppGlobals.Tabs(1)).AppendLine();
				sb.AppendFormat("{0}// ", AppGlobals.Tabs(1)).AppendLine();
				sb.AppendFormat("{0}// {1}", AppGlobals.Tabs(1), ExecuteException.Message).AppendLine();
			}
			else
			{
				if (ReturnedColumns.Count == 0)
				{
					sb.AppendFormat("{0}// EMPTY CLASS!!!", AppGlobals.Tabs(1)).AppendLine();
					sb.AppendFormat("{0}// No dataset was detected. You may have to generate this class individually ", AppGlobals.Tabs(1)).AppendLine();
					sb.AppendFormat("{0}// because one or more parameters must be manually specified in order for the ", AppGlobals.Tabs(1)).AppendLine();
					sb.AppendFormat("{0}// stored proc to be coerced into returning a dataset.", AppGlobals.Tabs(1)).AppendLine();
					sb.AppendLine();
					this.GenCodeStatus = GenStatus.EMPTY;
				}

				string inherits = string.IsNullOrEmpty(inheritedClasses) ? VMAppSettings.Settings.ModelInherits : inheritedClasses;
				sb.AppendFormat("{0}public partial class {1}", AppGlobals.Tabs(1), className);
				if (!string.IsNullOrEmpty(inherits))
				{
					sb.AppendFormat(" : {0}", inherits);
				}
				sb.AppendLine();

				sb.AppendFormat("{0}", AppGlobals.Tabs(1)).AppendLine("{");

				sb.AppendFormat("{0}// All properties mapped to a SqlParameter are decorated with the CanDbInsert ", AppGlobals.Tabs(2)).AppendLine();
				sb.AppendFormat("{0}// attribute so they can be included in the SqlParameter return value(s).", AppGlobals.Tabs(2)).AppendLine();
				sb.AppendLine();

				// align data properties
				int maxIdentifierLength = 0;
				foreach (var item in this.ReturnedColumns)
				{
					maxIdentifierLength = Math.Max(maxIdentifierLength, item.ColumnName.Length + 1);
				}

				string format = "{0}{1" + (isMap
					? "} "
					: ",-" + string.Format("{0}", 16 + maxIdentifierLength) + "}{{ get; set; }}");

				this.StartRegion(ref sb, "properties", false, false);

				// start properties

				foreach (var item in this.ReturnedColumns)
				{
					// add any requested attributes
					if(!string.IsNullOrEmpty(genSettings.ModelAttributes))
					{
						string attr = string.Format("[{0}]", genSettings.ModelAttributes);
						attr = attr.Replace("[[", "[");
						attr = attr.Replace("]]", "]");
						sb.AppendFormat("{0}{1}", AppGlobals.Tabs(2), attr).AppendLine();
					}
					sb.AppendFormat(format, AppGlobals.Tabs(2), item.AsModelProperty).AppendLine();
				}
				this.EndRegion(ref sb, "model properties", false, false);

				// this genSetting controls the adding of the mapping parameters property directly 
				// to the files without writing that property into the file that is overwritten on every generation
				// applicaiton. Doing this could bang up property ordering if we instead chose to add the mapping
				// property in those files as well (which can be done because of how C# partial classes work)
				if(AppSettings.ModelAddSqlParam)
				{
					this.StartRegion(ref sb, "database properties", false, false);
				}

				if (genSettings.CreateSqlParams)
				{

					if (isMap)
					{
						sb.AppendLine();
						VMStoredProcItem mappedProc = this.MappedStoredProc;
						if (mappedProc.Parameters.Where(x => x.MappedColumn != null).FirstOrDefault() != null)
						{
							bool shouldUseNullableParent = false;

							if (!shouldUseNullableParent)
							{
								sb.AppendLine(this.AddMappedSqlParamProperty(string.Empty));
							}
						}
					}
				}

				if (AppSettings.ModelAddSqlParam)
				{
					this.EndRegion(ref sb, "database properties", false, false);
				}
				// end properties

				sb.AppendFormat("{0}", AppGlobals.Tabs(1));
				sb.AppendLine("}");
			}

			string classCode = sb.ToString();

			return classCode;
		}

		/// <summary>
		/// Adds a property to the currently selected stored proc that exposes an array of sql params that can be used to execute
		/// that proc.
		/// </summary>
		/// <returns></returns>
		protected override string AddMappedSqlParamProperty(string postfix)
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("{0}public SqlParameter[] SqlParams_{1}{2}", AppGlobals.Tabs(2), this.MappedStoredProc.ItemName, postfix).AppendLine();
			sb.AppendFormat("{0}{{", AppGlobals.Tabs(2)).AppendLine();
			sb.AppendFormat("{0}get", AppGlobals.Tabs(3)).AppendLine();
			sb.AppendFormat("{0}{{", AppGlobals.Tabs(3)).AppendLine();
			sb.AppendFormat("{0}SqlParameter[] value = new SqlParameter[]", AppGlobals.Tabs(4)).AppendLine();
			sb.AppendFormat("{0}{{", AppGlobals.Tabs(4)).AppendLine();
			foreach (var item in this.MappedStoredProc.Parameters.Where(x => x.MappedColumn != null))
			{
				sb.AppendFormat("{0}new SqlParameter(\"{1}\", this.{2})," ,
					AppGlobals.Tabs(5),
					item.ParameterName,
					item.MappedColumn.ColumnName).AppendLine();
			}
			sb.AppendFormat("{0}}};", AppGlobals.Tabs(4)).AppendLine();
			sb.AppendFormat("{0}return value;", AppGlobals.Tabs(4)).AppendLine();
			sb.AppendFormat("{0}}}", AppGlobals.Tabs(3)).AppendLine();
			sb.AppendFormat("{0}}}", AppGlobals.Tabs(2)).AppendLine();
			string addMappingProperty = sb.ToString();
			return addMappingProperty;
		}

		public override void Generate(GeneratorSettings genSettings)
		{
			this.ModelGenerated = false;
			this.ViewmodelGenerated = false;
			this.ModelFileName = string.Empty;
			this.ViewmodelFileName = string.Empty;
			this.GenCodeStatus = GenStatus.NONE;

			string newClassName = string.Format("{0}{1}", AppSettings.ModelPrefix, ItemName.Replace("_", ""));

			bool hasDefaultedParameters = true;
			// give sensible values to all non-optional pramaters
			if (this.Parameters.Count > 0)
			{
				var undefinedParams = this.Parameters.Where(x => !x.HasDefaultValue && string.IsNullOrEmpty(x.ParameterValue));
				foreach (var param in undefinedParams)
				{
					hasDefaultedParameters = true;
					switch (param.CompatibleNetType.ToUpper())
					{
						case "STRING":
							param.ParameterValue = "1";
							break;
						case "BYTE":
						case "INT16":
						case "INT32":
						case "INT64":
							param.ParameterValue = "0";
							break;
						case "FLOAT":
						case "DOUBLE":
							param.ParameterValue = "0.0";
							break;
						case "BOOLEAN":
							param.ParameterValue = "0";
							break;
						case "DATETIME":
							param.ParameterValue = new DateTime(1900, 1, 1).ToString();
							break;
						default:
							hasDefaultedParameters = false;
							break;
					}
					if (!hasDefaultedParameters)
					{
						break;
					}
				}
			}

			// If we can't give every parameter a value then the generation is flagged as failed
			if (hasDefaultedParameters)
			{
				try
				{
					bool executed = this.Execute();
					if (executed)
					{
						string classCode = string.Empty;

						if (genSettings.GenModelFiles)
						{
							classCode = this.GenerateModel(genSettings, AppSettings.ModelNamespace, newClassName,
								AppSettings.ModelInherits, AppSettings.ModelInheritsNamespace);
							this.ModelFileName = string.Format("{0}.cs", newClassName);
							this.SaveAsFile(AppSettings.LastModelPath, ModelFileName, genSettings.OverwriteModelFiles, classCode, false);
							this.ModelGenerated = true;
						}
						if (genSettings.GenViewmodelFiles)
						{
							classCode = string.Empty;
							newClassName = string.Format("{0}{1}", AppSettings.ViewmodelPrefix, newClassName);
							this.ViewmodelFileName = string.Format("{0}.cs", newClassName);
							classCode = this.GenerateViewModel(genSettings, AppSettings.ViewmodelNamespace, newClassName,
								AppSettings.ViewmodelInherits, AppSettings.ViewmodelInheritsNamespace);
							SaveAsFile(AppSettings.LastViewmodelPath, ViewmodelFileName, genSettings.OverwriteViewmodelFiles, classCode, true);
							this.ViewmodelGenerated = true;
						}

						this.DetermineCodeGenStatus(classCode);
					}
				}
				catch (Exception)
				{
					this.GenCodeStatus = GenStatus.FAIL;
				}

			}
			else
			{
				this.GenCodeStatus = GenStatus.FAIL;
			}

			this.NotifyPropertyChanged("ModelFiles");
			this.NotifyPropertyChanged("ViewmodelFiles");
		}
		#endregion methods
	}
}
