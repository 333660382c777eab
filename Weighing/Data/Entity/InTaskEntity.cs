/*
 * Maps an InTask row holding order, material and supplier codes and names, price and tax values as
 * nullable decimals, two dates, a ts string and an integer used column.
 */
using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// InTaskEntity (表 InTask)
    /// </summary>
    [Table("InTask")]
    [PrimaryKey("id", AutoIncrement = false)]
    public partial class InTaskEntity : BaseEntity
    {
        /// <summary>
        /// id is a string key declared without auto-increment.
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// createDate and dbilldate are non-nullable, so an unset one reads DateTime.MinValue
        /// rather than null.
        /// </summary>
        public DateTime createDate { get; set; }

        public DateTime dbilldate { get; set; }

        public string matercode { get; set; }

        public string materialspec { get; set; }

        public string matername { get; set; }

        /// <summary>
        /// The decimal? columns from nnum through taxprice stay null when unset, and null there is
        /// distinct from zero in any sum or comparison.
        /// </summary>
        public decimal? nnum { get; set; }

        public decimal? norigmny { get; set; }

        public decimal? norigtaxmny { get; set; }

        public decimal? ntax { get; set; }

        public decimal? ntaxrate { get; set; }

        public string ordercode { get; set; }

        public string pk_material { get; set; }

        public string pk_order_b { get; set; }

        public string pk_supplier { get; set; }

        public decimal? price { get; set; }

        public string suppliercode { get; set; }

        public string suppliername { get; set; }

        public decimal? taxprice { get; set; }

        public string ts { get; set; }

        public string unitname { get; set; }

        /// <summary>
        /// used is an int and is 0 on a new object.
        /// </summary>
        public int used { get; set; }
    }
}
