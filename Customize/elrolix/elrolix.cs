/*
 * Sends closed weighing bills to a remote upload service and records the outcome for each bill.
 * ReUpload resets error states at most once every ten minutes, then takes up to ten bill numbers
 * and calls Upload for each. Upload loads the bill's rows and builds a WeightData: the header
 * fields come from the first row, and every row becomes one item. It posts that data as JSON with
 * the token, then writes an upload state back to the bill's rows. The token is fetched on first
 * use and cached in _token until ResetToken clears it after a token-related reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Dynamic;
using Weighing;
using Weighing.Comm;
using Weighing.BLL;
using Weighing.Entity;

namespace Customize.elrolix
{
    public class WeightData
    {
        /// <summary>
        /// 计量单号
        /// </summary>
        public string bill_number { get; set; }
        /// <summary>
        /// 车牌号
        /// </summary>
        public string car_number { get; set; }
        /// <summary>
        /// 磅站ID
        /// </summary>
        public string stationid { get; set; }
        /// <summary>
        /// 磅站类型
        /// </summary>
        public string pound_type { get; set; }
        /// <summary>
        /// 10位时间戳
        /// </summary>
        public long timestamp { get; set; }
        /// <summary>
        /// 签名
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 收发货类型
        /// 固定值：“收货”、“发货”之一
        /// </summary>
        public string sfh_type { get; set; }
        /// <summary>
        /// 出入库类型
        /// 固定值：“入库”、”出库”之一
        /// </summary>
        public string warehouse { get; set; }
        /// <summary>
        /// 项目名称
        /// </summary>
        public string project_name  { get; set; }

        /// <summary>
        /// Built in Upload with one entry per weight_information row of the bill.
        /// </summary>
        public WeightItem[] Items { get; set; }
    }

    /// <summary>
    /// 明细数据
    /// </summary>
    public class WeightItem
    {
        /// <summary>
        /// 序号
        /// </summary>
        public string serial_number { get; set; }
        /// <summary>
        /// 品名
        /// </summary>
        public string variety { get; set; }
        /// <summary>
        /// 净重
        /// </summary>
        public decimal? net_weight { get; set; }
        /// <summary>
        /// 称重时间
        /// </summary>
        public string weighing_time { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string remarks { get; set; }
        /// <summary>
        /// 备用1
        /// </summary>
        public string memo1 { get; set; }
        /// <summary>
        /// 备用2
        /// </summary>
        public string memo2 { get; set; }
        /// <summary>
        /// 备用3
        /// </summary>
        public string memo3 { get; set; }
        /// <summary>
        /// 备用4
        /// </summary>
        public string memo4 { get; set; }
        /// <summary>
        /// 备用5
        /// </summary>
        public string memo5 { get; set; }
    }

    [CustomizeKey("A64D72D4-A948-490B-BF7E-8575F78B8388", "elrolix")]
    public class MinoDex : Customizer
    {
        /// <summary>
        /// The private constructor and the static Instance make this one shared object, so every
        /// caller shares the cached token.
        /// </summary>
        MinoDex() { }
        public static readonly MinoDex Instance = new MinoDex();

        /// <summary>
        /// Empty until the first Token read, and set back to null by ResetToken.
        /// </summary>
        private string _token;
        #region 属性
        /// <summary>
        /// appUuid and adminmob are the two fields GetToken posts to TokenUrl.
        /// </summary>
        [Option]
        public string appUuid { get; set; } = "your-app-uuid";
        [Option]
        public string adminmob { get; set; } = "13800000000";
        /// <summary>
        /// When this is empty, Upload posts nothing and leaves the bill's state as it was.
        /// </summary>
        [Option]
        public string UploadWeightUrl { get; set; } = "https://upload-service.example/Api/AddWeightInformation";
        [Option]
        public string TokenUrl { get; set; } = "https://upload-service.example/Api/gettoken";

        public string Token {
            get
            {
                // A null or blank token triggers a fetch on every read, so while GetToken keeps
                // returning null, each read sends a new request.
                if (string.IsNullOrWhiteSpace(_token))
                {
                    _token = GetToken();
                }
                return _token;
            }
        }
        #endregion

        public void ResetToken()
        {
            _token = null;
        }

        public override void ReUpload()
        {
            // 重传
            ResetErrorZcUploadState();

            // At most ten bill numbers per call, so a larger backlog drains over several ReUpload
            // calls.
            var bns = GetUploadBills();
            if (bns != null && bns.Count() > 0)
            {
                LogHelper.Customize($"粤晟通待上传{bns.Count()}笔单据，开始上传...");
                foreach (var item in bns)
                {
                    Upload(item);
                    // The pause follows every upload, including the last, so ten bills spend 20
                    // seconds sleeping.
                    Thread.Sleep(2000);
                }
            }
        }

        /// <summary>
        /// Posts appUuid and adminmob as a JSON object and returns the token field of the reply, or
        /// null when deserialization yields null.
        /// </summary>
        private string GetToken()
        {
            //获取token
            string tokenPara = Json.ToJson(new Dictionary<string, string> { { "appUuid", appUuid }, { "adminmob", adminmob } });
            string tokenResp = HttpHelper.PostText(TokenUrl, tokenPara, "application/json");
            LogHelper.Customize("粤晟通获取token响应信息：" + tokenResp);
            return Json.ToObject<TokenResp>(tokenResp)?.token;
        }

        public IEnumerable<string> GetUploadBills()
        {
            var dal = weight_informationBLL.Instance;
            string strSql = @"SELECT DISTINCT billnumber from weight_information 
                WHERE " + dal.IsNull + @" IN('异常关闭','正常关闭')
                AND " + dal.IsNull + @" NOT IN('异常关闭','正常关闭') ";
            return dal.Dapper.Query<string>(strSql).Take(10); //一次处理10笔
        }

        void ResetErrorZcUploadState()
        {
            // Limits the reset to once per ten minutes however often ReUpload runs; the time is
            // stored before the reset is made.
            if ((DateTime.Now - LastReUploadTime).TotalMinutes > 10)
            {
                LastReUploadTime = DateTime.Now;
                weight_informationBLL.Instance.ResetErrorZcUploadState();
            }
        }

        public void Upload(string bn)
        {
            try
            {
                var list = GetWeightByBllNum(bn);
                if (list != null && list.Count() > 0)
                {
                    // The bill is skipped with no state change when any row's memo5 already holds
                    // the success marker.
                    if (list.Any(c => c.memo5 == "上传泰安成功")) 
                    {
                        LogHelper.Customize(bn + " 在粤晟通已经上传成功，暂不处理。");
                        return;
                    }

                    LogHelper.Customize(string.Format("ing单据号：{0}  数量：{1}", bn, list?.Count()));
                    // Only the first row supplies header fields such as car_number and the memo7
                    // to memo9 values; the other rows contribute only items.
                    var fs = list.FirstOrDefault();
                    // Token is read here and again for the header; the second read fetches again
                    // only when the first left the cache blank.
                    var para = Json.ToJson(new WeightData
                    {
                        bill_number = bn,
                        car_number = fs?.car_number,
                        stationid = fs?.stationid,
                        pound_type = fs?.pound_type,
                        timestamp = DateTimeHelper.GetUnixTimestamp(true),
                        token = Token, //先简单处理，直接获取token
                        sfh_type = fs?.memo7,
                        warehouse = fs?.memo8,
                        project_name = fs?.memo9,
                        Items = list.Select(c => new WeightItem
                        {
                            serial_number = c.serial_number,
                            variety = c.product_name,
                            net_weight = c.actual_net_weight,
                            weighing_time = c.first_time.ToString(),
                            remarks = c.car_number,
                            memo1 = c.memo10,
                            memo2 = "",
                            memo3 = "",
                            memo4 = "",
                            memo5 = ""
                        }).ToArray()
                    }); ;

                    string url = UploadWeightUrl;
                    if (!string.IsNullOrEmpty(url))
                    {
                        var headers = new Dictionary<string, string> { { "token", Token }, { "p_token", "your-p-token" }, };

                        string resp = HttpHelper.PostText(url, para, "application/json", headers);
                        LogHelper.Customize($"粤晟通称重上传响应：{url}  para: {para}  响应信息：{resp}");
                        //需要补传
                        int zcUploadState = 2;
                        // State 2 stays for an empty reply and for a failure whose message
                        // mentions token; code 200 gives 1, and any other reply, including one
                        // that doesn't parse, gives 3. Example: a reply with code 401 and message
                        // "token expired" resets the token and keeps 2, so the next attempt
                        // fetches a new token.
                        if (!string.IsNullOrWhiteSpace(resp))
                        {
                            var res = Json.ToObject<Response>(resp);
                            if (res?.code == 200)
                            {
                                zcUploadState = 1;
                            }
                            else if (res?.message?.Contains("token") == true)
                            {
                                // Clearing the cache makes the next Token read call GetToken
                                // again.
                                ResetToken();
                            }
                            else
                            {
                                zcUploadState = 3;
                            }
                        }

                        // Applied to every row with this bill number.
                        UpdateZcUploadState(bn, zcUploadState);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception before the state update leaves the bill's stored state unchanged,
                // and only the message is logged.
                LogHelper.Error(ex.Message);
            }
        }

        public IEnumerable<weight_informationEntity> GetWeightByBllNum(string bn)
        {
            IEnumerable<weight_informationEntity> result = null;
            // Blank or null input returns null, which Upload treats as nothing to send; other
            // input is trimmed before matching bill_number.
            if (!string.IsNullOrWhiteSpace(bn))
            {
                string ss = bn.Trim();
                result = weight_informationBLL.Instance.GetList(c => c.bill_number == ss);
            }
            return result;
        }

        private void UpdateZcUploadState(string bn, int state) 
        {
            if (!string.IsNullOrWhiteSpace(bn))
            {
                // Single quotes in the bill number are doubled for the SQL literal, so AB'1
                // becomes 'AB''1'.
                string sql = $"UPDATE weight_information SET zc_upload_state={state} WHERE billnumber='{bn.Replace("'", "''")}'";
                int cnt = weight_informationBLL.Instance.Execute(sql);
                LogHelper.Customize($"粤晟通根据单号{bn}修改上传状态为【{state}】，一共影响{cnt} 行");
            }
        }
    }
}
