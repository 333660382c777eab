/*
 * Plain data types for the customization layer: replies to plate checks, request bodies for paged
 * queries, and the shapes that appointment, sign-off and arrival JSON is parsed into. The weighing
 * customizer fills an AppointmentQuery and posts it. It then reads an AppointmentResponse whose
 * PageData list of AppointmentRecord, each with its TenantExtensions, becomes plan rows. A few
 * members add behavior: a whole-string split, a shallow clone, a code-gated parse and a key lookup
 * over posted arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Weighing;
public class CustomizePlateRequest
{
    #region ext_str
    /// <summary>
    /// 字符串扩展
    /// </summary>
    /// <param name="value">当前</param>
    /// <param name="separator">分割符</param>
    /// <returns></returns>
    public static List<string> Split(string value, string separator)
    {
        // Splits on the whole separator string, not on its single characters, and keeps empty
        // parts, so "a,,b" with "," gives three items with an empty one in the middle.
        return value.Split(new string[] { separator }, StringSplitOptions.None).ToList();
    }
    #endregion
    public string OutPara2;

    public string OutPara3;
}
public class CustomizeResponse
{
    public int code;
    public int state;
    public string Led;
    public string Notify;
    public string Voice;
    public object Params;
    public bool Cancel;
}
/// <summary>
/// AfterNewPlate fills CarPlate with the matched plan's plate when it differs from the plate that
/// was read and already has a linked record.
/// </summary>
public class CustomizePlateResponse : CustomizeResponse
{
    public string CarPlate;
}

public class DownloadQuery : ICloneable
{
    /// <summary>
    /// 登录账号
    /// </summary>
    public string account { get; set; }
    /// <summary>
    /// 记录状态
    /// </summary>
    public string status { get; set; }
    /// <summary>
    /// 查询关键字
    /// </summary>
    public string keywords { get; set; }
    /// <summary>
    /// 单位id
    /// </summary>
    public int companyId { get; set; }
    /// <summary>
    /// 部门id
    /// </summary>
    public int deptId { get; set; }
    /// <summary>
    /// 起始页码，默认值为0
    /// </summary>
    public int pageNo { get; set; }
    /// <summary>
    /// 页数，默认值为20，最大值100
    /// </summary>
    public int pageSize { get; set; }
    /// <summary>
    /// 玻纤-是否为生产采购单/退货单
    /// </summary>
    public string field001 { get; set; }
    /// <summary>
    /// 玻纤-供应商/客户
    /// </summary>
    public string field002 { get; set; }
    /// <summary>
    /// 玻纤-合同量
    /// </summary>
    public string field003 { get; set; }
    /// <summary>
    /// 玻纤-合同号
    /// </summary>
    public string field004 { get; set; }
    /// <summary>
    /// 玻纤-合同规格
    /// </summary>
    public string field005 { get; set; }

    /// <summary>
    /// Explicit interface implementation, so the copy is only reachable through an ICloneable
    /// reference; MemberwiseClone is shallow, so an array such as statuses in AppointmentQuery is
    /// shared by both copies.
    /// </summary>
    object ICloneable.Clone()
    {
        return MemberwiseClone();
    }
}
public class AppointmentQuery : DownloadQuery
{
    /// <summary>
    /// 访客状态 0 待预约 1审核通过 2已离开
    /// </summary>
    public int[] statuses { get; set; }
    /// <summary>
    /// 预约开始开始时间
    /// </summary>
    public string beginTimeBegin { get; set; }
    /// <summary>
    /// 预约开始结束时间
    /// </summary>
    public string beginTimeEnd { get; set; }
    /// <summary>
    /// 预约时间
    /// </summary>
    public string visitStartTimeBegin { get; set; }
    /// <summary>
    /// 结束时间
    /// </summary>
    public string visitStartTimeEnd { get; set; }
}

public class SignOffCode
{
    public string code;

    public SignOffCode(string code)
    {
        this.code = code;
    }
}
public class SignOffResponse
{
    public string code;

    /// <summary>
    /// 插件执行状态码 如果要退出该厂牌重试 -1 操作失败，可重试
    /// -2 操作失败，受其他业务逻辑影响重试无效
    /// </summary>
    public string msg;
    /// <summary>
    /// Nullable: Upload counts a sign-off as done only when code is "0" and data is true, so a
    /// missing data value counts as a failure.
    /// </summary>
    public bool? data;

    public SignOffResponse(string msg)
    {
        this.msg = msg;
    }
}
public class MesArriData
{
    public string mesplanno;//唯一标识，过磅单号wwSerialNumber

    public string materialtype;//区分退货还是销售（退货传2，销售传1）

    public string vehicleno;//车牌号

    public string customername;//客户名称

    public string materialname;//物料名称

    public string contractnumber;//合同号eldSalesContractNumber

    public string specification;//eldSpecification

    public string weigehttime;//预计到达时间

    public string unit;//单位默认为吨

    public string QRY;//随车签数量

    public string realqty;//实收数量
    /// <summary>
    /// Parses the same text twice: first only for its code, and only codes "0", "1" and "2" let the
    /// full text be parsed as arrival data; any other code, or a text that parses to null, yields
    /// null.
    /// </summary>
    public static MesArriData FromPloJson(string planjson)
    {
        var resp = planjson.ToObject<SignOffCode>();
        if (null == resp)
            return null;

        switch (resp.code)
        {
            case "0":
            case "1":
            case "2":
                return planjson.ToObject<MesArriData>();
            default:
                return null;
        }
    }
}
public class AppointmentResponse
{
    public string code;

    public string msg;

    public PageData data;
    public bool success;
}

public class PageData
{
    public int total;

    public int pageNo;

    public int pageSize;

    public AppointmentRecord[] list;
}
/// <summary>
/// Each record becomes one plan row keyed by invoiceId followed by visitorId, so one visitor on two
/// invoices gives two rows.
/// </summary>
public class AppointmentRecord
{
    public string invoiceId { get; set; }

    public string visitorId { get; set; }

    /// <summary>
    /// The downloader maps 0 to "0", 1 to "审核通过" and 2 to "未使用" except in one case it leaves unset;
    /// null and any other value map to "0".
    /// </summary>
    public int? visitorStatus { get; set; }

    public DateTime? beginTime { get; set; }

    public DateTime? finishTime { get; set; }

    public string invoiceNo { get; set; }

    public string visitorName { get; set; }

    public string visitPurposeId { get; set; }

    public string visitPurpose { get; set; }

    public string certificateNo { get; set; }

    public string phoneNo { get; set; }

    public string plateNo { get; set; }

    public TenantExtensions extensions { get; set; }

    public DateTime? visitTime { get; set; }

    public int? invoicesStatus { get; set; }
}
public class TenantExtensions
{
    /// <summary>
    /// 可用于存放供应商
    /// </summary>
    public string field002 { get; set; }

    public string field001 { get; set; }

    /// <summary>
    /// 货物名称绑定（用于文本存储po编号）
    /// </summary>
    public string hwmcjbh { get; set; }

    /// <summary>
    /// 规格名称绑定（用于文本存储po编号）
    /// </summary>
    public string ghgsmcjbh { get; set; }
    /// <summary>
    /// 供应商生产日期
    /// </summary>
    public string gysscrq { get; set; }
    /// <summary>
    /// 实收数量
    /// </summary>
    public string shsl { get; set; }
    /// <summary>
    /// 是否四川成都的合肥
    /// </summary>
    public string sfsccgdhd { get; set; }
    /// <summary>
    /// 送货人
    /// </summary>
    public string shr { get; set; }
    /// <summary>
    /// 供应商批号
    /// </summary>
    public string gysph { get; set; }
    /// <summary>
    /// 是否重做，1是 0否
    /// </summary>
    public string sfcz { get; set; }
}
public class ApiPost
{
    public List<KvData> args;
    public string file;
    public string method;
    public string name;

    public ApiPost()
    {
        args = new List<KvData>();
    }

    public string getValue(string key)
    {
        // The first entry with a matching key wins, so later duplicates are ignored; a missing key
        // gives an empty string rather than null.
        var item = args.FirstOrDefault(c => c.key == key);
        if (item == null)
            return "";
        return item.value;
    }
}

public class KvData
{
    public string key;

    public string value;
}
