namespace Customize.浙建.Models
{
    /// <summary>
    /// 授权码换取密钥请求
    /// </summary>
    public class GetKeyRequest
    {
        public string system_no { get; set; }//系统编号
        public string auth_code { get; set; }//授权码
    }

    /// <summary>
    /// 授权码换取密钥应答（code=0 成功）
    /// </summary>
    public class GetKeyResponse
    {
        public int code { get; set; }
        public string msg { get; set; }
        public GetKeyData data { get; set; }
    }

    public class GetKeyData
    {
        public string key { get; set; }
    }

    /// <summary>
    /// 登录请求（请求头携带 key）
    /// </summary>
    public class LoginRequest
    {
        public string user_no { get; set; }
        public string password { get; set; }
        public string login_type { get; set; }
        public string system_no { get; set; }
    }

    /// <summary>
    /// 登录应答（code=0 成功）
    /// </summary>
    public class LoginResponse
    {
        public int code { get; set; }
        public string msg { get; set; }
        public LoginData data { get; set; }
    }

    public class LoginData
    {
        public string access_token { get; set; }
    }

    /// <summary>
    /// 文件上传请求（multipart 字段 pic_file_apk，请求头携带 token）
    /// </summary>
    public class UploadFileRequest
    {
        public string pic_file_apk { get; set; }//本地文件路径
    }

    /// <summary>
    /// 文件上传应答（code=0 成功）
    /// </summary>
    public class UploadFileResponse
    {
        public int code { get; set; }
        public string msg { get; set; }
        public UploadFileData data { get; set; }
    }

    public class UploadFileData
    {
        public string file_path { get; set; }//平台文件路径
    }

    /// <summary>
    /// 过磅数据 MQTT 报文
    /// </summary>
    public class FenlaViaMqttModels
    {
        public string project_id { get; set; }//项目id
        public string truck_no { get; set; }//车牌号
        public string weight { get; set; }//重量
        public string authkey { get; set; }
        public string date { get; set; }//过磅时间
        public string pic { get; set; }//图片路径
        public string equip_no { get; set; }//地磅编号
        public string system_source { get; set; }//系统来源
        public int record_id { get; set; }
    }
}
