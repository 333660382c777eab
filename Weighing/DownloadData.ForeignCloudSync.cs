using HslCommunication;
using MQTTnet;
using MQTTnet.Client.Options;
using MQTTnet.Extensions.ManagedClient;
using MQTTnet.Protocol;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using Weighing.BLL;
using Weighing.Comm;
using Weighing.DB;
using Weighing.Entity;
using Weighing.Entity.Enum;
using Weighing.Entity.Event;
using Weighing.Helper;
using Weighing.Helper.Aop;

namespace Weighing
{
    public partial class DownloadData : SyraLixBase
    {
        #region 驾驶员运输管理
        /// <summary>
        /// 驾驶员运输里程上传
        /// </summary>
        /// <returns></returns>
        void DriverTransMileUpload(string b, bool e)
        {
            //获取没有上传的记录
            List<WsDriverTransMileRecord> productWareR = DbHelperSQLForMaster.Context.Queryable<Weighing.Entity.WsDriverTransMileRecord>().Where(p => p.status == (int)WsDriverTransMileRecordEnum.未上传).ToList();

            if (productWareR == null || productWareR.Count == 0) return;
            string[] ids = productWareR.Select(p => p.id).ToArray();

            //开始执行上传
            var result = CloudHelper.Instance().DriverTransMileUpload(new DriverTransMileUploadBLL()
            {
                records = productWareR.Select(p => new DriverTransMileUploadModel()
                {
                    id = p.id,
                    driver = p.driver,
                    driver_licence_no = p.driver_licence_no,
                    driver_phone = p.driver_phone,
                    drive_mileage = p.drive_mileage,
                    plan_id = p.plan_id,
                    gross_time = p.gross_time.ToDateTimeInt(),
                    gross_time_str = p.gross_time.ToStrTimeYMDHMS()
                }).ToList()
            });
            if (result.Code == ReturnCodeCloud.请求成功)
            {
                try
                {
                    string updSql = $@"UPDATE ws_driver_trans_mile_record SET {WsDriverTransMileRecord.obj.status}={((int)WsDriverTransMileRecordEnum.已完成).ToString()} 
                                    WHERE {WsDriverTransMileRecord.obj.id} in(  @ids  )";
                    DbHelperSQLForMaster.Context.Ado.ExecuteCommand(updSql, new { ids = ids });
                }
                catch (Exception ex)
                {
                    _logger.Error(ex, "修改上传【驾驶员运输里程上传】记录状态失败:" + Newtonsoft.Json.JsonConvert.SerializeObject(ids));
                }
            }
            else
            {
                _logger.Error($"【驾驶员运输里程上传】接口返回错误:{Newtonsoft.Json.JsonConvert.SerializeObject(result)}");
            }
        }
        #endregion

        public void DriverDownLoad()
        {
            _logger.Error("--------------------开始萃取驾驶员下载数据--------------------");

            int pageIndex = 1;
            int pageSize = 50;// 每页更新行数
            List<CloudDriverModel> dataList = new List<CloudDriverModel>();
            while (true)
            {
                var result = CloudHelper.Instance().DriverDownLoad(new CloudReqBase()
                {
                    pageSize = pageSize,
                    pageIndex = pageIndex
                });

                if (pageIndex == 1)
                    _logger.Error("--------------------开始更新驾驶员下载数据--------------------");

                if (result.Code != ReturnCodeCloud.请求成功)
                {
                    _logger.Error("【440】驾驶员下载接口请求失败：" + JsonConvert.SerializeObject(result));
                    break;
                }
                if (result.data.records.Count == 0)
                {
                    _logger.Error("==================驾驶员下载数据完成==================");
                    break;
                }

                _logger.Error($"正在下载第{pageIndex}页,每页{pageSize}行");
                dataList = result.data.records;
                ddw(dataList);

                if (result.data.records.Count < pageSize)
                {
                    _logger.Error("--------------------更新驾驶员下载数据结束--------------------");
                    break;
                }
                pageIndex++;
            }
        }

        void SendDriverResult(string b)
        {
            SendResult(new Enum_MQTT()
            {
                command_id = CloudPush.Driver,
                type = b
            });
        }
        #region 车辆计划
        /// <summary>
        /// 【3-6】物料车辆计划使用下载
        /// </summary>
        /// <returns></returns>
        public void UploadOrderUsed()
        {
            if (string.IsNullOrEmpty(_set.SaveFlag) || _set.SaveFlag.Trim() != "1")
            {
                return;
            }
            var result = CloudHelper.Instance().GetOrderUsed();
            if (result.code != ReturnCodeCloud.请求成功)
            {
                _logger.Error("接口请求失败：" + JsonConvert.SerializeObject(result));
                return;
            }
            _logger.Error("【UploadOrderUsed】当前批次有数据传入"
                + JsonConvert.SerializeObject(result.data));

            var productWareR = (from item in result.data.records
                                select new Weighing.Entity.WsOrderUsed
                                {
                                    core_id = item.id,
                                    enterprise_id = item.enterprise_id,
                                    stock_unit_id = item.stock_unit_id,
                                    used_qty = item.used_qty,
                                    status = item.status == true ? "1" : "0",
                                    delete_flag = item.delete_flag
                                }).ToList();

            try
            {
                DbHelperSQLForMaster.Context.Storageable(productWareR).ExecuteCommand();
                int cNo = result.data.records.Where(x => x.state != 1).Count(x => x.id == null);
                _logger.Error("【UploadOrderUsed】成功。 无效的 id:" + cNo);
            }
            catch (Exception e)
            {
                _logger.Error(e, "物料车辆计划使用下载 保存错误:" + JsonConvert.SerializeObject(result.data));
            }
        }
        /// <summary>
        /// 【4-18】物料车辆计划使用上传
        /// </summary>
        /// <param name="id">关联更新id【UploadOrderUsed】</param>
        public void OrderUsed(string id)
        {
            WsOrderUsed ws = DbHelperSQLForMaster.Context.Queryable<WsOrderUsed>().First(x => x.core_id == id);
            if (ws == null)
            {
                CloudHelper.Instance().OrderUsedCallback(new SendOrderUsedModel()
                {
                    id = id,
                    used_qty = 0
                });
            }
            else
            {
                CloudHelper.Instance().OrderUsedCallback(new SendOrderUsedModel()
                {
                    id = id,
                    used_qty = ws.used_qty
                });
            }
        }
        #endregion
        #region 销售合同
        void SalesContDownLoad()
        {
            _logger.Error("--------------------开始更新销售合同下载数据--------------------");
            List<CloudSaleContModel> _DownCarPlanData = new List<CloudSaleContModel>();
            //没有页码
            int nReadCount = 50; // 每页更新行数
            string strLog_CarPlan = "";
            string strLogWeb_CarPlan = "";
            while (true)    // 循环下载
            {
                var carPlanDownData = CloudHelper.Instance().SalesContDownLoad(new CloudReqBase()
                {
                    pageSize = nReadCount,
                    pageIndex = 1  //_pageIndex 放着一直是第一页，上传成功会修改地云端的数据
                });
                if (carPlanDownData.code != 0)
                {
                    _logger.Error("【销售合同下载】接口请求失败：" + carPlanDownData.code + JsonConvert.SerializeObject(carPlanDownData));
                    return;
                }
                if (carPlanDownData.data.records.Count == 0)
                {
                    _logger.Error(strLog_CarPlan + "==================销售合同下载数据完成==================");
                    _logger.Error("--------------------更新销售合同下载数据结束--------------------");
                    return;
                }
                else
                {
                    _DownCarPlanData = carPlanDownData.data.records; // 行数数据
                    _logger.Error("共下载" + _DownCarPlanData.Count + "行数据（-1错误数据）。" + strLog_CarPlan + ".." + nReadCount + "行" + " " + carPlanDownData.data.currentPage + "  /pageSize:" + carPlanDownData.data.pageSize + "  总计" + carPlanDownData.data.totalPage + "页");
                    ddw(_DownCarPlanData);// _pageIndex 写死每次更新下载第一页，云端是变动的，如果按照第2页更新，会无法拉取到剩余的数据，使得数据缺失
                    if (carPlanDownData.data.records.Count < nReadCount)
                    {
                        _logger.Error(strLog_CarPlan + "==================销售合同下载数据完成==================");
                        _logger.Error("--------------------更新销售合同下载数据结束--------------------");
                        break;
                    }
                }
            }

            _logger.Error(strLog_CarPlan + "==================销售合同下载数据完成==================");
            _logger.Error("--------------------更新销售合同下载数据结束--------------------");
        }
        #endregion
        #region 车辆计划
        /// <summary>
        /// 车辆计划下载 物料  磅单会用到
        /// </summary>
        public void CarPlanDownLoadTest()
        {

            _logger.Error("--------------------开始更新下载数据--------------------");
            List<CarPlanModel> _DownCarPlanData = new List<CarPlanModel>();
            //没有页码
            int nReadCount = 50; // 每页更新行数
            string strLog_CarPlan = "";
            string strLogWeb_CarPlan = "";
            while (true)    // 循环下载
            {
                CarPlanDownData carPlanDownData = CloudHelper.Instance().CarPlanDownLoadTest(new CloudReqBase()
                {
                    pageSize = nReadCount,
                    pageIndex = 1  //_pageIndex 放着一直是第一页，上传成功会修改地云端的数据
                });
                if (carPlanDownData.code != 0)
                {
                    _logger.Error("【车辆计划下载】接口请求失败：" + carPlanDownData.code + JsonConvert.SerializeObject(carPlanDownData));
                    return;
                }
                _logger.Error(strLogWeb_CarPlan + "车辆计划下载：" + JsonConvert.SerializeObject(carPlanDownData));
                if (carPlanDownData.data.records.Count == 0)
                {
                    _logger.Error(strLog_CarPlan + "==================车辆计划下载数据完成==================");
                    _logger.Error("--------------------更新下载车辆计划数据结束--------------------");
                    return;
                }
                else
                {
                    _DownCarPlanData = carPlanDownData.data.records; // 行数数据
                    _logger.Error("共下载" + _DownCarPlanData.Count + "行数据（-1错误数据）。" + strLog_CarPlan + ".." + nReadCount + "行" + " " + carPlanDownData.data.currentPage + "  /pageSize:" + carPlanDownData.data.pageSize + "  总计" + carPlanDownData.data.totalPage + "页");
                    if (_pageIndex == 1)
                        CarPlanDataCopyTest(_DownCarPlanData, strLogWeb_CarPlan);
                    ddv(_DownCarPlanData);// _pageIndex 写死每次更新下载第一页，云端是变动的，如果按照第2页更新，会无法拉取到剩余的数据，使得数据缺失
                    if (carPlanDownData.data.records.Count < nReadCount)
                    {
                        _logger.Error(strLog_CarPlan + "==================车辆计划下载数据完成==================");
                        _logger.Error("--------------------更新下载车辆计划数据结束--------------------");
                        break;
                    }
                }
            }

            _logger.Error(strLog_CarPlan + "==================车辆计划下载数据完成==================");
            _logger.Error("--------------------更新下载车辆计划数据结束--------------------");
        }

        /// <summary>
        /// 【3-7】创建车辆计划
        /// </summary>
        /// <param name="model"></param>
        /// <returns>0-失败 1-成功</returns>
        public int CreateCarPlan(CarPlanAddModel model)
        {
            var result = CloudHelper.Instance().CreateCarPlan(model);
            if (result.code == ReturnCodeCloud.请求成功)
            {
                ddv(result.data.id);
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// 下载车辆计划完成通知
        /// 上传操作继续下一批任务
        /// </summary>
        void CarPlanDownLoadNotify(string b)
        {
            //0则上传未完成 数据继续归集上传
            if (b == "0")
            {
                _pageIndex = 1;
                ConsignDataCollect(0, false);
                OrderDataCollect(false);
            }
            //1则上传在创建工单的车辆计划有延长未如期下载，或者下载异常
            else
            {
                _logger.Error("接收到空车辆计划消息");
            }
        }

        /// <summary>
        /// 车辆计划下载完成回调告诉云端 修改使用状态
        /// </summary>
        /// <param name="planId"></param>
        public void CarPlanCallback(string planId)
        {
            if (string.IsNullOrEmpty(_set.SaveFlag) || _set.SaveFlag.Trim() != "1")
            {
                return;
            }
            var result = CloudHelper.Instance().CarPlanCallback(new CarPlanCallbackBLLMQTT()
            {
                msg = Weighing.Comm.SendMessage.MessageCode.OK,
                id = planId
            });
            if (result.code != ReturnCodeCloud.请求成功)
            {
                _logger.Error("接口请求失败：" + result.code + JsonConvert.SerializeObject(result));
                return;
            }
            else
            {
                _logger.Error($"车辆计划下载完成回调告诉云端成功:{Newtonsoft.Json.JsonConvert.SerializeObject(result)}");
            }
        }

        /// <summary>
        /// 车辆计划使用调整
        /// </summary>
        /// <param name="id"></param>
        /// <param name="used_qty"></param>
        /// <param name="isUsed"></param>
        public void CarPlanUsed(string id, int used_qty, bool isUsed)
        {
#if !DEBUG
            if(_set.Type== Enum_Setting.SettingType.重庆市垫江县名硕商贸有限公司)
            {
                return;
            }
#endif
            var result = CloudHelper.Instance().CarPlanUsed(new CarPlanUsedModel()
            {
                id = id,
                used_qty = used_qty,
                status = isUsed ? 1 : 0
            });
            if (result.code != ReturnCodeCloud.请求成功)
            {
                _logger.Error("接口请求失败：" + result.code + JsonConvert.SerializeObject(result));
                return;
            }
        }
        #endregion
        #region 下载显示的信息 比如收款方式、过磅费
        /// <summary>
        /// 【3-8】付款方式改为内置算方式
        /// </summary>
        /// <returns></returns>
        public PaymentPrintModel PaymentPrintDownLoad()
        {
            var result = CloudHelper.Instance().PaymentPrintDownLoad();
            if (result.code != ReturnCodeCloud.请求成功)
            {
                _logger.Error("【付款方式】接口请求失败：" + JsonConvert.SerializeObject(result));
                return null;
            }
            else
            {
                _logger.Error("【付款方式】接口请求成功：" + JsonConvert.SerializeObject(result));
                return result.data;
            }
        }
        #endregion
        #region 地磅称重
        /// <summary>
        /// 【3-3】重量变动信息
        /// </summary>
        public void CurrentWeighingThread(float weight)
        {
            SendCurrentWeight(weight);
        }

        /// <summary>
        /// 【3-3】重量变动信息
        /// </summary>
        /// <returns></returns>
        void SendCurrentWeight(float b)
        {
            if (string.IsNullOrEmpty(_set.SaveFlag) || _set.SaveFlag.Trim() != "1")
            {
                return;
            }
            CloudReqBase model = new CloudReqBase()
            {
                weight = b
            };
            _logger.Error("开始发送地磅变化。磅显&地磅值：" + b);
            var result = CloudHelper.Instance().CurrentWeighingThread(model);
            if (result != null)
            {
                _logger.Error("地磅重量信息。回执信息:" + JsonConvert.SerializeObject(result));
            }
        }
        #endregion

        #region 打印状态
        /// <summary>
        /// 【3-10】打印状态修改
        /// </summary>
        /// <param name="id"></param>
        /// <param name="isPrinted"></param>
        public void PrintStatusUpload(string id, bool isPrinted)
        {
            if (string.IsNullOrEmpty(_set.SaveFlag) || _set.SaveFlag.Trim() != "1")
            {
                return;
            }
            CloudHandPosition response = CloudHelper.Instance().PrintStatusUpload(new CloudReqBase()
            {
                id = id,
                printed_flag = isPrinted ?
                (int)EnumPrintedStatus.Printed : (int)EnumPrintedStatus.UnPrinted
            });
        }
        #endregion

        #region 过衡数据计量
        /// <summary>
        /// 【3-9】过衡数据上传
        /// </summary>
        public void WeightInfoThread()
        {
            if (string.IsNullOrEmpty(_set.SaveFlag) || _set.SaveFlag.Trim() != "1")
            {
                return;
            }
            //获取没有上传的记录
            List<WsWeightInfo> productWareR = DbHelperSQLForMaster.Context.Queryable<Weighing.Entity.WsWeightInfo>().Where(p => p.weighFlag == (int)EnumuploadStatus.未上传).ToList();

            if (productWareR == null || productWareR.Count == 0) return;
            string ids = productWareR.Select(p => p.id).ToArray().ToJson();

            _logger.Error("开始上传过衡数据：" + ids);
            foreach (var item in productWareR)
            {
                SendWeighData wd = new SendWeighData(item);

                if (wd.Errstr.Length > 0)
                {
                    _logger.Error("当前重量数据存在问题，自动跳过上传。明细:" + wd.Errstr + "。过磅数据:" + Newtonsoft.Json.JsonConvert.SerializeObject(item));
                    //数据异常，修改此条记录状态为 3
                    string updSql = $@"UPDATE ws_Weight_Info SET weighFlag={((int)EnumuploadStatus.异常).ToString()}, status = {((int)EnumRecordStatus.待处理).ToString()}
                                WHERE {WsWeightInfo.obj.id} in( @id ) AND {WsUnitWeight.obj.delete_flag}={((int)EnumDeleteFlag.未删除).ToString()}";
                    DbHelperSQLForMaster.Context.Ado.ExecuteCommand(updSql, new { id = item.id });
                    continue;
                }
                var result = CloudHelper.Instance().WeightInfoThread(wd);
                if (result.code != ReturnCodeCloud.请求成功)
                {
                    _logger.Error($"过衡数据上传请求失败:{ result.code}  请求参数:{ Newtonsoft.Json.JsonConvert.SerializeObject(wd)}");
                    continue;
                }

                _logger.Error($"过衡数据上传成功,已更新此条过衡数据上传记录状态:{ Newtonsoft.Json.JsonConvert.SerializeObject(ids)}");
                try
                {
                    //更新称重信息中上传状态为已上传
                    string updSql = $@"UPDATE ws_Weight_Info SET weighFlag={((int)EnumuploadStatus.已上传).ToString()}
                                WHERE {WsWeightInfo.obj.id} in( @id ) AND {WsUnitWeight.obj.delete_flag}={((int)EnumDeleteFlag.未删除).ToString()}";
                    DbHelperSQLForMaster.Context.Ado.ExecuteCommand(updSql, new { id = item.id });
                    //更新过磅图片中上传状态为已上传
                    string updSqls = $@"UPDATE ws_weight_image SET upload_status ={((int)EnumuploadStatus.已上传).ToString()}
                                 WHERE {WsWeightImage.obj.plan_id} in( @id )";
                    DbHelperSQLForMaster.Context.Ado.ExecuteCommand(updSqls, new { id = item.id });
                }
                catch (Exception ex)
                {
                    _logger.Error(ex, "修改过衡数据上传记录状态失败:" + Newtonsoft.Json.JsonConvert.SerializeObject(ids));
                }
            }
        }
        #endregion

        #region 创建订单
        void CreateOrderDownLoad()
        {
            _logger.Error("--------------------开始下载创建订单数据--------------------");
            List<CloudOrderModel> _DownCarPlanData = new List<CloudOrderModel>();
            //没有页码
            int nReadCount = 50; // 每页更新行数
            string strLog_CarPlan = "";
            string strLogWeb_CarPlan = "";
            while (true)    // 循环下载
            {
                CarOrderDownData carPlanDownData = CloudHelper.Instance().QueryUnloadOrders(new CloudReqBase()
                {
                    pageSize = nReadCount,
                    pageIndex = 1  //_pageIndex 放着一直是第一页，上传成功会修改地云端的数据
                });
                if (carPlanDownData.code != 0)
                {
                    _logger.Error("【创建订单下载】接口请求失败：" + carPlanDownData.code + JsonConvert.SerializeObject(carPlanDownData));
                    return;
                }
                if (carPlanDownData.data.records.Count == 0)
                {
                    _logger.Error(strLog_CarPlan + "==================创建订单下载数据完成==================");
                    _logger.Error("--------------------开始下载创建订单数据结束--------------------");
                    return;
                }
                else
                {
                    _DownCarPlanData = carPlanDownData.data.records; // 行数数据
                    _logger.Error("共下载" + _DownCarPlanData.Count + "行数据（-1错误数据）。" + strLog_CarPlan + ".." + nReadCount + "行" + " " + carPlanDownData.data.currentPage + "  /pageSize:" + carPlanDownData.data.pageSize + "  总计" + carPlanDownData.data.totalPage + "页");
                    dgf(_DownCarPlanData);// _pageIndex 写死每次更新下载第一页，云端是变动的，如果按照第2页更新，会无法拉取到剩余的数据，使得数据缺失
                    if (carPlanDownData.data.records.Count < nReadCount)
                    {
                        _logger.Error(strLog_CarPlan + "==================创建订单下载数据完成==================");
                        _logger.Error("--------------------更新下载创建订单数据结束--------------------");
                        break;
                    }
                }
            }

            _logger.Error(strLog_CarPlan + "==================创建订单下载数据完成==================");
            _logger.Error("--------------------更新下载创建订单数据结束--------------------");
        }
        #endregion
        #region 委托人
        public void ConsignerDownLoad()
        {
            _logger.Error("--------------------更新委托人下载开始--------------------");

            int pageIndex = 1;
            int pageSize = 50; // 每页更新行数
            List<CloudConsignerModel> _DownCarPlanData = new List<CloudConsignerModel>();
            while (true)
            {
                var result = CloudHelper.Instance().ConsignerDownLoad(new CloudReqBase()
                {
                    pageSize = pageSize,
                    pageIndex = 1
                });
                if (result.Code != ReturnCodeCloud.请求成功)
                {
                    _logger.Error("【委托人下载】接口请求失败：" + JsonConvert.SerializeObject(result));
                    break;
                }
                if (result.data.records.Count == 0)
                {
                    _logger.Error("==================委托人下载数据完成==================");
                    break;
                }
                _DownCarPlanData = result.data.records;
                //委托人修改
                ddx(_DownCarPlanData);
                if (result.data.records.Count < pageSize)
                {
                    _logger.Error("--------------------更新委托人下载数据结束--------------------");
                    break;
                }
                pageIndex++;
            }
        }
        void SendConsignorResult(string b)
        {
            SendResult(new Enum_MQTT()
            {
                command_id = $"{CloudPush.Consignor},{CloudPush.Consignee}",
                type = b,
            });
        }
        #endregion
        #region 收货人
        public void ConsigneeDownLoad()
        {
            _logger.Error("--------------------更新收货人下载开始--------------------");

            int pageIndex = 1;
            int pageSize = 50; // 每页更新行数
            List<CloudConsigneeResultModel> _DownCarPlanData = new List<CloudConsigneeResultModel>();
            while (true)
            {
                var result = CloudHelper.Instance().ConsigneeDownLoad(new CloudReqBase()
                {
                    pageSize = pageSize,
                    pageIndex = 1
                });
                if (result.code != ReturnCodeCloud.请求成功)
                {
                    _logger.Error("【收收货人下载】接口请求失败：" + JsonConvert.SerializeObject(result));
                    break;
                }
                if (result.data.records.Count == 0)
                {
                    _logger.Error("==================收货人下载数据完成==================");
                    break;
                }
                _DownCarPlanData = result.data.records;
                //收货人修改
                deb(_DownCarPlanData);
                if (result.data.records.Count < pageSize)
                {
                    _logger.Error("--------------------更新收货人下载数据结束--------------------");
                    break;
                }
                pageIndex++;
            }
        }
        void SendConsigneeResult(string b)
        {
            SendResult(new Enum_MQTT()
            {
                command_id = $"{CloudPush.Consignor},{CloudPush.Consignee}",
                type = b
            });
        }
        #endregion
        #region 充值订阅
        #region 上送充值方式
        /// <summary>
        /// 0上送充值方式
        /// </summary>
        /// <param name="his"></param>
        public void client_recharge(RechangeInfoHisEntity his)
        {
            ddv(his);
        }

        void RechargeWayDownLoad()
        {
            _logger.Error("--------------------充值方式数据下载开始--------------------");
            List<Weighing.Entity.CloudReChangeInfoHisModel> _DownCarPlanData = new List<Weighing.Entity.CloudReChangeInfoHisModel>();
            _pageIndex = 1;
            int _id = 0;
            int nReadCount = 50; // 每页更新行数
            string strLog_CarPlan = "";
            string strLogWeb_CarPlan = "";
            while (true)    // 循环下载
            {
                CloudDataModel<Weighing.Entity.CloudReChangeInfoHisModel> carPlanDownData = CloudHelper.Instance().RechargeInfoDownLoadHis(new Weighing.Entity.CloudCustomerCardReq()
                {
                    pageSize = nReadCount,
                    pageIndex = _pageIndex,
                    type = 1,   // 1-客户归集 2-司机归集
                    customerNo = "",
                    id = _id
                });
                _logger.Error(strLogWeb_CarPlan + "充值数据数据下载：" + JsonConvert.SerializeObject(carPlanDownData));

                if (carPlanDownData.code != 0)
                {
                    _logger.Error("【充值方式数据下载】接口请求失败：" + JsonConvert.SerializeObject(carPlanDownData));
                    return;
                }
                if (carPlanDownData.data.records.Count == 0)
                {
                    _logger.Error(strLog_CarPlan + "==================充值方式数据下载下载完成==================");
                    _logger.Error("--------------------充值方式数据下载结束--------------------");
                    return;
                }
                else
                {
                    _DownCarPlanData = carPlanDownData.data.records; // 行数数据
                    _logger.Error("共下载" + _DownCarPlanData.Count + "行充值方式数据（-1错误数据）。" + strLog_CarPlan + ".." + nReadCount + "行" + " " + carPlanDownData.data.currentPage + "  /pageSize:" + carPlanDownData.data.pageSize + "  总计" + carPlanDownData.data.totalPage + "页");
                    ddw(_DownCarPlanData);
                    if (carPlanDownData.data.records.Count < nReadCount)
                    {
                        _logger.Error(strLog_CarPlan + "==================充值数据下载完成==================");
                        _logger.Error("--------------------更新带充值数据下载结束--------------------");
                        break;
                    }
                }

            }

            _logger.Error(strLog_CarPlan + "==================充值方式数据下载完成==================");
            _logger.Error("--------------------充值方式数据下载结束--------------------");
        }
        #endregion
        #region 充值记录下载
        /// <summary>
        /// 1 下载充值记录
        /// </summary>
        public void DownLoadRechargeRecord()
        {
            _logger.Error("--------------------开始充值记录数据下载--------------------");
            List<Weighing.Entity.CardRechargeInfoModel> _DownCarPlanData = new List<Weighing.Entity.CardRechargeInfoModel>();
            _pageIndex = 1;
            int _id = 0;
            int nReadCount = 50; // 每页更新行数
            string strLog_CarPlan = "";
            string strLogWeb_CarPlan = "";
            while (true)    // 循环下载
            {
                CardRechangeDownData carPlanDownData = CloudHelper.Instance().RechargeInfoDownLoad(new Weighing.Entity.CloudCustomerCardReq()
                {
                    pageSize = nReadCount,
                    pageIndex = 1,//_pageIndex 放着一直是第一页，上传成功会修改地云端的数据
                    customerNo = "",
                    id = _id
                });
                if (carPlanDownData.code != 0)
                {
                    _logger.Error("【充值记录下载】接口请求失败：" + JsonConvert.SerializeObject(carPlanDownData));
                    return;
                }
                _logger.Error(strLogWeb_CarPlan + "充值记录下载：" + JsonConvert.SerializeObject(carPlanDownData));

                if (carPlanDownData.data.records.Count == 0)
                {
                    _logger.Error(strLog_CarPlan + "==================充值记录下载下载完成==================");
                    _logger.Error("--------------------充值记录下载结束--------------------");
                    return;
                }
                else
                {
                    _DownCarPlanData = carPlanDownData.data.records; // 行数数据
                    _logger.Error("共下载" + _DownCarPlanData.Count + "行充值记录（-1错误数据）。" + strLog_CarPlan + ".." + nReadCount + "行" + " " + carPlanDownData.data.currentPage + "  /pageSize:" + carPlanDownData.data.pageSize + "  总计" + carPlanDownData.data.totalPage + "页");
                    dej(_DownCarPlanData);
                    if (carPlanDownData.data.records.Count < nReadCount)
                    {
                        _logger.Error(strLog_CarPlan + "==================充值记录下载完成==================");
                        _logger.Error("--------------------更新充值记录下载结束--------------------");
                        break;
                    }
                }

            }

            _logger.Error(strLog_CarPlan + "==================充值记录下载完成==================");
            _logger.Error("--------------------充值记录下载结束--------------------");
        }
        #endregion

        #region 客户充值卡退款同步 -配置起来费用非常困难，应用场景也没几户
        /// <summary>
        /// 3客户充值卡退款同步
        /// </summary>
        /// <param name="customerNo"></param>
        public void DownloadCustomerRecharge(string customerNo)
        {
            ddv(customerNo);
        }
        #endregion
        #endregion
        #region 第三方对接
        /// <summary>
        /// 推送消费记录
        /// </summary>
        /// <param name="dataList"></param>
        public void ConsigneeUpdateContent(IEnumerable<ConsigneeTransRecordModel> dataList)
        {
            ddv(dataList);
        }

        /// <summary>
        /// 设备配置
        /// </summary>
        void ConfigPriceMachine()
        {
            ConfigHZPriceMachineModel model = new ConfigHZPriceMachineModel()
            {
                deviceKey = _set.DeviceKey,
                deviceNo = _set.DeviceNo,
                devicesn = _set.DEVICESN,
                ipaddress = _set.IPADDRESS,
                type = _set.Type,
                weighingMethod = _set.WeighingMethod,
                cardMethood = _set.CardMethood,
                computerName = _set.ComputerName,
                subDeviceNo = _set.subDeviceNo,
                rBuffer = _set.RBuffer,
                printMode = _set.PrintMode,
                printTransMode = _set.PrintTransMode,
                explosion = 1,
                marginFormat = _set.MarginFormat,
                lenFormat = _set.LenFormat
            };
            _logger.Error("第三方平台对接机器配置文件：" + JsonConvert.SerializeObject(model));
            var result = CloudHelper.Instance().ConfigHZPriceMachine(model);
            if (result.code != ReturnCodeCloud.请求成功)
            {
                _logger.Error($"第三方平台对接机器配置失败有误:{Newtonsoft.Json.JsonConvert.SerializeObject(model)}。"
                    + $"结果:{JsonConvert.SerializeObject(result)}");
                return;
            }
        }

        /// <summary>
        /// 商品下载
        /// </summary>
        public void DownLoadGoods()
        {
            if (string.IsNullOrEmpty(_set.SaveFlag) || _set.SaveFlag.Trim() != "1")
            {
                return;
            }
            _logger.Error("--------------------开始商品数据下载--------------------");
            int pageIndex = 1;
            int pageSize = 50; // 每页更新行数
            List<CloudGoodsModel> _DownCarPlanData = new List<CloudGoodsModel>();
            while (true)
            {
                var result = CloudHelper.Instance().GoodsDataDownLoad(new CloudReqBase()
                {
                    pageSize = pageSize,
                    pageIndex = 1  //_pageIndex 放着一直是第一页，上传成功会修改地云端的数据
                });
                if (result.Code != ReturnCodeCloud.请求成功)
                {
                    _logger.Error("【商品数据下载】接口请求失败：" + JsonConvert.SerializeObject(result));
                    break;
                }
                _logger.Error($"【商品数据下载】接口请求成功：{JsonConvert.SerializeObject(result)}");
                if (result.data.records.Count == 0)
                {
                    _logger.Error("==================商品数据下载完成==================");
                    break;
                }
                _DownCarPlanData = result.data.records;
                //修改商品信息
                ddv(_DownCarPlanData);
                if (result.data.records.Count < pageSize)
                {
                    _logger.Error("--------------------商品数据下载结束--------------------");
                    break;
                }
                pageIndex++;
            }
        }
        public void DownLoadSpec()
        {
            int pageIndex = 1;
            int pageSize = 50; // 每页更新行数
            List<CloudSpecModel> _DownCarPlanData = new List<CloudSpecModel>();
            while (true)    // 循环下载
            {
                var result = CloudHelper.Instance().SpecDataDownLoad(new CloudReqBase()
                {
                    pageSize = pageSize,
                    pageIndex = 1  //_pageIndex 放着一直是第一页，上传成功会修改地云端的数据
                });
                if (result.Code != ReturnCodeCloud.请求成功)
                {
                    _logger.Error("【规格数据下载】接口请求失败：" + JsonConvert.SerializeObject(result));
                    break;
                }
                if (result.data.records.Count == 0)
                {
                    _logger.Error("==================规格数据下载完成==================");
                    break;
                }
                else
                {
                    _DownCarPlanData = result.data.records;
                    ddv(_DownCarPlanData);
                    if (result.data.records.Count < pageSize)
                    {
                        _logger.Error("--------------------规格数据下载结束--------------------");
                        break;
                    }
                }
            }
        }
        #endregion
        #region 充值类型下载
        /// <summary>
        /// 充值金额类型下载
        /// </summary>
        public void RechargeAmount()
        {
            var result = CloudHelper.Instance().RechargeAmount();
            if (result.code != ReturnCodeCloud.请求成功)
            {
                _logger.Error("【下载充值金额类型】接口请求失败：" + JsonConvert.SerializeObject(result));
                return;
            }
#if DEBUG
            _logger.Error("【下载充值金额类型】接口请求成功：" + JsonConvert.SerializeObject(result));
#endif
            using (IUnitOfWorks unitOfWork = DbHelperSQLForMaster.Context.CreateContext())
            {
                try
                {
                    var row = _helper[Enum_CacheRegion.FAST_DATA_CACHE].Remove(Enum_CacheKey.RECHARGE_AMOUNT_LIST);
                    if (row)
                    {
                        _logger.Error("【下载充值金额类型】已清除缓存：" + Enum_CacheKey.RECHARGE_AMOUNT_LIST);
                    }

                    var deleRow = DbHelperSQLForMaster.Context.Ado
                    .ExecuteCommand($@"DELETE FROM {MdDictData.obj.Table_Name} WHERE 
                        {MdDictData.obj.dict_code} = '{Enum_DictCode.充卡金额.ToString()}'");
                    _logger.Error($"【下载充值金额类型】已清空明细{deleRow}行");
                    List<DictCardAmountModel> list = result.data.records.Select(p => new Weighing.Entity.DictCardAmountModel()
                    {
                        id = p.id,
                        dict_code = p.dict_code,
                        dict_value = p.dict_value,
                        data_code = p.data_code,
                        data_value = p.data_value,
                        enterprise_id = p.enterprise_id,
                        createtime = p.created_at,
                        modifytime = p.updated_at,
                    }).DistinctBy(p => p.id).ToList();
                    int insertRow = DbHelperSQLForMaster.Context.Insertable(list).ExecuteCommand();
                    _logger.Error($"【下载充值金额类型】总数据{list.Count},插入数据库{insertRow}行");
                    unitOfWork.Commit();
                    _logger.Error("【下载充值金额类型】数据处理完成");
                }
                catch (Exception e)
                {
                    unitOfWork.RollbackTran();
                    _logger.Error(e, "【下载充值金额类型】数据库操作异常");
                }
            }
        }
        #endregion
        #region 客户退款
        public void CustRefundAmount()
        {
            var result = CloudHelper.Instance().CustRefundAmount();
            if (result.code != ReturnCodeCloud.请求成功)
            {
                _logger.Error("【下载客户退款类型】接口请求失败：" + JsonConvert.SerializeObject(result));
                return;
            }
#if DEBUG
            _logger.Error("【下载客户退款类型】接口请求成功：" + JsonConvert.SerializeObject(result));
#endif
            using (IUnitOfWorks unitOfWork = DbHelperSQLForMaster.Context.CreateContext())
            {
                try
                {
                    var row = _helper[Enum_CacheRegion.FAST_DATA_CACHE].Remove(Enum_CacheKey.CUST_REFUND_AMOUNT_LIST);
                    if (row)
                    {
                        _logger.Error("【下载客户退款类型】已清除缓存：" + Enum_CacheKey.CUST_REFUND_AMOUNT_LIST);
                    }

                    var deleRow = DbHelperSQLForMaster.Context.Ado
                    .ExecuteCommand($@"DELETE FROM {MdDictData.obj.Table_Name} WHERE 
                        {MdDictData.obj.dict_code} = '{Enum_DictCode.客户退款金额.ToString()}'");
                    _logger.Error($"【下载客户退款类型】已清空明细{deleRow}行");
                    List<DictCardAmountModel> list = result.data.records.Select(p => new Weighing.Entity.DictCardAmountModel()
                    {
                        id = p.id,
                        dict_code = p.dict_code,
                        dict_value = p.dict_value,
                        data_code = p.data_code,
                        data_value = p.data_value,
                        enterprise_id = p.enterprise_id,
                        createtime = p.created_at,
                        modifytime = p.updated_at,
                    }).DistinctBy(p => p.id).ToList();
                    int insertRow = DbHelperSQLForMaster.Context.Insertable(list).ExecuteCommand();
                    _logger.Error($"【下载客户退款类型】总数据{list.Count},插入数据库{insertRow}行");
                    unitOfWork.Commit();
                    _logger.Error("【下载客户退款类型】数据处理完成");
                }
                catch (Exception e)
                {
                    unitOfWork.RollbackTran();
                    _logger.Error(e, "【下载客户退款类型】数据库操作异常");
                }
            }
        }
        #endregion
        #region 扣款金额类型下载
        public void ConsigneeDeductionAmount()
        {
            var result = CloudHelper.Instance().ConsigneeDeductionAmount();
            if (result.code != ReturnCodeCloud.请求成功)
            {
                _logger.Error("【下载扣款金额类型】接口请求失败：" + JsonConvert.SerializeObject(result));
                return;
            }
#if DEBUG
            _logger.Error("【下载扣款金额类型】接口请求成功：" + JsonConvert.SerializeObject(result));
#endif
            using (IUnitOfWorks unitOfWork = DbHelperSQLForMaster.Context.CreateContext())
            {
                try
                {
                    var row = _helper[Enum_CacheRegion.FAST_DATA_CACHE].Remove(Enum_CacheKey.RECHARGE_DEDUCTION_AMOUNT_LIST);
                    if (row)
                    {
                        _logger.Error("【下载扣款金额类型】已清除缓存：" + Enum_CacheKey.RECHARGE_DEDUCTION_AMOUNT_LIST);
                    }

                    var deleRow = DbHelperSQLForMaster.Context.Ado
                    .ExecuteCommand($"DELETE FROM {MdDictData.obj.Table_Name} WHERE {MdDictData.obj.dict_code} = '{Enum_DictCode.扣款金额.ToString()}'");
                    _logger.Error($"【下载扣款金额类型】已清空明细{deleRow}行");
                    List<DictCardAmountModel> list = result.data.records.Select(p => new Weighing.Entity.DictCardAmountModel()
                    {
                        id = p.id,
                        dict_code = p.dict_code,
                        dict_value = p.dict_value,
                        data_code = p.data_code,
                        data_value = p.data_value,
                        enterprise_id = p.enterprise_id,
                        createtime = p.created_at,
                        modifytime = p.updated_at,
                    }).DistinctBy(p => p.id).ToList();
                    int insertRow = DbHelperSQLForMaster.Context.Insertable(list).ExecuteCommand();
                    _logger.Error($"【下载扣款金额类型】总数据{list.Count},插入数据库{insertRow}行");
                    unitOfWork.Commit();
                    _logger.Error("【下载扣款金额类型】数据处理完成");
                }
                catch (Exception e)
                {
                    unitOfWork.RollbackTran();
                    _logger.Error(e, "【下载扣款金额类型】数据库操作异常");
                }
            }
        }
        #endregion
        #region 图片上传
        /// <summary>
        /// 图片上传到oss
        /// </summary>
        public void WeightInfoImageUpload(byte[] file, string id, string fileName)
        {
            ddv(file, id, fileName);
        }
        #endregion
    }

}
