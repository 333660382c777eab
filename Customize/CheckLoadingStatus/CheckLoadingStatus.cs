/*
 * Fills in a loading-confirmation flag on weighing records. ReUpload selects pending
 * weight_information rows that have no truck_weight_information row with the same serial number.
 * For each one, GetStatus asks the service at CheckLoadingStatus_ApiUrl and, on a success reply,
 * sets that row's ifhascar to '99'. The static Instance is the object the settings form edits and
 * saves.
 */
using Customize;
using System;
using Weighing;
using Weighing.BLL;
using Weighing.Entity;

namespace Customize.CheckLoadingStatus
{
    /// <summary>
    /// 定制类声明特性
    /// 实现产品化的重要特性
    /// 用于封装产品、解耦操作、分离配置
    /// </summary>
    [CustomizeKey("0ac0f9dc-f936-11ed-b0a6-18c04d751846","检查装车状态")] // 需要生成uuid，可以用vs的工具生成; 第二个参数是备注
    public class CheckLoadingStatus : CustomizerBase
    {
        /// <summary>
        /// 将服务访问地址定义成现场配置项
        /// 参考其他现场或产品配置项的实现
        /// </summary>
        [Option("CheckLoadingStatus_ApiUrl")]
        public string CheckLoadingStatus_ApiUrl { get; set; }


        /// <summary>
        /// 全局静态实例，外部批量执行方法时可使用
        /// </summary>
        static CheckLoadingStatus Singleton = new CheckLoadingStatus();

        /// <summary>
        /// Shared instance that other code, such as the settings form, reads and writes, so an
        /// address set there lands on this object.
        /// </summary>
        public static CheckLoadingStatus Instance { get { return Singleton; } }

        public CheckLoadingStatus() : base()
        {
        }

        bool gettingStatusStarted = false;

        /// <summary>
        /// 测试该方法实现功能
        /// 在数据上传没有经过窗口操作时，可作为上传前的回调方法
        /// </summary>
        public override void ReUpload()
        {
            // Nothing is queried or sent unless this site option is on; the disabled case is only
            // traced.
            if (!Options.CheckLoadingStatusBeforeSaving)
            {
                TraceLog("更新车辆装载状态未启用");
                return;
            }
            try
            {
                if (!gettingStatusStarted)
                {
                    // Picks rows with no truck_weight_information entry for their serial number
                    // and either custom 1 or 2, upload_status 0 and added more than two minutes
                    // ago, or custom 3 with upload_num (null counted as 0) below 20.
                    var list = weight_informationBLL.Instance.GetList("where NOT (EXISTS (SELECT 1 FROM truck_weight_information  where  ticket_serialno = weight_information.serial_number  LIMIT 1)) and ((custom in (1, 2) and upload_status = 0 and add_time < NOW() - INTERVAL 2 MINUTE) or (custom = 3 and ifnull(upload_num,0) < 20))");
                    foreach (var item in list)
                    {
                        // GetStatus catches its own errors, so one failing record does not stop
                        // the rest of the list; only an error from the query reaches the catch
                        // below.
                        GetStatus(item.serial_number, item.car_number);
                    }
                    gettingStatusStarted = false;
                }
            }
            catch (Exception ex)
            {
                ErrorLog("补全车辆确认状态发生错误:" + ex.Message);
                gettingStatusStarted = false;
            }
        }

        private void GetStatus(string ticket_serialno, string car_number)
        {
            try
            {
                // With base X, ticket S1 and car C1 the request is
                // X/truck/detail?stationId={station}&ticketSn=S1&turckNum=C1; the values are
                // joined as they are, without URL encoding.
                var url = CheckLoadingStatus_ApiUrl + "/truck/detail?stationId=" + Options.DordadorStationId + "&ticketSn=" + ticket_serialno + "&turckNum=" + car_number;
                string result = HttpHelper.Get(url);
                // An empty reply leaves the row as it was and writes no log entry.
                if (string.IsNullOrEmpty(result))
                {
                    return;
                }
                var rm = Json.ToObject<ResultModel>(result);
                if (rm.success)
                {
                    TraceLog("补全车辆确认状态成功:" + ticket_serialno + "，" + car_number + "，" + rm.msg);
                    // Only a success reply touches the database, and the update matches on both
                    // serial number and car number passed as parameters.
                    weight_informationBLL.Instance.Execute("update weight_information set ifhascar ='99' where serial_number = ? and car_number = ?", ticket_serialno, car_number);
                }
                else
                {
                    TraceLog("补全车辆确认状态失败:" + ticket_serialno + "，" + car_number + "，" + rm.msg);
                }
            }
            catch (Exception ex)
            {
                // Request and parse errors stop here, which keeps the caller's loop running.
                ErrorLog("补全车辆确认状态过磅信息上传发生错误:" + ex.Message);
            }
        }


        /// <summary>
        /// Shape of the service reply; only success and msg are read.
        /// </summary>
        public class ResultModel
        {
            public bool success { get; set; }
            public string msg { get; set; }

        }

    }
}
