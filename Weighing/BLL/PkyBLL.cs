/*
 * Serves two POST text endpoints for an external weighing client. getCarInfo turns an RFID card id
 * into the vehicle's plan data and lane number, and reportInfo writes a reported net quantity onto
 * the matching unfinished weight record. Each handler parses the JSON text and throws inside its
 * try block on any failed check. The catch turns the exception into the response message, so code
 * becomes 200 only when every step succeeded. Request and response are trace-logged on every call,
 * whether it succeeds or fails.
 */
using System;
using Weighing.Entity;
using Weighing.Comm;

namespace Weighing.BLL
{
    /// <summary>
    /// 磅客易对接 业务逻辑类
    /// </summary>
    [WebApi("api/pky")]
    public class PkyBLL
    {
        /// <summary>
        /// Holds the SysOptions instance current when the singleton is built; LaneNum is read from
        /// it on each request.
        /// </summary>
        private readonly SysOptions options;
        private PkyBLL()
        {
            options = SysOptions.Instance;
        }
        public static readonly PkyBLL Instance = new PkyBLL();
        /// <summary>
        /// 取车牌信息及下发计划信息
        /// </summary>
        /// <param name="str">json请求对象</param>
        /// <returns></returns>
        [TextApi("getCarInfo", "POST")]
        public CardResponse GetCarInfo(string str)
        {
            CardResponse jsonRsp = new CardResponse();
            try
            {
                var req = Json.ToObject<CardRequest>(str);
                // Covers both a null parse result and a blank cardId.
                if (string.IsNullOrWhiteSpace(req?.cardId))
                {
                    throw new Exception("格式错误-cardId为空");
                }
                // Ids shorter than eight characters, for example seven, are rejected before any
                // lookup.
                if (req.cardId.Length < 8)
                {
                    throw new Exception("格式错误-cardId长度小于8");
                }
                var carPlan = car_planBLL.Instance.GetCarPlanByRfid(req.cardId);
                if (carPlan == null)
                {
                    throw new Exception("无流水单");
                }
                LogHelper.Trace("查询参数：" + req?.cardId + ",查询结果：" + (carPlan != null ? Json.ToJson(carPlan, "yyyy-MM-dd HH:mm:ss") : null));

                var order = weight_informationBLL.Instance.GetUndoneByPlanId(carPlan.id);
                // A missing record or a null completed_quantity compares false and passes; only a
                // positive recorded quantity blocks a repeat weighing.
                if (order?.completed_quantity > 0)
                {
                    throw new Exception(carPlan?.id + ", 此计划称重已完成，请勿重复称重");
                }
                CardInfo info = new CardInfo();
                info.lane = options.LaneNum;
                info.field1 = carPlan.car_number;
                info.variety = carPlan.variety;
                info.preload = carPlan.preload.ToDecimal();
                info.cardId = carPlan.rfid;
                info.planId = carPlan.id;

                // code is set after data, so a failure above leaves data unset and code at its
                // default.
                jsonRsp.data = info;
                jsonRsp.code = 200;
            }
            catch (Exception ex)
            {
                jsonRsp.message = ex.Message;
                LogHelper.Error(ex.Message);
            }
            LogHelper.Trace("原文:" + str + ",应答：" + (jsonRsp != null ? Json.ToJson(jsonRsp, "yyyy-MM-dd HH:mm:ss") : null));
            return jsonRsp;
        }
        /// <summary>
        /// 称重完成上报
        /// </summary>
        /// <param name="str">查询参数的json</param>
        /// <returns></returns>
        [TextApi("reportInfo", "POST")]
        public Response ReportInfo(string str)
        {
            Response resp = new Response();

            try
            {
                var req = Json.ToObject<ReportRequest>(str);
                // Either cardId or carNumber is enough. A null request fails this check as well,
                // so req is non-null below.
                if (string.IsNullOrWhiteSpace(req?.cardId))
                {
                    if (string.IsNullOrWhiteSpace(req?.carNumber))
                    {
                        throw new Exception("流水上报格式错误：rfid、carnumber都为空");
                    }
                }
                // Zero is rejected along with negative quantities.
                if (req.completedQuantity <= 0)
                {
                    throw new Exception("净重小于0");
                }
                // Lookups run in order: plan id, then car number, then card id, and the first
                // record found is used.
                weight_informationEntity order = weight_informationBLL.Instance.GetUndoneByPlanId(req.planId);
                if (order == null)
                {
                    order = weight_informationBLL.Instance.GetIncompletedOrderByCarNumber(req.carNumber);
                }
                if (order == null)
                {
                    order = weight_informationBLL.Instance.GetIncompletedOrderByCardId(req.cardId);
                }
                if (order == null)
                {
                    throw new Exception("未查询到未上报称重项");
                }
                // The update is keyed by the record's serial_number; fewer than one affected row
                // is reported as a failure.
                if (weight_informationBLL.Instance.UpdateCompletedQuantity(order.serial_number, req.completedQuantity) < 1)
                {
                    throw new Exception("更新计划单称重数量失败");
                }
                resp.code = 200;
                resp.message = "上传成功";
            }
            catch (Exception ex)
            {
                resp.message = ex.Message;
                LogHelper.Error(ex.Message);
            }
            LogHelper.Trace("上传完成项：" + str + ",应答：" + (resp != null ? Json.ToJson(resp, "yyyy-MM-dd HH:mm:ss") : null));
            return resp;
        }
    }

}
