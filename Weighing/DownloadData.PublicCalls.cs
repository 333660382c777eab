/*
 * Moves data between the local weighing database and remote HTTP endpoints: it uploads alarm,
 * escape, order-summary and weighing records, sends check and loading status changes, and
 * downloads car plans, prices and activation data. Each remote call goes through RequestAllAsync
 * with a URL from AppConfig, and its outcome is read from IsSucceed. Failed requests are handled
 * differently per method: some retry once after httpRetryTimeCheck, some repeat until a request
 * succeeds, and some leave the work for a later pass. Many members only forward to other
 * DownloadData methods such as ddv, dhc or dfy. AlarmRecord loops with no exit condition, so it
 * holds the thread that calls it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Dynamic;
using System.Linq;
using System.Threading;
using ArxOne.MrAdvice.Advice;
using Weighing.BLL;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing
{
	public partial class DownloadData : SyraLixBase
    {
        /// <summary>
        /// 报警记录上传
        /// </summary>
        public void AlarmRecord()
        {
            // Each pass takes up to 10 records whose isuploa is 0 and sends them one by one, then
            // sleeps 5 seconds; an exception is logged and the loop goes on.
            while (true)
            {
                try
                {
                    var logFileRepository = new LogFileRepository();
                    //取出10条发送
                    var getData = logFileRepository.GetList(t => true).Where(p => p.isuploa == 0).Take(10).ToList();
                    foreach (var item in getData)
                    {
                        //取出数据
                        item.isuploa = 2;
                        // As used here, isuploa 0 means pending, 2 means a send is under way and 1
                        // means sent. Setting 2 before the request keeps the record out of the
                        // isuploa == 0 query; a failed send resets it to 0 so a later pass retries
                        // it. If an exception is thrown after this update, the record stays at 2
                        // and this loop will not pick it again.
                        logFileRepository.Update(item);
                        if (SyraLixAuthorizationHepler.RequestAllAsync(AppConfig.SendOffAlarmJsonUrl, item).IsSucceed)
                        {
                            item.isuploa = 1;
                            logFileRepository.Update(item);
                        }

                        else
                        {
                            item.isuploa = 0;
                            logFileRepository.Update(item);

                        }
                    }
                }
                catch (Exception err)
                {
                    LogHelper.WriteErrorToFile("报警记录上传错误执行报错了", err);

                }
                // The sleep sits outside the try, so it also runs after a failed pass.
                Thread.Sleep(TimeSpan.FromSeconds(5));
            }
        }

        /// <summary>
        /// 逃磅记录上传
        /// </summary>
        /// <param name="item"></param>
        public void UploadEscapingRecord(weight_information_waring item)
        {
            var logFileRepository = new LogFileRepository();
            // The record is written back only when the send succeeds; on failure nothing is stored
            // and the caller is not told.
            if (SyraLixAuthorizationHepler.RequestAllAsync(AppConfig.SendOffAlarmJsonUrl, item).IsSucceed)
            {
                logFileRepository.Update(item);
            }

        }

        public bool AlarmMessageUpload(AlarmTypeEnum type, string details, List<AlarmFileModel> files = null)
        {
            // Returns ddv's result, passing files through; files default to null.
            return ddv(type, details, files);
        }

        /// <summary>
        /// A call with only type and details binds to this overload rather than the one with
        /// optional files, because C# prefers the candidate with no omitted optional parameters;
        /// ddv's result is discarded here.
        /// </summary>
        public void AlarmMessageUpload(AlarmTypeEnum type, string details)
        {
            ddv(type, details);
        }

        private void ProcessDownSign(DownSignList signList)
        {
            ddw(signList);
        }

        private void RunTask3()
        {
            dhc();
        }

        public void DownloadCustGoodsPricesData()
        {
            Stopwatch timer = Stopwatch.StartNew();
            try
            {
                // dha runs only if dhc returns without throwing. The elapsed time is printed
                // whether or not an exception was caught.
                dhc();
                Thread.Sleep(httpRetryTimeCheck);
                dha();

            }
            catch (Exception e)
            {
                LogHelper.WriteErrorToFile("下载价格数据信息出现异常了！", e);
                Console.WriteLine("下载价格失败"+e);
            }
            Console.WriteLine("价格创建完成完成用时：" + timer.Elapsed);
        }

    #region 下载车辆计划
        /// <summary>
        /// Fetches car plans for syncTimeStr, stores them in one transaction and then saves the
        /// newest sync_time under the DOWNLOAD_CAR_PLAN_TIME config code.
        /// </summary>
        private void DownloadCarPlan(string syncTimeStr)
        {
            try
            {
                var carPlanBll = new CarPlanBll();

                var cp = SyraLixAuthorizationHepler.RequestAllAsync<CarPlanRequest, CommonResult<CarPlanResponse>>(AppConfig.DownLoadCarPlanJsonUrl, 100, 100, syncTimeStr);
                // A failed request is retried once after a pause; if it still fails, this pass
                // ends and a later download tries again.
                if (!cp.IsSucceed)
                {
                    Thread.Sleep(httpRetryTimeCheck);
                    cp = SyraLixAuthorizationHepler.RequestAllAsync<CarPlanRequest, CommonResult<CarPlanResponse>>(AppConfig.DownLoadCarPlanJsonUrl, 100, 100, syncTimeStr);
                }
                if (!cp.IsSucceed)
                {
                    return;
                }
                var value = cp.Response.value;
                //没有新数据则直接返回不做后续处理
                if (value == null || value.Count == 0)
                {
                    return;
                }
                // Taken before the insert. For example, plans with sync_time 08:00 and 09:30 give
                // 09:30, formatted with DateStringFormate.F4.
                var maxSync_time = value.Max(item => item.sync_time).ToString(DateStringFormate.F4);

                carPlanBll.ExecuteTran(() =>
                {
                    foreach (var item in value)
                    {
                        carPlanBll.AddCar_Plan(item.car_plan_code, item.veh_code, item.cust_code, item.driver_code, item.car_plan_status, item.consigner_id, item.consignee_code, item.goods_code, item.sync_time, item.consignee_name, item.goods_name, item.remark, item.company_code);
                    }
                });

                // Reached only if ExecuteTran returns without throwing; if the insert throws, the
                // catch skips this update, so the stored time does not move past plans that were
                // not saved.
                IConfigService configService = DataBaseServicer.GetConfigService();
                configService.UpdateByCode("DOWNLOAD_CAR_PLAN_TIME", maxSync_time);
				Console.WriteLine("车辆计划下载完成--------------------");
            }
            catch (Exception e)
            {

                // Failures here are only printed to the console, not written to the log file.
                Console.WriteLine("车辆计划下载失败--------------------" + e);

            }
        }

        #endregion

        private void RunTask4()
        {
            dhb();
        }

        private void RunTask5()
        {
            dgz();
        }

    #region 下载发货方信息

        public void DownloadConsignerPriceData()
        {
            Stopwatch timer = Stopwatch.StartNew();
            try
            {
                // Exceptions from dfy are logged and printed, and the elapsed time is printed
                // either way.
                dfy();
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorToFile("下载价格数据信息出现异常了！", ex);
                Console.WriteLine("下载价格失败" + ex );
            }
            Console.WriteLine("价格下载完成用时：" + timer.Elapsed);
        }

#endregion

        public void DownloadCarNumberData()
        {
            dgw();
        }

    #region 上传汇总数据

        /// <summary>
        /// Reads summary data grouped by order number, builds one summary per group and uploads it.
        /// The group's upload state is set to 2 only when its upload succeeds; failed groups are
        /// not updated here and a failure does not stop the other groups.
        /// </summary>
        public void UploadOrderSummaryData()
        {
            try
            {
                List<string> serviceNumList = new List<string>();
                var result = DataBaseServicer.GetWaybeillDetailService().GetOrderSummaryData(serviceNumList, 0);
                // A null result ends the call; an empty one simply skips the loop.
                if (result == null)
                    return;
                var weightCode = Global.GetConfig().CloudWeightCode;
                foreach (var item in result)
                {
                    var orderSummary = BuildOrderSummary(weightCode, item.Key, item.Value);
                    var response = SyraLixAuthorizationHepler.RequestAllAsync(AppConfig.UploadOrderInfoJsonUrl, orderSummary);
                    if (response.IsSucceed)
                    {
                        UpdateUploadsummaryState(item.Value, 2);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("UploadOrderSummaryData {{ÎÄ¼þ:DownLoadService.cs, ÐÐºÅ:1294 }}" + ex.Message + "\r\n" + ex.StackTrace);
                LogHelper.WriteToFile("上传汇总数据出错" + ex.ToString() + "------\r\n" + ex.Message);
            }
        }

        /// <summary>
        /// 构建订单实体
        /// </summary>
        /// <param name="weighCode"></param>
        /// <param name="orderNumber"></param>
        /// <param name="items"></param>
        /// <returns></returns>
        private OrderSummaryDto BuildOrderSummary(string weighCode, int orderNumber, IEnumerable<Weighing.BLL.WeightSummaryData> items)
        {
            OrderSummaryDto orderSummaryDto = new OrderSummaryDto();
            orderSummaryDto.WeighCode = weighCode;
            orderSummaryDto.AddTime = DateTime.Now;
            orderSummaryDto.DelFlag = 0;
            orderSummaryDto.OrderNumber = orderNumber.ToString();
            // The order spans its group: the earliest DataStartTime and the latest DataEndTime
            // among the items.
            orderSummaryDto.StartTime = items.Min(o => o.DataStartTime);
            orderSummaryDto.EndTime = items.Max(o => o.DataEndTime);
            // Order number 0 gives OnlineStatus 1 and OrderStatus 1; any other number gives
            // OnlineStatus 2 and OrderStatus 0.
            orderSummaryDto.OnlineStatus = orderNumber == 0 ? 1 : 2;
            orderSummaryDto.OrderStatus = orderNumber == 0 ? 1 : 0;
            var summaryInfoDtos = items.Select(x => new OrderSummaryInfoDto()
            {
                DelFlag = 0,
                ServerNumber = x.ServerNumber,
                LedWeight = x.LedWeight,
                PackageWeight = x.PackageWeight,
                GroupNumber = x.GroupNumber,
                WaterNumber = x.WaterIds,
                DataStatus = 1,
                SerialNumber = x.SerialNumber,
                GoodsNumber=x.GoodsCode,
                GoodName=x.GoodsName
            });
            // Copies the lazy Select into a List, so the DTO holds built items instead of a query
            // that runs again on each enumeration.
            var ordersumInfoDtos = new List<OrderSummaryInfoDto>();
            foreach (var item in summaryInfoDtos)
            {
                ordersumInfoDtos.Add(item);
            }
            orderSummaryDto.ordersuminfo = ordersumInfoDtos;
            return orderSummaryDto;
        }

        private void ProcessOrderSummary(OrderSummaryDto orderSummary)
        {
            ddw(orderSummary);
        }

   #endregion
        #region 更新校验状态

        /// <summary>
        /// Repeats the request until one succeeds, with no pause between tries, so the call does
        /// not return before then. Only an exception ends the loop early, and it is logged.
        /// </summary>
        public void UpdateCheckStatus(CloudWeighInfo cloudWeigh)
        {
            try
            {
                var cp = SyraLixAuthorizationHepler.RequestAllAsync(AppConfig.CheckStatusChangeJsonUrl, cloudWeigh);
                while (!cp.IsSucceed)
                {
                    cp = SyraLixAuthorizationHepler.RequestAllAsync(AppConfig.CheckStatusChangeJsonUrl, cloudWeigh);
                }
            }
            catch (Exception ex)
            {

                LogHelper.WriteErrorToFile("更新校验状态错误了！", ex);
            }
        }

        #endregion

        #region 更新装载状态

        /// <summary>
        /// Same pattern as UpdateCheckStatus, sent to LoadStatusChangeJsonUrl.
        /// </summary>
        public void UpdateLoadingStatus(CloudWeighInfo cloudWeigh)
        {
            try
            {
                var cp=SyraLixAuthorizationHepler.RequestAllAsync(AppConfig.LoadStatusChangeJsonUrl, cloudWeigh);
                while (!cp.IsSucceed)
                {
                    cp=SyraLixAuthorizationHepler.RequestAllAsync(AppConfig.LoadStatusChangeJsonUrl, cloudWeigh);
                }
            }
            catch (Exception ex)
            {

                LogHelper.WriteErrorToFile("更新装载状态错误了！", ex);
            }
        }

        #endregion

        #region 获取称重数据

        public void QueryWeighInfo()
        {
            dhp();
        }

        /// <summary>
        /// Returns null unless a request succeeds and the response state is 2. Requests repeat
        /// without pause until one succeeds, and a thrown exception is logged and also yields null.
        /// </summary>
        public CloudWeighInfo GetWeighInfo(string serialNumber)
        {
            CloudWeighInfo weighInfo = null;
            try
            {
                // The anonymous object sends the value under the property name serialNumber.
                var robj = new { serialNumber };
                var cp = SyraLixAuthorizationHepler.RequestAllAsync<object, Response<CloudWeighInfoResponse>>(AppConfig.QueryWeighInfoUrl, robj);
                while (!cp.IsSucceed)
                {
                    cp = SyraLixAuthorizationHepler.RequestAllAsync<object, Response<CloudWeighInfoResponse>>(AppConfig.QueryWeighInfoUrl, robj);
                }
                var response = cp.Response;
                if (response.state == 2)
                {
                    weighInfo = response.response.weighInfo;
                }
            }
            catch (Exception ex)
            {

                LogHelper.WriteErrorToFile("获取称重数据错误了！", ex);
            }
            return weighInfo;
        }

        #endregion

        /// <summary>
        /// 激活码在线认证
        /// </summary>
        /// <returns></returns>
        public ActivationData OnlineActivation(string machineCode)
        {
            // Created up front so that the catch can set flag to "500" on it; on success it is
            // replaced by the response's payload.
            ActivationData ad = new ActivationData();
            try
            {
                // The machine code is sent under the property name macAddress.
                var robj = new { macAddress = machineCode };
                var cp = SyraLixAuthorizationHepler.RequestAllAsync<object, Response<ActivationData>>(AppConfig.AuthenticationOnlineJsonUrl, robj);
                // Repeats without pause until a request succeeds, as in GetWeighInfo.
                while (!cp.IsSucceed)
                {
                    cp = SyraLixAuthorizationHepler.RequestAllAsync<object, Response<ActivationData>>(AppConfig.AuthenticationOnlineJsonUrl, robj);
                }

                var response = cp.Response;
                ad = response.response;
            }
            catch (Exception ex)
            {
                ad.flag = "500";
                LogHelper.WriteErrorToFile("在线获取激活码错误waa", ex);
            }
            return ad;
        }
      

        /// <summary>
        /// 上传数据
        /// </summary>
        /// <returns></returns>
        public bool UploadData(Dictionary<string, object> dic)
        {
            bool r = false;
            var cp = SyraLixAuthorizationHepler.RequestAllAsync(AppConfig.WeighInformationUrl, dic);
            // A failed request is retried once after a pause, and the result reports whether it
            // succeeded. If an exception is thrown, it reaches the caller uncaught.
            if (!cp.IsSucceed)
            {
                Thread.Sleep(httpRetryTimeCheck);
                cp = SyraLixAuthorizationHepler.RequestAllAsync(AppConfig.WeighInformationUrl, dic);
            }
            r = cp.IsSucceed;
            return r;
        }

        private void RunConsignerDownLoad()
        {
            ConsignerDownLoad();
        }

        private void RunConsigneeDownLoad()
        {
            ConsigneeDownLoad();
        }

        private void RunDownLoadGoods()
        {
            DownLoadGoods();
        }

        /// <summary>
        /// Runs dfy, like DownloadConsignerPriceData but with no timing and no exception handling,
        /// so exceptions reach the caller.
        /// </summary>
        private void RunTask15()
        {
            dfy();
        }

	}
}
