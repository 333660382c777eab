/*
 * Sends one weighing record to a remote HTTP endpoint. UpLoadData reads a Weight_Information
 * DataRow into a WeightInfo and attaches images that GetImageVideo collects from a dated folder.
 * It then serializes a payload, posts it with the inherited Post, and marks the record's ZC status
 * as sent when the reply's Code is "200". The shared Instance holds the addresses, sign code,
 * picture root and loggers read once in the constructor. UpLoadDataThread runs the upload on a
 * background thread, UploadTest runs it synchronously for one serial number, and upload errors are
 * logged rather than thrown.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Threading;
using Weighing.BLL;


namespace Weighing.Pribera
{
    /// <summary>
    /// 数据上传压铸云
    /// </summary>
    [Aop]
    public class UpLoadGdData_YaZhuYun : PostBase
    {

        // 压铸云项目拆分->上传地址
        private string apiAddress;
        // 压铸云项目拆分->验签码
        private string signCode;
        // 压铸云项目拆分->下载地址
        private string apiDownAddress;

        private weight_informationBLL _weight_CommDAL = weight_informationBLL.Instance;
        private SysOptions _sysOptions;


        string picPath;// 图片地址
        private static UpLoadGdData_YaZhuYun uploadGdData = null;
        private static readonly object _lockHelper = new object();
        /// <summary>
        /// 返回对象存储器的实例
        /// </summary>
        public static UpLoadGdData_YaZhuYun Instance
        {
            get
            {
                // Double-checked locking: the outer check skips the lock once the instance exists,
                // and the inner check stops two threads that both passed the outer check from each
                // creating an instance.
                if (uploadGdData == null)
                {
                    lock (_lockHelper)
                    {
                        if (uploadGdData == null)
                        {
                            uploadGdData = new UpLoadGdData_YaZhuYun();
                        }
                    }
                }
                return uploadGdData;
            }
        }


        // 无牌车日志
        private Logger noPlatLogger;
        // 上传有牌车单日志
        private Logger updataLogger;

        public UpLoadGdData_YaZhuYun()
        {
            {
                // Settings are read only here, so changes to the XML or app config after
                // construction are not seen by an existing instance such as the shared Instance.
                _sysOptions = XmlConfigHelper.Load<SysOptions>();

                apiAddress = _sysOptions.ApiAddress;
                signCode = _sysOptions.SignCode;
                apiDownAddress = _sysOptions.ApiDownAddress;
                // The picture folders (yyyy/yyyyMM/yyyyMMdd of the serial) sit under this setting.
                picPath = ConfigHelper.Get("MediaPathSetting");// 电脑本地图片地址

                noPlatLogger = LogManager.GetLogger("noPlatLogger");
                updataLogger = LogManager.GetLogger("updataLogger");
            }
        }

        /// <summary>
        /// 启用线程上报
        /// </summary>
        /// <param name="dr"></param>
        public void UpLoadDataThread(DataRow dr)
        {
            // Each call starts a new thread that captures dr, so the row must stay readable until
            // UpLoadData finishes there.
            Thread thread = new Thread(() =>
            {
                UpLoadData(dr);
            });
            // A background thread does not keep the process alive, so an upload still in progress
            // at exit is cut off.
            thread.IsBackground = true;          // 将线程转换为一个后台线程
            thread.Start();                     // 开始执行该线程
        }

        /// <summary>
        /// 测试上报
        /// </summary>
        /// <param name="sn"></param>
        public void UploadTest(string sn)
        {
            // Doubling single quotes keeps a quote in sn inside the SQL string literal. If no row
            // matches, Rows[0] throws here, because this method has no try block.
            string safeSn = sn == null ? null : sn.Replace("'", "''");
            string uploadSql = $"SELECT * FROM Weight_Information where SerialNumber='{safeSn}'";

            DataTable SendData_dt = weight_informationBLL.Instance.GetDataTable(uploadSql);
            UpLoadData(SendData_dt.Rows[0]);
        }

        /// <summary>
        /// 上报数据
        /// </summary>
        /// <param name="dr"></param>
        public void UpLoadData(DataRow dr)
        {
            try
            {
                // 0、上传数据

                WeightInfo weightInfo = new WeightInfo();
                string SerialNumber = dr["SerialNumber"].ToString();
                weightInfo.ProjectCode = dr["ProjectCode"].ToString();// 单位代码
                weightInfo.ProjectName = dr["ProjectName"].ToString();
                weightInfo.DeviceID = _sysOptions.stationid;// 站点ID
                weightInfo.SerialNumber = SerialNumber;

                weightInfo.CarNumber = dr["CarNumber"].ToString();
                weightInfo.SupplierName = dr["SupplierName"].ToString();//供料商
                weightInfo.Brand = dr["Brand"].ToString();//品牌
                weightInfo.MaterialName = dr["MaterialName"].ToString();
                weightInfo.Specifications = dr["Specifications"].ToString();
                weightInfo.GrossWeight = dr["GrossWeight"].ToString().ToDecimal();
                weightInfo.Tare = dr["Tare"].ToString().ToDecimal();
                weightInfo.NetWeight = dr["NetWeight"].ToString().ToDecimal();
                weightInfo.Unit = dr["Unit"].ToString();//计量单位 
                weightInfo.GrossWeightTime = Utils.StrToDateTime(dr["GrossWeightTime"].ToString());
                weightInfo.TareTime = Utils.StrToDateTime(dr["TareTime"].ToString());

                List<ImgList> imageArray = new List<ImgList>();
                // The boolean result is not checked, so the record is sent with no images or,
                // after a mid-loop failure, with only the images read so far.
                GetImageVideo(SerialNumber, picPath, ref imageArray);

                weightInfo.ImgList = imageArray;
                weightInfo.Remarks = dr["Remarks"].ToString();// 备注


                // The serial number doubles as messageID, and the timestamp is the current UTC
                // time as text.
                var payload = new { Data = weightInfo, messageID = dr["SerialNumber"].ToString(), TimeStamp = DateTime.UtcNow.ToString(), SignCode = signCode, ManageID = "600235740", Type = 6, Sign = "MD5签名", Token = "验签码" };
                string payload_Send = Json.ToJson(payload);

                // weightInfo.ImgList and imageArray are the same list, and payload_Send already
                // holds the image text, so clearing it only keeps the image data out of the debug
                // log below.
                weightInfo.ImgList.Clear(); ;// 视频图片清空

                LogHelper.Debug("上传广铁压铸云称重数据：{0}", Json.ToJson(weightInfo));

                var rep = Post(apiAddress, payload_Send, true);
                LogHelper.Debug("广铁压铸云返回值：{0}", rep);
                // On an empty reply nothing is updated and the record keeps its unsent status.
                if (!rep.IsEmpty())
                {
                    var jobject = Json.ToJObject(rep);
                    // Any other Code leaves the status unchanged, and an exception while parsing
                    // the reply is caught and logged below.
                    if (jobject["Code"].ToString() == "200")//成功
                    {
                        LogHelper.Debug("上传广铁压铸云成功");
                        _weight_CommDAL.UpdateZCStatus(SerialNumber, 1, string.Empty);// 称重记录ZC转储发送状态改为已发送
                    }
                    else
                    {
                        LogHelper.Debug("上传广铁压铸云返回的Code：{0}", rep);
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.Error("UploadGdData_YaZhuYun", e);
            }
        }

        /// <summary>
        /// 获取视频图片数据
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="picPath"></param>
        /// <returns></returns>
        public bool GetImageVideo(string serialNumber, string picPath, ref List<ImgList> imageArray)
        {
            try
            {
                // No folder can be derived without a serial number, so nothing is added.
                if (string.IsNullOrEmpty(serialNumber))
                {
                    noPlatLogger.Trace("无牌车：" + serialNumber + "无单号！");
                    return false;
                }

                string[] arr;
                // The folder is nested by serial-number prefix of 4, 6 and 8 characters, for
                // example serial 2023051700012 gives picPath/2023/202305/20230517. A serial
                // shorter than 8 characters makes Substring throw, and the catch turns that into
                // false.
                string picDspath = Path.Combine(picPath, serialNumber.Substring(0, 4), serialNumber.Substring(0, 6), serialNumber.Substring(0, 8));

                // A missing folder returns false with the list untouched.
                if (!Directory.Exists(picDspath))
                    return false;

                // Only .jpg files whose names start with the serial number, directly in that
                // folder, are picked up.
                arr = FileHelper.GetFiles(picDspath, serialNumber + "*.jpg", SearchOption.TopDirectoryOnly);/*获取pic目录下的所有图片*/
                if (arr == null || arr.Length < 1)/*如果目录是空的*/
                    return false;
                string picName = null;
                foreach (string item in arr)/*循环图片列表*/
                {
                    picName = Path.GetFileNameWithoutExtension(item);/*取不带文件类型的图片名称*/
                    // Each file is gunzipped and its bytes decoded as UTF-8, and that text is
                    // stored unchanged in Base64 with Type 1.
                    byte[] img1 = StaticClass.FileToByte(item);
                    // A failed read ends the loop with false, but images added before it remain in
                    // imageArray.
                    if (img1 == null)
                        return false;
                    byte[] uncompress = GZipUtils.Decompress(img1);
                    string str = Encoding.UTF8.GetString(uncompress);

                    imageArray.Add(new ImgList() { Base64 = str, Type = 1 });
                }
            }
            catch (Exception ex)
            {
                // This also covers a serial shorter than 8 characters and any decompression or
                // decoding error.
                noPlatLogger.Trace("保存无牌车：" + serialNumber + "错误！" + ex.Message);
                return false;
            }
            return true;
        }
    }
}
