/*
 * Maps a GoodsPrice row holding only an auto-incrementing ID and a GoodsId.
 */
using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// GoodsPriceEntity (表 GoodsPrice)
    /// </summary>
    [Table("GoodsPrice")]
    [PrimaryKey("ID", AutoIncrement = true)]
    public partial class GoodsPriceEntity : BaseEntity
    {
        public int ID { get; set; }

        /// <summary>
        /// GoodsId is an int and is 0 on a new object.
        /// </summary>
        public int GoodsId { get; set; }
    }
}
