/*
 * Exposes weighing-station peripherals as text web API endpoints under api/device. Each handler
 * takes a JSON string and returns a ResultModel whose Code starts at 500 and is raised to 200 only
 * on success. The handlers read the stable weight and PLC inputs, drive gates and traffic lights,
 * send LED text and speech through IMain, and return the images or videos of a weighing record
 * from disk. The AfterNewPlate override posts recognised plate data, with signed headers, to a
 * configured remote service and cancels record creation unless the reply's code is 200. The
 * picture and video handlers resolve a record the same way: by serial number first, then by
 * picture ticks, then by the latest record for the car number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Weighing;
using ALVIMEX.Devices;
using Weighing.Entity;
using Weighing.Comm;

namespace Customize.外设控制服务
{
    /// <summary>
    /// 标准外设控制对外接口
    /// </summary>
    [CustomizeKey("F09014EF-95BF-11EF-9EEA-A41A3A396E43", "标准外设控制对外接口")]
    [WebApi("api/device")]
    public class DeviceControlAPI : Customizer
    {
        #region 单例模式
        /// <summary>
        /// Lazily created shared instance. It is only written inside the lock in Instance.
        /// </summary>
        private static DeviceControlAPI _instance = null;
        private static readonly object _locker = new object();

        /// <summary>
        /// Double-checked locking. The outer null test skips the lock once the instance exists. The
        /// inner test stops two threads that both saw null from each building and registering an
        /// instance.
        /// </summary>
        public static DeviceControlAPI Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_locker)
                    {
                        if (_instance == null)
                        {
                            _instance = new DeviceControlAPI();
                        }
                    }
                }

                return _instance;
            }
        }


        /// <summary>
        /// Registers this object with ApiHelper so the TextApi methods can be reached under the
        /// WebApi route. Because the constructor is public, every direct `new` registers another
        /// object as well.
        /// </summary>
        public DeviceControlAPI()
        {
            ApiHelper.Instance.RegisterApi(this);
        }

        #endregion

        #region 定制参数

      /// <summary>
      /// Base address for plate uploads; AfterNewPlate cancels every new record when this is empty.
      /// It is joined to PlateInfoAddress by plain concatenation, so a trailing slash here plus the
      /// leading slash of the default path gives a double slash.
      /// </summary>
      [Option("DeviceUploadApiDomain")]
        public string DeviceUploadApiDomain { get; set; } = "";

      [Option("PlateInfoAddress")]
        public string PlateInfoAddress { get; set; } = "/charge/plate/info";

      /// <summary>
      /// Sent as the appId header and placed first in the string that gets signed.
      /// </summary>
      [Option("DeviceUploadAppId")]
      public string DeviceUploadAppId { get; set; } = string.Empty;

      /// <summary>
      /// Placed between the app id and the nonce in the signed string. It is never sent as a header
      /// itself.
      /// </summary>
      [Option("DeviceUploadPwd")]
      public string DeviceUploadPwd { get; set; } = string.Empty;

      /// <summary>
      /// Supplies PicturePath, VideoPath and stationid for the picture and video lookups.
      /// </summary>
      private readonly SysOptions sysOptions = SysOptions.Instance;

        /// <summary>
        /// 称重记录数据服务
        /// </summary>
        private readonly Weighing.BLL.weight_informationBLL carInfoBll = Weighing.BLL.weight_informationBLL.Instance;
        #endregion

        #region 稳态重量
        /// <summary>
        /// The body must be non-blank and parse as a StableWeighRequest, but its contents are never
        /// read. Success requires a reading greater than 0.
        /// </summary>
        [TextApi("stableWeight", "")]
        public ResultModel GetStableWeight(string json)
        {
            // response and resultModel are the same object. Code defaults to 500, so every early
            // return reports failure.
            var response = new ResultModel();
            response.Code = 500;
            response.Message = string.Empty;
            var resultModel = response;
            resultModel.Code = 500;
            float? val;
            try
            {
                if (String.IsNullOrWhiteSpace(json))
                {
                    resultModel.Message = "空值";
                    return resultModel;
                }
                var request = Json.ToObject<StableWeighRequest>(json);
                if (request == null)
                {
                    resultModel.Message = "参数错误";
                    return resultModel;
                }
            // Always reads scale 0; the request's Index is ignored.
            val = IMain.GetStableWeight(0);
                // This is a lifted comparison on float?, so a null reading compares false and
                // takes the else branch, just like 0 or a negative value.
                if (val>0)
                {
                    resultModel.Code = 200;
                resultModel.Message = "操作成功";
                }
                else
                {
                    resultModel.Message = "稳态重量未能获取";
                }
                // Data is set on both branches, so a failed response still carries the raw
                // reading, which may be null or 0.
                resultModel.Data = val;
            }
            catch (Exception ex)
            {
                // Any exception, including one from parsing, becomes a 500 response whose message
                // is the exception text.
                resultModel.Message = ex.Message;
            }
                return resultModel;
        }
        #endregion

        #region 外设控制
        /// <summary>
        /// Maps Key to a peripheral action. Only call-led and open-gate call OpenGate, and only
        /// when Val is true. The traffic-light keys copy Val into IMain.Itrafficlightopen1. The
        /// other known keys only write a trace line, yet still report success.
        /// </summary>
        [TextApi("control", "")]
        public ResultModel Control(string json)
        {
            var response = new ResultModel();
            response.Code = 500;
            response.Message = string.Empty;
            var resultModel = response;
            string action;
            bool actionResult;
            try
            {
                // A null parse result goes to the outer else branch. Parse exceptions end in the
                // catch with the exception text.
                var info = Json.ToObject<PlcControlModel>(json);
                if (info != null)
                {
                    actionResult = false;
                    action = info.Key;
                switch (action)
                    {
                        case "call-led":
                            actionResult = true;
                            // With Val false nothing opens, but the key still counts as handled
                            // and returns 200.
                            if (info.Val) IMain.OpenGate(true, false);//打开前道闸
                            LogHelper.Trace("模拟前道闸红灯打开");
                            break;
                        case "control-led":
                            actionResult = true;
                            LogHelper.Trace("模拟前道闸绿灯打开");
                            break;
                        case "open-gate":
                            actionResult = true;
                            // Calls OpenGate with the flags reversed from call-led; it runs only
                            // when Val is true.
                            if (info.Val) IMain.OpenGate(false, true);//打开后道闸
                            LogHelper.Trace("模拟后道闸绿灯打开");
                            break;
                    case "open-traffic-light":
                        actionResult = true;
                        // open-traffic-light and stop-traffic-light both assign Val to the same
                        // flag, so Val alone decides the state. For example,
                        // {"Key":"stop-traffic-light","Val":true} sets the flag to true.
                        IMain.Itrafficlightopen1 = info.Val;
                        LogHelper.Trace("模拟车辆交通灯红灯开启" );
                        break;
                    case "stop-traffic-light":
                        actionResult = true;
                        IMain.Itrafficlightopen1 = info.Val;
                        LogHelper.Trace("模拟车辆交通灯绿灯开启");
                        break;
                    // This case and the two after it only log; they return success without
                    // touching any device.
                    case "open-pedestrian-light":
                            actionResult = true;
                            LogHelper.Trace("模拟人员交通灯开启");
                        break;
                    case "close-pedestrian-light":
                            actionResult = true;
                            LogHelper.Trace("模拟人员交通灯关闭");
                        break;
                    case "stop-call-car":
                            actionResult = true;
                            LogHelper.Trace("模拟后道闸红灯打开");
                        break;

                        // The switch compares case-sensitively, so "Open-Gate" lands here and
                        // returns 500 with the raw JSON echoed.
                        default:
                            actionResult = false;
                            break;
                    }
                    if (actionResult)
                    {
                        // On success the message echoes the key, e.g. "open-gate:控制成功".
                        resultModel.Code = 200;
                        resultModel.Message = info.Key + ":" + "控制成功";
                    }
                    else
                    {
                        resultModel.Message = "控制失败:" + json;
                    }
                }
                else
                {
                    resultModel.Code = 500;
                    resultModel.Message = "控制失败:" + json;
                }
            }
            catch (Exception ex)
            {
                resultModel.Message = ex.Message;
            }
            return resultModel;
        }
        #endregion

        #region 交通信号灯状态
        /// <summary>
        /// Returns IMain.PlcSignalIn unchanged as Data. The body must be non-blank and parse as a
        /// StableWeighRequest, but its contents are unused.
        /// </summary>
        [TextApi("read", "")]
        public ResultModel Read(string json)
        {
            var response = new ResultModel();
            response.Code = 500;
            response.Message = string.Empty;
             var resultModel = response;
            try
            {
                if (String.IsNullOrWhiteSpace(json))
                {
                    resultModel.Message = "空值";
                    return resultModel;
                }
                var request = Json.ToObject<StableWeighRequest>(json);
                if (request == null)
                {
                    resultModel.Message = "参数错误";
                    return resultModel;
                }
                resultModel.Code = 200;
                resultModel.Data = IMain.PlcSignalIn;
                resultModel.Message = "操作成功";
            }
            catch (Exception ex)
            {
                resultModel.Message = ex.Message;
            }
            return resultModel;
        }
        #endregion

        #region 电子屏
        /// <summary>
        /// Splits Msg on carriage returns into display lines and shows them in full colour. For
        /// example, "A\rB" becomes ["A","B"].
        /// </summary>
        [TextApi("led", "")]
        public ResultModel LedDisplay(string json)
        {
            var response = new ResultModel();
            response.Code = 500;
            response.Message = string.Empty;
            var resultModel = response;
            try
            {
                if (String.IsNullOrWhiteSpace(json))
                {
                    resultModel.Message = "空值";
                    return resultModel;
                }
                var request = Json.ToObject<SpeakLedMsg>(json);
                if (request == null)
                {
                    resultModel.Message = "参数错误";
                    return resultModel;
                }
                // Only '\r' is a separator, so "A\r\nB" gives "A" and "\nB". A null Msg throws
                // here; the catch turns that into a 500 response.
                var msgs = request.Msg.Split('\r').ToList();
                IMain.LedDisplayLines(msgs, LEDColor.全彩);
                resultModel.Code = 200;
                resultModel.Message = request.Msg + "操作成功";

                // This trace is written only after the display call returns without throwing.
                LogHelper.Trace("收到电子屏自定义指令:" + json + ",没有指定定制动作(都转发");
            }
            catch (Exception ex)
            {
                resultModel.Message = ex.Message;
            }
            return resultModel;
        }
        #endregion

        #region 语音播放
        /// <summary>
        /// Passes Msg to IMain.Speak unchanged. Success means only that the call returned without
        /// an exception.
        /// </summary>
        [TextApi("speak", "")]
        public ResultModel Speak(string json)
        {
            var response = new ResultModel();
            response.Code = 500;
            response.Message = string.Empty;
           var resultModel = response;
            try
            {
                if (String.IsNullOrWhiteSpace(json))
                {
                    resultModel.Message = "空值";
                    return resultModel;
                }
                var request = Json.ToObject<SpeakLedMsg>(json);
                if (request == null)
                {
                    resultModel.Message = "参数错误";
                    return resultModel;
                }
                IMain.Speak(request.Msg);
                resultModel.Code = 200;
                // The message is the spoken text followed by 播放成功.
                resultModel.Message = request.Msg + "播放成功";

                LogHelper.Trace("收到语音播报自定义指令:" + json + ",没有指定定制动作(都转发");
            }
            catch (Exception ex)
            {
                resultModel.Message = ex.Message;
            }
            return resultModel;
        }
        #endregion

        #region 二次定制发送车牌抓拍识别信息
        /// <summary>
        /// 在称重开始前-(车牌识别第一次回调执行),进行二次定制自定义处理
        /// 车牌识别回调,在创建称重记录前调用二次定制
        /// 可以拒绝此称重记录创建
        /// </summary>
        /// <param name="carInfo"></param>
        /// <returns></returns>
        public override CustomizePlateResponse AfterNewPlate(PlateInfo carInfo)
        {
            // Every path except a reply with code 200 ends with Cancel set to true, either
            // directly or by the assignment after the catch.
            var resultModel = new CustomizePlateResponse();
            try
            {

                // A null carInfo throws here; the exception is caught and the record is cancelled.
                LogHelper.Customize(carInfo.Plate + "-上送车牌抓拍识别信息");
                var data = new PlateUploadRequest();
                var plateNumber = carInfo.Plate;
                data.index = 1;
                data.carNumber = carInfo.Plate;
                // An InOrOut of 0 is sent as 1; any other value passes through, e.g. 2 stays 2.
                data.type = carInfo.InOrOut == 0 ? 1 : carInfo.InOrOut;
                data.time = DateTime.Now;
                data.plateColor = carInfo.PlateColor;
                // closeUp and plate are sent empty. pictureTicks is the only field tying the
                // upload to stored images, and GetPicture and GetVideo can look records up by it.
                data.closeUp = string.Empty;
                data.plate = string.Empty;
                data.pictureTicks = carInfo.PictureTicks;

                // With no domain configured, the record is refused rather than allowed through.
                if (string.IsNullOrEmpty(DeviceUploadApiDomain))
                {
                    LogHelper.Customize("没有配置订单请求接口地址");
     
                    resultModel.Cancel = true;
                    return resultModel;
                }

                var url = DeviceUploadApiDomain + PlateInfoAddress;
                LogHelper.Customize("车牌识别接口:" + url);

                // Serialised with the jsonFmt format 车辆入场状态信息Post.
                var contentStr = Json.ToJson(data, jsonFmt.车辆入场状态信息Post);

                
                    var headers = new System.Collections.Generic.Dictionary<string, string>();

                       // The nonce is the current Unix time in seconds. The signed input is app id
                       // + secret + nonce; for example, app id "a", secret "p" and nonce 123 give
                       // "ap123".
                       var nonce = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                        var signature =LicenseManage.Sha1Signature( (DeviceUploadAppId + DeviceUploadPwd + nonce.ToString()), null);

                        // The server presumably rebuilds the signature from appId and nonce, which
                        // would explain why both travel with the signature.
                        headers["appId"] = DeviceUploadAppId;
                        headers["nonce"] = nonce.ToString(); ;
                        headers["signature"] = signature;

                        headers["appId"] = DeviceUploadAppId ;

                    // The log includes the body and all headers, signature included.
                    LogHelper.Customize("车牌识别数据（" + plateNumber
                        + "）上送:" + contentStr + "," + Json.ToJson(headers, jsonFmt.无首尾括号小写逗号));
                    // A synchronous post. A network or HTTP failure that throws is caught below
                    // and ends in cancellation.
                    var responseString =  HttpHelper.PostText(url, contentStr, Encoding.UTF8, headers);
                    LogHelper.Customize("车牌识别数据（" + plateNumber
                        + "）返回:" + responseString);

                    // An empty or unparseable reply gives null, skips the checks below, and falls
                    // through to the final cancel.
                    var response = Json.ToObject<PlateResponse>(responseString);

                    if (response != null)
                    {
                        // openGate is checked before code, so a reply carrying "不允许过磅" cancels
                        // even when its code is 200.
                        if (response?.openGate == "不允许过磅")
                        {
                            LogHelper.Customize(plateNumber + "-校验不允许过磅,取消创建称重记录");
                            resultModel.Cancel = true;
                            return resultModel;
                        }
                        else if (response?.code == 200)
                        {
                            LogHelper.Customize(plateNumber + "-校验过磅通过,创建称重记录");
                            resultModel.Cancel = false;
                            return resultModel;
                        }
                        else
                        {
                            // For any other code, the remote message is copied to Led, Voice and
                            // Notify. Control then leaves the if and reaches the final Cancel =
                            // true.
                            LogHelper.Customize(plateNumber + "-称重计数，云订单信息：" + response.message + ",拒绝创建称重信息");

                            resultModel.Led = response.message;
                            resultModel.Voice = response.message;
                            resultModel.Notify = response.message;
                        }
                    }
                    
            }
            catch (Exception ex)
            {
                // The error is only logged; the method still returns with Cancel set to true.
                LogHelper.CustomizeError("接口定制异常:" + ex.Message);
            }
            // Reached for a missing or unparseable reply, a non-200 code without the refusal text,
            // or an exception.
            resultModel.Cancel = true;
            return resultModel;
        }
        #endregion
        #region 获取图片
        /// <summary>
        /// 1.传入序列号,查询
        /// 2.传入时间戳,查询
        /// 3.传入车号,查询最近记录
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        [TextApi("picture", "")]
        public ResultModel GetPicture(string json)
        {
            var response = new ResultModel();
            response.Code = 500;
            response.Message = string.Empty;
            var resultModel = response;
            try
            {
                if (String.IsNullOrWhiteSpace(json))
                {
                    resultModel.Message = "空值";
                    return resultModel; ;
                }
            // The body is URL-decoded as UTF-8 before parsing, so percent escapes are expanded and
            // a '+' in the body becomes a space.
            var enc = System.Web.HttpUtility.UrlDecode(json, System.Text.Encoding.UTF8);
            var k = Json.ToObject<GetFileRequest>(enc);


                if (k == null)
                {
                    resultModel.Message = "参数错误";
                    return resultModel;
                }

            LogHelper.Customize("调取抓拍图片" + enc);
                var record = new weight_informationEntity();
                // Lookup priority is SerialNumber, then PictureTicks, then the latest record for
                // CarNumber. Each failed lookup returns 500 with its own message.
                var serialNumber = k.SerialNumber;
                if (!string.IsNullOrEmpty(serialNumber))
                {
                    // Replaces the placeholder entity created above; a miss returns before that
                    // placeholder is ever read.
                    record = carInfoBll.Get(x => x.serial_number == serialNumber);
                    if (record == null)
                    {
                        LogHelper.Error("未查询到称重记录:" + serialNumber);
                        resultModel.Message = "无称重记录";
                        return resultModel;
                    }
                    serialNumber = record.serial_number;
                }
                else if (!string.IsNullOrEmpty(k.PictureTicks))
                {

                    record = carInfoBll.Get(x => x.PictureTicks == k.PictureTicks);
                    if (record == null)
                    {
                        LogHelper.Error("未查询到称重记录:" + serialNumber);
                        resultModel.Message = "时间戳查询不到称重记录";
                        return resultModel;
                    }
                    serialNumber = record.serial_number;
                }
                else
                {
                // The fallback when neither a serial nor ticks are given; CarNumber is passed as
                // received.
                record = carInfoBll.GetFistModelByCarNumber(k.CarNumber);
                    if (record == null)
                    {
                        LogHelper.Error("未查询到称重记录:" + serialNumber);
                        resultModel.Message = "无最近称重记录";
                        return resultModel;
                    }
                    serialNumber = record.serial_number;
                }
                // serialNumber now comes from the found record; this check guards the Substring
                // calls below.
                if (!string.IsNullOrEmpty(serialNumber))
                {
                    // Folders are nested by serial prefixes of 4, 6 and 8 characters. For example,
                    // "ABCDEFGH12" maps to PicturePath + "ABCD/ABCDEF/ABCDEFGH/". A serial shorter
                    // than 8 characters throws, which is caught as a 500.
                    var path = sysOptions.PicturePath
                    + serialNumber.Substring(0, 4) + "/"
                    + serialNumber.Substring(0, 6) + "/"
                    + serialNumber.Substring(0, 8) + "/";
                    // Only the top directory is searched, with the pattern serial + "[0-5].jpg"
                    // handed to FileHelper.GetFiles.
                    var files = FileHelper.GetFiles(path, serialNumber + "[0-5].jpg", System.IO.SearchOption.TopDirectoryOnly);
                    var filesWay = new List<string>();
                    filesWay.AddRange(files);
                // Maps each enabled port whose name contains EXP or Way- from PortName to Remark.
                // A duplicate PortName makes ToDictionary throw, failing the whole request.
                var portnums = Weighing.BLL.NetPortBLL.Instance.GetList(x => x.Enble == true && (x.PortName.Contains("EXP") || x.PortName.Contains("Way-"))).ToDictionary(x => x.PortName, x => x.Remark);

                if (opt.EnableUploadCarPlanPic)
                    {
                        // Adds images from a subfolder named after record.car_serial inside the
                        // same dated folder.
                        var carPlanFiles = FileHelper.GetFiles(path + record.car_serial + "/", "[0-5].jpg", System.IO.SearchOption.TopDirectoryOnly);
                        filesWay.AddRange(carPlanFiles);
                    }
                    var filesValid = filesWay.ToArray();
                string fileCountMessage = $"{serialNumber}称重记录图片数量：{filesValid.Length}";
                LogHelper.Customize(fileCountMessage);
                var resData = new GetFileResponse();
                resData.CarNumber = k.CarNumber;
                    resData.SerialNumber = k.SerialNumber;
                    resData.StationId = sysOptions.stationid;
                    resData.PictureTicks = k.PictureTicks;

                    if (filesValid.Length > 0)
                    {
                        foreach (var fileName in filesValid)
                        {
                            var fileRealName = new System.IO.FileInfo(fileName).Name;
                            // Names with fewer than two '_' parts are skipped. Every other file is
                            // added even if no branch below matches, leaving its name, type and
                            // content empty.
                            var fileNameSplit = Utils.SplitString(fileRealName, "_");
                            if (fileNameSplit.Length >= 2)
                            {
                                var f = new FileUploadModel();
                                var name = string.Empty;
                                var type = string.Empty;
                                var val = string.Empty;
                                // The checks run in order and the first match wins, so a name
                                // containing both Comm_1-A0 and a later marker is labelled
                                // 场区正面图片1.
                                if (fileRealName.IndexOf("Comm_1-A0") > -1)
                                {
                                    name = fileRealName.Replace("Comm_1-A0", "A0");
                                    type = "场区正面图片1";
                                    val =  KDImage.DecodeToBase64(fileName);
                                }
                                else if (fileRealName.IndexOf("_camera_0.jpg") > -1)
                                {
                                    name = fileRealName;
                                    type = "场区正面图片2";
                                    val =KDImage.DecodeToBase64(fileName);
                                }
                                else if (fileRealName.IndexOf("Way_Rui_Der.jpg") > -1)
                                {
                                    name = fileRealName;
                                    type = "场区反面图片";
                                    val = KDImage.DecodeToBase64(fileName);
                                }
                                else if (fileNameSplit.Length >= 5)
                                {
                                    var way = fileNameSplit[2];
                                    var num = fileNameSplit[3];
                                    var disc = fileNameSplit[4];
                                    if (fileRealName.IndexOf("背面图片") > -1)
                                    {
                                        type = "打印机反面图片";
                                    }
                                    else if (fileRealName.IndexOf("正面图片") > -1)
                                    {
                                        type = "打印机正面图片";
                                    }
                                    // "Exp" and "EXP" both map to "2"; any other channel text is
                                    // used as-is in the key.
                                    if (way == "Exp")
                                    {
                                        way = "2";
                                    }
                                    else if (way == "EXP")
                                    {
                                        way = "2";
                                    }
                                    // Content is read and the port's Remark is prefixed to the
                                    // type only when a port name equals way + num. Otherwise name
                                    // and content stay empty, though the type set above may
                                    // remain.
                                    if (portnums.ContainsKey(way + num))
                                    {
                                        name = fileRealName.Replace("Comm_1-A0", "A0");
                                        type = portnums[way + num] + type;
                                        val = KDImage.DecodeToBase64(fileName);
                                    }
                                   
                                }

                                f.FileBase64 = val;
                                f.FileName = name;
                                f.FileType = type;
                                resData.Files.Add(f);
                            }

                        }
                        // Returns 200 whenever at least one file was found, even if every entry
                        // ended up with empty content.
                        resultModel.Code = 200;
                        resultModel.Data = resData;
                    LogHelper.Customize(serialNumber+"-获取图片成功");
                    }
                    else
                    {
                        resultModel.Message = serialNumber + "-无称重记录结果图片";
                    }


                }
                else
                {
                    resultModel.Message = serialNumber + "-无称重记录结果图片";
                }
            }
            catch (Exception ex)
            {
                resultModel.Message = ex.Message;
                resultModel.Code = 500;
            }

            return resultModel;
        }
        #endregion
        #region 获取视频
        /// <summary>
        /// 获取称重视频列表
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        [TextApi("video", "")]
        public ResultModel GetVideo(string json)
        {
            var response = new ResultModel();
            response.Code = 500;
            response.Message = string.Empty;
            var resultModel = response;
            try
            {
                if (String.IsNullOrWhiteSpace(json))
                {
                    resultModel.Message = "空值";
                    return resultModel; ;
                }
                // Unlike GetPicture, the body is parsed without URL decoding.
                var k = Json.ToObject<GetFileRequest>(json);

                if (k == null)
                {
                    resultModel.Message = "参数错误";
                    return resultModel;
                }
            LogHelper.Customize("调取抓拍图片" + json);
            var record = new weight_informationEntity();
            var serialNumber = k.SerialNumber;
            if (!string.IsNullOrEmpty(serialNumber))
              {
                record = carInfoBll.Get(x => x.serial_number == serialNumber);
                if (record == null)
                {
                    LogHelper.Error("未查询到称重记录:" + serialNumber);
                    resultModel.Message = "无称重记录";
                    return resultModel;
                }
                serialNumber = record.serial_number;
            }
            else if (!string.IsNullOrEmpty(k.PictureTicks))
            {

                record = carInfoBll.Get(x => x.PictureTicks == k.PictureTicks);
                if (record == null)
                {
                    LogHelper.Error("时间戳未查询到称重记录:" + k.PictureTicks);
                    resultModel.Message = "时间戳查询不到称重记录";
                    return resultModel;
                }
                serialNumber = record.serial_number;
            }
            else
            {
                record = carInfoBll.GetFistModelByCarNumber(k.CarNumber);
                if (record == null)
                {
                    LogHelper.Error("未查询到称重记录:" + serialNumber);
                    resultModel.Message = "无最近称重记录";
                    return resultModel;
                }
                serialNumber = record.serial_number;
            }
            if (!string.IsNullOrEmpty(serialNumber))
            {
                var dateTime = DateTime.TryParse(record.update_time, out var time);
                // Uses the same serial-prefix folder layout as the pictures, rooted at VideoPath.
                var path = sysOptions.VideoPath
                + serialNumber.Substring(0, 4) + "/"
                + serialNumber.Substring(0, 6) + "/"
                + serialNumber.Substring(0, 8) + "/";
                // Matches files named serial + "_" + anything + ".mp4" in the top directory only.
                var files = FileHelper.GetFiles(path, serialNumber + "_*.mp4", System.IO.SearchOption.TopDirectoryOnly);
                if (files == null || files.Length == 0)
                {
                    LogHelper.Trace(serialNumber + "未找到称重视频" + path);
                    resultModel.Code = 500;
                    resultModel.Message = serialNumber + "未找到称重视频";
                    return resultModel;
                }
                // Only enabled Way- ports are mapped here; they label each video with the port's
                // Remark.
                var portnums = Weighing.BLL.NetPortBLL.Instance.GetList(x => x.Enble == true && x.PortName.Contains("Way-")).ToDictionary(x => x.PortName, x => x.Remark);
                var voiceFlag = files.Length > 0;

                var resData = new GetFileResponse();
                resData.CarNumber = k.CarNumber;
                resData.SerialNumber = k.SerialNumber;
                // StationId comes from a different source than in GetPicture.
                resData.StationId = opt.DordadorStationId;
                resData.PictureTicks = k.PictureTicks;
                foreach (var fileName in files)
                {
                    var fileRealName = System.IO.Path.GetFileNameWithoutExtension(fileName);
                    // A null result is logged as a possibly locked file and that video is skipped.
                    // If every video is skipped, the response is still 200 with an empty Files
                    // list.
                    var fileVal =KDImage.DecodeToBase64(fileName);
                    if (fileVal == null)
                    {
                        LogHelper.Trace("上传视频读取异常," + fileName + ",文件可能被占用");
                        continue;
                    }
                    var f = new FileUploadModel();
                    var fileName1 = string.Empty;
                    var fileType = string.Empty;
                    var fileVal2 = string.Empty;
                    var remarkRealName = fileRealName + ".mp4";
                    var fileNameSplit = Utils.SplitString(fileRealName, "_");
                    // The third '_' part picks the port. For example, "SER_x_3" gives the key
                    // "Way-3", and that port's Remark becomes FileType; otherwise FileType stays
                    // empty.
                    var portIdKey = fileNameSplit.Length > 2 ? "Way-" + fileNameSplit[2] : string.Empty;
                        if (portnums.ContainsKey(portIdKey)) fileVal2 = portnums[portIdKey];
                    f.FileBase64 = fileVal;
                    // The name is rebuilt from the extension-less name plus ".mp4", whatever the
                    // original extension's case.
                    f.FileName = remarkRealName;
                    f.FileType = fileVal2;
                    resData.Files.Add(f);
                }
                LogHelper.Trace(serialNumber + "获取视频成功");
                resultModel.Code = 200;
                resultModel.Data = resData;
            }
            else
            {
                resultModel.Message = serialNumber + "-无称重记录结果图片";
            }
            }
            catch (Exception ex)
            {
                resultModel.Message = ex.Message;
                resultModel.Code = 500;
            }
            return resultModel;
        }
        #endregion

        #region json
        /// <summary>
        /// Shared base type holding Index. The handlers deserialise it but never read Index.
        /// </summary>
        public class BaseRequest
        {
            public int Index { get; set; }
        }
        /// <summary>
        /// Has no members of its own; a request only needs to be non-blank and parse as JSON.
        /// </summary>
        public class StableWeighRequest : BaseRequest
        {
          
        }
        /// <summary>
        /// Key selects the Control action; Val gates OpenGate and sets the traffic-light flag.
        /// </summary>
        public class PlcControlModel : BaseRequest
        {
            public string Key { get; set; }
            public bool Val { get; set; }
        }

        public class SpeakLedMsg : BaseRequest
        {
            public string Msg { get; set; }
        }
        /// <summary>
        /// Lookup keys for pictures and video; SerialNumber wins over PictureTicks, which wins over
        /// CarNumber.
        /// </summary>
        public class GetFileRequest : BaseRequest
        {
            /// <summary>
            /// 时间戳
            /// </summary>
            public  string PictureTicks { get; set; }

            public string CarNumber { get; set; }
            public string SerialNumber { get; set; }
        }
        /// <summary>
        /// Files is created in the constructor, so handlers can Add to it without a null check.
        /// </summary>
        public class GetFileResponse : BaseRequest
        {
            public string PictureTicks { get; set; }
            public string StationId { get;set; }
            public string CarNumber { get;set; }
            public string SerialNumber { get;set; }
            public List<FileUploadModel> Files { get; set; }

            public GetFileResponse()
            {
                Files = new List<FileUploadModel>();
            }
        }
        /// <summary>
        /// 图片响应json实体
        /// </summary>
        public class FileUploadModel
        {
            public string FileType { get; set; }
            public string FileBase64 { get; set; }
            public string FileName { get; set; }
        }

        /// <summary>
        /// 车牌抓拍请求
        /// </summary>
        public class PlateUploadRequest
        {
            /// <summary>
            /// Lower-case property names form the body posted by AfterNewPlate; time is set from
            /// the local clock there.
            /// </summary>
            public int index { get; set; }
            public string carNumber { get; set; }
            public int type { get; set; }
            public string plateColor { get; set; }
            public string closeUp { get; set; }
            public string plate { get; set; }
            public DateTime time { get; set; }
            public string pictureTicks { get; set; }
        }
        /// <summary>
        /// 车牌抓拍响应
        /// </summary>
        public class PlateResponse: BaseRequest
        {
            /// <summary>
            /// AfterNewPlate reads only code, openGate and message from this reply.
            /// </summary>
            public int type { get; set; }
            public int code { get; set; }
            /// <summary>
            /// 不允许过磅 原因 如重复过磅等
            /// </summary>
            public string notWeighing { get; set; }
            public string openGate { get; set; }
            public string message { get; set; }
            public string data { get; set; }
            public DateTime time { get; set; }
            public bool success { get; set; }
        }


        #endregion
    }

}
