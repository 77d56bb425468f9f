using System.Collections.ObjectModel;

namespace EntityFactory.ViewModels
{
    /// <summary>
    /// Represents an collection of VMDbNameItem objects.
    /// </summary>
    /// <remarks>
    /// This class does not inherit from ViewModelNotifiable because it is a collection class which
    /// implements its own property change notification methods required by the WinForm and WPF DLLs
    /// for collection objects.
    /// </remarks>
    public class VMDbNameItems : ObservableCollection<VMDbNameItem>
    {
        public VMDbNameItems()
        {
            // Populate the collection with the model list.
            EntityFactory.Models.DbNameItems modelItems = new Models.DbNameItems();
            foreach (EntityFactory.Models.DbNameItem modelItem in modelItems)
            {
                this.Add(new VMDbNameItem(modelItem));
            }
        }
    }
}
