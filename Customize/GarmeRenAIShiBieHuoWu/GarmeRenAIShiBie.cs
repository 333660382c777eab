/*
 * Adds AI goods recognition to the weighing flow. After each weighing it posts the order code as a
 * task ID, plus the configured lane number, to an HTTP detection endpoint, then writes the
 * returned type and prediction ID into order fields. On each timer tick it calls a health-check
 * endpoint while detection is enabled, and BeforeSaving fills in a task ID if the saved data has
 * none. The URL parts, lane and on/off switch are plain settings on a lazily created shared
 * instance that the settings form edits. Network and parse failures in the two HTTP calls come
 * back as "500" responses rather than exceptions.
 */
using Newtonsoft.Json;
using System;
using System.Data;
using Weighing;
using System.Windows.Forms;
using System.IO;
using Weighing.BLL;
using System.Linq;
using Customize.GarmeRenAIShiBieHuoWu;

namespace Customize.GarmeRenAIShiBieHuoWu
{
    /// <summary>
    /// 合顺AI识别货物
    /// </summary>
    [CustomizeKey("945E3D17-DBDE-458A-B673-E5B60ACE1040", "合顺AI识别货物")]
    public class GarmeRenAIShiBie : Customizer
    {
        #region 配置项
        /// <summary>
        /// These defaults hold until settings replace them. Address and path are joined by plain
        /// string concatenation, so each path needs its leading slash and the address no trailing
        /// one. The lane number starts empty, which makes AnalyzeImage skip the request until a
        /// lane is configured.
        /// </summary>
        string serverAddress = "http://127.0.0.1:8888";
        string imageAnalysisInterface = "/cname/api/detectPhoto";
        string laneNumber = String.Empty;
        string healthCheckInterface = "/cname/health";
        /// <summary>
        /// When false, AfterWeighing stops right after copying the task ID, and OnTimer skips the
        /// health check.
        /// </summary>
        bool enableAIDetection = true;
        #endregion

        #region 公开配置项
        /// <summary>
        /// Each property passes straight through to its field above; the Option key ties the
        /// property to a named setting.
        /// </summary>
        [Option("GarmeRenAIServerAddress")]
        public String ServerAddress { get { return serverAddress; } set { serverAddress = value; } }

        [Option("GarmeRenImageAnalysisInterface")]
        public String ImageAnalysisInterface { get { return imageAnalysisInterface; } set { imageAnalysisInterface = value; } }

        [Option("GarmeRenLaneNumber")]
        public String LaneNumber { get { return laneNumber; } set { laneNumber = value; } }

        [Option("GarmeRenHealthCheckInterface")]
        public String HealthCheckInterface { get { return healthCheckInterface; } set { healthCheckInterface = value; } }

        [Option("GarmeRenEnableAIDetection")]
        public Boolean EnableAIDetection { get { return enableAIDetection; } set { enableAIDetection = value; } }
        #endregion

        /// <summary>
        /// Lazy builds one shared object on first access to Instance. The settings form reads and
        /// writes this object, so its edits reach any code that uses Instance.
        /// </summary>
        private static Lazy<GarmeRenAIShiBie> lazyInstance = new Lazy<GarmeRenAIShiBie>(() => new GarmeRenAIShiBie());
        public static GarmeRenAIShiBie Instance { get { return lazyInstance.Value; } }

        #region 定时器
        protected override void OnTimer()
        {
            // Runs on every timer tick. The health response is written to the log, and nothing
            // here acts on its code.
            if (EnableAIDetection)
            {
                // 健康检查
                CheckHealth();
            }
        }
        #endregion

        /// <summary>
        /// 称后
        /// </summary>
        public override void AfterWeighing(double weight)
        {
            try
            {
                Weighing.LogHelper.Trace("合顺AI识别AfterWeighing: 开始");
                // The order code is copied into GarmeRenTaskId before the enabled check, so the
                // field is filled even with detection off.
                string taskId = IMain.GetFieldText("OrderCode");
                IMain.SetFieldText("GarmeRenTaskId", taskId);
                // 判断是否开启AI检测
                if (!EnableAIDetection)
                {
                    return;
                }

                // 判断车牌号是否为空
                if (!string.IsNullOrEmpty(IMain.GetFieldText("GarmeRenPlateNumber")))
                {
                    Weighing.LogHelper.Trace("合顺AI识别AfterWeighing: 车牌号不为空，跳过AI分析");
                    // 清空车牌字段
                    OrderInfo["GarmeRenPlateNumber"] = String.Empty;
                    // save writes the returned type into GarmeRenPlateNumber. If that field is
                    // already filled, it is emptied, written back through SetFieldText, and this
                    // weighing gets no analysis.
                    IMain.SetFieldText(OrderInfo);
                    return;
                }

                // 进行AI分析
                ImageAnalysisResponse analysisResponse = AnalyzeImage(LaneNumber, taskId);

                // 如果遇到504超时，重试一次
                if (analysisResponse != null && analysisResponse.Code == "504")
                {
                    // There is only one retry. For example, a first "504", then a 1000 ms pause,
                    // then "200" goes on to save; a second "504" returns and leaves the order
                    // untouched.
                    Weighing.LogHelper.Trace("合顺AI识别AfterWeighing: AI分析返回504超时，进行重试");

                    // 重试一次
                    System.Threading.Thread.Sleep(1000); // 等待1秒后重试
                    // As in the first call, the lane number is sent in the carPlate argument.
                    analysisResponse = AnalyzeImage(LaneNumber, taskId);

                    // 如果重试后仍然是504，则放弃AI识别
                    if (analysisResponse != null && analysisResponse.Code == "504")
                    {
                        Weighing.LogHelper.Trace("合顺AI识别AfterWeighing: 重试后仍然返回504，放弃AI识别并弹出提示");
                        return;
                    }
                }
                // Any non-504 result, including "500", reaches save, which changes the order only
                // on "200".
                save(analysisResponse);
            }
            catch (Exception ex)
            {
                // Any exception from IMain, OrderInfo or save is logged here and not rethrown.
                Weighing.LogHelper.Error("合顺AI识别AfterWeighing异常: " + ex.Message);
            }
        }

        /// <summary>
        /// 保存前
        /// </summary>
        public override CustomizeResponse BeforeSaving(DataSaveArgs args)
        {
            // Fills GarmeRenTaskId only when the caller has not supplied it, so an existing value
            // is kept.
            var dic = args.Dic;
            if (!dic.ContainsKey("GarmeRenTaskId"))
            {
                // The value comes from CusConsCode, not from the OrderCode that AfterWeighing
                // uses.
                dic["GarmeRenTaskId"] = IMain.GetFieldText("CusConsCode");
            }
            // Returns null on every path.
            return null;
        }

        /// <summary>
        /// AI图片分析 - 获取摄像头图片
        /// </summary>
        /// <returns>Base64编码的图片数据</returns>
        public string GetCaptureCameraImage()
        {
            // The lane is fixed here and does not read the LaneNumber setting.
            var laneNumber = "CM101";
            Weighing.LogHelper.Trace($"合顺AI识别GetCaptureCameraImage: 转换车道值为{laneNumber}");

            // Files come from a fixed local folder, top level only, and the Where below keeps
            // every file.
            string folderPath = @"D:\称重摄像头测试";
            string[] files = FileHelper.GetFiles(folderPath, "*.jpg", SearchOption.TopDirectoryOnly)
                .Where(f =>
                {
                    return true;
                })
                .ToArray();
            // Takes the first .jpg, in the order FileHelper returns them, whose name contains both
            // the lane code and OVER. A name containing CM101 and OVER matches; one with only
            // CM101 does not.
            var file = files
                .Where(f => Path.GetFileName(f).Contains(laneNumber) && Path.GetFileName(f).Contains("OVER"))
                .FirstOrDefault();
            if (string.IsNullOrEmpty(file))
            {
                Weighing.LogHelper.Trace($"合顺AI识别GetCaptureCameraImage: 未找到车道{laneNumber}的图片");
                // With no match the result is null, not an empty string.
                return null;
            }

            Weighing.LogHelper.Trace($"合顺AI识别GetCaptureCameraImage: 找到图片文件{Path.GetFileName(file)}");

            // 读取图片文件并转换为Base64
            string base64Image = Convert.ToBase64String(File.ReadAllBytes(file));
            // The whole file is encoded, so the length is about four thirds of the byte count. For
            // example, 3000 bytes give 4000 characters.
            Weighing.LogHelper.Trace($"合顺AI识别GetCaptureCameraImage: 图片转换为Base64成功，长度: {base64Image.Length}");
            return base64Image;
        }

        /// <summary>
        /// 图片AI分析
        /// </summary>
        /// <param name="carPlate">车牌号</param>
        /// <param name="taskId">任务ID</param>
        /// <returns>AI分析结果</returns>
        public ImageAnalysisResponse AnalyzeImage(string carPlate, string taskId)
        {
            try
            {
                // The check reads the LaneNumber setting, not the carPlate argument. An empty lane
                // yields a local "500" and no request is sent.
                if (string.IsNullOrEmpty(LaneNumber))
                {
                    Weighing.LogHelper.Trace("合顺AI识别AnalyzeImage: 车道编号为空，跳过抓拍图片AI分析");
                    return new ImageAnalysisResponse
                    {
                        Code = "500",
                        Msg = "车道编号为空，跳过AI分析",
                        Data = null
                    };
                }

                Weighing.LogHelper.Trace("合顺AI识别AnalyzeImage: 开始不带图片的HTTP请求");

                // 构建请求体 - 不发送图像参数
                var requestData = new
                {
                    carPlate = carPlate,
                    taskId = taskId,
                };

                // The body carries only carPlate and taskId; no image data is included.
                string jsonData = JsonConvert.SerializeObject(requestData);
                // Plain concatenation, so a missing or doubled slash between the two parts goes
                // into the URL unchanged.
                string fullUrl = ServerAddress + ImageAnalysisInterface;                

                Weighing.LogHelper.Trace($"合顺AI识别AnalyzeImage: 请求URL: {fullUrl}");
                Weighing.LogHelper.Trace($"合顺AI识别AnalyzeImage: 请求数据: {jsonData}");

                // 发送HTTP POST请求
                string response = HttpHelper.PostText(fullUrl, jsonData);

                Weighing.LogHelper.Trace($"合顺AI识别AnalyzeImage: 收到响应: {response}");

                // 解析响应
                if (string.IsNullOrEmpty(response))
                {
                    Weighing.LogHelper.Trace("合顺AI识别AnalyzeImage: 响应为空");
                    return new ImageAnalysisResponse
                    {
                        Code = "500",
                        Msg = "响应为空",
                        Data = null
                    };
                }

                // 使用Newtonsoft.Json解析响应
                ImageAnalysisResponse result = JsonConvert.DeserializeObject<ImageAnalysisResponse>(response);
                Weighing.LogHelper.Error("合顺AI识别AnalyzeImage: 解析后的结果: " + result.ToJson());

                // Whatever code the server sends, including "504", is returned unchanged so that
                // AfterWeighing can decide on a retry.
                return result;
            }
            catch (Exception ex)
            {
                Weighing.LogHelper.Error($"合顺AI识别AnalyzeImage: 异常: {ex.Message}");
                // HTTP helper and JSON errors all end up as a "500" whose Msg carries the
                // exception text.
                return new ImageAnalysisResponse
                {
                    Code = "500",
                    Msg = $"AI分析服务调用异常: {ex.Message}",
                    Data = null
                };
            }
        }

        /// <summary>
        /// 服务健康检查
        /// </summary>
        /// <returns>健康检查结果</returns>
        public HealthCheckResponse CheckHealth()
        {
            try
            {
                // 构建完整的API URL
                if (string.IsNullOrEmpty(ServerAddress) || string.IsNullOrEmpty(HealthCheckInterface))
                {
                    // Both parts must be set; the same message goes to both the trace log and the
                    // error log.
                    Weighing.LogHelper.Trace($"合顺AI健康检查: 健康检查服务地址或接口未配置");
                    Weighing.LogHelper.Error($"合顺AI健康检查: 健康检查服务地址或接口未配置");
                    return new HealthCheckResponse
                    {
                        Code = "500",
                        Msg = "健康检查服务地址或接口未配置",
                        Data = null
                    };
                }
                string addr = ServerAddress + HealthCheckInterface;
                Weighing.LogHelper.Trace("合顺AI健康检查: 开始请求");

                // A GET request with no body.
                string response = HttpHelper.Get(addr);

                Weighing.LogHelper.Trace($"合顺AI健康检查: 收到响应: {response}");
                // 解析响应
                if (string.IsNullOrEmpty(response))
                {
                    // An empty body reuses the not-configured message.
                    return new HealthCheckResponse
                    {
                        Code = "500",
                        Msg = "健康检查服务地址或接口未配置",
                        Data = null
                    };
                }

                // 使用Newtonsoft.Json解析响应
                return JsonConvert.DeserializeObject<HealthCheckResponse>(response);
            }
            catch (Exception ex)
            {
                Weighing.LogHelper.Error($"合顺AI健康检查: 异常: {ex.Message}");
                // As in AnalyzeImage, exceptions become a "500" carrying the exception message.
                return new HealthCheckResponse
                {
                    Code = "500",
                    Msg = "健康检查异常: " + ex.Message,
                    Data = null
                };
            }
        }

        /// <summary>
        /// 处理AI分析结果
        /// </summary>
        private bool save(ImageAnalysisResponse result)
        {
            // Only "200" writes to the order. Data.Type goes into GarmeRenPlateNumber and falls
            // back to an empty string, while PredictionId may be stored as null.
            if (result?.Code == "200")
            {
                // 分析成功
                var type = result?.Data?.Type?.ToString();
                var pid = result?.Data?.PredictionId?.ToString();
                Weighing.LogHelper.Trace($"合顺AI识别save result: {type}");

                // Data.Type, not Data.CarPlate, is what goes into the plate field.
                string carPlate = type ?? string.Empty;
                Weighing.LogHelper.Trace("合顺AI识别save 收到的车牌");
                OrderInfo["GarmeRenPlateNumber"] = carPlate;
                OrderInfo["GarmeRenPredictionId"] = pid;
                // OrderInfo is the same dictionary that AfterWeighing clears. SetFieldText pushes
                // both entries through IMain in one call.
                IMain.SetFieldText(OrderInfo);
                // Only "200" returns true.
                return true;
            }
            else if (result?.Code == "500")
            {
                // 分析失败
                Weighing.LogHelper.Trace($"合顺AI识别save 分析失败: {result?.Msg}");
                return false;
            }
            else if (result?.Code == "504")
            {
                Weighing.LogHelper.Trace($"合顺AI识别save 超时: {result?.Msg}");
                return false;
            }
            else
            {
                // A null result has a null Code and ends up in this branch.
                Weighing.LogHelper.Trace($"合顺AI识别save 结果为空");
                // 结果为空
                return false;
            }
        }

        #region 设置窗口
        /// <summary>
        /// 显示配置窗口
        /// </summary>
        public override Form SettingForm { get { return new GarmeRenAIShiBieOption(); } }
        #endregion
    }
}
