/*
 * Entry (VehicleData) and exit (OutVehicleData) records for the Guangdong overload-check platform,
 * and its reply. Unlike the Dgzc shapes, counts are int, measures are double and checkTime is a
 * DateTime; image and video lists reuse the types nested in UpLoadRalvolinDataModel, so changing
 * those changes these messages as well.
 */
using System;
using System.Collections.Generic;

namespace Weighing.Pribera
{
    /// <summary>广东省超限检测（国省综）接口报文：进站数据、出站数据与返回值。</summary>
    public class UpLoadGdczDataModel
    {
        public class VehicleData
        {
            public string dataId { get; set; }
            public string checkId { get; set; }
            public int checkBatch { get; set; }
            public string firstCheckId { get; set; }
            /// <summary>
            /// A DateTime, so its text form is left to the serializer, unlike outTime in
            /// OutVehicleData, which the caller formats itself.
            /// </summary>
            public DateTime checkTime { get; set; }
            public string plateNo { get; set; }
            public int plateColor { get; set; }
            public int plateType { get; set; }
            public string vehicleColor { get; set; }
            public string vehicleType { get; set; }
            public int isDangerous { get; set; }
            public int axleNum { get; set; }
            public int tyreNums { get; set; }
            public double limitWeight { get; set; }
            public double vehicleWeight { get; set; }
            public int isOverWeight { get; set; }
            public double overWeight { get; set; }
            /// <summary>
            /// Text, unlike the numeric weights beside it, so it carries whatever format the caller
            /// writes.
            /// </summary>
            public string loadRate { get; set; }
            public double vehicleLong { get; set; }
            public double vehicleWidth { get; set; }
            public double vehicleHeight { get; set; }
            public double vehicleSpeed { get; set; }
            public int dataIsCredible { get; set; }
            /// <summary>
            /// No initializer, so both lists are null until the caller assigns them.
            /// </summary>
            public List<UpLoadRalvolinDataModel.ImageArray> imageArray { get; set; }
            public List<UpLoadRalvolinDataModel.VideoArray> videoArray { get; set; }
        }

        public class OutVehicleData
        {
            public string dataId { get; set; }
            public string checkId { get; set; }
            public string checkDataId { get; set; }
            public DateTime checkTime { get; set; }
            public string outTime { get; set; }
            public string outPlateNo { get; set; }
            public string plateNo { get; set; }
            public int plateColor { get; set; }
            public int plateType { get; set; }
            public string vehicleColor { get; set; }
            public string vehicleType { get; set; }
            public string vehicleBrand { get; set; }
            public string goodsType { get; set; }
            public int isDangerous { get; set; }
            public int axleNum { get; set; }
            public int tyreNums { get; set; }
            public double limitWeight { get; set; }
            public double vehicleWeight { get; set; }
            public int isOverWeight { get; set; }
            public double overWeight { get; set; }
            public string loadRate { get; set; }
            public List<UpLoadRalvolinDataModel.ImageArray> imageArray { get; set; }
            /// <summary>
            /// Also null until set, as in VehicleData.
            /// </summary>
            public List<UpLoadRalvolinDataModel.VideoArray> videoArray { get; set; }
        }

        /// <summary>返回：rscode 200 成功</summary>
        public class ReturnMsg
        {
            public int rscode { get; set; }
            public string rsmsg { get; set; }
            /// <summary>
            /// A separate field from rscode; when a reply omits it, it stays 0.
            /// </summary>
            public int errorCode { get; set; }
        }

        /// <summary>佛山平台返回</summary>
        public class FSReturnMsg : ReturnMsg
        {
        }
    }
}
