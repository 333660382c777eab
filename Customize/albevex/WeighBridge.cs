using System;
using System.Collections.Generic;

namespace Customize.albevex
{
    /// <summary>
    /// 称重数据
    /// </summary>
    public class WeighBridge
    {
        /// <summary>
        /// 单位名称:
        /// </summary>
        public string entName { get; set; }

        /// <summary>
        /// （选填）
        /// 
        /// 地区编码:
        /// （例：441902）
        /// </summary>
        public string district { get; set; }

        /// <summary>
        /// 必填
        /// 
        /// 码头名称:
        /// </summary>
        public string portType { get; set; }

        /// <summary>
        /// 大厅名称: （必填）
        /// </summary>
        public string gateName { get; set; }

        /// <summary>
        /// （必填）
        /// 企业信用代码： 
        /// </summary>
        public string code { get; set; }

        /// <summary>
        /// （必填）
        /// 
        /// （净）重量: 
        /// 车重:（毛重）
        /// </summary>
        public double carWeight { get; set; }
        /// <summary>
        /// （必填）
        /// 
        /// 车牌号:
        /// （方舱：方舱号）
        /// </summary>
        public string carNum { get; set; }
        /// <summary>
        /// （必填）
        /// 
        /// 轴数:
        /// </summary>
        public int axle { get; set; }
        /// <summary>
        /// （必填）
        /// 
        /// ，不足补0:
        /// </summary>
        public int containerCount { get; set; }
        /// <summary>
        /// （必填）
        /// containerCount= 0时传空数组
        /// 
        /// 箱子信息:
        /// containerCount传几 那containerInfos长度就是几。
        /// 方舱和container信息一样填法一样
        /// </summary>
        public List<ContainerInfo> containerInfos { get; set; }
        /// <summary>
        ///  （必填）
        /// 
        /// 出口过磅称重时间:
        /// 2024-01-04 08:36:26
        /// </summary>
        public DateTime Time { get; set; }
        /// <summary>
        /// 非必填
        /// 
        /// 图片: (选填）上传图片信息时需传2张照片 对应关系：
        /// 	第一张：拍摄照的画面
        /// 	第二张：车牌画面
        /// </summary>
        public MultipartFile[] photo { get; set; }
        /// <summary>
        /// （非必填）
        /// 
        /// 视频: 推送监控视频文件
        /// </summary>
        public MultipartFile[] video { get; set; }
    }
}
