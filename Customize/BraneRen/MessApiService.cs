/*
 * Exposes two MES endpoints over the weighing data. MesOrder takes a JSON purchase order and
 * splits it into one MesOrderEntity per document line, keyed by document number plus line number.
 * Each row is inserted or updated unless that line has already been weighed. GetMesWeightList
 * filters status-1 weight_information rows by document, line, material and barcode columns and
 * folds the matches into one MesWeightDto. Both methods catch every exception and answer with a
 * 500-coded response object instead of throwing.
 */
using Weighing;
using Weighing.BLL;
using Weighing.Comm;
using Weighing.Entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Customize.BraneRen
{
    [WebApi("MesWeight")]
    public class MessApiService
    {
        private weight_informationBLL CurBLL => weight_informationBLL.Instance;

        private MesOrderBLL LMESBLL => MesOrderBLL.Instance;

        [TextApi("MesOrder")]
        public OrderResponse? MesOrder(string strJson)
        {
            // Starts as an error response that carries the raw request, so each early exit below
            // (no lines, no document number) reports Code 500 with only its message replaced.
            OrderResponse? response = OrderResponse.Error("服务器异常：", strJson);
            response.data = strJson; // 如果成功会覆盖data字段的
            int SaveCount = 0;
            List<string> errorInfo = new List<string>();
            try
            {
                LogHelper.Customize("物料订单：" + strJson);
                MesOrderDto? lMesOrderDto = strJson.DeserializeObject<MesOrderDto?>();
                var docLines = lMesOrderDto?.list;
                // A null DTO, a null list and an empty list all end at the 没有订单数据 message; JSON
                // that fails to parse is handled by the catch instead.
                if (docLines != null && docLines.Count() > 0)
                {
                    response.data = lMesOrderDto;
                    if (!string.IsNullOrEmpty(lMesOrderDto.docNumber))
                    {
                        foreach (MesDocLine? line in docLines)
                        {
                            // The row id is the plain concatenation of document number and line
                            // number, e.g. docNumber "PO1" and line "10" give "PO110". The same
                            // key is used for the lookup and for Update.
                            var key = lMesOrderDto.docNumber + line.docLineNumber;

                            bool isInsert = false;
                            bool isSave = true;

                            var now = DateTime.Now;
                            MesOrderEntity? curModel = LMESBLL.Get(o => o.id == key);
                            if (curModel == null)
                            {
                                isInsert = true;
                                curModel = new MesOrderEntity();
                                curModel.created_time = now;
                            }
                            else
                            {
                                isInsert = false;
                                // A positive data_status marks a line that has already been
                                // weighed. Such a row is left untouched and only reported in
                                // errorInfo, so resending the order cannot overwrite it.
                                if (curModel.data_status > 0)
                                {
                                    isSave = false;
                                    errorInfo.Add("忽略采购单：" + lMesOrderDto.docNumber + "=" + line.docLineNumber + "，已上过磅！");
                                    LogHelper.Customize("忽略采购单：" + key + "，已上过磅！");
                                }
                            }
                            if (isSave)
                            {
                                curModel.id = key;

                                curModel.updated_time = now;

                                // Header fields are copied first and line fields second, both onto
                                // the same entity, so the stored row combines order-level and
                                // line-level values.
                                ReflectionHelper.CopyProperties<MesOrderDto, MesOrderEntity>(lMesOrderDto, curModel, true);
                                ReflectionHelper.CopyProperties<MesDocLine, MesOrderEntity>(line, curModel, true);
                                if (isInsert)
                                {
                                    // SaveCount accumulates the affected-row counts across all
                                    // lines, not per line.
                                    SaveCount += LMESBLL.Dapper.Insert(curModel);
                                }
                                else
                                {
                                    SaveCount += LMESBLL.Dapper.Update(curModel, key);
                                }
                                // The success response is rebuilt after each saved line from the
                                // running total. For example, with three lines where two save and
                                // one is skipped, the message reads 接收采购单2/3个物料. Once any line has
                                // saved, later zero counts no longer append the failure text.
                                if (SaveCount > 0)
                                {
                                    response = OrderResponse.Success("接收采购单" + SaveCount + "/" + docLines?.Count() + "个物料", lMesOrderDto);
                                }
                                else
                                {
                                    response.message += "保存物料订单数据数据失败！";
                                }
                            }
                        }
                    }
                    else
                    {
                        response.message = "没有采购单号！";
                    }
                }
                else
                {
                    response.message = "没有订单数据！";
                }
                // Skipped lines are reported after the main message: that message is put first and
                // all entries are joined with CRLF. Code stays whatever the last assignment set,
                // so it remains 500 if every line was skipped.
                if (errorInfo.hasData())
                {
                    errorInfo.Insert(0, response.message);
                    response.message = string.Join("\r\n", errorInfo);
                }
            }
            catch (Exception ex)
            {
                response = OrderResponse.Error("服务器内部异常" + ex.Message, strJson);
                LogHelper.Error("保存采购单异常：" + ex.Message);
            }

            // The response is logged as JSON before returning on every path, including the
            // exception path.
            LogHelper.Customize("物料订单响应：" + response?.SerializeObject(false, "", false));
            return response;
        }

        /// <summary>
        /// Published as a POST API through the HslCommunication attribute. All six arguments arrive
        /// as strings; stationId is required but takes no part in the filter.
        /// </summary>
        [HslCommunication.Reflection.HslMqttApi(HttpMethod = "POST")]
        public WeightResponse? GetMesWeightList(string stationId, string type, string docNumber, string docLineNumber, string materialCode, string barcodeNumber)
        {
            WeightResponse? response = WeightResponse.Error("服务器异常：");

            try
            {
                var reqlog = new
                {
                    stationId,
                    type,
                    docNumber,
                    docLineNumber,
                    materialCode,
                    barcodeNumber,
                };
                LogHelper.Customize("称重数据：" + reqlog?.SerializeObject(false, "", false));

                ///传的工位ID、单据类型、bartype（条码业务类型）由接口调用方
                if (!string.IsNullOrEmpty(stationId) && !string.IsNullOrEmpty(docNumber))
                {
                    // Parameters are numbered by their position in args, so each optional filter
                    // takes the next index. With docLineNumber and barcodeNumber given, the clause
                    // is " and memo11 = @0 and memo12 = @1 and memo14 = @2". docNumber is matched
                    // untrimmed, while the optional values are trimmed.
                    List<object> args = new List<object> { docNumber };
                    string where = " and memo11 = @0";
                    if (!string.IsNullOrEmpty(docLineNumber))
                    {
                        docLineNumber = docLineNumber.Trim();
                        where = where + " and memo12 = @" + args.Count;
                        args.Add(docLineNumber);
                    }

                    if (!string.IsNullOrEmpty(materialCode))
                    {
                        materialCode = materialCode.Trim();
                        where = where + " and memo13 = @" + args.Count;
                        args.Add(materialCode);
                    }

                    if (!string.IsNullOrEmpty(barcodeNumber))
                    {
                        barcodeNumber = barcodeNumber.Trim();
                        where = where + " and memo14 = @" + args.Count;
                        args.Add(barcodeNumber);
                    }

                    string sql = " select * from [dbo].[weight_information] where status = 1 " + where + " order by car_number";
                    // The same filter runs twice: once as a DataTable, which is read only for
                    // net_weight below, and once as entities, which supply every other field.
                    var dataTable = CurBLL.GetDataTable(sql, args.ToArray());

                    string sqlList = " select * from [dbo].[weight_information] where status = 1 " + where + " order by car_number";
                    List<weight_informationEntity>? models = CurBLL.GetList(sqlList, args.ToArray());

                    // Picks the row with the lowest car_number, and its fields fill the DTO.
                    var model = models.OrderBy(o => o.car_number).FirstOrDefault();


                    MesWeightDto? weightInfo = new MesWeightDto();
                    // Builds a comma-joined plate list from all matches. Starting from null,
                    // plates A and B become ",A,B", and the next step cuts the leading comma to
                    // give "A,B".
                    foreach (var tempModel in models)
                    {
                        weightInfo.car_number = weightInfo.car_number + "," + tempModel.car_number;
                    }
                    if (!string.IsNullOrEmpty(weightInfo.car_number))
                    {
                        weightInfo.car_number = weightInfo.car_number.Substring(1);
                    }
                    if (model != null)
                    {
                        weightInfo.weighing_time = model.weighing_time;
                        // This value comes from row 0 of the separate DataTable query, which is
                        // sorted by car_number like the list that supplied the other fields.
                        weightInfo.net_weight = dataTable.Rows[0]["net_weight"] /*净重*/.ToDecimal();
                        weightInfo.first_weighing_time = model.first_weighing_time;
                        weightInfo.second_weighing_time = model.second_weighing_time;
                        weightInfo.docNumber = model.memo11;
                        // stationId in the reply comes from the record's memo10, not from the
                        // request, while type is echoed from the request.
                        weightInfo.stationId = model.memo10;
                        weightInfo.type = type;
                        weightInfo.unit1 = model.unit1;
                        weightInfo.update_user = model.update_user;
                        weightInfo.update_time = model.update_time;
                        weightInfo.remarks = model.remarks;

                        weightInfo.docLineNumber = model.memo12;
                        weightInfo.materialCode = model.memo13;
                        weightInfo.barcodeNumber = model.memo14;
                    }


                    // weightInfo is always created above, so whether a matching row was found
                    // alone decides success or 不存在称重数据.
                    if (model != null && weightInfo != null)
                    {
                        response = WeightResponse.Success("成功", weightInfo);
                    }
                    else
                    {
                        response = WeightResponse.Error("不存在称重数据");
                    }
                }
                else
                {
                    stationId = stationId?.Trim();
                    docNumber = docNumber?.Trim();
                    type = type?.Trim();
                    response = WeightResponse.Error("请求参数错误");
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("获取物料称重数据异常：" + ex.Message);
                response = WeightResponse.Error("服务器内部异常" + ex.Message);

            }

            return response;
        }
    }
}
