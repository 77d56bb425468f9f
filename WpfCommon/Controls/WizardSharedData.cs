/*
 * Keyed store of WizardSharedDataItem objects built on an observable collection, so adding or
 * removing an item raises collection-change notifications. Keys are matched by exact,
 * case-sensitive string comparison in a linear scan. AddUpdateItem keeps at most one item per name
 * by updating an existing one in place. The wizard itself uses it for the page list under
 * "WizardPages" and the last clicked button under "LastWizButtonClicked".
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace WpfCommon.Controls
{
    /// <summary>
    /// A helper class for sharing data between wizard pages. This collection
    /// should contain objects that are to be shared. Each of the wizard's
    /// page's should read/write to the items in the collection. All pages within
    /// the wizard have access to this object.
    /// </summary>
    public class WizardSharedData : ObservableCollection<WizardSharedDataItem>
    {
        /// <summary>
        /// Determines if an item with the specified key name exists
        /// in the collection.
        /// </summary>
        /// <param name="key">A string that represents the key.</param>
        /// <returns>A Boolean that indicates if an item with the specified key exists.</returns>
        public bool Contains(string key)
        {
            var result = true;
            // This overload takes a key, not an item, so with a string argument it searches by
            // Name. A null key matches an item whose Name is null.
            var myItem = this.Where(x => x.Name == key).FirstOrDefault();

            result = myItem != null;
            return result;
        }

        /// <summary>
        /// Creates or updates the named item in the shared data collection.
        /// </summary>
        /// <param name="name">The name of the item to be created if it doesn't exist or the item to be updated.</param>
        /// <param name="value">The item to be added or updated in the collection.</param>
        /// <returns>WizardSharedDataItem that represents the object that contains the given object.</returns>
        public WizardSharedDataItem AddUpdateItem(string name, object value)
        {
            // Lookup and insert share one scan, so a repeated name never creates a second item.
            var myItem = this.Where(x => x.Name == name).FirstOrDefault();

            if (myItem == null)
            {
                // add the item
                myItem = new WizardSharedDataItem() { Name = name, Value = value };
                // Only this branch changes the collection and raises a change notification. The
                // update branch passes the new value to the existing item's Update and keeps that
                // item in the collection.
                this.Add(myItem);
            }
            else
            {
                // update the item
                myItem.Update(value);
            }

            return myItem;
        }

        /// <summary>
        /// Retrieves an item from the collection hat matches the given key.
        /// </summary>
        /// <param name="name">The key for the item.</param>
        /// <returns>WizardSharedDataItem that represents the object that contains the given object.</returns>
        public WizardSharedDataItem GetItem(string name)
            => this.Where(x => x.Name == name).FirstOrDefault();

        /// <summary>
        /// Retrieves an item from the collection hat matches the given key.
        /// </summary>
        /// <typeparam name="T">Any class or style of object.</typeparam>
        /// <param name="name">The key for the item.</param>
        /// <returns>An object of type T that represents the object that contains the given object.</returns>
        public T GetItem<T>(string name)
        {
            var item = this.Where(x => x.Name == name).FirstOrDefault();
            // A missing name yields default(T), such as null for a class or 0 for an int. A stored
            // value of another type throws InvalidCastException from the cast.
            T result = item == null ? default(T) : (T)item.Value;
            return result;
        }

        /// <summary>
        /// Removes an item from the collection if it exists.
        /// </summary>
        /// <param name="name">The key for the item.</param>
        public void DeleteItem(string name)
        {
            // A missing name does nothing. Otherwise the first item with that name is removed,
            // which is the only one when items are added through AddUpdateItem.
            if (this.Contains(name))
            {
                var myItem = this.GetItem(name);
                this.Remove(myItem);
                myItem = null;
            }
        }
    }
}
