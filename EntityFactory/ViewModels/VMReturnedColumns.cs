using System;
using System.Collections.ObjectModel;
using System.Data;
using WpfCommon;

namespace EntityFactory.ViewModels
{
	/// <summary>
	/// Collection of VMReturnedColumn objects
	/// </summary>
	public class VMReturnedColumns : ObservableCollection<VMReturnedColumn>
	{
		#region Constructor
		/// <summary>
		/// Initialize empty instance
		/// </summary>
		public VMReturnedColumns()
		{
		}  // constructor

		/// <summary>
		/// Initialize instance that represents DataColumnCollection
		/// </summary>
		/// <param name="model">DataColumnCollection model</param>
		public VMReturnedColumns(DataColumnCollection model)
		{
			// Find longest property name
			int longest = 0;
			foreach (DataColumn column in model)
			{
				longest = Math.Max(longest, column.ColumnName.Length);
			}
			this.LongestPropertyName = longest;
			foreach (DataColumn column in model)
			{
				this.Add(new VMReturnedColumn(column)
				{
					LongestPropertyName = longest
				});
			}
		}  // constructor
		#endregion  // Constructor

		/// <summary>
		/// Get/set LongestPropertyName
		/// </summary>
		public int LongestPropertyName { get; set; }

	}  // class VMReturnedColumns
}  // namespace EntityFactory.ViewModels
