/*
 * Defines two customer-goods shapes. CustGoodsInfoEntity is mapped column by column to the
 * CustGoodsInfo table with ID as its key, and CustGoodsModel is a plain price record with typed
 * fields for customer, material, price, effective time and status flags. The entity keeps its data
 * in generic string columns Field1 to Field14 plus GoodsPriceNo and SyncVersion, so which business
 * value sits in which field is decided outside this class.
 */
using System;
using Weighing.Comm;

namespace Weighing.Entity
{
    /// <summary>
    /// Every stored property carries its own Column attribute alongside ExplicitColumns, and a
    /// property added here should get one too to match this pattern.
    /// </summary>
    [Table("CustGoodsInfo")]
    [PrimaryKey("ID")]
    [ExplicitColumns]
    public class CustGoodsInfoEntity : BaseEntity
    {  
        public CustGoodsInfoEntity()
        {

        }

        [Column("ID")]
        public int ID { get; set; }

        [Column("Field1")]
        public string Field1 { get; set; }

        [Column("Field2")]
        public string Field2 { get; set; }

        [Column("Field3")]
        public string Field3 { get; set; }

        [Column("Field4")]
        public string Field4 { get; set; }

        [Column("Field5")]
        public string Field5 { get; set; }

        [Column("Field6")]
        public string Field6 { get; set; }

        [Column("Field7")]
        public string Field7 { get; set; }

        [Column("Field8")]
        public string Field8 { get; set; }

        [Column("Field9")]
        public string Field9 { get; set; }

        [Column("Field10")]
        public string Field10 { get; set; }

        [Column("Field11")]
        public string Field11 { get; set; }

        [Column("Field12")]
        public string Field12 { get; set; }

        [Column("Field13")]
        public string Field13 { get; set; }

        [Column("Field14")]
        public string Field14 { get; set; }

        [Column("GoodsPriceNo")]
        public string GoodsPriceNo { get; set; }

        [Column("SyncVersion")]
        public string SyncVersion { get; set; }

        #region 额外操作
        /// <summary>
        /// Overrides the base Create with an empty body, so creating this entity sets no values,
        /// not even ID.
        /// </summary>
        public override void Create()
        {
        }
        public override void Modify(object keyValue)
        {
            // The cast through dynamic makes the conversion to the int ID happen at run time, so a
            // key that is not an int, such as the string "5" or a long, throws here rather than
            // failing at compile time.
            ID = (dynamic)keyValue;
        }
        #endregion
    }

    /// <summary>
    /// 客户价格数据模型
    /// </summary>
    public class CustGoodsModel
    {
        public int ID { get; set; }

        /// <summary>
        /// 单位编码
        /// </summary>
        public string CustCode { get; set; }

        /// <summary>
        /// 单位名称
        /// </summary>
        public string CustName { get; set; }

        /// <summary>
        /// 物料编码
        /// </summary>
        public string GoodsCode { get; set; }

        /// <summary>
        /// 物料名称
        /// </summary>
        public string GoodsName { get; set; }
        /// <summary>
        /// 客户价格
        /// </summary>
        public decimal CustPrice { get; set; }

        /// <summary>
        /// 生效时间
        /// </summary>
        public DateTime EffectTime { get; set; }

        /// <summary>
        /// 停用状态（1 停用）
        /// </summary>
        public int StopStatus { get; set; }

        /// <summary>
        /// 单位状态（1 停用）
        /// </summary>
        public int CustStatus { get; set; }

        /// <summary>
        /// 物料状态（1 停用）
        /// </summary>
        public int GoodsStatus { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateDate { get; set; }
    }
}
