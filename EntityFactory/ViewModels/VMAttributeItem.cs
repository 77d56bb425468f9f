namespace EntityFactory.ViewModels
{
    using WpfCommon;

    /// <summary>
    /// An individual viewmodel for an attribute item.
    /// </summary>
    /// <seealso cref="WpfCommon.ViewModelNotifiable" />
    public class VMAttributeItem : ViewModelNotifiable
    {
        /// <summary>
        /// Gets or sets the attribute item.
        /// </summary>
        /// <value>The attribute item.</value>
        public string AttribItem { get; set; }

        /// <summary>
        /// Gets or sets the name of the attribute name.
        /// </summary>
        /// <value>The name of the attribute name.</value>
        public string AttribNameName { get; set; }
    }
}
