using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Weighing;
using Weighing.BLL;

namespace Customize.DalraVan
{
    /// <summary>
    /// DalraVan 定制: the class itself was lost and only its settings form (FrmDalraVanOption) and
    /// material models remain, so it carries what that form calls and no key. Requests are JSON
    /// posts to ServerAddress + the api path with the tenant (comp) and token in the body; a reply
    /// {code, msg} with code 200 counts as success.
    /// </summary>
    public class DalraVan : Customizer
    {
        public static readonly DalraVan Instance = new DalraVan();

        private DalraVan()
        {
        }

        /// <summary>
        /// 服务器地址
        /// </summary>
        [Option("DalraVanServerAddress")]
        public string ServerAddress { get; set; } = string.Empty;

        /// <summary>
        /// 获取工单接口
        /// </summary>
        [Option("DalraVanWorkOrderApiUrl")]
        public string WorkOrderApiUrl { get; set; } = string.Empty;

        /// <summary>
        /// 过磅数据提交接口
        /// </summary>
        [Option("DalraVanStorageSubmissionApiUrl")]
        public string StorageSubmissionApiUrl { get; set; } = string.Empty;

        /// <summary>
        /// 删除物料接口
        /// </summary>
        [Option("DalraVanDeleteMmApiUrl")]
        public string DeleteMmApiUrl { get; set; } = string.Empty;

        /// <summary>
        /// 接口 token
        /// </summary>
        [Option("DalraVanWorkOrderApiToken")]
        public string WorkOrderApiToken { get; set; } = string.Empty;

        /// <summary>
        /// 租组
        /// </summary>
        [Option("DalraVanComp")]
        public string Comp { get; set; } = string.Empty;

        /// <summary>
        /// 计划开始时间（yyyy-MM-dd HH:mm）
        /// </summary>
        [Option("DalraVanStartTime")]
        public string StartTime { get; set; } = string.Empty;

        /// <summary>
        /// 计划结束时间（yyyy-MM-dd HH:mm）
        /// </summary>
        [Option("DalraVanEndTime")]
        public string EndTime { get; set; } = string.Empty;

        private string Post(string api, Dictionary<string, object> body)
        {
            body["comp"] = Comp;
            body["token"] = WorkOrderApiToken;
            var url = ServerAddress.TrimEnd('/') + "/" + api.TrimStart('/');
            var json = Json.ToJson(body);
            var res = HttpHelper.PostText(url, json, "application/json");
            LogHelper.Customize($"[DalraVan]{url} 请求:{json} 返回:{res}");
            return res;
        }

        private static bool IsSuccess(string res)
        {
            return !string.IsNullOrWhiteSpace(res) && Json.ToObject<AddMmResponse>(res)?.code == 200;
        }

        /// <summary>
        /// 测试获取工单（计划时间段内），显示接口返回
        /// </summary>
        public void Test_GetMoList()
        {
            try
            {
                var res = Post(WorkOrderApiUrl, new Dictionary<string, object> { { "startTime", StartTime }, { "endTime", EndTime } });
                MessageBox.Show(string.IsNullOrWhiteSpace(res) ? "接口无返回" : res, "获取工单");
            }
            catch (Exception ex)
            {
                LogHelper.Error("[DalraVan]获取工单失败：" + ex.Message);
                MessageBox.Show("获取工单失败：" + ex.Message, "获取工单");
            }
        }

        /// <summary>
        /// 补传一条称重数据（按单号）
        /// </summary>
        public bool ManualRetransmitData(string serialNumber)
        {
            try
            {
                var wi = weight_informationBLL.Instance.GetModelByNo(serialNumber);
                if (wi == null)
                {
                    LogHelper.Customize("[DalraVan]补传数据不存在：" + serialNumber);
                    return false;
                }
                return IsSuccess(Post(StorageSubmissionApiUrl, new Dictionary<string, object> { { "data", wi } }));
            }
            catch (Exception ex)
            {
                LogHelper.Error("[DalraVan]补传数据失败：" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 删除物料
        /// </summary>
        public bool DeleteMm(string mmId)
        {
            try
            {
                return IsSuccess(Post(DeleteMmApiUrl, new Dictionary<string, object> { { "id", mmId } }));
            }
            catch (Exception ex)
            {
                LogHelper.Error("[DalraVan]删除物料失败：" + ex.Message);
                return false;
            }
        }
    }
}
