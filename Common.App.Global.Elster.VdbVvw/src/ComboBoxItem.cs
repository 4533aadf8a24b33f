namespace Common.App.Global.Elster.VdbVvw
{
    /// <summary>
    /// The combo box item.
    /// </summary>
    public sealed class ComboBoxItem
    {
        /// <summary>
        /// Gets the value.
        /// </summary>
        public object Value { get; private set; }

        /// <summary>
        /// Gets or sets the tag.
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ComboBoxItem"/> class.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        public ComboBoxItem(object value)
        {
            // Value can only be set here, so it stays fixed for the item's lifetime; Tag stays
            // writable for extra data.
            Value = value;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // The list control shows this text for the item. A null Value throws here, so callers
            // must pass a non-null value.
            return Value.ToString();
        }
    }
}
