/*
 * Wraps a ParameterItem model as a bindable procedure parameter. The constructor keeps the model
 * and passes it to UpdateFromModel. Each property setter raises a change notification under its
 * own name only when the value changes. The text the user enters in ParameterValue, together with
 * PassAsNull, goes to CastValue, which turns it into a typed object for the type in ParameterType.
 * CastValue only tries this for types listed in TypeIsSupported. ToString, TypeForWizGrid,
 * TypeColor and IsOutputParam are read-only display values worked out on each read from
 * ParameterType, ParameterLength and IsOutputParameter.
 */
using EntityFactory.Models;
using ObjectExtensions;
using PaddedwallDAL;
using System;
using System.Windows.Media;
using WpfCommon;

namespace EntityFactory.ViewModels
{
	/// <summary>
	/// To manage procedure parameters
	/// </summary>
	public class VMParameterItem : ViewModelNotifiable
	{
		#region Model
		/// <summary>
		/// Get/set Model
		/// </summary>
		public ParameterItem Model { get; set; }
		#endregion  // Model

		#region SchemaID
		private int schemaID;
		/// <summary>
		/// Get/set SchemaID
		/// </summary>
		public int SchemaID
		{
			get { return this.schemaID; }
			set
			{
				// The notification fires only when the value really changes, so assigning the same
				// number again does not make bound controls refresh.
				if (value != this.schemaID)
				{
					this.schemaID = value;
					this.NotifyPropertyChanged("SchemaID");
				}
			}
		}
		#endregion  // SchemaID

		#region SchemaName
		private string schemaName;
		/// <summary>
		/// Get/set SchemaName
		/// </summary>
		public string SchemaName
		{
			get { return this.schemaName; }
			set
			{
				// For strings, != compares the text, so setting an equal string that is a separate
				// instance does not raise a notification.
				if (value != this.schemaName)
				{
					this.schemaName = value;
					this.NotifyPropertyChanged("SchemaName");
				}
			}
		}
		#endregion  // SchemaName

		#region ProcObjectID
		private int procObjectID;
		/// <summary>
		/// Get/set ProcObjectID
		/// </summary>
		public int ProcObjectID
		{
			get { return this.procObjectID; }
			set
			{
				if (value != this.procObjectID)
				{
					this.procObjectID = value;
					this.NotifyPropertyChanged("ProcObjectID");
				}
			}
		}
		#endregion  // ProcObjectID

		#region ProcName
		private string procName;
		/// <summary>
		/// Get/set ProcName
		/// </summary>
		public string ProcName
		{
			get { return this.procName; }
			set
			{
				if (value != this.procName)
				{
					this.procName = value;
					this.NotifyPropertyChanged("ProcName");
				}
			}
		}
		#endregion  // ProcName

		#region ParameterID
		private int parameterID;
		/// <summary>
		/// Get/set ParameterID
		/// </summary>
		public int ParameterID
		{
			get { return this.parameterID; }
			set
			{
				if (value != this.parameterID)
				{
					this.parameterID = value;
					this.NotifyPropertyChanged("ParameterID");
				}
			}
		}
		#endregion  // ParameterID

		#region ParameterName
		private string parameterName;
		/// <summary>
		/// Get/set ParameterName
		/// </summary>
		public string ParameterName
		{
			get { return this.parameterName; }
			set
			{
				if (value != this.parameterName)
				{
					this.parameterName = value;
					this.NotifyPropertyChanged("ParameterName");
				}
			}
		}
		#endregion  // ParameterName

		#region ParameterType
		private string parameterType;
		/// <summary>
		/// Get/set ParameterType
		/// </summary>
		public string ParameterType
		{
			get { return this.parameterType; }
			set
			{
				if (value != this.parameterType)
				{
					this.parameterType = value;
					this.NotifyPropertyChanged("ParameterType");
				}
			}
		}
		#endregion  // ParameterType

		#region ParameterLength
		private int parameterLength;
		/// <summary>
		/// Get/set ParameterLength
		/// </summary>
		public int ParameterLength
		{
			get { return this.parameterLength; }
			set
			{
				if (value != this.parameterLength)
				{
					this.parameterLength = value;
					this.NotifyPropertyChanged("ParameterLength");
				}
			}
		}
		#endregion  // ParameterLength

		#region IsOutputParameter
		private bool isOutputParameter;
		/// <summary>
		/// Get/set IsOutputParameter
		/// </summary>
		public bool IsOutputParameter
		{
			get { return this.isOutputParameter; }
			set
			{
				if (value != this.isOutputParameter)
				{
					this.isOutputParameter = value;
					this.NotifyPropertyChanged("IsOutputParameter");
				}
			}
		}
		#endregion  // IsOutputParameter

		#region HasDefaultValue
		private bool hasDefaultValue;
		/// <summary>
		/// Get/set HasDefaultValue
		/// </summary>
		public bool HasDefaultValue
		{
			get { return this.hasDefaultValue; }
			set
			{
				if (value != this.hasDefaultValue)
				{
					this.hasDefaultValue = value;
					this.NotifyPropertyChanged("HasDefaultValue");
				}
			}
		}
		#endregion  // HasDefaultValue

		#region DefaultValue
		private object defaultValue;
		/// <summary>
		/// Get/set DefaultValue
		/// </summary>
		public object DefaultValue
		{
			get { return this.defaultValue; }
			set
			{
				// DefaultValue is typed object, so != compares references here: two separately
				// boxed equal values, such as two boxed 5s, count as different and still raise the
				// notification.
				if (value != this.defaultValue)
				{
					this.defaultValue = value;
					this.NotifyPropertyChanged("DefaultValue");
				}
			}
		}
		#endregion  // DefaultValue

		/// <summary>
		/// Both start null, and only their property setters change them.
		/// </summary>
		private VMReturnedColumn mappedColumn = null;
		private VMReturnedColumns returnedColumns = null;

		#region Constructor
		/// <summary>
		/// Initialize instance
		/// </summary>
		/// <param name="model">ParameterItem</param>
		public VMParameterItem(ParameterItem model)
		{
			// Model is assigned before UpdateFromModel runs, so Model is already set while the
			// properties are being filled from the same instance.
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
			string retVal = $"{this.ParameterName} {this.ParameterType}";
			// The length is added only for the four character types. For example, @Name VARCHAR
			// with length 50 gives "@Name VARCHAR(50)", while @Id INT stays "@Id INT".
			// ParameterType must not be null, because ToUpper is called on it.
			if (this.ParameterType.ToUpper().IsIn("CHAR,VARCHAR,NVARCHAR,NCHAR", true))
			{
				retVal = $"{retVal}({this.ParameterLength})";
			}

			return retVal;
		}  // ToString
		#endregion  // ToString

		#region ParameterValue
		private string parameterValue;
		/// <summary>
		/// Get/set ParameterValue
		/// </summary>
		public string ParameterValue
		{
			get { return this.parameterValue; }
			set
			{
				if (value != this.parameterValue)
				{
					this.parameterValue = value;
					this.NotifyPropertyChanged("ParameterValue");
				}
			}
		}
		#endregion  // ParameterValue

		#region PassAsNull
		private bool passAsNull;
		/// <summary>
		/// Get/set PassAsNull
		/// </summary>
		public bool PassAsNull
		{
			get { return this.passAsNull; }
			set
			{
				if (value != this.passAsNull)
				{
					this.passAsNull = value;
					this.NotifyPropertyChanged("PassAsNull");
				}
			}
		}
		#endregion  // PassAsNull

		#region IsOutputParam
		/// <summary>
		/// Get/set IsOutputParameter as string.
		/// </summary>
		public string IsOutputParam
		{
			// This value is read-only. The IsOutputParameter setter raises notification only under
			// the name "IsOutputParameter", not under this name.
			get { return this.IsOutputParameter ? "Yes" : "No"; }
		}
		#endregion // IsOutputParam

		#region TypeForWizGrid
		/// <summary>
		/// Get type formatted for WizGrid
		/// </summary>
		public string TypeForWizGrid
		{
			get {
				string retVal = this.ParameterType;
				// Uses the same character-type rule as ToString but leaves out the parameter name,
				// so NVARCHAR with length 20 gives "NVARCHAR(20)".
				if (this.ParameterType.ToUpper().IsIn("CHAR,VARCHAR,NVARCHAR,NCHAR", true))
				{
					retVal = $"{retVal}({this.ParameterLength})";
				}

				return retVal;
			}
		}
		#endregion // TypeForWizGrid

		#region IsSupportedType
		/// <summary>
		/// Get IsSupportedType
		/// </summary>
		public bool IsSupportedType
		{
			get { return this.TypeIsSupported(); }
		}
		#endregion // IsSupportedType

		#region TypeColor
		/// <summary>
		/// Get color indicating whether the type is supported
		/// </summary>
		public SolidColorBrush TypeColor
		{
			// Supported types show in black and all other types show in red. The colour is worked
			// out again from TypeIsSupported on every read.
			get { return this.IsSupportedType ? EFGlobals.BrushBlack : EFGlobals.BrushRed; }
		}
		#endregion // TypeColor

		#region MappedColumn
		/// <summary>
		/// Get/set MappedColumn
		/// </summary>
		public VMReturnedColumn MappedColumn
		{
			get { return this.mappedColumn; }
			set
			{
				if (value != this.mappedColumn)
				{
					this.mappedColumn = value;
					this.NotifyPropertyChanged("MappedColumn");
				}
			}
		}
		#endregion  // MappedColumn

		#region ReturnedColumns
		/// <summary>
		/// Get/set ReturnedColumns
		/// </summary>
		public VMReturnedColumns ReturnedColumns
		{
			get { return this.returnedColumns; }
			set
			{
				if (value != this.returnedColumns)
				{
					this.returnedColumns = value;
					this.NotifyPropertyChanged("ReturnedColumns");
				}
			}
		}
		#endregion  // ReturnedColumns

		#region CompatibleNetType
		/// <summary>
		/// Convert DBType to equivalent CLR type
		/// </summary>
		public string CompatibleNetType
		{
			// Type.Name is the short type name without its namespace, so whatever CLR type
			// ConvertFromDBType returns is shown without a namespace prefix.
			get { return EFGlobals.ConvertFromDBType(this.ParameterType).Name; }
		}
		#endregion // CompatibleNetType

		/// <summary>
		/// Is Type supported by this application
		/// </summary>
		/// <returns>bool</returns>
		public bool TypeIsSupported()
		{
			// Thirteen database type names are accepted here. Any other type makes IsSupportedType
			// false, which turns TypeColor red and makes CastValue return false straight away.
			return this.ParameterType.ToUpper().IsIn("BIT,TINYINT,SMALLINT,INT,BIGINT,DATE,DATETIME,VARCHAR,NVARCHAR,CHAR,NCHAR,REAL,FLOAT", true);
		}  // TypeIsSupported

		#region CastValue
		/// <summary>
		/// Cast ParameterValue to ParameterType to populate Value
		/// </summary>
		/// <param name="value">Value to be set</param>
		/// <returns></returns>
		public bool CastValue(out object value)
		{
			// The result starts as the support check and can only go from true to false below. An
			// unsupported type returns false with value left null.
			bool retVal = this.IsSupportedType;

			// An out parameter must be assigned on every path, so value is set to null before any
			// branch runs.
			value = null;
			if (retVal)
			{
				// When PassAsNull is set, ParameterValue is ignored completely. The value becomes
				// whatever GetDefaultValue gives for the CLR type mapped from ParameterType, and
				// the result stays true.
				if (this.PassAsNull)
				{
					Type t = EFGlobals.ConvertFromDBType(this.ParameterType);
					value = t.GetDefaultValue();
				}
				else
				{
					switch (this.ParameterType.ToUpper())
					{
						case "BIT":
							// The interpolation turns a null ParameterValue into an empty string,
							// so it reads as false instead of throwing. After upper-casing, only
							// "1" or "TRUE" (for example from "true") give true. Any other text
							// gives false, and the method still returns true.
							value = ($"{this.ParameterValue?.ToUpper()}".IsIn("1,TRUE", true) ? 1 : 0) == 1;
							break;
						case "TINYINT":
							{
								byte temp;
								// A value that does not parse fails the whole cast. For example,
								// "300" is out of the byte range 0–255. TryParse leaves temp
								// definitely assigned, which is why temp.GetType() compiles on the
								// failure path.
								if (byte.TryParse(this.ParameterValue, out temp))
								{
									value = temp;
								}
								else
								{
									// Failed to cast
									value = temp.GetType().GetDefaultValue();
									retVal = false;
								}
							}
							break;
						case "SMALLINT":
							{
								short temp;
								// SMALLINT maps to short, so text such as "40000" fails and the
								// method returns false.
								if (short.TryParse(this.ParameterValue, out temp))
								{
									value = temp;
								}
								else
								{
									// Failed to cast
									value = temp.GetType().GetDefaultValue();
									retVal = false;
								}
							}
							break;
						case "INT":
							{
								int temp;
								// Text with a decimal part, such as "12.5", does not parse as int,
								// so INT parameters need whole numbers.
								if (int.TryParse(this.ParameterValue, out temp))
								{
									value = temp;
								}
								else
								{
									// Failed to cast
									value = temp.GetType().GetDefaultValue();
									retVal = false;
								}
							}
							break;
						case "BIGINT":
							{
								long temp;
								// BIGINT values are parsed into a 64-bit long.
								if (long.TryParse(this.ParameterValue, out temp))
								{
									value = temp;
								}
								else
								{
									// Failed to cast
									value = temp.GetType().GetDefaultValue();
									retVal = false;
								}
							}
							break;
						case "DATE":
						case "DATETIME":
							{
								DateTime temp;
								// DATE and DATETIME share one branch, so DATE also yields a
								// DateTime and keeps any time part in the text. Parsing uses the
								// current culture's date formats.
								if (DateTime.TryParse(this.ParameterValue, out temp))
								{
									value = temp;
								}
								else
								{
									// Failed to cast
									value = temp.GetType().GetDefaultValue();
									retVal = false;
								}
							}
							break;
						case "VARCHAR":
						case "NVARCHAR":
						case "CHAR":
						case "NCHAR":
							// Trim ParameterValue to the parameter length
							if (this.ParameterValue?.Length > this.ParameterLength)
							{
								this.ParameterValue = this.ParameterValue.Substring(0, this.ParameterLength);
							}
							value = this.ParameterValue;
							break;
						// REAL maps to float and FLOAT maps to double, each parsed with the
						// current culture.
						case "REAL":
							{
								float temp;
								if (float.TryParse(this.ParameterValue, out temp))
								{
									value = temp;
								}
								else
								{
									// Failed to cast
									value = temp.GetType().GetDefaultValue();
									retVal = false;
								}
							}
							break;
						case "FLOAT":
							{
								double temp;
								if (double.TryParse(this.ParameterValue, out temp))
								{
									value = temp;
								}
								else
								{
									// Failed to cast
									value = temp.GetType().GetDefaultValue();
									retVal = false;
								}
							}
							break;
						// Catches any type that passed the support check but has no case here, and
						// reports failure with value still null.
						default:
							retVal = false;
							break;
					}
				}
			}

			// Returns true only for a supported type that either has PassAsNull set or was
			// converted by its case without a parse failure.
			return retVal;
		}  // CastValue
		#endregion  // CastValue

	}  // class VMParameterItem
}  // namespace EntityFactory.ViewModels
