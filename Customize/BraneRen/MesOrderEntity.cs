using System;
using Weighing;
using Weighing.Comm;

namespace Customize.BraneRen
{
    /// <summary>
    /// Mes 库 单据实体
    /// </summary>
    [Table("Cust_MesOrder")]
    [PrimaryKey("id", AutoIncrement = false)]
    public class MesOrderEntity : Weighing.Entity.BaseEntity
    {
        /// <summary>
        /// ID 主键
        /// </summary>
        [ColumnInfo(ColumnName = "id", IsPk = true, ColumnType = ColumnType.VARCHAR, Length = 50)]
        public string id { get; set; }

        /// <summary>
        /// 称重 称重类型： 入库，出库  INBOUND ,OUTBOUND
        /// 过车 过车类型： 入库，出库  INBOUND_g ,OUTBOUND_g
        /// </summary>
        [ColumnInfo(ColumnType = ColumnType.VARCHAR)]
        public string stationid { get; set; }

        /// <summary>
        /// 验空车 验空车类型： 入库，出库  INBOUND ,OUTBOUND
        /// </summary>
        [ColumnInfo(ColumnType = ColumnType.VARCHAR)]
        public string type { get; set; }

        /// <summary>
        /// 载具号
        /// </summary>
        [ColumnInfo(ColumnType = ColumnType.VARCHAR)]
        public string carNumber { get; set; }

        /// <summary>
        /// 单据号
        /// </summary>
        [ColumnInfo(ColumnType = ColumnType.VARCHAR)]
        public string docNumber { get; set; }

        /// <summary>
        /// 单据明细行号
        /// </summary>
        [ColumnInfo(ColumnType = ColumnType.VARCHAR)]
        public string docLineNumber { get; set; }

        /// <summary>
        /// 物料编号
        /// </summary>
        [ColumnInfo(ColumnType = ColumnType.VARCHAR)]
        public string materialCode { get; set; }

        /// <summary>
        /// 单据条码
        /// </summary>
        [ColumnInfo(ColumnType = ColumnType.VARCHAR)]
        public string barcodeNumber { get; set; }

        /// <summary>
        /// 重量下限
        /// </summary>
        [ColumnInfo(ColumnType = ColumnType.VARCHAR)]
        public string spctype { get; set; }

        /// <summary>
        /// 物料名称
        /// </summary>
        [ColumnInfo(ColumnType =ColumnType.VARCHAR)]
        public string materialName { get; set; }

        /// <summary>
        /// 收货单位
        /// </summary>
        [ColumnInfo(ColumnType = ColumnType.VARCHAR)]
        public string consignee { get; set; }

        /// <summary>
        /// 发货单位
        /// </summary>
        [ColumnInfo(ColumnType = ColumnType.VARCHAR)]
        public string consigner { get; set; }

        /// <summary>
        /// 批次编号
        /// </summary>
        [ColumnInfo(ColumnType = ColumnType.VARCHAR)]
        public string batchNo { get; set; }

        /// <summary>
        /// 发货地点
        /// </summary>
        [ColumnInfo(ColumnType = ColumnType.VARCHAR)]
        public string uom { get; set; }

        /// <summary>
        /// 磅点编号
        /// </summary>
        [ColumnInfo(ColumnType = ColumnType.VARCHAR)]
        public string memo1 { get; set; }

        /// <summary>
        /// 是否称重 0待称重 1已称重
        /// </summary>
        [ColumnInfo(ColumnType = ColumnType.Int)]
        public int data_status { get; set; }

        /// <summary>
        /// 记录创建时间
        /// </summary>
        [ColumnInfo(ColumnType = ColumnType.DateTime)]
        public DateTime created_time { get; set; }

        /// <summary>
        /// 记录更新时间
        /// </summary>
        [ColumnInfo(ColumnType = ColumnType.DateTime)]
        public DateTime updated_time { get; set; }

        /// <summary>
        /// NotMap keeps this display-only text out of the Cust_MesOrder table, so it needs no
        /// column and is never written.
        /// </summary>
        [NotMap]
        public string StatusText
        {
            // The text is computed on each read from data_status, so it always follows the stored
            // status without a separate update.
            get
            {
                // Only 0 reads as pending. Every other value, including negative or unexpected
                // ones, is shown as weighed, so a new status code would also display as weighed
                // here.
                return data_status == 0 ? "待称重" : "已称重";
            }
        }
    }

    /// <summary>
    /// 查询参数
    /// </summary>
    public class MesOrderQueryParam : MesOrderEntity
    {
        /// <summary>
        /// 起始时间
        /// </summary>
        public DateTime BeginTime { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndTime { get; set; }
    }
}
