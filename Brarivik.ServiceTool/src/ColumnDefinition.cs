namespace Brarivik.ServiceTool
{
    /// <summary>
    /// POCO DataContainer of a Column definition
    /// </summary>
    internal class ColumnDefinition
    {
        /// <summary>
        /// Index of the column in the ListView, also the index of its sub-item
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Strings resource key of the column header text
        /// </summary>
        public string TextId { get; set; }

        /// <summary>
        /// Width of this column, set when the column is created
        /// </summary>
        public int TextWidth { get; set; }

        /// <summary>
        /// Field Name for this column.
        /// </summary>
        public string Key {get;set;}
    }
}
