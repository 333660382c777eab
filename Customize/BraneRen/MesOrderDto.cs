using System.Collections.Generic;

namespace Customize.BraneRen
{
    /// <summary>
    /// API库 单据对象
    /// </summary>
    public class MesOrderDto
    {
        /// <summary>
        /// 称重  	称重类型： 入库，出库  INBOUND ,OUTBOUND
        /// 过车	过车类型： 入库，出库  INBOUND_g ,OUTBOUND_g
        /// </summary>
        public string stationid { get; set; }

        /// <summary>
        /// 验空车 	验空车类型： 入库，出库  INBOUNG ,OUTBOUND
        /// </summary>
        public string type { get; set; }

        /// <summary>
        /// 重量下限
        /// </summary>
        public string spcType { get; set; }

        /// <summary>
        /// 载具号
        /// </summary>
        public string carNumber { get; set; }

        /// <summary>
        /// 单据号
        /// </summary>
        public string docNumber { get; set; }

        /// <summary>
        /// 收货单位
        /// </summary>
        public string consignee { get; set; }

        /// <summary>
        /// 卖货单位
        /// </summary>
        public string consigner { get; set; }

        /// <summary>
        /// 批次号
        /// </summary>
        public string batchNo { get; set; }

        /// <summary>
        /// 单据明细
        /// </summary>
        public IEnumerable<MesDocLine> list { get; set; }
    }
}
