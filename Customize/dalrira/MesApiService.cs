/*
 * Receives MES order notices as JSON and stores each line as an order record, and answers MES
 * queries for finished weighing records. MesOrder deserializes the notice and builds an id for
 * each line from the document number plus the line number. It inserts lines that are new, updates
 * those whose stored status is 0 or below, and merges notices for skipped lines into the response
 * message. The two query methods build parameterized SQL over the weight table's memo11–memo14
 * columns and map the matches into MesWeightDto. The static QueryCompletedOnly and OrderLifespan
 * settings are shared by every call, and MesOrderBLL supplies order-table lookups, status updates
 * and filtered searches.
 */
using Customize.dalrira;
using HslCommunication.Reflection;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.ServiceModel;
using Weighing;
using Weighing.BLL;
using Weighing.Comm;
using Weighing.Entity;

namespace Customize.dalrira
{
    [WebApi("MesWeight")]
    public class MesApiService
    {
        /// <summary>
        /// The constructor is private, so callers go through the shared Instance below.
        /// </summary>
        private MesApiService() { }

        /// <summary>
        /// Single shared service object; every API call runs against this one instance and the
        /// static settings.
        /// </summary>
        public static readonly MesApiService Instance = new MesApiService();

        /// <summary>
        /// Weighing-record data access; the query methods read station, document number, line
        /// number, material code and barcode from its memo10 to memo14 columns.
        /// </summary>
        private weight_informationBLL BLL => weight_informationBLL.Instance;
        /// <summary>
        /// Order-table data access, used to look up, insert and update MES order lines.
        /// </summary>
        private MesOrderBLL OrderBLL => MesOrderBLL.Instance;

        /// <summary>
        /// 只有状态4的计量结束的才返回给MES系统
        /// </summary>
        public static bool QueryCompletedOnly { get; set; }
        /// <summary>
        /// 单据有效期.不传则返回所有未过有效期的订单,单位：小时
        /// </summary>
        public static int OrderLifespan { get; set; } = 24;


        #region 接口

        #region 创建订单
        /// <summary>
        /// 创建磅单
        /// </summary>
        /// <param name="strJson">系统需要传入磅单通知单需要包含的信息</param>
        /// <returns></returns>
        [TextApi]
        public OrderResponse MesOrder(string strJson)
        {
            // Starts as an error that echoes the raw JSON, so if no line is written the caller
            // gets success false and a message that still begins with 未初始化.
            OrderResponse res = OrderResponse.Error("未初始化", strJson);
            res.data = strJson;
            // Running sum of every Insert and Update result across all lines; the success message
            // reports this cumulative value, not a per-line one.
            int total = 0;
            // Collects one notice for each line skipped because its stored status is above 0; they
            // are merged into the final message at the end.
            List<string> hintMsgList = new List<string>();

            try
            {
                LogHelper.Customize("插入订单 => " + strJson);
                // If ToObject returns null, the null-conditional also makes the line list null, so
                // the empty-lines branch answers.
                MesOrderDto mesOrderDto = Json.ToObject<MesOrderDto>(strJson);
                IEnumerable<MesDocLine> MesDocLineList = mesOrderDto?.list;
                if(MesDocLineList != null && MesDocLineList.Count() > 0)
                {
                    // Once lines exist, the response data switches from the raw string to the
                    // parsed document.
                    res.data = mesOrderDto;
                    if (!string.IsNullOrEmpty(mesOrderDto.docNumber))
                    {
                        foreach (MesDocLine line in MesDocLineList)
                        {
                            // 传入单号+行号是ID，已有状态的单则拒绝修改
                            string id = mesOrderDto.docNumber + line.docLineNumber;
                            bool isNew = false;
                            bool allow = true;
                            // One timestamp per line, so the created, updated and expiry times of
                            // a new record agree.
                            DateTime timeNow = DateTime.Now;

                            // Looks up an existing record by the composite id; for example,
                            // document "D01" with line "2" gives the id "D012".
                            var model = OrderBLL.Get(m=>m.id == id);
                            // 创建
                            if (model == null)
                            {
                                isNew = true;
                                model = new MesOrderEntity();
                                // Expiry is set only at creation, OrderLifespan hours after now
                                // (24 hours by default). Later updates keep the original expiry
                                // and created time.
                                model.expired_time = timeNow.AddHours(OrderLifespan);
                                model.created_time = timeNow;
                            }
                            // 修改，拒绝状态大于0的
                            else
                            {
                                isNew = false;
                                // Any status above 0 blocks the change; records at 0 or below are
                                // overwritten with the incoming values.
                                if (model.data_status > 0)
                                {
                                    allow = false;
                                    hintMsgList.Add("已跳过单号 " + mesOrderDto.docNumber + " 行号 " + line.docLineNumber + " 的修改");
                                    LogHelper.Customize("已跳过单号 " + id + " 的修改");
                                }
                            }

                            if (allow)
                            {
                                // 单据信息
                                model.id = id;
                                // The header fields are copied onto every line record, so each row
                                // repeats the document's car, parties, batch, type and station.
                                model.updated_time = timeNow;
                                model.batchNo = mesOrderDto.batchNo;
                                model.carNumber = mesOrderDto.carNumber;
                                model.consignee = mesOrderDto.consignee;
                                model.consigner = mesOrderDto.consigner;
                                model.docNumber = mesOrderDto.docNumber;
                                model.spctype = mesOrderDto.spcType;
                                model.stationid = mesOrderDto.stationid;
                                model.type = mesOrderDto.type;
                                //行信息
                                model.barcodeNumber = line.barcodeNumber;
                                model.docLineNumber = line.docLineNumber;
                                model.materialCode = line.materialCode;
                                model.materialName = line.materialName;
                                model.memo1 = line.memo1;
                                model.uom = line.uom;
                                // 写入
                                if (isNew)
                                {
                                    // New ids are inserted; existing ones are updated by the same
                                    // id below. Either way the returned value is added to total.
                                    total += OrderBLL.Dapper.Insert(model);
                                }
                                else
                                {
                                    total += OrderBLL.Dapper.Update(model, id);
                                }
                                // Checked after each written line against the cumulative total.
                                // Once any line is written the response is a success whose count
                                // grows line by line; three lines all written end with
                                // 已创建记录3条，共有3条行记录，成功3条.
                                if (total > 0)
                                {
                                    res = OrderResponse.Success($"已创建记录{total}条，共有{MesDocLineList?.Count()}条行记录，成功{total}条", mesOrderDto);
                                }
                                else
                                {
                                    // Appended to the current message, so repeated failures while
                                    // total stays 0 repeat this text.
                                    res.message += "写入失败";
                                }
                            }
                        }
                    }
                    else
                    {
                        res.message = "传入单号不能为空";
                    }
                }
                else
                {
                    res.message = "传入行记录不能为空";
                }
                
                // The main message goes first and the skip notices follow, all joined by commas.
                // If every line was skipped, the main message is still the initial 未初始化.
                if (Ext.NotEmpty(hintMsgList))
                {
                    hintMsgList.Insert(0, res.message);
                    res.message = string.Join(",", hintMsgList);
                }
            }
            catch (Exception ex)
            {
                // Only the message is replaced, so success stays true if some lines were already
                // written before the exception.
                res.message = "发生异常：" + ex.Message;
                LogHelper.Error("发生异常 => " + ex.Message);
            }
            // The response is logged with dates formatted as yyyy-MM-dd HH:mm:ss just before it is
            // returned.
            LogHelper.Customize("订单插入完成返回数据 => " + res?.ToJson("yyyy-MM-dd HH:mm:ss"));
            return res;
        }
        #endregion

        #region 查询称重记录
        /// <summary>
        /// 查询称重记录
        /// </summary>
        /// <param name="stationId"></param>
        /// <param name="type"></param>
        /// <param name="docNumber"></param>
        /// <returns></returns>
        [HslMqttApi(HttpMethod = "POST")]
        public WeightResponse GetMesWeightListV1(string stationId, string type, string docNumber, string docLineNumber, string materialCode, string barcodeNumber)
        {
            WeightResponse res = WeightResponse.Error("未初始化");
            try
            {
                // Anonymous object built only so the incoming arguments can be logged as JSON.
                var param = new { stationId, type, docNumber, docLineNumber, materialCode, barcodeNumber };
                LogHelper.Customize("查询称重记录 => " + param?.ToJson("yyyy-MM-dd HH:mm:ss"));
                // Both station and document number are required; if either is missing, an error
                // returns before any query runs.
                if (string.IsNullOrEmpty(stationId) || string.IsNullOrEmpty(docNumber))
                {
                    stationId = stationId?.Trim();
                    docNumber = docNumber?.Trim();
                    type = type?.Trim();
                    res = WeightResponse.Error("传入派车单或站点不能为空");
                    return res;
                }
                // 查询过磅单数据（参数化查询）
                var parameters = new Dictionary<string, object>();
                // Document number is always a condition. Line number, material code and barcode
                // each add an AND clause only when given, and are bound as parameters named after
                // their columns.
                string whereSql = " memo11 = @memo11 ";
                parameters["memo11"] = docNumber;
                if (!string.IsNullOrEmpty(docLineNumber))
                {
                    docLineNumber = docLineNumber.Trim();
                    parameters["memo12"] = docLineNumber;
                    whereSql += " and memo12 = @memo12 ";
                }
                if (!string.IsNullOrEmpty(materialCode))
                {
                    materialCode = materialCode.Trim();
                    parameters["memo13"] = materialCode;
                    whereSql += " and memo13 = @memo13 ";
                }
                if (!string.IsNullOrEmpty(barcodeNumber))
                {
                    barcodeNumber = barcodeNumber.Trim();
                    parameters["memo14"] = barcodeNumber;
                    whereSql += " and memo14 = @memo14 ";
                }
                // Only records with data_status 3 are read here, whatever QueryCompletedOnly says.
                // The table name comes from the BLL, while the values stay parameters.
                string sql2 = $"select * from {BLL.TableName} where {whereSql} and data_status = 3";
                var list = BLL.Dapper.Query2<weight_informationEntity>(sql2, parameters);
                // 按id排序取第一条
                var info = list.OrderBy(m => m.id).FirstOrDefault();
                {
                    // One DTO sums up all matches. Car numbers and net weight cover every record,
                    // while times, identifiers and remarks come from the lowest-id record.
                    MesWeightDto weightDto = new MesWeightDto();
                    // 聚合车牌
                    foreach (var item in list)
                    {
                        // Each plate gets a leading space: plates A1 and B2 build " A1 B2", and
                        // the Substring(1) below drops the first space to give "A1 B2".
                        weightDto.car_number += " " + item.car_number;
                    }
                    if (!string.IsNullOrEmpty(weightDto.car_number))
                    {
                        weightDto.car_number = weightDto.car_number.Substring(1);
                    }
                    // With no match, info is null and the not-found error is returned.
                    if (info != null)
                    {
                        weightDto.weighing_time = info.weighing_time.ToDateTimeOrNull();
                        // Net weight is summed over all matches after ToDecimal; for example, 1200
                        // and 800 give 2000.
                        weightDto.net_weight = list.Sum(m => m.net_weight.ToDecimal());
                        weightDto.first_weighing_time = info.first_weighing_time.ToDateTimeOrNull();
                        weightDto.second_weighing_time = info.second_weighing_time.ToDateTimeOrNull();
                        weightDto.docNumber = info.memo11;
                        // Station is read from the record's memo10, not from the request argument.
                        weightDto.stationId = info.memo10;
                        // Type is echoed from the request argument, not read from the record.
                        weightDto.type = type;

                        weightDto.unit1 = info.unit1;
                        weightDto.update_user = info.update_user;
                        weightDto.update_time = info.update_time.ToDateTime();
                        weightDto.remarks = info.remarks;

                        weightDto.docLineNumber = info.memo12;
                        weightDto.materialCode = info.memo13;
                        weightDto.barcodeNumber = info.memo14;
                        if (weightDto != null)
                        {
                            res = WeightResponse.Success("查询数据成功", weightDto);
                        }
                        else
                        {
                            res = WeightResponse.Error("未查询到已完成称重的数据");
                        }
                    }
                    else
                    {
                        res = WeightResponse.Error("未查询到已完成称重的数据");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("查询称重记录异常 => " + ex.Message);
                res = WeightResponse.Error("发生异常：" + ex.Message);
            }
            return res;
        }



        [TextApi]
        public WeightResponse GetMesWeightList(string reqJson)
        {
            WeightResponse res = WeightResponse.Error("未初始化");
            try
            {
                // The JSON body carries the same six fields as GetMesWeightListV1's arguments, and
                // each one is trimmed before use.
                WeightQueryParam param = Json.ToObject<WeightQueryParam>(reqJson);
                string stationId = param.stationId?.Trim();
                string type = param.type?.Trim();
                string docNumber = param.docNumber?.Trim();
                string docLineNumber = param.docLineNumber?.Trim();
                string materialCode = param.materialCode?.Trim();
                string barcodeNumber = param.barcodeNumber?.Trim();
                LogHelper.Customize("查询称重记录 => " + param?.ToJson("yyyy-MM-dd HH:mm:ss"));
                // Same required check as GetMesWeightListV1: station and document number must both
                // be present.
                if (string.IsNullOrEmpty(stationId) || string.IsNullOrEmpty(docNumber))
                {
                    stationId = stationId?.Trim();
                    docNumber = docNumber?.Trim();
                    type = type?.Trim();
                    res = WeightResponse.Error("传入派车单或站点不能为空");
                    return res;
                }
                // 构建SQL条件和参数（使用Dapper参数化查询防注入）
                var parameters = new Dictionary<string, object>();
                // 查询过磅单数据
                if (!string.IsNullOrEmpty(docNumber))
                {
                    // Document number is known to be non-empty here, so memo11 is always the first
                    // condition and the joined clause is never empty.
                    parameters["memo11"] = docNumber;
                }
                if (!string.IsNullOrEmpty(docLineNumber))
                {
                    parameters["memo12"] = docLineNumber;
                }
                if (!string.IsNullOrEmpty(materialCode))
                {
                    parameters["memo13"] = materialCode;
                }
                if (!string.IsNullOrEmpty(barcodeNumber))
                {
                    parameters["memo14"] = barcodeNumber;
                }
                // Each key becomes a column = @key pair, joined by and. For example, a document
                // number plus a barcode yields "memo11 = @memo11 and memo14 = @memo14".
                string paramsArr = string.Join(" and ", parameters.Keys.Select(m => m + " = @" + m));
                // QueryCompletedOnly widens the filter to statuses 3 and 4, so the single-match
                // check below can tell those two apart.
                string statusSql = QueryCompletedOnly ? "data_status in (3, 4)" : "data_status = 3";
                string sql2 = $"select * from {BLL.TableName} where {paramsArr} and {statusSql}";
                var list = BLL.Dapper.Query2<weight_informationEntity>(sql2, parameters);

                if(list != null && list.Count() > 0)
                {
                    // Exactly one match is the only way to get a success; several matches return
                    // an error that carries all of them.
                    if (list.Count() == 1)
                    {
                        var info = list.FirstOrDefault();
                        var weightDto = info.ToMesWeight();
                        // With this flag set, a single match that is not at status 4 takes the
                        // error path, still carrying the record.
                        if (QueryCompletedOnly)
                        {
                            if (info.data_status != "4")
                            {
                                res = WeightResponse.Error("未查询到已完成称重的数据",weightDto);
                                return res;
                            }
                        }
                        res = WeightResponse.Success("查询数据成功", weightDto);
                    }
                    else
                    {
                        // Several matches are ordered by id and each is mapped, with the count in
                        // the message; two matches give 检索到2笔有效数据.
                        res = WeightResponse.Error($"检索到{list.Count()}笔有效数据", list.OrderBy(m=>m.id).Select(m=>m.ToMesWeight()));
                    }
                }
                else
                {
                    // A null or empty result returns this error with empty-string data.
                    res = WeightResponse.Error("未查询到有效数据");
                    return res;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("查询称重记录异常 => " + ex.Message);
                res = WeightResponse.Error("发生异常：" + ex.Message);
            }
            return res;
        }


        /// <summary>
        /// Request body for GetMesWeightList, deserialized from the JSON text.
        /// </summary>
        public class WeightQueryParam
        {
            public string stationId { get; set; }
            public string type { get; set; }
            public string docNumber { get; set; }
            public string docLineNumber { get; set; }
            public string materialCode { get; set; }
            public string barcodeNumber { get; set; }
        }
        #endregion

        #endregion



    }

    #region 订单通知
    /// <summary>
    /// One order line; each line becomes its own order record, keyed by document number plus line
    /// number.
    /// </summary>
    public class MesDocLine
    {
        public string docLineNumber { get; set; }
        public string materialCode { get; set; }
        public string materialName { get; set; }

        public string barcodeNumber { get; set; }
        public string uom { get; set; }
        public string memo1 { get; set; }
    }

    /// <summary>
    /// Order notice header with its lines; MesOrder copies the header fields onto every line
    /// record.
    /// </summary>
    public class MesOrderDto
    {
        public string stationid { get; set; }
        public string type { get; set; }
        public string spcType { get; set; }
        public string carNumber { get; set; }
        public string docNumber { get; set; }
        public string consignee { get; set; }
        public string consigner { get; set; }
        public string batchNo { get; set; }
        public IEnumerable<MesDocLine> list { get; set; }
    }
    #endregion

    #region BLL
    /// <summary>
    /// Data access for the order table, built on DataDB. MesApiService uses the shared Instance,
    /// even though the constructor is public.
    /// </summary>
    public class MesOrderBLL :
        DataDB<MesOrderEntity>
    {
        #region 构造函数
        public MesOrderBLL() {  }
        #endregion

        #region 属性
        public static readonly MesOrderBLL Instance = new MesOrderBLL();
        #endregion



        public MesOrderEntity GetOrderById(string id)
        {
            return Get(m => m.id == id);
        }

        public IEnumerable<MesOrderEntity> GetOrdersByDocNum(string docNum)
        {
            return GetList(m => m.docNumber == docNum);
        }

        public IEnumerable<MesOrderEntity> GetValidOrdersByCar(string car)
        {
            DateTime now = DateTime.Now;
            IEnumerable<MesOrderEntity> models = null;
            if (!string.IsNullOrWhiteSpace(car))
            {
                // 车牌精确匹配
                car = $"{car}";
                string sql = "carNumber = @0 and expired_time >= @1";
                models = GetList(sql, car, now);
            }
            return models;
        }

        /// <summary>
        /// 通过表头更改订单状态
        /// </summary>
        /// <param name="id"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public int UpdateLineStatusById(string id, int status)
        {
            int total = 0;
            try
            {
                if (!string.IsNullOrWhiteSpace(id))
                {
                    // Sets the status of one record by id. It returns 0 for a blank id, or after
                    // logging when the update throws.
                    string sql = $"update {TableName} set data_status = @status where id = @id ";
                    var param = new { id, status };
                    total = db.ExecuteBySql(sql, param);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error($"CargoBLL.UpdateLineStatus => {id}:{ex.Message}");
            }
            return total;
        }

        /// <summary>
        /// 通过表头更改订单状态  通过单据的ID更改数据为整单更改
        /// </summary>
        /// <param name="docNum"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public int UpdateLineStatusByDocNum(string docNum, int status)
        {
            int total = 0;
            try
            {
                if (!string.IsNullOrWhiteSpace(docNum))
                {
                    // Updates the whole document at once. The values bind from the entity's
                    // docNumber and data_status properties, matching the @docNumber and
                    // @data_status names in the SQL.
                    string sql = $"update {TableName} set data_status = @data_status where memo11 = @docNumber ";
                    MesOrderEntity entity = new MesOrderEntity()
                    {
                        docNumber = docNum,
                        data_status = status
                    };
                    total = db.ExecuteBySql(sql, entity);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error($"CargoBLL.UpdateLineStatus => {docNum}:{ex.Message}");
            }
            return total;
        }

        /// <summary>
        /// 查询磅单信息
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public IEnumerable<MesOrderEntity> SearchOrder(MesOrderQueryParam param)
        {
            // The collected conditions are ANDed together; the two fixed ones below mean the WHERE
            // clause is never empty.
            List<string> sqls = new List<string>();
            IEnumerable<MesOrderEntity> models = null;
            if (param != null)
            {
                // 固定条件
                sqls.Add("deleted = false");// 过滤已删除
                sqls.Add("updated_time is not null");// 扩容字段非空
                // Overwrites the caller's expired_time with now, which is the reference point for
                // the expiry switch below.
                param.expired_time = DateTime.Now;  // 查当前时间 

                // Compares expired_time with now: 1 keeps expired orders, 2 keeps valid ones.
                // 0 or any other value adds no condition.
                switch (param.ExpiredStatus)
                {
                    case 1:
                        sqls.Add("expired_time <= @expired_time");
                        break;
                    case 2:
                        sqls.Add("expired_time > @expired_time");
                        break;
                }
                // A negative data_status skips the status filter; 0 or above filters on that exact
                // status.
                if (param.data_status >= 0)
                {
                    sqls.Add($"{IsNull} data_status = @data_status");
                }
                if(!string.IsNullOrWhiteSpace(param.carNumber))
                {
                    param.carNumber = $"{param.carNumber}";
                    sqls.Add("car_number = @carNumber");
                }
                if (!string.IsNullOrWhiteSpace(param.docNumber))
                {
                    param.docNumber = $"{param.docNumber}";
                    sqls.Add("docNumber = @docNumber");
                }
                if (!string.IsNullOrWhiteSpace(param.consigner))
                {
                    param.consigner = $"{param.consigner}";
                    sqls.Add("consigner = @consigner");
                }
                if (!string.IsNullOrWhiteSpace(param.consignee))
                {
                    param.consignee = $"{param.consignee}";
                    sqls.Add("consignee = @consignee");
                }
                if (!string.IsNullOrWhiteSpace(param.materialName))
                {
                    param.materialName = $"{param.materialName}";
                    sqls.Add("materialName = @materialName");
                }
                // 查询条件组成完整SQL
                string paramsArr = string.Join(" and ", sqls);
                // Newest updates come first, with ties broken by newest creation.
                string sql = $"select * from {TableName} where {paramsArr} " +
                    $"order by updated_time desc , created_time desc ";
                // The parameters bind from the properties of param itself, including the
                // expired_time set above.
                models = db.Query2<MesOrderEntity>(sql, param);
            }
            return models;
        }

        /// <summary>
        /// 更改订单禁用属性Y/N  0/1
        /// </summary>
        /// <param name="id"></param>
        /// <param name="isUsed"></param>
        public int SetUsedStatus(string id, bool isUsed)
        {
            int total = 0;
            if (!string.IsNullOrWhiteSpace(id))
            {
                // isUsed true writes deleted = 1 and false writes 0. Unlike the status updates,
                // exceptions are not caught here.
                int org = isUsed ? 1 : 0;
                string sql = $"update {TableName} set deleted = @org where id {IsNull} = @id ";
                var param = new { id, org };
                total = db.ExecuteBySql(sql, param);
            }
            return total;
        }
    }
    #endregion
}
