using System;
using System.Data;
using System.Text;
using ObjectExtensions;
using WpfCommon;

namespace EntityFactory.ViewModels
{
	/// <summary>
	/// Manage DataColumn members
	/// </summary>
	public class VMReturnedColumn : ViewModelNotifiable
	{ 
		#region AppSettings
		/// <summary>
		/// Convience, return global settings
		/// </summary>
		public VMAppSettings AppSettings
		{
			get { return VMAppSettings.Settings; }
		}
		#endregion // AppSettings

		#region LongestPropertyName
		/// <summary>
		/// Get/set LongestPropertyName
		/// </summary>
		public int LongestPropertyName { get; set; }
		#endregion // LongestPropertyName

		#region Model
		/// <summary>
		/// Get/set Model
		/// </summary>
		public DataColumn Model { get; set; }
		#endregion  // Model

		#region ColumnName
		private string columnName;
		/// <summary>
		/// Get/set ColumnName
		/// </summary>
		public string ColumnName
		{
			get { return this.columnName; }
			set
			{
				if (value != this.columnName)
				{
					this.columnName = value;
					this.NotifyPropertyChanged("ColumnName");
				}
			}
		}
		#endregion  // ColumnName

		#region DataType
		private System.Type dataType;
		/// <summary>
		/// Get/set DataType
		/// </summary>
		public Type DataType
		{
			get { return this.dataType; }
			set
			{
				if (value != this.dataType)
				{
					this.dataType = value;
					this.NotifyPropertyChanged("DataType");
				}
			}
		}
		#endregion  // DataType

		#region ReadOnly
		private bool readOnly;
		/// <summary>
		/// Get/set ReadOnly
		/// </summary>
		public bool ReadOnly
		{
			get { return this.readOnly; }
			set
			{
				if (value != this.readOnly)
				{
					this.readOnly = value;
					this.NotifyPropertyChanged("ReadOnly");
				}
			}
		}
		#endregion  // ReadOnly

		#region PropertyType
		/// <summary>
		/// Get datatype name, allow system types or user friendly typenames
		/// </summary>
		public string PropertyType
		{
			get {
				string dt = this.dataType.Name;

				if (!this.AppSettings.UseSystemTypes)
				{
					dt = dt.Replace("System.", string.Empty);

					switch (dt)
					{
						case "String":
						case "Double":
							dt = dt.ToLower();
							break;
						case "Boolean":
							dt = "bool";
							break;
						case "Int32":
							dt = "int";
							break;
						case "Int64":
							dt = "long";
							break;
					}
				}
				if (this.AppSettings.UseNullableTypes && dt.ToLower() != "string")
				{
					dt = $"{dt}?";
				}

				return dt;
			}
		}  // PropertyType
		#endregion  // PropertyType

		#region AsModelProperty
		/// <summary>
		/// Get column as model property, includes Data Annotations if asked
		/// </summary>
		public string AsModelProperty
		{
			get {
				string dt = this.PropertyType;

				StringBuilder sb = new StringBuilder();

				if (ExtendDataColumn.IsKeyColumn(this.Model))
				{
					sb.AppendLine("[Key]");
				}

				string annotations = this.DetermineDataAnnotations(this.AppSettings.ModelAnnotateProps);
				if (!string.IsNullOrEmpty(annotations))
				{
					sb.AppendLine(annotations);
				}
				string virt = this.AppSettings.ModelPropsVirtual ? "virtual " : string.Empty;

				sb.AppendFormat("public {0}{1,-8} {2} {{ get; set; }}", virt, dt, this.ColumnName.PadRight(this.LongestPropertyName));
				return sb.ToString();
			}
		}  // AsModelProperty
		#endregion  // AsModelProperty

		#region AsViewmodelFieldName
		/// <summary>
		/// Column name as a viewmodel field name
		/// </summary>
		public string AsViewmodelFieldName
		{
			get {
				string fieldName = string.IsNullOrEmpty(this.AppSettings.ViewmodelFieldNamePrefix) ?
						 this.ColumnName.FirstToLower() : $"{this.AppSettings.ViewmodelFieldNamePrefix}{this.ColumnName}";
				return fieldName;
			}
		}  // AsViewmodelFieldName
		#endregion  // AsViewmodelFieldName

		#region AsViewModelField
		/// <summary>
		/// Get column name as viewmodel field (underlying notifyproperty member)
		/// </summary>
		public string AsViewModelField
		{
			get {
				string dt = this.PropertyType;
				string fieldName = $"{dt,-9} {this.AsViewmodelFieldName}";
				return fieldName;
			}
		}  // AsViewModelField
		#endregion  // AsViewModelField

		#region AsViewModelFieldDeclaration
		/// <summary>
		/// Getas viewmodel field declaration
		/// </summary>
		public string AsViewModelFieldDeclaration
		{
			get {
				string dt = this.dataType.Name;
				string field = $"private {this.AsViewModelField};";
				return field;
			}
		}  // AsViewModelFieldDeclaration
		#endregion  // AsViewModelFieldDeclaration

		#region Constructor
		/// <summary>
		/// Initialize instance to represent a returned table column
		/// </summary>
		/// <param name="model">DataColumn model</param>
		public VMReturnedColumn(DataColumn model)
		{
			this.Model = model;
			this.UpdateFromModel(model);

		}  // constructor
		#endregion  // Constructor

		#region ToString
		/// <summary>
		/// Display object state
		/// </summary>
		/// <returns>string</returns>
		public override string ToString()
		{
			return this.ColumnName;
		}  // ToString
		#endregion  // ToString

		#region Helper methods
		/// <summary>
		/// Tabs
		/// </summary>
		/// <param name="count">Number of tabs</param>
		/// <returns></returns>
		protected virtual string Tabs(int count)
		{
			string retVal = string.Empty;

			return retVal.PadRight(count, '\t');
		}  // Tabs

		private bool AllowNullableStrings(string typeName)
		{
			return this.AppSettings.UsingNetCore3 || typeName != "string";
		}  // AllowNullableStrings
		#endregion // Helper methods

		#region GetAsViewModelProperty
		/// <summary>
		/// Get column as property with underlying field, property contains OnNotifyPropertyChanged
		/// </summary>
		/// <param name="preTabs">tabs to pre-pad the property</param>
		/// <returns>string</returns>
		public string GetAsViewModelProperty(int preTabs)
		{
			string fieldName = this.AsViewmodelFieldName;

			StringBuilder sb = new StringBuilder();
			if (this.AppSettings.IncludeComments)
			{
				sb.AppendFormat("{0}/// <summary>", this.Tabs(preTabs)).AppendLine();
				sb.AppendFormat("{0}/// Get/set {1}", this.Tabs(preTabs), this.ColumnName).AppendLine();
				sb.AppendFormat("{0}/// </summary>", this.Tabs(preTabs)).AppendLine();
			}
			string annotations = this.DetermineDataAnnotations(this.AppSettings.ViewmodelAnnotateProps);
			if (!string.IsNullOrEmpty(annotations))
			{
				sb.AppendFormat("{0}{1}", this.Tabs(preTabs), annotations).AppendLine();
			}

			string virt = this.AppSettings.ViewmodelPropsVirtual ? "virtual " : string.Empty;

			sb.AppendFormat("{0}public {1}{2} {3}", this.Tabs(preTabs), virt, this.PropertyType, this.ColumnName).AppendLine();
			sb.AppendFormat("{0}{{", this.Tabs(preTabs)).AppendLine();
			sb.AppendFormat("{0}get {{ return this.{1}; }}", this.Tabs(preTabs + 1), fieldName).AppendLine();

			sb.AppendFormat("{0}set", this.Tabs(preTabs + 1)).AppendLine();
			sb.AppendFormat("{0}{{", this.Tabs(preTabs + 1)).AppendLine();
			sb.AppendFormat("{0}if (value != this.{1})", this.Tabs(preTabs + 2), fieldName).AppendLine();
			sb.AppendFormat("{0}{{", this.Tabs(preTabs + 2)).AppendLine();
			sb.AppendFormat("{0}this.{1} = value;", this.Tabs(preTabs + 3), fieldName).AppendLine();
			if (this.AppSettings.UsingINotifyProperty)
			{
				sb.AppendFormat("{0}this.NotifyPropertyChanged();", this.Tabs(preTabs + 3)).AppendLine();
			}
			sb.AppendFormat("{0}}}", this.Tabs(preTabs + 2)).AppendLine();
			sb.AppendFormat("{0}}}", this.Tabs(preTabs + 1)).AppendLine();
			sb.AppendFormat("{0}}}", this.Tabs(preTabs)).AppendLine();
			sb.AppendLine();

			return sb.ToString();
		}  // GetAsViewModelProperty
		#endregion  // GetAsViewModelProperty

		/// <summary>
		/// Determine applicable attribute annotations such as StringLength or Required
		/// or other annotations such as DefaultValue etc
		/// </summary>
		/// <param name="annotate">bool to determine if attributes are applicable</param>
		/// <returns></returns>
		public string DetermineDataAnnotations(bool annotate)
		{
			StringBuilder sb = new StringBuilder();
			if (annotate)
			{
				switch (this.Model.DataType.ToString())
				{
					case "System.String":
						if (this.Model.MaxLength > 0)
						{
							sb.AppendFormat("[StringLength({0})]", this.Model.MaxLength);
						}
						break;
				}
			}

			return sb.ToString();
		}  // DetermineDataAnnotations
	}  // class VMReturnedColumn
}  // namespace EntityFactory.ViewModels
