using Weighing.Entity;
using System;
using System.Collections.Generic;

namespace Weighing.Pribera
{
    /// <summary>
    /// 重量对象
    /// </summary>
     public class WeightInfo
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public WeightInfo() { }

        /// <summary>
        /// 项目名称
        /// </summary>
        public string ProjectName { get; set; }
        /// <summary>
        /// 项目编码
        /// </summary>
        public string ProjectCode { get; set; }
        /// <summary>
        /// 设备编码
        /// </summary>
        public string DeviceID { get; set; }

        /// <summary>
        /// 采购单号
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// 车牌号
        /// </summary>
        public string CarNumber { get; set; }
        /// <summary>
        /// 供应商名称
        /// </summary>
        public string SupplierName { get; set; }
        /// <summary>
        /// 物料名称
        /// </summary>
        public string MaterialName { get; set; }
        /// <summary>
        /// 品牌
        /// </summary>
        public string Brand { get; set; }
        /// <summary>
        /// 规格
        /// </summary>
        public string Specifications { get; set; }

        /// <summary>
        /// 第一次重量
        /// </summary>
        public decimal GrossWeight { get; set; }
        /// <summary>
        /// 第二次重量
        /// </summary>
        public decimal Tare { get; set; }

        /// <summary>
        /// 净重
        /// </summary>
        public decimal NetWeight { get; set; }

        /// <summary>
        /// 重量单位
        /// </summary>
        public string Unit { get; set; }

        /// <summary>
        /// 第一次称重时间
        /// </summary>
        public DateTime GrossWeightTime { get; set; }
        /// <summary>
        /// 第二次称重时间
        /// </summary>
        public DateTime TareTime { get; set; }

        /// <summary>
        /// 图片信息
        /// </summary>
        public List<ImgList> ImgList { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remarks { get; set; }

    }    
}
