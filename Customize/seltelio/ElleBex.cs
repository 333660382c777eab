using System;
using System.Linq;
using System.Threading.Tasks;
using Weighing;
using Weighing.Entity;

using Weighing.BLL;

namespace Customize.seltelio
{
    [CustomizeKey("B4C61DAB-74B0-4FD6-A980-3BBE3377FE8D", "seltelio")]
    public class ElleBex : Customizer
    {
        #region 配置

        /// <summary>
        /// Persisted under the option name in the attribute; FormSetting reads and writes it
        /// through Instance.
        /// </summary>
        private string _ApiKeyId;
        [Option("ZalbeTecKeyId")]
        public string ApiKeyId { get => _ApiKeyId; set => _ApiKeyId = value; }


        private string _ApiSecrect;
        [Option("ZalbeTecSecrect")]
        public string ApiSecrect { get => _ApiSecrect; set => _ApiSecrect = value; }

        /// <summary>
        /// Joined to ApiUploadWbData by plain concatenation, so a trailing slash here yields a
        /// double slash in the URL.
        /// </summary>
        private string _ApiDomain = "http://203.0.113.42:9976";
        [Option("ZalbeTecDomain")]
        public string ApiDomain { get => _ApiDomain; set => _ApiDomain = value; }

        /// <summary>
        /// Fixed path, not an option; only the domain part is configurable.
        /// </summary>
        private readonly string _ApiUploadWbData = "/ReporterInvoke";
        public string ApiUploadWbData => _ApiUploadWbData;
        #endregion


        #region 字段
        /// <summary>
        /// 称重信息操作对象
        /// </summary>
        private readonly weight_informationBLL _WieghtInfo = weight_informationBLL.Instance;

        /// <summary>
        /// 定时检查补传时间
        /// </summary>
        private DateTime _TimerReupload;
        #endregion


        /// <summary>
        /// FormSetting edits this same instance, so saved option values are the ones the next
        /// upload reads.
        /// </summary>
        public static readonly ElleBex Instance = new ElleBex();
        private ElleBex() { }

        /// <summary>
        /// 保存成功后
        /// </summary>
        /// <param name="serialNumber">称重流水号</param>
        /// <returns>保存成功后返回结果</returns>
        public override SavedResponse AfterSaved(string serialNumber)
        {
            // Fire-and-forget so the save is not held up by the HTTP call; every failure inside
            // the try is logged and never reaches the caller.
            Task.Run(() => UploadWeightData(serialNumber));

            // No SavedResponse is produced; the upload outcome is recorded only through the upload
            // state.
            return null;
        }


        /// <summary>
        /// 空闲时补传
        /// </summary>
        public override void ReUpload()
        {
            try
            {
                // Runs first but acts at most once per five minutes.
                ResetErrorZcUploadState();
                // At most 100 serial numbers per idle pass; the rest wait for later passes.
                var sns = _WieghtInfo.GetZcUploadSerialNumbers(100, true, false);
                if (sns!=null && sns.Count()>0)
                    LogHelper.Customize($"获取补传数据：" + sns?.Count());
                foreach (var sn in sns)
                {
                    // Sequential and synchronous. Upload errors are caught per record inside
                    // UploadWeightData, but a throw from GetModelByNo ends the whole pass.
                    UploadWeightData(sn);
                }
            }
            catch (Exception ex)
            {
                // The pass is abandoned here; remaining records wait for the next idle call.
                LogHelper.Error($"空闲时上传" + ex.Message );
            }
        }
 

        /// <summary>
        /// 上传称重数据
        /// </summary>
        /// <param name="sn">称重记录SerialNumber</param>
        public void UploadWeightData(string sn)
        {
            // 未验证是否已存在
            weight_informationEntity weight = _WieghtInfo.GetModelByNo(sn);
            // Missing records and those with net weight zero or below are skipped without touching
            // their upload state.
            if (weight != null && weight.net_weight > 0)
            {
                try
                {
                    // 验证并转到WbData
                    WbData upWeihgt = weight.ToWbData();
                    // Credentials travel in the JSON body, not in headers.
                    upWeihgt.keyId = ApiKeyId;
                    upWeihgt.secret = ApiSecrect;

                    // 上传数据
                    string responseJson = ApiPostResponseString(upWeihgt);
                    // Upload state codes: 1 when code is 200, 3 for any other code, 2 when the
                    // reply is blank or does not parse into a Response. A blank reply also comes
                    // back when ApiPostResponseString does not post because domain, key id or
                    // secret is blank.
                    if (!string.IsNullOrWhiteSpace(responseJson))
                    {
                        Response response = responseJson.ToObject<Response>();
                        if (response != null)
                        {
                            // Only 200 counts as accepted; every other code is state 3.
                            if (response.code == 200)
                            {// 上传成功
                                LogHelper.Customize($"{sn}:上传成功");
                                SetZcUploadState(sn, 1);
                            }
                            else
                            {// 上传失败
                                LogHelper.Customize($"{sn}:上传失败");
                                SetZcUploadState(sn, 3);
                            }
                        }
                        else
                        { //  上传成功
                            LogHelper.Customize($"{sn}:上传成功");
                            SetZcUploadState(sn, 2);
                        }
                    }
                    else
                    { //  上传成功
                        LogHelper.Customize($"{sn}:上传成功");
                        SetZcUploadState(sn, 2);
                    }
                }
                catch (Exception ex)
                {
                    // An exception leaves the upload state as it was before this call.
                    LogHelper.Error($"{sn}:上传失败:{ex.Message}");
                }
            }
        }

        /// <summary>
        /// 提交称重信息
        /// </summary>
        /// <param name="wb">[入参]待上传的称重数据模型</param>
        /// <returns>请求返回字符串</returns>
        private string ApiPostResponseString(WbData wb)
        {
            string response = null;
            // Any blank setting or a null model skips the request and returns null.
            if (wb != null &&
                !string.IsNullOrWhiteSpace(ApiDomain) &&
                !string.IsNullOrWhiteSpace(ApiKeyId) &&
                !string.IsNullOrWhiteSpace(ApiSecrect))
            {
                string url = this.ApiDomain + this.ApiUploadWbData;
                string uploadJson = wb.ToJson();
                response = HttpHelper.PostText(url, uploadJson, "application/json; charset=utf-8");

                // The guard above ensures ApiSecrect is non-blank, so Replace never gets an empty
                // or null old value, which it would reject with an exception.
                LogHelper.Customize($"上传称重数据：{url}\n内容：{uploadJson.Replace(ApiSecrect, "******")}\n返回：{response}");
            }
            return response;
        }

        /// <summary>
        /// 补传状态复位
        /// </summary>
        private void ResetErrorZcUploadState()
        {
            // _TimerReupload starts at DateTime.MinValue, so the first call always resets;
            // afterwards the gap must exceed 300 seconds.
            if ((DateTime.Now - _TimerReupload).TotalSeconds > 5 * 60)
            {
                int count = _WieghtInfo.ResetErrorZcUploadState();
                if (count > 0)
                {
                    LogHelper.Customize($"复位补传状态:{count}");
                }
                // Updated even when nothing was reset, so an empty reset still waits a full five
                // minutes.
                _TimerReupload = DateTime.Now;
            }
        }
    }



    /// <summary>
    /// 上传数据
    /// </summary>
    public class WbData
    {
        /// <summary>
        /// APPID
        /// </summary>
        private string _keyId;
        /// <summary>
        /// APPID
        /// </summary>	
        public string keyId { get => _keyId; set => _keyId = value; }

        /// <summary>
        /// 密钥
        /// </summary>
        private string _secret;
        /// <summary>
        /// 密钥
        /// </summary>	
        public string secret { get => _secret; set => _secret = value; }

        /// <summary>
        ///  recordDate 	String	是	称重日期，格式"2020-09-01"
        /// </summary>
        private string _recordDate;
        /// <summary>
        ///  recordDate 	String	是	称重日期，格式"2020-09-01"
        /// </summary>
        public string recordDate { get => _recordDate; set => _recordDate = value; }

        /// <summary>
        /// recordTime	String	是	称重时间，格式"2020-03-19 10:10:10.111"
        /// </summary>
        private string _recordTime;
        /// <summary>
        /// recordTime	String	是	称重时间，格式"2020-03-19 10:10:10.111"
        /// </summary>
        public string recordTime { get => _recordTime; set => _recordTime = value; }

        /// <summary>
        ///  数据id,非空
        /// </summary>
        private string _recordID;
        /// <summary>
        ///  数据id,非空
        /// </summary>
        public string recordID { get => _recordID; set => _recordID = value; }

        /// <summary>
        ///  vehicleNo 	String	是	车辆牌照号
        /// </summary>
        private string _vehicleNo;
        /// <summary>
        ///  vehicleNo 	String	是	车辆牌照号
        /// </summary>
        public string vehicleNo { get => _vehicleNo; set => _vehicleNo = value; }

        /// <summary>
        ///  icNo 	String	否	IC卡号
        /// </summary>
        private string _icNo;
        /// <summary>
        ///  icNo 	String	否	IC卡号
        /// </summary>	
        public string icNo { get => _icNo; set => _icNo = value; }

        /// <summary>
        ///  sourceDistrictCode 	String	是	垃圾源地区代码（按深圳市现行“新的区划范围和代码）
        /// </summary>
        private string _sourceDistrictCode;
        /// <summary>
        ///  sourceDistrictCode 	String	是	垃圾源地区代码（按深圳市现行“新的区划范围和代码）
        /// </summary>
        public string sourceDistrictCode { get => _sourceDistrictCode; set => _sourceDistrictCode = value; }

        /// <summary>
        ///  sourceDistrict 	String	一辆车是	垃圾源地区（按深圳市现行“新的区划范围和代码），对区划当中的具体项目识别为街道
        /// </summary>
        private string _sourceDistrict;
        /// <summary>
        ///  sourceDistrict 	String	一辆车是	垃圾源地区（按深圳市现行“新的区划范围和代码），对区划当中的具体项目识别为街道
        /// </summary>
        public string sourceDistrict { get => _sourceDistrict; set => _sourceDistrict = value; }

        /// <summary>
        ///  sourceStreetCode 	String	否	垃圾源街道代码
        /// </summary>
        private string _sourceStreetCode;
        /// <summary>
        ///  sourceStreetCode 	String	否	垃圾源街道代码
        /// </summary>
        public string sourceStreetCode { get => _sourceStreetCode; set => _sourceStreetCode = value; }

        /// <summary>
        ///  sourceStreet 	String	否	城市：垃圾源街道
        /// </summary>
        private string _sourceStreet;
        /// <summary>
        ///  sourceStreet 	String	否	城市：垃圾源街道
        /// </summary>
        public string sourceStreet { get => _sourceStreet; set => _sourceStreet = value; }

        /// <summary>
        ///  transportCompanyCode 	String	否	运输企业代码
        /// </summary>
        private string _transportCompanyCode;
        /// <summary>
        ///  transportCompanyCode 	String	否	运输企业代码
        /// </summary>
        public string transportCompanyCode { get => _transportCompanyCode; set => _transportCompanyCode = value; }

        /// <summary>
        ///  transportCompany 	String	否	城市：运输企业
        /// </summary>
        private string _transportCompany;
        /// <summary>
        ///  transportCompany 	String	否	城市：运输企业
        /// </summary>
        public string transportCompany { get => _transportCompany; set => _transportCompany = value; }

        /// <summary>
        ///  inplantTime 	String	是	进厂时间，格式"2020-03-19 10:10:10.111"
        /// </summary>
        private string _inplantTime;
        /// <summary>
        ///  inplantTime 	String	是	进厂时间，格式"2020-03-19 10:10:10.111"
        /// </summary>
        public string inplantTime { get => _inplantTime; set => _inplantTime = value; }

        /// <summary>
        ///  inplantWeight 	Float	是	进厂重量 单位吨
        /// </summary>
        private float _inplantWeight;
        /// <summary>
        ///  inplantWeight 	Float	是	进厂重量 单位吨
        /// </summary>
        public float inplantWeight { get => _inplantWeight; set => _inplantWeight = value; }

        /// <summary>
        ///  outplantTime 	String	是	出厂时间，格式"2020-03-19 10:10:10.111"
        /// </summary>
        private string _outplantTime;
        /// <summary>
        ///  outplantTime 	String	是	出厂时间，格式"2020-03-19 10:10:10.111"
        /// </summary>
        public string outplantTime { get => _outplantTime; set => _outplantTime = value; }

        /// <summary>
        ///  outplantWeight 	Float 是	出厂重量 单位吨	
        /// </summary>
        private float _outplantWeight;
        /// <summary>
        ///  outplantWeight 	Float 是	出厂重量 单位吨	
        /// </summary>
        public float outplantWeight { get => _outplantWeight; set => _outplantWeight = value; }

        /// <summary>
        ///  garbageNetWeight 	Int	是	垃圾净重（四舍五入） 单位kg，进厂与出厂之间的垃圾称重净值 （使用的地磅所称的重量）
        /// </summary>
        private float _garbageNetWeight;
        /// <summary>
        ///  garbageNetWeight 	Int	是	垃圾净重（四舍五入） 单位kg，进厂与出厂之间的垃圾称重净值 （使用的地磅所称的重量）
        /// </summary>
        public float garbageNetWeight { get => _garbageNetWeight; set => _garbageNetWeight = value; }

        /// <summary>
        ///  garbageType 	String	否	垃圾类型：厨余垃圾（餐厨垃圾）、园林绿化垃圾、建筑垃圾、其它垃圾
        /// </summary>
        private string _garbageType;
        /// <summary>
        ///  garbageType 	String	否	垃圾类型：厨余垃圾（餐厨垃圾）、园林绿化垃圾、建筑垃圾、其它垃圾
        /// </summary>	
        public string garbageType { get => _garbageType; set => _garbageType = value; }

        /// <summary>
        ///  plantCode 	String	是	处理设施代码
        /// </summary>
        private string _plantCode;
        /// <summary>
        ///  plantCode 	String	是	处理设施代码
        /// </summary>
        public string plantCode { get => _plantCode; set => _plantCode = value; }

        /// <summary>
        ///  plantName 	String	是	处理设施名称
        /// </summary>
        private string _plantName;
        /// <summary>
        ///  plantName 	String	是	处理设施名称
        /// </summary>
        public string plantName { get => _plantName; set => _plantName = value; }
    }
}
