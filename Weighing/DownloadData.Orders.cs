/*
 * Pulls order and preset records from the platform over HTTP, stores them locally through
 * order_infoBLL and PresetInfoBLL, and posts back which records were received or used. Each pull
 * builds its URL from platformUrl plus an endpoint field, sends it with a token and deserializes
 * the JSON reply. For each record it then updates the existing row or saves a new one. Rows whose
 * update or save returns a positive count go into a list, which is serialized and sent back. The
 * flags dch and dcm stay true while the order pulls and the preset pull run. Most methods catch
 * failures, call GetToken and trace the reason to errorLogger instead of throwing, and several of
 * the posts run on background threads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using Newtonsoft.Json;
using Weighing.BLL;
using Weighing.Entity;

namespace Weighing
{
    public partial class DownloadData : SyraLixBase
    {
        //判断是否有新票单获取
        void RefreshOrder(bool flag)
        {
            // When flag is true the work is handed to RefreshOrderTask and the method returns at
            // once, so dch is not touched on that path.
            if (flag)
            {
                RefreshOrderTask();
                return;
            }
            // dch stays true while this pull runs; each early return clears it, and the final
            // assignment after the catch clears it on the failure paths too.
            dch = true;
            try
            {
                // TrimEnd('/') keeps exactly one slash between the base address and the endpoint,
                // whether or not platformUrl ends with a slash.
                string url = string.Format("{0}/{1}", platformUrl.TrimEnd('/'), daq);
                var paras = new Dictionary<string, object>
                {
                    ["authorizeKey"] = AuthorizeKey
                };
                // An empty reply ends the pull quietly, with no token refresh and no log line.
                var str = Get(url, CurrentTokenV2(), paras);
                if (str.IsEmpty())
                {
                    dch = false;
                    return;
                }
                //反序列化
                OrderDownLoad result = JsonConvert.DeserializeObject<OrderDownLoad>(str);
                // The reply signals success with code 0; any other code falls to the else branch,
                // which calls GetToken and traces msg.
                if (result.code == 0)
                {
                    // A successful reply with null data is logged as having no orders, and nothing
                    // is stored or reported.
                    if (result.data == null)
                    {
                        LogHelper.Download($"【单据拉取】无单据");
                        dch = false;
                        return;
                    }
                    CarPlanDownSignList downSignList = new CarPlanDownSignList();
                    // data.list is counted here, so a null list throws, and the catch turns that
                    // into a GetToken call and a trace.
                    LogHelper.Download($"【单据拉取】数量:{result.data.list.Count()}地址:{url}返回值:{str}");
                    //遍历List
                    foreach (var item in result.data.list)
                    {
                        // res holds the affected-row count from Update or Save, and only a
                        // positive value marks the order as downloaded.
                        var res = 0;
                        //获取
                        var model = order_infoBLL.Instance.Get(r => r.id == item.id.ToInt32());
                        if (model != null)
                        {
                            // A deleted row is removed and is not reported back as downloaded; a
                            // deleted order with no local row is skipped the same way.
                            if (item.isDeleted != 0)
                            {
                                //删除单据
                                order_infoBLL.Instance.Delete(r => r.id == item.id.ToInt32());
                                continue;
                            }
                            // The update passes column names mapped to the reply's values, mostly
                            // as received; price and amount are parsed to decimal with 0 as the
                            // fallback.
                            Dictionary<string, Object> value = new Dictionary<string, Object>();
                            value["id"] = item.id;
                            value["completed_quantity"] = item.completedQuantity;
                            value["consignee"] = item.consignee;
                            value["consigner"] = item.consigner;
                            value["created_time"] = item.createdTime;
                            value["credit_amount"] = item.creditAmount;
                            value["expire_time"] = item.expireTime;
                            value["memo1"] = item.memo1;
                            value["memo3"] = item.memo3;
                            value["memo4"] = item.memo4;
                            value["memo5"] = item.memo5;
                            value["memo10"] = item.memo10;
                            value["memo11"] = item.memo11;
                            value["memo12"] = item.memo12;
                            value["memo13"] = item.memo13;
                            value["memo14"] = item.memo14;
                            value["memo15"] = item.memo15;
                            value["order_quantity"] = item.orderQuantity;
                            value["pound_type"] = item.poundType;
                            value["serial_number"] = item.serialNumber;
                            value["specification"] = item.specification;
                            value["stationid"] = item.stationId;
                            value["status"] = item.status;
                            value["surplus_quantity"] = item.surplusQuantity;
                            value["variety"] = item.variety;
                            value["car_count"] = item.totalAmount;//总车次
                            // Remaining trips are recomputed from the local completed count: a
                            // totalAmount of "10" with completed_carCount 3 stores 7.
                            value["surplus_carCount"] = item.totalAmount.ToInt32() - model.completed_carCount;//剩余车次
                            value["price"] = Utils.StrToDecimal(item.unitPrice, 0);
                            value["amount"] = Utils.StrToDecimal(item.price, 0);

                            res =
                            order_infoBLL.Instance.Update(value, r => r.id == item.id.ToInt32());
                        }
                        else
                        {
                            if (item.isDeleted != 0)
                            {
                                continue;
                            }
                            model = new order_infoEntity();
                            model.id = item.id.ToInt32();
                            model.completed_quantity = item.completedQuantity;
                            model.consignee = item.consignee;
                            model.consigner = item.consigner;
                            model.created_time = item.createdTime;
                            model.credit_amount = item.creditAmount;
                            model.expire_time = item.expireTime;
                            model.memo1 = item.memo1;
                            model.memo3 = item.memo3;
                            model.memo4 = item.memo4;
                            model.memo5 = item.memo5;
                            model.memo10 = item.memo10;
                            model.memo11 = item.memo11;
                            model.memo12 = item.memo12;
                            model.memo13 = item.memo13;
                            model.memo14 = item.memo14;
                            model.memo15 = item.memo15;
                            model.order_quantity = item.orderQuantity;
                            model.pound_type = item.poundType;
                            model.serial_number = item.serialNumber;
                            model.specification = item.specification;
                            model.stationid = item.stationId;
                            // Unlike the update path, which stores status as received, the insert
                            // converts it with ToInt32.
                            model.status = item.status.ToInt32();
                            model.surplus_quantity = item.surplusQuantity;
                            model.variety = item.variety;
                            model.car_count = item.totalAmount.ToInt32();//总车次
                            // A new row starts with remaining trips equal to the total, so a
                            // totalAmount of "10" stores 10 in both car_count and
                            // surplus_carCount.
                            model.surplus_carCount = item.totalAmount.ToInt32();//剩余车次
                            model.price = Utils.StrToDecimal(item.unitPrice, 0);
                            model.amount = Utils.StrToDecimal(item.price, 0);
                            // A fresh GUID is written to KeyId and passed to Save together with
                            // the entity.
                            item.KeyId = Guid.NewGuid().ToString();
                            res =
                            order_infoBLL.Instance.Save(model, item.KeyId);
                        }
                        if (res > 0)
                        {
                            // Only the id and isDownload = 1 are reported for each order that was
                            // stored.
                            downSignList.downSign.Add(new DownSignModel { id = item.id.ToInt32(), isDownload = 1 });
                        }
                    }
                    if (downSignList.downSign.Count > 0)
                    {
                        // This report carries AuthorizeKey and is sent through UpdateOrderStatus
                        // with false, on the calling thread, before dch is cleared.
                        downSignList.authorizeKey = AuthorizeKey;
                        //回传接收状态
                        string jsonstr = Newtonsoft.Json.JsonConvert.SerializeObject(downSignList);
                        UpdateOrderStatus(jsonstr, false);
                    }
                    dch = false;
                }
                else
                {
                    GetToken();
                    errorLogger.Trace("同步单据获取失败 原因:" + result.msg);
                }
            }
            catch (Exception ex)
            {
                GetToken();
                errorLogger.Trace("同步单据获取失败 原因:" + ex.Message);
            }
            dch = false;
        }

        /// <summary>
        /// 获取网上过磅单据 PM
        /// </summary>
        void Refresh4()
        {
            // Follows the same dch pattern as RefreshOrder, but it reads from dar by stationId
            // dak, expects code 200 with a result array, and reads the failure text from message
            // instead of msg.
            dch = true;
            try
            {
                string url = string.Format("{0}/{1}", platformUrl.TrimEnd('/'), dar);

                var paras = new Dictionary<string, object>();
                paras["stationId"] = dak;

                // CheckTokenV2 runs first, and the pull stops if CurrentToken() is still empty
                // afterwards; that token, not CurrentTokenV2, is sent with the GET.
                CheckTokenV2();
                if (CurrentToken().IsEmpty())
                {
                    LogHelper.Download($"获取Token失败");
                    dch = false;
                    return;
                }

                var str = Get(url, CurrentToken(), paras);
                if (str.IsEmpty())
                {
                    dch = false;
                    LogHelper.Download($"{url}" + "返回值为空");
                    return;
                }
                // The whole reply body is logged before parsing, so a later deserialization error
                // can be matched to it.
                LogHelper.Download($"{url}" + $"返回值:{str}");

                //反序列化
                OrderDownLoadV2 result = JsonConvert.DeserializeObject<OrderDownLoadV2>(str);
                if (result.code == 200)
                {
                    if (result.result == null)
                    {
                        errorLogger.Trace("【磅单列表】无单据");
                        dch = false;
                        return;
                    }
                    CarPlanDownSignList downSignList = new CarPlanDownSignList();
                    foreach (var data in result.result)
                    {
                        var res = 0;
                        //获取
                        var model = order_infoBLL.Instance.Get(r => r.id == data.id.ToInt32());
                        // This update writes fewer columns than the one in RefreshOrder: no trip
                        // counts, prices or amounts, and no check of a deleted flag.
                        if (model != null)
                        {
                            Dictionary<string, Object> value = new Dictionary<string, Object>();
                            value["id"] = data.id;
                            value["completed_quantity"] = data.completedQuantity;
                            value["consignee"] = data.consignee;
                            value["consigner"] = data.consigner;
                            value["created_time"] = data.createdTime;
                            value["credit_amount"] = data.creditAmount;
                            value["expire_time"] = data.expireTime;
                            value["memo1"] = data.memo1;
                            value["memo3"] = data.memo3;
                            value["memo4"] = data.memo4;
                            value["memo5"] = data.memo5;
                            value["memo10"] = data.memo10;
                            value["memo11"] = data.memo11;
                            value["memo12"] = data.memo12;
                            value["memo13"] = data.memo13;
                            value["memo14"] = data.memo14;
                            value["memo15"] = data.memo15;
                            value["order_quantity"] = data.orderQuantity;
                            value["pound_type"] = data.poundType;
                            value["serial_number"] = data.serialNumber;
                            value["specification"] = data.specification;
                            value["stationid"] = data.stationId;
                            value["status"] = data.status;
                            value["surplus_quantity"] = data.surplusQuantity;
                            value["variety"] = data.variety;

                            res =
                            order_infoBLL.Instance.Update(value, r => r.id == data.id.ToInt32());
                        }
                        else
                        {
                            model = new order_infoEntity();
                            model.id = data.id.ToInt32();
                            model.completed_quantity = data.completedQuantity;
                            model.consignee = data.consignee;
                            model.consigner = data.consigner;
                            model.created_time = data.createdTime;
                            model.credit_amount = data.creditAmount;
                            model.expire_time = data.expireTime;
                            model.memo1 = data.memo1;
                            model.memo3 = data.memo3;
                            model.memo4 = data.memo4;
                            model.memo5 = data.memo5;
                            model.memo10 = data.memo10;
                            model.memo11 = data.memo11;
                            model.memo12 = data.memo12;
                            model.memo13 = data.memo13;
                            model.memo14 = data.memo14;
                            model.memo15 = data.memo15;
                            model.order_quantity = data.orderQuantity;
                            model.pound_type = data.poundType;
                            model.serial_number = data.serialNumber;
                            model.specification = data.specification;
                            model.stationid = data.stationId;
                            model.status = data.status;
                            model.surplus_quantity = data.surplusQuantity;
                            model.variety = data.variety;
                            // is_used is set only when a row is inserted; an existing row keeps
                            // its stored is_used.
                            model.is_used = data.is_used;
                            data.KeyId = Guid.NewGuid().ToString();
                            res =
                            order_infoBLL.Instance.Save(model, data.KeyId);
                        }
                        if (res > 0)
                        {
                            downSignList.downSign.Add(new DownSignModel { id = data.id.ToInt32(), isDownload = 1 });
                        }
                    }
                    if (downSignList.downSign.Count > 0)
                    {
                        LogHelper.Download($"【磅单列表】下载数量:{downSignList.downSign.Count}");
                        // The report is keyed by the stationId dak rather than by AuthorizeKey.
                        downSignList.stationId = dak;
                        //回传接收状态
                        var jsonstr = Newtonsoft.Json.JsonConvert.SerializeObject(downSignList);
                        // The report is posted on a background thread, so the pull clears dch and
                        // returns without waiting for the post.
                        new Thread(() =>
                        {
                            UpdateOrderInfo(jsonstr);
                        })
                        { IsBackground = true }.Start();
                    }
                    dch = false;
                }
                else
                {
                    GetToken();
                    errorLogger.Trace("【磅单列表】获取失败 原因:" + result.message);
                }
            }
            catch (Exception ex)
            {
                GetToken();
                errorLogger.Trace("【磅单列表】获取失败 原因:" + ex.Message);
            }
            dch = false;
        }

        /// <summary>
        /// Posts a download-status JSON body: flag true sends it to dat with CurrentToken(), false
        /// sends it to das with CurrentTokenV2(). The reply is only logged, and an exception is
        /// traced without a token refresh.
        /// </summary>
        void UpdateOrderInfo(string jsonstr, bool flag)
        {
            try
            {
                string urlpost;
                string authorize;
                if (flag)
                {
                    urlpost = dat;
                    authorize = CurrentToken();
                }
                else
                {
                    urlpost = das;
                    authorize = CurrentTokenV2();
                }
                string url = string.Format("{0}/{1}", platformUrl.TrimEnd('/'), urlpost);
                var result = Post(url, authorize, jsonstr, true);
                LogHelper.Download($"{url}" + "【下载状态上传】返回值:"+ result);
            }
            catch (Exception ex)
            {
                errorLogger.Trace("【下载状态上传】" + ex.Message);
            }
        }

        /// <summary>
        /// Runs RefreshOrder on a background thread so the caller does not block, and the thread
        /// does not keep the process alive at exit.
        /// </summary>
        void StartRefreshOrder(bool flag)
        {
            new Thread(() =>
            {
                RefreshOrder(flag);
            })
            { IsBackground = true }.Start();
        }

        /// <summary>
        /// Marks one order as used by posting a UseModel with AuthorizeKey, the given id and isUsed
        /// "true"; the reply is not read.
        /// </summary>
        void UseOderInfo(string id)
        {
            try
            {
                var model = new UseModel() { authorizeKey = AuthorizeKey, id = id, isUsed = "true" };
                string jsonStr = Newtonsoft.Json.JsonConvert.SerializeObject(model);
                string url = string.Format("{0}/{1}", platformUrl.TrimEnd('/'), dau);
                this.Post(url, CurrentTokenV2(), jsonStr, true);
            }
            catch (Exception ex)
            {
                GetToken();
                errorLogger.Trace("票单使用回传状态失败: " + ex.Message);
            }
        }

        /// <summary>
        /// 下载打印信息
        /// </summary>
        private PaymentPrintModel Print()
        {
            // Returns the first entry of data from daz for station dak. It returns null when the
            // reply is empty, the code is non-zero, data is empty or an exception is thrown.
            try
            {
                string url = string.Format("{0}/{1}", platformUrl.TrimEnd('/'), daz);
                var paras = new Dictionary<string, object>
                {
                    ["stationId"] = dak
                };
                string str = Post(url, CurrentTokenV2(), paras, false, false);
                if (string.IsNullOrEmpty(str))
                    return null;
                PaymentPrintDownLoad result = JsonConvert.DeserializeObject<PaymentPrintDownLoad>(str);
                // With two entries only data[0] is returned; a null data list throws and ends up
                // in the catch.
                if (result.code == 0)
                {
                    if (result.data.Count > 0)
                    {
                        return result.data[0];
                    }
                    // errorLogger is switched to the EXCEPTION logger here, and that change lasts for all
                    // later traces on this instance.
                    errorLogger = NLog.LogManager.GetLogger("EXCEPTION");
                    errorLogger.Trace("无称重预置信息");
                }
                else
                {
                    GetToken();
                    errorLogger = NLog.LogManager.GetLogger("EXCEPTION");
                    errorLogger.Trace("下载称重单据失败，原因:" + result.msg);
                }
            }
            catch (Exception ex)
            {
                GetToken();
                errorLogger.Trace("下载称重单据抛出异常，原因:" + ex.Message);
            }
            return null;
        }

        //获取砝码车次预置信息
        void RefreshPreset()
        {
            // dcm is true while this preset pull runs, and every exit path, including the one
            // after the catch, sets it back to false.
            dcm = true;
            try
            {
                string url = string.Format("{0}/{1}", platformUrl.TrimEnd('/'), dbn);
                var pairs = new Dictionary<string, object>();
                pairs["stationId"] = dak;
                string str = Post(url, CurrentTokenV2(), pairs, false, false);
                if (string.IsNullOrEmpty(str))
                {
                    dcm = false;
                    return;
                }
                PresetInfo12DownLoad result = JsonConvert.DeserializeObject<PresetInfo12DownLoad>(str);
                if (result.code == 0)
                {
                    // An empty list ends the pull with a trace, while a null data list throws and
                    // is caught below.
                    if (result.data.Count == 0)
                    {
                        errorLogger.Trace("无相机触发过车数据");
                        dcm = false;
                        return;
                    }
                    PresetInfoEntity model;
                    // One PresetInfoBLL, built for PresetType.相机触发, stores every record of this
                    // pull.
                    Weighing.BLL.PresetInfoBLL p = new Weighing.BLL.PresetInfoBLL(PresetType.相机触发);
                    //处理列表
                    DownSignList downSignList = new DownSignList();
                    foreach (PresetInfo12Model item in result.data)
                    {
                        // A new entity is made for each record, and the record's values map in
                        // order onto Field1 to Field6, with Field1 holding the ID as text.
                        model = new PresetInfoEntity();

                        model.Field1 = item.ID.ToString();
                        model.Field2 = item.stationId;
                        model.Field3 = item.carNumber;
                        model.Field4 = item.cameraTime;
                        model.Field5 = item.cameraIp;
                        model.Field6 = item.isUsed;

                        // Save receives the column names Field2 and Field3 plus Field1's value; a
                        // positive result marks the record for reporting.
                        if (p.Save(model, "Field2", "Field3", model.Field1, false) > 0)
                        {
                            downSignList.downSign.Add(new DownSignModel { id = item.ID, isDownload = 1 });
                        }
                    }
                    if (downSignList.downSign.Count > 0)
                    {
                        // The report is sent on a background thread while this method clears dcm
                        // and returns.
                        new Thread(() =>
                        {
                            SetPresetInfoUpdate(downSignList);
                        })
                        { IsBackground = true }.Start();
                    }

                    dcm = false;
                }
                else
                {
                    GetToken();
                    errorLogger.Trace("获取称重预置信息代理方法执行失败，原因:" + result.msg);
                }
            }
            catch (Exception ex)
            {
                GetToken();
                errorLogger.Trace("获取称重预置信息代理方法执行失败，原因:" + ex.Message);
            }
            dcm = false;
        }

        void SetPresetInfoUpdate(DownSignList downSignList)
        {
            try
            {
                string url = string.Format("{0}/{1}", platformUrl.TrimEnd('/'), dbo);
                // One POST goes out per record, and since the loop sits inside the try, an
                // exception stops it and the later records in the list are not reported.
                foreach (DownSignModel item in downSignList.downSign)
                {
                    var pairs = new Dictionary<string, object>
                    {
                        ["id"] = item.id,
                        ["isDownload"] = item.isDownload
                    };
                    this.Post(url, CurrentTokenV2(), pairs,false, false);
                }
            }
            catch (Exception ex)
            {
                GetToken();
                errorLogger.Trace("设置相机预置信息“已接收过”失败，原因:" + ex.Message);
            }
        }

        /// <summary>
        /// Starts BaseInfoTask on a background thread and returns at once; this overload takes no
        /// arguments and makes no request itself.
        /// </summary>
        void PresetInfoUpdate()
        {
            new System.Threading.Thread(() =>
            {
                BaseInfoTask();

            })
            { IsBackground = true }.Start();
        }

        /// <summary>
        /// Reports whether one preset record may be used, sending isUsed to dbb as the text "true"
        /// or "false"; an empty reply returns without any log line.
        /// </summary>
        void PresetInfoUpdate(string id, bool flag)
        {
            try
            {

                string url = string.Format("{0}/{1}", platformUrl.TrimEnd('/'), dbb);
                var pairs = new Dictionary<string, object>
                {
                    ["id"] = id,
                    ["isUsed"] = flag ? "true" : "false"
                };
                string str = Post(url, CurrentTokenV2(), pairs, false, false);
                if (string.IsNullOrEmpty(str))
                    return;
                ReturnMsg result = JsonConvert.DeserializeObject<ReturnMsg>(str);
                if (result.code == 0)
                {
                    // Success is written to downloadLogger, while failures go to errorLogger.
                    downloadLogger.Trace("机准允许过车信息上传成功");
                }
                else
                {
                    GetToken();
                    errorLogger.Trace("机准允许过车信息上传失败，原因:" + result.msg);
                }
            }
            catch (Exception ex)
            {
                GetToken();
                errorLogger.Trace("机准允许过车信息上传失败，原因:" + ex.Message);
            }
        }


        /// <summary>
        /// Posts the same UseModel shape as UseOderInfo but to dap; isUsed is always "true" and the
        /// reply is not read.
        /// </summary>
        void UpdateAuthorizeKey(string id)
        {
            try
            {
                string url = string.Format("{0}/{1}", platformUrl.TrimEnd('/'), dap);
                var model = new UseModel() { authorizeKey = AuthorizeKey, id = id, isUsed = "true" };
                string jsonStr = Newtonsoft.Json.JsonConvert.SerializeObject(model);
                this.Post(url, CurrentTokenV2(), jsonStr, true);
            }
            catch (Exception ex)
            {
                GetToken();
                errorLogger.Trace("授权码回传状态失败: " + ex.Message);
            }
        }
    }
}
