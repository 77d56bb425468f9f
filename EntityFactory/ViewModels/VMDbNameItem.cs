using WpfCommon;

namespace EntityFactory.ViewModels
{
    public class VMDbNameItem : ViewModelNotifiable
    {
        #region fields

        private string dbName;

        #endregion fields

        #region model

        public EntityFactory.Models.DbNameItem Model { get; set; }

        /// <summary>
        /// Gets or sets the name of the database associaed with the database name model.
        /// </summary>
        public string DbName
        {
            get { return this.dbName; }
            set
            {
                if (value != this.dbName)
                {
                    this.dbName = value;
                    NotifyPropertyChanged("DbName");
                }
            }
        }
        
        #endregion model

        #region constructors

        public VMDbNameItem(EntityFactory.Models.DbNameItem model)
        {
            this.Model = model;
            this.UpdateFromModel<EntityFactory.Models.DbNameItem>(model);
        }

        #endregion constructors

        #region overrides

        /// <summary>
        /// Returns a string representation of this object.
        /// </summary>
        /// <returns>The value of the DbName property.</returns>
        public override string ToString()
        {
            return this.DbName;
        }

        #endregion ToString override
    }
}
