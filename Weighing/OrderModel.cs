/*
 * Maps one row of the order_info table onto a plain object through Table, PrimaryKey and Column
 * attributes, so a data layer can read and write orders by property. Quantities and credit are
 * decimals, most text columns are strings, and status and is_used are stored as integers.
 */
using System;
using Weighing.Comm;

namespace Weighing
{
    /// <summary>
    /// The primary key is declared on KeyId with AutoIncrement off, so the caller must set KeyId
    /// before an insert rather than expect the database to fill it.
    /// </summary>
    [Table("order_info")]
    [PrimaryKey("KeyId",AutoIncrement =false)]
    public class OrderModel
    {
        /// <summary>
        /// KeyId and id are separate columns, keyId and id, so setting one does not set the other.
        /// </summary>
        [Column("keyId")]
        public string KeyId {get;set;}

        [Column("id")]
        public string id { get; set; }

        [Column("completed_quantity")]
        public decimal completedQuantity { get; set; }

        [Column("consignee")]
        public string consignee { get; set; }

        [Column("consigner")]
        public string consigner { get; set; }

        /// <summary>
        /// The creation time is kept as text, while expireTime below is a nullable DateTime, so the
        /// two need different parsing and null handling.
        /// </summary>
        [Column("created_time")]
        public string createdTime { get; set; }

        [Column("expire_time")]
        public DateTime? expireTime { get; set; }

        [Column("credit_amount")]
        public decimal creditAmount { get; set; }

        [Column("memo1")]
        public string memo1 { get; set; }

        [Column("memo3")]
        public string memo3 { get; set; }

        [Column("memo4")]
        public string memo4 { get; set; }

        [Column("memo5")]
        public string memo5 { get; set; }

        [Column("memo10")]
        public string memo10 { get; set; }

        [Column("memo11")]
        public string memo11 { get; set; }

        [Column("memo12")]
        public string memo12 { get; set; }

        [Column("memo13")]
        public string memo13 { get; set; }

        [Column("memo14")]
        public string memo14 { get; set; }

        [Column("memo15")]
        public string memo15 { get; set; }

        [Column("order_quantity")]
        public decimal orderQuantity { get; set; }

        [Column("pound_type")]
        public string poundType { get; set; }

        [Column("serial_number")]
        public string serialNumber { get; set; }

        [Column("specification")]
        public string specification { get; set; }

        [Column("stationid")]
        public string stationId { get; set; }

        [Column("status")]
        public int status { get; set; }

        [Column("surplus_quantity")]
        public decimal surplusQuantity { get; set; }

        [Column("variety")]
        public string variety { get; set; }

        /// <summary>
        /// Mapped to is_used and held as an int, not a bool, matching the integer column.
        /// </summary>
        [Column("is_used")]
        public int is_used { get; set; }
        /// <summary>
        /// Unlike the properties around them, price, unitPrice, totalAmount and isDeleted carry no
        /// Column attribute, and the three money values are strings rather than decimals.
        /// </summary>
        public string price { get; set; }
        public string unitPrice { get; set; }
        public string totalAmount { get; set; }
        public int isDeleted { get; set; }

        [Column("logistics")]
        public string logistics { get; set; }
    }
}
