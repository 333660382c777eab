using Weighing.Comm;

namespace Weighing
{
    /// <summary>
    /// Delivery and sale area rows go into PresetInfo3 with caller-assigned IDs; the coordinates
    /// and fence data are kept as text and are never parsed here.
    /// </summary>
    [Table("PresetInfo3")]
    [PrimaryKey("ID", AutoIncrement = false)]
    public class EEDS_DeliverySale_Model
    {
        /// <summary>
        /// 主键
        /// </summary>
        [Column("Field1")]
        public int ID { get; set; }

        /// <summary>
        /// 经度
        /// </summary>
        [Column("Field2")]
        public string longitude { get; set; }
        /// <summary>
        /// 纬度
        /// </summary>
        [Column("Field3")]
        public string latitude { get; set; }
        /// <summary>
        /// 围栏数据
        /// </summary>
        [Column("Field4")]
        public string gps { get; set; }
        /// <summary>
        /// 过皮证明图片
        /// </summary>
        [Column("Field5")]
        public string tarePic { get; set; }
        /// <summary>
        /// 目的地ID
        /// </summary>
        [Column("Field6")]
        public int detinationId { get; set; }
        /// <summary>
        /// 目的地
        /// </summary>
        [Column("Field7")]
        public string detination { get; set; }

        /// <summary>
        /// 售煤用途
        /// </summary>
        [Column("Field8")]
        public string salePurpose { get; set; }

        /// <summary>
        /// 煤种信息加密内容
        /// </summary>
        [Column("Field9")]
        public string coalxxxEncryption { get; set; }

    }
}
