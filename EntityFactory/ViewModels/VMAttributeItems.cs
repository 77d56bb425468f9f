/*
 * Holds VMAttributeItem entries in a collection that notifies bound views when items are added or
 * removed.
 */
using System.Collections.ObjectModel;

namespace EntityFactory.ViewModels
{
    public class VMAttributeItems : ObservableCollection<VMAttributeItem>
    {
    }
}
