namespace Brarivik.ServiceTool
{
    /// <summary>
    /// POCO DataContainer of a Column definition
    /// </summary>
    internal class ColumnDefinition
    {
        /// <summary>
        /// referenced ListId Entry for Text Resource
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Name of the Column
        /// </summary>
        public string TextId { get; set; }

        /// <summary>
        /// Statically Set Width of the columns in this list
        /// </summary>
        public int TextWidth { get; set; }

        /// <summary>
        /// Field Name for this column.
        /// </summary>
        public string Key {get;set;}
    }
}
