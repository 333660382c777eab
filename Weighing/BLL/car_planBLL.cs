/*
 * Keeps the local car_plan table of vehicle plan records and decides which plan a weighed vehicle
 * may use. Incoming plans arrive as JSON through PostCarPlan or from MQTT through
 * CreateCarPlanByMqtt. PostCarPlan passes them to SaveTrans, which uses ToModel to insert or
 * update each row in a transaction and then calls DownloadData's callback. At the scale, plans are
 * found by plate number (exact or with one or two wrong characters), by plan id or by card. Those
 * queries are built per database dialect and limited to plans created today that are not voided
 * (status 9) or completed (status 2). After a weighing, the number of weighings from
 * weight_informationBLL is compared with useNumber, and when it reaches the limit the plan is set
 * to status 9 and reported to UploadData on a background thread. Most branches depend on switches
 * in opt.
 */
using Dapper;
using HslCommunication.Reflection;
using SqlSugar;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using Weighing.BLL;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.BLL
{

    /// <summary>
    /// 业务逻辑类car_planBLL 的摘要说明。
    /// </summary>
    [WebApi("car_plan")]
    public class car_planBLL : DataDB<car_planEntity>
    {
        /// <summary>
        /// 计划单表名（不含前缀）
        /// </summary>
        private const string CarPlanTable = "car_plan";

        /// <summary>
        /// 强制作废计划单：状态 9、已使用，记下已称重次数；已完成（状态 2）的不变。成功后回传平台。
        /// </summary>
        private void ObsoleteCarPlan(string planId, bool isUse)
        {
            // Counts the weighings recorded for this plan, so a forced void still saves the true
            // number of uses in usedNumber.
            int usedNumber = weight_informationBLL.Instance.GetUsed(planId);
            // IsNull is the dialect's null-handling function. Wrapping status means a null status
            // counts as empty and is still voided, while a plan already at status 2 is left alone.
            int upNum = db.Execute($"update {CarPlanTable} set status=9,usedNumber=@0,is_used=1,remarks='计划单强制作废' where id =@1 and {IsNull}(status,'')!='2'", usedNumber, planId);
            // If the id is unknown or the plan is already completed, no row changes and nothing is
            // reported to the platform.
            if (upNum > 0)
            {
                UploadData.Instance.CarPlanCallback(planId, isUse);
            }
        }

        /// <summary>
        /// The constructor is private, so callers go through Instance. Building the object runs
        /// CreateTb, which widens the id column on databases other than SQL Server.
        /// </summary>
        private car_planBLL() { CreateTb(); }
        /// <summary>
        /// Each access delegates to Instance&lt;car_planBLL&gt;.Create. Callers use
        /// car_planBLL.Instance and never call new.
        /// </summary>
        public static car_planBLL Instance
        {
            get { return Instance<car_planBLL>.Create(); }
        }

        #region 合并方法

        /// <summary>
        /// The HslMqttApi attribute exposes this method as an HTTP POST. The class-level
        /// WebApi("car_plan") attribute groups it with the other endpoints.
        /// </summary>
        [HslMqttApi(HttpMethod = "POST")]
        public ResultModel GetCarStorage(string serialNumber, string carNumber)
        {
            // Only status 9 sets Code 200 and Data. A plan whose status is neither 2 nor 9 comes
            // back with no code, no data and no message set here.
            ResultModel result = new ResultModel();
            car_planEntity entity = new car_planEntity();
            // Starts empty. Its fields are filled only in the status 9 branch below.
            LoadingCarModel model = new LoadingCarModel
            {
            };
            // Both values are required because the lookup below matches on both at once.
            if (string.IsNullOrEmpty(serialNumber) || string.IsNullOrEmpty(carNumber))
            {
                result.Message = "车牌和计划单号不能为空";
                return result;
            }
            // The plate must match car_number exactly and serialNumber must equal memo10. The
            // car_planEntity created above is replaced here and never used.
            entity = Get(d => d.car_number == carNumber && d.memo10 == serialNumber);
            if (entity == null)
            {
                result.Message = "未找到计划单";
                return result;
            }
            // A completed plan is refused before the status 9 check.
            if (entity.status == "2")
            {
                result.Message = "计划单已完成";
                return result;
            }
            // Plate, consignee and memo1 through memo7 are copied into the result.
            if (entity.status == "9")
            {
                model.carNumber = entity.car_number;
                model.consignee = entity.consignee;
                model.tankNumber = entity.memo1;
                model.materialName = entity.memo2;
                // memo3 is stored as a string and converted to decimal with the ToDecimal
                // extension.
                model.setLoadsNumber = entity.memo3.ToDecimal();
                model.jobPlanNumber = entity.memo4;
                model.driverName = entity.memo5;
                model.driverNumber = entity.memo6;
                // The status is hard-coded because this branch only runs when the stored status is
                // "9".
                model.status = "9";
                model.remarks = entity.memo7;

                result.Code = 200;
                result.Data = model;
                result.Message = "获取物料信息成功";
            }

            return result;
        }
        #endregion

        #region 在本地接收车辆计划单
        /// <summary>
        /// 在本地接收车辆计划单
        /// </summary>
        /// <param name="reqJson"></param>
        /// <returns></returns>
        [TextApi("PostCarPlan", true)]
        public ResultModel PostCarPlan(string reqJson)
        {
            // Every branch assigns result, and any exception thrown while parsing or saving
            // becomes Error(ex.Message). So a response is always returned and nothing is rethrown.
            ResultModel result;
            try
            {
                LogHelper.Debug("Local+接收车辆计划单：" + reqJson);
                // A null parse result takes the "json empty" branch at the end. Malformed JSON
                // that throws goes to the catch block.
                CarPlanModel cp = Json.ToObject<CarPlanModel>(reqJson);
                if (cp != null)
                {
                    var errMsg = string.Empty;
                    // The checks run in a fixed order and stop at the first failure: id present,
                    // stationId present, stationId equal to this station's opt.stationid, and
                    // isUsed below 1.
                    if (string.IsNullOrEmpty(cp.id))
                    {
                        errMsg = "id参数为空";
                        LogHelper.Error(errMsg);
                        result = Error(errMsg);
                    }
                    else if (string.IsNullOrEmpty(cp.stationId))
                    {
                        errMsg = "stationId参数为空";
                        LogHelper.Error(errMsg);
                        result = Error(errMsg);
                    }
                    else if (cp.stationId != opt.stationid)
                    {
                        errMsg = "本制造商的stationId为:" + cp.stationId + ",更合计划单的stationId失败";
                        LogHelper.Error(errMsg);
                        result = Error(errMsg);
                    }
                    else if (cp.isUsed >= 1)
                    {
                        errMsg = "传入的计划单已用完状态为已完成,下载车辆计划单失败";
                        LogHelper.Error(errMsg);
                        result = Error(errMsg);
                    }
                    else
                    {
                        // The single plan is wrapped in a list so it can reuse SaveTrans. ret is
                        // the number of plans saved, which here is 0 or 1.
                        List<CarPlanModel> list = new List<CarPlanModel>();
                        list.Add(cp);
                        int ret = SaveTrans(list);
                        if (ret > 0)
                        {
                            result = Success(string.Format("接收车辆计划单{0}，成功{1}条", cp.id, ret));
                        }
                        else
                        {
                            LogHelper.Error("接收车辆计划单失败");
                            result = Error("接收车辆计划单失败");
                        }
                    }
                }
                else
                {
                    LogHelper.Error("接收的json为空");
                    result = Error("接收的json为空");
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("接收车辆计划单失败：" + ex.Message);
                result = Error(ex.Message);
            }
            return result;
        }

        //保存车辆计划单
        public int SaveTrans(List<CarPlanModel> list)
        {
            // Walks the list inside the transaction from BeginTrans and counts the plans whose
            // insert or update changed a row. Each plan is looked up by its external id. An
            // existing row is overwritten with ToModel and keeps its KeyId. A new row gets a GUID
            // KeyId and default times. Any exception rolls back and returns 0, even if some plans
            // were already counted.
            int save = 0;
            DbContext db取出事物实例 = this.db.BeginTrans();
            try
            {
                foreach (CarPlanModel item in list)
                {
                    int ret = 0;
                    var key = item.id;
                    // Searches by the external id, not by KeyId, so a plan sent again updates its
                    // existing row instead of adding a second one.
                    car_planEntity pentity = db取出事物实例.FirstOrDefault<car_planEntity>(" where id=@0", new object[] { key });
                    if (pentity != null)
                    {
                        // ToModel changes pentity in place and returns it, so entity and pentity
                        // are the same object.
                        car_planEntity entity = ToModel(pentity, item);
                        // ToModel never sets is_used. An update therefore keeps the stored is_used
                        // unless the incoming isUsed is 0, which resets it.
                        if (item.isUsed == 0)
                        {
                            entity.is_used = 0;
                        }

                        //计划单已完成时设置为已使用
                        if (entity.status == "2")
                        {
                            entity.is_used = 1;
                            entity.remarks = "计划单已完成自动更新is_used=1";
                        }
                        //计划单作废时处理关联的称重记录
                        if (opt.ObsoleteCarPlanJoinWeighing)
                        {
                            if (entity.status == "9")
                            {
                                int count = weight_informationBLL.Instance.UpdateWeighing(key);
                                if (count > 0)
                                {
                                    LogHelper.Trace("计划单状态为废弃，并已成功删除未备案称重记录:" + key);
                                }
                            }
                        }
                        // The update is keyed by the stored row's KeyId, so the existing record is
                        // overwritten rather than duplicated.
                        entity.KeyId = pentity.KeyId;
                        ret = db取出事物实例.Update(entity, entity.KeyId);
                    }
                    else
                    {
                        // All timestamps are strings in "yyyy-MM-dd HH:mm:ss" form, the same
                        // format used elsewhere in this class for date comparisons in SQL.
                        DateTime time = DateTime.Now;
                        var now = time.ToString("yyyy-MM-dd HH:mm:ss");
                        car_planEntity entity = ToModel(null, item);
                        entity.KeyId = Guid.NewGuid().ToString();
                        entity.download_time = now;
                        entity.download_pic = 0;
                        entity.usedNumber = 0;
                        // ToModel already set receipt_state to the same driverConfirm value.
                        entity.receipt_state = item.driverConfirm;
                        if (string.IsNullOrWhiteSpace(entity.created_time))
                        {
                            entity.created_time = now;
                        }
                        if (string.IsNullOrWhiteSpace(entity.update_time))
                        {
                            entity.update_time = now;
                        }
                        // If the sender gave no expiry, it defaults to midnight three days ahead.
                        // For example, a plan received at 15:00 on day D expires at 00:00 on day
                        // D+3.
                        if (string.IsNullOrWhiteSpace(entity.expire_time))
                        {
                            entity.expire_time = DateTime.Today.AddDays(3).ToString("yyyy-MM-dd HH:mm:ss");
                        }
                        // New rows go into the prefixed table name with "id" named as the key
                        // column.
                        ret = db取出事物实例.Insert(Variable.TABLE_PREFIX + CarPlanTable, "id", entity, true);
                    }
                    // Commit runs after each plan and before its callback.
                    db取出事物实例.Commit();//提交事务
                    // Only a changed row is counted and passed to
                    // DownloadData.Instance.CarPlanCallback with the plan id.
                    if (ret > 0)
                    {
                        save++;
                        //保存成功后进行同步
                        DownloadData.Instance.CarPlanCallback(key);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("接收车辆计划单出错", ex);
                db取出事物实例.Rollback();//回滚事务
                save = 0;
            }

            return save;
        }


        //保存车辆计划单
        public int SaveCarPlan(car_planEntity entity)
        {
            #region 正常更新
            // Updates the row when the id already exists, and inserts otherwise. An entity that
            // has an id but no stored row is inserted as given, without calling Create.
            var id = entity.id;
            if (!string.IsNullOrWhiteSpace(id))
            {
                var model = GetModel("id", id);
                if (model != null)
                {
                    model.update_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    // keyId and the creation fields are removed from the update columns, so an
                    // edit keeps the original key and creation data.
                    var columns = db.GetColumns(entity);
                    columns.Remove("keyId");
                    columns.Remove("created_time");
                    columns.Remove("created_person");
                    // The update is keyed by the external id, not by KeyId.
                    return db.Update(entity, id, columns);
                }
            }
            else
            {
                // Create runs only when the id is blank, before the insert.
                entity.Create();
            }
            #endregion

            return db.Insert(entity);
        }

        /// <summary>
        /// Copies every field of the incoming model onto the entity, or onto a new entity when null
        /// is passed, and returns that same object. is_used, KeyId, download_time and usedNumber
        /// are not touched. A null carNumber makes ToUpper throw, which SaveTrans catches by
        /// rolling back.
        /// </summary>
        private car_planEntity ToModel(car_planEntity entity, CarPlanModel cm)
        {
            if (entity == null) entity = new car_planEntity();
            entity.id = cm.id;
            // Plates are stored in upper case, so exact and fuzzy plate matches compare upper-case
            // values.
            entity.car_number = cm.carNumber.ToUpper();
            entity.consignee = cm.consignee;
            entity.consigner = cm.consigner;
            entity.created_time = cm.createdTime;
            entity.created_person = cm.createdPerson;
            entity.memo1 = cm.memo1;
            entity.memo2 = cm.memo2;
            entity.memo3 = cm.memo3;
            entity.memo4 = cm.memo4;
            entity.memo5 = cm.memo5;
            entity.memo6 = cm.memo6;
            entity.memo7 = cm.memo7;
            entity.memo8 = cm.memo8;
            entity.memo9 = cm.memo9;
            entity.memo10 = cm.memo10;
            entity.memo11 = cm.memo11;
            entity.memo12 = cm.memo12;
            entity.memo13 = cm.memo13;
            entity.memo14 = cm.memo14;
            entity.memo15 = cm.memo15;
            entity.memo16 = cm.memo16;
            entity.memo17 = cm.memo17;
            entity.memo18 = cm.memo18;
            entity.memo19 = cm.memo19;
            entity.memo20 = cm.memo20;
            entity.memo21 = cm.memo21;
            entity.memo22 = cm.memo22;
            entity.memo23 = cm.memo23;
            entity.memo24 = cm.memo24;
            entity.memo25 = cm.memo25;
            entity.memo26 = cm.memo26;
            entity.memo27 = cm.memo27;
            entity.memo28 = cm.memo28;
            entity.memo29 = cm.memo29;
            entity.memo30 = cm.memo30;
            entity.pound_type = cm.poundType;
            entity.update_time = cm.updateTime;
            entity.update_person = cm.updatePerson;
            entity.specification = cm.specification;
            entity.expire_time = cm.expireTime;
            entity.stationid = cm.stationId;
            entity.order_serial = cm.orderSerial;
            entity.tareWeight = cm.tareWeight;//接收皮重
            entity.icid = cm.icid;
            entity.rfid = cm.rfid;
            entity.driver = cm.driver;
            entity.preload = cm.preload;
            entity.phone = cm.phone;
            // The use limit arrives as text and is converted with ToInt32. A missing dataSource
            // becomes 0.
            entity.useNumber = cm.useNumber.ToInt32();
            entity.data_source = cm.dataSource ?? 0;
            entity.pick_up_type = cm.pickUpType;
            entity.receipt_state = cm.driverConfirm;
            entity.refundFlag = cm.refundFlag;//退
            entity.call_status = cm.call_status;//是否已被叫号

            entity.logistics = cm.logistics;
            LogHelper.Trace($"计划单原状态：{cm.statusNew},{cm.status}");
            // With auditing on, statusNew is always taken. Otherwise statusNew wins only when it
            // is "9" or "2", and every other value falls back to status. For example, statusNew
            // "1" with status "0" and auditing off stores "0".
            if (opt.EnableAuditCarPlan)
            {
                entity.status = cm.statusNew;
            }
            else
            {
                if (cm.statusNew == "9" || cm.statusNew == "2")
                {
                    entity.status = cm.statusNew;
                }
                else
                {
                    entity.status = cm.status;
                }
            }
            entity.variety = cm.variety;
            return entity;
        }
        #endregion
        /// <summary>
        /// 批量更新多个车辆计划单
        /// </summary>
        /// <param name="entitys"></param>
        /// <returns></returns>
        public int UpdateByList(List<car_planEntity> entitys)
        {
            // All entities are updated in one transaction and committed together. The result is 1
            // on success and 0 after an exception, not a row count.
            DbContext bdb = db.BeginTrans();
            try
            {
                foreach (var model in entitys)
                {
                    // Each entity is updated on the columns that GetColumns reports for it, keyed
                    // by its KeyId.
                    List<string> updateFields = db.GetColumns(model);
                    bdb.Update(model, model.KeyId, updateFields);
                }
                bdb.Commit();
            }
            catch (Exception ex)
            {
                LogHelper.Error("批量更新车辆计划单出错", ex);
                db.Rollback();//回滚事务
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// 判断是否需要**打印
        /// </summary>
        /// <param name="planId"></param>
        /// <param name="serial_number"></param>
        /// <returns></returns>
        public bool IsNeedPrint(string planId, string serial_number)
        {
            // Returns true only when the plan has memo3 "2" and a weighing with this serial_number
            // has data_status "2". An unknown plan returns false.
            var model = Get(s => s.id == planId);
            if (model != null)
            {
                if (model.memo3 == "2")
                {
                    if (weight_informationBLL.Instance.Get(w => w.serial_number == serial_number && w.data_status == "2") != null)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 更新计划单状态
        /// </summary>
        /// <param name="car_number"></param>
        /// <param name="planId"></param>
        /// <returns></returns>
        public int UpdateCarPlanById(string car_number, string planId)
        {
            // Returns 0 unless the mixed-cargo check says the plan has used all of its varieties.
            // When it has, the result is the row count from UpdateCarPlanStatus for that plate.
            int isupd = 0;
            //计划单是否已经完成
            if (CheckCarPlanIsCompletedById(planId))
            {
                LogHelper.Trace("计划单已经完成," + planId + "," + car_number);
                //更新计划单状态
                isupd = UpdateCarPlanStatus(car_number);
            }
            return isupd;
        }
        /// <summary>
        /// 检查计划单是否已经完成
        /// </summary>
        /// <param name="planId"></param>
        /// <returns></returns>
        public bool CheckCarPlanIsCompletedById(string planId)
        {
            // This check can only return true when opt.IsMixedCargo is set and either
            // DownloadCarPlan or CarPlanWeighOnly is on. In every other case, including an unknown
            // plan, it returns false.
            if (opt.IsMixedCargo)
            {
                if (opt.DownloadCarPlan || opt.CarPlanWeighOnly)
                {
                    var carPlan = Get(t => t.id == planId);
                    if (carPlan != null)
                    {
                        //已使用次数
                        int useNumber = weight_informationBLL.Instance.GetUsed(planId);
                        //品种数量
                        int variety = Utils.SplitString(carPlan.variety).Length;
                        // An empty variety still needs one weighing. For example, if variety
                        // splits into 3 items and 2 weighings exist, the plan is not complete.
                        // With 3 weighings it is.
                        if (variety == 0) variety = 1;
                        if (useNumber >= variety)
                        {

                            LogHelper.Trace($"混装货物已装完,planId:{planId},已使用{useNumber},实际{variety}");
                            return true;
                        }
                        else
                        {
                            LogHelper.Trace($"混装货物未装完,planId:{planId},已使用{useNumber},实际{variety}");
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 更新计划单状态
        /// </summary>
        /// <param name="car_number"></param>
        public int UpdateCarPlanStatus(string car_number)
        {
            int x = 0;
            // Runs only for a non-empty plate, with plan download or plan-only weighing enabled,
            // and with IsAlwaySaveCarPlan off. Every other combination goes straight to the trace
            // log in the else branch and returns 0.
            if (!car_number.IsEmpty() && (opt.DownloadCarPlan || opt.CarPlanWeighOnly) && !opt.IsAlwaySaveCarPlan)
            {
                //按新需求只更新当天计划单
                var sql = $"select * from {CarPlanTable} where car_number =@0";
                // Limits the query to plans created today. Database types other than these three
                // get no date filter.
                switch (dbSet.DbType)
                {
                    case DatabaseType.SqlServer:
                        var today = DateTime.Today.ToString("yyyy-MM-dd HH:mm:ss");
                        sql += $" and created_time >= '{today}' ";
                        break;

                    case DatabaseType.MySql:
                        sql += " and DATE_FORMAT(created_time,'%Y-%m-%d') >= DATE_FORMAT(NOW(),'%Y-%m-%d')";
                        break;
                    case DatabaseType.PostgreSql:
                        sql += " and created_time::\"date\">=current_date";
                        break;
                }
                // Only plans still at status '0' are candidates.
                sql += " and status='0'";

                var filterNullList = GetList(sql, car_number);
                // Rows with an empty id are dropped before any update.
                var list = filterNullList?.Where(z => !z.id.IsEmpty())?.ToList();

                LogHelper.Trace($"其中PlanEmptyCount==>>{list?.Count()}");

                if (list != null && list.Count() > 0)
                {
                    LogHelper.Trace($"车号：{car_number}匹配到计划单{list.Count}条,开始更新如下计划单:{Json.ToJson(list, "yyyy-MM-dd HH:mm:ss")}");

                    foreach (var plabd in list)
                    {
                        var planId = plabd?.id?.ToString();
                        if (planId != null)
                        {
                            // A missing or unreadable useNumber counts as 1, so the plan closes
                            // after its first use.
                            int useNumber1 = Utils.StrToInt(plabd.useNumber.ToString(), 1);
                            int usedNumber = weight_informationBLL.Instance.GetUsed(planId);
                            var upsql = new Sql();
                            bool isupd = false;
                            // If uses are still left, only usedNumber is stored. For example,
                            // useNumber 3 with 1 weighing stores usedNumber 1. With 3 weighings
                            // the plan moves to status 9.
                            if (useNumber1 > 1 && usedNumber < useNumber1)//如果未使用完则只更新已使用次数
                            {
                                upsql = new Sql(@"update " + CarPlanTable + " set usedNumber=@0 where id =@1", usedNumber, plabd.id);
                                LogHelper.Trace($"车号：{car_number},计划单id:{plabd.id},计划可用次数{useNumber1}未使用完，当前已使用{usedNumber}");
                                isupd = false;
                            }
                            else
                            {
                                isupd = true;
                                if (opt.IsSeparationStation)
                                {
                                    // The WHERE clause repeats the plate, created_time and status
                                    // '0' checks, so a row that changed after the select is not
                                    // closed. IsSeparationStation also requires a station_id.
                                    upsql = new Sql(@"update " + CarPlanTable + " set status = 9 , is_used=1,usedNumber=@3,remarks='检查过皮完成或未开启检查过皮功能 计划单使用次数条件达成' where KeyId =@0 and car_number = @1 and created_time = @2 and status='0' and station_id is not null", plabd.KeyId, car_number, plabd.created_time, usedNumber);
                                }
                                else
                                {
                                    upsql = new Sql(@"update " + CarPlanTable + " set status = 9 , is_used=1,usedNumber=@3,remarks='检查过皮完成或未开启检查过皮功能 计划单使用次数条件达成' where KeyId =@0 and car_number = @1 and created_time = @2 and status='0'", plabd.KeyId, car_number, plabd.created_time, usedNumber);
                                }
                            }
                            // x is overwritten on every pass, so the method returns the row count
                            // of the last plan processed, not a total.
                            x = db.Execute(upsql);
                            if (x > 0)
                            {
                                LogHelper.Trace($"计划单sql:{upsql.SQL} 参数:{Json.ToJson(upsql.Arguments, "yyyy-MM-dd HH:mm:ss")}");

                                //更新成功后同步计划单
                                var td = new Thread(() =>
                                {
                                    UploadData.Instance.CarPlanCallback(plabd.id, isupd);
                                })
                                { IsBackground = true };
                                td.Start();
                            }
                        }
                    }
                }
                else
                {
                    LogHelper.Trace(car_number + "，未匹配到计划单");
                }
            }
            else
            {
                // This message is logged whenever the guard above fails, including when the plan
                // switches are simply off.
                LogHelper.Trace($"数据库存此记录，重新过磅{car_number},请重试");
            }
            return x;
        }

        /// <summary>
        /// 使用了，没使用完
        /// </summary>
        /// <param name="planId"></param>
        /// <returns></returns>
        public int UpdateUsedState(string planId)
        {
            //使用了，没使用完
            return db.Execute(@"update " + CarPlanTable + " set is_used=2 where id =@0 ", planId);
        }

        /// <summary>
        /// Same use-count logic as UpdateCarPlanStatus, but for one plan id. The update also skips
        /// plans already at status 2. Nothing happens unless one of the three plan switches is on,
        /// the id is not blank and IsAlwaySaveCarPlan is off.
        /// </summary>
        public void UpdateCarPlanById(string planId, bool isUse)
        {
            if (opt.DownloadCarPlan || opt.CarPlanWeighOnly || opt.IsScanPlanQrcode)
            {
                if (!string.IsNullOrWhiteSpace(planId) && !opt.IsAlwaySaveCarPlan)
                {
                    var carPlan = Get(t => t.id == planId);

                    if (carPlan != null)
                    {
                        //如果是退卡便返回，退卡的情况下不标记计划单
                        if (carPlan.pound_type == "2" && carPlan.pick_up_type == 1) return;


                        // A missing or unreadable useNumber counts as 1, the same as in
                        // UpdateCarPlanStatus.
                        int useNumber = Utils.StrToInt(carPlan.useNumber.ToString(), 1);

                        //已使用的次数
                        int usedNumber = weight_informationBLL.Instance.GetUsed(planId);

                        string sql = string.Empty;

                        // isUse true skips the count comparison and voids the plan on a background
                        // thread through ObsoleteCarPlan, then returns at once.
                        if (isUse)//如果为真则强制状态改为作废
                        {
                            new Thread(() =>
                            {
                                ObsoleteCarPlan(planId, isUse);
                            })
                            { IsBackground = true }.Start();
                            return;
                        }

                        // For example, with useNumber 2 and 1 weighing, only usedNumber is stored.
                        // With 2 weighings the plan is closed and isUse becomes true, so the
                        // callback reports the closure.
                        if (useNumber > 1 && usedNumber < useNumber)
                        {
                            sql = @"update " + CarPlanTable + " set usedNumber=@0 where id =@1";
                            LogHelper.Trace($"车号：{carPlan.car_number},称重计划单：{planId},计划可用次数{useNumber}未使用完，当前已使用{usedNumber}");
                        }
                        else
                        {
                            sql = $"update {CarPlanTable} set status=9,usedNumber=@0,is_used=1,remarks='计划单使用次数条件达成' where id =@1 and {IsNull}(status,'')!='2'";
                            isUse = true;
                            LogHelper.Trace(string.Format("计划单使用次数条件达成,已使用{0}次,计划单:{1}", usedNumber, planId));
                        }

                        // Both SQL forms take usedNumber as @0 and planId as @1, so the same
                        // argument order serves either branch.
                        int upNum = db.Execute(sql, usedNumber, planId);
                        if (upNum > 0)
                        {
                            new Thread(() =>
                            {
                                UploadData.Instance.CarPlanCallback(planId, isUse);
                            })
                            { IsBackground = true }.Start();
                        }
                    }

                }
            }
        }

        public void CreateCarPlanByMqtt(ModifyCarPlanModel planModel)
        {
            ModifyCarPlanModel model = planModel;
            try
            {
                // The MQTT serial_number is used as the plan id. An existing plan with that id is
                // left exactly as it is.
                var upCarPlan = Get(a => a.id == model.serial_number);

                if (upCarPlan == null)
                {
                    // The new plan starts at status 0 and expires 10 minutes after it is received.
                    // memo18 "1" keeps it out of the plate, id and card queries in this class that
                    // filter out memo18 '1' when auditing is off.
                    upCarPlan = new car_planEntity
                    {
                        KeyId = Guid.NewGuid().ToString(),
                        id = model.serial_number,
                        status = "0",
                        download_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                        expire_time = DateTime.Now.AddMinutes(10).ToString("yyyy-MM-dd HH:mm:ss"),
                        consigner = model.consigner,
                        consignee = model.consignee,
                        car_number = model.carNumber,
                        memo1 = model.memo1,
                        memo2 = model.memo2,
                        memo3 = model.memo3,
                        memo4 = model.memo4,
                        memo5 = model.memo5,
                        memo6 = model.memo6,
                        memo17 = model.amount.ToString(),
                        memo18 = "1",
                        pound_type = model.poundType,
                        stationid = model.stationId,
                        update_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                        created_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                    };
                    // Whether the insert succeeded or failed is only logged. Exceptions are logged
                    // and never reach the caller.
                    if (db.Insert(upCarPlan) > 0)
                    {
                        LogHelper.Debug("mqtt订阅服务推送计划单，生成入库成功");
                    }
                    else
                    {
                        LogHelper.Debug("mqtt订阅服务推送计划单，生成入库失败");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("根据MQTT创建生成计划单报错", ex);
            }
        }

        /// <summary>
        /// 根据卡号（RfId）获取对应的计划单
        /// </summary>
        /// <param name="cardId"></param>
        /// <returns></returns>
        public car_planEntity GetCarPlanByCardId(string cardId)
        {
            // Matches on rfid only. GetCarPlanByRfid can also match ICID and applies the sign-in
            // and calling filters.
            string sql = " where (rfid = @0)";
            // With auditing on, only voided and completed plans are excluded. Without it, plans
            // with memo18 '1' are excluded as well.
            if (opt.EnableAuditCarPlan)
            {
                sql += $" and {IsNull}(status,'')!='9' and {IsNull}(status,'')!='2'";
            }
            else
            {
                sql += $" and {IsNull}(memo18,'') !='1' and {IsNull}(status,'')!='9' and {IsNull}(status,'')!='2'";
            }
            switch (dbSet.DbType)
            {
                case DatabaseType.SqlServer:
                    var today = DateTime.Today.ToString("yyyy-MM-dd HH:mm:ss");
                    sql += $" and created_time >= '{today}' ";
                    break;

                case DatabaseType.MySql:
                    sql += " and DATE_FORMAT(created_time,'%Y-%m-%d') >= DATE_FORMAT(NOW(),'%Y-%m-%d')";
                    break;

                case DatabaseType.PostgreSql:
                    sql += " and created_time >= current_date ";
                    break;
            }

            // If several open plans share the card, the newest one created today is returned. null
            // means no match.
            sql += " order by created_time desc";
            LogHelper.Trace("根据 IC/ID/RfId 获取计划单SQL:" + sql);
            return db.FirstOrDefault<car_planEntity>(sql, cardId);
        }

        /// <summary>
        /// 计划单匹配SQL  替换后的新方法，不再满足所有条件
        /// </summary>
        /// <param name="planId"></param>
        /// <returns></returns>
        public DataTable MathPlanById(string planId)
        {
            // Accepts either the full id or id_len, both bound to the same @0 parameter.
            string sql = @"select * from " + CarPlanTable + " where (id =@0 or id_len =@0)";


            if (opt.EnableAuditCarPlan)
            {
                //审核模式下
                sql += $" and {IsNull}(status,'')!='9' and {IsNull}(status,'')!='2'";
            }
            else
            {
                // Outside audit mode the plan must also have a pound_type set.
                sql += $" and {IsNull}(memo18,'') !='1' and {IsNull}(status,'')!='9' and pound_type != '' and pound_type is not null and {IsNull}(status,'')!='2'";
            }


            switch (dbSet.DbType)
            {
                case DatabaseType.SqlServer:
                    var today = DateTime.Today.ToString("yyyy-MM-dd HH:mm:ss");
                    sql += $" and created_time >= '{today}' ";
                    break;

                case DatabaseType.MySql:
                    sql += " and DATE_FORMAT(created_time,'%Y-%m-%d') >= DATE_FORMAT(NOW(),'%Y-%m-%d')";
                    break;

                case DatabaseType.PostgreSql:
                    sql += " and created_time::\"date\">=current_date";
                    break;
            }

            sql += " order by created_time desc";

            LogHelper.Debug("计划单ID匹配SQL:" + sql);

            // Returns every match, newest first, not just the first row.
            return db.GetDataTable(sql, planId);
        }

        /// <summary>
        /// Finds open plans for a plate, first exactly and then with more wrong characters allowed.
        /// errLong tells the caller how many mismatched characters the returned rows needed. With
        /// mixed cargo, an unfinished plan from the vehicle's last weighing that is still at status
        /// 0 is returned first, and errLong stays 0.
        /// </summary>
        public DataTable MathPlanCarNo(string carNumber, out int errLong, bool asc = false)
        {
            string sql;
            DataTable dt = null;
            errLong = 0;

            //混装先查询主货物
            string orderWeighing = "";
            if (opt.IsMixedCargo)
            {
                // Takes the plan id from the vehicle's last weighing record, then uses the
                // mixed-cargo check to decide whether that plan still has varieties left.
                string planCarNumber = weight_informationBLL.Instance.GetModelByCarNumber(carNumber);
                if (!CheckCarPlanIsCompletedById(planCarNumber))
                {
                    LogHelper.Trace($"计划单未完成按车牌查询>>>planCarNumber:{planCarNumber}");
                    dt = db.GetDataTable($" select * from {CarPlanTable} where id = @0 ", planCarNumber);
                    if (dt.Rows.Count > 0)
                    {
                        // Only a plan still at status 0 is returned early. Any other status falls
                        // through to the plate match below.
                        if (Utils.ObjToInt(dt.Rows[0]["status"], 0) == 0)
                        {
                            LogHelper.Trace($"车牌：{carNumber}匹配计划单号为：{planCarNumber},状态为待使用使用，返回查看是否有状态为待使用的副货物");
                            return dt;
                        }
                        else
                        {
                            LogHelper.Trace($"车牌：{carNumber}匹配计划单号为：{planCarNumber},状态不为待使用，继续匹配");
                        }
                    }
                    else
                    {
                        LogHelper.Trace($"车牌：{carNumber}匹配计划单号为：{planCarNumber}，未匹配到,继续匹配");
                    }
                }
            }
            LogHelper.Trace($"车牌：{carNumber}正在准备更多规则方式匹配计划单，以返回待使用的副货物");
            // The tolerance is 0, 1 or 2. MatchTwoWrongNum overrides MatchOneWrongNum because it
            // is checked second.
            int maxWrongNumber = 0;
            if (opt.MatchOneWrongNum) { maxWrongNumber = 1; };
            if (opt.MatchTwoWrongNum) { maxWrongNumber = 2; };

            // Tries tolerance 0 first, then 1, then 2, and stops at the first query that returns
            // rows. For example, a plate that matches only with one wrong character returns with
            // errLong = 1.
            for (int i = 0; i <= maxWrongNumber; i++)
            {
                errLong = i;
                sql = "select * from " + CarPlanTable + " where 1=1 ";
                // An empty condition (for example, tolerance 1 while MatchOneWrongNum is off)
                // falls back to an exact plate match.
                string condition = MathPlateCarSql("car_number", carNumber, i);
                if (!string.IsNullOrEmpty(condition))
                {
                    sql += condition;
                }
                else
                {
                    sql += " and (car_number = @0)";
                }
                if (opt.EnableAuditCarPlan)
                {
                    //审核模式下
                    sql += $" and {IsNull}(status,'')!='9' and {IsNull}(status,'')!='2'";
                }
                else
                {
                    sql += $" and {IsNull}(memo18,'') !='1' and {IsNull}(status,'')!='9' and pound_type != '' and pound_type is not null and {IsNull}(status,'')!='2'";
                }
                // With sign-in or calling enabled, a plan is found only after it has been signed
                // in or called.
                if (opt.SignInWeighing)//进场签到功能
                {
                    sql += $" and {IsNull}(state_sign_in,'') != ''";
                }
                if (opt.IsCalling)//叫号功能
                {
                    sql += $" and {IsNull}(call_status,'') != ''";
                }
                //查询今天创建的计划单
                switch (dbSet.DbType)
                {
                    case DatabaseType.SqlServer:
                        var today = DateTime.Today.ToString("yyyy-MM-dd HH:mm:ss");
                        // IsSeparationStation also requires a station_id on the plan.
                        if (opt.IsOverloadReweighing || opt.IsSeparationStation)
                        {
                            sql += $" and created_time>= '{today}'";
                            if (opt.IsSeparationStation)
                            {
                                sql += " and station_id is not null";
                            }
                        }
                        else
                        {
                            sql += $" and created_time >= '{today}' ";
                        }

                        if (opt.CarPlanEntryTimeControl)
                        {
                            sql += $" and created_time >= '{today}' ";
                        }
                        break;

                    case DatabaseType.MySql:
                        if (opt.IsOverloadReweighing || opt.IsSeparationStation)
                        {
                            sql += " and DATE_FORMAT(created_time,'%Y-%m-%d') >= DATE_FORMAT(NOW(),'%Y-%m-%d') ";
                            if (opt.IsSeparationStation)
                            {
                                sql += " and station_id is not null";
                            }
                        }
                        else
                        {
                            sql += " and DATE_FORMAT(created_time,'%Y-%m-%d') >= DATE_FORMAT(NOW(),'%Y-%m-%d')";
                        }
                        if (opt.CarPlanEntryTimeControl)
                        {
                            sql += " and DATE_FORMAT(entry_time,'%Y-%m-%d') >= DATE_FORMAT(NOW(),'%Y-%m-%d')";
                        }
                        break;

                    case DatabaseType.PostgreSql:
                        if (opt.IsOverloadReweighing || opt.IsSeparationStation)
                        {
                            sql += " and created_time>=current_date";
                            if (opt.IsSeparationStation)
                            {
                                sql += " and station_id is not null";
                            }
                        }
                        else
                        {
                            sql += " and created_time::\"date\">=current_date";
                        }
                        if (opt.CarPlanEntryTimeControl)
                        {
                            sql += " and entry_time>=current_date";
                        }
                        break;
                }
                // asc returns the oldest of today's matches first instead of the newest.
                if (asc)
                {
                    sql += " order by created_time asc";
                }
                else
                {
                    sql += " order by created_time desc";
                }

                LogHelper.Trace($"获取充足车牌计划单信息上经过左/右周转：" + sql);

                dt = db.GetDataTable(sql, carNumber);
                // A null table also ends the loop, because null compared with 0 is not equal.
                if (dt?.Rows.Count != 0)
                {
                    if (opt.IsMixedCargo && !string.IsNullOrEmpty(orderWeighing))
                    {
                        if (dt != null && dt.Rows.Count > 0 && dt.Columns.Count > 0 && dt.Columns.Contains("serialNumber"))
                        {
                            dt.Rows[0]["serialNumber"] = orderWeighing;
                        }
                    }
                    break;
                }
            }
            return dt;
        }

        /// <summary>
        /// 计划单匹配SQL,只返回车牌接近的且计划单可用的计划单
        /// </summary>
        /// <param name="carNumber"></param>
        /// <param name="weighingType"></param>
        /// <param name="errLong"></param>
        /// <returns></returns>
        public DataTable MathWeighingCarNo(string carNumber, WeighingEnum weighingType, out int errLong)
        {
            //查询计划单是否存在
            string sql = string.Empty;
            DataTable dt = null;
            errLong = 0;
            // UserLincense makes one exact-plate query with the GetByCarNo filters and ignores the
            // tolerance settings.
            if (weighingType == WeighingEnum.UserLincense)
            {
                sql = BuildWeighingSql(carNumber, WeighingEnum.GetByCarNo, 0);
                sql += " order by created_time desc";
                LogHelper.Trace($"使用用户协议判断是否可以过磅:" + sql);
                dt = db.GetDataTable(sql, carNumber);
            }
            else
            {
                int maxWrongNumber = 0;
                if (opt.MatchOneWrongNum) { maxWrongNumber = 1; };
                if (opt.MatchTwoWrongNum) { maxWrongNumber = 2; };
                // Same tolerance ladder as MathPlanCarNo: tolerance 0, 1, then 2, ending at the
                // first query that returns rows. errLong keeps the tolerance that was used.
                for (int i = 0; i <= maxWrongNumber; i++)
                {
                    errLong = i;
                    sql = BuildWeighingSql(carNumber, weighingType, i);
                    // GetByOrderId SQL already ends with "order by id desc", so no second ORDER BY
                    // is added.
                    if (weighingType != WeighingEnum.GetByOrderId)
                    {
                        sql += " order by created_time desc";
                    }
                    LogHelper.Trace($"根据{weighingType}获取计划单信息上经过左/右周转：" + sql);
                    dt = db.GetDataTable(sql, carNumber);
                    if (dt?.Rows.Count != 0)
                    {
                        break;
                    }
                }
            }
            return dt;
        }

        /// <summary>
        /// Builds the plate query for one tolerance level and adds filters that depend on
        /// weighingType. Other enum values get only the plate condition.
        /// </summary>
        private string BuildWeighingSql(string carNumber, WeighingEnum weighingType, int wrongNum)
        {
            string sql = "select * from " + CarPlanTable + " where 1=1 ";
            string conditions = MathPlateCarSql("car_number", carNumber, wrongNum);
            if (!Extensions.IsEmpty(conditions))
            {
                sql += conditions;
            }
            else
            {
                sql += " and (car_number = @0)";
            }

            // The ORDER BY is appended here at once, so GetByOrderId gets no status or date
            // filters.
            if (weighingType == WeighingEnum.GetByOrderId)
            {
                sql += "  order by id desc";
            }
            else if (weighingType == WeighingEnum.UserLincense)
            {
                sql += " and stationId=0";
            }
            else if (weighingType == WeighingEnum.GetByCarNo)
            {
                sql += $" and {IsNull}(memo18,'') !='1' and {IsNull}(status,'')!='9' and status!='2'";

                // Limits plans to a window of WeightLongTime hours back from now. For example, 6
                // means created after now minus 6 hours.
                if (opt.IsWeightLongTime)
                {
                    var t = DateTime.Now;
                    var a = t.AddHours(opt.WeightLongTime * -1);
                    sql += " and created_time > '" + a.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                // The time is formatted to the second, so this equality keeps only plans created
                // in the current second.
                if (opt.StandardMerge)
                {
                    sql += " and created_time = '" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                if (opt.StandardMergeWPC && carNumber == "222222")// 连续进料
                {
                    sql += " and created_time > '" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
            }
            return sql;
        }

        //动态拼接车牌模糊匹配条件，车牌值以参数@0传入
        private string MathPlateCarSql(string column, string carNumber, int wrongNum)
        {
            // Builds a WHERE fragment that matches the column against the @0 parameter with up to
            // wrongNum characters differing at any positions. It does this by comparing the
            // substrings that lie outside the allowed positions. The function name follows
            // DatabaseHelper.DbType. Database types other than the three listed leave func empty.
            string where = string.Empty;
            string func = string.Empty;
            switch (DatabaseHelper.DbType)
            {
                case DatabaseType.SqlServer:
                case DatabaseType.MySql:
                    func = "substring";
                    break;

                case DatabaseType.PostgreSql:
                    func = "substr";
                    break;
            }

            // Tolerance 0, and any plate shorter than 7 characters, use an exact match. So a
            // 6-character plate never matches fuzzily.
            if (wrongNum == 0 || carNumber.Length < 7)
            {
                where = string.Format(" and {0} = @0", column);//车牌长度不足时只整牌匹配
            }
            else
            {
                string conditions = string.Empty;
                // Builds one OR branch per position i, each comparing everything except character
                // i. For a 7-character plate, i = 1 compares characters 2–7, i = 7 compares
                // characters 1–6, and i = 3 compares characters 1–2 and 4 onward.
                if (wrongNum == 1 && opt.MatchOneWrongNum)
                {
                    int len = carNumber.Length;
                    for (int i = 1; i <= len; i++)
                    {
                        if (i == 1)
                        {
                            string condition1 = string.Format(" {0}({1},{2},{3})", func, column, 2, len - 1);
                            string param1 = string.Format(" {0}(@0,{1},{2})", func, 2, len - 1);
                            // The first branch has no leading "or", and every later branch adds
                            // one, so the fragment starts cleanly.
                            conditions += string.Format(" ({0} = {1})", condition1, param1);
                        }
                        else if (i == len)
                        {
                            string condition2 = string.Format(" {0}({1},{2},{3})", func, column, 1, len - 1);
                            string param2 = string.Format(" {0}(@0,{1},{2})", func, 1, len - 1);
                            conditions += string.Format(" or ({0} = {1})", condition2, param2);
                        }
                        else
                        {
                            string condition3 = string.Format(" {0}({1},{2},{3})", func, column, 1, i - 1);
                            string param3 = string.Format(" {0}(@0,{1},{2})", func, 1, i - 1);

                            string condition4 = string.Format(" {0}({1},{2},{3})", func, column, i + 1, len - 1);
                            string param4 = string.Format(" {0}(@0,{1},{2})", func, i + 1, len - i);

                            conditions += string.Format(" or ({0} = {1} and {2} = {3})", condition3, param3, condition4, param4);
                        }
                    }
                }
                else if (wrongNum == 2 && opt.MatchTwoWrongNum)
                {
                    // Tries every pair of positions j < i as the two wrong characters. For each
                    // pair it ANDs the segments before j, between j and i, and after i, and ORs
                    // the pairs together. A 7-character plate gives 21 pairs.
                    int len = carNumber.Length;
                    for (int i = carNumber.Length; i >= 1; i--)
                    {
                        for (int j = 1; j < i; j++)
                        {
                            // tem is reset for each pair, so the IsNullOrEmpty checks decide
                            // whether the next segment needs a leading " and ".
                            string tem = string.Empty;
                            if (j - 1 > 0)
                            {
                                string condition4 = string.Format(" {0}({1},{2},{3})", func, column, 1, j - 1);
                                string param4 = string.Format(" {0}(@0,{1},{2})", func, 1, j - 1);

                                if (!string.IsNullOrEmpty(tem))
                                {
                                    tem += string.Format(" and ({0} = {1})", condition4, param4);
                                }
                                else
                                {
                                    tem = string.Format(" ({0} = {1})", condition4, param4);
                                }
                            }
                            // Segments of zero length are skipped. For example, with i = 2 and j =
                            // 1, only the segment after i (characters 3–7) is compared.
                            if (i - j - 1 > 0)
                            {
                                string condition5 = string.Format(" {0}({1},{2},{3})", func, column, j + 1, i - j - 1);
                                string param5 = string.Format(" {0}(@0,{1},{2})", func, j + 1, i - j - 1);
                                if (!string.IsNullOrEmpty(tem))
                                {
                                    tem += string.Format(" and ({0} = {1})", condition5, param5);
                                }
                                else
                                {
                                    tem = string.Format(" ({0} = {1})", condition5, param5);
                                }
                            }

                            if (len - i > 0)
                            {
                                string condition2 = string.Format(" {0}({1},{2},{3})", func, column, i + 1, len - i);
                                string param2 = string.Format(" {0}(@0,{1},{2})", func, i + 1, len - i);
                                if (!string.IsNullOrEmpty(tem))
                                {
                                    tem += string.Format(" and ({0} = {1})", condition2, param2);
                                }
                                else
                                {
                                    tem = string.Format("  ({0} = {1})", condition2, param2);
                                }
                            }

                            if (!string.IsNullOrEmpty(tem))
                            {
                                if (!string.IsNullOrEmpty(conditions))
                                {
                                    conditions += string.Format(" or ({0})", tem);
                                }
                                else
                                {
                                    conditions = string.Format(" ({0})", tem);
                                }
                            }
                        }
                    }
                }

                // Wraps the OR list so it ANDs with the rest of the query. If no branches were
                // built, the result is empty and the caller falls back to an exact match.
                if (!string.IsNullOrEmpty(conditions))
                {
                    where = string.Format(" and ({0})", conditions);
                }
            }
            return where;
        }

        /// <summary>
        /// 审核不通过的，重新编辑
        /// </summary>
        /// <param name="keyId"></param>
        /// <returns></returns>
        public bool DiscardCarPlan(string keyId)
        {
            // Puts a plan found by KeyId back to status 0 so it can be edited again. Returns true
            // when any row changed.
            string sql = $"update {CarPlanTable} set status = 0 where keyId = @0";

            return db.Execute(sql, keyId) > 0;
        }

        /// <summary>
        /// 复用计划单，或者在计划单过期前可以再次过磅的方式
        /// </summary>
        /// <param name="planId"></param>
        /// <returns></returns>
        public bool ReeableCarPlan(string planId)
        {
            // Reopens a plan by external id by setting status back to 0, so it can be matched and
            // weighed again.
            string sql = "update " + TableName + " set status = 0 where id = @0";

            return db.Execute(sql, planId) > 0;
        }

        /// <summary>
        /// 获取一条有效的计划单
        /// </summary>
        /// <param name="plate"></param>
        /// <returns></returns>
        public car_planEntity GetValidCarPlanByPlate(string plate)
        {
            // Takes today's plans for the plate that are not completed, not marked used (a null
            // is_used counts as 0) and have a pound_type. No ORDER BY is given, so any matching
            // row may come back.
            string sql = string.Format("where car_number =@0 and " +
                                    "status != 2 and {0}(is_used,0) !=1 and created_time >= '{1}'" +
                                    " and pound_type!='' and pound_type is not null",
                                    IsNull, DateTime.Today.ToString("yyyy-MM-dd HH:mm:ss"));
            return db.FirstOrDefault<car_planEntity>(sql, plate);
        }

        public car_planEntity GetPlanByKeyId(string keyId)
        {
            // Looks up by internal KeyId, while GetPlanById looks up by the external id.
            return Get(t => t.KeyId == keyId);
        }

        public car_planEntity GetPlanById(string Id)
        {
            return Get(t => t.id == Id);
        }

        public int UpdateByEntity(car_planEntity entity)
        {
            int row = 0;
            // A null entity is ignored and 0 is returned.
            if (entity != null)
            {
                row = db.Update(entity);
            }
            return row;
        }

        public int InsertByEntity(car_planEntity entity)
        {
            int row = 0;
            if (entity != null)
            {
                // When GetMaxId returns 0, the id is a 32-character GUID. Otherwise it is the
                // maximum plus one. For example, a maximum of 1005 gives the id "1006".
                int maxId = GetMaxId("id", Variable.TABLE_PREFIX + CarPlanTable);
                if (maxId == 0)
                {
                    entity.id = Guid.NewGuid().ToString("N");
                }
                else
                {
                    maxId = maxId + 1;
                    entity.id = maxId.ToString();
                }
                row = db.Insert(entity);
            }
            return row;
        }

        #region 解决车辆计划单ID主键的长度约束
        private void CreateTb()
        {
            try
            {
                // On databases other than SQL Server, sets the id column to a string of length 50
                // so that long external ids fit. Any failure is only printed to the console.
                if (dbSet.DbType == DatabaseType.SqlServer) return;

                ColumnInfo column = new ColumnInfo
                {
                    ColumnName = "id",
                    ColumnType = ColumnType.String,
                    Length = 50
                };
                db.AlterColumn(TableName, column);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// 获取需要上传的记录ID
        /// </summary>
        /// <param name="cnt">返回的数量限制</param>
        /// <returns></returns>
        public IEnumerable<string> GetKeyIdsForUpload(int cnt = 100)
        {
            // cnt is passed to both the TOP and LIMIT helpers to cap the rows. Only rows with
            // data_status '2' are listed.
            var sql = @"select " + TOP(cnt) + " KeyId from " + TableName + " where " + IsNull + "(data_status,'') ='2'" + LIMIT(cnt);
            return db.Query<string>(sql);
        }

        /// <summary>
        /// 对计划单上传进行跟踪时，更新对应的记录的上传状态
        /// </summary>
        /// <param name="keyId"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public int SetUploadStateByKeyId(string keyId, int state)
        {
            // Uses ?-prefixed named parameters through the Dapper helper, so the anonymous
            // object's property names id and state must match them.
            var sql = @"update " + TableName + " set upload_state=?state where keyId=?id";

            var param = new { id = keyId, state = state };

            LogHelper.Debug($"UpdateUploadState -> {sql}");

            return this.Dapper.ExecuteBySql(sql, param);
        }

        /// <summary>
        /// 更新上传状态和是否返厂
        /// </summary>
        /// <param name="id"></param>
        /// <param name="state"></param>
        /// <param name="QrCode"></param>
        /// <returns></returns>
        public int SetZcUploadState(string id, int state, string QrCode)
        {
            // QrCode is reused to hold the SQL fragment, so the original value is kept in
            // qrCodeValue to bind as @2. An empty QrCode leaves isBackWeigth unchanged.
            string qrCodeValue = QrCode;
            if (QrCode != string.Empty)
            {
                QrCode = ",isBackWeigth=@2";
            }
            // getdate() is SQL Server's current-time function.
            var sql = @"update " + TableName + " set state =@0,upload_time = getdate() " + QrCode + " where id=@1";
            return db.Execute(sql, state, id, qrCodeValue);
        }

        /// <summary>
        /// 重置状态为 2 的错误上传
        /// </summary>
        /// <returns></returns>
        public int ResetErrorZcUploadState()
        {
            int rowscount = 0;
            try
            {
                // Sets every row at state 2 back to state 1. A failure is logged and 0 is
                // returned.
                rowscount = db.Execute($"update car_plan set state=1 where state= 2");
            }
            catch (Exception ex)
            {

                LogHelper.Error($"重置ZC状态码失败:" + ex.Message);
            }

            return rowscount;
        }


        /// <summary>
        /// 获取需要上传EEDS的记录
        /// </summary>
        /// <param name="cnt"></param>
        /// <returns></returns>
        public List<car_planEntity> GetDataForEEDS(int cnt = 100)
        {
            // Fetches only the listed columns for rows whose data_status is 0 or null, at most cnt
            // rows.
            var sql = @"select " + TOP(cnt) + " KeyId,id,memo2,memo3,download_time,update_time,created_time,car_number,memo16 from " + TableName + " where " + IsNull + "(data_status,0) = 0 " + LIMIT(cnt);
            LogHelper.Customize($"EEDS sql: -> {sql}");
            return db.Fetch<car_planEntity>(sql);
        }

        /// <summary>
        /// 获取某车车牌号的计划单
        /// </summary>
        /// <param name="car_number"></param>
        /// <returns></returns>
        public car_planEntity GetLastCarPlan(string car_number)
        {
            int top = 1;
            // Returns at most one row for the plate with data_status 0, taking the highest keyId.
            var sql = @"select " + TOP(top) + " * from " + CarPlanTable + " where car_number = @0 and data_status =0" + LIMIT(top) + " order by keyId desc";
            return Get(sql, car_number);
        }

        public car_planEntity GetReceiptCarPlan(string car_number)
        {
            int top = 1;
            // Same as GetLastCarPlan, but also requires receipt_state 1 and logistics 1.
            var sql = @"select " + TOP(top) + " * from " + CarPlanTable + " where car_number = @0 and receipt_state =1 and logistics=1 and data_status =0" + LIMIT(top) + " order by keyId desc";
            return Get(sql, car_number);
        }

        /// <summary>
        /// 需要更新更新状态的数据
        /// </summary>
        /// <param name="cnt"></param>
        /// <returns></returns>
        public IEnumerable<string> GeIsUsedToUpload(int cnt = 100)
        {

            // Lists KeyIds where data_status is '2', is_used is 1 and state is still '0' or null.
            var sql = @"select " + TOP(cnt) + " KeyId from " + TableName + " where " + IsNull + "(data_status,'') ='2' and is_used =1 and " + IsNull + "(state,'0') = '0'" + LIMIT(cnt);
            return db.Query<string>(sql);
        }

        public car_planEntity GetCarPlanByRfid(string card, bool fullMatch = true)
        {
            // A blank card returns null without querying.
            if (string.IsNullOrWhiteSpace(card))
            {
                return null;
            }
            string sql = " where (rfid = @0)";
            // fullMatch, the default, accepts the card as either rfid or ICID. false matches rfid
            // only.
            if (fullMatch)
            {
                sql = " where (rfid = @0 or ICID = @0)";
            }
            if (opt.EnableAuditCarPlan)
            {
                sql += $" and {IsNull}(status,'')!='9' and {IsNull}(status,'')!='2'";
            }
            else
            {
                sql += $" and {IsNull}(memo18,'') !='1' and {IsNull}(status,'')!='9' and {IsNull}(status,'')!='2'";
            }
            // As in the plate match, sign-in and calling, when enabled, must already have
            // happened.
            if (opt.SignInWeighing)//进场签到功能
            {
                sql += $" and {IsNull}(state_sign_in,'') != ''";
            }
            if (opt.IsCalling)//叫号功能
            {
                sql += $" and {IsNull}(call_status,'') != ''";
            }
            switch (dbSet.DbType)
            {
                case DatabaseType.SqlServer:
                    var today = DateTime.Today.ToString("yyyy-MM-dd HH:mm:ss");
                    sql += $" and created_time >= '{today}' ";
                    break;

                case DatabaseType.MySql:
                    sql += " and DATE_FORMAT(created_time,'%Y-%m-%d') >= DATE_FORMAT(NOW(),'%Y-%m-%d') ";
                    break;

                case DatabaseType.PostgreSql:
                    sql += " and created_time>=current_date";
                    break;
            }
            sql += " order by created_time desc ";

            LogHelper.Trace("RfId采集,查询计划单的Sql:" + sql);
            // Returns the newest matching plan created today, or null.
            return db.FirstOrDefault<car_planEntity>(sql, card);
        }
    }
}
