/*
 * Keeps local weighing records in step with a remote HTTP service. After a record is saved, and
 * again on a timer, the record is read, mapped to a request object and sent as an add, update,
 * cancel or delete call, chosen by its memo19 flag and data status; a numeric upload state is then
 * written back locally. Every call goes through Post, which attaches a token fetched on demand and
 * cached in a shared token object. On the timer path, pictures are sent separately, and a
 * per-record counter lets later runs send only the pictures not yet sent. Save hooks strip the
 * upload marker fields so an ordinary edit cannot overwrite them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using System.Threading;
using System.Threading.Tasks;
using Weighing;
using Weighing.BLL;
using Weighing.Entity;
namespace Customize.synenia;

[CustomizeKey("990DAC87-11D2-4D09-85DD-2F450AB5CF5F", "synenia")]
public class TaltaRio : Customizer
{
    /// <summary>
    /// The private constructor and the static Instance give one shared object, so the token, the
    /// reset timestamp and the uploaded list are shared by the save hook and the timer.
    /// </summary>
    private TaltaRio()
    {
    }
    public static readonly TaltaRio Instance = new();
    #region 配置项

    [Option("TaltaRioAppKey")]
    public string AppKey { get; set; } = "YOUR_APP_KEY";

    [Option("TaltaRioAppSecret")]
    public string AppSecret { get; set; } = "YOUR_APP_SECRET";

    /// <summary>
    /// Has no default. When it is blank, every request method below returns without sending.
    /// Endpoint paths are added by plain concatenation, so a domain ending in a slash gives a
    /// doubled slash.
    /// </summary>
    [Option("TaltaRioApiDomain")]
    public string ApiDomain { get; set; }

    /// <summary>
    /// 颁发 API Token
    /// </summary>
    public string ApiCreateToken { get; } = "/createtoken";

    /// <summary>
    /// 添加过磅信息
    /// </summary>
    public string ApiAddWeighInfo { get; } = "/reweigh/add";

    /// <summary>
    /// 修改过磅信息
    /// </summary>
    public string ApiUpdateWeighInfo { get; } = "/reweigh/upd";

    /// <summary>
    /// 作废过磅信息
    /// </summary>
    public string ApiCancelWeighInfo { get; } = "/reweigh/cancel";

    /// <summary>
    /// 删除过磅信息
    /// </summary>
    public string ApiDeleteWeighInfo { get; } = "/reweigh/del";

    /// <summary>
    /// 上传过磅照片
    /// </summary>
    public string ApiUploadWeighPic { get; } = "/reweigh/uploadpics";

    /// <summary>
    /// Read at the moment a cancel or delete request is built, so it names whoever is logged in
    /// when the call runs, which on the timer path may not be the person who voided the record.
    /// </summary>
    public string CurrentOperator => UserLoginManager.UserName;

    #endregion

    #region 上传

    /// <summary>
    /// Starts at DateTime.MinValue, so the first ResetUploadState call always runs the reset.
    /// </summary>
    private DateTime initTime;

    /// <summary>
    /// 5 分钟重置一次上传失败的状态
    /// </summary>
    private void ResetUploadState()
    {
        // Example: if the last reset was at 10:00:00, calls before 10:05:00 do nothing and the
        // first call after it resets again.
        if ((DateTime.Now - initTime).TotalSeconds > 300)
        {
            var result = weightBLL.ResetErrorZcUploadState();
            var result2 = weightBLL.ResetErrorZcUploadState2();
            if (result + result2 > 0)
            {
                LogHelper.Customize($"重置过磅信息上传状态，共 {result} 条，之前曾同步过 {result2}");
            }
            // Updated only when a reset ran, so the 300-second window counts from the last reset,
            // not from the last call.
            initTime = DateTime.Now;
        }
    }

    /// <summary>
    /// 接口 Token
    /// </summary>
    private readonly RKToken token = new();

    /// <summary>
    /// Holds serial numbers whose background upload after saving returned true; ReUpload skips
    /// them. Entries are only ever added, never removed.
    /// </summary>
    private readonly List<string> uploaded = [];
    private readonly weight_informationBLL weightBLL = weight_informationBLL.Instance;

    /// <summary>
    /// 添加过磅信息
    /// </summary>
    /// <param name="sn"></param>
    /// <returns></returns>
    public bool UploadWeighInfo(string sn)
    {
        var result = false;
        // A missing record leaves result false and sends nothing.
        var model = weightBLL.GetWeighInfoBySerial(sn);
        if (model is not null)
        {
            // Lower-casing does not change the Chinese status texts. A null status matches no case
            // below, so the method returns false.
            var q = model.data_status?.ToLower();
            var rkInfo = CreateWeighInfo(model);
            // memo19 read as a boolean marks a record already sent: when true, the normal path
            // sends an update; when false, an add is sent first.
            var repeat = model.memo19.ToBoolean();
            //补录
            var repeatResult = false;
            // The add is sent for every record not yet marked, before the status switch, so voided
            // records also get an add request ahead of their cancel or delete.
            if (!repeat)
            {
                repeatResult = AddWeighInfo(rkInfo);
            }
            // 正常过磅
            switch (q)
            {
                // Normal and normal-weighing statuses: an update for records already marked,
                // otherwise the add's outcome.
                case "正常":
                case "正常称重":
                    if (repeat)
                    {
                        result = UpdateWeighInfo(rkInfo);
                    }
                    else
                    {
                        result = repeatResult;
                    }
                    break;
                // Voided records get a cancel request; voided-but-never-uploaded records get a
                // delete request. Any other status leaves result false.
                case "作废":
                    result = CancelWeighInfo(sn);
                    break;
                case "作废未上传":
                    result = DeleteWeighInfo(sn);
                    break; 
            }
        }
        return result;
    }
    #region 调用接口

    /// <summary>
    /// Uses HttpHelper directly instead of Post, because Post needs a token. Returns null on
    /// missing configuration, an empty reply, a reply without a token field, or an exception.
    /// </summary>
    private string CreateToken()
    {
        string result = null;
        try
        {
            if (!string.IsNullOrWhiteSpace(ApiDomain) &&
            !string.IsNullOrWhiteSpace(AppKey) &&
            !string.IsNullOrWhiteSpace(AppSecret))
            {
                var url = ApiDomain + ApiCreateToken;
                var data = new Dictionary<string, object>
                {
                    { "tencentkey", AppKey },
                    { "clientSecret", AppSecret }
                }.ToJson();
                var res = HttpHelper.PostText(url, data);
                // Only the reply length is logged, so the token text never reaches the log.
                LogHelper.Customize("创建 Token 返回值长度: " + (res?.Length ?? 0));
                if (!string.IsNullOrWhiteSpace(res))
                {
                    // This local shadows the token field; the field is set only in EnsureToken.
                    var token = res.ToObject<TokenResponse>();
                    if (!string.IsNullOrWhiteSpace(token?.token))
                    {
                        result = token.token;
                    }
                }
                else
                {
                    LogHelper.Customize($"创建 Token 成功但无返回值");
                }
            }
            else
            {
                LogHelper.Error("请配置广州瑞康投资服务器域名、AppKey和AppSecret");
            }
        }
        catch (Exception e)
        {
            LogHelper.Error("创建 Token 异常: " + e.Message);
        }
        return result;
    }

    /// <summary>
    /// 添加过磅信息
    /// </summary>
    /// <param name="rkInfo"></param>
    /// <returns></returns>
    private bool AddWeighInfo(RkWeighInfo rkInfo)
    {
        // State mapping: reply code 200 gives state 1 and UploadResult true; any other code gives
        // state 3 and UploadResult false; no parsable reply gives state 2. An exception is only
        // logged and leaves the local state unchanged.
        var result = false;
        var sn = default(string);
        try
        {
            if (rkInfo is not null && !string.IsNullOrWhiteSpace(ApiDomain))
            {
                var url = ApiDomain + ApiAddWeighInfo;
                if (rkInfo is not null)
                {
                    sn = rkInfo.serialNumber;
                    var data = rkInfo.ToJson();
                    var res = Post(url, data);
                    LogHelper.Customize($"{data}\r\n返回值: {res}");
                    // Post returns null when no token could be obtained, so a token failure is
                    // also recorded as state 2.
                    var entity = res is not null ? res.ToObject<RkResponse>() : null;
                    if (entity is not null)
                    {
                        if (entity.code == 200)
                        {
                            LogHelper.Customize($"添加过磅信息成功，更新本地信息 {sn}");
                            SetUploadState(sn, 1);
                            SetUploadResult(sn, true);
                        }
                        else
                        {
                            SetUploadState(sn, 3);
                            SetUploadResult(sn, false);
                            LogHelper.Customize($"添加过磅信息失败，更新本地信息 {sn}");
                        }
                    }
                    else
                    {
                        SetUploadState(sn, 2);
                        LogHelper.Customize($"添加过磅信息未收到返回值，更新本地信息 {sn}");
                    }
                }
            }
        }
        catch (Exception e)
        {
            LogHelper.Error($"添加过磅信息异常 {sn}: " + e.Message);
        }
        return result;
    }


    /// <summary>
    /// 修改过磅信息
    /// </summary>
    /// <param name="rkInfo"></param>
    /// <returns></returns>
    private bool UpdateWeighInfo(RkWeighInfo rkInfo)
    {
        var result = false;
        // Read before the try block so the catch can log the serial number.
        var sn = rkInfo?.serialNumber;
        try
        {
            if (rkInfo is not null && !string.IsNullOrWhiteSpace(ApiDomain))
            {
                var url = ApiDomain + ApiUpdateWeighInfo;
                var data = rkInfo.ToJson();
                var res = Post(url, data);
                LogHelper.Customize($"{data}\r\n返回值: {res}");
                // Same state mapping as AddWeighInfo (200 gives 1, another code gives 3, no reply
                // gives 2), but UploadResult is left untouched.
                var entity = res is not null ? res.ToObject<RkResponse>() : null;
                if (entity is not null)
                {
                    if (entity.code == 200)
                    {
                        SetUploadState(sn, 1);
                        LogHelper.Customize($"修改过磅信息成功，更新本地信息 {sn}");
                    }
                    else
                    {
                        SetUploadState(sn, 3);
                        LogHelper.Customize($"修改过磅信息失败，更新本地信息 {sn}");
                    }
                }
                else
                {
                    SetUploadState(sn, 2);
                    LogHelper.Customize($"添加过磅信息未收到返回值，更新本地信息 {sn}");
                }
            }
        }
        catch (Exception e)
        {
            LogHelper.Error($"修改过磅信息异常 {sn}: " + e.Message);
        }
        return result;
    }

    /// <summary>
    /// 作废过磅信息
    /// </summary>
    /// <param name="sn"></param>
    /// <returns></returns>
    private bool CancelWeighInfo(string sn)
    {
        var result = false;
        try
        {
            if (!string.IsNullOrWhiteSpace(ApiDomain) & !string.IsNullOrWhiteSpace(sn))
            {
                var url = ApiDomain + ApiCancelWeighInfo;
                // The record is reloaded only for update_time. If it is missing, the request
                // carries a null updateTime.
                var model = weightBLL.GetWeighInfoBySerial(sn);
                var data = new Dictionary<string, object>
                {
                    { "serialnumber", sn },
                    { "cancelPerson", CurrentOperator },
                    { "updateTime", model?.update_time },
                }.ToJson();
                var res = Post(url, data);
                LogHelper.Customize($"{data}\r\n返回值: {res}");
                if (!string.IsNullOrWhiteSpace(res))
                {
                    var entity = res.ToObject<RkResponse>();
                    // Covers both a non-200 code and a reply that does not parse; either gives
                    // state 3. An empty reply gives state 2.
                    if (entity?.code == 200)
                    {
                        SetUploadState(sn, 1);
                        LogHelper.Customize($"作废过磅信息成功，更新本地信息 {sn}");
                    }
                    else
                    {
                        SetUploadState(sn, 3);
                        LogHelper.Customize($"作废过磅信息失败，更新本地信息 {sn}");
                    }
                }
                else
                {
                    SetUploadState(sn, 2);
                    LogHelper.Customize($"添加过磅信息未收到返回值，更新本地信息 {sn}");
                }
            }
        }
        catch (Exception e)
        {
            LogHelper.Error("作废过磅信息异常: " + e.Message);
        }
        return result;
    }

    /// <summary>
    /// 删除过磅信息
    /// </summary>
    /// <param name="sn"></param>
    /// <returns></returns>
    private bool DeleteWeighInfo(string sn)
    {
        var result = false;
        try
        {
            if (!string.IsNullOrWhiteSpace(sn) && !string.IsNullOrWhiteSpace(ApiDomain))
            {
                var url = ApiDomain + ApiDeleteWeighInfo;
                // Same request body and state handling as CancelWeighInfo, sent to the delete
                // endpoint.
                var model = weightBLL.GetWeighInfoBySerial(sn);
                var data = new Dictionary<string, object>
                {
                    { "serialnumber", sn },
                    { "cancelPerson", CurrentOperator },
                    { "updateTime", model?.update_time },
                }.ToJson();
                var res = Post(url, data);
                LogHelper.Customize($"{data}\r\n返回值: {res}");
                if (!string.IsNullOrWhiteSpace(res))
                {
                    var entity = res.ToObject<RkResponse>();
                    if (entity?.code == 200)
                    {
                        SetUploadState(sn, 1);
                        LogHelper.Customize($"删除过磅信息成功，更新本地信息 {sn}");
                    }
                    else
                    {
                        SetUploadState(sn, 3);
                        LogHelper.Customize($"删除过磅信息失败，更新本地信息 {sn}");
                    }
                }
                else
                {
                    SetUploadState(sn, 2);
                    LogHelper.Customize($"添加过磅信息未收到返回值，更新本地信息 {sn}");
                }
            }
        }
        catch (Exception e)
        {
            LogHelper.Error($"删除过磅信息失败 {sn}: " + e.Message);
        }
        return result;
    }

    /// <summary>
    /// 上传过磅照片
    /// </summary>
    /// <param name="sn"></param>
    /// <returns></returns>
    private bool UploadWeighPictures(string sn)
    {
        var result = false;
        try
        {
            if (!string.IsNullOrWhiteSpace(ApiDomain) && !string.IsNullOrWhiteSpace(sn))
            {
                var url = ApiDomain + ApiUploadWeighPic;
                IEnumerable<string> pictures = PictureManager.GetPicturesBySerialNumber(sn);
                var data = weightBLL.GetModelByNo(sn);
                var ptime = data.weighing_time.ToDateTime();
                // For a record weighed less than 5 seconds ago, this blocks the calling thread for
                // 5 seconds and reloads the record before its picture counter is read.
                if ((DateTime.Now - ptime).TotalSeconds < 5)
                {
                    Thread.Sleep(5000);
                    data = weightBLL.GetModelByNo(sn);
                }
                // memo20 holds how many pictures have already been sent for this record.
                var uploaded = data.memo20.ToInt32();
                // Example: memo20 = 3 and 3 local pictures. Nothing is sent, and the picture state
                // is set to 1.
                if (uploaded >= pictures.Count())
                {
                    SetDataStatus(sn, 1);
                }
                else
                {
                    if (uploaded > 0)
                    {
                        // Keeps files whose single character after the last '-' is a number at
                        // least as large as the count already sent. Example: with uploaded = 2, a
                        // name ending in "-2.jpg" is kept and one ending in "-1.jpg" is dropped.
                        pictures = pictures.Where(e => e.LastIndexOf('-') >= 0 && e.Substring(e.LastIndexOf('-') + 1, 1).ToInt32() >= uploaded);
                        LogHelper.Customize($"本地共 {pictures?.Count()} 张图片，需要跳过已上传的 {pictures?.Count()} 张");
                    }
                    var count = pictures.Count();
                    if (count > 0)
                    {
                        // Each remaining file becomes a JPEG data URI. The projection is lazy, so
                        // files are read when the payload is serialised.
                        pictures = pictures.Select(e => $"data:image/jpeg;base64,{KDImage.DecodeToBase64(e)}");
                        var postData = new Dictionary<string, object>
                        {
                            { "serialnumber", sn },
                            { "pictures", pictures },
                        };
                        // The full payload is serialised first. The pictures entry is then
                        // replaced with a short text so the log line carries no image data.
                        var postJson = postData.ToJson();
                        postData["pictures"] = $"{pictures?.Count()} days data";
                        var postLog = postData.ToJson();
                        var res = Post(url, postJson);
                        LogHelper.Customize($"{postLog}\r\n返回值: {res}");
                        var doc = res.ToObject<RkResponse>();
                        if (doc is not null)
                        {
                            if (doc?.code == 200)
                            {
                                result = true;
                                // Example: 2 sent earlier plus 3 sent now stores 5, so the next
                                // run skips indexes 0 to 4.
                                SetUploadedPictureCount(sn, uploaded + count);
                                SetDataStatus(sn, 1);
                                LogHelper.Customize($"{sn} 上传照片成功");
                            }
                            else
                            {
                                SetDataStatus(sn, 3);
                                LogHelper.Customize($"{sn} 添加过磅信息未成功");
                            }
                        }
                        else
                        {
                            SetDataStatus(sn, 2);
                            LogHelper.Customize($"{sn} 添加过磅信息未成功");
                        }
                    }
                    else
                    {
                        // Every remaining picture was filtered out, so the record is marked done
                        // without a request.
                        SetDataStatus(sn, 1);
                    }
                }
            }
        }
        catch (Exception e)
        {
            LogHelper.Error($"上传照片异常: " + e.Message);
        }
        return result;
    }

    /// <summary>
    /// 发送请求
    /// </summary>
    /// <param name="url"></param>
    /// <param name="json"></param>
    /// <returns></returns>
    private string Post(string url, string json)
    {
        // Returns null when the URL or body is blank or no token is available. Callers treat a
        // null reply as state 2.
        string html = null;
        if (!string.IsNullOrWhiteSpace(url) && !string.IsNullOrWhiteSpace(json))
        {
            if (EnsureToken())
            {
                var headers = new Dictionary<string, string>
                {
                    { "Authorization", token.Code },
                };
                html = HttpHelper.PostText(url, json, null, headers);
                //如果是 Token 失效
                if (html.ToObject<RkResponse>()?.code == 401)
                {
                    EnsureToken();
                }
            }
            else
            {
                LogHelper.Customize($"Token 获取失败 {token?.Code} 跳过本次上传");
            }
        }
        return html;
    }

    /// <summary>
    /// 无缓存时，刷新缓存 TOKEN
    /// </summary>
    private bool EnsureToken()
    {
        // A new token is requested only when the cached one reports itself invalid. A failed
        // request keeps the old code, and the result is whatever IsValid then reports.
        if (!token.IsValid)
        {
            var code = CreateToken();
            if (!string.IsNullOrWhiteSpace(code))
            {
                token.Code = code;
            }
        }
        return token.IsValid;
    }

    #endregion

    #region 数据格式化
    /// <summary>
    /// 从本地数据创建对象
    /// </summary>
    /// <param name="info"></param>
    /// <returns></returns>
    private RkWeighInfo CreateWeighInfo(weight_informationEntity info)
    {
        // Copies local fields one by one and turns the numeric weights into strings. A null record
        // or a mapping exception gives null, which makes AddWeighInfo and UpdateWeighInfo send
        // nothing.
        RkWeighInfo result = null;
        if (info is not null)
        {
            try
            {
                result = new RkWeighInfo
                {
                    id = info.id,
                    serialNumber = info.serial_number, //过磅序列号
                    stationid = info.stationid,//收料地点 
                    stationname = info.stationname,
                    carNumber = info.car_number,
                    variety = info.variety,
                    specification = info.specification,
                    poundType = info.pound_type,
                    weighingType = info.weighing_type,
                    grossWeighman = info.gross_weighman,
                    grossWeightTime = info.gross_weight_time,
                    grossWeight = info.gross_weight.ToString(),
                    tareWeighman = info.tare_weighman,
                    tareWeightTime = info.tare_weight_time,
                    tareWeight = info.tare_weight.ToString(),
                    netWeight = info.net_weight.ToString(),
                    deductionWeight = info.deduction_weight.ToString(),
                    actualWeight = info.actual_weight.ToString(),
                    unit1 = info.unit1,
                    consigner = info.consigner,
                    consignee = info.consignee,
                    remarks = info.remarks,
                    weighingTime = info.weighing_time,
                    updateTime = info.update_time,
                    dataStatus = info.data_status
                };
            }
            catch (Exception e)
            {
                LogHelper.Error("解析处理失败: " + info?.ToJson() + ": " + e.Message);
            }
        }
        return result;
    }

    #endregion
    #region 本地数据操作

    /// <summary>
    /// 记录上传状态
    /// </summary>
    /// <param name="sn"></param>
    /// <param name="state">1=成功，2=失败，3=异常</param>
    /// <returns></returns>
    private int SetUploadState(string sn, int state) => weightBLL.SetZcUploadState(sn, state, string.Empty);
    /// <summary>
    /// 标识已上传
    /// </summary>
    /// <param name="sn"></param>
    /// <param name="state"></param>
    /// <returns></returns>
    private int SetUploadResult(string sn, bool state) => weightBLL.UpdateField(sn, "UploadResult", state.ToString());
    /// <summary>
    /// 记录照片上传状态
    /// </summary>
    /// <param name="sn"></param>
    /// <param name="state">1=成功，2=失败，3=异常</param>
    /// <returns></returns>
    private int SetDataStatus(string sn, int state) => weightBLL.UpdateField(sn, "DataStatus", state); 
    /// <summary>
    /// 记录已上传图片数（包括该次）
    /// </summary>
    /// <param name="sn"></param>
    /// <param name="count"></param>
    /// <returns></returns>
    private int SetUploadedPictureCount(string sn, int count) => weightBLL.UpdateField(sn, "memo20", count.ToString());
    /// <summary>
    /// 待上传图片的过磅记录
    /// </summary>
    /// <returns></returns>
    private IEnumerable<string> GetPictureUploadSerialNumbers()
    {
        // Picks at most 10 serial numbers per timer run whose memo20 counter is below UploadPics,
        // excluding voided-but-never-uploaded records.
        const int limit = 10;
        var sql = $"{weightBLL.TOP(limit)} SerialNumber FROM {weightBLL.TableName} WHERE {weightBLL.IsNull} AND dataStatus <> '作废未上传' AND {weightBLL.IsNull} AND memo20 < UploadPics {weightBLL.LIMIT(limit)}";
        return weightBLL.Dapper.Query<string>(sql);
    }
    #endregion
    /// <summary>
    /// 保存前移除上传标识字段，避免自动上传再重复上传
    /// </summary>
    /// <param name="args"></param>
    public override CustomizeResponse BeforeSaving(DataSaveArgs args)
    {
        // A null or empty dictionary is left as it is.
        var dic = args.Dic;
        if (dic != null && dic.Count() > 0)
        {
            // These are the fields this class writes itself: the add result flag and the
            // sent-picture counter. Removing them keeps a normal save from resetting them.
            var fields = new string[] { "UploadResult", "memo20" };
            foreach (var key in fields)
            {
                if (dic.ContainsKey(key))
                {
                    dic.Remove(key);
                    LogHelper.Customize(key + " is signature field, delete brefore saving.");
                }
            }
        }
        return default;
    }
    /// <summary>
    /// 保存之后触发
    /// </summary>
    /// <param name="serialNumber">序列号</param>
    public override SavedResponse AfterSaved(string serialNumber)
    {
        // The upload runs on a thread-pool task, so saving returns without waiting for network
        // calls.
        Task.Run(() =>
        {
            if (UploadWeighInfo(serialNumber))
            {
                // Only a true result adds the serial number, and that is what makes ReUpload skip
                // it later.
                uploaded.Add(serialNumber);
            }
        });
        return default;
    }
    /// <summary>
    /// 定时器触发，可以上传未及时上传的数据
    /// </summary>
    public override void ReUpload()
    {
        try
        {
            // Runs the state reset at most once every 300 seconds, before the pending lists are
            // read.
            ResetUploadState(); // 重置状态
            // 上传过磅信息
            var list = weightBLL.GetZcUploadSerialNumbers(100);
            foreach (var sn in from sn in list where !uploaded.Contains(sn) select sn)
            {
                UploadWeighInfo(sn);
            }
            // 上传过磅照片
            var list2 = GetPictureUploadSerialNumbers();
            // The same skip list also applies to picture uploads, so a serial number in it never
            // gets its pictures sent on this path.
            foreach (var sn in from sn in list2 where !uploaded.Contains(sn) select sn)
            {
                UploadWeighPictures(sn);
            }
        }
        catch (Exception ex)
        {
            // An exception that reaches this point ends the rest of the current run; the next
            // timer call starts over.
            LogHelper.Error("上传数据失败: " + ex.Message);
        }
    }
    #endregion
}

/// <summary>
/// Reply shape for the token endpoint: the base response plus the token text that CreateToken
/// reads.
/// </summary>
public class TokenResponse : RkResponse
{
    public string token { get; set; }
}
