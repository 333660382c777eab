/*
 * Maps a T_WeightInfo row with an ID, FSerialNumber and an upload-status text; it is declared in
 * the Weighing.Entity.ThirdParty namespace, so callers need that namespace.
 */
using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity.ThirdParty
{
    /// <summary>
    /// TWeightInfoEntity (表 T_WeightInfo，超限卡控系统的库)
    /// </summary>
    [Table("T_WeightInfo")]
    [PrimaryKey("ID", AutoIncrement = true)]
    public partial class TWeightInfoEntity : BaseEntity
    {
        public int ID { get; set; }

        public string FSerialNumber { get; set; }

        /// <summary>
        /// 上传状态：空为未传，'1' 为上次失败，其他为上传成功的时间
        /// </summary>
        public string F_Upload_v_weight_info { get; set; }
    }
}
