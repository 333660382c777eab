/*
 * Maps a T_PLC_Product row pairing a Code with a goods id and name.
 */
using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// T_PLC_ProductEntity (表 T_PLC_Product)
    /// </summary>
    [Table("T_PLC_Product")]
    [PrimaryKey("ID", AutoIncrement = true)]
    public partial class T_PLC_ProductEntity : BaseEntity
    {
        public int ID { get; set; }

        public string Code { get; set; }

        /// <summary>
        /// GoodsId is a string here, unlike the int GoodsId in GoodsPriceEntity.
        /// </summary>
        public string GoodsId { get; set; }

        public string GoodsName { get; set; }
    }
}
