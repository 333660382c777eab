/*
 * Message shapes for the Dgzc and Fgzc overload-site uploads. A login reply, RetLoginMsg, returns
 * a sid; VehicleDataBean pairs a sid with one VehicleData record; RetPictureModel is the reply to
 * a file upload; and FileList gathers files keyed by their kind. In VehicleData every value except
 * isCase is a string, so weights, lengths, counts and times have to be formatted to text before
 * they are set.
 */
using System.Collections.Generic;

namespace Weighing.Pribera
{
    /// <summary>
    /// 治超平台（UpLoadDgzcData / UpLoadFgzcData）报文：登录返回、过车数据（gVehicleData，各项以文本传送）、
    /// 文件上传返回与已上传文件表。
    /// </summary>
    public class UpLoadDgzcDataModel
    {
        /// <summary>文件种类：特写、全景、抓拍、视频</summary>
        public enum FileEnum
        {
            /// <summary>
            /// Members take the implicit values 0 to 3 in declared order, so inserting or
            /// reordering them changes the numeric form of any kind that is stored or sent.
            /// </summary>
            CloseUp,
            Panoramic,
            SnapCamera,
            Video,
        }

        public class FileModel
        {
            public string FileName { get; set; }
            public string FilePath { get; set; }
        }

        /// <summary>ret 1 = 成功</summary>
        public class FileList
        {
            public int ret { get; set; }
            public string msg { get; set; }
            /// <summary>
            /// Starts as an empty dictionary, so callers can add without a null check; keyed by
            /// FileEnum, it holds at most one file per kind, and Add throws on a second file of the
            /// same kind while the indexer replaces it.
            /// </summary>
            public Dictionary<FileEnum, FileModel> Files { get; set; } = new Dictionary<FileEnum, FileModel>();
        }

        /// <summary>文件上传返回：data 为 文件名 → 服务端路径</summary>
        public class RetPictureModel
        {
            public int ret { get; set; }
            public string msg { get; set; }
            /// <summary>
            /// Values are typed object, so a caller must convert each path to string itself; data
            /// stays null when the reply carries none.
            /// </summary>
            public Dictionary<string, object> data { get; set; }
        }

        public class RetLoginMsg
        {
            public int ret { get; set; }
            public string msg { get; set; }
            /// <summary>
            /// Stays null when a reply carries no data, so check it before reading sid or siteId.
            /// </summary>
            public LoginData data { get; set; }
        }

        public class LoginData
        {
            public string sid { get; set; }
            public string siteId { get; set; }
        }

        public class VehicleDataBean
        {
            /// <summary>
            /// The sid travels beside the record, not inside it.
            /// </summary>
            public string sid { get; set; }
            public VehicleData gVehicleData { get; set; }
        }

        /// <summary>
        /// Nested, so it does not clash with UpLoadGdczDataModel.VehicleData; code names it through
        /// its outer class.
        /// </summary>
        public class VehicleData
        {
            public string bCaseClosed { get; set; }
            public string dHeight { get; set; }
            public string dLength { get; set; }
            public string dLimitHeight { get; set; }
            public string dLimitLength { get; set; }
            public string dLimitSpeed { get; set; }
            public string dLimitWeight { get; set; }
            public string dLimitWidth { get; set; }
            public string dOverHeight { get; set; }
            public string dOverLength { get; set; }
            public string dOverSpeed { get; set; }
            public string dOverWeight { get; set; }
            public string dOverWidth { get; set; }
            public string dRatiorHeight { get; set; }
            public string dRatiorLength { get; set; }
            public string dRatiorSpeed { get; set; }
            public string dRatiorWeight { get; set; }
            public string dRatiorWidth { get; set; }
            public string dSpeed { get; set; }
            public string dWeight { get; set; }
            public string dWidth { get; set; }
            public string driveShaft { get; set; }
            /// <summary>
            /// The only number in this record; unset it stays 0, while every unset string field
            /// stays null.
            /// </summary>
            public int isCase { get; set; }
            public string isLarge { get; set; }
            public string nAbnormalDrivingType { get; set; }
            public string nBlacklist { get; set; }
            public string nDataState { get; set; }
            public string nDetectState { get; set; }
            public string nEnterNums { get; set; }
            public string nHeightTrue { get; set; }
            public string nHorseTroughType { get; set; }
            public string nLaneDirec { get; set; }
            public string nLaneID { get; set; }
            public string nLengthTrue { get; set; }
            public string nNoCollectReason { get; set; }
            public string nPlateColor { get; set; }
            public string nSpeedTrue { get; set; }
            public string nTotalAxle { get; set; }
            public string nVehicleTypeCode { get; set; }
            public string nWeightTrue { get; set; }
            public string nWidthTrue { get; set; }
            public string sAxleInterval { get; set; }
            public string sAxleWeight { get; set; }
            public string sBVImage { get; set; }
            /// <summary>
            /// sDateTime and the other times are text, so their format is whatever the caller
            /// writes into them.
            /// </summary>
            public string sDateTime { get; set; }
            public string sDriver2Image { get; set; }
            public string sDriverImage { get; set; }
            public string sExhorPlateImage { get; set; }
            public string sExhorPlateName { get; set; }
            public string sExhorPlatecolour { get; set; }
            public string sExhorTime { get; set; }
            public string sExhortImage { get; set; }
            public string sExitTime { get; set; }
            public string sFeatureImage { get; set; }
            public string sHostID { get; set; }
            public string sHostName { get; set; }
            public string sID { get; set; }
            public string sLaneName { get; set; }
            public string sNoteLabel { get; set; }
            public string sOverMonthIndex { get; set; }
            public string sPVImage { get; set; }
            public string sPaImage { get; set; }
            public string sPlateName { get; set; }
            public string sPlateOwnerAddress { get; set; }
            public string sPrecheckID { get; set; }
            public string sSVImage { get; set; }
            public string sSideSecImage { get; set; }
            public string sV1Image { get; set; }
            public string sV1Video { get; set; }
            public string tyre { get; set; }
            public string vehicleType { get; set; }
            public string videoEndTime { get; set; }
            public string videoStartTime { get; set; }
        }
    }
}
