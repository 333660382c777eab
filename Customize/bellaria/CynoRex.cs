/*
 * Before a weighing record is saved, this code uploads it to a remote weighing service.
 * BeforeSaving passes the record's dictionary to GetDataUpload. GetDataUpload uses GetPicture to
 * load the pictures saved after a time taken from the record, converts each to base64, and builds
 * a WeighBridge object from the plate and other record fields. It posts that object as JSON to
 * ApiDomain followed by ApiWeightUpload and returns the parsed reply. BeforeSaving shows the
 * reply's respDesc as the save notification. Any exception is logged and gives a null response.
 */
using System;
using System.Collections.Generic;
using Weighing;
using Weighing.BLL;

namespace Customize.bellaria
{
    /// <summary>
    /// 定制项目类
    /// </summary>
    [CustomizeKey("B38CDCC2-EFCF-4209-AA2B-F1F150E55244", "中外运项目")]
    public class CynoRex : Customizer
    {
        #region 构造函数

        // 二次过磅表
        private readonly weight_informationBLL _weightBLL = weight_informationBLL.Instance;

        /// <summary>
        /// 构造函数
        /// </summary>
        public CynoRex()
        {
        }

        /// <summary>
        /// The static instance is created eagerly, but the constructor is public, so other
        /// instances can still be made with their own option values.
        /// </summary>
        private static CynoRex _instance = new CynoRex();

        /// <summary>
        /// 实例
        /// </summary>
        public static CynoRex Instance => _instance;

        #endregion 构造函数

        #region 属性设置

        /// <summary>
        /// 接口域名
        /// </summary>
        [Option("NMGApiDomain")]
        public string ApiDomain { set; get; } = "";

        /// <summary>
        /// 过磅上传接口
        /// </summary>
        [Option("NMGApiWeightUpload")]
        public string ApiWeightUpload { set; get; } = "";

        #endregion 属性设置

        #region 上传

        /// <summary>
        /// 上传过磅数据
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public Result GetDataUpload(Dictionary<string, object> dic)
        {
            List<Picture> pictures = GetPicture(dic[Keys.no].ToString(), BaseTypeExt.ToDateTime(dic[""]));
            LogHelper.Customize(string.Format("", pictures.Count));

            // The two options are joined as plain strings with no separator added, so exactly one
            // of them must supply the slash between host and path.
            string url = ApiDomain + ApiWeightUpload;
            string json = Json.ToJson(new WeighBridge()
            {
                tractorNo = dic[Keys.car].ToString(),
                scanResult = dic[""].ToString(),
                grossWeight = BaseTypeExt.ToDouble(dic[""]),
                poundsNo = dic[""].ToString(),
                officeCode = "",
                axleNo = BaseTypeExt.ToInt32(dic[""].ToString().Replace("", string.Empty)),
                orderDetailList = pictures,
            }, "");

            // The raw response text is turned into a Result and logged as JSON, so every reply,
            // failed ones included, is written to the customize log.
            Result result = JsonExt.DeserializeTwoObject<Result>(HttpHelper.PostText(url, json, "", null, null));
            LogHelper.Customize(Json.ToJson(result, ""));
            return result;
        }

        /// <summary>
        /// 获取图片
        /// </summary>
        /// <param name="sn"></param>
        /// <param name="startTime"></param>
        /// <returns></returns>
        public List<Picture> GetPicture(string sn, DateTime startTime)
        {
            // The folder lookup is by time only, so every picture file found from that moment on
            // goes into the upload.
            string[] files = PictureManager.GetPicturesByDateTime(startTime);
            List<Picture> pictures = new List<Picture>();
            foreach (string file in files)
            {
                // Each file is read and encoded once, before any branch runs, whatever its type
                // turns out to be.
                string base64 = KDImage.DecodeToBase64(file);
                Picture picture = new Picture();
                if (file.Contains(""))
                {
                    picture.photoType = "";
                    picture.photoDesc = "";
                    picture.photoData = base64;
                }
                else if (file.Contains(""))
                {
                    picture.photoType = "";
                    picture.photoDesc = "";
                    picture.photoData = base64;
                }
                else if (file.Contains(""))
                {
                    picture.photoType = "";
                    picture.photoDesc = "";
                    picture.photoData = base64;
                }
                // The picture is added after the branches, so the list always has one entry per
                // file, in the order PictureManager returned them.
                pictures.Add(picture);
            }
            return pictures;
        }

        #endregion 上传

        #region 重定义方法

        /// <summary>
        /// 保存前
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public override CustomizeResponse BeforeSaving(DataSaveArgs args)
        {
            // A failed request, a missing key or an unparsable reply is only logged here, and the
            // method then returns null instead of a response.
            try
            {
                var dic = args.Dic;
                Result result = GetDataUpload(dic);
                // A null reply gives a null Notify. The response sets only Notify, so the upload
                // result does not cancel the save.
                return new CustomizeResponse() { Notify = result?.respDesc };
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex.Message);
            }
            return null;
        }

        #endregion 重定义方法
    }
}
