/*
 * Provides the cloud-platform plumbing that DownloadData's partial files call. Endpoint addresses
 * are built from SysOptions.DordadorURL. A JSON POST helper stamps the current token into a header
 * and judges success from the reply's code or state. The request and reply shapes it binds to are
 * declared here too. Small adapters map platform data onto local storage: CarPlanBll buffers plans
 * queued inside ExecuteTran and saves them in one car_planBLL.SaveTrans call, configuration codes
 * go to system_settings as insert-or-update, and alarm rows carry an in-memory upload state that
 * LogFileRepository writes to the uploadstate column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using Newtonsoft.Json;
using NLog;
using Weighing.BLL;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing
{
    // Types DownloadData.PublicCalls, .CarsAndTokens and .UploadsAndTimer use and the tree lacks: the JSON request helper of the cloud
    // platform, its addresses, the reply shapes, and the small services behind the car-plan,
    // configuration and order-summary calls. Each works against this program's own settings,
    // tables and BLLs.

    /// <summary>平台地址（SysOptions.DordadorURL 加接口路径）</summary>
    public static class AppConfig
    {
        /// <summary>
        /// Trailing slashes on the base are trimmed before exactly one '/' is added, so a base "B/"
        /// or "B" both give "B/api/ipc/…". A null base gives "/api/ipc/…".
        /// </summary>
        private static string Url(string path) => (SysOptions.Instance.DordadorURL ?? string.Empty).TrimEnd('/') + "/" + path;
        /// <summary>
        /// Each property rebuilds its address on every read, so a change to DordadorURL takes
        /// effect on the next request without a restart.
        /// </summary>
        public static string SendOffAlarmJsonUrl => Url("api/ipc/sendOffAlarm");
        public static string DownLoadCarPlanJsonUrl => Url("api/ipc/downloadCarPlanList");
        public static string UploadOrderInfoJsonUrl => Url("api/ipc/uploadOrderSummary");
        public static string CheckStatusChangeJsonUrl => Url("api/ipc/checkStatusChange");
        public static string LoadStatusChangeJsonUrl => Url("api/ipc/loadStatusChange");
        public static string QueryWeighInfoUrl => Url("api/ipc/queryWeighInfo");
        public static string AuthenticationOnlineJsonUrl => Url("api/ipc/authenticationOnline");
        public static string WeighInformationUrl => Url("api/ipc/weighInformation");
    }

    /// <summary>一次请求的结果</summary>
    public class RequestResult<T>
    {
        /// <summary>
        /// True only when the reply parsed and carried code "0" or "200", or state "2". It stays
        /// false on an empty reply or one that is not a JSON object.
        /// </summary>
        public bool IsSucceed { get; set; }
        public T Response { get; set; }
        /// <summary>
        /// Raw reply text, kept even when parsing fails, so callers can log what the platform
        /// actually sent.
        /// </summary>
        public string Content { get; set; }
    }

    /// <summary>
    /// JSON 请求：正文为对象的 JSON，头 token 为当前令牌；平台以 code 0（或 state 2）表示成功。
    /// 失败时暂停一秒，调用方的重试循环因此不空转。
    /// </summary>
    public static class SyraLixAuthorizationHepler
    {
        /// <summary>
        /// Evaluated on every request, so each call carries whatever token DownloadData holds at
        /// that moment. When DownloadData.Instance is null the header is an empty string.
        /// </summary>
        internal static Func<string> TokenProvider = () => DownloadData.Instance?.CurrentAuthToken ?? string.Empty;

        public static RequestResult<object> RequestAllAsync(string url, object body) => RequestAllAsync<object, object>(url, body);

        public static RequestResult<TResp> RequestAllAsync<TReq, TResp>(string url, TReq body)
        {
            var r = new RequestResult<TResp>();
            // The token travels in a header named "token", not in the JSON body.
            string content = HttpHelper.Post(url, JsonConvert.SerializeObject(body), new Dictionary<string, object> { ["token"] = TokenProvider() });
            r.Content = content;
            if (!string.IsNullOrEmpty(content))
            {
                try
                {
                    var jo = Newtonsoft.Json.Linq.JObject.Parse(content);
                    var code = jo["code"]?.ToString();
                    // Codes are compared as text, so numeric 0 and string "0" both count. For
                    // example, {"code":500,"state":2} still succeeds because state is "2".
                    r.IsSucceed = code == "0" || code == "200" || jo["state"]?.ToString() == "2";
                    // With TResp as object, the parsed JObject is handed back as is. Otherwise the
                    // whole reply is bound to TResp, so TResp must mirror the top-level shape,
                    // such as Response<T> or CommonResult<T>. If binding throws, IsSucceed keeps
                    // the value set just above and Response stays default.
                    r.Response = typeof(TResp) == typeof(object) ? (TResp)(object)jo : jo.ToObject<TResp>();
                }
                catch (Exception ex)
                {
                    // A reply that is not valid JSON, or does not bind, is logged here and not
                    // thrown to the caller.
                    LogHelper.Error("平台返回无法解析:" + url + " " + ex.Message);
                }
            }
            // The pause runs on the calling thread, so every failed call, including an empty
            // reply, takes at least one second longer; a successful call returns at once.
            if (!r.IsSucceed) Thread.Sleep(1000);
            return r;
        }

        /// <summary>分页请求（页码、页大小、同步起点）</summary>
        public static RequestResult<TResp> RequestAllAsync<TReq, TResp>(string url, int pageIndex, int pageSize, string syncTime) where TReq : PageRequest, new()
        {
            // Only the three paging fields are set on a fresh TReq; any extra properties of TReq
            // stay at their defaults.
            return RequestAllAsync<TReq, TResp>(url, new TReq { pageIndex = pageIndex, pageSize = pageSize, syncTime = syncTime });
        }
    }

    public class PageRequest
    {
        public int pageIndex { get; set; }
        public int pageSize { get; set; }
        public string syncTime { get; set; }
    }

    public class CarPlanRequest : PageRequest
    {
    }

    /// <summary>
    /// Fields follow the parameters of CarPlanBll.AddCar_Plan in the same order.
    /// </summary>
    public class CarPlanResponse
    {
        public string car_plan_code { get; set; }
        public string veh_code { get; set; }
        public string cust_code { get; set; }
        public string driver_code { get; set; }
        public string car_plan_status { get; set; }
        public string consigner_id { get; set; }
        public string consignee_code { get; set; }
        public string goods_code { get; set; }
        public DateTime sync_time { get; set; }
        public string consignee_name { get; set; }
        public string goods_name { get; set; }
        public string remark { get; set; }
        public string company_code { get; set; }
    }

    /// <summary>
    /// Reply with a list under value. If the JSON has no value, the list is null rather than empty.
    /// </summary>
    public class CommonResult<T>
    {
        public int code { get; set; }
        public string msg { get; set; }
        public List<T> value { get; set; }
    }

    /// <summary>
    /// Reply with one object under response; it carries both code and state, the two fields
    /// RequestAllAsync checks.
    /// </summary>
    public class Response<T>
    {
        public int code { get; set; }
        public int state { get; set; }
        public string msg { get; set; }
        public T response { get; set; }
    }

    public class CloudWeighInfoResponse
    {
        public CloudWeighInfo weighInfo { get; set; }
    }

    public class OrderSummaryInfoDto
    {
        public int DelFlag { get; set; }
        public string ServerNumber { get; set; }
        public decimal LedWeight { get; set; }
        public decimal PackageWeight { get; set; }
        public string GroupNumber { get; set; }
        public string WaterNumber { get; set; }
        public int DataStatus { get; set; }
        public string SerialNumber { get; set; }
        public string GoodsNumber { get; set; }
        public string GoodName { get; set; }
    }

    public class IsOverloadDownLoad
    {
        public int code { get; set; }
        public string msg { get; set; }
        public IsOverloadData data { get; set; }
    }

    public class IsOverloadData
    {
        public int isOverload { get; set; }
    }

    /// <summary>装车流程状态</summary>
    public enum FlowStatusEnum
    {
        未装车 = 0,
        已装车 = 1,
    }

    public static class DateStringFormate
    {
        /// <summary>
        /// 24-hour, sortable timestamp text; AddCar_Plan writes updateTime in this form.
        /// </summary>
        public const string F4 = "yyyy-MM-dd HH:mm:ss";
    }

    /// <summary>本机平台配置（云平台磅点编号 = 站点编号）</summary>
    public class GlobalConfig
    {
        public string CloudWeightCode { get; set; }
    }

    public static class Global
    {
        /// <summary>
        /// A new GlobalConfig is built per call from the current options, so a changed station id
        /// shows up at once.
        /// </summary>
        public static GlobalConfig GetConfig() => new GlobalConfig { CloudWeightCode = SysOptions.Instance.DordadorStationId };
    }

    /// <summary>按编码保存的配置项（system_settings 的字符串值）</summary>
    public interface IConfigService
    {
        int UpdateByCode(string code, string value);
    }

    /// <summary>按订单号分组的过磅汇总</summary>
    public interface IWaybillDetailService
    {
        /// <summary>
        /// The key is an order number; WaybillDetailService puts every row under key 0.
        /// </summary>
        Dictionary<int, IEnumerable<WeightSummaryData>> GetOrderSummaryData(List<string> serviceNumList, int state);
    }

    public static class DataBaseServicer
    {
        /// <summary>
        /// Each call returns a new, stateless service object.
        /// </summary>
        public static IConfigService GetConfigService() => new SettingsConfigService();
        public static IWaybillDetailService GetWaybeillDetailService() => new WaybillDetailService();

        private class SettingsConfigService : IConfigService
        {
            public int UpdateByCode(string code, string value)
            {
                // The entity carries only the option code and its string value; other columns keep
                // their defaults.
                var e = new SystemSettingsEntity { Options = code, @string = value };
                // Inserts when no row has this code, and updates otherwise. The return value is
                // whatever the chosen BLL call returns.
                return SystemSettingsBLL.Instance.GetByOption(code) == null
                    ? SystemSettingsBLL.Instance.InsertOption(e)
                    : SystemSettingsBLL.Instance.UpdateOption(e);
            }
        }

        private class WaybillDetailService : IWaybillDetailService
        {
            /// <summary>当日过磅汇总，全部归入订单号 0（线下）</summary>
            public Dictionary<int, IEnumerable<WeightSummaryData>> GetOrderSummaryData(List<string> serviceNumList, int state)
            {
                // serviceNumList and state are not read; the summary comes only from
                // weight_informationBLL.
                var data = weight_informationBLL.Instance.GetWeightSummaryData()?.ToList();
                // Returns null, not an empty dictionary, when there is nothing to summarise, so
                // callers must check for null.
                if (data == null || data.Count == 0) return null;
                return new Dictionary<int, IEnumerable<WeightSummaryData>> { [0] = data };
            }
        }
    }

    /// <summary>云平台车辆计划写入 car_plan</summary>
    public class CarPlanBll
    {
        /// <summary>
        /// Holds the plans that AddCar_Plan queues during the current ExecuteTran.
        /// </summary>
        private readonly List<CarPlanModel> pending = new List<CarPlanModel>();

        public void ExecuteTran(Action action)
        {
            // Cleared first, so plans left over from an earlier run whose action threw are not
            // saved with this batch.
            pending.Clear();
            action();
            var list = pending.ToList();
            // Nothing is written when the action queued no plans; otherwise the whole batch goes
            // in one SaveTrans call.
            if (list.Count > 0) car_planBLL.Instance.SaveTrans(list);
        }

        public void AddCar_Plan(string car_plan_code, string veh_code, string cust_code, string driver_code, string car_plan_status, string consigner_id, string consignee_code, string goods_code, DateTime sync_time, string consignee_name, string goods_name, string remark, string company_code)
        {
            // The plan code becomes id and company_code becomes stationId. A null consignee_name
            // or goods_name falls back to its code. cust_code and remark are not stored.
            pending.Add(new CarPlanModel
            {
                id = car_plan_code,
                carNumber = veh_code,
                driver = driver_code,
                status = car_plan_status,
                consigner = consigner_id,
                consignee = consignee_name ?? consignee_code,
                variety = goods_name ?? goods_code,
                stationId = company_code,
                updateTime = sync_time.ToString(DateStringFormate.F4),
            });
        }
    }

    /// <summary>
    /// 逃磅/报警记录（weight_information_waring）的上传状态：isuploa 0 待传、2 发送中、1 已传，
    /// 存于 uploadstate 列（no / sending / yes）。
    /// </summary>
    public class LogFileRepository
    {
        /// <summary>
        /// The filter is compiled on each call and run in memory over WaringBll's upload list.
        /// </summary>
        public List<weight_information_waring> GetList(Expression<Func<weight_information_waring, bool>> where)
        {
            var rows = WaringBll.Instance.GetUploadList() ?? new List<weight_information_waring>();
            // Every row is set to 0 before filtering, so a filter on isuploa sees 0 on each row.
            // For example, r => r.isuploa == 0 keeps all rows.
            rows.ForEach(r => r.isuploa = 0);
            return rows.Where(where.Compile()).ToList();
        }

        public int Update(weight_information_waring item)
        {
            // 1 maps to "yes" and 2 to "sending"; any other value, such as 0 or 3, maps to "no".
            string state = item.isuploa == 1 ? "yes" : item.isuploa == 2 ? "sending" : "no";
            // Only uploadstate of the row with this id changes; the return value is what Execute
            // returns.
            return WaringBll.Instance.Execute("update weight_information_waring set uploadstate=@0 where id=@1", state, item.id);
        }
    }

    /// <summary>预置信息删除备份：被删除的预置行以 JSON 记入日志 PresetInfoLog</summary>
    public class PresetInfoLogBLL
    {
        public static readonly PresetInfoLogBLL Instance = new PresetInfoLogBLL();
        /// <summary>
        /// Writes go to the NLog logger named PresetInfoLog; the NLog configuration decides where
        /// that output lands.
        /// </summary>
        private readonly Logger log = LogManager.GetLogger("PresetInfoLog");

        public void Write(PresetInfoEntity entity, PresetType type)
        {
            // One line per entity: the preset type name, a tab, then the entity serialised as
            // JSON.
            log.Info($"{type}\t{JsonConvert.SerializeObject(entity)}");
        }
    }
}

namespace Weighing.Entity
{
    public partial class weight_information_waring
    {
        /// <summary>上传状态（0 待传、2 发送中、1 已传），不映射到列；LogFileRepository 读写 uploadstate。</summary>
        [NotMap]
        public int isuploa { get; set; }
    }
}

namespace Weighing
{
    /// <summary>Field names of the cloud requests.</summary>
    public static class DownloadConsts
    {
        /// <summary>授权码字段（DownloadData 的请求同名字段）</summary>
        public const string AuthorizeKey = "authorizeKey";
    }
}
