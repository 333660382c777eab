/*
 * Request and response shapes for the platform. The weighing upload body carries every value as a
 * string. The token tracks its own expiry, and the reply's code starts at -1 unless the reply sets
 * it.
 */
using System;

namespace Customize.synenia;

// 平台接口模型：与 TaltaRio/TaltaRio.cs（同一平台的另一代客户化，其类因混淆字符串不参与编译）中的嵌套类相同。

/// <summary>
/// 过磅记录上传体
/// </summary>
public class RkWeighInfo
{
    public string id { get; set; }
    public string serialNumber { get; set; }
    public string stationid { get; set; }
    public string stationname { get; set; }
    public string carNumber { get; set; }
    public string variety { get; set; }
    public string specification { get; set; }
    public string poundType { get; set; }
    public string weighingType { get; set; }
    public string grossWeighman { get; set; }
    public string grossWeightTime { get; set; }
    public string grossWeight { get; set; }
    public string tareWeighman { get; set; }
    public string tareWeightTime { get; set; }
    public string tareWeight { get; set; }
    public string netWeight { get; set; }
    public string deductionWeight { get; set; }
    public string actualWeight { get; set; }
    public string unit1 { get; set; }
    public string consigner { get; set; }
    public string consignee { get; set; }
    public string remarks { get; set; }
    public string weighingTime { get; set; }
    public string updateTime { get; set; }
    public string dataStatus { get; set; }
}

/// <summary>
/// 平台令牌：赋新值后 1700 秒内有效，清空即失效
/// </summary>
public class RKToken
{
    private string code;

    public string Code
    {
        get => code;
        set
        {
            // A blank value sets the expiry one second in the past, so IsValid becomes false
            // immediately.
            if (string.IsNullOrWhiteSpace(value))
            {
                ExpireTime = DateTime.Now.AddSeconds(-1.0);
            }
            else if (value != code)
            {
                ExpireTime = DateTime.Now.AddSeconds(1700.0);
            }
            code = value;
        }
    }

    public DateTime ExpireTime { get; set; }

    /// <summary>
    /// Both checks are needed because ExpireTime has its own public setter and can change
    /// independently of Code.
    /// </summary>
    public bool IsValid => !string.IsNullOrWhiteSpace(Code) && DateTime.Now < ExpireTime;
}

/// <summary>
/// 平台接口返回值；缺少 code 时为 -1
/// </summary>
public class RkResponse
{
    public int code { get; set; } = -1;

    public string message { get; set; }
}
