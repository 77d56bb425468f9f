using EntityFactory.Models;

namespace EntityFactory.ViewModels
{
	/// <summary>
	/// Class to represent Query, although not in Db, uses most fields in TableViewItem
	/// </summary>
	public class VMQueryItem : VMTableViewItem
	{
		#region Model
		private QueryItem model;
		#endregion // Model

		#region Constructor
		/// <summary>
		/// Initialize instance that represents query body
		/// </summary>
		/// <param name="query">string query body</param>
		/// <param name="className">Relavant for model and viewmodel, not used for inline</param>
		public VMQueryItem(string query, string className)
		{
			this.model = new QueryItem()
			{
				ItemName = className,
				ItemType = "QUERY",
				SchemaName = ""
			};
			this.UpdateFromModel(this.model);
			this.CommonInit();

			this.QueryText = query;
		}  // constructor
		#endregion // Constructor

		/// <summary>
		/// Common initialization for query and prepared statement
		/// </summary>
		protected override void CommonInit()
		{
			this.ReturnsData = ReturnType.YES;
			this.IsVisible = true;
			this.GenCodeStatus = GenStatus.NONE;
			this.ModelGenerated = false;
			this.ViewmodelGenerated = false;
			this.ModelFileName = string.Empty;
			this.ViewmodelFileName = string.Empty;
			this.DBObjectType = DBObjectType.Query;
		}  // CommonInit

		/// <summary>
		/// Normalize query body
		/// </summary>
		protected override void NormalizeBody()
		{
			// remove comments first so that a return statement in a comment doesn't get picked up by DetermineReturn
			this.RemoveComments();
			this.DetermineReturn();
		}  // NormalizeBody

		/// <summary>
		/// Execute the query
		/// </summary>
		/// <returns>true on success</returns>
		public override bool Execute()
		{
			bool retVal = base.Execute();

			return retVal;
		}  // Execute

		/// <summary>
		/// Generate model and viewmodel source code file
		/// </summary>
		public void Generate()
		{
		}  // Generate
	}  // class VMQueryItem
}  // namespace EntityFactory.ViewModels
