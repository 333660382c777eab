/*
 * Plain data classes, nested in one container, that describe the 程投中心 request and reply bodies.
 * VehicleData is the entry record. OutVehicleData inherits all of it and adds the exit fields and
 * an axle list, and the MaoMing variants each add dwid. ImageArray, VideoArray and AxleArray are
 * the element types of the three lists, and ReturnMsg is the parsed reply. Nothing here validates
 * or converts values; the code that fills the objects sets them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Weighing.Pribera
{
    /// <summary>
    /// 程投中心（广东高速非现场执法 / 外廓尺寸检测）接口的报文：过车数据、出站数据、图片、视频、轴信息与返回值。
    /// The members are the ones UpLoadRalvolinData and its subclasses fill; the request is sent as
    /// Base64 of this JSON in the form field "request".
    /// </summary>
    public class UpLoadRalvolinDataModel
    {
        /// <summary>车牌颜色（同 Weighing.Pribera.PlateColor）</summary>
        public enum PlateColor
        {
            /// <summary>
            /// With no explicit values the members are 0 to 7 in declaration order (白色 0, 其他颜色 7),
            /// so inserting or moving one shifts every integer after it. The Description text is a
            /// separate English name.
            /// </summary>
            [Description("white")] 白色,
            [Description("yellow")] 黄色,
            [Description("blue")] 蓝色,
            [Description("black")] 黑色,
            [Description("green")] 绿色,
            [Description("civilAviationBlack")] 民航黑色,
            [Description("civilAviationGreen")] 民航绿色,
            [Description("other")] 其他颜色,
        }

        /// <summary>过车（查验）数据</summary>
        public class VehicleData
        {
            public string dataId { get; set; }
            public string checkId { get; set; }
            public string indexCode { get; set; }
            public DateTime checkTime { get; set; }
            public string goodsType { get; set; }
            public string plateNo { get; set; }
            /// <summary>
            /// This is an int rather than PlateColor, so nothing in this class ties it to the enum
            /// above.
            /// </summary>
            public int plateColor { get; set; }
            public int plateType { get; set; }
            public string vehicleColor { get; set; }
            public string vehicleType { get; set; }
            public string vehicleBrand { get; set; }
            public string laneNo { get; set; }
            public int isDangerous { get; set; }
            public int axleNum { get; set; }
            public string axleModel { get; set; }
            public int tyreNums { get; set; }
            public double limitWeight { get; set; }
            public double vehicleWeight { get; set; }
            public int isOverWeight { get; set; }
            public double overWeight { get; set; }
            public string loadRate { get; set; }
            public double vehicleSpeed { get; set; }
            /// <summary>
            /// This stays null unless a list is assigned, because no empty list is created here.
            /// </summary>
            public List<ImageArray> imageArray { get; set; }
            public List<VideoArray> videoArray { get; set; }
        }

        /// <summary>出站数据（关联进站查验数据）</summary>
        public class OutVehicleData : VehicleData
        {
            public string outPlateNo { get; set; }
            public int isOverTime { get; set; }
            public int costTime { get; set; }
            /// <summary>
            /// This is a string, unlike the inherited DateTime checkTime, so the code that fills it
            /// chooses the time format.
            /// </summary>
            public string outTime { get; set; }
            public string checkDataId { get; set; }
            public List<AxleArray> axleArray { get; set; }
        }

        /// <summary>茂名平台过车数据（多一个单位编号）</summary>
        public class MaoMingVehicleData : VehicleData
        {
            public int dwid { get; set; }
        }

        /// <summary>茂名平台出站数据</summary>
        public class MaoMingOutVehicleData : OutVehicleData
        {
            /// <summary>
            /// This is declared again because the class derives from OutVehicleData, not from
            /// MaoMingVehicleData, so it does not inherit the other dwid.
            /// </summary>
            public int dwid { get; set; }
        }

        public class ImageArray
        {
            public string imageName { get; set; }
            public string imageFeature { get; set; }
            public string imageBase64 { get; set; }
            public string imageUrl { get; set; }
        }

        public class VideoArray
        {
            public string videoName { get; set; }
            public string videoBase64 { get; set; }
            public string videoUrl { get; set; }
        }

        public class AxleArray
        {
            public int axleNo { get; set; }
            public double axleDistance { get; set; }
            public double axleInfo { get; set; }
            public double axleSpeed { get; set; }
        }

        /// <summary>平台返回：rscode 200 成功</summary>
        public class ReturnMsg
        {
            /// <summary>
            /// rscode is numeric, while errorCode arrives as a separate string.
            /// </summary>
            public int rscode { get; set; }
            public string rsmsg { get; set; }
            public string errorCode { get; set; }
        }
    }
}
