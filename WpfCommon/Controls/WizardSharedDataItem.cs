/*
 * Keeps one named value that wizard pages share and controls how it is replaced. Update always
 * accepts null and accepts anything when the current value is null. Otherwise it accepts only a
 * value of exactly the same runtime type. It records whether the value changed, matched the old
 * one, or was rejected for its type, and a rejected value leaves the old one in place. The file
 * also declares the enumeration of these outcomes and a two-value direction enumeration.
 */
using ObjectExtensions;

namespace WpfCommon.Controls
{
    /// <summary>
    /// Result of an update attempt of a WizardSharedDataItem
    /// </summary>
    public enum SharedDataUpdateResult
    {
        /// <summary>
        /// Original data, not yet updated
        /// </summary>
        OriginalData,
        /// <summary>
        /// New data was put in place of old data
        /// </summary>
        Updated,
        /// <summary>
        /// The new value matches the existing value
        /// </summary>
        ValuesAreEqual,
        /// <summary>
        /// The type for the new value does not match the existing value
        /// </summary>
        WrongType
    }

    /// <summary>
    /// An individual piece of Wizard data, typically contained in a Wizard data collection.
    /// </summary>
    public class WizardSharedDataItem
    {
        /// <summary>
        /// Starts as OriginalData and is overwritten by each Update call with that call's outcome.
        /// </summary>
        private SharedDataUpdateResult UpdateResult { get; set; }

        /// <summary>
        /// Name for the shared data item
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Value for the shared data item
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// Creates a WizardSharedDataItem with an OriginalData state.
        /// </summary>
        public WizardSharedDataItem() {
            UpdateResult = SharedDataUpdateResult.OriginalData;
        }

        /// <summary>
        /// Creates a WizardSharedDataItem with the specified name and value.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public WizardSharedDataItem(string name, object value) {
            Name = name;
            Value = value;
            UpdateResult = SharedDataUpdateResult.OriginalData;
        }

        /// <summary>
        /// Update the Value contained in the WizardSharedDataItem with a given 'value'.
        /// If the type of new value does not match the type of the old value, then
        /// the Value will not be changed.
        /// </summary>
        /// <param name="value">New value to update to</param>
        public void Update(object value) {
            // A null new value is always stored and counts as Updated, even when Value was already
            // null.
            if (value == null) {
                Value = null;
                UpdateResult = SharedDataUpdateResult.Updated;
                return;
            }

            // When nothing is held yet, any non-null value is taken as it is, which fixes the type
            // that later updates must match.
            if (Value == null) {
                Value = value;
                UpdateResult = SharedDataUpdateResult.Updated;
                return;
            }

            // The runtime types must be identical, not merely assignable, so a subclass instance
            // counts as WrongType. For example, when Value holds int 5, Update(5L) gives WrongType
            // and Value stays 5.
            if (value.GetType() == Value.GetType()) {
                // Values of the same type are compared through CompareEquals. For example, when
                // Value is 5, Update(6) replaces it and gives Updated, while Update(5) leaves it
                // and gives ValuesAreEqual.
                if (!Value.CompareEquals(value, false)) {
                    Value = value;
                    UpdateResult = SharedDataUpdateResult.Updated;
                }
                else {
                    UpdateResult = SharedDataUpdateResult.ValuesAreEqual;
                }
            }
            else {
                UpdateResult = SharedDataUpdateResult.WrongType;
            }
        }
    }
}

namespace WpfCommon
{
    public enum MVVMDirection
    {
        FROM, TO
    }
}
