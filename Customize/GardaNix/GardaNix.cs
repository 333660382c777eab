/*
 * Uploads overweight capture records to an HTTP API, along with their pictures and videos.
 * ReUpload first runs a throttled reset of records whose upload failed. It then feeds each pending
 * serial number to UploadOverloadData. That method posts the record through GetDataUpload and, on
 * success, sends up to two capture images and any videos through GetPicUpload and GetVideoUpload.
 * The static apiIllegalCode links these calls: the data upload stores the code from the response,
 * and the picture and video uploads read it. So a record's data upload must come before its media
 * uploads, and no other record's upload may run in between.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.Serialization.Json;
using System.Collections;
using Newtonsoft.Json;
using Weighing;
using Weighing.BLL;
using Weighing.Entity;
using Customize.Comm;

namespace Customize.GardaNix
{
    [CustomizeKey("51C47C90-FA5B-4115-A79E-2C4A6C3765F0", "示例客户")]
    public class GardaNix : Customizer
    {
        /// <summary>
        /// Instance returns this shared object. The constructor is public, so other instances can
        /// exist, each with its own lastCheckTime. All instances share the static apiIllegalCode.
        /// </summary>
        static GardaNix _instance = new GardaNix();
        readonly weight_informationBLL bll = weight_informationBLL.Instance;
        /// <summary>
        /// Set when the object is constructed, so the first reset in Upcate_zcCheckClock cannot
        /// happen until more than ten minutes after that.
        /// </summary>
        DateTime lastCheckTime = DateTime.Now;

        public GardaNix()
        {
            ReuploadEnable = true;
        }
        public static GardaNix Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Written by GetDataUpload and read by GetPicUpload and GetVideoUpload. Because it is
        /// static and never cleared after use, a media upload sends whatever code the most recent
        /// data response left here.
        /// </summary>
        static string apiIllegalCode = string.Empty;

        /// <summary>
        /// URLs are built by plain concatenation with the path options below, which begin with a
        /// slash. For that reason the domain should not end with one.
        /// </summary>
        [Option("LFApiDomain")]
        public string ApiDomain { get; set; } = "http://203.0.113.10";

        [Option("LFApiDataUpload")]
        public string ApiDataUpload { get; set; } = "/api/illegalData/saveIllegalData";

        [Option("LFApiPicUpload")]
        public string ApiPicUpload { get; set; } = "/api/picData/savePicData";

        [Option("LFApiVideoUpload")]
        public string ApiVideoUpload { get; set; } = "/api/videoData/saveVideoData";

        /// <summary>
        /// GetDataUpload replaces every occurrence of this value with *** before logging the
        /// request body.
        /// </summary>
        [Option("LFApiToken")]
        public string Token { get; set; } = "YOUR_API_TOKEN";

        [Option("LFApiID")]
        public string ID { get; set; } = string.Empty;

        #region 虚方法重写
        /// <summary>
        /// Each record's upload is wrapped in try/catch, so one failing serial number is logged and
        /// the loop moves on to the next. The entrance loop has no such guard.
        /// </summary>
        public override void ReUpload()
        {
            Upcate_zcCheckClock();
            // The as-cast yields null when the returned object is not an IEnumerable<string>. The
            // check below handles that case.
            var numbers = bll.GetZcUploadSerialNumbers(100, false, false) as IEnumerable<string>;
            var UploadEntrance = EntranceGuardInfoBLL.Instance.GetUploadStatusNumbers(100, false) as IEnumerable<string>;
            // Returning here also skips the entrance loop, even though its numbers were already
            // fetched.
            if (numbers == null)
            {
                return;
            }
            foreach (var number in numbers)
            {
                try
                {
                    UploadOverloadData(number);

                }
                catch (Exception ex)
                {
                    LogHelper.Error("非现抓拍数据上传出错" + number + "," + ex.Message);
                }

            }

            if (UploadEntrance == null)
            {
                return;
            }
            foreach (var number in UploadEntrance)
            {
                UploadEntranceData(number);
            }

        }

        /// <summary>
        /// 上传非现抓拍数据
        /// </summary>
        /// <param name="wi"></param>
        /// <returns></returns>
        public bool GetDataUpload(weight_informationEntity wi)
        {
            // Divisor that converts gross_weight for nowWeight. For example, a gross_weight of
            // 49500 is sent as "49.5".
            int bite = 1000;
            bool result_be = false;
            try
            {
                string url = ApiDomain + ApiDataUpload;
                DataUpload DataInfos = new DataUpload();
                DataInfo data = new DataInfo();

                List<DataInfo> Datalist = new List<DataInfo>();
                DataInfos.dataSource = "续航力检测平台";
                DataInfos.token = Token;
                // A new GUID is made on every call, so each retry of the same record sends a
                // different deviceCode.
                data.deviceCode = Guid.NewGuid().ToString();//唯一性
                data.siteId = ID;//站点id
                data.equipId = base.opt.LaneNum.ToInt32();//设备当前数
                data.plateType = GetCarNumberType(wi.memo1);//车牌类型
                data.plateNum = wi.car_number;//车牌号  
                data.illegalTime = wi.gross_weight_time;//非法时间
                data.illegalLocation = wi.stationname;//非法位置
                // Turns a value such as "6轴" into "6". This changes memo2 on the entity object
                // passed in, not just the outgoing copy.
                if (!string.IsNullOrEmpty(wi.memo2) && wi.memo2.Contains("轴"))
                {
                    wi.memo2 = wi.memo2.Replace("轴", string.Empty);
                }
                data.carAxleCount = wi.memo2;//轴数
                // Divides memo3 by 1000 in the same way as nowWeight. If ToDecimal reads "31000"
                // as 31000, carryWeight becomes "31".
                data.carryWeight = (wi.memo3.ToDecimal() / 1000).ToString();//允许载重
                data.nowWeight = (wi.gross_weight / (decimal)bite).ToString();//当前载重
                data.overRatio = wi.memo5;//超限雷子

                // When memo16 is null or empty, the fixed speed "56" is sent instead.
                if (string.IsNullOrEmpty(wi.memo16))
                    data.carSpeed = "56";
                else
                    data.carSpeed = wi.memo16;
                // Only an exact "1" maps to "1". Null, empty and any other text all become "0".
                // The same rule applies to the next two flags.
                data.crossingParameters = (wi.memo17 == "1" ? "1" : "0");
                data.retrograde = (wi.memo18 == "1" ? "1" : "0");
                data.processed = (wi.memo19 == "1" ? "1" : "0");
                data.processedHandler = wi.memo20;
                data.processedTime = wi.memo21;
                Datalist.Add(data);
                DataInfos.data = Datalist;


                string reqjson = Json.ToJson(DataInfos, JsonOption.NoCarryBin);
                string result = HttpHelper.PostText(url, reqjson, null, null, null);
                // The Token is masked only when it is non-empty and the body is non-null. This
                // matters because string.Replace throws ArgumentException when the value to
                // replace is empty.
                LogHelper.Customize("非现抓拍数据上传记录,流水号:" + wi.serial_number + ",返回结果:" + result + "，请求参数" + (string.IsNullOrEmpty(Token) || reqjson == null ? reqjson : reqjson.Replace(Token, "***")));
                Response ResponseModel = Json.ToObject<Response>(result);
                List<ReturnData> datas = ResponseModel != null ? ResponseModel.Data.ToList() : null;
                if (datas != null)
                {
                    if (datas.Count > 0)
                    {
                        // When several items come back, each one overwrites the field, so the last
                        // item's illegalCode is the one kept.
                        foreach (ReturnData item in datas)
                        {
                            apiIllegalCode = item.illegalCode;
                        }
                    }
                    else
                    {
                        // No item, so no code for this record: the previous record's code is cleared.
                        apiIllegalCode = string.Empty;
                        LogHelper.Customize("非现抓拍数据上传记录,流水号:" + wi.serial_number + "有数据，但是非法楼种编码不再此次返回记录");
                    }

                }
                // Only status code 200 counts as success. A null response or any other code falls
                // through to return false. apiIllegalCode may already have been updated above even
                // when the code is not 200.
                if (ResponseModel?.Code == 200)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Customize("非现抓拍数据上传,流水号:" + wi.serial_number + "出错，" + ex.Message);
            }
            // Reached on failure or after a caught exception. result_be stays false along every
            // path.
            return result_be;

        }

        /// <summary>
        /// 上传图片数据
        /// </summary>
        /// <param name="imgBase64"></param>
        /// <param name="imgType"></param>
        /// <param name="sn"></param>
        /// <returns></returns>
        public bool GetPicUpload(string imgBase64, string imgType, string sn)
        {
            // Sends whichever apiIllegalCode the latest GetDataUpload stored. It must therefore
            // follow the data upload for the same serial number.
            bool result_be = false;
            try
            {
                /*
                完事后先进行图片的上传，图片上传之前，先获取相应数据的Id，也就是illegalCode,然后再发送
                 */
                string url = ApiDomain + ApiPicUpload;
                PicUpload picUpload = new PicUpload();
                picUpload.dataSource = "续航力检测平台";
                picUpload.token = Token;
                picUpload.illegalCode = apiIllegalCode;
                picUpload.picBase64Data = imgBase64;
                picUpload.picType = imgType;
                string reqjson = Json.ToJson(picUpload, JsonOption.NoCarryBin);
                string result = HttpHelper.PostText(url, reqjson, null, null, null);
                // The log records the response and picType, but not the base64 image data.
                LogHelper.Customize("非现抓拍图片数据上传记录,流水号:" + sn + ",返回结果:" + result + "，图片编码" + imgType);
                Response ResponseModel = Json.ToObject<Response>(result);
                if (ResponseModel?.Code == 200)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Customize("非现抓拍图片数据上传记录,流水号:" + sn + "出错，" + ex.Message);
            }

            return result_be;
        }
        /// <summary>
        /// 上传视频数据
        /// </summary>
        /// <param name="videoBase64"></param>
        /// <param name="videoType"></param>
        /// <param name="sn"></param>
        /// <returns></returns>
        public bool GetVideoUpload(string videoBase64, string videoType, string sn)
        {
            // Like GetPicUpload, this relies on apiIllegalCode having been set by the preceding
            // data upload for this serial number.
            bool result_be = false;
            try
            {
                string url = ApiDomain + ApiVideoUpload;
                VideoUpload vUpload = new VideoUpload();
                vUpload.dataSource = "续航力检测平台";
                vUpload.token = Token;
                vUpload.illegalCode = apiIllegalCode;
                vUpload.videoBase64Data = videoBase64;
                vUpload.videoType = videoType;
                string reqjson = Json.ToJson(vUpload, JsonOption.NoCarryBin);
                string result = HttpHelper.PostText(url, reqjson, null, null, null);
                LogHelper.Customize("非现抓拍视频数据上传记录,流水号:" + sn + ",返回结果:" + result);
                Response ResponseModel = Json.ToObject<Response>(result);
                if (ResponseModel?.Code == 200)
                {
                    return true;
                }

            }
            catch (Exception ex)
            {
                LogHelper.Customize("非现抓拍视频数据上传出错,流水号:" + sn + "出错，" + ex.Message);
            }

            return result_be;
        }

        #endregion

        #region 过衡入口上传
        /// <summary>
        /// 上传非现抓拍数据
        /// </summary>
        public void UploadOverloadData(string sn)
        {
            //----上传标记----
            weight_informationEntity wi = bll.Get(p => p.serial_number == sn);
            // The data upload decides the record's status: 1 when it succeeds, 2 when it fails.
            // Media uploads run only on success, and their failures are logged without changing
            // that status. Exceptions thrown here, for example when wi is null, reach the
            // try/catch in ReUpload.
            if (GetDataUpload(wi))
            {
                //更新状态为待自动识别
                bll.UpdateZCStatus(sn, 1, string.Empty);
                LogHelper.Customize("非现抓拍数据上传记录成功,流水号:" + sn);



                #region 上传图片
                /*
                 完事后先进行图片的上传，图片上传之前，先获取相应数据的Id，也就是illegalCode,然后再发送
                 */

                int img_count_Succ = 1;
                // img_count_Succ numbers the picture types by successful upload, not by file
                // position. For example, if the first capture file fails both attempts and the
                // second succeeds, the second is sent as P1.
                int count = 1;
                // i counts every path, including non-capture ones, so only the first two paths are
                // ever examined. With files [A抓拍, B, C抓拍], only A is uploaded, because C is third.
                int i = 0;
                string[] imageCollection = PictureManager.GetPicturesBySerialNumber(sn);
                foreach (string filePath in imageCollection)
                {
                    i++;
                    if (i > 2)
                    {
                        break;
                    }
                    else
                    {
                        if (filePath.Contains("抓拍"))
                        {
                            count = 1;
                            // Each capture file gets at most two attempts and is re-encoded on
                            // each one. A success increments img_count_Succ and leaves the loop.
                            // Two failures just move on to the next file.
                            while (count <= 2)
                            {
                                string img_B = KDImage.DecodeToBase64(filePath);//转换成base
                                string picType = "P" + img_count_Succ.ToString();
                                if (!GetPicUpload(img_B, picType, sn))
                                {
                                    LogHelper.Customize("非现抓拍图片数据上传记录失败,流水号:" + sn + "," + filePath + "文件");
                                }
                                else
                                {
                                    img_count_Succ++;
                                    break;
                                }
                                count++;
                            }
                        }
                    }
                }
                #endregion

                #region 视频上传

                /*
                视频上传
                 */
                if (wi.memo4.ToInt32() > 0)
                {
                    LogHelper.Customize("非现抓拍视频数据开始上传,流水号:" + sn + ",没有视频数据");
                    List<string> result = VideoManager.GetVideoBySerialNumber(sn).ToList();
                    // v_count advances after every video, whether or not it succeeded. Video types
                    // therefore follow file order (V1, V2, …), unlike picture types.
                    int v_count = 1;
                    foreach (var item in result)
                    {
                        string videoStr = OverlayTextHelper.ViedoToBase64(item);
                        string videoType = "V" + v_count.ToString();
                        if (!GetVideoUpload(videoStr, videoType, sn))
                        {
                            LogHelper.Customize("非现抓拍视频数据上传记录失败,流水号:" + sn + "," + item + "文件");
                        }
                        v_count++;
                    }


                }
                else
                {
                    LogHelper.Customize("非现抓拍视频数据上传记录,流水号:" + sn + ",没有视频数据");
                }
                #endregion
            }
            else
            {
                //更新状态为不合格
                bll.UpdateZCStatus(sn, 2, string.Empty);
                LogHelper.Customize("非现抓拍数据上传记录失败,流水号:" + sn);
            }



        }
        #endregion

        #region 入口数据
        public void UploadEntranceData(string sn)
        {

        }
        #endregion

        /// <summary>
        /// 更新核载自检
        /// </summary>
         void Upcate_zcCheckClock()
        {
            // Throttles the reset to once every ten minutes. If lastCheckTime is T, a call at T+5
            // minutes does nothing, while a call at T+11 minutes resets the records and moves
            // lastCheckTime to T+11.
            if (DateTime.Now > lastCheckTime.AddMinutes(10))
            {
                lastCheckTime = DateTime.Now;
                // The number of records reset is logged. The serial numbers themselves are not
                // included in the message.
                int count = bll.ResetErrorZcUploadState();
                LogHelper.Customize($"重置状态：{count}，流水号如下：");

            }
        }

        /// <summary>
        /// Maps the plate-type text from memo1 to a code by exact string match. "港" and "澳" both
        /// give "05". A null or unlisted value falls to the default "01". For example, "军牌" gives
        /// "06", while "军" gives "01".
        /// </summary>
        public string GetCarNumberType(string carType)
        {
            string result;
            switch (carType)
            {
                case "临时牌":
                    result = ("07");
                    break;
                case "军牌":
                    result = ("06");
                    break;
                case "使馆牌":
                    result = ("08");
                    break;
                case "摩托车":
                    result = ("02");
                    break;
                case "民航牌":
                    result = ("09");
                    break;
                case "农用车牌":
                    result = ("03");
                    break;

                case "港":
                    result = ("05");
                    break;
                case "澳":
                    result = ("05");
                    break;
                case "学":
                    result = ("23");
                    break;
                case "警1":
                    result = ("12");
                    break;
                case "警2":
                    result = ("13");
                    break;
                case "警3":
                    result = ("49");
                    break;
                case "普通军事用途外籍车牌":
                    result = ("10");
                    break;
                case "境外":
                    result = ("04");
                    break;
                case "特种车1":
                    result = ("16");
                    break;
                case "特种车2":
                    result = ("19");
                    break;
                case "特种车3":
                    result = ("20");
                    break;
                case "特种车4":
                    result = ("21");
                    break;
                case "创":
                    result = ("17");
                    break;
                case "卫1":
                    result = ("22");
                    break;
                case "卫2":
                    result = ("99");
                    break;
                case "校":
                    result = ("15");
                    break;
                case "公":
                    result = ("14");
                    break;
                default:
                    result = ("01");
                    break;
            }

            return result;
        }

        #region 实体
        /// <summary>
        /// GetDataUpload fills every property of this class before serialising it into
        /// DataUpload.data. equipId is the only non-string value.
        /// </summary>
        public class DataInfo
        {
            /// <summary>
            /// 设备编号(不要修改，测试要用)非空 唯一
            /// </summary>
            public string deviceCode { get; set; }

            /// <summary>
            /// 站点ID
            /// </summary>
            public string siteId { get; set; }


            /// <summary>
            /// 设备当前主键
            /// </summary>
            public int? equipId { get; set; }


            /// <summary>
            /// 车牌类型，默认1 :01 01
            /// </summary>
            public string plateType { get; set; } = "01";


            /// <summary>
            /// 车牌号 非空
            /// </summary>
            public string plateNum { get; set; }


            /// <summary>
            /// 非法时间 YYYY-MM-DD HH:MM:SS 2022-08-20 14:35:00  非空
            /// </summary>
            public string illegalTime { get; set; }


            /// <summary>
            /// 非法地点非空 张家口站
            /// </summary>
            public string illegalLocation { get; set; }


            /// <summary>
            /// 轴数 6
            /// </summary>
            public string carAxleCount { get; set; }


            /// <summary>
            /// 允许载重(重没有单位) 20
            /// </summary>
            public string carryWeight { get; set; }


            /// <summary>
            /// 当前载重(当前超过的载重重量, 超限大于5% （核定载重+核载重* 5%）) 非空 25
            /// </summary>
            public string nowWeight { get; set; }


            /// <summary>
            /// 超限比例 25
            /// </summary>
            public string overRatio { get; set; }


            /// <summary>
            /// 车速 非空 80
            /// </summary>
            public string carSpeed { get; set; }


            /// <summary>
            /// 是否逃逸 0是，1否
            /// </summary>
            public string crossingParameters { get; set; }


            /// <summary>
            /// 是否一逆行
            /// </summary>
            public string retrograde { get; set; }


            /// <summary>
            /// The default "0" is always overwritten by GetDataUpload from memo19.
            /// </summary>
            public string processed { get; set; } = "0";


            public string processedHandler { get; set; }


            public string processedTime { get; set; }
        }

        /// <summary>
        /// Request body for the record upload. GetDataUpload always places exactly one DataInfo in
        /// data.
        /// </summary>
        public class DataUpload
        {
            /// <summary>
            /// GetDataUpload also assigns this same value explicitly. PicUpload and VideoUpload
            /// repeat the same default.
            /// </summary>
            public string dataSource { get; set; } = "续航力检测平台";

            //唯一标识，平台分配
            public string token { get; set; }

            public List<DataInfo> data { get; set; }
        }

        /// <summary>
        /// 图片上传实体
        /// </summary>
        public class PicUpload
        {
            public string dataSource { get; set; } = "续航力检测平台";

            //唯一标识，平台分配
            public string token { get; set; }

            /// <summary>
            /// 非法记录编码，上传数据时返回
            /// </summary>
            public string illegalCode { get; set; }

            /// <summary>
            /// base64编码数据
            /// </summary>
            public string picBase64Data { get; set; }

            /// <summary>
            /// 图片类型，P1：抓拍正面图；P2：抓拍侧面图；P3：车辆重量信息；
            /// P4：整车正面图；P5：整车侧面图；P6：核载信息语音报警图片；
            /// P7：车辆紧急状态；P8：车辆在室外标志牌旁图片；P9：车辆超速报警点图片；P10：车辆超速记录图片；
            /// </summary>
            public string picType { get; set; }
        }

        /// <summary>
        /// 视频上传实体
        /// </summary>
        public class VideoUpload
        {
            public string dataSource { get; set; } = "续航力检测平台";

            //唯一标识，平台分配
            public string token { get; set; }

            /// <summary>
            /// 非法记录编码，上传数据时返回
            /// </summary>
            public string illegalCode { get; set; }


            /// <summary>
            /// base64编码数据
            /// </summary>
            public string videoBase64Data { get; set; }


            /// <summary>
            /// 视频类型，V1：抓拍正面视频；V2：抓拍侧面视频；V3：车辆重量信息；V4：整车正面视频；
            /// V5：整车侧面视频；V6：核载信息语音报警视频；V7：车辆紧急状态视频；V8：车辆在室外标志牌旁视频；
            /// V9：车辆超速报警点视频；V10：车辆超速记录视频；
            /// </summary>
            public string videoType { get; set; }


        }

        /// <summary>
        /// Callers treat Code 200 as the only success value. Only GetDataUpload reads Data, to
        /// obtain illegalCode.
        /// </summary>
        public class Response
        {
            /// <summary>
            /// 返回状态码 200:返回成功
            /// </summary>
            public int Code { get; set; }


            /// <summary>
            /// 返回状态码信息
            /// </summary>
            public string Msg { get; set; }


            public List<ReturnData> Data { get; set; }
        }

        /// <summary>
        /// Reuses every DataInfo property for the response items. Of the properties added here,
        /// only illegalCode is read, by GetDataUpload.
        /// </summary>
        public class ReturnData : DataInfo
        {
            /// <summary>
            /// 非法数据编码(图片视频上传要用)
            /// </summary>
            public string illegalCode { get; set; }


            public string dataSource { get; set; }

        }
        #endregion
    }
}
