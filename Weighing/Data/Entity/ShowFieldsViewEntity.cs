/*
 * Maps a ShowFieldsView row listing a field, its names, a display order and two visibility flags.
 */
using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// ShowFieldsViewEntity (表 ShowFieldsView)
    /// </summary>
    [Table("ShowFieldsView")]
    [PrimaryKey("F_Id", AutoIncrement = true)]
    public partial class ShowFieldsViewEntity : BaseEntity
    {
        public int F_Id { get; set; }

        /// <summary>
        /// DisplayOrder and FieldName are stored under columns F_SortCode and F_DataField, the same
        /// names the FIELD_ constants in EntityConsts.cs hold.
        /// </summary>
        [Column("F_SortCode")]
        public int DisplayOrder { get; set; }

        [Column("F_DataField")]
        public string FieldName { get; set; }

        public string FieldsName { get; set; }

        public string LangName { get; set; }

        public bool ShowFlag { get; set; }

        public bool is_dispaly { get; set; }
    }
}
