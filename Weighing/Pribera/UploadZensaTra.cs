/*
 * Moves weighbridge records between the local database and a remote HTTP service through the
 * inherited signed Post call. Uploads take finished weighing records, look up the matching
 * downloaded order or task, flatten them into one-item JSON payloads for an inbound or outbound
 * endpoint, and write the outcome back to the record's zcstatus. Downloads pull suppliers,
 * materials, purchase orders and outbound tasks changed since a per-kind timestamp, save each item
 * locally, and move that timestamp forward only after a success response. SyncTask runs the four
 * downloads in order, and UpLoadThread runs one upload pass on a background thread.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using Weighing.BLL;
using Weighing.Entity;

namespace Weighing.Pribera
{
    [Aop]
    public class UploadZensaTra : PostBase
    {
        /// <summary>
        /// Root address of the remote service, with each call adding a fixed path such as
        /// /powder/uploadPoundBill.
        /// </summary>
        private string baseUrl;

        /// <summary>
        /// Read for the per-kind last-sync timestamps sent as maxtime; the updated timestamps are
        /// written to Options and persisted with OptionsHelper.Save.
        /// </summary>
        private ZensaTraModel options;

        /// <summary>
        /// Used only by the two converters to look up a material code from a record's variety and
        /// specification when no downloaded order or task matches.
        /// </summary>
        private PresetInfoBLL pres = new PresetInfoBLL();

        /// <summary>
        /// Sent as the station number on uploaded bills and as the csalesorgoid filter when
        /// downloading orders and tasks.
        /// </summary>
        private string stationnum;

        /// <summary>
        /// Lazily created single instance returned by Instance.
        /// </summary>
        private static UploadZensaTra m_singleton;

        /// <summary>
        /// Lock object for creating the singleton, so two threads that both see null cannot each
        /// build an instance.
        /// </summary>
        private static readonly object syncRoot = new object();

        public static UploadZensaTra Instance
        {
            get
            {
                // Double-checked locking: the outer test avoids taking the lock once the instance
                // exists, and the inner test stops a second thread that was waiting on the lock
                // from replacing the first thread's instance.
                if (m_singleton == null)
                {
                    lock (syncRoot)
                    {
                        if (m_singleton == null)
                        {
                            m_singleton = new UploadZensaTra();
                        }
                    }
                }
                return m_singleton;
            }
        }

        /// <summary>
        /// Each download catches and logs its own exceptions, so a failure in one (for example
        /// suppliers) does not stop the later ones from running.
        /// </summary>
        public void SyncTask()
        {
            getSupplier();
            getMaterial();
            getInTask();
            getOutTask();
        }

        /// <summary>
        /// Runs a single Upload pass, not a loop; IsBackground keeps this thread from holding the
        /// process open at shutdown.
        /// </summary>
        public void UpLoadThread()
        {
            Thread thread = new Thread((ThreadStart)delegate
            {
                Upload(1);
            });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Uploads one record looked up by serial number; nothing happens if none is found, and
        /// pound types other than Weigh and Delivery are ignored.
        /// </summary>
        public void getWeightInfo(string serial_number) {
            var weightInfo = weight_informationBLL.Instance.Get((weight_informationEntity s) => s.serial_number == serial_number);
            if (weightInfo != null)
            {
                try
                {
                    if (weightInfo.pound_type == PoundTypes.Weigh)
                    {
                        InWeight(weightInfo);
                    }
                    else if (weightInfo.pound_type == PoundTypes.Delivery)
                    {
                        OutWeight(weightInfo);
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Error("同步磅单[" + weightInfo.serial_number + "]失败", ex);
                }
            }
        }

        /// <summary>
        /// Retry pass: picks finished records from the last day whose zcstatus is at most 0, oldest
        /// first. Records marked 3 after a rejected upload fall outside zcstatus&lt;=0 and are not
        /// selected again, while records whose Post returned empty or threw keep their status and
        /// are retried. The second GetList argument is passed as given by the caller.
        /// </summary>
        private void Upload(int interval)
        {
            List<Weighing.Entity.weight_informationEntity> list = Weighing.BLL.weight_informationBLL.Instance.GetList("and zcstatus<=0 and finished=1 and createtime>=DATEADD(DAY,-1,GETDATE()) order by createtime", interval);
            LogHelper.Trace("获取补传总量" + list.Count.ToString());
            // The per-item try/catch lets one failing record be logged without stopping the rest
            // of the list.
            foreach (Weighing.Entity.weight_informationEntity item in list)
            {
                try
                {
                    if (item.pound_type == PoundTypes.Weigh)
                    {
                        InWeight(item);
                    }
                    else if (item.pound_type == PoundTypes.Delivery)
                    {
                        OutWeight(item);
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Error("同步磅单[" + item.serial_number + "]失败", ex);
                }
            }
        }

        /// <summary>
        /// Builds the inbound bill payload. Material fields come from the downloaded purchase order
        /// whose ordercode equals memo19; without a match, only the material code is filled from
        /// pres.GetCode. Memo fields carry the remaining values, with memo12 serving as both
        /// supplier and sendorg.
        /// </summary>
        private InWeightModel ConvertInWeightModel(Weighing.Entity.weight_informationEntity info)
        {
            InWeightModel inWeightModel = new InWeightModel();
            var info2 = Weighing.BLL.InTaskBLL.Instance.Get((InTaskEntity s) => s.ordercode == info.memo19);
            if (info2 != null)
            {
                inWeightModel.pk_material = info2.pk_material;
                inWeightModel.mcode = info2.matercode;
                inWeightModel.mname = info2.matername;
            }
            else
            {
                LogHelper.Debug("采购订单未查询到，重新查询物料档案");
                // In this branch pk_material and mname stay unset unless the code is empty, and
                // mcode always ends up holding what GetCode returned.
                string code = pres.GetCode(info.variety, info.specification);
                if (code.IsEmpty())
                {
                    inWeightModel.pk_material = string.Empty;
                    inWeightModel.mcode = string.Empty;
                    inWeightModel.mname = string.Empty;
                    LogHelper.Debug("查询到物料档案为空");
                }
                inWeightModel.mcode = code;
            }
            inWeightModel.weightdate = info.weighing_time;
            inWeightModel.pstationno = stationnum;
            inWeightModel.pbillno = info.serial_number;
            inWeightModel.unit = info.unit1;
            // A memo1 that does not parse as a number yields the 0 passed as the default.
            inWeightModel.deliveryno = Utils.StrToDecimal(info.memo1, 0m);
            inWeightModel.construteam = info.consignee;
            if (info.deduction_weight.HasValue)
            {
                // The deduction is sent as text, so a deduction of 1.5 becomes "1.5"; without a
                // deduction mix is left unset.
                inWeightModel.mix = info.deduction_weight.Value.ToString();
            }
            inWeightModel.waterweight = info.memo14;
            inWeightModel.gweight = info.gross_weight.ToDouble();
            inWeightModel.sweight = info.tare_weight.ToDouble();
            inWeightModel.realweight = info.net_weight.ToDouble();
            // The weight difference and all price, tax and amount fields are always sent as zero
            // from this side.
            inWeightModel.pdifferent = 0.0;
            inWeightModel.hsdj = 0.0;
            inWeightModel.hsje = 0.0;
            inWeightModel.sl = 0.0;
            inWeightModel.wsdj = 0.0;
            inWeightModel.wsje = 0.0;
            inWeightModel.cjno = info.memo19;
            inWeightModel.vmemo = info.remarks;
            inWeightModel.supplier = info.memo12;
            inWeightModel.carnumber = info.car_number;
            inWeightModel.sendaddr = info.memo10;
            inWeightModel.recaddr = info.memo11;
            inWeightModel.sendorg = info.memo12;
            inWeightModel.recorg = info.memo13;
            inWeightModel.vdef18 = info.memo15;
            return inWeightModel;
        }

        /// <summary>
        /// Builds the outbound delivery payload the same way as the inbound one, but matches the
        /// downloaded task whose taskcode equals memo20 and takes vdef18 from memo16 instead of
        /// memo15.
        /// </summary>
        private OutWeightModel ConvertOutWeightModel(Weighing.Entity.weight_informationEntity info)
        {
            OutWeightModel outWeightModel = new OutWeightModel();
            var info2 = Weighing.BLL.OutTaskBLL.Instance.Get((OutTaskEntity s) => s.taskcode == info.memo20);
            if (info2 != null)
            {
                outWeightModel.pk_material = info2.pk_material;
                outWeightModel.materialcode = info2.matercode;
                outWeightModel.materialname = info2.matername;
            }
            else
            {
                string code = pres.GetCode(info.variety, info.specification);
                if (code.IsEmpty())
                {
                    outWeightModel.pk_material = string.Empty;
                    outWeightModel.materialcode = string.Empty;
                    outWeightModel.materialname = string.Empty;
                    LogHelper.Debug("查询到物料档案为空");
                }
                // As in the inbound converter, materialcode always ends up as the GetCode result
                // here, even when it is empty.
                outWeightModel.materialcode = code;
                LogHelper.Debug("未查询物料档案");
            }
            outWeightModel.weighdate = info.weighing_time;
            outWeightModel.poundstationnum = stationnum;
            outWeightModel.poundordernum = info.serial_number;
            outWeightModel.unit = info.unit1;
            if (info.deduction_weight.HasValue)
            {
                outWeightModel.bucklemis = info.deduction_weight.Value.ToString();
            }
            outWeightModel.watercontent = info.memo14;
            outWeightModel.planbillno = info.memo20;
            outWeightModel.grossweight = info.gross_weight.ToDouble();
            outWeightModel.tare = info.tare_weight.ToDouble();
            outWeightModel.netweight = info.net_weight.ToDouble();
            outWeightModel.pounddiff = 0.0;
            outWeightModel.includtaxprice = 0.0;
            outWeightModel.includtaxmny = 0.0;
            outWeightModel.taxrate = 0.0;
            outWeightModel.excludtaxprice = 0.0;
            outWeightModel.excludtaxmny = 0.0;
            outWeightModel.construteam = info.consignee;
            outWeightModel.vmemo = info.remarks;
            outWeightModel.carnumber = info.car_number;
            outWeightModel.sendaddr = info.memo10;
            outWeightModel.recaddr = info.memo11;
            outWeightModel.sendorg = info.memo12;
            outWeightModel.recorg = info.memo13;
            outWeightModel.vdef18 = info.memo16;
            return outWeightModel;
        }

        /// <summary>
        /// Returns true only when the service answers with status "success" in any letter case,
        /// after setting zcstatus to 1. Any other answer sets zcstatus to 3. An empty response or
        /// an exception leaves zcstatus unchanged and returns false.
        /// </summary>
        public bool InWeight(weight_informationEntity weightInfo)
        {
            try
            {
                string empty = string.Empty;
                string url = baseUrl + "/powder/uploadPoundBill";
                InWeightModel t = ConvertInWeightModel(weightInfo);
                List<InWeightModel> obj = new List<InWeightModel>
                {
                    t
                };
                // Dates in the body are serialized as yyyy-MM-dd HH:mm:ss, and the single bill
                // goes inside a "poundbill" array.
                empty = Json.ToJson(new { poundbill = obj }, "yyyy-MM-dd HH:mm:ss");
                LogHelper.Debug(empty);
                string json = Post(url, empty, dosign: true);
                if (!json.IsEmpty())
                {
                    // A response without a status key makes the indexer return null, so ToString
                    // throws and the catch below logs it without touching zcstatus.
                    if (Json.ToJObject(json)["status"].ToString().ToLower() == "success")
                    {
                        weight_informationBLL.Instance.UpdateZCStatus(weightInfo.serial_number, 1, string.Empty);
                        LogHelper.Debug("上传进厂磅单[" + weightInfo.serial_number + "]数据成功");
                        return true;
                    }
                    weight_informationBLL.Instance.UpdateZCStatus(weightInfo.serial_number, 3, string.Empty);
                    LogHelper.Debug("上传进厂磅单[" + weightInfo.serial_number + "]数据失败[" + json + "]");
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("入磅上传接口出现异常", ex);
            }
            return false;
        }

        /// <summary>
        /// Mirrors InWeight for delivery bills: payload key "delivery", endpoint uploadDelivery,
        /// with the same 1 and 3 zcstatus results and return value.
        /// </summary>
        public bool OutWeight(weight_informationEntity weightInfo)
        {
            try
            {
                string empty = string.Empty;
                string url = baseUrl + "/powder/uploadDelivery";
                OutWeightModel t = ConvertOutWeightModel(weightInfo);
                List<OutWeightModel> obj = new List<OutWeightModel>
                {
                    t
                };
                empty = Json.ToJson(new { delivery = obj }, "yyyy-MM-dd HH:mm:ss");
                LogHelper.Debug(empty);
                string json = Post(url, empty, dosign: true);
                if (!json.IsEmpty())
                {
                    if (Json.ToJObject(json)["status"].ToString().ToLower() == "success")
                    {
                        weight_informationBLL.Instance.UpdateZCStatus(weightInfo.serial_number, 1, string.Empty);
                        LogHelper.Debug("上传出厂磅单[" + weightInfo.serial_number + "]数据成功");
                        return true;
                    }
                    weight_informationBLL.Instance.UpdateZCStatus(weightInfo.serial_number, 3, string.Empty);
                    LogHelper.Debug("上传出厂磅单[" + weightInfo.serial_number + "]数据失败[" + json + "]");
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("入磅上传接口出现异常", ex);
            }
            return false;
        }

        /// <summary>
        /// Downloads outbound tasks changed after the stored timestamp, or after 2020-01-01 when
        /// none is stored. Each item is saved as it is read, so an exception partway through keeps
        /// the earlier rows but leaves the timestamp unchanged, and the next call asks for the same
        /// range again.
        /// </summary>
        public void getOutTask()
        {
            try
            {
                var ZD_Task_Last = options.ZD_Task_LastTime;
                if (ZD_Task_Last.IsEmpty())
                {
                    ZD_Task_Last = "2020-01-01";
                }
                string url = baseUrl + "/powder/downloadTask";
                string json = Post(url, Json.ToJson(new
                {
                    maxtime = ZD_Task_Last,
                    csalesorgoid = stationnum
                }, "yyyy-MM-dd HH:mm:ss"), dosign: true);
                LogHelper.Debug("下载预设任务返回：" + json);
                if (!json.IsEmpty())
                {
                    var jObject = Json.ToJObject(json);
                    if (jObject["status"].ToString().ToLower() == "success")
                    {
                        foreach (var jToken in jObject["data"])
                        {
                            var addRow = new OutTaskEntity
                            {
                                taskid = jToken["taskid"].ToString(),
                                taskcode = jToken["taskcode"].ToString(),
                                useamnt = Utils.ObjToInt(jToken["useamnt"],0),
                                limitamnt = Utils.ObjToInt(jToken["limitamnt"],0),
                                ts = jToken["ts"].ToString(),
                                pk_material = jToken["pk_material"].ToString(),
                                matercode = jToken["matercode"].ToString(),
                                matername = jToken["matername"].ToString(),
                                materialspec = jToken["materialspec"].ToString(),
                                unitname = jToken["unitname"].ToString(),
                                wbsid = jToken["wbsid"].ToString(),
                                wbscode = jToken["wbscode"].ToString(),
                                wbsname = jToken["wbsname"].ToString(),
                                listid = jToken["listid"].ToString(),
                                listcode = jToken["listcode"].ToString(),
                                listname = jToken["listname"].ToString(),
                                teamname = jToken["teamname"].ToString(),
                                stationname = jToken["stationname"].ToString(),
                                rebarname = jToken["rebarname"].ToString(),
                                used = (jToken["used"].ToString().ToLower()=="n" ? 0 : 1)
                            };
                            OutTaskBLL.Instance.Save(addRow);
                        }
                        // The new timestamp comes from the local clock after saving, not from the
                        // items' ts values, so anything the server changes between the request and
                        // this line is not requested next time.
                        Options.ZD_Task_LastTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        OptionsHelper.Save(Options);
                        return;
                    }
                    LogHelper.Debug("下载提货单出错：", json);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("下载提货单出错：", ex);
            }
        }

        /// <summary>
        /// Same flow as getOutTask for purchase orders: the stored or 2020-01-01 timestamp plus the
        /// station filter, one save per item, and the timestamp advanced only after a success
        /// response.
        /// </summary>
        public void getInTask()
        {
            try
            {
                string empty = options.ZD_Order_LastTime;
                if (empty.IsEmpty())
                {
                    empty = "2020-01-01";
                }
                string url = baseUrl + "/powder/downloadOrder";
                string json = Post(url, Json.ToJson(new
                {
                    maxtime = empty,
                    csalesorgoid = stationnum
                }, "yyyy-MM-dd HH:mm:ss"), dosign: true);
                LogHelper.Debug("下载采购订单返回：" + json);
                if (!json.IsEmpty())
                {
                    var jObject = Json.ToJObject(json);
                    if (jObject["status"].ToString().ToLower() == "success")
                    {
                        foreach (var jToken in jObject["data"])
                        {
                            var addRow = new InTaskEntity
                            {
                                pk_order_b = jToken["pk_order_b"].ToString(),
                                ordercode = jToken["ordercode"].ToString(),
                                dbilldate = Utils.ObjectToDateTime(jToken["dbilldate"]),
                                suppliercode = jToken["suppliercode"].ToString(),
                                suppliername = jToken["suppliername"].ToString(),
                                pk_supplier = jToken["pk_supplier"].ToString(),
                                pk_material = jToken["pk_material"].ToString(),
                                matercode = jToken["matercode"].ToString(),
                                matername = jToken["matername"].ToString(),
                                materialspec = jToken["materialspec"].ToString(),
                                unitname = jToken["unitname"].ToString(),
                                nnum = Utils.ObjToInt(jToken["nnum"],0),
                                price = Utils.ObjToInt(jToken["price"],0),
                                taxprice = Utils.ObjToInt(jToken["taxprice"],0),
                                ntaxrate = Utils.ObjToInt(jToken["ntaxrate"],0),
                                norigmny = Utils.ObjToInt(jToken["norigmny"],0),
                                norigtaxmny = Utils.ObjToInt(jToken["norigtaxmny"],0),
                                ts = jToken["ts"].ToString(),
                                ntax = Utils.ObjToInt(jToken["ntax"],0),
                                used = (jToken["used"].ToString().ToLower() == "n" ? 0 : 1),
                            };
                            InTaskBLL.Instance.Save(addRow);
                        }
                        Options.ZD_Order_LastTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        OptionsHelper.Save(Options);
                        return;
                    }
                    LogHelper.Debug("下载预设采购订单失败：[" + json + "]");
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("下载预设采购订单出错：", ex);
            }
        }

        /// <summary>
        /// Downloads material records into the material-category preset table, keyed on Field1
        /// (pk_material). The ?. on status means a missing status key skips the save instead of
        /// throwing. No failure is logged for a non-success response.
        /// </summary>
        public void getMaterial()
        {
            try
            {
                string empty = options.ZD_Material_LastTime;
                if (empty.IsEmpty())
                {
                    empty = "2020-01-01";
                }
                string url = baseUrl + "/powder/downloadMaterial";
                string json = Post(url, Json.ToJson(new
                {
                    maxtime = empty
                }, "yyyy-MM-dd HH:mm:ss"), dosign: true);
                LogHelper.Debug("下载物料档案返回：" + json);
                if (!json.IsEmpty())
                {
                    var jObject = Json.ToJObject(json);

                    if (jObject["status"]?.ToString().ToLower() == "success")
                    {
                        var data = jObject["data"];
                        PresetInfoBLL presetIn = new PresetInfoBLL(PresetType.物料类别);
                        // IDs are handed out in sequence starting from the value GetMaxId returns;
                        // if it returns 40, three items get 40, 41 and 42.
                        int ids = presetIn.GetMaxId();
                        foreach (var jToken in data)
                        {
                            PresetInfoEntity presetEntity = new PresetInfoEntity();
                            presetEntity.ID = ids;
                            presetEntity.Field1 = jToken["pk_material"].ToString();
                            presetEntity.Field2 = jToken["matername"].ToString();
                            presetEntity.Field3 = jToken["unitname"].ToString();
                            // Only materialspec is checked for presence; any other missing key
                            // makes ToString throw, which ends the loop and leaves the timestamp
                            // unchanged.
                            if(jToken["materialspec"] != null)
                            {
                                presetEntity.Field4 = jToken["materialspec"].ToString();
                            }
                            presetEntity.Field5 = jToken["materialtypecode"].ToString();
                            presetEntity.Field6 = jToken["materialtypename"].ToString();
                            presetEntity.Field7 = jToken["ts"].ToString();
                            // The save condition matches on field1, with the value escaped by
                            // QuoteLiteral before it is placed between the quotes.
                            presetIn.Save(presetEntity, " field1 = '{0}' ", QuoteLiteral(presetEntity.Field1), true);
                            ids++;
                        }
                        Options.ZD_Material_LastTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        OptionsHelper.Save(Options);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("下载物料档案出错：", ex);
            }
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal: a'b becomes
        /// a''b; null is returned unchanged.
        /// </summary>
        private static string QuoteLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Downloads suppliers into the supplier preset table using the same timestamp and
        /// field1-keyed save as getMaterial, but sets no ID, and its status lookup throws into the
        /// catch when the key is missing.
        /// </summary>
        public void getSupplier()
        {
            try
            {
                string empty = options.ZD_Supplier_LastTime;
                if (empty.IsEmpty())
                {
                    empty = "2020-01-01";
                }
                string url = baseUrl + "/powder/downloadSupplier";
                string json = Post(url, Json.ToJson(new
                {
                    maxtime = empty
                }, "yyyy-MM-dd HH:mm:ss"), dosign: true);
                LogHelper.Debug("下载供应商档案返回：" + json);
                if (!json.IsEmpty())
                {
                    var jObject = Json.ToJObject(json);
                    if (jObject["status"].ToString().ToLower() == "success")
                    {
                        var data = jObject["data"];

                        PresetInfoBLL presetIn = new PresetInfoBLL(PresetType.供应商);
                        foreach (var jToken in data)
                        {
                            PresetInfoEntity presetEntity = new PresetInfoEntity();
                            presetEntity.Field1 = jToken["pk_supplier"].ToString();
                            // Field2 to Field4 are filled from the matername and materialtype keys
                            // of each supplier item, exactly as those keys are named in the
                            // response.
                            presetEntity.Field2 = jToken["matername"].ToString();
                            presetEntity.Field3 = jToken["materialtypecode"].ToString();
                            presetEntity.Field4 = jToken["materialtypename"].ToString();
                            presetEntity.Field5 = jToken["ts"].ToString();
                            presetIn.Save(presetEntity, " field1 = '{0}' ", QuoteLiteral(presetEntity.Field1), true);
                        }
                        // Advanced only after every item saved without an exception.
                        Options.ZD_Supplier_LastTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        OptionsHelper.Save(Options);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("下载供应商档案出错：", ex);
            }
        }
    }
}
