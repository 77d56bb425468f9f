using EntityFactory.Models;
using System.Collections.ObjectModel;
using WpfCommon;

namespace EntityFactory.ViewModels
{
	/// <summary>
	/// Observable collection of VMParameterItem objects
	/// </summary>
	public class VMParameterItems : ObservableCollection<VMParameterItem>
	{
		#region Constructor
		/// <summary>
		/// Initialize instance that represents ParameterItems objects
		/// </summary>
		public VMParameterItems()
		{
			ParameterItems pi = new ParameterItems();
			foreach (ParameterItem item in pi)
			{
				this.Add(new VMParameterItem(item));
			}

		}  // constructor
		#endregion  // Constructor
	}  // class VMParameterItems
}  // namespace EntityFactory.ViewModels
