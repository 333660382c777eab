/*
 * Connects the weighing program to a remote appointment service: each timer tick expires old
 * appointments, pulls one open order and stores it as a local preset row (or deletes it), confirms
 * it, and uploads pending weighing records. When a plate is recognised or a weighing starts, the
 * first matching same-day, not-yet-weighed preset for that plate is copied into the form, and the
 * order type picks the pound type. After a save or edit, the preset row is stamped with the
 * weighing serial number and its status. Every request carries headers signed by GetRequestHeader
 * over the exact body string that is posted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Weighing;
using Weighing.BLL;
using Weighing.Entity;

namespace Customize.德高;

[CustomizeKeyAttribute("F5084CF3-AFD1-4551-AE03-0670A231500D", "德高预约送货系统")]
public class IxriLix : Customizer
{
    [Option("DGApiDomain")]
    public string ApiDomain { get; set; } = "https://deyo1.5cyl.com";

    [Option("DGApiOrderInformation")]
    public string ApiGetOpenOrder { get; set; } = "https://jc.dwg-cc.com/hangzhou/api/un/order/queryOpenOrderWeigthList";

    [Option("DGApiConfrimOrder")]
    public string ApiConfrimOrder { get; set; } = "https://jc.dwg-cc.com/hangzhou/api/un/order/confirmOrder";

    [Option("DGApiWeight")]
    public string ApiSaveData { get; set; } = "https://jc.dwg-cc.com/hangzhou/api/un/weigthRecord/submit";

    [Option("DGWarehouseCode")]
    public string WarehouseCode { get; set; }

    [Option("DGAppId")]
    public string AppId { get; set; }

    [Option("FacilityId")]
    public string FacilityId { get; set; }

    [Option("DGAppSecret")]
    public string AppSecret { get; set; }

    [Option("DGDeviceNum")]
    public string DeviceNum { get; set; }

    /// <summary>
    /// When true and the main window is auto-weighing, a plate with no matching preset cancels the
    /// process and gives that message as notice and voice.
    /// </summary>
    [Option("OrderRequiredInAutoWeigh")]
    public bool OrderRequiredInAutoWeigh { get; set; }

    /// <summary>
    /// Hours after which an unentered appointment expires; UpdateOrderExpireTime subtracts another
    /// 2 hours, so 24 expires rows scheduled more than 26 hours ago.
    /// </summary>
    [Option("OrderExpires")]
    public int OrderExpires { get; set; } = 24;


    /// <summary>
    /// One button whose click opens the main window's preset table with a fixed filter text.
    /// </summary>
    public override IEnumerable<Button> Buttons
    {
        get
        {
            List<Button> list = new List<Button>();
            Button button = new Button
            {
                Text = "订单"
            };
            button.Click += IsKouShui;
            list.Add(button);
            return list;
        }
    }

    /// <summary>
    /// Local preset rows (table ys_Field_15 in the SQL below): Field1 holds the order id, Field3
    /// the reservation number, Field5 the plate, Field8 the order type, Field14 the scheduled time,
    /// Field16 the status and Field17 the linked weighing serial number.
    /// </summary>
    private readonly PresetInfo<PresetInfo15Entity> presetInfos = new PresetInfo<PresetInfo15Entity>();

    /// <summary>
    /// Throttles UpdateOrderExpireTime to at most one run a minute; it starts at DateTime.MinValue,
    /// so the first call always runs.
    /// </summary>
    private DateTime lastExpireTime;

    public static IxriLix Instance = new IxriLix();

    private IxriLix()
    {
        // Expires stale appointments as soon as the single instance is created.
        UpdateOrderExpireTime();
    }

    private weight_informationBLL bll => weight_informationBLL.Instance;

    private MultiLanguage ml => MultiLanguage.Instance;


    public override CustomizePlateResponse BeforeTheProcess(PlateInfo p)
    {
        CustomizePlateResponse customizePlateResponse = new CustomizePlateResponse();
        try
        {
            string plate = p.Plate;
            string text = string.Empty;
            if (string.IsNullOrWhiteSpace(plate))
            {
                // A blank plate returns an empty response, so the process is not cancelled.
                return customizePlateResponse;
            }

            PresetInfo15Entity presetInfo = GetPresetInfoByPlate(plate);
            if (presetInfo == null)
            {
                text = plate + "该车辆无预约单信息";
                LogHelper.Customize(text);
                // Without the option, or in manual mode, a missing preset is only logged.
                if (OrderRequiredInAutoWeigh && base.IMain.IsAutoWeighing)
                {
                    customizePlateResponse.Cancel = true;
                    customizePlateResponse.Notify = text;
                    customizePlateResponse.Voice = text;
                }
            }
            else
            {
                text = plate + ", 预约单：" + presetInfo.Field3 + ", 类型：" + presetInfo.Field8;
                LogHelper.Customize(text);
                SetPresetInfoToForm(base.IMain, presetInfo);
            }
        }
        catch (Exception ex)
        {
            // A lookup failure is shown as a notice but does not cancel the process.
            customizePlateResponse.Notify = "查询预约单失败：" + ex.Message;
        }

        return customizePlateResponse;
    }

    public override CustomizeResponse BeforeWeighing(WeighEventArgs e)
    {
        try
        {
            string fieldText = base.IMain.GetFieldText("Plate");
            // Presets are filled only while the form has no serial number, so a form that already
            // has one keeps its fields.
            if (string.IsNullOrWhiteSpace(base.IMain.GetFieldText("SerialNumber")))
            {
                PresetInfo15Entity presetInfo = GetPresetInfoByPlate(fieldText);
                // A null preset is ignored by SetPresetInfoToForm, so an unmatched plate leaves
                // the form unchanged.
                SetPresetInfoToForm(base.IMain, presetInfo);
            }
        }
        catch (Exception ex)
        {
            LogHelper.Error(ex.Message);
        }

        return null;
    }

    public override SavedResponse AfterSaved(string sn)
    {
        AfterWeighedBySerialNumber(sn);
        return null;
    }

    public override void DataEditFormLoaded(IDataEditForm form)
    {
        Button btnPlan = form.BtnPlan;
        btnPlan.Visible = true;
        btnPlan.Text = "手动选择预约单";
        btnPlan.Click += delegate (object sender, EventArgs e)
        {
            try
            {
                IDataForm dataForm = (sender as Control).FindForm() as IDataForm;
                string fieldText = dataForm.GetFieldText("Plate");
                // Opens the selector modally with the form's plate; if no order is chosen the null
                // result leaves the form unchanged.
                PresetInfo15Entity order = FormHelper.Open<FormOrderSlector>(true, fieldText).Order;
                SetPresetInfoToForm(dataForm, order);
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex.Message);
            }
        };
    }

    public override void AfterEdited(string sn)
    {
        AfterWeighedBySerialNumber(sn);
    }

    /// <summary>
    /// Order type "采购" sets pound type 1 and "送货" sets 2; any other value leaves the pound type as
    /// it is, and then all preset fields are written to the form.
    /// </summary>
    private static void SetPresetInfoToForm(IDataForm form, PresetInfo15Entity model)
    {
        if (form != null && model != null)
        {
            Dictionary<string, object> fields = model.ToDictionary();
            string field = model.Field8;
            if (!(field == "采购"))
            {
                if (field == "送货")
                {
                    form.SetPoundType(2);
                }
            }
            else
            {
                form.SetPoundType(1);
            }

            form.SetFieldText(fields);
        }
    }

    /// <summary>
    /// Expiry runs first, so a row that has just gone stale is marked before new orders are saved
    /// and records are uploaded.
    /// </summary>
    protected override void OnTimer()
    {
        UpdateOrderExpireTime();
        UpdateOrderStatus();
        UploadHistoryData();
    }

    /// <summary>
    /// Handles at most one order per tick, because GetOpenOrder returns a single order.
    /// </summary>
    private void UpdateOrderStatus()
    {
        try
        {
            var order = GetOpenOrder();
            if (order == null)
            {
                return;
            }

            string resNumber = order?.ResNumber;
            if (string.IsNullOrWhiteSpace(resNumber))
            {
                return;
            }

            if (order.DataType == "Delete")
            {
                // The deletion is confirmed to the service even when no local row matched.
                if (presetInfos.Delete((PresetInfo15Entity a) => a.Field1 == order.Id) > 0)
                {
                    LogHelper.Customize("车辆撤单：" + resNumber + "，取消成功");
                }
                ConfirmOrder(order);

                return;
            }

            // Upserts by reservation number: an existing row is overwritten with the order's
            // fields, otherwise a new entity is filled and saved.
            PresetInfo15Entity presetInfo15Entity = presetInfos.Get((PresetInfo15Entity a) => a.Field3 == resNumber) ?? new PresetInfo15Entity();
            order.ToDictionary(presetInfo15Entity);
            if (presetInfos.Save(presetInfo15Entity, presetInfo15Entity.ID) > 0)
            {
                LogHelper.Customize("车辆排队：" + resNumber + "，保存预约单成功");
                // The order is confirmed only after the save succeeded; when the save fails
                // nothing is confirmed.
                ConfirmOrder(order);
            }
            else
            {
                LogHelper.Customize("车辆排队：" + resNumber + "，保存预约单失败");
            }
        }
        catch (Exception ex)
        {
            LogHelper.Error("查询预约单异常：" + ex.Message);
        }
    }

    /// <summary>
    /// Queries each comma-separated warehouse code in turn; each successful reply overwrites the
    /// previous one, so with "A,B" and both answering, B's order is returned. Returns null when no
    /// codes are set or nothing succeeds.
    /// </summary>
    public DGOrder GetOpenOrder()
    {
        OrderResult orderResult;
        string[] codes;
        DGOrder dGOrder = null;
        try
        {
            // An absolute URL option is used as it is; a relative one is appended to ApiDomain.
            string url = Uri.IsWellFormedUriString(ApiGetOpenOrder, UriKind.Absolute) ? ApiGetOpenOrder : ApiDomain + ApiGetOpenOrder;
            // Empty entries are dropped, so "A,,B" gives two codes.
            codes = WarehouseCode?.Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (codes == null || codes.Length == 0)
            {
                return dGOrder;
            }

            foreach (string arg in codes)
            {
                string obj = new { warehouseCode = arg }.ToJson("yyyyMMddHHmmss");
                // The signature covers this exact body string, so the body must be posted
                // unchanged after the header is built.
                string text = HttpHelper.PostText(url, obj, "POST", GetRequestHeader(obj));
                LogHelper.Customize($"请求地址:{url} ,请求数据:{obj},返回数据:{text}");
                orderResult = text.ToObject<OrderResult>();
                if (orderResult?.Data != null && orderResult?.Success == true && orderResult.Success)
                {
                    dGOrder = orderResult.Data;
                }
            }
        }
        catch (Exception ex)
        {
            LogHelper.Error("查询德高预约数据异常:" + ex.Message);
        }

        return dGOrder;
    }

    /// <summary>
    /// Sends the order id back to the service; errors are logged and never thrown to the caller.
    /// </summary>
    public void ConfirmOrder(DGOrder order)
    {
        string requestBody;
        string text = order?.ResNumber;
        try
        {
            if (order != null)
            {
                string id = order.Id;
                string url = Uri.IsWellFormedUriString(ApiConfrimOrder, UriKind.Absolute) ? ApiConfrimOrder : ApiDomain + ApiConfrimOrder;
                requestBody = new { id }.ToJson("yyyyMMddHHmmss");
                string response = HttpHelper.PostText(url, requestBody, "POST", GetRequestHeader(requestBody));
                LogHelper.Customize($"请求地址:{url} ,请求数据:{requestBody},返回数据:{response}");
                if (response.ToObject<Result>()?.Success ?? false)
                {
                    LogHelper.Customize("进场确认:" + text + "成功");
                }
            }
        }
        catch (Exception ex)
        {
            LogHelper.Error("进场确认:" + text + "失败," + ex.Message);
        }
    }

    /// <summary>
    /// Sign is the lowercase MD5 of AppId, timestamp, nonce, body and AppSecret joined with no
    /// separators; the timestamp is local time as 14 digits, and each call gets a new GUID nonce.
    /// </summary>
    private Dictionary<string, string> GetRequestHeader(string requestBody)
    {
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        string timestamp = DateTime.Now.ToString("yyyyMMddHHmmss");
        string nonce = Guid.NewGuid().ToString();
        string sign = Weighing.Comm.Md5Helper.GetMD5String(AppId + timestamp + nonce + requestBody + AppSecret);
        dictionary["AppSign"] = sign.ToLower();
        dictionary["AppTime"] = timestamp;
        dictionary["AppId"] = AppId;
        dictionary["AppNonce"] = nonce;
        return dictionary;
    }

    /// <summary>
    /// Re-arms failed uploads when due, then uploads up to 100 pending serial numbers one at a
    /// time; a failing record is handled inside UploadWeight and does not stop the loop.
    /// </summary>
    private void UploadHistoryData()
    {
        try
        {
            ResetErrorZcUploadState();
            IEnumerable<string> zcUploadSerialNumbers = bll.GetZcUploadSerialNumbers(100);
            if (zcUploadSerialNumbers != null && zcUploadSerialNumbers.Count() > 0)
            {
                foreach (string item in zcUploadSerialNumbers)
                {
                    UploadWeight(item);
                }
            }
        }
        catch (Exception ex)
        {
            LogHelper.Error("德高补传上次记录出错:" + ex.Message);
        }
    }

    private void ResetErrorZcUploadState()
    {
        // Runs only when more than 10 minutes have passed since the base class's LastReUploadTime.
        if (DateTime.Now > base.LastReUploadTime.AddMinutes(10.0))
        {
            int num = bll.ResetErrorZcUploadState();
            if (num > 0)
            {
                LogHelper.Customize($"程序开始时，德高重置{num}条上传失败的记录。");
            }
        }
    }

    public void UploadWeight(string sn)
    {
        try
        {
            if (!string.IsNullOrWhiteSpace(sn))
            {
                weight_informationEntity weight_informationEntity = bll.Get((weight_informationEntity a) => a.serial_number == sn);
                UploadWeight(weight_informationEntity);
            }
        }
        catch (Exception ex)
        {
            LogHelper.Error("德高上传单条称重记录出错:" + ex.Message);
        }
    }

    /// <summary>
    /// Upload state codes passed here: 1 success, 2 empty reply, 3 reply without success, 4 skipped
    /// (void or invalid record, or no reservation number).
    /// </summary>
    public void UploadWeight(weight_informationEntity wi)
    {
        try
        {
            if (wi == null)
            {
                return;
            }

            string serialNumber = wi.serial_number;
            string text = wi.car_number;
            string data_status = wi.data_status;
            if (data_status == "作废" || data_status == "无效")
            {
                SetZcUploadState(serialNumber, 4);
                LogHelper.Customize(serialNumber + "," + text + "称量记录为" + wi.data_status + ",不上传");
                return;
            }

            // memo1 holds the reservation number; without it the record is marked 4 and never
            // sent.
            if (string.IsNullOrWhiteSpace(wi.memo1))
            {
                string str = serialNumber + "上传失败，记录没有预约单信息";
                SetZcUploadState(serialNumber, 4);
                LogHelper.Customize(str);
                return;
            }

            string url = Uri.IsWellFormedUriString(ApiSaveData, UriKind.Absolute) ? ApiSaveData : ApiDomain + ApiSaveData;
            DGWeight model = new DGWeight();
            model.FacilityId = FacilityId;
            model.FacilityNumber = DeviceNum;
            model.ResNumber = wi.memo1;
            model.BizType = wi.memo7;
            model.DatType = wi.memo5;
            model.loadometerNumber = base.opt.LaneNum;
            model.WeighedNumber = wi.serial_number;
            model.TruckNumber = wi.car_number;
            model.NetWeight = wi.net_weight ?? 0m;
            model.WeighedType = ml.Trans(wi.pound_type, "Pound_PoundType");
            model.WeighedType = wi.pound_type;
            model.WeighedGrossWeightTime = wi.gross_weight_time;
            model.WeighedTareWeightTime = wi.tare_weight_time;
            // Only completed records update the preset status to completed below.
            bool num = data_status == "已完成";
            WeightModel weight_InformationModel = wi.ToWeightModel();
            string memo = wi.memo7;
            // For "送货" the first weighing is tare and the second gross, otherwise the reverse:
            // first 12.5 and second 40 give tare 12.5 and gross 40. A missing second weighing
            // becomes 0 with an empty time.
            if (memo == "送货")
            {
                model.TareWeight = weight_InformationModel.FirstWeight ?? 0m;
                model.WeighedTareWeightTime = weight_InformationModel.FirstTime;
                model.GrossWeight = weight_InformationModel.SecondWeight ?? 0m;
                model.WeighedGrossWeightTime = weight_InformationModel.SecondTime ?? string.Empty;
            }
            else
            {
                model.GrossWeight = weight_InformationModel.FirstWeight ?? 0m;
                model.WeighedGrossWeightTime = weight_InformationModel.FirstTime;
                model.TareWeight = weight_InformationModel.SecondWeight ?? 0m;
                model.WeighedTareWeightTime = weight_InformationModel.SecondTime ?? string.Empty;
            }

            // The preset status is updated before the request, whatever the upload result.
            if (num)
            {
                UpdatePresetStatus(wi);
            }

            // Serialised with snake_case lowercase names; the header is signed over this string.
            string requestBody = model.ToJson("SnakeLower");
            string response = HttpHelper.PostText(url, requestBody, "POST", GetRequestHeader(requestBody));

            LogHelper.Customize("请求地址:" + url + " ,请求数据:" + requestBody + ",返回数据:" + response);
            if (!string.IsNullOrWhiteSpace(response))
            {
                if (response.ToObject<Result>()?.Success ?? false)
                {
                    SetZcUploadState(serialNumber, 1);
                    LogHelper.Customize(serialNumber + "德高进销存数据上传成功");
                }
                else
                {
                    SetZcUploadState(serialNumber, 3);
                    LogHelper.Customize(serialNumber + "德高进销存数据上传返回失败（返回数据不为成功）");
                }
            }
            else
            {
                LogHelper.Customize(serialNumber + "德高进销存数据上传返回失败（返回为null）");
                SetZcUploadState(serialNumber, 2);
            }
        }
        catch (Exception ex)
        {
            LogHelper.Error("上传重量数据时出错" + ex.Message);
        }
    }

    /// <summary>
    /// Returns the first row in the order GetList yields; the query has no ORDER BY.
    /// </summary>
    private PresetInfo15Entity GetPresetInfoByPlate(string plate)
    {
        IEnumerable<PresetInfo15Entity> presetInfoListByPlate = GetPresetInfoListByPlate(plate);
        if (presetInfoListByPlate == null)
        {
            return null;
        }

        return presetInfoListByPlate.FirstOrDefault();
    }

    internal IEnumerable<PresetInfo15Entity> GetPresetInfoListByPlate(string plate)
    {
        IEnumerable<PresetInfo15Entity> list = new List<PresetInfo15Entity>();
        if (!string.IsNullOrWhiteSpace(plate))
        {
            // Matches the plate with quotes doubled, a scheduled time today that is at most 2
            // hours ahead (Field14 at 10:00 matches from 08:00 until midnight), Field17 null or
            // '未称重', and the row not deleted.
            string where = "Field5='" + plate.Replace("'", "''") + "' and GETDATE()>=DATEADD(hour,-2,Field14) and datediff(d,Field14,GETDATE())=0 and " + presetInfos.IsNull + "(Field17,'未称重')='未称重' and 是否删除 != 1";
            list = presetInfos.GetList(where);
        }

        return list;
    }

    private void AfterWeighedBySerialNumber(string serial_number)
    {
        if (!string.IsNullOrWhiteSpace(serial_number))
        {
            UpdatePresetStatus(bll.GetModelByNo(serial_number));
        }
    }

    /// <summary>
    /// Two updates keyed by reservation number: a completed record first sets status, serial number
    /// and completion time; then every call links the serial number in Field17.
    /// </summary>
    private void UpdatePresetStatus(weight_informationEntity wi)
    {
        if (wi == null)
        {
            return;
        }

        string sql;
        string serialNumber = wi.serial_number;
        string text = wi.memo1;
        if (wi.data_status == "已完成")
        {
            if (!string.IsNullOrWhiteSpace(text))
            {
                // Field18 takes the second weighing time, falling back to the gross weight time.
                sql = "update ys_Field_15 set Field16=@Field16, Field17=@Field17,Field18=@Field18 where Field3=@Field3";
                PresetInfo15Entity arg = new PresetInfo15Entity
                {
                    Field16 = "已完成",
                    Field17 = serialNumber ?? string.Empty,
                    Field18 = wi.second_weighing_time ?? wi.gross_weight_time,
                    Field3 = text
                };
                int value = presetInfos.Dapper.ExecuteBySql(sql, arg);
                LogHelper.Customize($"德高预约单:{serialNumber}更新{text}称重状态:{value}");
            }
            else
            {
                LogHelper.Customize(serialNumber + "无预约单，不需要更新预约单状态。已完成。");
            }
        }

        sql = "Update ys_Field_15 set Field17 = @Field17 ";
        if (!string.IsNullOrWhiteSpace(text))
        {
            // On the scheduled day, moves only '未进厂' to '已进厂', so a row already marked '已完成' above
            // keeps that status.
            sql += ",Field16 = case when(DATEDIFF(day,GETDATE(), FIELD14) = 0) and Field16='未进厂' then '已进厂' else Field16 end";
        }
        sql += " where Field3=@Field3";

        PresetInfo15Entity arg2 = new PresetInfo15Entity
        {
            Field3 = text,
            Field17 = serialNumber
        };
        int num = presetInfos.Dapper.ExecuteBySql(sql, arg2);
        if (num > 0)
        {
            LogHelper.Customize($"开始称重，更新了{num}条预约单");
        }
    }

    /// <summary>
    /// Marks appointments still at '未进厂' as expired once their scheduled time is older than
    /// OrderExpires plus 2 hours; a null status counts as '未知' and is left alone.
    /// </summary>
    private void UpdateOrderExpireTime()
    {
        if (DateTime.Now <= lastExpireTime.AddMinutes(1.0))
        {
            return;
        }

        lastExpireTime = DateTime.Now;
        DateTime now = DateTime.Now;
        // The cutoff is passed as parameter @0, and the SQL takes 2 more hours off it.
        now = now.AddHours(-OrderExpires);
        string sql = "update ys_Field_15 set Field16 = '预约单过期' where " + presetInfos.IsNull + "(Field16, '未知') in('未进厂') and Field14 <DATEADD(hour, -2,@0)";
        presetInfos.Execute(sql, now);
    }

    private void IsKouShui(object sender, EventArgs e)
    {
        // Does nothing when the main window is not set.
        base.IMain?.ShowPresetTable("皮重待确认");
    }
}
