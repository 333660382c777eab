/*
 * Pushes weighing records to an HTTP endpoint as JSON and keeps a per-vehicle tare record up to
 * date. On each timer tick BatchUpload first resets timed-out upload states, but only when more
 * than ten minutes have passed since LastReUploadTime. It then fetches pending serial numbers and
 * posts each one through UploadWeight, which marks the record Success, Failed or Exception by
 * serial number. After a ticket is saved, AfterSaved copies a tare ticket's tare weight into the
 * PresetInfo10 table, keyed by car number. TestSend builds the same payloads, posts them to the
 * test URL only and reports the outcome in message boxes.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Weighing;
using Weighing.BLL;
using Weighing.Entity;

namespace Customize.GarviTra
{
    /// <summary>
    /// 定制功能类
    /// 目前为过磅出门数据确认回传的前端主动推送接口格式
    /// </summary>
    [CustomizeKey("3D556720-30C2-43D0-92AD-2B5B896A902A", "示例客户数据回传")]
    public class GarviTra : Customizer
    {
        #region 单件模式（根据定制程序需要设计，非必须）
        /// <summary>
        /// Holds the one shared instance; it stays null until Instance is first read, and nothing
        /// else assigns it.
        /// </summary>
        private static GarviTra _Instance = null;

        /// <summary>
        /// 单实例锁，用于确保线程安全
        /// </summary>
        private static readonly object singleLock = new object();

        /// <summary>
        /// 获取定制功能单一实例
        /// <para>备注：命名为Instance是因为宏Code中使用此一致的命名</para>
        /// </summary>
        public static GarviTra Instance
        {
            get
            {
                // The unlocked check lets every read after creation skip the lock, so only early
                // callers that all see null contend for singleLock.
                if (_Instance == null)
                {
                    lock (singleLock)
                    {
                        // 双重检查模式防止并发创建多个实例
                        if (_Instance == null)
                        {
                            _Instance = new GarviTra();
                        }
                    }
                }
                return _Instance;
            }
        }
        #endregion// 单件模式

        /// <summary>
        /// 过磅数据业务对象
        /// </summary>
        private weight_informationBLL _WeightInfoBLL = weight_informationBLL.Instance;

        #region Option 特性标注的配置项

        /// <summary>
        /// 接口地址（正式环境）
        /// </summary>
        private string _ProdApiUrl = null;
        /// <summary>
        /// Unlike TestApiUrl, this has no default value and stays null until something assigns it.
        /// </summary>
        [OptionAttribute("JieBeiProdApiUrl")]
        public string ProdApiUrl
        {
            get { return _ProdApiUrl; }
            set { _ProdApiUrl = value; }
        }
        /// <summary>
        /// 接口地址（测试环境）
        /// </summary>
        private string _TestApiUrl = @"http://jcdp.example:9997/api/jcdp";

        /// <summary>
        /// TestSend always uses this base, and UploadWeight uses it only when isProd is false.
        /// </summary>
        [OptionAttribute("JieBeiTestApiUrl")]
        public string TestApiUrl
        {
            get { return _TestApiUrl; }
            set { _TestApiUrl = value; }
        }
        /// <summary>
        /// 数据上传API
        /// </summary>
        private string _DataUploadApi = @"/inspection/getVehicleData/v2";
        /// <summary>
        /// The path is appended directly to the chosen base URL. It begins with '/', so a base
        /// ending in '/' would produce a double slash.
        /// </summary>
        [OptionAttribute("JieBeiDataUploadApi")]
        public string DataUploadApi
        {
            get { return _DataUploadApi; }
            set { _DataUploadApi = value; }
        }
        #endregion// option

        /// <summary>
        /// 重写定时方法
        /// </summary>
        protected override void OnTimer()
        {
            //批量上传未上传的数据
            this.BatchUpload();
        }

        /// <summary>
        /// 重写保存后方法
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <returns></returns>
        public override SavedResponse AfterSaved(string serialNumber)
        {
            //更新皮重记录表
            this.UpdateVehicleTareInfo(serialNumber);
            // No SavedResponse is produced. The hook's only effect is the tare-table update, which
            // returns early for non-tare tickets.
            return null;
        }
        #region 数据回传

        /// <summary>
        /// ReUploadTimeout runs before the fetch, so any states it resets are already written when
        /// GetZcUploadSerialNumbers is queried in the same pass.
        /// </summary>
        public void BatchUpload()
        {
            //重新上传处理超时的数据
            ReUploadTimeout();

            //获取最近待上传的记录单
            var serialNumbers = _WeightInfoBLL.GetZcUploadSerialNumbers(100, false, false);
            // A null or empty result ends the pass without a log line. Count() is evaluated again
            // for the message, and the loop enumerates the sequence once more.
            if (serialNumbers != null && serialNumbers.Count() > 0)
            {
                LogHelper.Customize("开始批量上传{0}条记录".FormatWith(serialNumbers?.Count()));
                foreach (var sn in serialNumbers)
                {
                    // Records are posted one after another on the calling thread. isProd is left
                    // at its default of true, so the batch always goes to ProdApiUrl.
                    this.UploadWeight(sn);
                }
            }
        }

        /// <summary>
        /// 重新上传处理超时的数据
        /// </summary>
        private void ReUploadTimeout()
        {
            //十分钟重新尝试获取一次超时未处理的上传
            if (DateTime.Now > this.LastReUploadTime.AddMinutes(10))
            {
                // The returned count is the number of records reset, and it is logged only when
                // positive.
                int ok = _WeightInfoBLL.ResetErrorZcUploadState();
                if (ok > 0)
                {
                    LogHelper.Customize("已重置{0}条超时上传记录...".FormatWith(ok));
                }
            }
        }


        /// <summary>
        /// 上传单个数据到接口
        /// </summary>
        /// <param name="sn"></param>
        public void UploadWeight(string sn, bool isProd = true)
        {
            var wi = _WeightInfoBLL.GetModelByNo(sn);
            // A missing record is logged and left without any upload-state change.
            if (wi == null)
            {
                LogHelper.Error("数据不存在: " + sn);
                return;
            }

            // 如果是废单或未称重单据，只传staus
            object dataObj = null;
            // The status check wins first, so even a voided tare ticket is sent as state "3", with
            // only the serial number and the current time. Otherwise a Tare pound type sends state
            // "1" with the tare weight and tare time. Every other type sends state "2" with gross,
            // tare and net weight and the weighing time.
            if (wi.data_status == OrderStateEnum.WS_OrderStatus_Waste
                || wi.data_status == OrderStateEnum.WS_OrderStatus_Tempsave_Quit)
            {
                var jsonData = new
                {
                    fil = wi.serial_number,
                    state = "3",
                    time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                };
                dataObj = jsonData;
            }
            else if (wi.pound_type == PoundTypeEnum.Tare)
            {
                // 按重量单类型构建上传数据
                // 皮重
                var jsonData = new
                {
                    stationId = wi.stationid,
                    stationName = wi.stationname,
                    fil = wi.serial_number,
                    veh_no = wi.car_number,
                    state = "1",
                    unit = wi.unit1,
                    tare_weight = wi.tare_weight,
                    time = wi.tare_weight_time
                };
                dataObj = jsonData;
            }
            else
            {
                //毛重或过磅
                var jsonData = new
                {
                    stationId = wi.stationid,
                    stationName = wi.stationname,
                    fil = wi.serial_number,
                    veh_no = wi.car_number,
                    state = "2",
                    unit = wi.unit1,
                    gross_weight = wi.gross_weight,
                    tare_weight = wi.tare_weight,
                    net_weight = wi.net_weight,
                    time = wi.weighing_time
                };
                dataObj = jsonData;
            }

            // 序列化JSON
            string jsonString = Json.ToJson(dataObj, "yyyy-MM-dd HH:mm:ss");
            // Example: with isProd false and default options the URL is TestApiUrl followed by
            // "/inspection/getVehicleData/v2".
            string apiUrl = (isProd ? this.ProdApiUrl: this.TestApiUrl) + DataUploadApi;
            LogHelper.Customize("开始上传数据 " + wi.serial_number + " 车牌：" + wi.car_number + "; " + apiUrl);
            LogHelper.Customize("  请求参数：" + jsonString);

            // PostText returns the body on success and on HTTP 400 or 500, and null on any other
            // failure, so an empty result here means no usable reply.
            string result = HttpHelper.PostText(apiUrl, jsonString, "application/json; charset=utf-8", null);
            LogHelper.Customize("  响应结果：" + result);

            // A null or empty reply is recorded as Exception, the same state as a body that cannot
            // be parsed.
            if (!String.IsNullOrEmpty(result))
            {
                // 解析返回的结果
                try 
                {
                    // Only a parsed code of 200 counts as success. A 400 or 500 body that parses
                    // with its own code goes to Failed, while a body that fails to parse throws
                    // into the catch and goes to Exception.
                    WeightUploadResponse resultObj = Json.ToObject<WeightUploadResponse>(result);
                    if (resultObj != null && resultObj.code == 200)
                    {
                        // 上传成功，更新上传状态
                        wi.is_upload_cloud = true;
                        wi.zc_upload_time = DateTime.Now;

                        SetZcUploadState(sn, ZcUploadStateEnum.Success);
                        LogHelper.Customize(string.Format("上传成功 sn:{0}   code:{1}=>{2}", sn , resultObj.code, resultObj.msg));
                    }
                    else
                    {
                        SetZcUploadState(sn, ZcUploadStateEnum.Failed);
                        LogHelper.Error(string.Format("上传失败 sn:{0}=>{1}:{2}", sn, resultObj?.code, resultObj?.msg));
                    }
                }
                catch(Exception ex)
                {
                    SetZcUploadState(sn, ZcUploadStateEnum.Exception);
                    LogHelper.Error("上传数据 " + sn + " 解析结果出错：" + ex.Message + " result=>" + result);
                }
            }
            else
            {
                // 上传失败，记录状态
                SetZcUploadState(sn, ZcUploadStateEnum.Exception);
                LogHelper.Error("上传数据失败 " + sn);
            }
        }

        /// <summary>
        /// 测试发送单个过磅数据（测试环境）
        /// </summary>
        /// <param name="sn"></param>
        public void TestSend(string sn)
        {
            // Outcomes here are reported through MessageBox rather than LogHelper.
            if (String.IsNullOrEmpty(sn))
            {
                MessageBox.Show("请输出一个过磅单号");
                return;
            }
            // 查询记录
            var wi = _WeightInfoBLL.GetModelByNo(sn);
            if (wi == null)
            {
                MessageBox.Show("数据不存在：" + sn);
                return;
            }

            // 直接构建测试JSON数据并发送

            // 如果是废单或未称重单据，只传status
            object dataObj = null;
            if (wi.data_status == OrderStateEnum.WS_OrderStatus_Waste
                || wi.data_status == OrderStateEnum.WS_OrderStatus_Tempsave_Quit)
            {
                var jsonData = new
                {
                    fil = wi.serial_number,
                    state = "3",
                    time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                };
                dataObj = jsonData;
            }
            else if (wi.pound_type == PoundTypeEnum.Tare)
            {
                // 按重量单类型构建上传数据
                // 皮重
                var jsonData = new
                {
                    stationId = wi.stationid,
                    stationName = wi.stationname,
                    fil = wi.serial_number,
                    veh_no = wi.car_number,
                    state = "1",
                    unit = wi.unit1,
                    tare_weight = wi.tare_weight,
                    time = wi.tare_weight_time
                };
                dataObj = jsonData;
            }
            else
            {
                //毛重或过磅
                var jsonData = new
                {
                    stationId = wi.stationid,
                    stationName = wi.stationname,
                    fil = wi.serial_number,
                    veh_no = wi.car_number,
                    state = "2",
                    unit = wi.unit1,
                    gross_weight = wi.gross_weight,
                    tare_weight = wi.tare_weight,
                    net_weight = wi.net_weight,
                    time = wi.weighing_time
                };
                dataObj = jsonData;
            }
            // This always targets TestApiUrl and never calls SetZcUploadState, so a test send
            // leaves the record's upload state as it was.
            string apiUrl = TestApiUrl + DataUploadApi;
            string jsonString = Json.ToJson(dataObj, "yyyy-MM-dd HH:mm:ss");
            string result = HttpHelper.PostText(apiUrl, jsonString, "application/json; charset=utf-8", null);
            MessageBox.Show("返回：" + result);
            //皮重单据时更新车辆皮重记录表
            if (wi.pound_type == PoundTypeEnum.Tare)
            {
                // Unlike UploadWeight, a tare ticket also refreshes the vehicle tare record here.
                this.UpdateVehicleTareInfo(sn);
            }
        }

        /// <summary>
        /// 过磅时更新皮重记录表
        /// </summary>
        /// <param name="sn"></param>
        public void UpdateVehicleTareInfo(string sn)
        {
            //更新车辆皮重记录表
            var wi = _WeightInfoBLL.GetModelByNo(sn);
            // AfterSaved calls this for every saved serial number, so non-tare tickets routinely
            // end here with only a log line.
            if (wi.pound_type != PoundTypeEnum.Tare)
            {
                LogHelper.Customize("单 {0} 车牌 {1} 不是皮重单，不记录车辆皮重".FormatWith(wi.serial_number, wi.car_number));
                return;
            }
            // The car number is the lookup key. An existing preset has only Field9 overwritten
            // with the tare weight as text and is saved under its own ID.
            var preset = PresetInfo10BLL.Instance.GetByCar(wi.car_number);
            if (preset != null)
            {
                preset.Field9 = wi.tare_weight.ToString();
                PresetInfo10BLL.Instance.Save(preset, preset.ID);
                LogHelper.Customize("更新车辆 {0} 皮重 {1}".FormatWith(wi.car_number, wi.tare_weight));
            }
            else
            {
                // A new preset stores the car number in both Field1 and Field2 and is saved with a
                // null ID.
                preset = new PresetInfo10Entity();
                preset.Field1 = wi.car_number;
                preset.Field2 = wi.car_number;
                preset.Field9 = wi.tare_weight.ToString();
                PresetInfo10BLL.Instance.Save(preset, null);
                LogHelper.Customize("记录车辆 {0} 皮重 为 {1}".FormatWith(wi.car_number, wi.tare_weight));
            }
        }

        #endregion //数据回传
    }
}
