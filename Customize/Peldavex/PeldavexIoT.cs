/*
 * Lazily created singleton, registered as a web API handler under api/sys, whose
 * setCarAmountLimited endpoint stores a JSON-supplied limit as the entry count in the shared
 * system options and persists it. Each call writes trace and day-log entries on arrival, on each
 * early rejection and at the end. The reply carries status "ok" only when saving reports changed
 * rows.
 */
using System;
using Weighing;
using Weighing.BLL;
using Weighing.Comm;
using Weighing.Entity;

namespace Customize.Peldavex
{
    /// <summary>
    /// 程序API接口
    /// </summary>
    [CustomizeKey("B4C61DAB-74B0-4FD6-A980-3BBE33771234", "示例站点")]
    [WebApi("api/sys")]
    public class PeldavexIoT : Customizer
    {

        private static PeldavexIoT instance;
        private readonly SysOptions sysOptions = SysOptions.Instance;
        public static readonly object _lock = new object();

        private PeldavexIoT()
        {
            // Registration happens here, so endpoints exist only after Instance is first read.
            ApiHelper.Instance.RegisterApi(this);
        }
        public static PeldavexIoT Instance
        {
            get
            {
                // The outer check skips locking once built; the inner check stops two racing
                // threads from constructing, and so registering, twice.
                if (instance == null)
                {
                    lock (_lock)
                    {
                        if (instance == null)
                        {
                            instance = new PeldavexIoT();
                        }
                    }
                }
                return instance;
            }
        }

        [TextApi("setCarAmountLimited")]
        public Response SetCarAmountLimited(string json)
        {
            var cmdText = "设置多拍次数";
            var logEntity = new DayLogEntity();
            logEntity.logtext = cmdText + "(api/sys/mlf_Customize_SetCarAmountLimited";
            LogHelper.Trace(logEntity.logtext);

            DayLogBLL.Instance.WriteLog(logEntity);

            // Starts as a failure; later paths overwrite msg and only a successful save sets
            // status.
            var response = new Response { status = "false", msg = "无效的" + cmdText + "接口" };
            try
            {
                if (string.IsNullOrWhiteSpace(json))
                {
                    logEntity.logtext = "无效的参数";
                    LogHelper.Trace(logEntity.logtext);

                    response.msg = logEntity.logtext;
                    DayLogBLL.Instance.WriteLog(logEntity);
                    return response;
                }

                var request = Weighing.Json.ToObject<Request>(json);
                // AmountLimited is nullable so an absent field is told apart from zero.
                if (request == null || request.AmountLimited == null)
                {
                    logEntity.logtext = "参数错误缺少‘AmountLimited’数据";
                    LogHelper.Trace(logEntity.logtext);

                    response.msg = logEntity.logtext;
                    DayLogBLL.Instance.WriteLog(logEntity);
                    return response;
                }

                // Negative input is stored as positive, e.g. -3 becomes 3.
                int amountLimited = Math.Abs(request.AmountLimited.ToInt32());

                // The shared options object changes before saving, so the new value stays in
                // memory even if the save writes no rows.
                sysOptions.NumberOfEntries = amountLimited;
                var count = OptionsHelper.Save(sysOptions);
                if (count > 0)
                {
                    logEntity.logtext = string.Format("{0}成功，设置为（{1}）", cmdText, amountLimited);
                    response.status = "ok";
                }
                else
                {
                    // Status stays "false" here although the text says the setting succeeded.
                    logEntity.logtext = string.Format("{0}成功，设置为（{1}），保存失败（{2}）", cmdText, amountLimited, count);
                }
            }
            catch (Exception ex)
            {
                // The exception message becomes the reply's msg and status stays "false".
                logEntity.logtext = cmdText + "异常：" + ex.Message;
            }
            // Reached by the success, save-failure and exception paths; early returns have already
            // logged themselves.
            if (!string.IsNullOrWhiteSpace(logEntity.logtext))
            {
                response.msg = logEntity.logtext;
                LogHelper.Trace(logEntity.logtext);
                DayLogBLL.Instance.WriteLog(logEntity);
            }

            return response;
        }

        #region 2022-12-02 多拍次数设置


        public class Request
        {
            public int? AmountLimited { set; get; }
        }

        public class Response
        {
            public string status { set; get; }
            public string msg { set; get; }
        }



        #endregion
    }
}
