/*
 * Maps a FieldOption row that gives, for a table name and field name, a drop-down list, an
 * editable switch, and ordering and visibility in the list and the editor.
 */
using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// FieldOptionEntity (表 FieldOption)
    /// </summary>
    [Table("FieldOption")]
    [PrimaryKey("Id", AutoIncrement = true)]
    public partial class FieldOptionEntity : BaseEntity
    {
        /// <summary>
        /// Id is the key, declared auto-incrementing.
        /// </summary>
        public int Id { get; set; }

        public string DropDownList { get; set; }

        public bool Editable { get; set; }

        public string FieldName { get; set; }

        public int OrderInEditor { get; set; }

        public int OrderInList { get; set; }

        /// <summary>
        /// ShowInList and IsShowInList are separate columns, as are OrderInEditor and
        /// EditableOrder, so setting one does not change the other.
        /// </summary>
        public bool ShowInList { get; set; }

        public string TableName { get; set; }

        public bool IsShowInList { get; set; }

        public int EditableOrder { get; set; }
    }
}
