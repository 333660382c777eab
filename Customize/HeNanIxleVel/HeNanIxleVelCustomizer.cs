/*
 * When a card is read, checks it against preset rows that map card IDs to plates. If the plate
 * matches the current vehicle, it finds that vehicle's third-party row with Status 0 and posts the
 * row's order number as JSON to the configured address. An unknown card or a plate mismatch sets
 * Cancel on the response. A match with no such row is only logged. The address is the IxleVelUrl
 * option, which the options dialog edits on the shared Instance.
 */
using System.Collections.Generic;
using Weighing;
using Weighing.BLL;
using Weighing.Entity;

namespace Customize.HeNanIxleVel
{
    [CustomizeKey("A02B90AB-A173-45A9-80D7-218AB6F70E53", "示例客户")]
    public class HeNanIxleVel : Customizer
    {
        private static HeNanIxleVel instance;
        private string url;
        readonly weight_informationBLL weightInformationBll = weight_informationBLL.Instance;

        public HeNanIxleVel()
        {
        }

        private static readonly object syncRoot = new object();
        private static bool initialized = false;

        public static HeNanIxleVel Instance
        {
            get
            {
                // The outer check skips the lock once the instance exists. The inner check stops
                // two threads that both saw null from each creating one.
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                        {
                            instance = new HeNanIxleVel();
                        }
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// 接口地址
        /// </summary>
        [Option("IxleVelUrl")]
        public string IxleVelUrl
        {
            // AfterCardReceived posts to this value as it stands, with no null or format check
            // here.
            get
            {
                return this.url;
            }
            set
            {
                this.url = value;
            }
        }

        public override CustomizePlateResponse AfterCardReceived(string cardId)
        {
            // This is returned on every path, and Cancel is set only on the unknown-card and
            // mismatch branches.
            CustomizePlateResponse customizePlateResponse = new CustomizePlateResponse();
            PresetInfo<PresetInfo10Entity> presetInfo = new PresetInfo<PresetInfo10Entity>();
            // Field1 holds card IDs and Field2 plate numbers, as the comparisons below use them.
            PresetInfo10Entity presetInfo10Entity = presetInfo.Get((PresetInfo10Entity q) => q.Field1 == cardId);
            if (presetInfo10Entity != null)
            {
                // This is an exact string comparison: a stored plate with a trailing space would
                // not match the same plate read from the camera, and the weighing would be
                // cancelled.
                if (presetInfo10Entity.Field2 == base.CurrentCarInfo.CarNumber)
                {
                    LogHelper.Customize("磅房卡号：" + presetInfo10Entity.Field2 + "车牌号" + base.CurrentCarInfo.CarNumber + "获取成功");
                    ThirdPartyDB<HeNanIxleVelWeight> thirdPartyDB2 = new ThirdPartyDB<HeNanIxleVelWeight>();
                    if (thirdPartyDB2 != null)
                    {
                        LogHelper.Customize("车牌号" + base.CurrentCarInfo.CarNumber + "查询信号");
                        // Matches only rows for this plate whose Status is 0.
                        HeNanIxleVelWeight heNanIxleVelWeight = thirdPartyDB2.Get((HeNanIxleVelWeight q) => q.Lisence == CurrentCarInfo.CarNumber && q.Status == 0);
                        if (heNanIxleVelWeight != null)
                        {
                            LogHelper.Customize("车牌号" + base.CurrentCarInfo.CarNumber + "查询信号" + heNanIxleVelWeight.DanHao);
                            string danhao = heNanIxleVelWeight.DanHao;
                            // For an order number D001 the body is {"danhao":"D001"}.
                            string urlData = Json.ToJson(new Dictionary<string, string> { { "danhao", danhao } });
                            // The reply is only logged: it neither cancels the weighing nor
                            // changes the row's status.
                            string res = HttpHelper.PostText(IxleVelUrl, urlData);
                            LogHelper.Customize("单号" + heNanIxleVelWeight.DanHao + "信号通知，返回：" + res);
                        }
                        else
                        {
                            // Cancel is not set on this path, so the weighing goes ahead without a
                            // notification.
                            LogHelper.Customize("车牌号" + base.CurrentCarInfo.CarNumber + "查询信号失败，可能已过期");
                        }
                    }
                }
                else
                {
                    LogHelper.Customize("磅房卡号：" + presetInfo10Entity.Field2 + "车牌号" + base.CurrentCarInfo.CarNumber + "不匹配");
                    customizePlateResponse.Cancel = true;
                }
            }
            else
            {
                LogHelper.Customize("车牌号" + base.CurrentCarInfo.CarNumber + "查询磅房卡号失败");
                customizePlateResponse.Cancel = true;
            }
            return customizePlateResponse;
        }
    }

    /// <summary>
    /// A third-party row read through ThirdPartyDB: Lisence is compared with the current plate and
    /// Status filters for pending rows, and DanHao is the order number that gets posted.
    /// </summary>
    public class HeNanIxleVelWeight : BaseEntity
    {
        private string danHao;
        private string lisence;
        private int status;

        public HeNanIxleVelWeight()
        {
        }

        /// <summary>
        /// 单号
        /// </summary>
        public string DanHao
        {
            get
            {
                return this.danHao;
            }
            set
            {
                this.danHao = value;
            }
        }

        /// <summary>
        /// 车牌号
        /// </summary>
        public string Lisence
        {
            get
            {
                return this.lisence;
            }
            set
            {
                this.lisence = value;
            }
        }

        /// <summary>
        /// 状态
        /// </summary>
        public int Status
        {
            get
            {
                return this.status;
            }
            set
            {
                this.status = value;
            }
        }
    }
}
